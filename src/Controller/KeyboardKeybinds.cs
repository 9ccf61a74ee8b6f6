/*
 * Holds the nine keyboard keys bound to game actions as mutable properties: four directions, drop,
 * two rotations, menu open and menu action. Callers read or rebind single keys through the
 * properties, and Copy gives an independent set that can be edited without touching the original.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace YAUTLFPSG.Controller
{
    /// <summary>
    /// Keyboard Keybinds
    /// </summary>
    public class KeyboardKeybinds
    {
        // Fields
        private Keys _eUp;
        private Keys _eDown;
        private Keys _eLeft;
        private Keys _eRight;
        private Keys _eDrop;
        private Keys _eRotateLeft;
        private Keys _eRotateRight;
        private Keys _eMenu;
        private Keys _eMenuAction;

        // Constructor
        public KeyboardKeybinds(Keys eUp, Keys eDown, Keys eLeft, Keys eRight, Keys eDrop, Keys eRotateLeft, Keys eRotateRight, Keys eMenuAction, Keys eMenu)
        {
            // Each key is stored as given with no check, so two actions may share one key. Note
            // that eMenuAction comes before eMenu in the parameter list, unlike the field order.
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

        // Functions
        public KeyboardKeybinds Copy()
        {
            // Passes _eMenuAction before _eMenu to match the constructor's parameter order;
            // swapping them would exchange the two menu bindings. Keys is an enum, so later setter
            // calls on either instance leave the other unchanged.
            return new KeyboardKeybinds(_eUp, _eDown, _eLeft, _eRight, _eDrop, _eRotateLeft, _eRotateRight, _eMenuAction, _eMenu);
        }

        // Getter/Setter

        public Keys Up
        {
            get { return _eUp; }
            set { _eUp = value; }
        }

        public Keys Down
        {
            get { return _eDown; }
            set { _eDown = value; }
        }

        public Keys Left
        {
            get { return _eLeft; }
            set { _eLeft = value; }
        }

        public Keys Right
        {
            get { return _eRight; }
            set { _eRight = value; }
        }

        public Keys RotateLeft
        {
            get { return _eRotateLeft; }
            set { _eRotateLeft = value; }
        }

        public Keys RotateRight
        {
            get { return _eRotateRight; }
            set { _eRotateRight = value; }
        }

        public Keys Drop
        {
            get { return _eDrop; }
            set { _eDrop = value; }
        }

        /// <summary>
        /// Exposes the _eMenu field, which the constructor fills from its eMenu parameter.
        /// </summary>
        public Keys MenuOpen
        {
            get { return _eMenu; }
            set { _eMenu = value; }
        }

        public Keys MenuAction
        {
            get { return _eMenuAction; }
            set { _eMenuAction = value; }
        }
    }
}
