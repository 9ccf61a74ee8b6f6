/*
 * Menu screen that collects a nickname and submits a score through Highscore. The nick comes from
 * character events while the screen is loaded, or from the Guide keyboard dialog. HandleInput caps
 * it at 12 characters, and on Submit copies it with the static Mode, Info and Score into Highscore
 * and calls Sync. Update rebuilds the entry list every frame from SubmittingScore and Highscore's
 * ConnectionInProgress and Fail. Draw then places the entries with a slide-in and an edge fade,
 * and draws them under a shadowed title.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using YAUTLFPSG.Misc;

namespace YAUTLFPSG.Screen
{
    public class HighScoreQueryScreen : GameScreen
    {
        /// <summary>
        /// Number of rows in the visible band. With a 20 px margin on a 480 px screen, the band
        /// runs from (480-20*14)/2 = 100 to 380.
        /// </summary>
        private const float NumEntries = 15f;
        private string _menuTitle;

        /// <summary>
        /// Set by whoever opens the screen; copied into Highscore at submit time.
        /// </summary>
        public static string Mode = "";
        public static string Info = "";
        public static int Score = 0;
        /// <summary>
        /// Static, so it outlives one screen instance; LoadContent resets it from
        /// ConnectionInProgress.
        /// </summary>
        public static Boolean SubmittingScore = false;
        
        private Vector2 _titlePosition;
        private Vector2 _titleOrigin;
        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        private int _selectedEntry;
        private float _menuBorderTop;
        private float _menuBorderBottom;
        private float _menuBorderMargin;
        private float _menuOffset;
        /// <summary>
        /// The list holds at most 11 entries against 15 rows, so this stays 0.
        /// </summary>
        private float _maxOffset;
        private bool _scrollLock;
        
        /// <summary>
        /// The character handler stays subscribed after unload, and this flag keeps an unloaded
        /// screen from editing the nick.
        /// </summary>
        private bool bActive;
        
        private Keys eLastKey;
        private KeyboardState oldKeyboardState;
        private KeyboardState currentKeyboardState;

        /// <summary>
        /// EmptyEntry is one object added several times per frame, so its Position ends up at the
        /// last slot it fills.
        /// </summary>
        private MenuEntry EmptyEntry;
        private MenuEntry EnterNickEntry;
        private MenuEntry SubmitEntry;
        private MenuEntry ExitEntry;
        private MenuEntry NickEntry;
        private MenuEntry SubmittingEntry;
        private MenuEntry FailEntry;
        private MenuEntry DoneEntry;

        private string sNick = "";

        private List<MenuEntry> _menuEntries = new List<MenuEntry>();
        /// <summary>
        /// SubmitEntry is given this screen as its target, which is how HandleInput recognises
        /// Submit.
        /// </summary>
        public HighScoreQueryScreen(string menuTitle)
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.75);
            TransitionOffTime = TimeSpan.FromSeconds(0.75);
            oScreenBackgroundColor = Microsoft.Xna.Framework.Color.Magenta;
            HasCursor = true;

            this._menuTitle = menuTitle;

            EmptyEntry = new MenuEntry(this, "", EntryType.Separator, null, YAUTLFPSG.Misc.Textures.MenuFont);
            EnterNickEntry = new MenuEntry(this, "Enter your nick (max 12 characters)", EntryType.Separator, null, YAUTLFPSG.Misc.Textures.MenuFont);
            NickEntry = new MenuEntry(this, "", EntryType.Separator, null, YAUTLFPSG.Misc.Textures.MenuFont);
            SubmitEntry = new MenuEntry(this, "Submit", EntryType.SubmitButton, this, YAUTLFPSG.Misc.Textures.MenuFont);
            SubmittingEntry = new MenuEntry(this, "Submitting score, please wait...", EntryType.Separator, null, YAUTLFPSG.Misc.Textures.MenuFont);
            FailEntry = new MenuEntry(this, "Submit failed, retry?", EntryType.Separator, null, YAUTLFPSG.Misc.Textures.MenuFont);
            DoneEntry = new MenuEntry(this, "Score submitted!", EntryType.Separator, null, YAUTLFPSG.Misc.Textures.MenuFont);
            ExitEntry = new MenuEntry(this, "Exit", EntryType.ExitItem, null, YAUTLFPSG.Misc.Textures.MenuFont);
            KeybReader.CharEntered += new CharEnteredHandler(KeybReader_CharEntered);
        }

        /// <summary>
        /// Character 8 (backspace) removes the last character. Letters, digits and spaces are
        /// appended, and anything else is ignored. The length is capped later, in HandleInput.
        /// </summary>
        private void KeybReader_CharEntered(object sender, CharacterEventArgs e)
        {
            if (bActive)
            {
                if (e.Character == 8)
                {
                    if (sNick.Length > 0)
                        sNick = sNick.Remove(sNick.Length - 1);
                }
                else if (Char.IsLetterOrDigit(e.Character) || e.Character == ' ')
                {
                    sNick += e.Character;
                }
            }
        }
        public string GetTitle() { return "Highscore"; }

        /// <summary>
        /// If a sync is already running when the screen opens, the status view shows instead of the
        /// nick entry. If the Guide dialog cannot open, the exception is logged and typed
        /// characters still work.
        /// </summary>
        public override void LoadContent()
        {
            SubmittingScore = YAUTLFPSG.Highscore.ConnectionInProgress;
            bActive = true;
            try
            {
                Guide.BeginShowKeyboardInput(PlayerIndex.One, "Enter your nick", "(max 12 characters)", "", new AsyncCallback(OnEndShowKeyboardInput), null);

            }
            catch (Exception e)
            {
                Logger.Log("error.log", e.ToString());
            }

            _menuEntries.Clear();
            base.LoadContent();
            UpdatePositions();
        }
        public override void UnloadContent()
        {
            bActive = false;
            base.UnloadContent();
        }

        /// <summary>
        /// A null result leaves the nick unchanged; a result over 12 characters is cut down in
        /// HandleInput.
        /// </summary>
        void OnEndShowKeyboardInput(IAsyncResult result)
        {
            string r = Guide.EndShowKeyboardInput(result);
            

            if (r != null)
            {
                sNick = r;
                
            }
        }

        /// <summary>
        /// Runs every frame from Update, so the scroll offset and scroll lock are reset each time.
        /// </summary>
        private void UpdatePositions()
        {
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            SpriteFont font = Textures.MenuFont;

            // update each menu entry's location in turn.
            float minX = viewport.Width / 2f;
            for (int i = 0; i < _menuEntries.Count; i++)
            {
                _menuEntries[i].Initialize();
                minX = Math.Min(minX, (viewport.Width - _menuEntries[i].GetWidth()) / 2);
                                
            }

            _titleOrigin = font.MeasureString(_menuTitle) / 2;
            _titlePosition = new Vector2(viewport.Width / 2f, font.MeasureString("M").Y/2 + 10);


            // The row spacing is 0.8 of the height of "M". If "M" is 25 px high, the margin is 20
            // px.
            _menuBorderMargin = font.MeasureString("M").Y * 0.8f;
            _menuBorderTop = (viewport.Height - _menuBorderMargin * (NumEntries - 1)) / 2;
            _menuBorderBottom = (viewport.Height + _menuBorderMargin * (NumEntries - 1)) / 2;
            _menuOffset = 0;
            // the maximum amount the menu can scroll.
            _maxOffset = Math.Max(0, (_menuEntries.Count - NumEntries) * _menuBorderMargin);
            _scrollLock = false;
        }


        /// <summary>
        /// Tests against boxes centred on each entry's Position as last set in Draw. Entries faded
        /// to 0.1 alpha or below are skipped, and the first hit in list order wins.
        /// </summary>
        private int GetMenuEntryAt(Vector2 position)
        {
            int index = 0;

            foreach (MenuEntry e in this._menuEntries)
            {
                float width = e.GetWidth();
                float height = e.GetHeight();
                var box = new Rectangle(
                    (int)(e.Position.X - width / 2),
                    (int)(e.Position.Y - height / 2),
                    (int)width,
                    (int)height);

                if (box.Contains((int)position.X, (int)position.Y) && e.Alpha > 0.1f)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }
        public override void HandleInput(InputHelper input, GameTime gameTime)
        {
            // For example, "abcdefghijklmn" becomes "abcdefghijkl".
            if (sNick.Length > 12)
            {
                sNick = sNick.Substring(0, 12);
            }
            // don't interfere with the space bar key
            if (!input.KeyboardState.GetPressedKeys().Contains(Keys.Space))
            {
                // Selection follows only the cursor: hovering off every selectable entry clears
                // it, and while Space is held hover, select and cancel are all skipped.
                int newSelection = this.GetMenuEntryAt(input.Cursor);
                if (newSelection > -1 && this._menuEntries[newSelection].IsSelectable() && !_scrollLock)
                    this._selectedEntry = newSelection;
                else
                    this._selectedEntry = -1;

                _scrollLock = false;

                if (input.IsMenuSelect() && this._selectedEntry != -1)
                {
                    if (_menuEntries[_selectedEntry].IsExitItem())
                    {
                        this.ExitScreen();
                    }
                    else if (_menuEntries[_selectedEntry].Screen != null && _menuEntries[_selectedEntry].Screen is HighScoreQueryScreen && !YAUTLFPSG.Highscore.ConnectionInProgress)
                    {
                        // Switches Update to the status view straight away.
                        SubmittingScore = true;

                        YAUTLFPSG.Highscore.DoSendScore = true;
                        YAUTLFPSG.Highscore.Nick = sNick;
                        YAUTLFPSG.Highscore.Mode = Mode;
                        YAUTLFPSG.Highscore.Info = Info;
                        YAUTLFPSG.Highscore.Score = Score;

                        Highscore.Sync();

                    }
                }
                else if (input.IsMenuCancel())
                {
                    ExitScreen();
                }
            }
            base.HandleInput(input, gameTime);
        }

        /// <summary>
        /// Squaring TransitionPosition turns 0.5 into 0.25, a 64 px shift, to the left while
        /// transitioning on and to the right otherwise. Entries stack by their own heights from the
        /// band top. An entry 10 px outside the band with a 20 px margin gets alpha 0.5.
        /// </summary>
        protected virtual void UpdateMenuEntryLocations()
        {
            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 position = Vector2.Zero;


            position.Y = _menuBorderTop - _menuOffset;
            for (int i = 0; i < _menuEntries.Count; i++)
            {

                position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2f;
                if (ScreenState == ScreenState.TransitionOn)
                    position.X -= transitionOffset * 256;
                else
                    position.X += transitionOffset * 256;

                this._menuEntries[i].Position = position;

                if (position.Y < _menuBorderTop)
                {
                    _menuEntries[i].Alpha = 1 - (Math.Min(_menuBorderTop - position.Y, _menuBorderMargin) / _menuBorderMargin);
                }
                else if (position.Y > _menuBorderBottom)
                {
                    _menuEntries[i].Alpha = 1 - (Math.Min(position.Y - _menuBorderBottom, _menuBorderMargin) / _menuBorderMargin);
                }
                else
                    this._menuEntries[i].Alpha = 1;

                position.Y += _menuEntries[i].GetHeight();
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            NickEntry.Text = sNick;

            // Four blank rows pad the top. The entry view then has 11 entries, the failure view 9
            // and the progress or done view 7.
            _menuEntries.Clear();
            _menuEntries.Add(EmptyEntry);
            _menuEntries.Add(EmptyEntry);
            _menuEntries.Add(EmptyEntry);
            _menuEntries.Add(EmptyEntry);

            if (SubmittingScore)
            {
                if (YAUTLFPSG.Highscore.ConnectionInProgress)
                {
                    _menuEntries.Add(SubmittingEntry);
                }
                else if(YAUTLFPSG.Highscore.Fail)
                {
                    _menuEntries.Add(FailEntry);
                    _menuEntries.Add(EmptyEntry);
                    _menuEntries.Add(SubmitEntry);
                }
                else
                {
                    _menuEntries.Add(DoneEntry);
                }
            }
            else
            {
                _menuEntries.Add(EnterNickEntry);
                _menuEntries.Add(NickEntry);
                _menuEntries.Add(EmptyEntry);
                _menuEntries.Add(EmptyEntry);
                _menuEntries.Add(SubmitEntry);
            }
            _menuEntries.Add(EmptyEntry);
            _menuEntries.Add(ExitEntry);

            UpdatePositions();
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < this._menuEntries.Count; i++)
            {
                // An entry counts as selected only while this screen has focus.
                bool isSelected = IsActive && (i == _selectedEntry);
                this._menuEntries[i].Update(isSelected, gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Positions are set here, before drawing, and the next HandleInput hit-tests against
            // them.
            UpdateMenuEntryLocations();

            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            SpriteFont font = Textures.MenuFont;

            spriteBatch.Begin();

            // Draw each menu entry in turn.
            for (int i = 0; i < _menuEntries.Count; i++)
            {
                this._menuEntries[i].Draw();
            }

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            // The title slides up by up to 100 px as TransitionPosition reaches 1.
            Vector2 titlePosition = new Vector2(0f, transitionOffset * 100);

            // Draw the menu title
            spriteBatch.DrawString(font, _menuTitle, this._titlePosition - titlePosition + Vector2.One * 2, Color.Black, 0, this._titleOrigin, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, _menuTitle, this._titlePosition - titlePosition, new Color(255, 0, 0), 0, this._titleOrigin, 1.0f, SpriteEffects.None, 0);

            spriteBatch.End();
            
            base.Draw(gameTime);
        }
    }
}
