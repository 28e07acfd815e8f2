using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Ballochet
{
    // Main class for gameplay and options sequence
    class Play
    {
        // Objects for the game
        Ball m_objBall;

        // Handles triggering of the effect
        bool m_bTriggered = false;

        // The index of the balloon to show
        int m_nBalloonIndex;

        // The time before the balloon moves
        int m_nBalloonTime;

        // When B is pressed
        bool m_bPressB = false;

        // When A is pressed
        bool m_bPressA = false;

        // When start is pressed
        bool m_bPressStart = false;

        // When X is pressed
        bool m_bPressX = false;

        // When Y is Pressed
        bool m_bPressY = false;

        // Hold the balloon images
        Texture2D[] m_objBalloon = new Texture2D[5];

        // Where the balloon is
        int m_nBalloonX = -100;
        int m_nBalloonY = -100;
        int m_nBalloonStep = 20;
        int m_nBalloonYDir = -10;

        // Game over
        Texture2D m_objGameOver;

        // Success
        Texture2D m_objSuccess;

        // Purchase success
        Texture2D m_objPurchase;

        // Holds the score
        int m_nScore;
        int m_nStartScore;

        // Construction
        public Play(GraphicsDeviceManager graphics)
        {
        }

        // Initializes objects
        public void Init(int nLevelNumber)
        {
            // Initialize the timer
            Timer.Reset();
            m_bTriggered = false;

            m_bPressX = m_bPressB = m_bPressStart = m_bPressA = false;

            LivesIndicator.Lives = 5;
            Pause.Showing = false;

            Cannon.Init();
            // Starts the given level from a zero score.
            m_nScore = 0;

            // Start scene
            Scene.SceneIndex = nLevelNumber;
            Scene.InitScene();

            // Have an effect
            Globals.Effect.Trigger(new Vector2(1500f, 900f));

            Music.Play(3);
        }

        // Initializes objects
        public void Init(bool bFirstTime)
        {
            // Initialize the timer
            Timer.Reset();
            m_bTriggered = false;

            m_bPressX = m_bPressB = m_bPressStart = m_bPressA = false;

            LivesIndicator.Lives = 5;
            Pause.Showing = false;

            Cannon.Init();

            // With false the current scene restarts, the score is kept, the ball is parked and the
            // target text shows for 10000 ms.
            if (bFirstTime)
            {
                m_nScore = m_nStartScore = 0;
                Scene.SceneIndex = 0;
                Scene.InitScene();

                // Have an effect
                Globals.Effect.Trigger(new Vector2(1500f, 900f));

                Music.Play(3);
            }
            else
            {
                // Start scene
                Scene.InitScene();
                if (m_objBall != null)
                {
                    m_objBall.Active = false;
                    m_objBall.TargetHit = false;
                }
                Scene.TargetDisplayed = true;
                Scene.TextTime = 10000;
            }
        }

        // Checks for all three a buttons
        private bool IsAButtonPressed()
        {
            // A, X and Y all count as the fire button.
            GamePadState objState = GamePad.GetState(Globals.PlayerInd);
            if (objState.Buttons.A == ButtonState.Pressed) return true;
            if (objState.Buttons.X == ButtonState.Pressed) return true;
            if (objState.Buttons.Y == ButtonState.Pressed) return true;
            return false;
        }

        // Updates game objects
        public int Update(GameTime gameTime)
        {
            // Returns 0 to stay in play, 1 to leave for the main menu, and 2 when A is released on
            // the trial purchase screen.
            int nUpdate;

            // Only options is for options menu for final level
            if (NewMenu.OnlyOptions)
            {
                // A nonzero result closes the menu and lets the rest of this frame run normally.
                nUpdate = NewMenu.Update(gameTime); // Update the menu
                if (nUpdate == 0) return 0; // Return nothing

                // Otherwise we're back to here
                NewMenu.OnlyOptions = false;
            }

            // Track the B button
            GamePadState objState = GamePad.GetState(Globals.PlayerInd);

            // The trial and success screens are checked before pause, so while either is up only
            // its buttons are read and nothing else updates.
            int nPauseCode; // Pause code

            // Special trial screen from level 11 on
            if (Scene.SceneIndex >= 10 && Guide.IsTrialMode)
            {
                // Purchase code
                if (objState.Buttons.B == ButtonState.Pressed)
                    m_bPressB = true;
                else if (m_bPressB)
                {
                    // B was pressed and released, so exit
                    m_bPressB = false;

                    // Exit for real
                    if (m_objBall != null) m_objBall.KillMe(); // Take ball out of play
                    return 1;
                }

                // Just A
                if (objState.Buttons.A == ButtonState.Pressed)
                    m_bPressA = true;
                else if (m_bPressA)
                {
                    // A was pressed and released, so exit
                    m_bPressA = false;

                    // Exit for real
                    if (m_objBall != null) m_objBall.KillMe(); // Take ball out of play
                    return 2;
                }

                // Return nothing
                return 0;
            }
            else if (Scene.SceneIndex >= 25)
            {
                // From scene 25 on the success screen is up, and only a B release, which returns
                // to the menu, is handled.
                if (objState.Buttons.B == ButtonState.Pressed)
                    m_bPressB = true;
                else if (m_bPressB)
                {
                    // B was pressed and released, so exit
                    m_bPressB = false;

                    // Exit for real
                    if (m_objBall != null) m_objBall.KillMe(); // Take ball out of play
                    return 1;
                }

                // Return nothing
                return 0;
            }

            if (Pause.Showing)
            {
                nPauseCode = Pause.Update(gameTime); // Update pause

                // Pause code 4 quits to the menu, 2 restarts the level, 3 opens the options menu
                // from the next frame, and 0 keeps the game frozen. Any other code falls through
                // to normal play.
                if (nPauseCode == 4)
                {
                    if (m_objBall != null) m_objBall.KillMe(); // Take ball out of play
                    Scene.KillMe(); // Destroy all the images in the scene
                    Timer.Reset(); // Reset the timer

                    // Quitting with a score of 500 or less while no level-clear effect is running
                    // clears the score.
                    if (Globals.Score <= 500 && !m_bTriggered)
                    {
                        m_nScore = 0;
                        Globals.Score = 0;
                    }

                    // Exit
                    return 1;
                }
                else if (nPauseCode == 2)
                {
                    // Restart the level
                    Init(false);
                    return 0;
                }
                else if (nPauseCode == 3) NewMenu.OnlyOptions = true;
                else if (nPauseCode == 0) return 0;
            }

            if (objState.Buttons.Y == ButtonState.Pressed)
            {
                m_bPressY = true;
            }
            else if (m_bPressY)
            {
                m_bPressY = false;
            }

            // Start listener
            if (objState.Buttons.Start == ButtonState.Pressed)
            {
                m_bPressStart = true;
            }
            else if (m_bPressStart)
            {
                m_bPressStart = false;

                // Pause only when there is a ball in the game or a ball to use
                if (LivesIndicator.Lives > 0 || (m_objBall != null && m_objBall.Active == true))
                {
                    Pause.Showing = true;
                }

                // Returning here skips the rest of the frame, so the release that opens pause
                // moves nothing.
                return 0;
            }

            // Check for game over
            if ((m_objBall != null && m_objBall.Active == false) && LivesIndicator.Lives == 0 && !m_bTriggered)
            {
                // B Button Listener
                if (objState.Buttons.B == ButtonState.Pressed)
                {
                    // On the game over screen a B release goes back to the menu. An X release
                    // restarts the level with five lives and keeps the score.
                    m_bPressB = true;
                }
                else if (m_bPressB)
                {
                    m_bPressB = false;
                    return 1; // Back to the main menu
                }

                // X Button Listener
                if (objState.Buttons.X == ButtonState.Pressed)
                {
                    m_bPressX = true;
                }
                else if (m_bPressX)
                {
                    Init(false);
                    m_bPressX = false;
                }
            }

            // B Button Listener
            if ((m_objBall != null && m_objBall.Active) && (objState.Buttons.B == ButtonState.Pressed))
            {
                // m_bPressB is shared with the game over and trial listeners. Here a release only
                // counts while a ball is in flight.
                m_bPressB = true;
            }
            else if (m_bPressB && (m_objBall != null && m_objBall.Active))
            {
                // Releasing B abandons the ball in flight: the timer stops and the cannon returns,
                // but the life was already spent when it fired.
                m_bPressB = false;
                Timer.TimerOn = false;
                m_objBall.Active = false;
                Cannon.FadingIn = true;
            }

            // Update the ball
            if (m_objBall != null) m_objBall.Update(gameTime);

            // Update the world objects
            Globals.world.Step((float)(gameTime.ElapsedGameTime.TotalMilliseconds) * 0.001f); // Update the world
            Cannon.Update(gameTime);

            // Update various screen indicators
            LivesIndicator.Update(gameTime);
            Timer.Update(gameTime);

            // Fire!
            if (IsAButtonPressed() && LivesIndicator.Lives > 0)
            {
                // Check to see if a ball can be fired
                if (m_objBall == null || ((m_objBall.Active == false) && !m_bTriggered))
                {
                    // Fire time
                    double sinX = Math.Sin(Cannon.Rotation);
                    double cosY = Math.Cos(Cannon.Rotation);

                    // Fire is read as a held button, not a release, so holding it fires again as
                    // soon as the previous ball goes inactive.
                    m_objBall = new Ball();
                    // The ball starts 100 pixels along the barrel from the pivot at (145, 631). At
                    // rotation 0 that is (145, 531), straight above.
                    m_objBall.X = 145 + (int)((float)sinX * 100);
                    m_objBall.Y = 631 - (int)((float)cosY * 100);

                    // This is picked before the decrement below, so the first of five balls uses
                    // index 4.
                    m_objBall.BallIndex = LivesIndicator.Lives - 1;
                    m_objBall.Init();

                    // The impulse points along the barrel, and y is negated because screen y grows
                    // downward.
                    m_objBall.ApplyLinearImpulse(new Vector2((float)(Cannon.Force * Math.Sin(Cannon.Rotation)), -(float)(Cannon.Force * Math.Cos(Cannon.Rotation))));
                    m_objBall.Active = true;
                    m_objBall.EnableCollision();

                    // Setting TimerOn below also zeroes the countdown, so each shot gets the full
                    // time.
                    Cannon.FadingOut = true;

                    // Turn on the timer
                    Timer.TimerOn = true;
                    LivesIndicator.Lives--;
                    Scene.TextTime = 20000; // 20 seconds
                }
            }

            // Check for the end of the effect
            if (m_bTriggered)
            {
                // Check for the list size
                if (Globals.Effect.ActiveParticlesCount == 0)
                {
                    // Increment the score by ((lives + 1) * 100)
                    m_nScore += (LivesIndicator.Lives + 1) * 100;

                    // A hit on the first of five shots leaves Lives at 4 and adds 500. A hit with
                    // the last ball adds 100.
                    m_bTriggered = false; // No longer triggered
                    Cannon.FadingIn = true; // Go back to cannon
                    LivesIndicator.Lives = 5; // Restart lives

                    Scene.SceneIndex++; // Go to the next scene
                    Cannon.Rotation = 0f;

                    if (Scene.SceneIndex > Globals.HighestLevel) Globals.HighestLevel = Scene.SceneIndex; // Store the highest level

                    Scene.InitScene(); // Init the scene
                }
            }
            else if ((m_objBall != null && m_objBall.Active == true) && m_objBall.TargetHit)
            {
                // Started triggered, just use it once
                if (!m_bTriggered)
                {
                    // Show the balloon
                    m_nBalloonX = m_objBall.CurrentX - 100;
                    m_nBalloonY = m_objBall.CurrentY - 150;
                    // Lives was decremented on firing, so this is 0 to 4. It picks Balloon100 to
                    // Balloon500, matching the (Lives + 1) * 100 points added when the effect
                    // ends.
                    m_nBalloonIndex = LivesIndicator.Lives;

                    // There is a collision, so start the animation
                    Globals.Effect.Trigger(new Vector2(m_objBall.CurrentX, m_objBall.CurrentY));
                    Scene.TargetDisplayed = false;
                    Timer.TimerOn = false;
                    m_objBall.Active = false;
                    // m_bTriggered blocks firing and the game over check until the effect's
                    // particles are gone.
                    m_bTriggered = true;
                }
            }
            else if (Timer.TimerOn == true && Timer.TimerOut == true)
            {
                // The countdown ran out with no hit, so the ball is retired and the cannon
                // returns.
                Timer.TimerOn = false;
                if (m_objBall != null) m_objBall.Active = false;
                Cannon.FadingIn = true;
            }

            Scene.Update(gameTime);

            // Check to see if we show the balloon
            if (m_nBalloonY > 0)
            {
                m_nBalloonTime += gameTime.ElapsedGameTime.Milliseconds; // Update the balloon
                // The balloon moves 10 pixels up per 20 ms, or 500 pixels a second. The loop uses
                // up the whole elapsed time, so speed does not depend on frame rate. The balloon
                // stops showing once y reaches 0.
                while (m_nBalloonTime >= m_nBalloonStep)
                {
                    // Update the block position
                    m_nBalloonTime -= m_nBalloonStep;
                    m_nBalloonY += m_nBalloonYDir;
                }
            }

            return 0;
        }

        // Draws game objects
        public void Draw(SpriteBatch spriteBatch)
        {
            // While the options menu is open from pause, only the menu is drawn.
            if (NewMenu.OnlyOptions)
            {
                NewMenu.Draw(spriteBatch);
                return;
            }

            Scene.Draw(spriteBatch);

            if (m_objBall != null) m_objBall.Draw(spriteBatch);

            // Draw the cannon
            if (LivesIndicator.Lives > 0) Cannon.Draw(spriteBatch);
            LivesIndicator.Draw(spriteBatch);

            // Draw the timer
            Timer.Draw(spriteBatch);

            // Check for game over
            if ((m_objBall != null && m_objBall.Active == false) && LivesIndicator.Lives == 0 && !m_bTriggered)
            {
                // Attribute
                int nWidth = m_objGameOver.Width;
                int nHeight = m_objGameOver.Height;
                int nX = (Globals.ScreenWidth - nWidth) / 2;
                int nY = (Globals.ScreenHeight - nHeight) / 2;

                // Draw the game over screen
                spriteBatch.Draw(m_objGameOver, new Rectangle(nX, nY, nWidth, nHeight), Color.White);
                Globals.Score = m_nScore;    // Finalize the score
            }
            Pause.Draw(spriteBatch); // Draw the pause over everything

            if (Scene.SceneIndex >= 25)
            {
                // Attribute
                int nWidth = m_objSuccess.Width;
                int nHeight = m_objSuccess.Height;
                int nX = (Globals.ScreenWidth - nWidth) / 2;
                int nY = (Globals.ScreenHeight - nHeight) / 2;

                // Draw the success screen
                spriteBatch.Draw(m_objSuccess, new Rectangle(nX, nY, nWidth, nHeight), Color.White);
                Globals.Score = m_nScore;    // Finalize the score
            }

            // Show the purchase dialog
            if (Scene.SceneIndex >= 10 && Guide.IsTrialMode)
            {
                // Attribute
                int nWidth = m_objPurchase.Width;
                int nHeight = m_objPurchase.Height;
                int nX = (Globals.ScreenWidth - nWidth) / 2;
                int nY = (Globals.ScreenHeight - nHeight) / 2;

                spriteBatch.Draw(m_objPurchase, new Rectangle(nX, nY, nWidth, nHeight), Color.White);
            }

            // Show the score
            if (m_nScore > 0)
            {
                // Score and level only show while TextTime is at least 5000, or from the fifth
                // level on.
                if (Scene.TextTime >= 5000 || Scene.SceneIndex > 3)
                {
                    BitmapFont.DrawString(spriteBatch, 300, 30+42, "Score:" + m_nScore);
                }
            }

            // Show the level
            if (Scene.TextTime >= 5000 || Scene.SceneIndex > 3)
            {
                // SceneIndex is zero-based, so the shown level is one higher.
                BitmapFont.DrawString(spriteBatch, 700, 30+42, "Level:" + (Scene.SceneIndex + 1));
            }

            if (m_nBalloonY > 0)
            {
                spriteBatch.Draw(m_objBalloon[m_nBalloonIndex], new Rectangle(m_nBalloonX, m_nBalloonY, m_objBalloon[m_nBalloonIndex].Width, m_objBalloon[m_nBalloonIndex].Height), Color.White);
            }
        }

        // Load the game objects
        public void Load(ContentManager objContentManager)
        {
           m_objGameOver = objContentManager.Load<Texture2D>(@"GameOver");
           m_objSuccess = objContentManager.Load<Texture2D>(@"SuccessScreen");
           m_objPurchase = objContentManager.Load<Texture2D>(@"Purchase");

           for (int i = 0; i < m_objBalloon.Length; i++)
           {
               // Loads Balloon100 through Balloon500, indexed by the lives left at the hit.
               m_objBalloon[i] = objContentManager.Load<Texture2D>(@"Balloons\Balloon" + (i + 1) + "00");
           }
        }
    }
}
