/*
 * Pairs a Farseer circle body with an animated sprite. Init builds the body from the pixel spawn
 * point in X and Y, EnableCollision routes contacts to MakeBounceSound, Update steps the frame on
 * timers, and Draw renders that frame at the body's position and rotation. Load fills the texture
 * table that all balls share. Clearing Active disposes the body, so Init must run again before the
 * body is used.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace Ballochet
{
    class Ball
    {
        /// <summary>
        /// Null before Init and after Active goes false.
        /// </summary>
        private Body m_objBall = null;
        private Int32 m_nX = 0;
        private Int32 m_nY = 0;
        private Int32 m_nCollisionCounter = 0;
        private bool m_bTargetHit = false;
        private bool m_bActive = false;
        private Int32 m_nBallIndex = 0;
        /// <summary>
        /// Ball type 0 to 4; its frames start at slot type * 2 in m_objBalls.
        /// </summary>
        private Int32 m_nInitialBallIndex = 0;
        private Int32 m_nBallTime = 0;
        /// <summary>
        /// Slots 0 to 9 hold two frames per type; type 4 also uses 10 and 11.
        /// </summary>
        private static Texture2D[] m_objBalls = new Texture2D[12];
        private static Int32[] m_nBallFrames = {2, 2, 2, 2, 4};

        public bool TargetHit { get { return m_bTargetHit; } set { m_bTargetHit = value; } }
        public Int32 X { get { return m_nX;  } set { m_nX = value; } }
        public Int32 Y { get { return m_nY;  } set { m_nY = value; } }
        /// <summary>
        /// Pixel position of the live body, truncated; X and Y only hold the spawn point.
        /// </summary>
        public Int32 CurrentX { get { return (int)(m_objBall.Position * Globals.MeterInPixels).X; } }
        public Int32 CurrentY { get { return (int)(m_objBall.Position * Globals.MeterInPixels).Y; } }
        public bool Active 
        { 
            get { return m_bActive;  } 
            set 
            { 
                m_bActive = value;
                if (!m_bActive) 
                {
                    if (m_objBall != null) 
                    {
                        m_objBall.Dispose();
                    }
                    m_objBall = null;
                }
            } 
        }

        /// <summary>
        /// Unlike clearing Active, this keeps the reference and leaves Active unchanged.
        /// </summary>
        public void KillMe()
        {
            if (m_objBall != null)
            {
                m_objBall.Dispose();
            }
        }
 
        /// <summary>
        /// Assigning type 3 stores 3 and frame 6; the getter returns the frame, not the type.
        /// </summary>
        public Int32 BallIndex { get { return m_nBallIndex; } set { m_nInitialBallIndex = value; m_nBallIndex = value * 2; } }

        public void NextBallInSequence()
        {
            m_nBallIndex++;
            // Type 4 at frame 11 becomes 12, and 12 - 8 reaches its count of 4, so it wraps to 8.
            if (m_nBallIndex - m_nInitialBallIndex * 2 >= m_nBallFrames[m_nInitialBallIndex])
            {
                m_nBallIndex = m_nInitialBallIndex * 2;
            }
        }

        public void ApplyLinearImpulse(Vector2 imp)
        {
            m_objBall.ApplyLinearImpulse(imp);
        }

        public void Init()
        {
            m_nCollisionCounter = 0;
            // Pixels to meters; the 15-pixel radius below is converted the same way.
            Vector2 position = new Vector2(m_nX / Globals.MeterInPixels, m_nY / Globals.MeterInPixels);

            m_objBall = BodyFactory.CreateCircle(Globals.world, 15.0f / Globals.MeterInPixels, 1.0f, position);

            m_objBall.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
            m_objBall.Restitution = 1.0f;
            m_objBall.Friction = 0.1f;
        }

        public void EnableCollision()
        {
            // Each call adds another handler, doubling the sounds per contact.
            m_objBall.OnCollision += new FarseerPhysics.Dynamics.OnCollisionEventHandler(MakeBounceSound);
        }

        public bool MakeBounceSound(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            if (contact.FixtureA.CollisionCategories == FarseerPhysics.Dynamics.Category.Cat3)
            {
                // The flag makes the explosion play only on the first Cat3 contact.
                if (!m_bTargetHit)
                {
                    SoundEffects.PlayExplosionForSplash();
                }

                m_bTargetHit = true;
            }
            else
            {
                SoundEffects.PlayBounceSound(LivesIndicator.Lives);
            }

            m_nCollisionCounter++;

            // Returning true keeps the contact, so the body still bounces.
            return true;
        }

        public static void Load(ContentManager contentManager)
        {
            for (Int32 I = 0; I < 5; ++I)
            {
                m_objBalls[I * 2] = contentManager.Load<Texture2D>("Balls\\Ball" + (I + 1) + "1");
                m_objBalls[I * 2 + 1] = contentManager.Load<Texture2D>("Balls\\Ball" + (I + 1) + "2");
            }

            m_objBalls[10] = contentManager.Load<Texture2D>("Balls\\Ball53");
            m_objBalls[11] = contentManager.Load<Texture2D>("Balls\\Ball54");
        }

        public void Update(GameTime gameTime)
        {
            if (!m_bActive)
            {
                return;
            }

            m_nBallTime += gameTime.ElapsedGameTime.Milliseconds;
            // The four-frame fifth type steps through its frames on the timer below; any other
            // type switches between its even and odd frame.
            if (m_nInitialBallIndex == 4)
            {
                if (m_nBallTime >= 500)
                {
                    m_nBallTime = 0;
                    // Masking wraps the offset to 0-3: frame 11 has offset 3, which becomes 0,
                    // giving 8.
                    Int32 nFrame = m_nBallIndex - m_nInitialBallIndex * 2;
                    nFrame = (nFrame + 1) & 0x0003;
                    m_nBallIndex = m_nInitialBallIndex * 2 + nFrame;
                }
            }
            else if ((m_nBallIndex & 1) == 0 && m_nBallTime > 1000)
            {
                m_nBallTime = 0;
                // Types 0 to 3 start on an even slot, so setting or clearing the low bit toggles
                // within the pair, e.g. 4 to 5 and back.
                m_nBallIndex |= 0x0001;
            }
            else if ((m_nBallIndex & 1) == 1 && m_nBallTime > 300)
            {
                m_nBallTime = 0;
                m_nBallIndex &= 0xFFFE;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!m_bActive)
            {
                return;
            }

            Vector2 position = m_objBall.Position * Globals.MeterInPixels;
            Single rotation = m_objBall.Rotation;
            // Every frame rotates about the center of texture 0.
            Vector2 center = new Vector2(m_objBalls[0].Width / 2f, m_objBalls[0].Height / 2f);

            spriteBatch.Draw(m_objBalls[m_nBallIndex], position, null, Color.White, rotation, center, 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
