// Stand-in for Xbox Live's GamerServices (Microsoft.Xna.Framework.GamerServices), which MonoGame
// does not have. Sign-in and billing are not rebuilt: nobody is signed in, the game stays in trial
// (unpaid), and the Guide's message box and name prompt use the console.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { None, Error, Warning, Alert }

    /// <summary>
    /// The component that the Guide needs; it has nothing to update here.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public class GamerProfile
    {
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public class Gamer
    {
        static SignedInGamerCollection m_objSignedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return m_objSignedInGamers; } }

        public string Gamertag { get { return string.Empty; } }
    }

    public class SignedInGamer : Gamer
    {
        GamerPrivileges m_objPrivileges = new GamerPrivileges();

        public GamerPrivileges Privileges { get { return m_objPrivileges; } }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    /// <summary>
    /// Nobody signs in here, so every player's slot is empty.
    /// </summary>
    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }

    /// <summary>
    /// The result of a Guide call; it completes once its answer is known.
    /// </summary>
    class GuideResult : IAsyncResult
    {
        ManualResetEvent m_objDone = new ManualResetEvent(false);
        volatile bool m_bCompleted;

        public object AsyncState { get; set; }
        public WaitHandle AsyncWaitHandle { get { return m_objDone; } }
        public bool CompletedSynchronously { get; set; }
        public bool IsCompleted { get { return m_bCompleted; } }
        public object Answer { get; private set; }

        public void Complete(object objAnswer, AsyncCallback callback)
        {
            Answer = objAnswer;
            m_bCompleted = true;
            m_objDone.Set();
            if (callback != null) callback(this);
        }
    }

    public static class Guide
    {
        static volatile bool m_bVisible;

        /// <summary>
        /// Billing stand-in: always unpaid. Only a test may change it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// True while the name prompt waits for its line.
        /// </summary>
        public static bool IsVisible { get { return m_bVisible; } }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace: there is no marketplace here; the game stays in trial.");
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("[" + title + "] " + text);
            GuideResult objResult = new GuideResult { AsyncState = state, CompletedSynchronously = true };
            objResult.Complete((int?)focusButton, callback);
            return objResult;
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            result.AsyncWaitHandle.WaitOne();
            return (int?)((GuideResult)result).Answer;
        }

        /// <summary>
        /// Prints the title as a prompt and reads one line of standard input on a background
        /// thread; a closed input completes with null, as a cancelled prompt.
        /// </summary>
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            GuideResult objResult = new GuideResult { AsyncState = state };
            m_bVisible = true;
            Console.Write(title + ": ");
            Thread objReader = new Thread(() =>
            {
                string strLine = null;
                try
                {
                    strLine = Console.In.ReadLine();
                }
                catch (Exception)
                {
                }
                objResult.Complete(strLine, callback);
                m_bVisible = false;
            });
            objReader.IsBackground = true;
            objReader.Start();
            return objResult;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            result.AsyncWaitHandle.WaitOne();
            return (string)((GuideResult)result).Answer;
        }
    }
}
