/*
 * Enemy character whose physics body is a dynamic box created either by the positional constructor
 * or by assigning Location. Setting Location removes any existing body from the physics world
 * before creating the new one. The parameterless constructor leaves the body null until Location
 * is assigned.
 */
using System;
using YAUTLFPSG.Misc;
using Microsoft.Xna.Framework;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;

namespace YAUTLFPSG.Character
{
	public class Enemy: Character
	{
        public Enemy() 
        {
            _oDirection = Character._oDown;
            _oTextureRight = Textures.EnemyCharacterWalk;  
        }

        public Point Location
        {
            get
            {
                // Convert.ToInt32 rounds the float position to the nearest integer with ties to
                // even, so 2.5 gives 2 and 3.5 gives 4.
                return new Point(Convert.ToInt32(PhysicsBody.Position.X), Convert.ToInt32(PhysicsBody.Position.Y));
            }
            set
            {
                if (this.PhysicsBody != null)
                {
                    Common.PhysicsWorld.RemoveBody(this.PhysicsBody);
                }
                CreateBody(value);
            }
        }

        private void CreateBody(Point oPosition)
        {
            // Box of 0.94 by 0.94 with density 10, centred on the body position.
            PhysicsBody = BodyFactory.CreateRectangle(Common.PhysicsWorld, 0.94f, 0.94f, 10);

            // Lets code that only holds the body reach this Enemy.
            PhysicsBody.UserData = this;
            PhysicsBody.Restitution = 0;
            PhysicsBody.Friction = 0.5f;
            PhysicsBody.BodyType = BodyType.Dynamic;
            
            PhysicsBody.Position = new Vector2(oPosition.X, oPosition.Y);

            PhysicsBody.FixedRotation = Common.FixedRotation;
        }

        public Enemy(Point oPosition, AnimatedTexture oTextureRight)
        {
            CreateBody(oPosition);

            _oDirection = Character._oDown;
            _oTextureRight = oTextureRight;            
        }
	}
}
