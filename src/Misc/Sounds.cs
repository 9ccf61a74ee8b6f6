/*
 * Loads every music track and sound effect through the shared Common.Content manager into static
 * fields that the rest of the game plays from. Load has to run after Common.Content is set and
 * before any of these fields is used.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace YAUTLFPSG.Misc
{
    public static class Sounds
    {
        //Music
        public static Song Cats_Play;
        public static Song Cat_Toy_Mouse;
        public static Song Cats_In_Space;
        public static Song GameOver;
        public static Song Funkalicious_Puzzle;
        public static Song Doomsday;
        public static Song Story;
        //Effects
        public static SoundEffect MenuSelect;
        public static SoundEffect MenuMove;
        public static SoundEffect Explode;
        public static SoundEffect RotateLeft;
        public static SoundEffect RotateRight;
        public static SoundEffect SetBlock;
        /// <summary>
        /// Any load exception is logged and ends the loading: fields assigned before the failing
        /// asset keep their values, and the rest stay null. The method returns true either way.
        /// </summary>
        public static bool Load()
        {
            try
            {
                // Asset paths are relative to this manager's root directory and use backslash
                // separators.
                ContentManager content = Common.Content;
                //Music
                Cats_Play         = content.Load<Song>("Sounds\\Musics\\Cats_Play");
                Cat_Toy_Mouse     = content.Load<Song>("Sounds\\Musics\\Cat_Toy_Mouse");
                Cats_In_Space     = content.Load<Song>("Sounds\\Musics\\Cats_in_Space");
                GameOver          = content.Load<Song>("Sounds\\Musics\\GameOver");
                Funkalicious_Puzzle = content.Load<Song>("Sounds\\Musics\\Funkalicious_Puzzle");
                Doomsday          = content.Load<Song>("Sounds\\Musics\\doomsday");
                Story             = content.Load<Song>("Sounds\\Musics\\Story");
                //Effects
                MenuSelect = content.Load<SoundEffect>("Sounds\\Effects\\MenuSelect");
                // Several asset names differ from their field names: MenuMove2, Explosion, Rotate2
                // and Rotate2_reverse.
                MenuMove = content.Load<SoundEffect>("Sounds\\Effects\\MenuMove2");
                Explode    = content.Load<SoundEffect>("Sounds\\Effects\\Explosion");
                RotateLeft = content.Load<SoundEffect>("Sounds\\Effects\\Rotate2");
                RotateRight = content.Load<SoundEffect>("Sounds\\Effects\\Rotate2_reverse");
                SetBlock = content.Load<SoundEffect>("Sounds\\Effects\\Set_Block");
            }
            catch (Exception e)
            {
                Logger.Log("error.log", e.ToString());
            }
            return true;
        }
        
    }
}
