// Stand-in for the Farseer physics engine: a plain 2D world of axis-aligned boxes and circles
// (metres, y down) with gravity, restitution, friction and contact callbacks, enough for play.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics.Contacts;

namespace FarseerPhysics.Dynamics
{
    [Flags]
    public enum Category { None = 0, Cat1 = 1, Cat2 = 2, Cat3 = 4 }

    public enum BodyType { Static, Kinematic, Dynamic }

    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public class Fixture
    {
        public Fixture(Body body)
        {
            Body = body;
            CollisionCategories = Category.Cat1;
        }

        public Body Body { get; private set; }
        /// <summary>
        /// Only stored here: no contact is ever filtered by category, unlike Farseer, where a
        /// fixture's categories checked against the other fixture's CollidesWith can keep two
        /// bodies from touching.
        /// </summary>
        public Category CollisionCategories { get; set; }
    }

    public class Body : IDisposable
    {
        internal World m_objWorld;
        internal int m_nOrder;
        internal float m_fRadius;                 // > 0 for a circle
        internal Vector2 m_vHalfSize;             // half extents of a box
        internal float m_fMass;
        internal Vector2 m_vVelocity;
        internal float m_fAngularVelocity;
        internal Fixture m_objFixture;

        internal Body(World world, float fDensity, Vector2 position, float fRadius, Vector2 vHalfSize)
        {
            m_objWorld = world;
            m_fRadius = fRadius;
            m_vHalfSize = vHalfSize;
            Position = position;
            m_fMass = fRadius > 0 ? fDensity * MathHelper.Pi * fRadius * fRadius : fDensity * 4 * vHalfSize.X * vHalfSize.Y;
            m_objFixture = new Fixture(this);
            BodyType = BodyType.Static;
            world.Add(this);
        }

        public event OnCollisionEventHandler OnCollision;

        public Vector2 Position { get; set; }
        /// <summary>
        /// Rotation changes with angular velocity but collision never reads it, so a box that is
        /// turned still collides as if it were not turned, unlike Farseer, which turns a fixture's
        /// shape with its body.
        /// </summary>
        public float Rotation { get; set; }
        public BodyType BodyType { get; set; }
        public float Restitution { get; set; }
        public float Friction { get; set; }

        public bool IsStatic
        {
            get { return BodyType == BodyType.Static; }
            set { BodyType = value ? BodyType.Static : BodyType.Dynamic; }
        }

        public Category CollisionCategories
        {
            get { return m_objFixture.CollisionCategories; }
            set { m_objFixture.CollisionCategories = value; }
        }

        internal float InverseMass { get { return BodyType == BodyType.Dynamic && m_fMass > 0 ? 1f / m_fMass : 0f; } }

        public void ApplyLinearImpulse(Vector2 impulse)
        {
            if (BodyType == BodyType.Dynamic) m_vVelocity += impulse * InverseMass;
        }

        /// <summary>
        /// Raises OnCollision; false from any handler lets the bodies pass this time.
        /// </summary>
        internal bool RaiseCollision(Fixture objOther, Contact objContact)
        {
            if (OnCollision == null) return true;
            bool bKeep = true;
            foreach (OnCollisionEventHandler handler in OnCollision.GetInvocationList())
            {
                bKeep &= handler(m_objFixture, objOther, objContact);
            }
            return bKeep;
        }

        /// <summary>
        /// The body leaves the world and touches nothing more.
        /// </summary>
        public void Dispose()
        {
            if (m_objWorld != null) m_objWorld.Remove(this);
            m_objWorld = null;
        }
    }

    public class World
    {
        // Sub-steps are short enough that a ball at full force moves less than 0.1 m in one, so it
        // cannot pass through a 10 px (0.16 m) wall with its 0.23 m radius.
        const float MaxSubStep = 1f / 240f;
        const int Iterations = 8;
        const float Slop = 0.005f;
        const float BounceThreshold = 0.5f;

        List<Body> m_objBodies = new List<Body>();
        HashSet<long> m_objTouching = new HashSet<long>();
        int m_nNextOrder;

        public World(Vector2 gravity)
        {
            Gravity = gravity;
        }

        public Vector2 Gravity { get; set; }

        internal void Add(Body body)
        {
            body.m_nOrder = m_nNextOrder++;
            m_objBodies.Add(body);
        }

        internal void Remove(Body body)
        {
            m_objBodies.Remove(body);
        }

