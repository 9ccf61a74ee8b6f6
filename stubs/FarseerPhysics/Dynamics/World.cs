// Stand-in for the Farseer Physics library: only what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Holds the bodies and moves them. Collisions are inelastic and frictionless; overlaps are
    /// pushed apart and the approaching part of the velocity is removed.
    /// </summary>
    public class World
    {
        /// <summary>
        /// Each fixture's bounding box is enlarged by this much on every side to find contacts.
        /// </summary>
        private const float ContactMargin = 0.1f;

        /// <summary>
        /// A step is cut into sub-steps so that no body moves further than this in one of them
        /// and passes through a thin shape.
        /// </summary>
        private const float MaxMovePerSubStep = 0.2f;
        private const int MaxSubSteps = 8;

        private const int SolverIterations = 6;

        /// <summary>
        /// Largest separation applied to one overlap at a time, so deep overlaps (a block
        /// teleported onto a body) are resolved over a few steps.
        /// </summary>
        private const float MaxCorrection = 0.2f;

        private readonly List<Body> _bodies = new List<Body>();

        public World(Vector2 gravity)
        {
            Gravity = gravity;
        }

        public Vector2 Gravity { get; set; }

        /// <summary>
        /// Rebuilt after each step: one contact per pair of fixtures that may collide, at least
        /// one of them on a dynamic body, whose bounding boxes overlap once each is enlarged by
        /// 0.1. Bodies resting on each other therefore always stay in the list.
        /// </summary>
        public List<Contact> ContactList { get; } = new List<Contact>();

        /// <summary>
        /// Advances the simulation by dt seconds. A step of zero does nothing.
        /// </summary>
        public void Step(float dt)
        {
            if (dt <= 0)
                return;

            int subSteps = SubStepsFor(dt);
            float subStep = dt / subSteps;
            for (int i = 0; i < subSteps; i++)
            {
                foreach (Body body in _bodies.Where(body => body.IsDynamic))
                {
                    Integrate(body, subStep);
                }
                SolveContacts();
            }

            foreach (Body body in _bodies)
            {
                body.Force = Vector2.Zero;
            }

            ContactList.Clear();
            foreach ((Fixture a, Fixture b) in NearbyPairs())
            {
                ContactList.Add(new Contact(a, b));
            }
        }

        /// <summary>
        /// Removes every body and contact; the gravity stays.
        /// </summary>
        public void Clear()
        {
            _bodies.Clear();
            ContactList.Clear();
        }

        /// <summary>
        /// Takes the body and its contacts out of the world. Null, or a body no longer in the
        /// world, is ignored. The body itself stays usable.
        /// </summary>
        public void RemoveBody(Body body)
        {
            if (body == null || !_bodies.Remove(body))
                return;
            ContactList.RemoveAll(contact => contact.FixtureA.Body == body || contact.FixtureB.Body == body);
        }

        internal void AddBody(Body body)
        {
            _bodies.Add(body);
        }

        private Vector2 Acceleration(Body body)
        {
            Vector2 gravity = body.IgnoreGravity ? Vector2.Zero : Gravity;
            return gravity + body.Force * body.InverseMass;
        }

        private int SubStepsFor(float dt)
        {
            float longestMove = 0;
            foreach (Body body in _bodies.Where(body => body.IsDynamic))
            {
                Vector2 velocity = body.LinearVelocity + dt * Acceleration(body);
                longestMove = Math.Max(longestMove, velocity.Length() * dt);
            }
            return Math.Clamp((int)Math.Ceiling(longestMove / MaxMovePerSubStep), 1, MaxSubSteps);
        }

        /// <summary>
        /// Semi-implicit Euler: velocity first (acceleration, then damping), then position.
        /// </summary>
        private void Integrate(Body body, float dt)
        {
            Vector2 velocity = body.LinearVelocity + dt * Acceleration(body);
            velocity *= MathHelper.Clamp(1 - dt * body.LinearDamping, 0, 1);
            body.LinearVelocity = velocity;
            body.Position += dt * velocity;
        }

        /// <summary>
        /// Pairs of fixtures that may collide, at least one of them on a dynamic body, whose
        /// enlarged bounding boxes overlap.
        /// </summary>
        private IEnumerable<(Fixture, Fixture)> NearbyPairs()
        {
            List<Fixture> fixtures = _bodies.SelectMany(body => body.Fixtures).ToList();
            for (int i = 0; i < fixtures.Count; i++)
            {
                if (!fixtures[i].Body.IsDynamic)
                    continue;
                for (int j = 0; j < fixtures.Count; j++)
                {
                    // A pair of two dynamic fixtures is taken once, from its first fixture.
                    if (fixtures[j].Body.IsDynamic && j <= i)
                        continue;
                    if (fixtures[i].Body.CanCollideWith(fixtures[j].Body) && Fixture.BoundsOverlap(fixtures[i], fixtures[j], ContactMargin))
                        yield return (fixtures[i], fixtures[j]);
                }
            }
        }

        /// <summary>
        /// Each pass solves the pairs with a static body, then the pairs between dynamic bodies;
        /// a last pass over the static pairs lets static geometry win. A body held by static
        /// geometry (or by a body so held) against the push of another dynamic body does not give
        /// way to it: a heavy piece stops on a light character standing on the floor instead of
        /// pressing it into the floor. Static geometry pushing from opposite sides (a piece
        /// pinned between the stack below and blocks or the ceiling above) holds the body where
        /// the pushes cancel, so it comes to rest.
        /// </summary>
        private void SolveContacts()
        {
            List<(Fixture, Fixture)> pairs = NearbyPairs().ToList();
            List<(Fixture, Fixture)> betweenDynamic = pairs.Where(pair => pair.Item1.Body.IsDynamic && pair.Item2.Body.IsDynamic).ToList();
            // Deepest overlap first: a box sliding along a row of blocks is lifted by the block
            // under it before the edge of the next block can catch its side.
            List<(Fixture, Fixture)> withStatic = pairs.Except(betweenDynamic).OrderByDescending(pair => Depth(pair.Item1, pair.Item2)).ToList();

            foreach (Body body in _bodies)
            {
                body.Supports.Clear();
            }
            for (int i = 0; i < SolverIterations; i++)
            {
                withStatic.ForEach(pair => Separate(pair.Item1, pair.Item2));
                betweenDynamic.ForEach(pair => Separate(pair.Item1, pair.Item2));
            }
            withStatic.ForEach(pair => Separate(pair.Item1, pair.Item2));
        }

        private static float Depth(Fixture a, Fixture b)
        {
            return Fixture.Collide(a, b, out _, out float depth) ? depth : 0;
        }

        /// <summary>
        /// Pushes two overlapping fixtures apart in proportion to their inverse masses and removes
        /// the velocity with which they approach each other.
        /// </summary>
        private static void Separate(Fixture fixtureA, Fixture fixtureB)
        {
            if (!Fixture.Collide(fixtureA, fixtureB, out Vector2 normal, out float depth))
                return;

            Body a = fixtureA.Body;
            Body b = fixtureB.Body;
            float weightA = b.IsDynamic && a.IsHeldAgainst(-normal) ? 0 : a.InverseMass;
            float weightB = a.IsDynamic && b.IsHeldAgainst(normal) ? 0 : b.InverseMass;
            float totalWeight = weightA + weightB;
            if (totalWeight == 0)
                return;
            if (weightA == 0)
                b.Supports.Add(normal);
            if (weightB == 0)
                a.Supports.Add(-normal);

            Vector2 correction = normal * (Math.Min(depth, MaxCorrection) / totalWeight);
            Vector2 approach = normal * Math.Min(Vector2.Dot(b.LinearVelocity - a.LinearVelocity, normal), 0) / totalWeight;
            if (weightA > 0)
            {
                a.Position -= correction * weightA;
                a.LinearVelocity += approach * weightA;
            }
            if (weightB > 0)
            {
                b.Position += correction * weightB;
                b.LinearVelocity -= approach * weightB;
            }
        }
    }
}
