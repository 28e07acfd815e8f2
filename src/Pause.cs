/*
 * Runs a pause dialog with four stacked options. While Showing, Update moves the selection with up
 * and down, wobbles the selected option, and on releasing A hides the dialog and returns the
 * option number 1 to 4; in every other case it returns 0. Draw renders nothing while hidden. All
 * state is static, so there is one dialog.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Ballochet
{
    class Pause
    {
        static Texture2D m_objDialog = null;
        static Texture2D[] m_objOption = new Texture2D[4];
        static Boolean m_bPressed = false;
        /// <summary>
        /// Latched on the first up or down and cleared only at neutral, so a held direction moves
        /// one step.
        /// </summary>
        static Boolean m_bUpOrDown = false;
        static Boolean m_bShowing = false;
        static Int32 m_nRotationTime = 0;
        static Int32 m_nSelection = 0;
        static Single m_fSelectionRotation = 0.0f;
        static Single m_fRotationDirection = 0.1f;

        public static Boolean Showing
        {
            get { return m_bShowing; }
            // Showing or hiding always restarts at the first option.
            set 
            { 
                m_nSelection = 0; 
                m_bShowing = value; 
            }
        }

        public static void Load(ContentManager objContentManager)
        {
            m_objDialog = objContentManager.Load<Texture2D>("UI\\PauseScreen");
            for (int I = 0; I < m_objOption.Length; ++I)
            {
                string name = "UI\\PauseOption" + (I + 1);
                m_objOption[I] = objContentManager.Load<Texture2D>(name);
            }
        }

        public static Int32 Update(GameTime gameTime)
        {
            if (m_bShowing)
            {
                GamePadState gamePadState = GamePad.GetState(Globals.PlayerInd);
                if (gamePadState.Buttons.A == ButtonState.Pressed)
                {
                    m_bPressed = true;
                }
                else if (m_bPressed)
                {
                    m_bPressed = false;
                    m_bShowing = false;
                    // Zero-based selection becomes 1-4; this check runs before navigation, so a
                    // move in the same frame is ignored.
                    return m_nSelection + 1;
                }

                // Up is tested before down.
                if (GamePadUpAndDown.IsItUp())
                {
                    if (!m_bUpOrDown)
                    {
                        m_bUpOrDown = true;
                        SoundEffects.PlayClickSound();
                        m_nSelection--;
                        if (m_nSelection < 0)
                        {
                            // Up from the first option wraps to the last, and down from the last
                            // back to the first.
                            m_nSelection = m_objOption.Length - 1;
                        }
                    }
                }
                else if (GamePadUpAndDown.IsItDown())
                {
                    if (!m_bUpOrDown)
                    {
                        m_bUpOrDown = true;
                        SoundEffects.PlayClickSound();
                        m_nSelection++;
                        if (m_nSelection >= m_objOption.Length)
                        {
                            m_nSelection = 0;
                        }
                    }
                }
                else
                {
                    m_bUpOrDown = false;
                }

                m_nRotationTime += gameTime.ElapsedGameTime.Milliseconds;
                if (m_nRotationTime > 100)
                {
                    m_nRotationTime = 0;
                    m_fSelectionRotation += m_fRotationDirection;
                    // Each tick over 100 ms adds 0.1 radians; a step past π/16, about 0.196, is
                    // undone and the direction flipped, so starting at 0 the angle only takes
                    // values near -0.1, 0 and 0.1.
                    if (m_fSelectionRotation > Math.PI / 16)
                    {
                        m_fRotationDirection = -m_fRotationDirection;
                        m_fSelectionRotation += m_fRotationDirection;
                    }
                    else if (m_fSelectionRotation < -Math.PI / 16)
                    {
                        m_fRotationDirection = -m_fRotationDirection;
                        m_fSelectionRotation += m_fRotationDirection;
                    }
                }
            }
            
            return 0;
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            if (m_bShowing)
            {
                Int32 nWidth = m_objDialog.Width;
                Int32 nHeight = m_objDialog.Height;
                // Centered on the screen size from Globals.
                Int32 nX = (Globals.ScreenWidth - nWidth) / 2;
                Int32 nY = (Globals.ScreenHeight - nHeight) / 2;

                spriteBatch.Draw(m_objDialog, new Rectangle(nX, nY, nWidth, nHeight), Color.White);

                // The space below a 200-pixel header is split evenly: a 600-pixel dialog gives 100
                // pixels between option centers.
                Int32 nOptionY = (nHeight - 200) / m_objOption.Length;

                Int32 nOptionYPosition = nY + 200;
                nX = 640 ;

                for (Int32 I = 0; I < m_objOption.Length; ++I)
                {
                    nWidth = m_objOption[I].Width;
                    nHeight = m_objOption[I].Height;
                    // Each option is centered horizontally at x 640 and rotated about its own
                    // center; only the selected one gets the wobble angle.
                    Vector2 position = new Vector2(640, nOptionYPosition + I * nOptionY);
                    Vector2 center = new Vector2(nWidth / 2, nHeight / 2);

                    Single rotation = 0.0f;

                    if (I == m_nSelection)
                    {
                        rotation = m_fSelectionRotation;
                    }

                    spriteBatch.Draw(m_objOption[I], position, null, Color.White, rotation, center, 1.0f, SpriteEffects.None, 0.0f);
                }
            }
        }
    }
}
