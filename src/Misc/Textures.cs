/*
 * Loads textures, animated sprite sheets and fonts into public static fields, so other code reads
 * them directly once Load has run. Load pulls each asset through the shared content manager in
 * Common.Content, which must exist before the call; until then the public fields are null and the
 * three frame lists are empty. Those three lists stay private and are read through getters that
 * turn a 1-based number into an index, wrapping past the end of the list. A few fields point at
 * another loaded texture instead of loading their own.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace YAUTLFPSG.Misc
{
    public static class Textures
    {
        public static Texture2D ConstantBackground;
        public static Texture2D ScrollingBackgroundTilt;
        public static Texture2D ScrollingBackgroundGame;
        public static Texture2D RatsackTV1;
        public static Texture2D RatsackTV2;
        public static Texture2D RatsackTV3;
        public static Texture2D PipeLeft, PipeRight;

        public static Texture2D Platform, Platform2;

        public static Texture2D PuzzleAdventureBorder;
        /// <summary>
        /// Frame lists filled by Load and read only through GetLongCat, GetShortCat and GetPuzzleBG
        /// below; index 0 of each is the fallback for numbers at or below 1.
        /// </summary>
        private static List<Texture2D> Longcat = new List<Texture2D>();
        private static List<Texture2D> Shortcat = new List<Texture2D>();
        private static List<Texture2D> PuzzleBG = new List<Texture2D>();
        

        public static AnimatedTexture EnemyCharacterWalk;
        public static AnimatedTexture FatsackCharacterWalk;
        public static AnimatedTexture PlayerCharacterWalkGray;
        public static AnimatedTexture PlayerCharacterWalkGreen;
        public static AnimatedTexture PlayerCharacterWalkYellow;

        public static Texture2D LeftBorder1;
        public static Texture2D LeftBorder2;
        public static Texture2D LeftBorder3;
        public static Texture2D LeftBorder4;
        public static Texture2D RightBorder1;
        public static Texture2D RightBorder2;
        public static Texture2D RightBorder3;
        public static Texture2D RightBorder4;

        public static AnimatedTexture BombP1;
        public static AnimatedTexture BombExplodeP1;

        public static AnimatedTexture BombP2;
        public static AnimatedTexture BombExplodeP2;

        public static AnimatedTexture BombP3;
        public static AnimatedTexture BombExplodeP3;

        public static AnimatedTexture BombP4;
        public static AnimatedTexture BombExplodeP4;

        public static Texture2D Cheese;

        public static Texture2D Clock;

        public static Texture2D Starbox;

        public static Texture2D Bomb;

        public static Texture2D Grass;
        public static Texture2D Cloud;
        public static Texture2D BarrelDanger;
        public static Texture2D Barrel;
        public static Texture2D Block;
        public static Texture2D BrickGold;
        public static Texture2D Brick;
        public static Texture2D Crate;
        public static Texture2D Exit;
        public static Texture2D SpikeUp;
        public static Texture2D SpikeDown;
        public static Texture2D SpikeLeft;
        public static Texture2D SpikeRight;
        public static Texture2D Prison;

        /// <summary>
        /// Public, so other code may reassign it; Load starts it as Black so it is not null after
        /// loading.
        /// </summary>
        public static Texture2D CurrentLevelBackground;

        public static Texture2D PlayerBlock;
        public static Texture2D LivesPicture;
        public static Texture2D UnknownObject;
        public static Texture2D GameOver;
        public static Texture2D Black;

        public static Texture2D StoryTexture1;
        public static Texture2D StoryTexture2;
        public static Texture2D StoryTexture3;
        public static Texture2D StoryTexture4;
        public static Texture2D EndingTexture1;
        public static Texture2D EndingTexture2;
        public static Texture2D EndingTexture3;
        public static Texture2D EndingTexture4;
        public static Texture2D MenuBG;
        public static Texture2D WP7Instructions;

        public static SpriteFont GameFont;
        public static SpriteFont FPSFont;
        public static SpriteFont MenuFont;
        public static SpriteFont HighscoreFont;

        /// <summary>
        /// Must run after Common.Content is set and before any field is drawn; assets load in the
        /// order written, and a missing asset makes the content manager throw, leaving the fields
        /// after it unset.
        /// </summary>
        public static void Load()
        {
            var content = Common.Content;
            WP7Instructions = content.Load<Texture2D>("Textures\\WP7_Adventure");
            LeftBorder1  = content.Load<Texture2D>("Textures\\borders\\leftborderani1");            
            LeftBorder2 = content.Load<Texture2D>("Textures\\borders\\leftborderani2");
            LeftBorder3 = content.Load<Texture2D>("Textures\\borders\\leftborderani3");
            LeftBorder4 = content.Load<Texture2D>("Textures\\borders\\leftborderani4");

            RightBorder1  = content.Load<Texture2D>("Textures\\borders\\rightborder1");            
            RightBorder2 = content.Load<Texture2D>("Textures\\borders\\rightborder2");
            RightBorder3 = content.Load<Texture2D>("Textures\\borders\\rightborder3");
            RightBorder4 = content.Load<Texture2D>("Textures\\borders\\rightborder4");

            Platform = content.Load<Texture2D>("Textures\\platform");
            Platform2 = content.Load<Texture2D>("Textures\\platform2");

            // Loads puzzlebg0 through puzzlebg5, so the list holds 6 frames and index i holds file
            // i.
            for (int i = 0; i < 6; i++)
            {
                PuzzleBG.Add(content.Load<Texture2D>("Textures\\puzzlebg\\puzzlebg" + i));
            }
            // Clearing first means a second Load replaces these frames instead of appending to
            // them.
            Longcat.Clear();
            // Counts down from 13 to 1, so index 0 holds longnekobg_13 and index 12 holds
            // longnekobg_1; GetLongCat(1) therefore returns the _13 frame.
            for (int i = 13; i > 0; i--)
            {
                Longcat.Add(content.Load<Texture2D>("Textures\\longnekobg\\longnekobg_" + i));
            }
            Shortcat.Clear();
            // Loads catani1 to catani16 in ascending order, 16 frames, so index i holds
            // catani(i+1).
            for (int i = 1; i < 17; i++)
            {
                Shortcat.Add(content.Load<Texture2D>("Textures\\catani\\catani" + i));
            }


            PipeLeft = content.Load<Texture2D>("Textures\\pipeleft");
            PipeRight = content.Load<Texture2D>("Textures\\piperight");
            PuzzleAdventureBorder = content.Load<Texture2D>("Textures\\ratsackpuzzletvscreen");            
            Cheese = content.Load<Texture2D>("Textures\\cheese");
            Clock = content.Load<Texture2D>("Textures\\clock");

            RatsackTV1 = content.Load<Texture2D>("Textures\\ratsacktv1");
            RatsackTV2  = content.Load<Texture2D>("Textures\\ratsacktv2");            
            RatsackTV3  = content.Load<Texture2D>("Textures\\ratsacktv3");
            ConstantBackground = content.Load<Texture2D>("Textures\\ratsackbg");
            ScrollingBackgroundTilt  = content.Load<Texture2D>("Textures\\constantBackground");

            // No separate asset: ScrollingBackgroundGame refers to the same texture object as
            // ConstantBackground.
            ScrollingBackgroundGame = ConstantBackground;
                        
            // The three player colours use identical constructor arguments and the same 10 and 5
            // passed to Load, and differ only in the sheet they read.
            PlayerCharacterWalkGreen = new AnimatedTexture(new Vector2(64, 103), 0, 0.75f, 1f);            
            PlayerCharacterWalkGreen.Load(content, "Textures\\walkcyclegreen", 10, 5);

            PlayerCharacterWalkYellow = new AnimatedTexture(new Vector2(64, 103), 0, 0.75f, 1f);            
            PlayerCharacterWalkYellow.Load(content, "Textures\\walkcycleyellow", 10, 5);

            PlayerCharacterWalkGray = new AnimatedTexture(new Vector2(64, 103), 0, 0.75f, 1f);            
            PlayerCharacterWalkGray.Load(content, "Textures\\walkcyclegray", 10, 5);

            FatsackCharacterWalk = new AnimatedTexture(new Vector2(64, 32), 0, 1f, 1f);
            FatsackCharacterWalk.Load(content, "Textures\\fatsack128x64", 4, 1);

            // Each player slot gets its own bomb and explosion AnimatedTexture built from the same
            // assets, so the P1 to P4 fields are distinct objects with identical settings.
            BombP1 = new AnimatedTexture(new Vector2(32, 40), 0, 1f, 1f);            
            BombP1.Load(content, "Textures\\bomb_64x80", 3, 3);

            BombExplodeP1 = new AnimatedTexture(new Vector2(102, 96), 0, 1f, 1f);
            BombExplodeP1.Load(content, "Textures\\boom", 6, 6);

            BombP2 = new AnimatedTexture(new Vector2(32, 40), 0, 1f, 1f);            
            BombP2.Load(content, "Textures\\bomb_64x80", 3, 3);
            
            BombExplodeP2 = new AnimatedTexture(new Vector2(102, 96), 0, 1f, 1f);
            BombExplodeP2.Load(content, "Textures\\boom", 6, 6);
            
            BombP3 = new AnimatedTexture(new Vector2(32, 40), 0, 1f, 1f);            
            BombP3.Load(content, "Textures\\bomb_64x80", 3, 3);
            
            BombExplodeP3 = new AnimatedTexture(new Vector2(102, 96), 0, 1f, 1f);
            BombExplodeP3.Load(content, "Textures\\boom", 6, 6);

            BombP4 = new AnimatedTexture(new Vector2(32, 40), 0, 1f, 1f);            
            BombP4.Load(content, "Textures\\bomb_64x80", 3, 3);
            
            BombExplodeP4 = new AnimatedTexture(new Vector2(102, 96), 0, 1f, 1f);
            BombExplodeP4.Load(content, "Textures\\boom", 6, 6);

            Starbox = content.Load<Texture2D>("Textures\\starblock");
            Bomb  = content.Load<Texture2D>("Textures\\bomb2");
            
            Grass = content.Load<Texture2D>("Textures\\grass_77x79");
            Cloud = content.Load<Texture2D>("Textures\\cloud_71x68");
            BarrelDanger  = content.Load<Texture2D>("Textures\\barrel_danger_71x64");            
            Barrel = content.Load<Texture2D>("Textures\\barrel_71x64");
            Block = content.Load<Texture2D>("Textures\\player_64x64");
            BrickGold = content.Load<Texture2D>("Textures\\golden_brick_64x64");
            Brick = content.Load<Texture2D>("Textures\\brick_64x64");
            Crate = content.Load<Texture2D>("Textures\\crate_64x64");
            Exit = content.Load<Texture2D>("Textures\\exit_192x199px");
            SpikeUp = content.Load<Texture2D>("Textures\\spikes_64x64");
            SpikeDown = content.Load<Texture2D>("Textures\\spikes_down_64x64");
            SpikeLeft = content.Load<Texture2D>("Textures\\spikes_right_64x64");
            SpikeRight = content.Load<Texture2D>("Textures\\spikes_left_64x64");
            Prison = content.Load<Texture2D>("Textures\\prison");

            // Refers to the same instance as Block rather than loading player_64x64 a second time.
            PlayerBlock = Block;

            LivesPicture  = content.Load<Texture2D>("Textures\\ratsacklives");
            UnknownObject  = content.Load<Texture2D>("Textures\\UnknownObject");
            GameOver = content.Load<Texture2D>("Textures\\GameOver2");
            Black = content.Load<Texture2D>("Textures\\musta_piste");

            // Fonts and story screens go through Common.Content directly, the same manager held in
            // content.
            GameFont = Common.Content.Load<SpriteFont>("Fonts\\Game");
            FPSFont = Common.Content.Load<SpriteFont>("Fonts\\FPS");
            MenuFont = Common.Content.Load<SpriteFont>("Fonts\\Menu");
            HighscoreFont = Common.Content.Load<SpriteFont>("Fonts\\Highscore");

            StoryTexture1 = Common.Content.Load<Texture2D>("Textures\\story1");
            StoryTexture2 = Common.Content.Load<Texture2D>("Textures\\story2");
            StoryTexture3 = Common.Content.Load<Texture2D>("Textures\\story3");
            StoryTexture4 = Common.Content.Load<Texture2D>("Textures\\story4");

            EndingTexture1 = Common.Content.Load<Texture2D>("Textures\\storyend1");
            EndingTexture2 = Common.Content.Load<Texture2D>("Textures\\storyend2");
            EndingTexture3 = Common.Content.Load<Texture2D>("Textures\\storyend3");
            EndingTexture4 = Common.Content.Load<Texture2D>("Textures\\storyend4");

            MenuBG  = Common.Content.Load<Texture2D>("Textures\\menu");

            // Refers to the same instance as Black, giving the level background a starting value.
            CurrentLevelBackground = Textures.Black;
        }

        /// <summary>
        /// Turns a 1-based frame number into an index: p is decremented, anything at or below 0
        /// yields index 0, and larger values wrap with modulo. With 13 frames, p = 5 gives index 4
        /// and p = 14 gives 13 % 13 = 0. If Load has not run, the list is empty and the call
        /// throws.
        /// </summary>
        public static Texture2D GetLongCat(int p)
        {
            p--;
            if (p < 0) { return Longcat[0]; }
            return Longcat[p % Longcat.Count];
        }

        /// <summary>
        /// Same mapping over the 16 Shortcat frames: p = 16 gives index 15 (catani16), p = 17 wraps
        /// to index 0 (catani1), and p = 0 or below returns catani1.
        /// </summary>
        public static Texture2D GetShortCat(int p)
        {
            p--;
            if (p < 0) { return Shortcat[0]; }
            return Shortcat[p % Shortcat.Count];
        }

        /// <summary>
        /// Same mapping over the 6 puzzle backgrounds: p = 1 returns puzzlebg0, p = 6 returns
        /// puzzlebg5 and p = 7 wraps back to puzzlebg0.
        /// </summary>
        public static Texture2D GetPuzzleBG(int p)
        {
            p--;
            if (p < 0) { return PuzzleBG[0]; }
            return PuzzleBG[p % PuzzleBG.Count];
        }
    }
}
