/*
 * Runs a vertical menu with a scrolling background field, a masked highlight and an animated frame
 * around the current row. Update advances the scroll offset and the four-frame animation on a
 * timer, moves the selection with wraparound on each new up or down press, and returns the
 * one-based selected row when A is released after a real press, or 0 otherwise. Draw layers the
 * field, masks over every row except the selected one, the menu art and then the frame. Load must
 * run before Update or Draw, which read the loaded textures' sizes, and Reset makes a held A
 * ignored until released.
 */
namespace Ballochet
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    internal class StenciledMenu
    {
        /// <summary>
        /// Four highlight frames, cycled by m_nFrameIndex, which Update keeps in 0 to 3.
        /// </summary>
        private Texture2D[] m_objFrames = new Texture2D[4];
        private Texture2D m_objMenuMask;
        private Texture2D m_objMenuBackground;
        private Texture2D m_objMenuField;
        private int m_nSelectedIndex;
        /// <summary>
        /// Number of rows; Draw divides the mask height by it, so it must be positive.
        /// </summary>
        private int m_nMenuItems = 6;
        /// <summary>
        /// Horizontal source offset into the field texture, kept in the range 0 up to the mask
        /// width.
        /// </summary>
        private int m_nFieldX;
        private int m_nFieldTime;

        // Location variables
        private int m_nX = 50;
        /// <summary>
        /// Top-left screen position of the menu; every rectangle in Draw is offset from it.
        /// </summary>
        private int m_nY = 20;

        // basically go to beginning
        public void Reset()
        {
            this.m_nFieldX = 0;
            this.m_nFieldTime = 0;

            // Clearing the held-A flag, and ignoring A until it is seen released, means an A press
            // carried over from another screen does not count as a choice when it is released here.
            this.m_bAButtonPressed = false;
            this.m_bAButtonHeldOver = true;
        }

        // Property
        public int SelectedIndex
        {
            get
            {
                return this.m_nSelectedIndex;
            }
            set
            {
                this.m_nSelectedIndex = value;
            }
        }

        public int MenuItems
        {
            get
            {
                return this.m_nMenuItems;
            }
            set
            {
                this.m_nMenuItems = value;
            }
        }

        public int X
        {
            get
            {
                return this.m_nX;
            }
            set
            {
                this.m_nX = value;
            }
        }

        public int Y
        {
            get
            {
                return this.m_nY;
            }
            set
            {
                this.m_nY = value;
            }
        }

        public void Load(ContentManager contentManager)
        {
            this.m_objMenuMask = contentManager.Load<Texture2D>("MenuItems\\Mask");
            this.m_objMenuBackground = contentManager.Load<Texture2D>("MenuItems\\StenciledBackground");
            this.m_objMenuField = contentManager.Load<Texture2D>("MenuItems\\Field");

            for (int i = 0; i < this.m_objFrames.Length; i++)
            {
                this.m_objFrames[i] = contentManager.Load<Texture2D>("MenuItems\\MenuFrame" + (i + 1));
            }
        }

        /// <summary>
        /// Row pitch for placing the highlight frame, separate from the mask band height Draw
        /// computes.
        /// </summary>
        private int m_nMenuItemHeight = 82;
        private int m_nFrameIndex;

        private bool m_bUpButton;
        private bool m_bDownButton;

        public int Update(GameTime gameTime)
        {
            this.m_nFieldTime += gameTime.ElapsedGameTime.Milliseconds;
            // Ticks only after more than 75 ms and then drops the remainder; at 16 ms frames that
            // is every fifth frame, 80 ms.
            if (this.m_nFieldTime > 75)
            {
                this.m_nFieldX += 5;
                // Wraps the offset by the mask width: with a width of 300, 295 plus 5 gives 300,
                // which becomes 0.
                while (this.m_nFieldX >= this.m_objMenuMask.Width)
                {
                    this.m_nFieldX -= this.m_objMenuMask.Width;
                }

                this.m_nFieldTime = 0;
                // Masking with 3 cycles the frame index 0, 1, 2, 3, 0.
                this.m_nFrameIndex = (this.m_nFrameIndex + 1) & 3;
            }

            if (GamePadUpAndDown.IsItDown())
            {
                // Edge-triggered, so holding the direction moves one row until it is released.
                if (!this.m_bDownButton)
                {
                    this.m_bDownButton = true;
                    this.m_nSelectedIndex++;
                    // Down from the last row wraps to 0; with 6 rows, index 5 goes to 0.
                    if (this.m_nSelectedIndex >= this.m_nMenuItems)
                    {
                        this.m_nSelectedIndex = 0;
                    }

                    SoundEffects.PlayClickSound();
                }
            }
            else
            {
                this.m_bDownButton = false;
            }

            if (GamePadUpAndDown.IsItUp())
            {
                if (!this.m_bUpButton)
                {
                    this.m_bUpButton = true;
                    this.m_nSelectedIndex--;
                    if (this.m_nSelectedIndex < 0)
                    {
                        // Up from row 0 wraps to the last row, 5 when there are 6.
                        this.m_nSelectedIndex = this.m_nMenuItems - 1;
                    }

                    SoundEffects.PlayClickSound();
                }
            }
            else
            {
                this.m_bUpButton = false;
            }

            // While A is held, a press counts only if A was seen released since the last Reset;
            // releasing after a counted press returns the row, so index 2 returns 3.
            if (GamePad.GetState(Globals.PlayerInd).Buttons.A == ButtonState.Pressed)
            {
                this.m_bAButtonPressed = !this.m_bAButtonHeldOver;
            }
            else if (this.m_bAButtonPressed)
            {
                // Cleared before returning, so one release yields one choice.
                this.m_bAButtonPressed = false;
                return this.m_nSelectedIndex + 1;
            }
            else
            {
                // A is up with no pending press, so later presses count.
                this.m_bAButtonHeldOver = false;
            }

            return 0;
        }

        private bool m_bAButtonPressed;
        private bool m_bAButtonHeldOver;

        public void Draw(SpriteBatch spriteBatch)
        {
            // Both the destination and the field's source rectangle take the background texture's
            // size.
            Rectangle objDestination = new Rectangle(this.m_nX, this.m_nY, this.m_objMenuBackground.Width, this.m_objMenuBackground.Height);

            // First, we draw the field thingy
            spriteBatch.Draw(this.m_objMenuField, objDestination, new Rectangle(this.m_nFieldX, 0, this.m_objMenuBackground.Width, this.m_objMenuBackground.Height), Color.White);

            // Next we draw the mask for the selected element
            if (this.m_nSelectedIndex == 0)
            {
                // With the top row selected, one strip covers every row from one band down; a 492
                // px mask with 6 rows gives 82 px bands, so the strip starts at Y+82 and is 410 px
                // high.
                int nItemDrawHeight = this.m_objMenuMask.Height / this.m_nMenuItems;
                spriteBatch.Draw(this.m_objMenuMask, new Rectangle(this.m_nX, this.m_nY + nItemDrawHeight, this.m_objMenuMask.Width, this.m_objMenuMask.Height - nItemDrawHeight), Color.White);
            }
            else if (this.m_nSelectedIndex == this.m_nMenuItems - 1)
            {
                int nItemDrawHeight = this.m_objMenuMask.Height / this.m_nMenuItems;
                // With the last row selected, one strip covers the first rows from Y; for 6 rows
                // of 82 px that is 410 px.
                int nMaskHeight = nItemDrawHeight * (this.m_nMenuItems - 1);
                spriteBatch.Draw(this.m_objMenuMask, new Rectangle(this.m_nX, this.m_nY, this.m_objMenuMask.Width, nMaskHeight), Color.White);
            }
            else
            {
                int nItemDrawHeight = this.m_objMenuMask.Height / this.m_nMenuItems;
                // For a middle row, two strips leave its band clear; at index 2 the top strip is
                // 164 px and the lower one starts at Y+246 and is 246 px high.
                int nMaskHeight = nItemDrawHeight * this.m_nSelectedIndex;

                spriteBatch.Draw(this.m_objMenuMask, new Rectangle(this.m_nX, this.m_nY, this.m_objMenuMask.Width, nMaskHeight), Color.White);

                // Band heights use integer division, so a 500 px mask with 6 rows gives 83 px
                // bands, and the last 2 px of the mask are never covered.
                nMaskHeight = nItemDrawHeight * (this.m_nMenuItems - this.m_nSelectedIndex - 1);
                spriteBatch.Draw(this.m_objMenuMask, new Rectangle(this.m_nX, this.m_nY + (nItemDrawHeight * (this.m_nSelectedIndex + 1)), this.m_objMenuMask.Width, nMaskHeight), Color.White);
            }

            // Then we draw the menu item
            spriteBatch.Draw(this.m_objMenuBackground, objDestination, Color.White);

            // Then we draw the selected thingy
            spriteBatch.Draw(this.m_objFrames[this.m_nFrameIndex], new Rectangle(this.m_nX, this.m_nY + (this.m_nSelectedIndex * this.m_nMenuItemHeight) - 4, this.m_objFrames[this.m_nFrameIndex].Width + 20, this.m_objFrames[this.m_nFrameIndex].Height + 20), Color.White);
        }
    }
}
