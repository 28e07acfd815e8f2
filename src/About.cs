/*
 * Runs the credits screen. The constructor builds a scrolling-text display and fills it with the
 * credits, Load passes it the content manager, and PrepareToUse starts music when the screen is
 * entered. Each frame the owner calls Update, which returns 1 once A or B is released after being
 * held, and otherwise advances the scroller and an elapsed-time counter and returns 0. Draw
 * renders the scroller and, once that counter reaches 5000 ms, a logo and a press prompt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Ballochet
{
    class About
    {
        //*****************************************************
        //*****************************************************

        private bool m_bAButtonDown;
        /// <summary>
        /// Set while a button is held so the release can be detected on a later frame; the A flag
        /// above works the same way.
        /// </summary>
        private bool m_bBButtonDown;
        /// <summary>
        /// Milliseconds summed over Update calls that got past both button checks; Draw uses it to
        /// hold back the logo until 5000.
        /// </summary>
        private int m_nElapsed;
        private StarWarsScrollingText m_objStarWarsScrollingText;

        //*****************************************************
        //*****************************************************

        public About(GraphicsDeviceManager objGraphicsDeviceManager)
        {
            m_objStarWarsScrollingText = new StarWarsScrollingText(objGraphicsDeviceManager);
            // The string sets its own line breaks with \n and pads each line with leading spaces,
            // so changing the text means redoing that spacing by hand.
            m_objStarWarsScrollingText.TextToDisplay = " A long time ago in a galaxy far\n  away, there was an idea... an\n  idea for a cool physics-based\n game. Thus was born Ballochet.\n\n        Software development\n          by Alex Sample.\n\nGraphic Design and Game Design\n          by Jordan Example.\n\n     Software consultation by\n     Casey and Morgan Placeholder.\n\n     Research and development by\n     Taylor Tester (Taaayloooor)\n\n       May the game playing\n          skills be with you.\n";
        }

        //*****************************************************
        //*****************************************************

        public void PrepareToUse()
        {
            // Music starts here rather than in the constructor or Load, so it restarts each time
            // the owner re-enters this screen.
            Music.Play(2);
        }

        //*****************************************************
        //*****************************************************

        public void Load(ContentManager objContentManager)
        {
            m_objStarWarsScrollingText.Load(objContentManager);
        }

        //*****************************************************
        //*****************************************************

        public int Update(GameTime objGameTime)
        {
            GamePadState objCurrentGamePadState = GamePad.GetState(Globals.PlayerInd);

            // A counts only on release: a frame with A pressed sets the flag, and the first frame
            // after with A up clears it and returns 1, so holding A never exits early.
            if (objCurrentGamePadState.Buttons.A == ButtonState.Pressed)
                m_bAButtonDown = true;
            else if (m_bAButtonDown == true)
            {
                m_bAButtonDown = false;
                return 1;
            }

            // B uses the same press-then-release pattern and also returns 1, so the caller cannot
            // tell which button closed the screen.
            if (GamePad.GetState(Globals.PlayerInd).Buttons.B == ButtonState.Pressed)
                m_bBButtonDown = true;
            else if (m_bBButtonDown == true)
            {
                m_bBButtonDown = false;
                return 1;
            }
            
            // On a frame that returns early, neither the scroller nor the elapsed counter
            // advances.
            m_objStarWarsScrollingText.Update(objGameTime);
            
            m_nElapsed += objGameTime.ElapsedGameTime.Milliseconds;

            return 0;
        }

        //*****************************************************
        //*****************************************************

        public void Draw(SpriteBatch objSpriteBatch)
        {
            m_objStarWarsScrollingText.Draw(objSpriteBatch);

            // Sometimes after drawing the scrolled text, some of the pixels on the left and right sides
            // of the text will remain drawn.  To solve this problem, I prevent the further drawing
            // of the Microsoft Logo until the text has scrolled off the screen.
            if (m_nElapsed >= 5000)
            {
                // This opens its own batch, so the caller must not have Begin pending on the same
                // SpriteBatch when Draw is called.
                objSpriteBatch.Begin();
                // The logo is drawn at half its texture size, with its top-left corner at (128,
                // 72).
                objSpriteBatch.Draw(Buttons.m_objMELogo, new Rectangle(128, 72, Buttons.m_objMELogo.Width / 2, Buttons.m_objMELogo.Height / 2), Color.White);
                // The prompt sits on the same row, 20 pixels to the right of the half-width logo,
                // at full texture size.
                objSpriteBatch.Draw(Buttons.m_objPressA, new Rectangle(128 + Buttons.m_objMELogo.Width / 2 + 20, 72, Buttons.m_objPressA.Width, Buttons.m_objPressA.Height), Color.White);
                objSpriteBatch.End();
            }
        }

        //*****************************************************
        //*****************************************************
    }
}
