/*
 * Draws one ball sprite per remaining life along the top of the screen and makes them blink by
 * flipping frame offsets on a timer. Ball reads the static Lives count to choose its bounce sound.
 */
using System;
using  Microsoft.Xna.Framework;
using  Microsoft.Xna.Framework.Graphics;
using  Microsoft.Xna.Framework.Content;

namespace Ballochet
{
    class LivesIndicator
    {
        static Texture2D[] m_objBalls = new Texture2D[12];
        /// <summary>
        /// Frame offset per slot, added to I * 2; slots 0-3 toggle between 0 and 1, slot 4 counts
        /// 0-3.
        /// </summary>
        static int[] m_nBallBlinkExtra = new int[5];
        static int m_nBlinkTime = 0;
        static int m_nLives = 5;

        public static int Lives
        {
            get { return m_nLives; }
            set { m_nLives = value; }
        }

        public static void Load(ContentManager objContentManager)
        {
            for (Int32 I = 0; I < 5; ++I)
            {
                m_objBalls[I * 2] = objContentManager.Load<Texture2D>("Balls\\Ball" + (I + 1) + "1");
                m_objBalls[I * 2 + 1] = objContentManager.Load<Texture2D>("Balls\\Ball" + (I + 1) + "2");
            }

            m_objBalls[10] = objContentManager.Load<Texture2D>("Balls\\Ball53");
            m_objBalls[11] = objContentManager.Load<Texture2D>("Balls\\Ball54");
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            Int32 nWidth = m_objBalls[0].Width;
            Int32 nHeight = m_objBalls[0].Height;

            for (Int32 I = 0; I < m_nLives; ++I)
            {
                spriteBatch.Draw(m_objBalls[I * 2 + m_nBallBlinkExtra[I]], new Rectangle(128 + I * (nWidth + 10) - nWidth / 2, 72 - nHeight / 2, nWidth, nHeight), Color.White);
            }
        }

        public static void Update(GameTime gameTime)
        {
            m_nBlinkTime += gameTime.ElapsedGameTime.Milliseconds;
            if (m_nBlinkTime > 500)
            {
                m_nBlinkTime = 0;

                Random rng = new Random();
                Int32 nBlinkBall;

                // Next(0, 7) yields 0-6; redrawing above 3 leaves an even pick among slots 0-3,
                // since slot 4 animates separately.
                do
                {
                    nBlinkBall = rng.Next(0, 7);
                } while (nBlinkBall > 3);

                m_nBallBlinkExtra[nBlinkBall] ^= 1;

                // Cycles slot 4 through all four type-4 frames, 8 to 11: offset 3 wraps to 0.
                m_nBallBlinkExtra[4] = (++m_nBallBlinkExtra[4]) & 3;
            }
        }
    }
}
