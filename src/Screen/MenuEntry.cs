using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// One line of a menu, drawn centred on Position into its owner's SpriteBatch, which the
    /// owner has already begun. Screen, ExitItem and SubmitButton entries can be selected;
    /// separators are only spacing.
    /// </summary>
    public class MenuEntry
    {
        /// <summary>
        /// Highlight fades in or out over a quarter of a second.
        /// </summary>
        private const float SelectionFadeSpeed = 4f;

        private readonly GameScreen _owner;
        private readonly EntryType _type;
        private readonly SpriteFont _font;
        private Vector2 _textSize;
        private float _selectionFade;

        /// <summary>
        /// Touches no graphics and not the owner's ScreenManager, which the owner may not have
        /// yet.
        /// </summary>
        public MenuEntry(GameScreen owner, string text, EntryType type, GameScreen screen, SpriteFont font)
        {
            _owner = owner;
            _type = type;
            _font = font;
            Text = text;
            Screen = screen;
            Alpha = 1f;
        }

        public string Text { get; set; }

        /// <summary>
        /// The screen this entry leads to.
        /// </summary>
        public GameScreen Screen { get; private set; }

        /// <summary>
        /// The centre of the entry; its hit box is Position ± size / 2.
        /// </summary>
        public Vector2 Position { get; set; }

        public float Alpha { get; set; }

        /// <summary>
        /// Measures the current Text. An empty line is one line of the font high.
        /// </summary>
        public void Initialize()
        {
            _textSize = _font.MeasureString(Text ?? "");
            _textSize.Y = Math.Max(_textSize.Y, _font.LineSpacing);
        }

        public int GetWidth()
        {
            return (int)_textSize.X;
        }

        public int GetHeight()
        {
            return (int)_textSize.Y;
        }

        public bool IsSelectable()
        {
            return _type != EntryType.Separator;
        }

        public bool IsExitItem()
        {
            return _type == EntryType.ExitItem;
        }

        public void Update(bool isSelected, GameTime gameTime)
        {
            float fade = (float)gameTime.ElapsedGameTime.TotalSeconds * SelectionFadeSpeed;
            _selectionFade = MathHelper.Clamp(_selectionFade + (isSelected ? fade : -fade), 0f, 1f);
        }

        /// <summary>
        /// Draws into the owner's begun SpriteBatch: white, turning yellow and slightly larger
        /// while selected, faded by Alpha.
        /// </summary>
        public void Draw()
        {
            if (string.IsNullOrEmpty(Text))
                return;

            Color color = Color.Lerp(Color.White, Color.Yellow, _selectionFade) * Alpha;
            float scale = 1f + 0.1f * _selectionFade;
            Vector2 origin = _font.MeasureString(Text) / 2;

            _owner.ScreenManager.SpriteBatch.DrawString(_font, Text, Position + Vector2.One * 2, Color.Black * Alpha, 0f, origin, scale, SpriteEffects.None, 0f);
            _owner.ScreenManager.SpriteBatch.DrawString(_font, Text, Position, color, 0f, origin, scale, SpriteEffects.None, 0f);
        }
    }
}