        public void Step(float fSeconds)
        {
            if (fSeconds <= 0) return;
            // Unlike Farseer, which takes one step per call and relies on continuous collision
            // against tunnelling, this splits the time into equal sub-steps of at most 1/240 s:
            // 0.02 s gives ceiling(4.8) = 5 sub-steps of 0.004 s.
            int nSteps = (int)Math.Ceiling(fSeconds / MaxSubStep);
            float dt = fSeconds / nSteps;
            for (int n = 0; n < nSteps; n++)
            {
                SubStep(dt);
            }
        }

        void SubStep(float dt)
        {
            Body[] objBodies = m_objBodies.ToArray();
            foreach (Body body in objBodies)
            {
                // Kinematic bodies stay where they are here, unlike Farseer, which moves them by
                // their own velocity without gravity.
                if (body.BodyType != BodyType.Dynamic) continue;
                body.m_vVelocity += Gravity * dt;
                body.Position += body.m_vVelocity * dt;
                body.Rotation += body.m_fAngularVelocity * dt;
            }

            // Pairs that touch now; a pair that did not touch on the sub-step before raises
            // OnCollision on both bodies.
            List<Contact> objContacts = new List<Contact>();
            HashSet<long> objTouching = new HashSet<long>();
            for (int i = 0; i < objBodies.Length; i++)
            {
                for (int j = i + 1; j < objBodies.Length; j++)
                {
                    Body a = objBodies[i], b = objBodies[j];
                    if (a.BodyType != BodyType.Dynamic && b.BodyType != BodyType.Dynamic) continue;
                    if (a.m_nOrder > b.m_nOrder) { Body t = a; a = b; b = t; }
                    Contact objContact = Collide(a, b);
                    if (objContact == null) continue;
                    long nKey = ((long)a.m_nOrder << 32) | (uint)b.m_nOrder;
                    objTouching.Add(nKey);
                    if (!m_objTouching.Contains(nKey))
                    {
                        bool bKeepA = a.RaiseCollision(b.m_objFixture, objContact);
                        bool bKeepB = b.RaiseCollision(a.m_objFixture, objContact);
                        objContact.Enabled = bKeepA && bKeepB;
                    }
                    if (objContact.Enabled && a.m_objWorld == this && b.m_objWorld == this) objContacts.Add(objContact);
                }
            }
            m_objTouching = objTouching;

            foreach (Contact c in objContacts) c.Prepare();
            for (int k = 0; k < Iterations; k++)
            {
                foreach (Contact c in objContacts) c.SolveVelocity();
            }
            foreach (Contact c in objContacts) c.SolvePosition(Slop);
        }

