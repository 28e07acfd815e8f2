/*
 * Drives a 19-frame countdown indicator. While the timer is on, Update adds the elapsed
 * milliseconds and advances the frame counter each time 300 ms build up. TimerOut turns true once
 * the counter reaches 19, about 19 × 300 = 5700 ms after the timer is switched on. Setting TimerOn
 * to either value zeroes both counters, so turning it on always restarts the countdown. Load must
 * run before Draw, which shows the frame that matches the counter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Ballochet
{
    class Timer
    {
        // What's showing
        static Texture2D[] m_objTimer = new Texture2D[20];

        public static bool TimerOn
        {
            get { return m_bTimerOn; }
            set {
                m_nTimerTime = m_nTimerValue = 0;
                m_bTimerOn = value; }
        }
        public static void Reset()
        {
            m_nTimerValue = m_nTimerTime = 0;
            m_bTimerOn = false;
        }

        // What's timer value
        static int m_nTimerValue;

        // How quick does the timer tick
        static int m_nTimePerTick = 300;
        static int m_nTimerTime;

        // Are we ready?
        static bool m_bTimerOn = false;

        // Check for the timer
        public static bool TimerOut
        {
            get { return m_nTimerValue >= 19; }
        }

        // Make sure the timer is created
        public static void Load(ContentManager objContentManager)
        {
            // Load all the timer frames
            for (int i = 0; i < 19; i++)
            {
                m_objTimer[i] = objContentManager.Load<Texture2D>(@"Timer\Timer" + (i+1));
            }
        }

        // Update the timer
        public static void Update(GameTime gameTime)
        {
            if (m_bTimerOn)
            {
                m_nTimerTime += gameTime.ElapsedGameTime.Milliseconds;
                if (m_nTimerTime >= m_nTimePerTick)
                {
                    // This resets to zero instead of subtracting, so leftover milliseconds are
                    // dropped. With 16 ms frames, a tick fires after 304 ms.
                    m_nTimerTime = 0;
                    m_nTimerValue++;
                }
            }
        }

        // Draw the data
        public static void Draw(SpriteBatch spriteBatch)
        {
            if (m_bTimerOn)
            {
                // Draw the timer
                int n = m_nTimerValue;
                // Only slots 0 to 18 are loaded, so the counter is clamped to 18. At the timed-out
                // value of 19, the last frame stays on screen.
                if (n < 0) n = 0;
                else if (n > 18) n = 18;

                spriteBatch.Draw(m_objTimer[n], new Rectangle(128, 95, m_objTimer[0].Width, m_objTimer[0].Height), Color.White);
            }
        }
    }
}
