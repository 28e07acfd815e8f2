/*
 * Holds one shared, static cannon. Update sweeps the launch force between 1 and 4, turns the
 * barrel within 0 to π/2 radians from the sticks or D-pad, and advances a fade value in 100 ms
 * steps. Draw renders the barrel and a green force bar, both tinted by that fade. Init resets
 * everything between games, and Load must run before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Ballochet
{
    class Cannon
    {
        private static Texture2D m_objCannon = null;
        private static Texture2D m_objGreenBar = null;
        private static float m_fRotation = 0.0f;
        private static float m_fForce = 1.0f;
        private static float m_fForceDir = 0.04f;
        private static int m_nForceTime = 0;
        private static int m_nFadeTime = 0;
        private static bool m_bFadeOut = false;
        private static bool m_bFadeIn = false;
        /// <summary>
        /// Fade value 0 to 255, written into all four color channels.
        /// </summary>
        private static int m_nFadeValue = 0;

        public static void Init()
        {
            m_fRotation = 0.0f;
            m_fForce = 1.0f;
            m_fForceDir = 0.04f;
            m_nForceTime = 0;
            m_nFadeTime = 0;
            m_bFadeOut = false;
            m_bFadeIn = false;
            m_nFadeValue = 0;
        }

        public static bool FadingIn
        {
            get { return m_bFadeIn; }
            // Starts from 0 and cancels any fade-out; Update then raises the value 25 per step and
            // clears the flag at 255, after 11 steps.
            set 
            { 
                m_bFadeOut = false; 
                m_nFadeValue = 0;
                m_nFadeTime = 0;
                m_bFadeIn = value; 
            }
        }

        public static bool FadingOut
        {
            get { return m_bFadeOut; }
            // Does not clear fade-in; Update and Draw check fade-in first, so it wins while both
            // are set. Fade-out holds at 0 without clearing its flag.
            set { m_nFadeValue = 255; m_nFadeTime = 0;m_bFadeOut = value; }
        }

        public static float Force
        {
            set
            {
                m_fForce = value;
                if (m_fForce < 1.0f)
                    m_fForce = 1.0f;
                else if (m_fForce > 4.0f)
                    m_fForce = 4.0f;
            }
            get
            {
                return m_fForce;
            }
        }

        public static float Rotation 
        { 
            set
            {
                m_fRotation = value;
                if (m_fRotation > MathHelper.PiOver2)
                    m_fRotation = MathHelper.PiOver2;
                else if (m_fRotation < 0.0)
                    m_fRotation = 0.0f;
            }
            get
            {
                return m_fRotation;
            }
        }

        public static void Load(ContentManager contentManager)
        {
            m_objCannon = contentManager.Load<Texture2D>("Cannon");
            m_objGreenBar = contentManager.Load<Texture2D>("GreenBar");
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            Color drawColor = Color.White;
            // The fade advances only in the timed steps in Update; Draw shows the value reached.
            if (m_bFadeIn)
            {
                drawColor = new Color(m_nFadeValue, m_nFadeValue, m_nFadeValue, m_nFadeValue);
            }
            else if (m_bFadeOut)
            {
                drawColor = new Color(m_nFadeValue, m_nFadeValue, m_nFadeValue, m_nFadeValue);
            }

            // The barrel turns about point (44, 94) of its texture, placed at a fixed screen spot.
            spriteBatch.Draw(m_objCannon, new Vector2(145, 720 - 89), null, drawColor, m_fRotation, new Vector2(44, 94), 1.0f, SpriteEffects.None, 0.0f);
            
            int nWidth = m_objGreenBar.Width;
            // Height is force * 100, from 100 to 400 pixels; subtracting it from the top keeps the
            // bottom edge fixed so the bar grows upward, e.g. 250 pixels at force 2.5.
            int nHeight = (int)(m_fForce * 100);
            int nX = 128 + nWidth / 2;
            int nY = 641 - m_objCannon.Height - nHeight;
            spriteBatch.Draw(m_objGreenBar, new Rectangle(nX, nY, nWidth, nHeight), drawColor);
        }

        public static void Update(GameTime gameTime)
        {
            m_nForceTime += gameTime.ElapsedGameTime.Milliseconds;
            if (m_nForceTime > 10)
            {
                m_nForceTime = 0;
                // The clamp in Force pins the bound, which then flips the sign: 3.98 + 0.04 clamps
                // to 4.0, and the direction becomes -0.04.
                Force += m_fForceDir;
                if (m_fForce <= 1.0f || m_fForce >= 4.0f)
                {
                    m_fForceDir = -m_fForceDir;
                }
            }

            // Only Globals.PlayerInd's pad is read. Either stick past 0.7, or the D-pad, turns
            // 0.02 radians per call, and past 0.2 turns 0.01, not scaled by elapsed time; right is
            // tested before left.
            GamePadState gamePadState = GamePad.GetState(Globals.PlayerInd);

            //Rotate it if we should
            if (gamePadState.ThumbSticks.Right.X > 0.7 || gamePadState.ThumbSticks.Left.X > 0.7 || gamePadState.DPad.Right == ButtonState.Pressed)
            {
                Rotation += 0.02f;
            }
            else 
            if (gamePadState.ThumbSticks.Right.X > 0.2 || gamePadState.ThumbSticks.Left.X > 0.2)
            {
                Rotation += 0.01f;
            }
            else if (gamePadState.ThumbSticks.Right.X < -0.7 || gamePadState.ThumbSticks.Left.X < -0.7 || gamePadState.DPad.Left == ButtonState.Pressed)
            {
                Rotation -= 0.02f;
            }
            else if (gamePadState.ThumbSticks.Right.X < -0.2 || gamePadState.ThumbSticks.Left.X < -0.2)
            {
                Rotation -= 0.01f;
            }

            m_nFadeTime += gameTime.ElapsedGameTime.Milliseconds;

            // Consumes whole 100 ms chunks and keeps the rest, so 250 ms gives two steps with 50
            // ms carried over.
            for (; m_nFadeTime > 100; m_nFadeTime -= 100)
            {
                if (m_bFadeIn)
                {
                    m_nFadeValue += 25;
                    if (m_nFadeValue >= 255)
                    {
                        m_nFadeValue = 255;
                        m_bFadeIn = false;
                    }
                }
                else if (m_bFadeOut)
                {
                    m_nFadeValue -= 25;
                    if (m_nFadeValue <= 0)
                    {
                        m_nFadeValue = 0;
                    }
                }
            }
        }
    }
}
