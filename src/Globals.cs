/*
 * Holds the game's shared static state and saves and loads options and scores through an
 * EasyStorage save device. The state covers screen size, the pixel-to-metre scale, option flags,
 * progress and an eight-entry high-score table. ReadSavedFile and WriteSavedFile use the same
 * fixed line order, so a change to one must be matched in the other. InsertHighScore places a
 * score above the first lower entry and writes the save afterwards. DoIt is a polling loop that
 * performs a read or a write when WhichThread is 1 or 2; the Threaded methods do the work at once
 * and then set that request.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using FarseerPhysics.Dynamics;
using ProjectMercury;
using ProjectMercury.Renderers;
using EasyStorage;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;

namespace Ballochet
{
   class Globals
   {
      /// <summary>
      /// Set to true at the end of every WriteSavedFile call.
      /// </summary>
      public static Boolean DataWritten = false;

      public static int Score = 0;

      /// <summary>
      /// Pixels per physics metre: pixel sizes and positions are divided by this before going to
      /// Farseer, and body positions are multiplied by it for drawing, so 128 px becomes 2 m.
      /// </summary>
      public static float MeterInPixels = 64f;
      public static int ScreenWidth = 1280;
      public static int ScreenHeight = 720;
      /// <summary>
      /// Both names are used for reading and writing, so changing either means ReadSavedFile no
      /// longer finds earlier saves and falls back to defaults.
      /// </summary>
      public static string fileName_options = "BallochetOptionsA";
      public static string containerName = "BallochetGameA";
      public static bool MusicOn = true;
      public static bool SoundEffectsOn = true;

      // Make PlayerIndex a variable
      public static PlayerIndex PlayerInd = PlayerIndex.One;
      public static String PlayerName = null;
      private static Thread m_th = null;

      /// <summary>
      /// Parallel tables where entry i of names and values belong together; scores are kept as
      /// decimal strings and turned into numbers with Convert.ToInt32 when compared.
      /// </summary>
      public static String[] HighScoreNames = new String[8];
      public static String[] HighScoreValues = new String[8];

      public static ProjectMercury.Renderers.Renderer Renderer;
      public static ProjectMercury.ParticleEffect Effect;

       public static int Difficulty = 1;
       public static bool Sound = true;
       public static bool SoundEffects = true;
       public static World world;

       public static int HighestLevel = 0;

       public static void KickOffThread()
       {
       }

      /// <summary>
      /// Returns true as soon as nScore is strictly greater than some entry, so a tie does not
      /// qualify; with a table of 500, 300 and then zeros, a score of 0 fails and 1 qualifies.
      /// </summary>
      public static bool DoIQualifyForHighScore(int nScore)
      {
         for (int i = 0; i < HighScoreValues.Length; i++)
         {
            int nTableScore = System.Convert.ToInt32(HighScoreValues[i]);
            if (nScore > nTableScore)
            {
               return (true);
            }
         }
         return (false);
      }

      /// <summary>
      /// Finds the first entry lower than nScore and inserts there; for example, with values 500,
      /// 300, 100, 0, inserting 200 lands at slot 2 and pushes 100 down to slot 3.
      /// </summary>
      public static void InsertHighScore(String strName, int nScore)
      {
         for (int i = 0; i < HighScoreValues.Length; i++)
         {
            int nTableScore = System.Convert.ToInt32(HighScoreValues[i]);
            if (nScore > nTableScore)
            {
               // Copying from the bottom up moves each entry before it is overwritten, and the old
               // last entry drops off the table.
               for (int j = HighScoreValues.Length - 1; j > i; j--)
               {
                  HighScoreValues[j] = HighScoreValues[j - 1];
                  HighScoreNames[j] = HighScoreNames[j - 1];
               }
               HighScoreNames[i] = strName;
               HighScoreValues[i] = String.Format("{0}",nScore);
               break;
            }
         }
         // The save is written even when no slot was lower and nothing was inserted.
         Globals.WriteSavedFile();
      }

      /// <summary>
      /// Sleeps 500 ms between polls and never returns, so it blocks whatever thread calls it; each
      /// poll clears the request back to 0.
      /// </summary>
      public static void DoIt()
      {
         while (true)
         {
            Thread.Sleep(500);
            switch (WhichThread)
            {
               case 1:
                  ReadSavedFile();
                  break;
               case 2:
                  WriteSavedFile();
                  break;
               default:
                  break;
            }
            WhichThread = 0;
         }
      }

      /// <summary>
      /// Request code for DoIt: 1 reads the save, 2 writes it, and any other value does nothing.
      /// </summary>
      public static int WhichThread = 0;
      public static void ThreadedReadSavedFile()
      {
         Globals.ReadSavedFile();
         WhichThread = 1;
      }

      public static void ReadSavedFile()
      {
         // Defaults are filled in first, so when no save file exists the table holds zero scores
         // and blank names.
         for (int i = 0; i < HighScoreValues.Length; i++)
         {
            HighScoreValues[i] = "0";
         }
         for (int i = 0; i < HighScoreNames.Length; i++)
         {
            HighScoreNames[i] = string.Empty;
         }
         // SaveDevice has to be assigned before this runs.
         if (!Globals.SaveDevice.FileExists(containerName, fileName_options)) return;
         Globals.SaveDevice.Load(containerName, fileName_options, delegate(Stream stream)
         {
            using (StreamReader sr = new StreamReader(stream))
            {
               // The line order must match WriteSavedFile: difficulty, music flag, sound-effects
               // flag, highest level, then eight names and eight scores.
               Globals.Difficulty = int.Parse(sr.ReadLine());
               Globals.MusicOn = bool.Parse(sr.ReadLine());
               if (!Globals.MusicOn) Music.Stop();
               Globals.SoundEffectsOn = bool.Parse(sr.ReadLine());
               Globals.HighestLevel = int.Parse(sr.ReadLine());
               for (int i = 0; i < HighScoreNames.Length; i++)
               {
                  try
                  {
                     HighScoreNames[i] = sr.ReadLine();
                  }
                  catch
                  {
                     HighScoreNames[i] = string.Empty;
                  }
               }
               for (int i = 0; i < HighScoreValues.Length; i++)
               {
                  try
                  {
                     HighScoreValues[i] = sr.ReadLine();
                  }
                  catch
                  {
                     HighScoreValues[i] = "0";
                  }
               }
            }
         } );
      }

      public static IAsyncSaveDevice SaveDevice;
      public static SignedInGamer gamer = null;
      public static GamerProfile profile = null;

      public static void ThreadedWriteSavedFile()
      {
         Globals.WriteSavedFile();
         WhichThread = 2;
      }
      /// <summary>
      /// Nothing is saved when the device is not ready; the flags are written as True or False,
      /// which bool.Parse reads back.
      /// </summary>
      public static void WriteSavedFile()
      {
         // Make sure the device is ready.
         if (SaveDevice.IsReady)
         {
            // Save!
            SaveDevice.SaveAsync(containerName, fileName_options, delegate(Stream stream)
            {
               using (StreamWriter sw = new StreamWriter(stream))
               {
                  sw.WriteLine(Globals.Difficulty);
                  sw.WriteLine(Globals.MusicOn);
                  sw.WriteLine(Globals.SoundEffectsOn);
                  sw.WriteLine(Globals.HighestLevel);
                  for (int i = 0; i < HighScoreNames.Length; i++)
                  {
                     sw.WriteLine(HighScoreNames[i]);
                  }
                  for (int i = 0; i < HighScoreValues.Length; i++)
                  {
                     sw.WriteLine(HighScoreValues[i]);
                  }
               }
            } );
          }
         DataWritten = true;
      }

      private static FileAction m;
      private static FileAction l;
   }
}
