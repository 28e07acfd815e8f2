/*
 * Builds and draws the game's 25 scenes, numbered 0 to 24, from static tables that give each
 * scene's beams, crates and target. InitScene turns the current scene's entries into Farseer
 * bodies in Globals.world, and Draw renders the same entries with the same pixel mapping so
 * sprites and bodies line up. The beam and crate tables hold variable-length records that the
 * SeekTo methods walk to find the current scene, while the target table has fixed four-entry
 * records. Load must run before InitScene and Draw, because every body and sprite size comes from
 * a loaded texture. Setting SceneIndex resets the tutorial timer that Update advances and Draw
 * checks for scenes 0 to 3.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;

namespace Ballochet
{
   class Scene
   {
      /// <summary>
      /// Slots 0 and 1 are tall thin walls and slots 2 and 3 are wide thin floors or ceilings, with
      /// positions held in metres.
      /// </summary>
      static Body[] m_objBorderBody = new Body[4];
      static Vector2[] m_objBorderPos = new Vector2[4];
      /// <summary>
      /// Milliseconds since SceneIndex was last set, used to time the tutorial text.
      /// </summary>
      static int m_nTextTime = 0;

      public static int TextTime
      {
         set { m_nTextTime = value; }
         get { return m_nTextTime; }
      }

      /// <summary>
      /// Affects only whether Draw paints the target; the target body stays in the world either
      /// way.
      /// </summary>
      public static bool TargetDisplayed
      {
         set { m_bTargetDisplayed = value; }
         get { return m_bTargetDisplayed; }
      }

      public static int SceneIndex
      {
         // Only the beam index is re-sought here, so until InitScene runs, Draw still uses the
         // previous scene's target spec index and crate list.
         set { m_nSceneIndex = value; SeekToBeamStart(); m_nTextTime = 0;}
         get { return m_nSceneIndex; }
      }

      /// <summary>
      /// Replaces the four static border bodies; for example, slot 0 sits at 118 / 64 = 1.84375 m
      /// across and 62 / 64 = 0.96875 m down, and is 0.15625 m wide and 22.5 m tall.
      /// </summary>
      public static void CreateBorders()
      {
         m_objBorderPos[0] = new Vector2(118f / Globals.MeterInPixels, (720 - 658) / Globals.MeterInPixels);
         m_objBorderPos[1] = new Vector2(1172f / Globals.MeterInPixels, (720 - 658) / Globals.MeterInPixels);
         m_objBorderPos[2] = new Vector2(118f / Globals.MeterInPixels, (720 - 658) / Globals.MeterInPixels);
         m_objBorderPos[3] = new Vector2(118f / Globals.MeterInPixels, (720 - 62) / Globals.MeterInPixels);

         // Disposing the old bodies first keeps repeated calls from leaving extra borders in the
         // world.
         for (int i = 0; i < 4; i++)
         {
            if (m_objBorderBody[i] != null)
            {
               m_objBorderBody[i].Dispose();
            }
         }
         m_objBorderBody[0] = BodyFactory.CreateRectangle(Globals.world, 10f / Globals.MeterInPixels,
            1440f / Globals.MeterInPixels, 1f, m_objBorderPos[0]);
         m_objBorderBody[1] = BodyFactory.CreateRectangle(Globals.world, 10f / Globals.MeterInPixels,
            1440f / Globals.MeterInPixels, 1f, m_objBorderPos[1]);
         m_objBorderBody[2] = BodyFactory.CreateRectangle(Globals.world, 2560f / Globals.MeterInPixels,
            10f / Globals.MeterInPixels, 1f, m_objBorderPos[2]);
         m_objBorderBody[3] = BodyFactory.CreateRectangle(Globals.world, 2560f / Globals.MeterInPixels,
            10f / Globals.MeterInPixels, 1f, m_objBorderPos[3]);
         // Borders do not move or bounce, and they share collision category Cat2 with the beams
         // and crates.
         for (int i = 0; i < m_objBorderBody.Length; i++)
         {
            m_objBorderBody[i].IsStatic = true;
            m_objBorderBody[i].Restitution = 0.0f;
            m_objBorderBody[i].Friction = 0.5f;
            m_objBorderBody[i].CollisionCategories = Category.Cat2;
         }
      }

      /// <summary>
      /// Disposes and nulls the border and beam bodies; the target and crate bodies are left as
      /// they are.
      /// </summary>
      public static void KillMe()
      {
         for (int i = 0; i < 4; i++)
         {
            if (m_objBorderBody[i] != null)
            {
               m_objBorderBody[i].Dispose();
               m_objBorderBody[i] = null;
            }
         }
         if (m_objBodies != null)
         {
            for (int i = 0; i < m_objBodies.Length; i++)
            {
               if (m_objBodies[i] != null)
               {
                  m_objBodies[i].Dispose();
                  m_objBodies[i] = null;
               }
            }
         }
      }

      public static void InitScene()
      {
        // Scenes from 25 up have no table entries, so setup stops here and the previous bodies
        // stay in place.
        if (m_nSceneIndex >= 25) return;

         m_bTargetDisplayed = true;

         CreateBorders();

         Scene.SeekToBeamStart();

         // The count sits one entry after the scene number; for scene 1 the record starts at index
         // 2, so b = 3.
         int b = m_nBeamSpecs[m_nBeamSpecIndex + 1];
         if (m_objBodies != null)
         {
            for (int i = 0; i < m_objBodies.Length; i++)
            {
               if (m_objBodies[i] != null)
               {
                  m_objBodies[i].Dispose();
               }
            }
         }
         m_objBodies = new Body[b];
         for (int i = 0; i < b; i++)
         {
            // Item i occupies three entries after the count: texture, x, y. For scene 1 with i = 1
            // these are entries 7, 8 and 9, giving texture 3 at 400, 150.
            Int32 j = m_nBeamSpecs[m_nBeamSpecIndex + 2 + i * 3];
            int w = m_objBeams[j].Width;
            int h = m_objBeams[j].Height;
            // Table x is shifted right by 128 px and table y is measured upward from 648 px; 400,
            // 150 becomes the top-left pixel 528, 498.
            int x = 128 + m_nBeamSpecs[m_nBeamSpecIndex + 3 + i * 3];
            int y = 720 - 72 - m_nBeamSpecs[m_nBeamSpecIndex + 4 + i * 3];
            // Farseer rectangles are centred on the given position, so half the size is added
            // before dividing by 64; w / 2 uses integer division, and a 200 px beam at 528 centres
            // at 628 / 64 = 9.8125 m.
            m_objBodies[i] = BodyFactory.CreateRectangle(Globals.world, w / Globals.MeterInPixels,
               h / Globals.MeterInPixels, 1f, new Vector2((x + w / 2) / Globals.MeterInPixels,
               (y + h / 2) / Globals.MeterInPixels));
            m_objBodies[i].IsStatic = true;
            // Bounce is looked up by beam texture index, and every entry in m_fRestitution is 0.4.
            m_objBodies[i].Restitution = m_fRestitution[j];
            m_objBodies[i].Friction = 0.2f;
            m_objBodies[i].CollisionCategories = Category.Cat2;
         }

         if (m_objTargetBody != null)
         {
            m_objTargetBody.Dispose();
         }
         Scene.SeekToTargetStart();
         // Target coordinates are used as the pixel top-left directly, without the 128 and 648
         // offsets that beams and crates receive.
         m_nTargetX = m_nTargetSpecs[m_nTargetSpecIndex + 2];
         m_nTargetY = m_nTargetSpecs[m_nTargetSpecIndex + 3];
         // The texture index comes from the second entry of the record, which is 0 for every scene
         // in the table.
         int nWidth = m_objTarget[m_nTargetSpecs[m_nTargetSpecIndex + 1]].Width;
         int nHeight = m_objTarget[m_nTargetSpecs[m_nTargetSpecIndex + 1]].Height;
         m_objTargetBody = BodyFactory.CreateRectangle(Globals.world, nWidth / Globals.MeterInPixels,
            nHeight / Globals.MeterInPixels, 1f, new Vector2((m_nTargetX + nWidth / 2) / Globals.MeterInPixels,
            (m_nTargetY + nHeight / 2) / Globals.MeterInPixels));
         m_objTargetBody.IsStatic = true;
         m_objTargetBody.Restitution = 0.0f;
         m_objTargetBody.Friction = 0f;
 
         // Cat3 sets the target apart from borders, beams and crates, which all use Cat2.
         m_objTargetBody.CollisionCategories = Category.Cat3;

         if (m_objCrateBodies != null && m_objCrateBodies.Length > 0)
         {
            for (int i = 0; i < m_objCrateBodies.Length; i++)
            {
               m_objCrateBodies[i].Dispose();
            }
         }
         m_objCrateBodies = null;

         Scene.SeekToCrateStart();
         b = m_nCrateSpecs[m_nCrateSpecIndex + 1];
         m_nActiveCrates = null;
         if (b > 0)
         {
            // Keeps one triple per crate holding texture index, x and y; Draw uses the texture
            // index and reads the crate's position from its body.
            m_nActiveCrates = new int[b * 3];
            m_objCrateBodies = new Body[b];
            for (int i = 0; i < b; i++)
            {

               int j = m_nCrateSpecs[m_nCrateSpecIndex + 2 + i * 3];
               int w = m_objCrates[j].Width;
               int h = m_objCrates[j].Height;
               int x = 128 + m_nCrateSpecs[m_nCrateSpecIndex + 3 + i * 3];
               int y = 720 - 72 - m_nCrateSpecs[m_nCrateSpecIndex + 4 + i * 3];
               m_objCrateBodies[i] = BodyFactory.CreateRectangle(Globals.world, w / Globals.MeterInPixels,
                  h / Globals.MeterInPixels, 1f, new Vector2((x + w / 2) / Globals.MeterInPixels,
                  (y + h / 2) / Globals.MeterInPixels));
               // Crates are dynamic, so they can be pushed and fall, and their drawn position
               // follows the body.
               m_objCrateBodies[i].IsStatic = false;
               m_objCrateBodies[i].Restitution = 0.0f;
               m_objCrateBodies[i].Friction = 0.3f;
               m_objCrateBodies[i].CollisionCategories = Category.Cat2;

               m_nActiveCrates[i * 3 + 0] = j;
               m_nActiveCrates[i * 3 + 1] = x;
               m_nActiveCrates[i * 3 + 2] = y;
            }
         }
      }

      /// <summary>
      /// Rebuilds only the crate bodies and m_nActiveCrates for the current scene, leaving borders,
      /// beams and target untouched; the layout is the same as in InitScene.
      /// </summary>
      public static void InitCrates()
      {
         Scene.SeekToCrateStart();
         int b = m_nCrateSpecs[m_nCrateSpecIndex + 1];
         m_nActiveCrates = null;
         if (b > 0)
         {
            m_nActiveCrates = new int[b * 3];
            if (m_objCrateBodies != null)
            {
               for (int i = 0; i < m_objCrateBodies.Length; i++)
               {
                  if (m_objCrateBodies[i] != null)
                  {
                     m_objCrateBodies[i].Dispose();
                  }
               }
            }
            m_objCrateBodies = new Body[b];
            for (int i = 0; i < b; i++)
            {
               Int32 j = m_nCrateSpecs[m_nCrateSpecIndex + 2 + i * 3];
               int w = m_objCrates[j].Width;
               int h = m_objCrates[j].Height;
               int x = 128 + m_nCrateSpecs[m_nCrateSpecIndex + 3 + i * 3];
               int y = 720 - 72 - m_nCrateSpecs[m_nCrateSpecIndex + 4 + i * 3];
               m_objCrateBodies[i] = BodyFactory.CreateRectangle(Globals.world, w / Globals.MeterInPixels,
                  h / Globals.MeterInPixels, 1f, new Vector2((x + w / 2) / Globals.MeterInPixels,
                  (y + h / 2) / Globals.MeterInPixels));
               m_objCrateBodies[i].IsStatic = false;
               m_objCrateBodies[i].Restitution = 0.0f;
               m_objCrateBodies[i].Friction = 0.3f;
               m_objCrateBodies[i].CollisionCategories = Category.Cat2;

               m_nActiveCrates[i * 3 + 0] = j;
               m_nActiveCrates[i * 3 + 1] = x;
               m_nActiveCrates[i * 3 + 2] = y;
            }
         }
      }

      public static void Update(GameTime gameTime)
      {
         // Milliseconds is the 0 to 999 component of the frame time, which matches the whole
         // elapsed time for frames shorter than a second.
         m_nTextTime += gameTime.ElapsedGameTime.Milliseconds;
      }
      static Texture2D[] m_objBeams = null;
      /// <summary>
      /// Spec tables refer to beams by their position in this list, and Load builds m_objBeams in
      /// the same order.
      /// </summary>
      static string[] m_strBeamNames = { "Plastic1", "Plastic2", "Plastic3", "Steel1",
         "Steel2", "Steel3", "Wood1", "Wood2", "Wood3", "Plastic1v", "Plastic2v", "Plastic3v",
         "Steel1v", "Steel2v", "Steel3v", "Wood1v", "Wood2v", "Wood3v"};
         // scene, # of beams, then beam, x, y for each beam
         static int[] m_nBeamSpecs = {
           0, 0,
           1, 3,
            0, 150, 150,
            3, 400, 150,
            6, 650, 150,
           2, 2,
            12, 500, 200,
            0, 400, 225,
           3, 4,
            12, 500, 576,
            12, 500, 200,
            4, 600, 500,
            6, 300, 450,
           4, 3,
            15, 175, 200,
            2, 200, 200,
            13, 800, 576,
           5, 5,
            12, 500, 576,
            12, 500, 200,
            12, 550, 576,
            12, 550, 200,
            13, 750, 450,
           6, 6,
            15, 700, 576,
            15, 700, 200,
            15, 750, 576,
            15, 750, 200,
            4, 200, 525,
            4, 200, 75,
           7, 4,
            3, 500, 300,
            3, 500, 400,
            9, 700, 576,
            10, 700, 300,
           8, 0,
           9, 2,
            5, 624, 425,
            5, 624, 200,
           10, 4,
            9, 400, 200,
            1, 400, 225,
            9, 675, 200,
            0, 824, 225,
           11, 3,
            7, 524, 400,
            6, 824, 200,
            15, 824, 400,
           12, 1,
            5, 624, 220,
           13, 6,
            15, 250, 200,
            6, 525, 100,
            15, 800, 200,
            15, 200, 576,
            8, 225, 376,
            8, 625, 376,
           14, 3,
            9, 624, 450,
            9, 824, 576,
            2, 624, 250,
           15, 3,
            14, 500, 400,
            7, 500, 425,
            6, 824, 200,
           16, 5,
            0, 400, 100,
            0, 400, 200,
            0, 400, 300,
            0, 400, 400,
            0, 400, 500,
           17, 4,
            14, 800, 400,
            3, 700, 425,
            3, 500, 325,
            3, 300, 200,
           18, 4,
            8, 624, 50,
            6, 824, 400,
            15, 624, 250,
            15, 824, 400,
           19, 3,
            5, 624, 400,
            17, 600, 400,
            17, 500, 400,
           20, 3,
            17, 700, 400,
            17, 800, 400,
            6, 500, 400,
           21, 2,
            15, 824, 576,
            6, 824, 300,
           22, 3,
            2, 474, 425,
            11, 550, 400,
            0, 575, 200,
           23, 5,
            12, 700, 576,
            12, 700, 200,
            5, 300, 200,
            5, 300, 500,
            12, 300, 400,
           24, 2,
            12, 400, 576,
            14, 500, 400
         };

      // scene, # of crates, then crate, x, y for each crate
      static int[] m_nCrateSpecs =
      {
         0, 0,
         1, 0,
         2, 3,
            0, 475, 285,
            1, 475, 350,
            2, 475, 535,
         3, 2,
            1, 200, 300,
            2, 700, 450,
         4, 0,
         5, 0,
         6, 2,
            0, 712, 250,
            1, 712, 300,
         7, 0,
         8, 9,
            0, 400, 100,
            1, 400, 160,
            2, 400, 220,
            0, 400, 280,
            1, 400, 340,
            2, 400, 400,
            0, 400, 460,
            1, 400, 520,
            2, 400, 580,
         9, 10,
            0, 400, 100,
            1, 400, 160,
            2, 400, 220,
            0, 400, 280,
            1, 400, 340,
            2, 400, 400,
            0, 400, 460,
            1, 624, 260,
            0, 624, 320,
            1, 624, 380,
         10, 11,
            0, 400, 285,
            1, 470, 285,
            2, 540, 285,
            0, 610, 285,
            1, 435, 345,
            2, 505, 345,
            0, 575, 345,
            1, 470, 405,
            2, 540, 405,
            0, 505, 465,
            0, 505, 525,
         11, 2,
            1, 524, 460,
            2, 524, 520,
         12, 11,
            0, 400, 100,
            1, 400, 160,
            2, 400, 220,
            0, 400, 280,
            1, 400, 340,
            2, 400, 400,
            0, 400, 460,
            1, 624, 260,
            1, 624, 60,
            2, 624, 120,
            1, 624, 180,
         13, 0,
         14, 2,
            0, 604, 510,
            1, 604, 570,
         15, 0,
         16, 6,
            0, 500, 50,
            0, 500, 150,
            1, 500, 250,
            1, 500, 350,
            2, 500, 450,
            2, 500, 550,
         17, 0,
         18, 0,
         19, 0,
         20, 5,
            1, 200, 500,
            2, 275, 350,
            0, 400, 400,
            1, 400, 570,
            0, 260, 200,
         21, 10,
            1, 300, 200,
            0, 275, 450,
            0, 400, 400,
            1, 410, 570,
            0, 390, 460,
            1, 400, 200,
            0, 150, 450,
            0, 550, 120,
            1, 410, 420,
            0, 190, 100,
         22, 0,
         23, 1,
            1, 500, 460,
         24, 8,
            0, 650, 60,
            1, 650, 125,
            1, 650, 190,
            0, 650, 255,
            2, 800, 60,
            0, 800, 125,
            1, 800, 190,
            2, 800, 255
      };

      /// <summary>
      /// Load fills all four slots from Crate1 to Crate4, while the crate table uses indexes 0 to
      /// 2.
      /// </summary>
      static Texture2D[] m_objCrates = new Texture2D[4];
      static string[] m_strCrateNames = { "Crate1", "Crate2", "Crate3", "Crate1v"};

      /// <summary>
      /// Starting values only; InitScene overwrites both from the target table.
      /// </summary>
      static int m_nTargetX = 1109;
      static int m_nTargetY = 524;
      // scene, target index, target x, target y
      static int[] m_nTargetSpecs =
      {
         0, 0, 1109, 424,
         1, 0, 1109, 374,
         2, 0, 1109, 524,
         3, 0, 1109, 524,
         4, 0, 1109, 524,
         5, 0, 1109, 524,
         6, 0, 1109, 324,
         7, 0, 1109, 524,
         8, 0, 1109, 524,
         9, 0, 1109, 324,
         10, 0, 1109, 524,
         11, 0, 1109, 324,
         12, 0, 1109, 524,
         13, 0, 1109, 424,
         14, 0, 1109, 174,
         15, 0, 1109, 524,
         16, 0, 1109, 424,
         17, 0, 1109, 524,
         18, 0, 1109, 374,
         19, 0, 684, 524,
         20, 0, 884, 524,
         21, 0, 1109, 174,
         22, 0, 709, 524,
         23, 0, 709, 524,
         24, 0, 1109, 374
      };
      static Texture2D[] m_objTarget = new Texture2D[4];

      static Texture2D[] m_objBackgrounds = new Texture2D[7];

      static Boolean m_bTargetDisplayed = true;

      /// <summary>
      /// Null when the scene has no crates, which makes Draw skip crates entirely.
      /// </summary>
      static int[] m_nActiveCrates = null;

      /// <summary>
      /// Offsets of the current scene's record in each spec table, set by the SeekTo methods.
      /// </summary>
      static int m_nBeamSpecIndex = 0;
      static int m_nCrateSpecIndex = 0;
      static Body[] m_objBodies;
      static Body[] m_objCrateBodies;
      static Body m_objTargetBody;
      static int m_nTargetSpecIndex;
      static int m_nSceneIndex = 0;

      /// <summary>
      /// Background texture index for each scene; for example, scene 9 maps to 1, which is
      /// background2.
      /// </summary>
      static int[] m_nBackgroundIndex = {0, 1, 2, 3, 4, 5, 6, 0, 2, 1, 3, 6, 5, 4, 5, 4, 3, 2, 1,
         0, 6, 5, 3, 4, 2, 6, 1, 7};
      /// <summary>
      /// Indexed by beam texture index, one entry for each of the 18 names in m_strBeamNames.
      /// </summary>
      static float[] m_fRestitution = { 
         0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f,
         0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f,
         0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f
      };
      static float[] m_fFriction = { 
         0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 
         1.0f, 1.0f, 1.0f, 5.0f, 5.0f, 5.0f,
         0.2f, 0.2f, 0.2f, 1.0f, 1.0f, 1.0f
      };

      /// <summary>
      /// Texture paths are built from folder names plus either a name list or a one-based number,
      /// as in Backgrounds\background1 to background7.
      /// </summary>
      public static void Load(ContentManager contentManager)
      {
         m_objBeams = new Texture2D[m_strBeamNames.Length];
         for (int i = 0; i < m_strBeamNames.Length; i++)
         {
            m_objBeams[i] = contentManager.Load<Texture2D>("Beams\\" + m_strBeamNames[i]);
         }

         for (int i = 0; i < m_objBackgrounds.Length; i++)
         {
            m_objBackgrounds[i] = contentManager.Load<Texture2D>("Backgrounds\\background" + (i + 1));
         }
         for (int i = 0; i < m_objTarget.Length; i++)
         {
            m_objTarget[i] = contentManager.Load<Texture2D>("Targets\\Target" + (i + 1));
         }
         for (int i = 0; i < m_objCrates.Length; i++)
         {
            m_objCrates[i] = contentManager.Load<Texture2D>("Crates\\Crate" + (i + 1));
         }
      }

      /// <summary>
      /// Records are a fixed four entries long, so scene 3 starts at index 12.
      /// </summary>
      public static void SeekToTargetStart()
      {
         if (m_nSceneIndex >= 25) return;

         m_nTargetSpecIndex = 0;
         while (m_nTargetSpecIndex < m_nTargetSpecs.Length &&
            m_nTargetSpecs[m_nTargetSpecIndex] != m_nSceneIndex)
         {
            m_nTargetSpecIndex += 4; // fixed # of entries
         }
      }

      public static void SeekToBeamStart()
      {
         if (m_nSceneIndex >= 25) return;

         m_nBeamSpecIndex = 0;
         // Each record is 2 + 3 × count entries long; seeking scene 2 moves from 0 to 2 past the
         // empty scene 0, then to 13 past scene 1's three beams.
         while (m_nBeamSpecIndex < m_nBeamSpecs.Length &&
            m_nBeamSpecs[m_nBeamSpecIndex] != m_nSceneIndex)
         {
            int n = m_nBeamSpecs[m_nBeamSpecIndex + 1]; // # of beams
            m_nBeamSpecIndex += n * 3 + 2; // variable # of entries
         }
      }

      /// <summary>
      /// Uses the same walk as the beam table; scene 2 is found at index 4 because scenes 0 and 1
      /// both have zero crates.
      /// </summary>
      public static void SeekToCrateStart()
      {
         if (m_nSceneIndex >= 25) return;

         m_nCrateSpecIndex = 0;
         while (m_nCrateSpecIndex < m_nCrateSpecs.Length &&
            m_nCrateSpecs[m_nCrateSpecIndex] != m_nSceneIndex)
         {
            int n = m_nCrateSpecs[m_nCrateSpecIndex + 1]; // # of crates
            m_nCrateSpecIndex += n * 3 + 2; // variable # of entries
         }
      }

      /// <summary>
      /// Paints the background, the beams, the target when displayed, the crates and then any
      /// tutorial text, all from the indexes set by SeekTo and InitScene.
      /// </summary>
      public static void Draw(SpriteBatch spriteBatch)
      {

         spriteBatch.Draw(m_objBackgrounds[m_nBackgroundIndex[m_nSceneIndex]], 
            new Rectangle(0, 0, m_objBackgrounds[m_nBackgroundIndex[m_nSceneIndex]].Width,
            m_objBackgrounds[m_nBackgroundIndex[m_nSceneIndex]].Height),
            Color.White);

         int b = m_nBeamSpecs[m_nBeamSpecIndex + 1];
         for (int i = 0; i < b; i++)
         {
            Int32 j = m_nBeamSpecs[m_nBeamSpecIndex + 2 + i * 3];
            int w = m_objBeams[j].Width;
            int h = m_objBeams[j].Height;
            int x = 128 + m_nBeamSpecs[m_nBeamSpecIndex + 3 + i * 3];
            // This uses the same mapping as InitScene, so each beam sprite covers its body
            // exactly.
            int y = 720 - 72 - m_nBeamSpecs[m_nBeamSpecIndex + 4 + i * 3];

            spriteBatch.Draw(m_objBeams[j], new Rectangle(x, y, w, h), Color.White);
         }

         int nWidth = m_objTarget[m_nTargetSpecs[m_nTargetSpecIndex + 1]].Width;
         int nHeight = m_objTarget[m_nTargetSpecs[m_nTargetSpecIndex + 1]].Height;

         if (m_bTargetDisplayed)
         {
            spriteBatch.Draw(m_objTarget[m_nTargetSpecs[m_nTargetSpecIndex + 1]],
               new Rectangle(m_nTargetX, m_nTargetY,
               nWidth, nHeight), Color.White);
         }

         if (m_nActiveCrates != null)
         {
            for (int i = 0; i < m_nActiveCrates.Length / 3; i++)
            {
               int j = m_nActiveCrates[i * 3 + 0];
               // Body position in metres times 64 gives pixels, and the origin at the texture
               // centre puts the sprite's centre on the body's centre; rotation is drawn as 0.
               Vector2 objPosition = m_objCrateBodies[i].Position * Globals.MeterInPixels;
               Vector2 objOrigin = new Vector2(m_objCrates[j].Width / 2f, 
                  m_objCrates[j].Height / 2f);
               spriteBatch.Draw(m_objCrates[j], objPosition, null,
                 Color.White, 0,
                 objOrigin, 1.0f, SpriteEffects.None, 0);
            }
         }

         // Tutorial text appears only in scenes 0 to 3 and only for the first 5000 ms after
         // SceneIndex was set.
         if (m_nSceneIndex == 0 && m_nTextTime < 5000)
         {
            BitmapFont.DrawCenteredString(spriteBatch, 620, 100, "Use the thumb");
            BitmapFont.DrawCenteredString(spriteBatch, 620, 150, "stick to aim the cannon.");
            BitmapFont.DrawCenteredString(spriteBatch, 620, 200, "Watch the Force Meter");
            BitmapFont.DrawCenteredString(spriteBatch, 620, 250, "and press A to fire.");
            BitmapFont.DrawCenteredString(spriteBatch, 620, 300, "Press B to kill current ball.",Color.Salmon);
         }
         else if (m_nSceneIndex == 1 && m_nTextTime < 5000)
         {
            BitmapFont.DrawCenteredString(spriteBatch, 620, 100, "Use platforms to help you");
            BitmapFont.DrawCenteredString(spriteBatch, 620, 150, "reach the target. Remember,");
            BitmapFont.DrawCenteredString(spriteBatch, 620, 200, "you only have 5 balls.");
            BitmapFont.DrawCenteredString(spriteBatch, 620, 250, "Press B to kill current ball.",Color.Salmon);
         }
         else if (m_nSceneIndex == 2 && m_nTextTime < 5000)
         {
            BitmapFont.DrawCenteredString(spriteBatch, 620, 100, "Sometimes, crates will");
            BitmapFont.DrawCenteredString(spriteBatch, 620, 150, "block your way. Take them");
            BitmapFont.DrawCenteredString(spriteBatch, 620, 200, "out or find a way around");
         }

         else if (m_nSceneIndex == 3 && m_nTextTime < 5000)
         {
            BitmapFont.DrawCenteredString(spriteBatch, 620, 100, "Can you beat all");
            BitmapFont.DrawCenteredString(spriteBatch, 620, 150, "25 levels?");
         }
      }
   }
}
