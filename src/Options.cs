/*
 * Shows a static options screen and waits for the A button. Update returns 1 only on the frame
 * when A is released after being held, and 0 otherwise, so one press gives exactly one exit
 * signal. Load must run before Draw, which paints the background and then the logo and prompt
 * textures held in Buttons.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Ballochet
{
    class Options
    {
        // Holds background
        Texture2D m_objBackground;

        // Bool to hold down
        bool m_bAButtonDown = false;

        // Loads objects
        public void Load(ContentManager objContentManager)
        {
            // Load the background
            m_objBackground = objContentManager.Load<Texture2D>(@"Backgrounds\Options");
        }

        // Updates the options
        public int Update(GameTime objGameTime)
        {
            if (GamePad.GetState(Globals.PlayerInd).Buttons.A == ButtonState.Pressed)
            {
                // Currently pressing A
                m_bAButtonDown = true;
            }
            else if (m_bAButtonDown)
            {
                // No longer pressing A
                m_bAButtonDown = false;
                return 1;
            }

            // Did nothing
            return 0;
        }

        // Draws the options
        public void Draw(SpriteBatch objSpriteBatch)
        {
            // Draw the background, logo and prompt
            objSpriteBatch.Draw(m_objBackground, new Rectangle(0, 0, m_objBackground.Width, m_objBackground.Height), Color.White);
            // The logo is drawn at half size, and its bottom edge lines up with the prompt's at
            // 720 - 82 = 638. For example, a logo 100 pixels tall starts at 720 - 72 - 50 - 10 =
            // 588.
            objSpriteBatch.Draw(Buttons.m_objMELogo, new Rectangle(128, 720 - 72 - Buttons.m_objMELogo.Height / 2 - 10, Buttons.m_objMELogo.Width / 2, Buttons.m_objMELogo.Height / 2), Color.White);
            objSpriteBatch.Draw(Buttons.m_objPressA, new Rectangle(128 + Buttons.m_objMELogo.Width / 2 + 20, 720 - 72 - Buttons.m_objPressA.Height  - 10, Buttons.m_objPressA.Width, Buttons.m_objPressA.Height), Color.White);
        }
    }
}
