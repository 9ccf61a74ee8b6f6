/*
 * Holds the other object of a contact together with an active flag that starts as true.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace YAUTLFPSG.Character
{
    public class CharacterContact
    {
        public object OtherObject;
        public bool IsActive = true;

        public CharacterContact(object OtherObject)
        {
            this.OtherObject = OtherObject;
        }
    }
}
