// Stand-in for the Farseer Physics library: only what the game calls.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// A rigid body made of fixtures. Bodies are created by BodyFactory and start static at the
    /// origin. Rotation is stored and turns the fixtures, but it is never simulated.
    /// </summary>
    public class Body
    {
        /// <summary>
        /// How directly a support has to oppose a push (cosine of the angle) to hold the body.
        /// </summary>
        private const float HoldingCosine = 0.7f;

        private readonly List<Fixture> _fixtures = new List<Fixture>();
        private float _mass;
        private float _rotation;
        private float _cos = 1;
        private float _sin;
        private Vector2 _linearVelocity;

        internal Body()
        {
        }

        /// <summary>
        /// Setting it teleports the body; the velocity is kept.
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// Angle in radians. Fixtures sit at Position + R(Rotation)·offset.
        /// </summary>
        public float Rotation
        {
            get { return _rotation; }
            set
            {
                _rotation = value;
                _cos = (float)Math.Cos(value);
                _sin = (float)Math.Sin(value);
            }
        }

        /// <summary>
        /// Always zero on a static body; setting it there does nothing.
        /// </summary>
        public Vector2 LinearVelocity
        {
            get { return IsDynamic ? _linearVelocity : Vector2.Zero; }
            set
            {
                if (IsDynamic)
                    _linearVelocity = value;
            }
        }

        public object UserData { get; set; }

        public BodyType BodyType { get; set; }

        /// <summary>
        /// Stored only: no angular motion is simulated.
        /// </summary>
        public bool FixedRotation { get; set; }

        public bool IgnoreGravity { get; set; }

        /// <summary>
        /// Each step scales the velocity by clamp(1 - dt·LinearDamping, 0, 1).
        /// </summary>
        public float LinearDamping { get; set; }

        /// <summary>
        /// Stored only: every collision is inelastic.
        /// </summary>
        public float Restitution { get; set; }

        /// <summary>
        /// Stored only: every collision is frictionless.
        /// </summary>
        public float Friction { get; set; }

        public Category CollisionCategories { get; set; } = Category.Cat1;

        public Category CollidesWith { get; set; } = Category.All;

        internal bool IsDynamic => BodyType == BodyType.Dynamic;

        /// <summary>
        /// Zero for a static body, which nothing can move. A dynamic body without area weighs 1.
        /// </summary>
        internal float InverseMass => IsDynamic ? 1 / (_mass > 0 ? _mass : 1) : 0;

        internal IReadOnlyList<Fixture> Fixtures => _fixtures;

        /// <summary>
        /// Force applied until the end of the next step.
        /// </summary>
        internal Vector2 Force { get; set; }

        /// <summary>
        /// Normals of the contacts that held this body in place during the current sub-step, each
        /// pointing the way that contact pushed the body.
        /// </summary>
        internal List<Vector2> Supports { get; } = new List<Vector2>();

        /// <summary>
        /// Changes the velocity at once by impulse / mass.
        /// </summary>
        public void ApplyLinearImpulse(Vector2 impulse)
        {
            LinearVelocity += impulse * InverseMass;
        }

        /// <summary>
        /// The point is ignored, since the body never spins.
        /// </summary>
        public void ApplyLinearImpulse(Vector2 impulse, Vector2 point)
        {
            ApplyLinearImpulse(impulse);
        }

        /// <summary>
        /// The point is ignored, since the body never spins.
        /// </summary>
        public void ApplyForce(Vector2 force, Vector2 point)
        {
            if (IsDynamic)
                Force += force;
        }

        internal void AddFixture(Fixture fixture, float density)
        {
            _fixtures.Add(fixture);
            _mass += density * fixture.Area;
        }

        internal Vector2 Rotate(Vector2 offset)
        {
            return new Vector2(offset.X * _cos - offset.Y * _sin, offset.X * _sin + offset.Y * _cos);
        }

        /// <summary>
        /// Another body whose categories each body's mask accepts.
        /// </summary>
        internal bool CanCollideWith(Body other)
        {
            return other != this
                && (CollidesWith & other.CollisionCategories) != 0
                && (other.CollidesWith & CollisionCategories) != 0;
        }

        /// <summary>
        /// True when a support of this body opposes a push in the given direction.
        /// </summary>
        internal bool IsHeldAgainst(Vector2 push)
        {
            foreach (Vector2 support in Supports)
            {
                if (Vector2.Dot(support, push) < -HoldingCosine)
                    return true;
            }
            return false;
        }
    }
}
