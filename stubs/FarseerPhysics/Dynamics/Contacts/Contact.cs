// Stand-in for the Farseer Physics library: only what the game calls.
namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>
    /// Two fixtures of different bodies that are close to each other (see World.ContactList).
    /// </summary>
    public class Contact
    {
        internal Contact(Fixture fixtureA, Fixture fixtureB)
        {
            FixtureA = fixtureA;
            FixtureB = fixtureB;
        }

        public Fixture FixtureA { get; }

        public Fixture FixtureB { get; }
    }
}
