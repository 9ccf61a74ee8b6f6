#region Using Statements
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

using FarseerPhysics.Dynamics;     // Körper
using FarseerPhysics.Factories;    // BodyFactory
using FarseerPhysics.Common;       // Farbe, Texture
#endregion

namespace YAUTLFPSG.Misc
{
    /// <summary>
    /// A horizontal sprite strip split into framecount frames of equal width. Frame n is drawn from
    /// x = n * (texture width / framecount).
    /// </summary>
    public class AnimatedTexture
    {
        int framecount;
        Texture2D myTexture;
        float TimePerFrame;
        int Frame;
        float TotalElapsed;
        bool Paused;

        // Angle of rotation in radians (3.14... = 180°)
        public float Rotation;
        
        // Gives the sprite a scalable distance on screen
        public float Scale;
        
        //Relative depth between sprites, 0 is front and 1 is back
        public float Depth;
        
        //The drawing starting point up left as seen from the sprite
        public Vector2 Origin;

        /// <summary>
        /// Konstruktor 
        /// </summary>
        /// <param name="origin">The drawing starting point up left as seen from the sprite</param>
        /// <param name="rotation">Angle of rotation in radians (3.14... = 180°)</param>
        /// <param name="scale">Gives the sprite a scalable distance on screen</param>
        /// <param name="depth">Depth between sprites, 0 is front and 1 is back</param>
        public AnimatedTexture(Vector2 origin, float rotation, float scale, float depth)
        {
            this.Origin = origin;
            this.Rotation = rotation;
            this.Scale = scale;
            this.Depth = depth;
        }
        /// <summary>
        /// Textur laden
        /// </summary>
        /// <param name="content">ContentMananger</param>
        /// <param name="asset">z.B. Assets/Ball</param>
        /// <param name="frameCount">Anzahl der Frames</param>
        /// <param name="framesPerSec">FPS</param>
        public void Load(ContentManager content, string asset, int frameCount, int framesPerSec)
        {
            framecount = frameCount;
            myTexture = content.Load<Texture2D>(asset);
            // Seconds per frame, for example 10 fps gives 0.1. With zero fps the float division
            // gives infinity, and the frame never advances.
            TimePerFrame = (float)1 / framesPerSec;
            Frame = 0;
            TotalElapsed = 0;
            Paused = false;
        }

        public void UpdateFrame(float elapsed)
        {
            if (Paused)
                return;

            TotalElapsed += elapsed;
            // At most one frame advances per call. The leftover time carries over, so a long
            // elapsed value catches up over the following calls.
            if (TotalElapsed > TimePerFrame)
            {
                Frame++;
                // Keep the Frame between 0 and the total frames, minus one.
                Frame %= framecount;
                TotalElapsed -= TimePerFrame;
            }
        }
        
        public void DrawFrame(SpriteBatch batch, Vector2 screenPos, SpriteEffects fx, float scale, Color Color)
        {
            // The overload multiplies the per-call scale by Scale.
            DrawFrame(batch, Frame, screenPos, fx, scale, Color);
        }

        public void DrawFrame(SpriteBatch batch, int frame, Vector2 screenPos, SpriteEffects fx, float fScale, Color Color)
        {
            // Integer division: any texture width left over after dividing by framecount is never
            // drawn.
            int FrameWidth = myTexture.Width / framecount;
            Rectangle sourcerect = new Rectangle(FrameWidth * frame, 0, FrameWidth, myTexture.Height);
            batch.Draw(
                myTexture,
                screenPos,
                sourcerect,
                Color,
                Rotation,
                Origin,
                fScale * Scale,
                fx,
                Depth);
        }

        public bool IsPaused
        {
            get { return Paused; }
        }

        public void Reset()
        {
            Frame = 0;
            TotalElapsed = 0;
        }

        /// <summary>
        /// Stop pauses and rewinds to frame 0. Play resumes from there, but Pause alone keeps the
        /// current frame.
        /// </summary>
        public void Stop()
        {
            Pause();
            Reset();
        }

        public void Play()
        {
            Paused = false;
        }
        public void Pause()
        {
            Paused = true;
        }
        /// <summary>
        /// Zeichnen der Textur
        /// </summary>
        public void DrawFrame(SpriteBatch batch, int frame, Vector2 screenPos, SpriteEffects fx, Vector2 vector2, Color Color)
        {
            int FrameWidth = myTexture.Width / framecount;
            Rectangle sourcerect = new Rectangle(FrameWidth * frame, 0,
            FrameWidth, myTexture.Height);
            batch.Draw(
            myTexture,
            screenPos,
            sourcerect,
            Color,
            Rotation,
            Origin,
            vector2 * Scale,
            fx,
            Depth);
        }

        public void DrawFrame(SpriteBatch spriteBatch, Vector2 oTransformedPosition, SpriteEffects spriteEffects, Vector2 vector2, Color Color)
        {
            // Vector scale form: the overload multiplies the x and y scale factors by Scale.
            DrawFrame(spriteBatch, Frame, oTransformedPosition, spriteEffects, vector2, Color);
        }
    }
}
