/*
 * Runs the whole game as a state machine keyed on m_nGamePhase: 0 is NewMenu, 1 the full-screen
 * MainMenu, 2 Play, 3 HallOfFame, 4 About and 5 LevelSelect. Each Update asks the active screen
 * for a selection code, and any nonzero code loads the next screen before the phase switches, so
 * Draw never sees an unloaded one. State shared across screens sits in static classes such as
 * Globals, which holds the physics world, particle effect, renderer, score and save flags. Exiting
 * is deferred until the save reports done or a timeout passes, and a qualifying score opens the
 * Guide keyboard, whose result is polled on later frames.
 */
namespace Ballochet
{
    using System;
    using FarseerPhysics.Dynamics;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Input;
    using ProjectMercury;
    using ProjectMercury.Renderers;


    public class Game1 : Game
    {
        // XNA stuff
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        private ContentManager contentManager;

        /// <summary>
        /// Handle returned by Guide.BeginShowKeyboardInput; Update polls it each frame and sets it
        /// back to null once the entered name has been read.
        /// </summary>
        private IAsyncResult KeyboardResult;
        /// <summary>
        /// True only between opening the high-score keyboard and reading its result, so the poll
        /// below runs once for each prompt.
        /// </summary>
        private bool m_bAskingForKeyboardInput;

        // Game Stuff
        private int m_nGamePhase = 0;

        private Play m_objPlay;
        private MainMenu m_objMainMenu;
        private HallOfFame m_objHallOfFame;
        private About m_objAbout;

        /// <summary>
        /// Milliseconds counted since the exit was queued, compared against the 2500 ms limit in
        /// Update.
        /// </summary>
        private int m_nExitQueueTime;
        /// <summary>
        /// While set, Update skips every screen and the keyboard poll and only waits to exit.
        /// </summary>
        private bool m_bExitQueued;

        public Game1()
            : base()
        {
            this.graphics = new GraphicsDeviceManager(this);

            // set to 720p
            this.graphics.PreferredBackBufferWidth = 1280;
            this.graphics.PreferredBackBufferHeight = 720;

            base.Content.RootDirectory = "Content";

            this.contentManager = new ContentManager(this.Services);


            // Guide.IsVisible and the keyboard input calls in Update need the gamer services
            // component registered on the game.
            this.Components.Add(new GamerServicesComponent(this));

            SpriteBatchRenderer renderer = new SpriteBatchRenderer();
            // The renderer draws through this device manager; its content is loaded later in
            // LoadContent.
            renderer.GraphicsDeviceService = this.graphics;

            Globals.Renderer = renderer;
            // Gives Globals.Effect a value from construction onward; LoadContent replaces it with
            // the loaded explosion effect.
            Globals.Effect = new ParticleEffect();
            // Physics world with gravity of 20 along +Y and none along X.
            Globals.world = new World(new Vector2(0, 20));

            // NewMenu receives the game instance before PromptMe is called.
            NewMenu.SetGame(this);
            NewMenu.PromptMe();

        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);

            // particle effect really, could be whatever we want it to be
            Globals.Effect = this.Content.Load<ParticleEffect>(@"EffectLibrary\BasicExplosion");
            // The loaded effect must have its content loaded and be initialised here, because
            // Update calls Globals.Effect.Update every frame.
            Globals.Effect.LoadContent(this.Content);
            Globals.Effect.Initialise();
            Globals.Renderer.LoadContent(this.Content);

            // every other thing we need
            Scene.Load(this.Content);
            // InitScene runs after Scene.Load, once its content is in memory.
            Scene.InitScene();

            Ball.Load(this.Content);
            Cannon.Load(this.Content);

            Buttons.Load(this.Content);

            SoundEffects.Load(this.Content);

            Music.Load(this.Content);
            // Track 0 plays at startup, while every return to the main menu switches to track 1.
            Music.Play(0);

            // And now the HUDs
            LivesIndicator.Load(this.Content);
            Timer.Load(this.Content);

            BitmapFont.LoadFontBitmaps(this.Content);

            Pause.Load(this.Content);

            NewMenu.Load(this.Content);

            LevelSelect.Load(this.Content);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            Music.Update(gameTime);

