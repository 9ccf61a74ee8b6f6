/*
 * Turns the buttons held on one XNA game pad into the game's KeyAction values. A GamePad pairs a
 * PlayerIndex with a GamePadKeybinds mapping, and GetPressedKeys, the GameController override,
 * checks each bound button against that pad's current state and collects the matching actions.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace YAUTLFPSG.Controller
{
    /// <summary>
    /// This class is itself named GamePad, so the XNA input class of the same name has to be
    /// written with its full namespace below.
    /// </summary>
    public class GamePad : GameController
    {
        /// <summary>
        /// One shared default mapping built from the D-pad, the four face buttons and Start; being
        /// a public static field, anything that reassigns it changes what every later reader gets.
        /// </summary>
        public static GamePadKeybinds DefaultKeys = new GamePadKeybinds(Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight, Buttons.Y, Buttons.X, Buttons.A, Buttons.Start, Buttons.B);
        
        private PlayerIndex _eID;
        /// <summary>
        /// Changing ID sends every later GetPressedKeys call to a different pad slot.
        /// </summary>
        public PlayerIndex ID
        {
            get { return _eID; }
            set { _eID = value; }
        }

        /// <summary>
        /// Read on every poll, so replacing it takes effect on the next call.
        /// </summary>
        public GamePadKeybinds AssignedKeys;
        public GamePad(PlayerIndex eID, GamePadKeybinds oKeyBinds)
        {
            _eID = eID;
            AssignedKeys = oKeyBinds;
        }
        /// <summary>
        /// IsButtonDown reports held buttons, so an action appears on every call for as long as its
        /// button stays down; actions come out in fixed order, Up through MenuOpen, a button bound
        /// to two actions adds both, and the list is empty when nothing bound is down.
        /// </summary>
        public override List<KeyAction> GetPressedKeys()
        {
            // Check each key of the user's defined behaviour to see if it was pressed, and if so: add the action to the list
            List<KeyAction> list = new List<KeyAction>();

            GamePadState state;
            // A fresh state is read before each check, so the buttons are sampled one after
            // another rather than from a single snapshot.
            state = Microsoft.Xna.Framework.Input.GamePad.GetState(_eID);
            if (state.IsButtonDown(AssignedKeys.Up))
                list.Add(KeyAction.Up);

            state = Microsoft.Xna.Framework.Input.GamePad.GetState(_eID);
            if (state.IsButtonDown(AssignedKeys.Down))
                list.Add(KeyAction.Down);

            state = Microsoft.Xna.Framework.Input.GamePad.GetState(_eID);
            if (state.IsButtonDown(AssignedKeys.Left))
                list.Add(KeyAction.Left);

            state = Microsoft.Xna.Framework.Input.GamePad.GetState(_eID);
            if (state.IsButtonDown(AssignedKeys.Right))
                list.Add(KeyAction.Right);

            state = Microsoft.Xna.Framework.Input.GamePad.GetState(_eID);
            if (state.IsButtonDown(AssignedKeys.Drop))
                list.Add(KeyAction.Drop);

            state = Microsoft.Xna.Framework.Input.GamePad.GetState(_eID);
            if (state.IsButtonDown(AssignedKeys.RotateLeft))
                list.Add(KeyAction.RotateLeft);

            state = Microsoft.Xna.Framework.Input.GamePad.GetState(_eID);
            if (state.IsButtonDown(AssignedKeys.RotateRight))
                list.Add(KeyAction.RotateRight);

            state = Microsoft.Xna.Framework.Input.GamePad.GetState(_eID);
            if (state.IsButtonDown(AssignedKeys.MenuAction))
                list.Add(KeyAction.MenuAction);

            if (Microsoft.Xna.Framework.Input.GamePad.GetState(_eID).IsButtonDown(AssignedKeys.MenuOpen))
                list.Add(KeyAction.MenuOpen);

            return list;
        }
    }
}
