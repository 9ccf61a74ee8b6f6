using Microsoft.Xna.Framework;

namespace YAUTLFPSG.Misc
{
    /// <summary>
    /// Raises CharEntered for every character typed into the game window, backspace as (char)8.
    /// </summary>
    public static class KeybReader
    {
        public static event CharEnteredHandler CharEntered;

        public static void Initialize(GameWindow window)
        {
            window.TextInput += (sender, e) => CharEntered?.Invoke(sender, new CharacterEventArgs(e.Character));
        }
    }
}
