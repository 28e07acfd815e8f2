/*
 * Runs the front-end menu as four screens that textures slide between: press start, the main menu,
 * options and a high-score list, chosen by m_nPhase 0 to 3. Update is called each frame to read
 * the gamepad, change phase or selection and advance the timed animations. It returns a nonzero
 * code when the caller must act. Draw renders from the same shared positions and state. Every
 * moving item has a slot in the parallel m_nObjectX/Y arrays: MoveRight parks slots off the right
 * edge, and Update slides them left 25 pixels per 30 ms tick. Load must run before Draw or Update,
 * and SetGame before PromptMe.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using EasyStorage;


namespace Ballochet
{
    class NewMenu
    {
        public static Texture2D m_objMenuBackground;
        /// <summary>
        /// Texture slots: 0–6 are the main menu entries and 7 the title. 8 is the press-start
        /// prompt, 9–11 are the SFX, Music and back entries of the options screen, and 12 is the
        /// back-to-game label that replaces slot 11 when OnlyOptions is set.
        /// </summary>
        static Texture2D[] m_objMenuOptions = new Texture2D[13];
        static Texture2D[] m_objSpeakers = new Texture2D[2];
        /// <summary>
        /// Horizontal positions per slot. Slots 0–11 match the texture slots, and 12–19 are the
        /// eight high-score rows, which have no texture.
        /// </summary>
        static int[] m_nObjectX = new int[20];
        /// <summary>
        /// Fixed vertical positions. Main entries are 60 pixels apart from 180, the prompt is at
        /// 360, options entries are 80 apart from 300, and score rows are 60 apart from 160.
        /// </summary>
        static int[] m_nObjectY = new int [20] {180, 240, 300, 360, 420, 480, 540, 600, 360, 300, 380, 460, 160, 220, 280, 340, 400, 460, 520, 580};
        static int[] m_nObjectXDir = new int[20] { -25, -25, -25, -25, -25, -25, -25, -25, -25, -25, -25, -25, -25, -25, -25, -25, -25, -25, -25, -25 };
        /// <summary>
        /// An item stops once its horizontal centre is at 320 or less. Score rows test x plus 200
        /// instead, so they stop at x of 120 or less.
        /// </summary>
        static int[] m_nObjectXStop = new int[20] { 320, 320, 320, 320, 320, 320, 320, 320, 320, 320, 320, 320, 320, 320, 320, 320, 320, 320, 320, 320 }; 
        public static int m_nWidth;
        public static int m_nHeight;
        public static int m_nX;
        public static int m_nY;
        /// <summary>
        /// Background pan direction in pixels per step on each axis. One step is taken per
        /// m_nMoveDelta milliseconds of game time.
        /// </summary>
        public static int m_nXDir = -1;
        public static int m_nYDir = -1;
        public static int m_nMoveTime;
        public static int m_nMoveDelta = 30;
        /// <summary>
        /// Accumulated milliseconds for the sliding items; one 25-pixel step is taken for each
        /// m_nTextMoveDelta of it.
        /// </summary>
        static int m_nTextMoveTime;
        static int m_nTextMoveDelta = 30;
        /// <summary>
        /// Fixed screen position of the title texture, which never slides.
        /// </summary>
        static int m_nNameX = 180;
        static int m_nNameY = 72;
        /// <summary>
        /// Set while the marketplace or message box opened from the purchase entry is up. Update
        /// does nothing else until the Guide closes.
        /// </summary>
        static bool m_bPurchaseActive = false;

        static bool m_bGotStorage = false;
        /// <summary>
        /// m_bReadStorage records that the save file has been read once. m_bPrompted is set while
        /// the Guide is visible, so the file is read again after it closes.
        /// </summary>
        static bool m_bReadStorage = false;
        static bool m_bPrompted = false;
        static int m_nSelection = 0;
        static int m_nOptionsSelection = 0;
        /// <summary>
        /// 0 is press start, 1 the main menu, 2 options and 3 high scores.
        /// </summary>
        static int m_nPhase = 0;
        /// <summary>
        /// Wobble angle in radians for the selected item, stepped by m_fRotationDirection every 100
        /// ms.
        /// </summary>
        static float m_fSelectionRotation = 0.0f;
        static float m_fRotationDirection = 0.1f;
        static int m_nRotationTime = 0;
        /// <summary>
        /// Latches a held up or down so one push moves the selection by exactly one entry. It is
        /// cleared only when neither up nor down is reported.
        /// </summary>
        static bool m_bUpOrDown = false;
        static bool m_bStartPressed = false;
        /// <summary>
        /// Pad state from the previous Update. A and B act only when found pressed there and
        /// released now.
        /// </summary>
        static GamePadState previousState;
        static bool m_bStorageDeviceHandled = false;
        /// <summary>
        /// When true, the score rows slide out to the left during phase 1. It is set while phase 3
        /// runs and cleared by choosing a main entry above index 1.
        /// </summary>
        static bool m_bMoveHighScores = false;
        /// <summary>
        /// Lets other code request a purchase. The next Update that finds the Guide closed runs
        /// Purchase and clears the flag.
        /// </summary>
        static bool m_bDoAPurchase = false;
        public static bool DoAPurchase
        {
            get
            {
                return m_bDoAPurchase;
            }
            set
            {
                m_bDoAPurchase = value;
            }
        }
        static bool m_bOnlyOptions = false;
        public static bool OnlyOptions
        {
            get
            {
                return m_bOnlyOptions;
            }
            // Setting the flag always returns to phase 1. Setting it true instead opens the
            // options screen directly, with every slot parked off-screen; B or the back entry then
            // makes Update return 1 rather than showing the main menu.
            set
            {
                m_bOnlyOptions = value;
                m_nPhase = 1;
                if (m_bOnlyOptions)
                {
                    m_nOptionsSelection = 0;
                    MoveRight(0, 19);
                    m_nPhase = 2;
                }
            }
        }
        static Game m_objGame;
        /// <summary>
        /// Must be called before PromptMe, which adds the save device to this game's components.
        /// </summary>
        public static void SetGame(Game objGame)
        {
            m_objGame = objGame;
        }
        /// <summary>
        /// Creates a shared save device, adds it to the game's components so the framework updates
        /// it, and asks the player to pick storage. The result is published through
        /// Globals.SaveDevice, whose IsReady gates leaving the press-start screen.
        /// </summary>
        public static void PromptMe()
        {
            // Initialize the language support.
            EasyStorageSettings.SetSupportedLanguages(
                     Language.Arabic,
                    Language.English
                   );

            SharedSaveDevice device = new SharedSaveDevice();
            
            // Create a device and add it as a component
            m_objGame.Components.Add(device);

            // A cancelled selector and a disconnected device are both answered with Force.
            device.DeviceSelectorCanceled += (s, e) => e.Response = SaveDeviceEventResponse.Force;
            device.DeviceDisconnected += (s, e) => e.Response = SaveDeviceEventResponse.Force;

            // Prompt the user to select a device
            device.PromptForDevice();

            // Store it
            Globals.SaveDevice = device;
          
        }
        public static int Phase
        {
            get
            {
                return m_nPhase;
            }
            set
            {
                m_nPhase = value;
            }
        }
        /// <summary>
        /// Places slots nStart to nEnd inclusive 300 pixels past the right screen edge, from where
        /// the slide logic in Update brings them in. The range must lie within 0–19.
        /// </summary>
        public static void MoveRight(int nStart, int nEnd)
        {
            for (int nInd = nStart; nInd <= nEnd; nInd++)
            {
                m_nObjectX[nInd] = Globals.ScreenWidth + 300;
            }
        }
        public static void Load(ContentManager objContentManager)
        {
            // All 20 slots start off-screen right, including the press-start prompt that slides in
            // during phase 0.
            MoveRight(0, m_nObjectX.Length-1);
            m_objMenuBackground = objContentManager.Load<Texture2D>("Backgrounds\\NewMenuBackground");
            m_nWidth = m_objMenuBackground.Width;
            m_nHeight = m_objMenuBackground.Height;
            // MenuOption1 to MenuOption7 fill slots 0–6.
            for (int nLoop = 0; nLoop < 7; nLoop++)
            {
                m_objMenuOptions[nLoop] = objContentManager.Load<Texture2D>("MenuOptions\\MenuOption" + (nLoop+1));
            }
            m_objMenuOptions[7] = objContentManager.Load<Texture2D>("MenuOptions\\Ballochet");
            m_objMenuOptions[8] = objContentManager.Load<Texture2D>("MenuOptions\\PressStart");
            // The options textures are assigned in reverse order, but they land at 9 for SFX, 10
            // for Music and 11 for back.
            m_objMenuOptions[11] = objContentManager.Load<Texture2D>("OptionsUI\\BacktoMain");
            m_objMenuOptions[10] = objContentManager.Load<Texture2D>("OptionsUI\\Music");
            m_objMenuOptions[9] = objContentManager.Load<Texture2D>("OptionsUI\\SFX");

            // Speaker1 is shown for an enabled setting and Speaker2 for a disabled one.
            for (int nSpeaker = 0; nSpeaker < 2; nSpeaker++)
            {
                m_objSpeakers[nSpeaker] = objContentManager.Load<Texture2D>("OptionsUI\\Speaker" + (nSpeaker + 1));
            }
            m_objMenuOptions[12] = objContentManager.Load<Texture2D>("MenuOptions\\BacktoGame");
        }
        /// <summary>
        /// Draws every slot each frame, whatever the phase. Items that don't belong to the current
        /// screen are only hidden because Update keeps them parked or slides them out of view.
        /// </summary>
        public static void Draw(SpriteBatch objSpriteBatch)
        {
            // The background is drawn at full size at its current panning offset.
            objSpriteBatch.Draw(m_objMenuBackground, new Rectangle(m_nX, m_nY, m_nWidth, m_nHeight), Color.White);
            objSpriteBatch.Draw(m_objMenuOptions[7], new Rectangle(m_nNameX, m_nNameY, m_objMenuOptions[7].Width, m_objMenuOptions[7].Height), Color.White);
            // Slot 6, the purchase entry, is included only in trial mode.
            int nNumOptions = 7;
            if (!Guide.IsTrialMode)
            {
                nNumOptions = 6;
            }
            // The prompt wobbles only in phase 0 after reaching its stop point; otherwise it is
            // drawn flat.
            if (m_nObjectX[8] + m_objMenuOptions[8].Width / 2 > m_nObjectXStop[8] || m_nPhase != 0)
            {
                objSpriteBatch.Draw(m_objMenuOptions[8], new Rectangle(m_nObjectX[8], m_nObjectY[8], m_objMenuOptions[8].Width, m_objMenuOptions[8].Height), Color.White);
            }
            else
            {
                DrawRotatingObject(8, objSpriteBatch);
            }
            
            for ( int nLoop = 0; nLoop < nNumOptions; nLoop++)
            {
                 // An entry wobbles only when all three hold: it is the current selection, phase 1
                 // is active and it has arrived.
                 if (m_nObjectX[nLoop] + m_objMenuOptions[nLoop].Width / 2 > m_nObjectXStop[nLoop] || nLoop != m_nSelection || m_nPhase != 1)
                 {
                    objSpriteBatch.Draw(m_objMenuOptions[nLoop], new Rectangle(m_nObjectX[nLoop], m_nObjectY[nLoop], m_objMenuOptions[nLoop].Width, m_objMenuOptions[nLoop].Height), Color.White);
                 }
                 else
                 {
                    DrawRotatingObject(nLoop, objSpriteBatch);
                 }
            }
            for (int nLoop = 9; nLoop < 12; nLoop++)
            {
                int nInd = nLoop;
                // In options-only mode the back label is swapped for the back-to-game texture. The
                // size still comes from slot 11's texture.
                if (nLoop == 11 && m_bOnlyOptions)
                {
                    nInd = 12;
                }
                // nLoop - 9 maps slots 9, 10 and 11 to option selections 0, 1 and 2.
                if (m_nObjectX[nLoop] + m_objMenuOptions[nLoop].Width / 2 > m_nObjectXStop[nLoop] || nLoop - 9 != m_nOptionsSelection || m_nPhase != 2)
                {
                    objSpriteBatch.Draw(m_objMenuOptions[nInd], new Rectangle(m_nObjectX[nLoop], m_nObjectY[nLoop], m_objMenuOptions[nLoop].Width, m_objMenuOptions[nLoop].Height), Color.White);
                }
                else
                {
                    DrawRotatingObject(nLoop, objSpriteBatch);
                }

                // Slot 10 shows MusicOn and slot 9 shows SoundEffectsOn; the icon sits 20 pixels
                // right of its label.
                int nSpeakerType = 0;
                if (nLoop == 10 && !Globals.MusicOn)
                {
                    nSpeakerType = 1;
                }else if (nLoop == 9 && !Globals.SoundEffectsOn)
                {
                    nSpeakerType = 1;
                }
                if (nLoop == 9 || nLoop == 10)
                {
                    objSpriteBatch.Draw(m_objSpeakers[nSpeakerType], new Rectangle(m_nObjectX[nLoop] + m_objMenuOptions[nLoop].Width + 20, m_nObjectY[nLoop], m_objSpeakers[nSpeakerType].Width, m_objSpeakers[nSpeakerType].Height), Color.White);
                }
            }

            // A row counts as a score when its value string is not "0". If none does, the
            // placeholder text is drawn at the first row's position.
            bool bDoScores = false;
            for (int nLoop = 12; nLoop < 20; nLoop++)
            {
                if (Globals.HighScoreValues[nLoop-12] != "0")
                {
                    bDoScores = true;
                }
            }
            for (int nLoop = 12; nLoop < 20; nLoop++)
            {
                if (nLoop == 12 && !bDoScores)
                {
                    BitmapFont.DrawString(objSpriteBatch, m_nObjectX[nLoop], m_nObjectY[nLoop], "No Scores Yet");
                }
                // A row is drawn only with a non-empty name and a value other than "0". The value
                // is right-aligned 800 pixels right of the name's x.
                if (Globals.HighScoreNames[nLoop - 12] != null && Globals.HighScoreNames[nLoop - 12].Length > 0 && Globals.HighScoreValues[nLoop - 12] != "0")
                {
                    BitmapFont.DrawString(objSpriteBatch, m_nObjectX[nLoop], m_nObjectY[nLoop], Globals.HighScoreNames[nLoop - 12]);
                    BitmapFont.DrawRightAlignedString(objSpriteBatch, m_nObjectX[nLoop] + 800, m_nObjectY[nLoop], Globals.HighScoreValues[nLoop - 12]);
                }
            }
        }
        /// <summary>
        /// Draws a slot rotated about its centre by the current wobble angle. The centre is x plus
        /// half the width, so the rotated item lines up with where it would sit unrotated.
        /// </summary>
        static void DrawRotatingObject(int nIndex, SpriteBatch objSpriteBatch)
        {
            int nInd = nIndex;
            if (nIndex == 11 && m_bOnlyOptions)
            {
                nInd = 12;
            }
            int nWidth = m_objMenuOptions[nIndex].Width;
            int nHeight = m_objMenuOptions[nIndex].Height;
            Vector2 objCenter = new Vector2(m_nObjectX[nIndex] + nWidth / 2, m_nObjectY[nIndex] + nHeight / 2);
            Vector2 objOrigin = new Vector2(nWidth / 2, nHeight / 2);
            objSpriteBatch.Draw(m_objMenuOptions[nInd], objCenter, null, Color.White, m_fSelectionRotation, objOrigin, 1, SpriteEffects.None, 0f);
        }
        /// <summary>
        /// Message-box callback that completes the asynchronous call begun in Purchase.
        /// </summary>
        public static void PurchaseWarning(IAsyncResult Result)
        {
            Guide.EndShowMessageBox(Result);
        }
        /// <summary>
        /// Opens the marketplace only in trial mode, for a signed-in gamer allowed to buy content;
        /// in every other case it shows a message box. Neither is opened while the Guide is already
        /// visible.
        /// </summary>
        public static void Purchase(GamePadState mPadState)
        {
            Globals.gamer = Gamer.SignedInGamers[Globals.PlayerInd];
            if (Guide.IsTrialMode && Globals.gamer != null && Globals.gamer.Privileges.AllowPurchaseContent)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowMarketplace(Globals.PlayerInd);
                }
            }else {
                if (!Guide.IsVisible)
                {
                   Guide.BeginShowMessageBox(Globals.PlayerInd, "Purchase Game", "You Must Be Logged Into an Xbox Account with Marketplace Purchase Priveleges and Online Access To Purchase This Game. \n\n Please Try Again", new[] { "Ok" }, 0, MessageBoxIcon.Alert, PurchaseWarning, null);
                }
            }
        }
        /// <summary>
        /// Runs once per frame and returns 0 unless the caller must act. It returns the entry index
        /// plus one for main entries 0, 1, 4 and 5, or 1 when leaving options-only mode. The early
        /// returns freeze input and animation while a purchase or any Guide screen is pending.
        /// </summary>
        public static int Update(GameTime gameTime)
        {
            if (m_bDoAPurchase && !Guide.IsVisible)
            {
                Purchase(GamePad.GetState(Globals.PlayerInd));
                m_bDoAPurchase = false;
                return 0;
            }
            // Blocks the menu until the Guide closes after a purchase started from the menu.
            if (m_bPurchaseActive)
            {
                if (!Guide.IsVisible)
                {
                    m_bPurchaseActive = false;
                }
                return 0;
            }
            // Any visible Guide, such as the storage selector, freezes the menu and marks the save
            // file for rereading once it closes.
            if (Guide.IsVisible)
            {
                m_bPrompted = true;
                return 0;
            }
            // Reads the save file on the first pass and after each Guide prompt. If the read
            // throws, this Update returns 0 and the read is tried again next frame.
            if (m_bPrompted || !m_bReadStorage)
            {
                try
                {
                    Globals.ThreadedReadSavedFile();
                    m_bPrompted = false;
                    m_bReadStorage = true;
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            GamePadState mPadState = GamePad.GetState(Globals.PlayerInd);
            // Start is acted on only once the storage device is ready and the prompt has finished
            // sliding in. Until then m_bStartPressed stays set and is checked every frame.
            if (m_bStartPressed && Globals.SaveDevice.IsReady && m_nObjectX[8] + m_objMenuOptions[8].Width / 2 <= m_nObjectXStop[8])
            {
                if (!Globals.MusicOn)
                {
                    Music.Stop();
                }
                // Queues the main menu song; Music starts it after its delay, but only if music is
                // enabled.
                Music.Play(1);
                m_nPhase = 1;
                m_bStartPressed = false;
            }
            // The full game has six entries that wrap, so pressing up at 0 selects 5. Trial mode
            // adds the purchase entry for seven.
            int nNumOptions = 7;
            if (!Guide.IsTrialMode)
            {
                nNumOptions = 6;
            }
            switch (m_nPhase )
            {
                case 0:
                    // Polls pads One to Four in order. The first with Start held becomes the
                    // active player, and its gamer profile is captured if one is signed in.
                    for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
                    {
                        GamePadState state = GamePad.GetState(p);
                        if (state.Buttons.Start == ButtonState.Pressed)
                        {
                            Globals.PlayerInd = p;
                            m_bStartPressed = true;
                            Globals.gamer = Gamer.SignedInGamers[p];
                            if (Globals.gamer != null)
                            {
                                Globals.PlayerName = Globals.gamer.Gamertag;
                                Globals.profile = Globals.gamer.GetProfile();
                            }
                            break;
                        }
                    }
                    break;
                case 1:
                    // Input is ignored until the first entry has slid into place.
                    if (m_nObjectX[0] + m_objMenuOptions[0].Width / 2 <= m_nObjectXStop[0])
                    {
                        if (GamePadUpAndDown.IsItUp())
                        {
                            if (!m_bUpOrDown)
                            {
                                SoundEffects.PlayClickSound();
                                m_bUpOrDown = true;
                                m_nSelection--;
                                if (m_nSelection < 0)
                                {
                                    m_nSelection = nNumOptions - 1;
                                }
                            }
                        }
                        else
                            if (GamePadUpAndDown.IsItDown())
                            {
                                if (!m_bUpOrDown)
                                {
                                    SoundEffects.PlayClickSound();
                                    m_bUpOrDown = true;
                                    m_nSelection++;
                                    if (m_nSelection > nNumOptions-1)
                                    {
                                        m_nSelection = 0;
                                    }
                                }
                            }
                            else
                            {
                                m_bUpOrDown = false;
                            }
                        if (previousState.Buttons.A == ButtonState.Pressed && mPadState.Buttons.A == ButtonState.Released)
                        {

                            // Refreshed here because the return below skips the refresh at the end
                            // of Update.
                            previousState = GamePad.GetState(Globals.PlayerInd);
                            // Choosing anything but entries 0 and 1 stops the score rows sliding
                            // out.
                            if (m_nSelection > 1)
                            {
                                m_bMoveHighScores = false;
                            }
                            // Entry 2 opens options, entry 3 opens high scores and entry 6 starts
                            // a purchase. The new screen's slots are parked off right first so
                            // they slide in.
                            if (m_nSelection == 2)
                            {
                                m_nOptionsSelection = 0;
                                MoveRight(9, 11);
                                m_nPhase = 2;
                            }
                            else
                            {
                                if (m_nSelection == 3)
                                {
                                    MoveRight(12, 19);
                                    m_nPhase = 3;
                                }
                                else
                                {
                                    if (m_nSelection == 6)
                                    {
                                        if (!Guide.IsVisible && !m_bPurchaseActive)
                                        {
                                            Purchase(GamePad.GetState(Globals.PlayerInd));
                                            m_bPurchaseActive = true;
                                        }
                                    }
                                    else
                                    {
                                        // Entries 0, 1, 4 and 5 are handed to the caller as 1, 2,
                                        // 5 and 6.
                                        return m_nSelection + 1;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 2:
                    {
                        // The three options entries wrap: 0 is SFX, 1 is Music and 2 is back.
                        if (GamePadUpAndDown.IsItUp())
                        {
                            if (!m_bUpOrDown)
                            {
                                SoundEffects.PlayClickSound();
                                m_bUpOrDown = true;
                                m_nOptionsSelection--;
                                if (m_nOptionsSelection < 0)
                                {
                                    m_nOptionsSelection = 2;
                                }
                            }
                        }
                        else
                            if (GamePadUpAndDown.IsItDown())
                            {
                                if (!m_bUpOrDown)
                                {
                                    SoundEffects.PlayClickSound();
                                    m_bUpOrDown = true;
                                    m_nOptionsSelection++;
                                    if (m_nOptionsSelection > 2)
                                    {
                                        m_nOptionsSelection = 0;
                                    }
                                }
                            }
                            else
                            {
                                m_bUpOrDown = false;
                            }

                        // Releasing B leaves options. It goes back to the main menu with its
                        // entries re-parked, or returns 1 in options-only mode.
                        if (previousState.Buttons.B == ButtonState.Pressed && mPadState.Buttons.B == ButtonState.Released)
                        {
                            previousState = GamePad.GetState(Globals.PlayerInd);
                            if (!m_bOnlyOptions)
                            {
                                MoveRight(0, 6);
                                m_nPhase = 1;
                            }
                            else
                            {
                                return 1;
                            }
                        }

                        if (previousState.Buttons.A == ButtonState.Pressed && mPadState.Buttons.A == ButtonState.Released)
                        {
                            previousState = GamePad.GetState(Globals.PlayerInd);
                            if (m_nOptionsSelection == 2)
                            {
                                
                                if (!m_bOnlyOptions)
                                {
                                    MoveRight(0, 6);
                                    m_nPhase = 1;
                                }
                                else
                                {
                                    return 1;
                                }
                            }
                            else
                            {
                                if (m_nOptionsSelection == 1)
                                {
                                    SoundEffects.PlayClickSound();
                                    Globals.MusicOn = !Globals.MusicOn;
                                    // Turning music on restarts the song for the current context:
                                    // index 3 in options-only mode, index 1 on the main menu.
                                    if (Globals.MusicOn)
                                    {
                                        if (m_bOnlyOptions)
                                        {
                                            Music.Play(3);
                                        }
                                        else
                                        {
                                            Music.Play(1);
                                        }
                                    }
                                    else
                                    {
                                        Music.Stop();
                                    }
                                }
                                else
                                {
                                    if (m_nOptionsSelection == 0)
                                    {
                                        Globals.SoundEffectsOn = !Globals.SoundEffectsOn;
                                        SoundEffects.PlayClickSound();
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 3:
                    {
                        // B on the high-score screen returns to the main menu, re-parking its
                        // entries off right.
                        if (previousState.Buttons.B == ButtonState.Pressed && mPadState.Buttons.B == ButtonState.Released)
                        {
                            previousState = GamePad.GetState(Globals.PlayerInd);
                            m_nPhase = 1;
                            MoveRight(0, 6);
                        }
                    }
                    break;
            }
            // Stored every frame so the next frame can detect releases.
            previousState = GamePad.GetState(Globals.PlayerInd);
            
            // Pans the background one pixel per 30 ms on each axis. When an axis would expose a
            // screen edge, it reverses and steps back. For a background wider than the screen, x
            // therefore moves between ScreenWidth minus the width and -1.
            m_nMoveTime += gameTime.ElapsedGameTime.Milliseconds;
            while (m_nMoveTime >= m_nMoveDelta)
            {
                m_nMoveTime -= m_nMoveDelta;
                m_nX += m_nXDir;
                if (m_nX + m_nWidth < Globals.ScreenWidth || m_nX >= 0)
                {
                    m_nXDir = -m_nXDir;
                    m_nX += m_nXDir;
                }
                m_nY += m_nYDir;
                if (m_nY + m_nHeight < Globals.ScreenHeight || m_nY >= 0)
                {
                    m_nYDir = -m_nYDir;
                    m_nY += m_nYDir;
                }
            }
            // Slides items one step per 30 ms tick, using a rule that depends on the phase.
            m_nTextMoveTime += gameTime.ElapsedGameTime.Milliseconds;
            while (m_nTextMoveTime >= m_nTextMoveDelta)
            {
                m_nTextMoveTime -= m_nTextMoveDelta;
                switch (m_nPhase)
                {
                    case 0 :
                        // Phase 0 only brings the prompt in to its stop.
                        if (m_nObjectX[8] + m_objMenuOptions[8].Width / 2 > m_nObjectXStop[8])
                        {
                            m_nObjectX[8] += m_nObjectXDir[8];
                        }
                        break;
                    case 1 :
                        {
                            // On the main menu, the prompt keeps moving left until its centre
                            // passes -400, and the main entries slide to their stop. Options
                            // entries move only while their centre is on screen, so entries parked
                            // off right stay there while visible ones exit left.
                            int nX = m_nObjectX[8] + m_objMenuOptions[8].Width / 2;
                            if (nX > -400)
                            {
                                m_nObjectX[8] += m_nObjectXDir[8];
                            }
                            for (int nLoop = 0; nLoop < nNumOptions; nLoop++)
                            {
                                if (m_nObjectX[nLoop] + m_objMenuOptions[nLoop].Width / 2 > m_nObjectXStop[nLoop])
                                {
                                    m_nObjectX[nLoop] += m_nObjectXDir[nLoop];
                                }
                            }
                            for (int nLoop = 9; nLoop < 12; nLoop++)
                            {
                                 nX = m_nObjectX[nLoop] + m_objMenuOptions[nLoop].Width / 2;
                                 if (nX < Globals.ScreenWidth && nX > -400)
                                 {
                                     m_nObjectX[nLoop] += m_nObjectXDir[nLoop];
                                 }
                            }
                            // Score rows leave the same way, tested at x plus 1000 because they
                            // have no texture width.
                            if (m_bMoveHighScores)
                            {
                                for (int nLoop = 12; nLoop < 20; nLoop++)
                                {
                                    nX = m_nObjectX[nLoop] + 1000;
                                    if (nX < Globals.ScreenWidth && nX > -400)
                                    {
                                        m_nObjectX[nLoop] += m_nObjectXDir[nLoop];
                                    }
                                }
                            }
                        }
                        break;
                    // On the options screen, main entries still on screen exit left and the
                    // options entries slide to their stop.
                    case 2:
                        {
                            for (int nLoop = 0; nLoop < nNumOptions; nLoop++)
                            {
                                int nX = m_nObjectX[nLoop] + m_objMenuOptions[nLoop].Width / 2;
                                if (nX < Globals.ScreenWidth && nX > -400)
                                {
                                    m_nObjectX[nLoop] += m_nObjectXDir[nLoop];
                                }
                            }
                            for (int nLoop = 9; nLoop < 12; nLoop++)
                            {
                                if (m_nObjectX[nLoop] + m_objMenuOptions[nLoop].Width / 2 > m_nObjectXStop[nLoop])
                                {
                                    m_nObjectX[nLoop] += m_nObjectXDir[nLoop];
                                }
                            }
                        }
                        break;
                    case 3:
                        // Arms the score rows to slide out once phase 1 returns.
                        m_bMoveHighScores = true;
                        {
                            for (int nLoop = 0; nLoop < nNumOptions; nLoop++)
                            {
                                int nX = m_nObjectX[nLoop] + m_objMenuOptions[nLoop].Width / 2;
                                if (nX < Globals.ScreenWidth && nX > -400)
                                {
                                    m_nObjectX[nLoop] += m_nObjectXDir[nLoop];
                                }
                            }
                            for (int nLoop = 12; nLoop < 20; nLoop++)
                            {
                                // Score rows slide until x plus 200 is no longer above 320. For
                                // example, a row at 145 moves to 120 and then stops.
                                if (m_nObjectX[nLoop] + 200 > m_nObjectXStop[nLoop])
                                {
                                    m_nObjectX[nLoop] += m_nObjectXDir[nLoop];
                                }
                            }
                        }
                        break;
                }                 
            }

            // Each pass over 100 ms adds 0.1 rad, and crossing ±π/16 (about 0.196) reverses and
            // steps back. The angle therefore ranges from -0.1 to 0.1, holding two ticks at each
            // end. The timer is reset to 0, not reduced, so the loop runs at most once and
            // leftover time is dropped.
            m_nRotationTime += gameTime.ElapsedGameTime.Milliseconds;
            while (m_nRotationTime > 100 )
            {
                m_nRotationTime = 0;
                m_fSelectionRotation += m_fRotationDirection;
                if (m_fSelectionRotation > Math.PI / 16.0)
                {
                    m_fRotationDirection = -m_fRotationDirection;
                    m_fSelectionRotation += m_fRotationDirection;
                }else 
                    if (m_fSelectionRotation < -Math.PI / 16.0)
                    {
                        m_fRotationDirection = -m_fRotationDirection;
                        m_fSelectionRotation += m_fRotationDirection;
                    }

                
            }
            return 0;
        }
    }
}
