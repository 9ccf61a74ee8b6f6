/*
 * Shows an online highscore table as a scrollable, centred list of text rows, with
 * mouse-selectable "Change mode" and "Exit" entries. LoadContent fills the rows from
 * Highscore.TiltCat or Highscore.Adventure, chosen by whether the title contains "Tilt", and fixes
 * the visible band and the scroll limit. HandleInput turns wheel movement into a clamped offset
 * and cursor hover into the selected entry. Draw repositions every row from that offset and the
 * screen transition before drawing, and rows outside the band fade out and cannot be clicked.
 * Choosing "Change mode" replaces this screen with the other mode's table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace YAUTLFPSG.Screen
{
    public class HighscoreScreen : GameScreen
    {
        private string _menuTitle;
        /// <summary>
        /// Number of rows that fit in the visible band; it sets both the band height and how far
        /// the list may scroll.
        /// </summary>
        private const float NumEntries = 15f;
        Vector2 _titlePosition, _titleOrigin;

        List<MenuEntry> _menuEntries = new List<MenuEntry>();
        int _selectedEntry = 0; 
        /// <summary>
        /// The band runs from _menuBorderTop to _menuBorderBottom, _menuBorderMargin is both the
        /// scroll step and the fade distance, and _menuOffset is the current scroll, kept between 0
        /// and _maxOffset.
        /// </summary>
        float _menuBorderTop, _menuBorderBottom, _menuBorderMargin, _menuOffset, _maxOffset;
        /// <summary>
        /// Set when the wheel moved in this input pass, so hover selection is skipped while rows
        /// slide under the cursor.
        /// </summary>
        bool _scrollLock;

        public HighscoreScreen(string menuTitle)
        {
            // The screen slides on and off over 0.75 seconds each way, shows the cursor and uses a
            // turquoise background.
            TransitionOnTime = TimeSpan.FromSeconds(0.75);
            TransitionOffTime = TimeSpan.FromSeconds(0.75);
            
            oScreenBackgroundColor = Color.Turquoise;

            HasCursor = true;
            _menuTitle = menuTitle;
        }

        public string GetTitle()
        {
            // Returns the fixed text "Highscore", not the title passed to the constructor.
            return "Highscore";
        }

        public void AddMenuItem(string name, EntryType type, GameScreen screen)
        {
            // The Exit entry uses the larger menu font, and every other row uses the highscore
            // font.
            if (type == EntryType.ExitItem)
            { 
                MenuEntry newMenuEntry = new MenuEntry(this, name, type, screen, Misc.Textures.MenuFont);
                _menuEntries.Add(newMenuEntry);
            }
            else
            {
                MenuEntry newMenuEntry = new MenuEntry(this, name, type, screen, Misc.Textures.HighscoreFont);
                _menuEntries.Add(newMenuEntry);
            }
        }

        public override void LoadContent()
        {
            // Entries are rebuilt from scratch on each load, so reloading never duplicates rows.
            _menuEntries.Clear();

            AddMenuItem("", EntryType.Separator, null);
            AddMenuItem("", EntryType.Separator, null);
            AddMenuItem("", EntryType.Separator, null);
            // Both tables must be present to show either one; otherwise only the connection
            // message appears.
            if (Highscore.TiltCat != null && Highscore.Adventure != null)
            {
                if (_menuTitle.Contains("Tilt"))
                {
                    // The ranks count drives the loop, but a row is added only when names, infos
                    // and scores all have an element at that index, so shorter arrays drop the
                    // trailing ranks.
                    for (int i = 0; i < Highscore.TiltCat.ranks.Count(); ++i)
                    {
                        if (Highscore.TiltCat.names.Count() > i && Highscore.TiltCat.infos.Count() > i && Highscore.TiltCat.scores.Count() > i)
                            AddMenuItem((i + 1) + ". " + Highscore.TiltCat.names[i] + " - " + Highscore.TiltCat.scores[i], EntryType.Separator, null);
                    }
                    // Points at the other mode's highscore screen; selecting it exits this screen
                    // and adds that one.
                    AddMenuItem("Change mode", EntryType.Screen, GameForm.AdventureModeHighscore);
                }
                else
                {
                    // Adventure mode
                    for (int i = 0; i < Highscore.Adventure.ranks.Count(); ++i)
                    {
                        if (Highscore.Adventure.names.Count() > i && Highscore.Adventure.infos.Count() > i && Highscore.Adventure.scores.Count() > i)
                            AddMenuItem((i + 1) + ". " + Highscore.Adventure.names[i] + " - " + Highscore.Adventure.scores[i], EntryType.Separator, null);
                    }
                    AddMenuItem("Change mode", EntryType.Screen, GameForm.TiltCatHighscore);
                }
            }
            else
            {
                AddMenuItem("Could not connect", EntryType.Separator, null);
                AddMenuItem("to the server", EntryType.Separator, null);
            }
            
            AddMenuItem("", EntryType.Separator, null);
            AddMenuItem("Exit", EntryType.ExitItem, null);

            base.LoadContent();

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            SpriteFont titleFont = Misc.Textures.MenuFont;
            float maxEntryWidth = viewport.Width / 2f;

            for (int i = 0; i < _menuEntries.Count; i++)
            {
                _menuEntries[i].Initialize();
                maxEntryWidth = Math.Min(maxEntryWidth, (viewport.Width - _menuEntries[i].GetWidth()) / 2);
            }

            // The title is centred on its own midpoint near the top, and the height of "M" serves
            // as the line height for spacing.
            _titleOrigin = titleFont.MeasureString(_menuTitle) / 2;
            _titlePosition = new Vector2((float)viewport.Width / 2, titleFont.MeasureString("M").Y / 2 + 10);
            _menuBorderMargin = titleFont.MeasureString("M").Y * 0.8f;
            // The band is centred vertically and spans NumEntries - 1 margins; for example, a
            // height of 720 and a margin of 40 give a top of (720 - 560) / 2 = 80 and a bottom of
            // 640.
            _menuBorderTop = (viewport.Height - (_menuBorderMargin * (NumEntries - 1))) / 2;
            _menuBorderBottom = (viewport.Height + (_menuBorderMargin * (NumEntries - 1))) / 2;
            _menuOffset = 0;
            // With 20 entries and a margin of 40, scrolling may go down by (20 - 15) * 40 = 200
            // pixels; lists of 15 rows or fewer cannot scroll.
            _maxOffset = Math.Max(0, (_menuEntries.Count - NumEntries) * _menuBorderMargin);
            _scrollLock = false;
        }

        /// <summary>
        /// Hit-tests a rectangle of each entry's size centred on its position and returns the first
        /// matching index, or -1. Rows faded to an alpha of 0.1 or less are ignored, so hidden rows
        /// outside the band cannot be picked.
        /// </summary>
        private int GetMenuEntryAt(Vector2 position)
        {
            int i = 0;
            foreach (MenuEntry entry in _menuEntries)
            {
                float width = entry.GetWidth();
                float height = entry.GetHeight();
                Rectangle rect = new Rectangle((int)(entry.Position.X - (width / 2)),
                                               (int)(entry.Position.Y - (height / 2)),
                                               (int)width, (int)height);

                if (rect.Contains((int)position.X, (int)position.Y) && entry.Alpha > 0.1f)
                    return i;

                i++;
            }
            return -1;
        }

        public override void HandleInput(InputHelper input, GameTime gameTime)
        {
            // The mouse wheel scrolls the rows one margin a notch, within 0 to _maxOffset.
            if (input.ScrollWheelDelta != 0)
            {
                // One notch of 120 moves the list by one margin; scrolling up (a positive delta)
                // lowers the offset, and the clamp stops it at either end.
                _menuOffset = MathHelper.Clamp(_menuOffset - input.ScrollWheelDelta / 120f * _menuBorderMargin, 0, _maxOffset);
                _scrollLock = true;
            }
            int hoverEntry = GetMenuEntryAt(input.Cursor);

            if (hoverEntry > -1 && _menuEntries[hoverEntry].IsSelectable() && !_scrollLock)
            {
                _selectedEntry = hoverEntry;
            }
            else
            {
                _selectedEntry = -1;
            }
            // The lock only lasts for this pass, so hover selection works again on the next input.
            _scrollLock = false;

            // Exit closes the screen, while a screen entry closes this one and then adds its
            // target. Cancel also closes the screen.
            if (input.IsMenuSelect() && _selectedEntry != -1)
            {
                if (_menuEntries[_selectedEntry].IsExitItem())
                {
                    ExitScreen();
                }
                else if (_menuEntries[_selectedEntry].Screen != null)
                {
                    ExitScreen();
                    ScreenManager.AddScreen(_menuEntries[_selectedEntry].Screen);
                }
            }
            else if (input.IsMenuCancel())
            {
                ExitScreen();
            }
            
            base.HandleInput(input, gameTime);
        }

        protected virtual void UpdateMenuEntryLocations()
        {
            // Squaring the transition position eases the slide, so rows move 256 pixels to the
            // left while appearing and to the right while leaving.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            Vector2 position = Vector2.Zero;
            // Rows stack downwards from the band top, shifted up by the scroll offset, each one
            // placed by the height of the row before it.
            position.Y = _menuBorderTop - _menuOffset;

            for (int i = 0; i < _menuEntries.Count; i++)
            {
                position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2f;

                if (ScreenState == ScreenState.TransitionOn)
                    position.X -= transitionOffset * 256;
                else
                    position.X += transitionOffset * 256;

                _menuEntries[i].Position = position;

                // Outside the band, alpha drops linearly over one margin; for example, 20 pixels
                // above the top with a margin of 40 gives 0.5, and one margin or more gives 0.
                if (position.Y < _menuBorderTop)
                    _menuEntries[i].Alpha = 1f - (Math.Min(_menuBorderTop - position.Y, _menuBorderMargin) / _menuBorderMargin);
                else if (position.Y > _menuBorderBottom)
                    _menuEntries[i].Alpha = 1f - (Math.Min(position.Y - _menuBorderBottom, _menuBorderMargin) / _menuBorderMargin);
                else
                    _menuEntries[i].Alpha = 1f;

                position.Y += _menuEntries[i].GetHeight();
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < _menuEntries.Count; i++)
            {
                // Rows are highlighted only while the screen is active.
                bool isSelected = IsActive && (i == _selectedEntry);
                _menuEntries[i].Update(isSelected, gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Positions are recomputed on every draw, so scroll and transition changes show up in
            // the same frame.
            UpdateMenuEntryLocations();

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = Misc.Textures.MenuFont;

            spriteBatch.Begin();

            for (int i = 0; i < _menuEntries.Count; i++)
            {
                bool isSelected = IsActive && (i == _selectedEntry);
                _menuEntries[i].Draw();
            }

            Vector2 transitionOffset = new Vector2(0, (float)Math.Pow(TransitionPosition, 2) * 100);
            // The title is drawn twice, first as a black shadow offset by 2 pixels and then in red
            // on top, and it rises by up to 100 pixels during the transition.
            spriteBatch.DrawString(font, _menuTitle, _titlePosition - transitionOffset + Vector2.One * 2, Color.Black, 0, _titleOrigin, 1f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, _menuTitle, _titlePosition - transitionOffset, new Color(255, 0, 0, 255), 0, _titleOrigin, 1f, SpriteEffects.None, 0);

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
