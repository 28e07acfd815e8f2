/*
 * These tests play the game through a shared harness one numbered step at a time. They press and
 * hold controller buttons, wait a number of frames, and check game state read by reflection along
 * with pixel colours taken from rendered frames. The "game" collection and the step orderer run
 * every test against one running game in Step order, so each test starts where the previous one
 * left off. Globals such as the high-score table, the highest level and the save file carry over
 * between steps. StartPlay, FireAndKill and GameOverWithScore combine into longer flows, and reads
 * and writes of game state are wrapped in H.On.
 */
using System;
using System.Diagnostics;
using System.IO;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static Ballochet.KeyboardGamePad;

namespace Ballochet.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, played through Game1 with the controller stand-in,
    /// then the rules those jobs rest on.
    /// </summary>
    [Collection("game")]
    [TestCaseOrderer("Ballochet.Tests.ByStepOrderer", "Ballochet.Tests")]
    public class GameJobsTests
    {
        /// <summary>
        /// The single harness shared by every step. Screen, menu position and Globals all persist
        /// from one test to the next.
        /// </summary>
        readonly GameHarness H;

        public GameJobsTests(GameHarness harness)
        {
            H = harness;
        }

        /// <summary>
        /// Path of the options save file under the harness save folder: the "SaveDevice" folder,
        /// then the container, then the file name. Job11 and Job12 read and write it directly,
        /// outside the game.
        /// </summary>
        static string SaveFile
        {
            get { return Path.Combine(GameHarness.SaveFolder, "SaveDevice", Globals.containerName, Globals.fileName_options); }
        }

        /// <summary>
        /// Reads NewMenu's private x positions by reflection. The tests use index 8 for press
        /// start, 0 for the first menu item, 9 to 11 for the options rows and 12 for the score
        /// table.
        /// </summary>
        static int[] MenuX { get { return (int[])GameHarness.Field(typeof(NewMenu), "m_nObjectX"); } }

        /// <summary>
        /// Compares packed values, so all four channels, alpha included, must match exactly.
        /// </summary>
        static void AssertColour(Color expected, Color actual)
        {
            Assert.Equal(expected.PackedValue, actual.PackedValue);
        }

        /// <summary>
        /// The Play object is captured once after StartPlay and reused. Job04 keeps using the same
        /// one after a retry.
        /// </summary>
        Play CurrentPlay { get { return H.On(() => (Play)GameHarness.Field(H.Game, "m_objPlay")); } }

        /// <summary>
        /// Menu item 0 followed by A must reach game phase 2, the play phase every gameplay test
        /// relies on.
        /// </summary>
        void StartPlay()
        {
            H.ToMenu(0);
            H.Press(A);
            Assert.Equal(2, H.GamePhase);
        }

        /// <summary>
        /// Fires a ball with A and kills it with B.
        /// </summary>
        void FireAndKill(Play objPlay)
        {
            // Holds A until the ball turns active, giving up after the limit of 30 passed to
            // Until. B then removes the ball, and that counts as a miss: Job05 sees lives go from
            // 5 to 4 after one call.
            H.Hold(A, true);
            Assert.True(H.Until(() => ((Ball)GameHarness.Field(objPlay, "m_objBall"))?.Active == true, 30));
            H.Hold(A, false);
            H.Press(B);
            Assert.False(H.On(() => ((Ball)GameHarness.Field(objPlay, "m_objBall")).Active));
        }

        static void ClearScores()
        {
            // Resets all eight entries to an empty name and the value "0", which is the state
            // Job01 expects at start.
            for (int i = 0; i < 8; i++) { Globals.HighScoreNames[i] = string.Empty; Globals.HighScoreValues[i] = "0"; }
        }

        /// <summary>
        /// A game from level 1 with the given score, ended by five misses.
        /// </summary>
        void GameOverWithScore(int nScore)
        {
            StartPlay();
            Play objPlay = CurrentPlay;
            // The score is set before the five misses so the game ends with it. Job09 then reads
            // Globals.Score as 700, and Frames(2) lets the game-over handling run.
            H.On(() => GameHarness.SetField(objPlay, "m_nScore", nScore));
            for (int i = 0; i < 5; i++) FireAndKill(objPlay);
            H.Frames(2);
        }

        [Fact, Step(1)]
        public void Job01_StartShowsTheTitleWithPressStartAndReadsTheSaveFile()
        {
            Assert.Equal(0, H.GamePhase);
            Assert.Equal(0, H.On(() => NewMenu.Phase));
            Assert.Equal(new Point(1280, 720), H.On(() => new Point(H.Game.GraphicsDevice.PresentationParameters.BackBufferWidth, H.Game.GraphicsDevice.PresentationParameters.BackBufferHeight)));
            Assert.Equal(0, H.On(() => (int)GameHarness.Field(typeof(Music), "m_nSongIndex")));
            Assert.True(H.On(() => Globals.SaveDevice.IsReady));
            // The array is cloned inside H.On so Assert.All checks a copy outside the game call.
            Assert.All(H.On(() => (string[])Globals.HighScoreValues.Clone()), v => Assert.Equal("0", v));

            // press start slides in, then the background drifts under it
            Assert.True(H.Until(() => MenuX[8] + 200 <= 320));
            // The background offset is recorded now and must differ ten frames later, which shows
            // it keeps drifting.
            int nX = H.On(() => NewMenu.m_nX);
            Color[] objFrame = H.Frame();
            AssertColour(new Color(240, 200, 60), GameHarness.Pixel(objFrame, 400, 110));
            AssertColour(new Color(230, 230, 230), GameHarness.Pixel(objFrame, MenuX[8] + 200, 390));
            AssertColour(new Color(30, 60, 110), GameHarness.Pixel(objFrame, 1000, 600));
            H.Frames(10);
            Assert.NotEqual(nX, H.On(() => NewMenu.m_nX));
        }

        [Fact, Step(2)]
        public void Job02_StartOpensTheMenuWhereUpAndDownMoveAndWrap()
        {
            // Until waits for the menu phase and for the first item to slide in before any
            // selection is tested.
            H.Press(Start);
            Assert.True(H.Until(() => NewMenu.Phase == 1));
            Assert.True(H.Until(() => MenuX[0] + 150 <= 320));
            Func<int> selection = () => (int)GameHarness.Field(typeof(NewMenu), "m_nSelection");

            // Trace: Down 0→1, Up 1→0, Up wraps 0→6, Down wraps 6→0.
            H.Press(Down);
            Assert.Equal(1, H.On(selection));
            H.Press(Up);
            H.Press(Up);
            // seven items in trial: the purchase item is the last
            Assert.Equal(6, H.On(selection));
            H.Press(Down);
            Assert.Equal(0, H.On(selection));
        }

        [Fact, Step(3)]
        public void Job03_AShotThatHitsTheTargetScoresAndStartsTheNextLevel()
        {
            // Resets progress so the hit must raise HighestLevel from 0 to 1.
            H.On(() => Globals.HighestLevel = 0);
            StartPlay();
            Play objPlay = CurrentPlay;
            Assert.Equal(0, H.On(() => Scene.SceneIndex));

            // Holds Right until the cannon has turned past 0.3 (limit 60), which proves the input
            // rotates it before the angle is set directly.
            H.Hold(Right, true);
            Assert.True(H.Until(() => Cannon.Rotation > 0.3f, 60));
            H.Hold(Right, false);

            // 44 degrees at a force of about 3 lands on the level-1 target
            for (int nShot = 0; nShot < 4 && !H.On(() => (bool)GameHarness.Field(objPlay, "m_bTriggered")); nShot++)
            {
                Assert.True(H.Until(() => ((Ball)GameHarness.Field(objPlay, "m_objBall"))?.Active != true, 600));
                H.On(() => Cannon.Rotation = 0.768f);
                Assert.True(H.Until(() => Cannon.Force >= 2.92f && Cannon.Force < 3.0f && (float)GameHarness.Field(typeof(Cannon), "m_fForceDir") > 0));
                H.Hold(A, true);
                H.Hold(A, false);
                // The wait ends on either a hit or the ball going inactive (limit 400). The loop
                // condition then decides whether another shot is needed.
                H.Until(() => (bool)GameHarness.Field(objPlay, "m_bTriggered") || ((Ball)GameHarness.Field(objPlay, "m_objBall")).Active == false, 400);
            }

            Assert.True(H.On(() => (bool)GameHarness.Field(objPlay, "m_bTriggered")));
            // Lives are read right after the hit because the score depends on them: with 3 lives
            // left the score must be (3 + 1) * 100 = 400.
            int nLives = H.On(() => LivesIndicator.Lives);
            // Particles are live at the hit and must all be cleared by the time scene 1 is
            // showing.
            Assert.True(H.On(() => Globals.Effect.ActiveParticlesCount > 0));
            Assert.True(H.Until(() => Scene.SceneIndex == 1, 200));
            Assert.Equal(0, H.On(() => Globals.Effect.ActiveParticlesCount));
            Assert.Equal((nLives + 1) * 100, H.On(() => (int)GameHarness.Field(objPlay, "m_nScore")));
            Assert.Equal(1, H.On(() => Globals.HighestLevel));
            Assert.Equal(5, H.On(() => LivesIndicator.Lives));

            // each ball shows its own frames: the first ball all four, the third ball both of its two
            Func<int, bool> showing = n => ((Ball)GameHarness.Field(objPlay, "m_objBall")).Active && (int)GameHarness.Field(GameHarness.Field(objPlay, "m_objBall"), "m_nBallIndex") == n;
            // Angle 0 with waits of up to 200 frames. The middle FireAndKill uses up the second
            // ball, so the second wait checks the third ball.
            H.On(() => Cannon.Rotation = 0f);
            H.Hold(A, true);
            Assert.True(H.Until(() => showing(11), 200));
            H.Hold(A, false);
            H.Press(B);
            FireAndKill(objPlay);
            H.Hold(A, true);
            Assert.True(H.Until(() => showing(5), 200));
            H.Hold(A, false);
            H.Press(B);
        }

        [Fact, Step(4)]
        public void Job04_FiveMissesShowGameOverWhereXRetriesAndBGoesBack()
        {
            StartPlay();
            Play objPlay = CurrentPlay;
            for (int i = 0; i < 5; i++) FireAndKill(objPlay);
            Assert.Equal(0, H.On(() => LivesIndicator.Lives));
            // The centre pixel must be the dark red of the game-over screen once lives reach 0.
            AssertColour(new Color(150, 20, 20), GameHarness.Pixel(H.Frame(), 640, 360));

            // X retries on the same Play object, resetting lives to 5 and staying in phase 2.
            H.Press(X);
            Assert.Equal(5, H.On(() => LivesIndicator.Lives));
            Assert.Equal(2, H.GamePhase);

            for (int i = 0; i < 5; i++) FireAndKill(objPlay);
            // B on game over returns to phase 0 with the menu in phase 1 rather than the title.
            H.Press(B);
            Assert.Equal(0, H.GamePhase);
            Assert.Equal(1, H.On(() => NewMenu.Phase));
        }

        [Fact, Step(5)]
        public void Job05_PauseResumesRestartsShowsOptionsOverTheGameAndQuits()
        {
            StartPlay();
            Play objPlay = CurrentPlay;
            FireAndKill(objPlay);
            Assert.Equal(4, H.On(() => LivesIndicator.Lives));

            // Each Down count below assumes that every Start opens the pause list on its first
            // item: resume, restart, options, quit.
            H.Press(Start);
            Assert.True(H.On(() => Pause.Showing));
            H.Press(A);
            Assert.False(H.On(() => Pause.Showing));
            Assert.Equal(2, H.GamePhase);

            H.Press(Start);
            H.Press(Down);
            H.Press(A);
            Assert.Equal(5, H.On(() => LivesIndicator.Lives));

            H.Press(Start);
            H.Press(Down);
            H.Press(Down);
            H.Press(A);
            // Options over a paused game set OnlyOptions and menu phase 2. B clears the flag and
            // leaves the game in phase 2, not the menu.
            Assert.True(H.On(() => NewMenu.OnlyOptions));
            Assert.Equal(2, H.On(() => NewMenu.Phase));
            H.Press(B);
            Assert.False(H.On(() => NewMenu.OnlyOptions));
            Assert.Equal(2, H.GamePhase);

            H.Press(Start);
            H.Press(Down);
            H.Press(Down);
            H.Press(Down);
            H.Press(A);
            Assert.Equal(0, H.GamePhase);
        }

        [Fact, Step(6)]
        public void Job06_LevelSelectStartsOnTheHighestLevelAndMovesOnlyOnUnlockedCells()
        {
            Func<int> selection = () => (int)GameHarness.Field(typeof(LevelSelect), "m_nSelection");
            // A selection of -1 lets level select choose its own start. With HighestLevel 3 it
            // picks index 2, the third level.
            H.On(() => { Globals.HighestLevel = 3; GameHarness.SetField(typeof(LevelSelect), "m_nSelection", -1); });
            H.ToMenu(1);
            H.Press(A);
            Assert.Equal(5, H.GamePhase);
            Assert.Equal(2, H.On(selection));

            // Right from 2 and Left from 0 both stay put, because the target cells are locked.
            // Down stays put for the same reason, since the row below is locked.
            H.Press(Right);
            Assert.Equal(2, H.On(selection));
            H.Press(Left);
            H.Press(Left);
            Assert.Equal(0, H.On(selection));
            H.Press(Left);
            Assert.Equal(0, H.On(selection));
            H.Press(Down);
            Assert.Equal(0, H.On(selection));
            H.Press(Right);
            Assert.Equal(1, H.On(selection));

            // Leaving and re-entering keeps the selection at 1, so A starts scene index 1.
            H.Press(B);
            Assert.Equal(0, H.GamePhase);
            H.ToMenu(1);
            H.Press(A);
            H.Press(A);
            Assert.Equal(2, H.GamePhase);
            Assert.Equal(1, H.On(() => Scene.SceneIndex));
        }

        [Fact, Step(7)]
        public void Job06_LevelSelectWrapsRowsAndColumnsAndGreysPastTenInTrial()
        {
            Func<int> selection = () => (int)GameHarness.Field(typeof(LevelSelect), "m_nSelection");
            // With 25 levels unlocked every move is allowed, so this step checks wrapping only.
            // Trace: 22 is row 4 column 2 of a five-column grid. Down wraps to row 0 (2), Up wraps
            // back to 22, and three Rights go 23, 24, then wrap to 20 in the same row.
            H.On(() => { Globals.HighestLevel = 25; GameHarness.SetField(typeof(LevelSelect), "m_nSelection", 22); });
            H.ToMenu(1);
            H.Press(A);
            Assert.Equal(5, H.GamePhase);

            H.Press(Down);
            Assert.Equal(2, H.On(selection));
            H.Press(Up);
            Assert.Equal(22, H.On(selection));
            H.Press(Right);
            H.Press(Right);
            H.Press(Right);
            Assert.Equal(20, H.On(selection));

            // the tenth cell is unlocked, the eleventh grey: row 1 column 4, row 2 column 0
            Color[] objFrame = H.Frame();
            // Cells start at 203, 110 and sit 175 wide and 100 high. Adding 75 and 45 samples
            // inside a cell: column 4 row 1 gives 978, 255.
            AssertColour(new Color(100, 160, 220), GameHarness.Pixel(objFrame, 203 + 4 * 175 + 75, 110 + 100 + 45));
            AssertColour(new Color(110, 110, 110), GameHarness.Pixel(objFrame, 203 + 75, 110 + 200 + 45));
            H.Press(B);
            Assert.Equal(0, H.GamePhase);
        }

        [Fact, Step(8)]
        public void Job07_OptionsToggleSoundEffectsAndMusicAndBackReturns()
        {
            // Both settings start on so that every press has a known toggle result.
            H.On(() => { Globals.MusicOn = true; Globals.SoundEffectsOn = true; });
            H.ToMenu(2);
            H.Press(A);
            Assert.Equal(2, H.On(() => NewMenu.Phase));
            // Waits for the sound row (9) and the back row (11) to slide in. The swatch x offsets
            // below depend on these positions.
            Assert.True(H.Until(() => MenuX[9] + 150 <= 320 && MenuX[11] + 150 <= 320));

            H.Press(A);
            Assert.False(H.On(() => Globals.SoundEffectsOn));
            // The swatch 350 pixels right of the row is red when off and green when on. The music
            // row is sampled 80 pixels lower, at 405.
            AssertColour(new Color(200, 40, 40), GameHarness.Pixel(H.Frame(), MenuX[9] + 350, 325));
            H.Press(A);
            Assert.True(H.On(() => Globals.SoundEffectsOn));
            AssertColour(new Color(40, 200, 40), GameHarness.Pixel(H.Frame(), MenuX[9] + 350, 325));

            H.Press(Down);
            H.Press(A);
            Assert.False(H.On(() => Globals.MusicOn));
            // Turning music off stops MediaPlayer at once. Turning it on may take frames, hence
            // the wait of up to 120.
            Assert.Equal(MediaState.Stopped, H.On(() => MediaPlayer.State));
            AssertColour(new Color(200, 40, 40), GameHarness.Pixel(H.Frame(), MenuX[10] + 350, 405));
            H.Press(A);
            Assert.True(H.On(() => Globals.MusicOn));
            Assert.True(H.Until(() => MediaPlayer.State == MediaState.Playing, 120));

            H.Press(Down);
            // The third options row returns to the main menu, phase 1.
            H.Press(A);
            Assert.Equal(1, H.On(() => NewMenu.Phase));
        }

        [Fact, Step(9)]
        public void Job08_HighScoresShowNoScoresYetThenTheTableAndBReturns()
        {
            H.On(ClearScores);
            H.ToMenu(3);
            H.Press(A);
            Assert.Equal(3, H.On(() => NewMenu.Phase));
            Assert.True(H.Until(() => MenuX[12] + 200 <= 320));
            int nX = H.On(() => MenuX[12]);

            // With an empty table the left point shows text and the right point shows background.
            Color[] objFrame = H.Frame();
            AssertColour(new Color(250, 250, 250), GameHarness.Pixel(objFrame, nX + 10, 180));
            AssertColour(new Color(30, 60, 110), GameHarness.Pixel(objFrame, nX + 790, 180));

            // One entry added while the screen is open must show at the right point in the next
            // frame, without leaving and re-entering.
            H.On(() => { Globals.HighScoreNames[0] = "ANN"; Globals.HighScoreValues[0] = "900"; });
            objFrame = H.Frame();
            AssertColour(new Color(250, 250, 250), GameHarness.Pixel(objFrame, nX + 790, 180));

            H.Press(B);
            Assert.Equal(1, H.On(() => NewMenu.Phase));
        }

        [Fact, Step(10)]
        public void Job09_HallOfFameAsksForANameKeepsFifteenCharactersAndIgnoresAnEmptyOne()
        {
            H.On(() =>
            {
                ClearScores();
                Globals.HighScoreNames[0] = "ANN";
                Globals.HighScoreValues[0] = "900";
            });
            Func<bool> asking = () => (bool)GameHarness.Field(H.Game, "m_bAskingForKeyboardInput");

            // The name for the keyboard prompt is supplied through Console.In.
            Console.SetIn(new StringReader("A name that is far too long\n"));
            GameOverWithScore(700);
            Assert.Equal(700, H.On(() => Globals.Score));
            H.Press(B);
            Assert.True(H.Until(() => !asking(), 120));
            Assert.Equal(new[] { "ANN", "A name that is ", "" }, H.On(() => Globals.HighScoreNames[0..3]));
            Assert.Equal(new[] { "900", "700", "0" }, H.On(() => Globals.HighScoreValues[0..3]));
            Assert.Equal("A name that is ", File.ReadAllLines(SaveFile)[5]);

            // An empty name leaves the table unchanged even though 800 would have qualified.
            Console.SetIn(new StringReader("\n"));
            GameOverWithScore(800);
            H.Press(B);
            Assert.True(H.Until(() => !asking() && !Guide.IsVisible, 120));
            Assert.Equal(new[] { "900", "700", "0" }, H.On(() => Globals.HighScoreValues[0..3]));
            // Resets the input so later steps do not read leftover text.
            Console.SetIn(new StringReader(""));
        }

        [Fact, Step(11)]
        public void Job09_InsertHighScoreKeepsTheTableInDescendingOrderOfEight()
        {
            H.On(() =>
            {
                // Fills the table with 800 down to 100 before the two inserts.
                for (int i = 0; i < 8; i++) { Globals.HighScoreNames[i] = "N" + i; Globals.HighScoreValues[i] = ((8 - i) * 100).ToString(); }
                Globals.InsertHighScore("MID", 450);
                Globals.InsertHighScore("LOW", 100);
            });
            // MID enters at index 4 and pushes 100 off the bottom. LOW, at 100, is below the new
            // last value of 200 and is not added.
            Assert.Equal(new[] { "800", "700", "600", "500", "450", "400", "300", "200" }, H.On(() => (string[])Globals.HighScoreValues.Clone()));
            Assert.Equal("MID", H.On(() => Globals.HighScoreNames[4]));
            // A tie with the last value does not qualify, but one point more does.
            Assert.False(H.On(() => Globals.DoIQualifyForHighScore(200)));
            Assert.True(H.On(() => Globals.DoIQualifyForHighScore(201)));
        }

        [Fact, Step(12)]
        public void Job10_AboutCrawlsTheCreditsShowsTheLogoAndReturns()
        {
            H.ToMenu(4);
            H.Press(A);
            Assert.Equal(4, H.GamePhase);

            bool bText = false;
            Stopwatch objClock = Stopwatch.StartNew();
            // Every ten frames a full frame is scanned for a yellowish pixel, with R and G above
            // 100 and within 30 of each other and B below 60. The scan gives up after 30 seconds
            // of wall-clock time.
            while (!bText && objClock.Elapsed.TotalSeconds < 30)
            {
                H.Frames(10);
                foreach (Color c in H.Frame())
                {
                    if (c.R > 100 && c.G > 100 && c.B < 60 && Math.Abs(c.R - c.G) < 30) { bText = true; break; }
                }
            }
            Assert.True(bText, "the crawl's yellow text never showed");
            // Once the About timer reaches 5000 and two more frames have passed, the logo colour
            // is expected at 140, 90.
            Assert.True(H.Until(() => (int)GameHarness.Field(GameHarness.Field(H.Game, "m_objAbout"), "m_nElapsed") >= 5000, 400));
            H.Frames(2);
            AssertColour(new Color(200, 120, 200), GameHarness.Pixel(H.Frame(), 140, 90));

            H.Press(B);
            Assert.Equal(0, H.GamePhase);
            Assert.Equal(1, H.On(() => NewMenu.Phase));
        }

        [Fact, Step(13)]
        public void Job13_TrialShowsThePurchaseScreenAtLevelElevenAndThePurchaseItemWarns()
        {
            Assert.True(Guide.IsTrialMode);
            // The purchase prompt is detected by capturing Console.Out and searching it for
            // "Purchase Game".
            StringWriter objOut = new StringWriter();
            TextWriter objOldOut = Console.Out;
            Console.SetOut(objOut);
            try
            {
                H.On(() => Globals.Score = 0);
                H.ToMenu(6);
                H.Press(A);
                Assert.Contains("Purchase Game", objOut.ToString());

                // Selection 10 is level 11, the first level past the trial limit. It shows the
                // blue purchase screen instead of play.
                H.On(() => { Globals.HighestLevel = 11; GameHarness.SetField(typeof(LevelSelect), "m_nSelection", 10); });
                H.ToMenu(1);
                H.Press(A);
                H.Press(A);
                Assert.Equal(2, H.GamePhase);
                Assert.Equal(10, H.On(() => Scene.SceneIndex));
                AssertColour(new Color(20, 20, 150), GameHarness.Pixel(H.Frame(), 640, 360));
                objOut.GetStringBuilder().Clear();
                // A on that screen returns to the menu and brings up the prompt within 30 frames.
                // Trial mode stays on afterwards.
                H.Press(A);
                Assert.Equal(0, H.GamePhase);
                Assert.True(H.Until(() => objOut.ToString().Contains("Purchase Game"), 30));
                Assert.True(H.On(() => Guide.IsTrialMode));

                H.ToMenu(1);
                H.Press(A);
                H.Press(A);
                Assert.Equal(2, H.GamePhase);
                // The output is cleared so this check sees only what B produces. B leaves the
                // purchase screen without any prompt.
                objOut.GetStringBuilder().Clear();
                H.Press(B);
                Assert.Equal(0, H.GamePhase);
                H.Frames(10);
                Assert.DoesNotContain("Purchase Game", objOut.ToString());
            }
            finally
            {
                // Restored in finally so later steps never write into the captured writer.
                Console.SetOut(objOldOut);
            }
        }

        [Fact, Step(14)]
        public void Job11_SaveAndExitWritesTheFileAndAFreshStartReadsItBack()
        {
            H.On(() =>
            {
                // Non-default values, so the read-back below can tell the saved file from
                // defaults.
                Globals.MusicOn = false;
                Globals.HighestLevel = 3;
                Globals.HighScoreNames[0] = "ZED";
                Globals.HighScoreValues[0] = "1200";
            });
            H.ToMenu(5);
            H.Hold(A, true);
            H.On(() => H.Pad.Hold(A, false));
            Stopwatch objClock = Stopwatch.StartNew();
            while (!H.Exited && objClock.Elapsed.TotalSeconds < 10) System.Threading.Thread.Sleep(20);
            Assert.True(H.Exited);
            Assert.Null(H.Failure);
            Assert.True(objClock.Elapsed.TotalSeconds < 2.5);

            // a fresh start: defaults first, then the save device and the file
            Globals.MusicOn = true;
            Globals.HighestLevel = 0;
            SharedSaveDevice objDevice = new SharedSaveDevice();
            objDevice.PromptForDevice();
            Globals.SaveDevice = objDevice;
            Globals.ReadSavedFile();
            Assert.False(Globals.MusicOn);
            Assert.Equal(3, Globals.HighestLevel);
            Assert.Equal("ZED", Globals.HighScoreNames[0]);
            Assert.Equal("1200", Globals.HighScoreValues[0]);
        }

        [Fact, Step(15)]
        public void Job12_ASaveFileCutShortLeavesDefaultsAndNulls()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            File.WriteAllLines(SaveFile, new[] { "1", "True", "False", "7", "ONE" });
            SharedSaveDevice objDevice = new SharedSaveDevice();
            objDevice.PromptForDevice();
            Globals.SaveDevice = objDevice;
            Globals.ReadSavedFile();
            Assert.Equal(7, Globals.HighestLevel);
            Assert.False(Globals.SoundEffectsOn);
            Assert.Equal("ONE", Globals.HighScoreNames[0]);
            // The missing names and all values come back null, and a null value still lets a score
            // of 1 qualify.
            Assert.Null(Globals.HighScoreNames[1]);
            Assert.All(Globals.HighScoreValues, Assert.Null);
            Assert.True(Globals.DoIQualifyForHighScore(1));
        }
    }
}
