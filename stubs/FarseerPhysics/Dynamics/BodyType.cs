// Stand-in for the Farseer Physics library: only what the game calls.
namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Static bodies never move by themselves (they can still be teleported); dynamic bodies are
    /// simulated.
    /// </summary>
    public enum BodyType
    {
        Static,
        Dynamic
    }
}
