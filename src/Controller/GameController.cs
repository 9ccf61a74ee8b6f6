/*
 * Turns the current keyboard state into game actions for one player. GameController is the
 * abstract input source: callers ask GetPressedKeys for the actions held at that instant, and can
 * read or set the two rotate flags. Keyboard implements it by looking up each action's key in its
 * KeyboardKeybinds and reporting every action whose key is down. Three static binding sets give
 * ready layouts for a first player, an alternate first player and a second player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;

namespace YAUTLFPSG.Controller
{
    public abstract class GameController
    {
        /// <summary>
        /// Actions a controller can report; Keyboard.GetPressedKeys adds them to its result in this
        /// declaration order.
        /// </summary>
        public enum KeyAction
        {
            Up,
            Down,
            Left,
            Right,
            Drop,
            RotateLeft,
            RotateRight,
            MenuAction,
            MenuOpen
        }

        /// <summary>
        /// Both rotate flags start true; nothing in this class reads or changes them except through
        /// the public properties.
        /// </summary>
        private bool _bRotateLeftWasDown = true;

        private bool _bRotateRightWasDown = true;

        public bool RotateLeftWasDown {
            get => _bRotateLeftWasDown;
            set => _bRotateLeftWasDown = value;
        }

        public bool RotateRightWasDown {
            get => _bRotateRightWasDown;
            set => _bRotateRightWasDown = value;
        }

        /// <summary>
        /// Returns the state at the moment of the call, so a held key reports its action on every
        /// call.
        /// </summary>
        public abstract List<KeyAction> GetPressedKeys();
    }

    public class Keyboard : GameController
    {
        /// <summary>
        /// Public and replaceable: the next GetPressedKeys call uses whatever binding object is
        /// assigned here.
        /// </summary>
        public KeyboardKeybinds AssignedKeys;

        public Keyboard(KeyboardKeybinds oKeyBinds)
        {
            AssignedKeys = oKeyBinds;
        }

        public override List<KeyAction> GetPressedKeys()
        {
            var oPressedKeys = new List<KeyAction>();
            // Polls the XNA keyboard state once, so every check below sees the same snapshot.
            var oState = Microsoft.Xna.Framework.Input.Keyboard.GetState().GetPressedKeys();
            var ompressedKeys = new List<Microsoft.Xna.Framework.Input.Keys>(oState);
            // Each action is tested on its own, so several actions can be returned together, and
            // two actions bound to the same key both appear when it is down.
            if (ompressedKeys.Contains(AssignedKeys.Up))
                oPressedKeys.Add(KeyAction.Up);
            if (ompressedKeys.Contains(AssignedKeys.Down))
                oPressedKeys.Add(KeyAction.Down);
            if (ompressedKeys.Contains(AssignedKeys.Left))
                oPressedKeys.Add(KeyAction.Left);
            if (ompressedKeys.Contains(AssignedKeys.Right))
                oPressedKeys.Add(KeyAction.Right);
            if (ompressedKeys.Contains(AssignedKeys.Drop))
                oPressedKeys.Add(KeyAction.Drop);
            if (ompressedKeys.Contains(AssignedKeys.RotateLeft))
                oPressedKeys.Add(KeyAction.RotateLeft);
            if (ompressedKeys.Contains(AssignedKeys.RotateRight))
                oPressedKeys.Add(KeyAction.RotateRight);
            if (ompressedKeys.Contains(AssignedKeys.MenuAction))
                oPressedKeys.Add(KeyAction.MenuAction);
            if (ompressedKeys.Contains(AssignedKeys.MenuOpen))
                oPressedKeys.Add(KeyAction.MenuOpen);
            return oPressedKeys;
        }

        public static KeyboardKeybinds DefaultP1Keys = new(Microsoft.Xna.Framework.Input.Keys.Up,
            Microsoft.Xna.Framework.Input.Keys.Down, Microsoft.Xna.Framework.Input.Keys.Left,
            Microsoft.Xna.Framework.Input.Keys.Right, Microsoft.Xna.Framework.Input.Keys.Space,
            Microsoft.Xna.Framework.Input.Keys.A, Microsoft.Xna.Framework.Input.Keys.S,
            Microsoft.Xna.Framework.Input.Keys.Enter, Microsoft.Xna.Framework.Input.Keys.Escape);

        public static KeyboardKeybinds DefaultP1AltKeys = new(Microsoft.Xna.Framework.Input.Keys.Up,
            Microsoft.Xna.Framework.Input.Keys.Down, Microsoft.Xna.Framework.Input.Keys.Left,
            Microsoft.Xna.Framework.Input.Keys.Right, Microsoft.Xna.Framework.Input.Keys.Delete,
            Microsoft.Xna.Framework.Input.Keys.H, Microsoft.Xna.Framework.Input.Keys.J,
            Microsoft.Xna.Framework.Input.Keys.Enter, Microsoft.Xna.Framework.Input.Keys.Escape);

        /// <summary>
        /// A and S here are also keys in DefaultP1Keys, so with both layouts active one press
        /// reaches both players.
        /// </summary>
        public static KeyboardKeybinds DefaultP2Keys = new(Microsoft.Xna.Framework.Input.Keys.W,
            Microsoft.Xna.Framework.Input.Keys.S, Microsoft.Xna.Framework.Input.Keys.A,
            Microsoft.Xna.Framework.Input.Keys.D, Microsoft.Xna.Framework.Input.Keys.D1,
            Microsoft.Xna.Framework.Input.Keys.D2, Microsoft.Xna.Framework.Input.Keys.D3,
            Microsoft.Xna.Framework.Input.Keys.Enter, Microsoft.Xna.Framework.Input.Keys.Pause);
    }
}
