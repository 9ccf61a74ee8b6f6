using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using YAUTLFPSG.Misc;

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// The root menu: a title and a column of entries on the menu backdrop. The entry under the
    /// cursor is selected; selecting a Screen entry puts its screen on top while the menu stays
    /// underneath, and the exit entry ends the game.
    /// </summary>
    public class MenuScreen : GameScreen
    {
        /// <summary>
        /// Space between the entries and the edge of the backdrop, in heights of an "M".
        /// </summary>
        private const float BackdropMargin = 0.5f;

        private readonly string _menuTitle;
        private readonly List<MenuEntry> _menuEntries = new List<MenuEntry>();
        private int _selectedEntry = -1;
        private Vector2 _titlePosition, _titleOrigin;
        private float _entriesTop;
        private Rectangle _backdrop;

        public MenuScreen(string menuTitle)
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.75);
            TransitionOffTime = TimeSpan.FromSeconds(0.75);
            HasCursor = true;
            _menuTitle = menuTitle;
        }

        /// <summary>
        /// Adds an entry in Textures.MenuFont below the previous one. Separators ("" or null)
        /// are spacing.
        /// </summary>
        public void AddMenuItem(string name, EntryType type, GameScreen screen)
        {
            _menuEntries.Add(new MenuEntry(this, name, type, screen, Textures.MenuFont));
        }

        public override void LoadContent()
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            SpriteFont font = Textures.MenuFont;

            float totalHeight = 0, maxWidth = 0;
            foreach (MenuEntry entry in _menuEntries)
            {
                entry.Initialize();
                totalHeight += entry.GetHeight();
                maxWidth = Math.Max(maxWidth, entry.GetWidth());
            }

            _titleOrigin = font.MeasureString(_menuTitle) / 2;
            _titlePosition = new Vector2(viewport.Width / 2f, font.MeasureString("M").Y / 2 + 10);

            // The entries stand as one block centred in the viewport, with the backdrop behind it.
            float margin = font.MeasureString("M").Y * BackdropMargin;
            _entriesTop = (viewport.Height - totalHeight) / 2;
            _backdrop = new Rectangle((int)(viewport.Width / 2f - maxWidth / 2 - margin * 2), (int)(_entriesTop - margin),
                                      (int)(maxWidth + margin * 4), (int)(totalHeight + margin * 2));
            UpdateMenuEntryLocations();
        }

        private int GetMenuEntryAt(Vector2 position)
        {
            for (int i = 0; i < _menuEntries.Count; i++)
            {
                MenuEntry entry = _menuEntries[i];
                Rectangle rect = new Rectangle((int)(entry.Position.X - entry.GetWidth() / 2f),
                                               (int)(entry.Position.Y - entry.GetHeight() / 2f),
                                               entry.GetWidth(), entry.GetHeight());
                if (rect.Contains((int)position.X, (int)position.Y))
                    return i;
            }
            return -1;
        }

        public override void HandleInput(InputHelper input, GameTime gameTime)
        {
            int hoverEntry = GetMenuEntryAt(input.Cursor);
            int newSelection = hoverEntry > -1 && _menuEntries[hoverEntry].IsSelectable() ? hoverEntry : -1;

            if (newSelection != -1 && newSelection != _selectedEntry)
                Sounds.MenuMove?.Play();
            _selectedEntry = newSelection;

            if (input.IsMenuSelect() && _selectedEntry != -1)
            {
                Sounds.MenuSelect?.Play();

                if (_menuEntries[_selectedEntry].IsExitItem())
                    ScreenManager.Game.Exit();
                else if (_menuEntries[_selectedEntry].Screen != null)
                    ScreenManager.AddScreen(_menuEntries[_selectedEntry].Screen);
            }
        }

        /// <summary>
        /// Stacks the entries from the top of the block, each by its own height; during a
        /// transition they slide in from the left and out to the right.
        /// </summary>
        private void UpdateMenuEntryLocations()
        {
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2) * 256;
            Vector2 position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2f, _entriesTop);
            position.X += ScreenState == ScreenState.TransitionOn ? -transitionOffset : transitionOffset;

            foreach (MenuEntry entry in _menuEntries)
            {
                entry.Position = new Vector2(position.X, position.Y + entry.GetHeight() / 2f);
                entry.Alpha = 1f - TransitionPosition;
                position.Y += entry.GetHeight();
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Placed here, before HandleInput, so hover tests see this frame's positions.
            UpdateMenuEntryLocations();
            for (int i = 0; i < _menuEntries.Count; i++)
                _menuEntries[i].Update(IsActive && i == _selectedEntry, gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = Textures.MenuFont;
            float alpha = 1f - TransitionPosition;

            spriteBatch.Begin();

            spriteBatch.Draw(Textures.MenuBG, _backdrop, Color.White * alpha);

            foreach (MenuEntry entry in _menuEntries)
                entry.Draw();

            // The title drops in from above, with a black shadow 2 px below and right of it.
            Vector2 titlePosition = _titlePosition - new Vector2(0, (float)Math.Pow(TransitionPosition, 2) * 100);
            spriteBatch.DrawString(font, _menuTitle, titlePosition + Vector2.One * 2, Color.Black * alpha, 0, _titleOrigin, 1f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, _menuTitle, titlePosition, new Color(255, 0, 0) * alpha, 0, _titleOrigin, 1f, SpriteEffects.None, 0);

            spriteBatch.End();
        }
    }
}
