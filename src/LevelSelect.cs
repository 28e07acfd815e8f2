/*
 * Shows a 5 by 5 grid of level thumbnails and lets the player pick an unlocked level. All state is
 * static, so the selection and button latches carry over between visits. Load must run first: it
 * fills three texture arrays and the font, and Draw sizes every cell from the first thumbnail.
 * Each frame Update moves the selection with one step per stick push, keeping it below
 * Globals.HighestLevel. It returns the chosen level number on A release, 100 on B release, or 0
 * after scrolling the background shared with NewMenu. Draw paints that background and then every
 * cell as selected, normal or grayed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Ballochet
{
    internal class LevelSelect
    {
         //********************************************************
         //********************************************************

         private static Texture2D[] m_objNormal = new Texture2D[25];
         /// <summary>
         /// Grayed thumbnails, used for cells that are locked or past the trial limit.
         /// </summary>
         private static Texture2D[] m_objGray = new Texture2D[25];
         /// <summary>
         /// Highlighted thumbnails, used only for the cell at m_nSelection.
         /// </summary>
         private static Texture2D[] m_objSelected = new Texture2D[25];
         /// <summary>
         /// -1 means not set yet; the first Update puts it on the highest unlocked level, which is
         /// index HighestLevel - 1.
         /// </summary>
         private static int m_nSelection = -1;
         /// <summary>
         /// Latch that allows one move per push: it is set while any direction is held and cleared
         /// only on a frame with none held.
         /// </summary>
         private static bool m_bStickMoved = false;
         /// <summary>
         /// Release latches for A and B, so a press counts only when the button comes back up.
         /// </summary>
         private static bool m_bAButtonDown = false;
         private static bool m_bBButtonDown = false;
         /// <summary>
         /// Font for the level number drawn over the selected cell.
         /// </summary>
         private static SpriteFont myFont;

         //********************************************************
         //********************************************************

         public static void Load(ContentManager objContentManager)
         {
             // Index n loads assets Thumbs\ThumbN+1 plus the g and s variants; for example, index
             // 0 loads Thumb1, Thumb1g and Thumb1s.
             for (int nIndex = 0; nIndex < 25; ++nIndex)
             {
                 m_objNormal[nIndex] = objContentManager.Load<Texture2D>("Thumbs\\Thumb" + (nIndex + 1));
                 m_objGray[nIndex] = objContentManager.Load<Texture2D>("Thumbs\\Thumb" + (nIndex + 1) + "g");
                 m_objSelected[nIndex] = objContentManager.Load<Texture2D>("Thumbs\\Thumb" + (nIndex + 1) + "s");
             }
             myFont = objContentManager.Load<SpriteFont>("SpriteFont2");
         }

         //********************************************************
         //********************************************************

         public static int Update(GameTime objGameTime)
         {
             GamePadState objCurrentGamePadState = GamePad.GetState(Globals.PlayerInd);

             // If HighestLevel is 0, the selection stays at -1 every frame, so moves and A are
             // skipped while B still works.
             if (m_nSelection == -1)
             {
                 m_nSelection = Globals.HighestLevel - 1;
             }

             if (m_nSelection >= 0)
             {
                 if (GamePadUpAndDown.IsItDown())
                 {
                     if (m_bStickMoved == false)
                     {
                         // Down moves one row if the target is unlocked or if it wraps past 24 to
                         // the top row. For example, selection 22 becomes 27 and wraps to 2; with
                         // HighestLevel 8, selection 4 would reach 9, which is locked, so it
                         // stays.
                         if (m_nSelection + 5 >= 25 || m_nSelection + 5 < Globals.HighestLevel)
                         {
                             m_nSelection += 5;
                             if (m_nSelection >= 25)
                                 m_nSelection -= 25;
                         }
                     }
                     m_bStickMoved = true;
                 }
                 else if (GamePadUpAndDown.IsItUp())
                 {
                     if (m_bStickMoved == false)
                     {
                         // Up moves one row back; from the top row it wraps to the bottom only if
                         // that cell is unlocked. Otherwise adding 5 restores the start. With
                         // HighestLevel 12, selection 2 goes to -3, then 22 is locked, so it
                         // returns to 2.
                         if (m_nSelection - 5 < Globals.HighestLevel)
                         {
                             m_nSelection -= 5;
                             if (m_nSelection < 0)
                             {
                                 if (m_nSelection + 25 < Globals.HighestLevel)
                                     m_nSelection += 25;
                                 else
                                     m_nSelection += 5;
                             }
                         }
                     }
                     m_bStickMoved = true;
                 }
                 else if (GamePadUpAndDown.IsItRight())
                 {
                     if (m_bStickMoved == false)
                     {
                         // Right wraps within the row, from column 4 to column 0, and moves only
                         // if the target is unlocked. With HighestLevel 7, selection 6 would go to
                         // 7, which is locked, so it stays.
                         int nRow = m_nSelection / 5;
                         int nCol = m_nSelection % 5;

                         nCol++;

                         if (nCol > 4)
                             nCol = 0;

                         if (nRow * 5 + nCol < Globals.HighestLevel)
                             m_nSelection = nRow * 5 + nCol;
                     }

                     m_bStickMoved = true;
                 }
                 else if (GamePadUpAndDown.IsItLeft())
                 {
                     if (m_bStickMoved == false)
                     {
                         // Left wraps from column 0 to column 4 of the same row under the same
                         // unlocked rule. With HighestLevel 7, selection 5 would go to 9, so it
                         // stays.
                         int nRow = m_nSelection / 5;
                         int nCol = m_nSelection % 5;

                         nCol--;

                         if (nCol < 0)
                             nCol = 4;

                         if (nRow * 5 + nCol < Globals.HighestLevel)
                             m_nSelection = nRow * 5 + nCol;
                     }

                     m_bStickMoved = true;
                 }
                 else
                 {
                     // Letting go of all directions re-arms the latch for the next push.
                     m_bStickMoved = false;
                 }

                 GamePadButtons objGamePadButtons = objCurrentGamePadState.Buttons;
                 if (objGamePadButtons.A == ButtonState.Pressed)
                 {
                     m_bAButtonDown = true;
                 }
                 else
                 {
                     if (m_bAButtonDown)
                     {
                         m_bAButtonDown = false;
                         
                         // The selection is zero-based, so the caller gets a level number from 1
                         // to 25.
                         return m_nSelection + 1;
                     }
                 }
             }

             // B is checked even without a valid selection, and 100 is outside the 1 to 25 level
             // range, so the caller can tell going back apart from a level choice.
             if (objCurrentGamePadState.Buttons.B == ButtonState.Pressed)
             {
                 m_bBButtonDown = true;
             }
             else
             {
                 if (m_bBButtonDown)
                 {
                     m_bBButtonDown = false;

                     return 100;
                 }
             }                 

             // Update the background as necessary
             NewMenu.m_nMoveTime += objGameTime.ElapsedGameTime.Milliseconds;

             // One background step runs per m_nMoveDelta ms of banked time, catching up after long
             // frames. For example, with a delta of 20 and 45 banked, there are two steps and 5
             // remains.
             while (NewMenu.m_nMoveTime >= NewMenu.m_nMoveDelta)
             {
                 NewMenu.m_nMoveTime -= NewMenu.m_nMoveDelta;

                 NewMenu.m_nX += NewMenu.m_nXDir;
                 // The background bounces. If a step puts its right edge inside the screen or its
                 // left edge at or past 0, the direction flips and the step is undone; for
                 // example, X of -1 with direction 1 reaches 0, flips to -1 and returns to -1.
                 if (NewMenu.m_nX + NewMenu.m_nWidth < Globals.ScreenWidth || NewMenu.m_nX >= 0)
                 {
                     NewMenu.m_nXDir = -NewMenu.m_nXDir;
                     NewMenu.m_nX += NewMenu.m_nXDir;
                 }

                 NewMenu.m_nY += NewMenu.m_nYDir;
                 // The vertical bounce uses the same rule against the screen height.
                 if (NewMenu.m_nY + NewMenu.m_nHeight < Globals.ScreenHeight || NewMenu.m_nY >= 0)
                 {
                     NewMenu.m_nYDir = -NewMenu.m_nYDir;
                     NewMenu.m_nY += NewMenu.m_nYDir;
                 }
             }

             return 0;
         }

         //********************************************************
         //********************************************************

         public static void Draw(SpriteBatch objSpriteBatch)
         {
             // Draw the background
             objSpriteBatch.Draw(NewMenu.m_objMenuBackground, new Rectangle(NewMenu.m_nX, NewMenu.m_nY, NewMenu.m_nWidth, NewMenu.m_nHeight), Color.White);

             // This method never calls Begin or End, so the caller must have the batch open. The
             // grid is centered on the screen center.
             int nStartX = Globals.ScreenWidth / 2;
             int nStartY = Globals.ScreenHeight / 2;

             // Every cell uses the size of the first thumbnail, so all thumbnails are assumed to
             // match it.
             int nWidth = m_objNormal[0].Width;
             int nHeight = m_objNormal[0].Height;
             // In trial mode, cells from index 10 up are drawn gray even if unlocked, unless one
             // of them is selected.
             int nMaxLevels = 25;

             // Keep the free game level select from going past 10
             if (Guide.IsTrialMode)
                 nMaxLevels = 10;

             for (int nIndex = 0; nIndex < 25; ++nIndex)
             {
                 int nExtraOffsetX = 0;
                 // Labels 10 to 25 have two digits, so they shift 15 pixels further left to stay
                 // centered.
                 if (nIndex >= 9)
                     nExtraOffsetX = 15;

                 int nRow = nIndex / 5;
                 int nCol = nIndex % 5;

                 // Cells step by width plus a 25-pixel gap, and the grid starts half of five steps
                 // left of center. With width 100, the step is 125 and column 0 starts at the
                 // center minus 312.
                 int nCurrX = nStartX - 5 * (nWidth + 25) / 2 + nCol * (nWidth + 25);
                 // Rows step by height plus a 10-pixel gap and are centered vertically the same
                 // way.
                 int nCurrY = nStartY - 5 * (nHeight + 10) / 2 + nRow * (nHeight + 10);

                 // The selected cell always uses the highlighted texture and number label,
                 // whatever its locked or trial state.
                 if (m_nSelection == nIndex)
                 {
                     objSpriteBatch.Draw(m_objSelected[nIndex], new Rectangle(nCurrX, nCurrY, nWidth, nHeight), Color.White);
                     objSpriteBatch.DrawString(myFont, "" + (nIndex+1), new Vector2(nCurrX + nWidth/2 - 15 - nExtraOffsetX, nCurrY+nHeight/2-37), Color.Crimson);
                 }
                 else if (nIndex < Globals.HighestLevel && nIndex < nMaxLevels)
                     objSpriteBatch.Draw(m_objNormal[nIndex], new Rectangle(nCurrX, nCurrY, nWidth, nHeight), Color.White);
                 else
                     objSpriteBatch.Draw(m_objGray[nIndex], new Rectangle(nCurrX, nCurrY, nWidth, nHeight), Color.White);
             }
         }

         //**************************************************
         //**************************************************
     }
}
