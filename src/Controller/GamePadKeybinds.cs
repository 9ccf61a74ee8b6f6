/*
 * Holds one set of gamepad button assignments for nine actions: four directions, drop, two
 * rotations, opening the menu and confirming in it. Each binding is a settable property over its
 * own field, and Copy produces an independent set with the same values.
 */
using Microsoft.Xna.Framework.Input;

namespace YAUTLFPSG.Controller
{
    public class GamePadKeybinds
    {
        /// <summary>
        /// One Buttons value per action; nothing here stops two actions from sharing a button.
        /// </summary>
        private Buttons _eUp, _eDown, _eLeft, _eRight, _eDrop, _eRotateLeft, _eRotateRight, _eMenu, _eMenuAction;

        /// <summary>
        /// The argument order differs from the property order below: Drop comes fifth, before the
        /// two rotations, so positional calls must follow this list.
        /// </summary>
        public GamePadKeybinds(Buttons eUp, Buttons eDown, Buttons eLeft, Buttons eRight, Buttons eDrop, Buttons eRotateLeft, Buttons eRotateRight, Buttons eMenu, Buttons eMenuAction)
        {
            _eUp = eUp;
            _eDown = eDown;
            _eLeft = eLeft;
            _eRight = eRight;
            _eDrop = eDrop;
            _eRotateLeft = eRotateLeft;
            _eRotateRight = eRotateRight;
            _eMenu = eMenu;
            _eMenuAction = eMenuAction;
        }

        /// <summary>
        /// Buttons is an enum, so the new instance shares no state; setting a property on the copy
        /// leaves this one unchanged.
        /// </summary>
        public GamePadKeybinds Copy()
        {
            return new GamePadKeybinds(_eUp, _eDown, _eLeft, _eRight, _eDrop, _eRotateLeft, _eRotateRight, _eMenu, _eMenuAction);
        }

        #region Properties
        public Buttons Up
        {
            get { return _eUp; }
            set { _eUp = value; }
        }

        public Buttons Down
        {
            get { return _eDown; }
            set { _eDown = value; }
        }

        public Buttons Left
        {
            get { return _eLeft; }
            set { _eLeft = value; }
        }

        public Buttons Right
        {
            get { return _eRight; }
            set { _eRight = value; }
        }

        public Buttons RotateLeft
        {
            get { return _eRotateLeft; }
            set { _eRotateLeft = value; }
        }

        public Buttons RotateRight
        {
            get { return _eRotateRight; }
            set { _eRotateRight = value; }
        }

        public Buttons Drop
        {
            get { return _eDrop; }
            set { _eDrop = value; }
        }

        public Buttons MenuOpen
        {
            get { return _eMenu; }
            set { _eMenu = value; }
        }

        public Buttons MenuAction
        {
            get { return _eMenuAction; }
            set { _eMenuAction = value; }
        }
        #endregion
    }
}