        /// <summary>
        /// A contact between a and b (a made first), its normal pointing from a to b, or null.
        /// </summary>
        static Contact Collide(Body a, Body b)
        {
            // Only one ball is in play at a time, so two circles never meet.
            if (a.m_fRadius > 0 && b.m_fRadius > 0) return null;
            if (a.m_fRadius > 0 || b.m_fRadius > 0)
            {
                bool bCircleFirst = a.m_fRadius > 0;
                Body circle = bCircleFirst ? a : b, box = bCircleFirst ? b : a;
                Vector2 rel = circle.Position - box.Position;
                Vector2 closest = Vector2.Clamp(rel, -box.m_vHalfSize, box.m_vHalfSize);
                Vector2 d = rel - closest;
                float fDist = d.Length();
                Vector2 normal;
                float fDepth;
                if (fDist > 0)
                {
                    if (fDist >= circle.m_fRadius + Slop) return null;
                    normal = d / fDist;
                    fDepth = circle.m_fRadius - fDist;
                }
                else
                {
                    // The centre is inside the box: out through the nearest side.
                    float fX = box.m_vHalfSize.X - Math.Abs(rel.X), fY = box.m_vHalfSize.Y - Math.Abs(rel.Y);
                    normal = fX < fY ? new Vector2(Math.Sign(rel.X) == 0 ? 1 : Math.Sign(rel.X), 0) : new Vector2(0, Math.Sign(rel.Y) == 0 ? 1 : Math.Sign(rel.Y));
                    fDepth = Math.Min(fX, fY) + circle.m_fRadius;
                }
                // normal points from the box to the circle
                return new Contact(a, b, bCircleFirst ? -normal : normal, fDepth, BounceThreshold);
            }
            Vector2 delta = b.Position - a.Position;
            float fOverlapX = a.m_vHalfSize.X + b.m_vHalfSize.X - Math.Abs(delta.X);
            float fOverlapY = a.m_vHalfSize.Y + b.m_vHalfSize.Y - Math.Abs(delta.Y);
            if (fOverlapX <= -Slop || fOverlapY <= -Slop) return null;
            if (fOverlapX < fOverlapY)
                return new Contact(a, b, new Vector2(delta.X < 0 ? -1 : 1, 0), fOverlapX, BounceThreshold);
            return new Contact(a, b, new Vector2(0, delta.Y < 0 ? -1 : 1), fOverlapY, BounceThreshold);
        }
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    public class Contact
    {
        Body m_objA, m_objB;
        Vector2 m_vNormal;
        float m_fDepth, m_fBounceThreshold, m_fRestitution, m_fFriction, m_fTargetNormalSpeed;
        float m_fNormalImpulse, m_fTangentImpulse;

        internal Contact(Body a, Body b, Vector2 normal, float fDepth, float fBounceThreshold)
        {
            m_objA = a;
            m_objB = b;
            m_vNormal = normal;
            m_fDepth = fDepth;
            m_fBounceThreshold = fBounceThreshold;
            Enabled = true;
            // The livelier surface sets the bounce, and friction is the two frictions' mean.
            m_fRestitution = Math.Max(a.Restitution, b.Restitution);
            m_fFriction = (float)Math.Sqrt(a.Friction * b.Friction);
        }

        public Fixture FixtureA { get { return m_objA.m_objFixture; } }
        public bool Enabled { get; set; }

        float NormalSpeed { get { return Vector2.Dot(m_objB.m_vVelocity - m_objA.m_vVelocity, m_vNormal); } }

        internal void Prepare()
        {
            float fSpeed = NormalSpeed;
            m_fTargetNormalSpeed = fSpeed < -m_fBounceThreshold ? -m_fRestitution * fSpeed : 0f;
        }

        internal void SolveVelocity()
        {
            float fInvA = m_objA.InverseMass, fInvB = m_objB.InverseMass;
            float fInvSum = fInvA + fInvB;
            if (fInvSum == 0) return;

            // Normal: total impulse stays pushing, never pulling.
            float fImpulse = (m_fTargetNormalSpeed - NormalSpeed) / fInvSum;
            float fOld = m_fNormalImpulse;
            m_fNormalImpulse = Math.Max(0, fOld + fImpulse);
            Apply(m_vNormal * (m_fNormalImpulse - fOld), fInvA, fInvB);

            // Friction: limited by the normal impulse.
            Vector2 tangent = new Vector2(-m_vNormal.Y, m_vNormal.X);
            float fTangentSpeed = Vector2.Dot(m_objB.m_vVelocity - m_objA.m_vVelocity, tangent);
            float fLimit = m_fFriction * m_fNormalImpulse;
            fOld = m_fTangentImpulse;
            m_fTangentImpulse = MathHelper.Clamp(fOld - fTangentSpeed / fInvSum, -fLimit, fLimit);
            float fApplied = m_fTangentImpulse - fOld;
            Apply(tangent * fApplied, fInvA, fInvB);

            // A circle that is rubbed spins; radius times the angular speed matches the rub.
            if (m_objA.m_fRadius > 0) m_objA.m_fAngularVelocity -= 2 * fApplied * fInvA / m_objA.m_fRadius;
            if (m_objB.m_fRadius > 0) m_objB.m_fAngularVelocity += 2 * fApplied * fInvB / m_objB.m_fRadius;
        }

        void Apply(Vector2 impulse, float fInvA, float fInvB)
        {
            m_objA.m_vVelocity -= impulse * fInvA;
            m_objB.m_vVelocity += impulse * fInvB;
        }

        internal void SolvePosition(float fSlop)
        {
            float fInvSum = m_objA.InverseMass + m_objB.InverseMass;
            if (fInvSum == 0 || m_fDepth <= fSlop) return;
            Vector2 correction = m_vNormal * ((m_fDepth - fSlop) * 0.8f / fInvSum);
            m_objA.Position -= correction * m_objA.InverseMass;
            m_objB.Position += correction * m_objB.InverseMass;
        }
    }
}

namespace FarseerPhysics.Factories
{
    using FarseerPhysics.Dynamics;

    public static class BodyFactory
    {
        public static Body CreateRectangle(World world, float width, float height, float density, Vector2 position)
        {
            return new Body(world, density, position, 0f, new Vector2(width / 2, height / 2));
        }

        public static Body CreateCircle(World world, float radius, float density, Vector2 position)
        {
            return new Body(world, density, position, radius, Vector2.Zero);
        }
    }
}
