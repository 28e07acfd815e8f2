using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Ballochet.Tests
{
    /// <summary>
    /// One Game1 for the whole run, made and run on a thread of its own as Program.Main does,
    /// with the controller stand-in added. Tests run code on the game's thread between frames.
    /// </summary>
    public class GameHarness : IDisposable
    {
        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "ballochet-tests-" + Environment.ProcessId);

        public Game1 Game;
        public KeyboardGamePad Pad;
        readonly ConcurrentQueue<Action> m_objWork = new ConcurrentQueue<Action>();
        readonly Thread m_objThread;
        long m_nFrames;
        Color[] m_objFrame;
        volatile bool m_bWantFrame;
        public volatile bool Exited;
        public Exception Failure;

        class Driver : DrawableGameComponent
        {
            readonly GameHarness m_objHarness;

            public Driver(Game game, GameHarness harness) : base(game)
            {
                m_objHarness = harness;
                DrawOrder = int.MaxValue;
            }

            public override void Update(GameTime gameTime)
            {
                // only the work queued before this frame, so that each call sees a frame of its own
                for (int n = m_objHarness.m_objWork.Count; n > 0 && m_objHarness.m_objWork.TryDequeue(out Action objAction); n--) objAction();
                Interlocked.Increment(ref m_objHarness.m_nFrames);
            }

            public override void Draw(GameTime gameTime)
            {
                if (!m_objHarness.m_bWantFrame) return;
                Color[] objPixels = new Color[1280 * 720];
                GraphicsDevice.GetBackBufferData(objPixels);
                m_objHarness.m_objFrame = objPixels;
                m_objHarness.m_bWantFrame = false;
            }
        }

        public GameHarness()
        {
            if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
            Directory.CreateDirectory(SaveFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            ManualResetEvent objStarted = new ManualResetEvent(false);
            m_objThread = new Thread(() =>
            {
                try
                {
                    using (Game = new Game1())
                    {
                        Pad = new KeyboardGamePad(Game);
                        Game.Components.Add(Pad);
                        Game.Components.Add(new Driver(Game, this));
                        objStarted.Set();
                        Game.Run();
                    }
                }
                catch (Exception e)
                {
                    Failure = e;
                }
                Exited = true;
                objStarted.Set();
            });
            m_objThread.Start();
            objStarted.WaitOne();
            Frames(2);
        }

        /// <summary>
        /// Runs the function on the game's thread before the next frame's end, and returns its value.
        /// </summary>
        public T On<T>(Func<T> objFunc)
        {
            T objResult = default(T);
            Exception objError = null;
            ManualResetEvent objDone = new ManualResetEvent(false);
            m_objWork.Enqueue(() =>
            {
                try { objResult = objFunc(); } catch (Exception e) { objError = e; }
                objDone.Set();
            });
            while (!objDone.WaitOne(50))
            {
                if (Exited) throw new InvalidOperationException("the game has ended", Failure);
            }
            if (objError != null) throw new Exception("on the game thread", objError);
            return objResult;
        }

        public void On(Action objAction)
        {
            On(() => { objAction(); return 0; });
        }

        public void Frames(int n)
        {
            long nEnd = Interlocked.Read(ref m_nFrames) + n;
            while (Interlocked.Read(ref m_nFrames) < nEnd)
            {
                if (Exited) throw new InvalidOperationException("the game has ended", Failure);
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Runs frames until the condition (checked on the game's thread) holds.
        /// </summary>
        public bool Until(Func<bool> objCondition, int nMaxFrames = 600)
        {
            for (int i = 0; i < nMaxFrames; i++)
            {
                if (On(objCondition)) return true;
            }
            return false;
        }

        /// <summary>
        /// Presses and releases a controller button through the controller stand-in.
        /// </summary>
        public void Press(int nButton)
        {
            Hold(nButton, true);
            Hold(nButton, false);
        }

        public void Hold(int nButton, bool bDown)
        {
            On(() => Pad.Hold(nButton, bDown));
            Frames(4);
        }

        /// <summary>
        /// The next drawn frame, read back from the back buffer.
        /// </summary>
        public Color[] Frame()
        {
            m_bWantFrame = true;
            while (m_bWantFrame) Frames(1);
            return m_objFrame;
        }

        public static Color Pixel(Color[] objFrame, int x, int y)
        {
            return objFrame[y * 1280 + x];
        }

        public int GamePhase
        {
            get { return On(() => (int)Field(Game, "m_nGamePhase")); }
        }

        public static object Field(object objOwner, string strName)
        {
            Type objType = objOwner as Type ?? objOwner.GetType();
            return objType.GetField(strName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).GetValue(objOwner is Type ? null : objOwner);
        }

        public static void SetField(object objOwner, string strName, object objValue)
        {
            Type objType = objOwner as Type ?? objOwner.GetType();
            objType.GetField(strName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).SetValue(objOwner is Type ? null : objOwner, objValue);
        }

        /// <summary>
        /// The main menu's list, settled, with the given item chosen.
        /// </summary>
        public void ToMenu(int nSelection = 0)
        {
            On(() =>
            {
                SetField(Game, "m_nGamePhase", 0);
                NewMenu.Phase = 1;
                SetField(typeof(NewMenu), "m_nSelection", nSelection);
            });
            Assert.True(Until(() => ((int[])Field(typeof(NewMenu), "m_nObjectX"))[0] + 150 <= 320));
        }

        public void Dispose()
        {
            if (!Exited) On(() => Game.Exit());
            m_objThread.Join(10000);
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameHarness>
    {
    }

    /// <summary>
    /// Where a test stands in the run: the jobs follow one another as a player meets them, the
    /// title first, save and exit last.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class StepAttribute : Attribute
    {
        public StepAttribute(int nStep) { Step = nStep; }
        public int Step { get; private set; }
    }

    public class ByStepOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.GetCustomAttributes(typeof(StepAttribute).AssemblyQualifiedName).First().GetConstructorArguments().First());
        }
    }
}
