/*
 * Shows a full-screen background with the logo and an A-button prompt, and reports when the player
 * dismisses it with A.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

namespace Ballochet
{
    class HallOfFame
    {
        Texture2D m_objBackground = null;
        /// <summary>
        /// Set while A is held on Globals.PlayerInd's pad, so Update returns 1 only on the release
        /// that follows, then 0 again.
        /// </summary>
        Boolean m_bAButtonDown = false;


        public void Load(ContentManager objContentManager)
        {
            m_objBackground = objContentManager.Load<Texture2D>("Screens\\SafeCityscape2");
        }

        public Int32 Update(GameTime objGameTime)
        {
            GamePadState gamePadState = GamePad.GetState(Globals.PlayerInd);
            if (gamePadState.Buttons.A == ButtonState.Pressed)
            {
                m_bAButtonDown = true;
            }
            else if (m_bAButtonDown)
            {
                m_bAButtonDown = false;
                return 1;
            }

            return 0;
        }

        public void Draw(SpriteBatch objSpriteBatch)
        {
            objSpriteBatch.Draw(m_objBackground, new Rectangle(0, 0, m_objBackground.Width, m_objBackground.Height), Color.White);
            // The logo is drawn at half size with its bottom 10 pixels above y 648; the prompt
            // sits 20 pixels to its right, bottom-aligned on the same line.
            objSpriteBatch.Draw(Buttons.m_objMELogo, new Rectangle(128, 648 - Buttons.m_objMELogo.Height / 2 - 10, Buttons.m_objMELogo.Width / 2, Buttons.m_objMELogo.Height / 2), Color.White);
            objSpriteBatch.Draw(Buttons.m_objPressA, new Rectangle(128 + Buttons.m_objMELogo.Width / 2 + 20, 648 - Buttons.m_objPressA.Height - 10, Buttons.m_objPressA.Width, Buttons.m_objPressA.Height), Color.White);
        }
    }
}
