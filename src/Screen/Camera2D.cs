using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// A 2D camera in screen pixels: Position is shown at the centre of the viewport, turned by
    /// CurrentRotation and scaled by Zoom. CurrentRotation eases toward TargetRotation.
    /// </summary>
    public class Camera2D
    {
        /// <summary>
        /// Fraction of the remaining angle closed per second of easing (about a sixth per frame
        /// at 60 frames per second).
        /// </summary>
        private const float RotationEasing = 10f;

        private readonly GraphicsDevice _graphicsDevice;

        public Camera2D(GraphicsDevice graphicsDevice)
        {
            _graphicsDevice = graphicsDevice;
            Zoom = 1f;
        }

        public Vector2 Position { get; set; }

        /// <summary>
        /// Applies at once.
        /// </summary>
        public float Zoom { get; set; }

        public float TargetRotation { get; set; }

        public float CurrentRotation { get; set; }

        /// <summary>
        /// Translate(-Position) · RotationZ(CurrentRotation) · Scale(Zoom) · Translate(viewport
        /// centre), for SpriteBatch.Begin.
        /// </summary>
        public Matrix View
        {
            get
            {
                Viewport viewport = _graphicsDevice.Viewport;
                return Matrix.CreateTranslation(-Position.X, -Position.Y, 0f) *
                       Matrix.CreateRotationZ(CurrentRotation) *
                       Matrix.CreateScale(Zoom, Zoom, 1f) *
                       Matrix.CreateTranslation(viewport.Width / 2f, viewport.Height / 2f, 0f);
            }
        }

        /// <summary>
        /// Snaps the current rotation to the target.
        /// </summary>
        public void Jump2Target()
        {
            CurrentRotation = TargetRotation;
        }

        /// <summary>
        /// Eases CurrentRotation toward TargetRotation by plain difference, not along the shortest
        /// arc, so 2π to 0 is a full visible turn.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float step = Math.Min(1f, (float)gameTime.ElapsedGameTime.TotalSeconds * RotationEasing);
            CurrentRotation += (TargetRotation - CurrentRotation) * step;
        }
    }
}
