/*
 * Plays background songs through MediaPlayer after a start delay. Load fills the first four slots
 * of a 16-entry song table. Play stops the current song and queues an index. Update, called every
 * frame, starts the queued song on repeat once 500 ms of game time have built up. If music is
 * switched off in Globals, the queued song is dropped without playing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Ballochet
{
    class Music
    {
        static int m_nSongIndex = -1;
        static int m_nMaxSongIndex = -1;
        static Song[] m_objSongList = new Song[16];
        static string[] m_strSongAssetName = {"SplashSong", "MainMenuSong","Windswept", "Faster"};
        static int m_nSongPending = -1;
        static int m_nSongTime = 0;
        static int m_nPendingSongWait = 500;

        public static void Load(ContentManager objContentManager)
        {

            for (int nLoop = 0; nLoop < m_strSongAssetName.Length; nLoop++)
            {
                m_objSongList[nLoop] = objContentManager.Load<Song>("Songs\\" + m_strSongAssetName[nLoop]);
            }
            
        }
 
        public static void Stop()
        {
            MediaPlayer.Stop();
        }
        /// <summary>
        /// Resetting the timer makes the new song start a full delay later. For example, at 16 ms
        /// per frame it begins on the 32nd Update.
        /// </summary>
        public static void Play(int nSongIndex)
        {
            MediaPlayer.Stop();
            m_nSongIndex = nSongIndex;
            m_nSongPending = nSongIndex;
            m_nSongTime = 0;
        }

        public static void Update(GameTime objGameTime)
        {
            m_nSongTime += objGameTime.ElapsedGameTime.Milliseconds;
            if (m_nSongTime >= m_nPendingSongWait)
   
            {
                if (m_nSongPending >= 0)
                {
                    if (Globals.MusicOn)
                    {
                        MediaPlayer.Play(m_objSongList[m_nSongPending]);
                        MediaPlayer.IsRepeating = true;
                    }
                    m_nSongPending = -1;
                }
                m_nSongTime = 0;
            }
        }
    }
}