            if (this.m_bExitQueued)
            {
                // ElapsedGameTime.Milliseconds is only the millisecond part of the span, which
                // covers frames under a second; at about 16 ms a frame the 2500 ms limit passes
                // after roughly 157 frames.
                this.m_nExitQueueTime += gameTime.ElapsedGameTime.Milliseconds;
                // Exits as soon as the save reports written, or after 2.5 seconds even if it never
                // does.
                if (this.m_nExitQueueTime > 2500 || Globals.DataWritten)
                { 
                    this.Exit();
                }

                // base.Update still runs during the wait so game components keep updating, then
                // the early return skips all screen logic.
                base.Update(gameTime);
                return;
            }

            // Frame time in seconds as a float, the unit the particle effect's Update takes.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            
            Globals.Effect.Update(elapsed);

            int nMenuSelection;
            switch (this.m_nGamePhase)
            {
                case 0: // Main Menu
                    // NewMenu codes: 1 new game, 2 level select, 4 hall of fame, 5 about, 6 exit;
                    // any other value leaves the phase unchanged.
                    nMenuSelection = NewMenu.Update(gameTime);
                    if (nMenuSelection == 1)
                    {
                        // A new Play is built, loaded and initialised before the phase changes,
                        // because Draw for phase 2 uses m_objPlay in this same frame.
                        this.m_objPlay = new Play(this.graphics);
                        this.m_objPlay.Load(Content);
                        this.m_objPlay.Init(true);

                        this.m_nGamePhase = 2; // Play Game
                    }
                    else if (nMenuSelection == 2)
                    {
                        // lets go to level select!
                        this.m_nGamePhase = 5;
                    }
                    else if (nMenuSelection == 4)
                    {
                        this.m_objHallOfFame = new HallOfFame();
                        this.m_objHallOfFame.Load(this.Content);
                        this.m_nGamePhase = 3;
                    }
                    else if (nMenuSelection == 5)
                    {
                        // Need to go to about
                        this.m_objAbout = new About(this.graphics);
                        this.m_objAbout.Load(this.Content);
                        this.m_objAbout.PrepareToUse();

                        this.m_nGamePhase = 4;
                    }
                    else if (nMenuSelection == 6)
                    {
                        // DataWritten is cleared before the save starts, so the exit check waits
                        // for this write rather than a flag left from an earlier one.
                        this.m_bExitQueued = true;
                        Globals.DataWritten = false;
                        Globals.WriteSavedFile();
                    }

                    break;

                case 1: // Main Menu, whole screen
                    // MainMenu uses different codes from NewMenu: 1 play, 3 about, 5 hall of fame,
                    // 6 exit.
                    nMenuSelection = this.m_objMainMenu.Update(gameTime);
                    if (nMenuSelection == 1)
                    {
                        this.m_objPlay = new Play(this.graphics);
                        this.m_objPlay.Load(this.Content);
                        this.m_objPlay.Init(true);

                        this.m_nGamePhase = 2; // Play Game
                    }
                    else if (nMenuSelection == 3)
                    {
                        this.m_objAbout = new About(this.graphics);
                        this.m_objAbout.Load(this.Content);
                        this.m_objAbout.PrepareToUse();

                        this.m_nGamePhase = 4;
                    }
                    else if (nMenuSelection == 5)
                    {
                        this.m_objHallOfFame = new HallOfFame();
                        this.m_objHallOfFame.Load(this.Content);
                        this.m_nGamePhase = 3;
                    }
                    else if (nMenuSelection == 6)
                    {
                        Globals.WriteSavedFile();
                        this.m_bExitQueued = true;
                    }

                    break;

                case 2: // Playing the game - half side of the screen
                    // Play returns 1 or 2 when a game ends; both go back to phase 0, and 2 also
                    // sets NewMenu.DoAPurchase.
                    nMenuSelection = this.m_objPlay.Update(gameTime);
                    if (nMenuSelection == 1)
                    {
                        this.m_nGamePhase = 0;
                        this.m_objPlay = null;
                        // Each return to phase 0 sets NewMenu.Phase to 1 and switches music to
                        // track 1.
                        NewMenu.Phase = 1;
                        Music.Play(1);

                        // Doesn't work to do it here on the phone, but on xbox it'll work like a charm
                        if (Globals.DoIQualifyForHighScore(Globals.Score) && !Guide.IsVisible)
                        {
                            // The flag is set together with opening the keyboard, and the
                            // Guide.IsVisible check keeps a second Guide from opening over one
                            // already shown.
                            this.m_bAskingForKeyboardInput = true;
                            // No callback or state is passed, so the result is picked up by
                            // polling IsCompleted further down in Update.
                            KeyboardResult = Guide.BeginShowKeyboardInput(Globals.PlayerInd, "Ballochet Hall of Fame", "", string.Empty, null, null);
                        }
                    }
                    else if (nMenuSelection == 2)
                    {
                        this.m_nGamePhase = 0;
                        this.m_objPlay = null;
                        NewMenu.Phase = 1;
                        NewMenu.DoAPurchase = true;
                        Music.Play(1);

                        // Doesn't work to do it here on the phone, but on xbox it'll work like a charm
                        if (Globals.DoIQualifyForHighScore(Globals.Score) && !Guide.IsVisible)
                        {
                            this.m_bAskingForKeyboardInput = true;
                            KeyboardResult = Guide.BeginShowKeyboardInput(Globals.PlayerInd, "Ballochet Hall of Fame", "", string.Empty, null, null);
                        }
                    }

                    break;

                case 3: // Hall of Fame Screen
                    nMenuSelection = this.m_objHallOfFame.Update(gameTime);
                    if (nMenuSelection == 1)
                    {
                        this.m_nGamePhase = 0;
                        this.m_objHallOfFame = null;
                        NewMenu.Phase = 1;
                        Music.Play(1);
                    }

                    break;

                case 4: // About Screen
                    nMenuSelection = this.m_objAbout.Update(gameTime);
                    if (nMenuSelection == 1)
                    {
                        this.m_nGamePhase = 0;
                        this.m_objAbout = null;
                        NewMenu.Phase = 1;
                        Music.Play(1);
                    }

                    break;
                    
                case 5: // Level Select
                    nMenuSelection = LevelSelect.Update(gameTime);
                    // LevelSelect returns 100 for back and a one-based level number otherwise,
                    // with 0 meaning no choice; selection 3 becomes Init(2), the zero-based index.
                    if (nMenuSelection == 100)
                    {
                        this.m_nGamePhase = 0;
                    }
                    else if (nMenuSelection > 0)
                    {
                        this.m_objPlay = new Play(this.graphics);
                        this.m_objPlay.Load(this.Content);
                        this.m_objPlay.Init(nMenuSelection - 1);
                        
                        this.m_nGamePhase = 2; // Play Game
                    }

                    break;
            }

