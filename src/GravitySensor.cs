/*
 * Reads the accelerometer on its own event thread, keeps the latest raw reading in a locked field,
 * and on each Update turns it into a screen-axis gravity vector, a smoothed angle and one of four
 * tetromino rotations. Initialize should run before Update so readings start arriving. Update
 * copies the reading under the lock, normalizes it, then calls SmoothAngling, which averages the
 * last six directions into GravityAngle. Update then snaps that angle to a quarter turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Devices.Sensors;
using Microsoft.Xna.Framework.Input;
using YAUTLFPSG.Tetrominoes;

namespace YAUTLFPSG
{
    class GravitySensor
    {
        private static Accelerometer accelerometer = new Accelerometer();
        private static bool isInitialized = false;
        private static object threadLock = new object();
        public static bool isActive = false;

        // RAW STUFF
        public static Vector3 PureReadout = new Vector3();
        public static Vector2 Gravity = new Vector2();
        public static Vector2 Cursor;
        public static ButtonState LeftButton;
        /// <summary>
        /// Holds the most recent normalized directions; after trimming it never keeps more than
        /// six.
        /// </summary>
        private static Queue<Vector2> DirectionBuffer = new Queue<Vector2>();

        // CALCULATED STUFF
        public static Vector2 NormalizedGravity = new Vector2();
        /// <summary>
        /// Radians from the averaged direction, shifted back by a quarter turn; stays 0 until the
        /// buffer first fills.
        /// </summary>
        public static float GravityAngle = 0.0f;
        public static Vector2 CursorRaw;

        public static float SteppedAngle = 0.0f;
        public static Tetromino.Rotation TetrominoRotation = Tetromino.Rotation.Right;

        public static void Initialize()
        {
            // On the emulator the else branch reports active without starting the sensor, so
            // PureReadout stays zero.
            if (!isInitialized && Microsoft.Devices.Environment.DeviceType != Microsoft.Devices.DeviceType.Emulator)
            {
                try
                {
                    accelerometer.ReadingChanged += sensor_ReadingChanged;

                    accelerometer.Start();
                    isActive = true;
                }
                catch (AccelerometerFailedException)
                {
                    isActive = false;
                }
            }
            else
                isActive = true;
        }

        /// <summary>
        /// Runs on the sensor's thread and only swaps in a new vector under the lock, so Update
        /// never reads half a reading.
        /// </summary>
        private static void sensor_ReadingChanged(object sender, AccelerometerReadingEventArgs e)
        {
            lock (threadLock)
            {
                PureReadout = new Vector3((float)e.X, (float)e.Y, (float)e.Z);
            }
        }

        public static void Update()
        {
            #region RAW STUFF
            // Device X and Y are swapped and negated to match screen axes. Gravity is scaled by
            // 100, so a 1 g reading gives 100. The lock keeps a reading from the sensor's thread whole.
            lock (threadLock)
            {
                Gravity.Y = -PureReadout.X * 100;
                Gravity.X = -PureReadout.Y * 100;
                NormalizedGravity.Y = -PureReadout.X;
                NormalizedGravity.X = -PureReadout.Y;
            }
            NormalizedGravity.Normalize();
            #endregion

            #region Math
            SmoothAngling();

            // WrapAngle gives [-π, π]; adding π and dividing by 2π maps that to [0, 1]. For
            // example, angle 0 gives 0.5, so Right and 0; angle -π/2 gives 0.25, so Up and 3π/2.
            SteppedAngle = MathHelper.WrapAngle(GravityAngle);

            SteppedAngle += MathHelper.Pi;
            SteppedAngle /= MathHelper.TwoPi;

            // Left covers both ends of the [0, 1] range, below 0.125 and from 0.875 up, which is
            // why it appears twice.
            if (SteppedAngle < 0.125f)
            {
                SteppedAngle = MathHelper.Pi;
                TetrominoRotation = Tetromino.Rotation.Left;
            }
            else if (SteppedAngle < 0.375f)
            {
                SteppedAngle = MathHelper.PiOver2 + MathHelper.Pi;
                TetrominoRotation = Tetromino.Rotation.Up;
            }
            else if (SteppedAngle < 0.625f)
            {
                SteppedAngle = 0;
                TetrominoRotation = Tetromino.Rotation.Right;
            }
            else if (SteppedAngle < 0.875f)
            {
                SteppedAngle = MathHelper.PiOver2;
                TetrominoRotation = Tetromino.Rotation.Down;
            }
            else
            {
                SteppedAngle = MathHelper.Pi;
                TetrominoRotation = Tetromino.Rotation.Left;
            }
            #endregion
        }

        private static void SmoothAngling()
        {
            DirectionBuffer.Enqueue(new Vector2(NormalizedGravity.X, NormalizedGravity.Y));

            // Averaging starts only on the seventh enqueue, so the first six updates leave
            // GravityAngle unchanged.
            if (DirectionBuffer.Count > 6)
            {
                DirectionBuffer.Dequeue();

                Vector2 averageVector = new Vector2();
                Vector2[] vectorArray = DirectionBuffer.ToArray();

                for (int i = 0; i < 6; i++)
                {
                    averageVector.X += vectorArray[i].X;
                    averageVector.Y += vectorArray[i].Y;
                }

                averageVector.X = averageVector.X / 6;
                averageVector.Y = averageVector.Y / 6;

                double angle = 0;

                // Hand-written atan2 giving a result in (-π, π]. Comparisons with NaN are false,
                // so an all-NaN average from a zero reading falls through to angle 0.
                if (averageVector.X > 0)
                {
                    angle = (Math.Atan(averageVector.Y / averageVector.X));
                }
                else if (averageVector.X < 0 && averageVector.Y >= 0)
                {
                    angle = (Math.Atan(averageVector.Y / averageVector.X) + Math.PI);
                }
                else if (averageVector.X < 0 && averageVector.Y < 0)
                {
                    angle = (Math.Atan(averageVector.Y / averageVector.X) - Math.PI);
                }
                else if (averageVector.X == 0 && averageVector.Y > 0)
                {
                    angle = (Math.PI / 2);
                }
                else if (averageVector.X == 0 && averageVector.Y < 0)
                {
                    angle = (-Math.PI / 2);
                }
                else
                    angle = 0;

                GravityAngle = (float)Convert.ToSingle(angle);
                // The quarter-turn shift makes gravity pointing straight down the screen, average
                // (0, 1) and angle π/2, come out as 0, which Update maps to Right.
                if (!float.IsNaN(GravityAngle))
                    GravityAngle -= MathHelper.PiOver2;
            }
        }
    }
}
