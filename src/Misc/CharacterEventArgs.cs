/*
 * Event data that carries one character, set in the constructor and readable only through
 * Character.
 */
using System;

namespace YAUTLFPSG.Misc
{
    public class CharacterEventArgs : EventArgs
    {
        private readonly char character;
        public CharacterEventArgs(char character)
        {
            this.character = character;
        }
        public char Character
        {
            get { return character; }
        }
    }
}