            // handling hall of fame name entry
            if (this.m_bAskingForKeyboardInput && KeyboardResult != null && KeyboardResult.IsCompleted)
            {
                // The flag is cleared before reading, so a completed prompt is consumed exactly
                // once.
                this.m_bAskingForKeyboardInput = false;
                // EndShowKeyboardInput returns null when the player cancels, which the null checks
                // below handle.
                string enteredText = Guide.EndShowKeyboardInput(this.KeyboardResult);

                // Names are capped at 15 characters; a 20-character entry keeps its first 15.
                if (enteredText != null && enteredText.Length > 15)
                {
                    enteredText = enteredText.Substring(0, 15);
                }

                KeyboardResult = null;

                // A cancelled or empty entry records nothing.
                if (enteredText != null && enteredText.Length > 0)
                {
                    // Globals.Score is read when the prompt completes, not when it was opened.
                    Globals.InsertHighScore(enteredText, Globals.Score);
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // One batch begins per frame, and each phase case must end it exactly once.
            this.spriteBatch.Begin();

            switch (this.m_nGamePhase)
            {
                case 0: // main menu
                    NewMenu.Draw(this.spriteBatch);
                    this.spriteBatch.End();
                    break;

                case 1:
                    
                    this.spriteBatch.End();
                    break;
                    
                case 2:
                    this.m_objPlay.Draw(this.spriteBatch);

                    this.spriteBatch.End();

                    break;

                case 3:
                    this.m_objHallOfFame.Draw(this.spriteBatch);
                    this.spriteBatch.End();

                    break;

                case 4: // About screen
                    this.spriteBatch.End();
                    // About.Draw receives the batch after it has already been ended in this case.
                    this.m_objAbout.Draw(this.spriteBatch);
                    break;
                    
                case 5:
                    LevelSelect.Draw(this.spriteBatch);
                    this.spriteBatch.End();
                    break;
            }

            // The particle effect renders after every phase has ended its batch, so it appears
            // over the screen.
            Globals.Renderer.RenderEffect(Globals.Effect);
            
            base.Draw(gameTime);

        }
    }
}
