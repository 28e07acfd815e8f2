using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace Ballochet
{
    // This class handles and draw text using a huge chart

    class BitmapFont
    {
        // Holds a chart of letters
        static Texture2D[] m_objLetterMap = new Texture2D[2];
        
        /// <summary>
        /// One width per glyph index from GetIndex: 26 uppercase, 26 lowercase, then digits and
        /// punctuation, 69 in all.
        /// </summary>
        static int[] m_nLetterWidths = new int[] {
            43, 40, 45, 44, 40, 37, 43, 45, 25, 29, 44, 37, 54, 45, 48, 42, 45, 44, 40, 43, 43, 43, 55, 42, 42, 42,
            35, 37, 33, 37, 35, 28, 38, 36, 20, 25, 37, 20, 53, 37, 38, 35, 36, 32, 32, 29, 36, 37, 46, 35, 35, 36,
            32, 42, 38, 41, 38, 40, 37, 41, 38, 38, 23, 24, 32, 25, 25, 25, 25
        };
        static int[] m_nStarts;

        // Loads the two letter maps
        public static void LoadFontBitmaps(ContentManager contentManager)
        {
            m_objLetterMap[0] = contentManager.Load<Texture2D>(@"FontBitmaps\LetterMap1");
            m_objLetterMap[1] = contentManager.Load<Texture2D>(@"FontBitmaps\LetterMap2");
            // Left edge of each glyph within its strip, summed from the widths. Index 1 starts at
            // 43, index 27 at 35 and index 28 at 72.
            m_nStarts = new int[m_nLetterWidths.Length];
            int nStart = 0;
            for (int i = 0; i < m_nLetterWidths.Length; i++)
            {
                m_nStarts[i] = nStart;
                nStart += m_nLetterWidths[i];
                // After the last uppercase letter the offset restarts at 0, because index 26
                // onward lives on the second map.
                if (i == 25)
                    nStart = 0;
            }
        }

        // Gets the index of a character
        public static int GetIndex(char c)
        {
            // Any character not listed below stays 0, so it is drawn and measured as 'A'.
            int n = 0;

            if (c >= 'A' && c <= 'Z')
                n = c - 'A';
            else if (c >= 'a' && c <= 'z')
                n = (c - 'a') + 26;
            else if (c >= '0' && c <= '9')
            {
                // '1' maps to 52 and '9' to 60.
                n = (c - '0') + 51;
                if (c == '0')
                    n = 61; // 0 comes after 9 in the chart
            }
            else if (c == '.')
                n = 62;
            else if (c == ',')
                n = 63;
            else if (c == '?')
                n = 64;
            else if (c == '!')
                n = 65;
            else if (c == ':')
                n = 66;

            return n;
        }

        // Draws a string using an x and y
        public static void DrawString(SpriteBatch spriteBatch, int x, int y, string strText)
        {
            if (strText == null) return; // No text, no play

            // Iterate the text that we need to draw
            for (int i = 0; i < strText.Length; i++)
            {
                char c = strText[i];

                // A space draws nothing but advances by the width of 'c', which is 33 pixels.
                if (c != ' ')
                {
                    // Not a space, so get the index
                    int n = GetIndex(c);

                    // Figure out which row we are on to determine which map to use
                    int nIndex = 0;
                    // Index 26 is the first glyph on the second map, and its source offset comes
                    // from m_nStarts, which restarts there.
                    if (n >= 26) nIndex = 1;

                    // Draw the character from the list
                    spriteBatch.Draw(m_objLetterMap[nIndex], new Rectangle(x, y, m_nLetterWidths[n], m_objLetterMap[nIndex].Height),
                        new Rectangle(m_nStarts[n], 0, m_nLetterWidths[n], m_objLetterMap[nIndex].Height),
                        Color.White);
                    x += m_nLetterWidths[n]; // Increment X
                }
                else x += m_nLetterWidths[GetIndex('c')]; // Just draw a c 
            }
        }

        // Center x centers the string on x, starting at y
        public static void DrawCenteredString(SpriteBatch spriteBatch, int x, int y, string strText)
        {
            if (strText == null) return; // No text, no play

            // Find the width of the string
            int nSearchX = 0;

            // Iterate the text that we need to determine the width of the string
            for (int i = 0; i < strText.Length; i++)
            {
                char c = strText[i];
                // The measuring loop must treat spaces and unlisted characters exactly as the
                // drawing loop does, or the text lands off centre.
                if (c != ' ')
                {
                    // Not a space, so get the index
                    int n = GetIndex(c);
                    nSearchX += m_nLetterWidths[n]; // Increment the width
                }
                else nSearchX += m_nLetterWidths[GetIndex('c')]; // Just use a C for now
            }

            // Integer half of the measured width. "Ab" measures 43 + 37 = 80, so drawing starts 40
            // pixels left of x.
            x -= nSearchX / 2; // Center the X

            // Iterate the text that we need to draw
            for (int i = 0; i < strText.Length; i++)
            {
                char c = strText[i];

                if (c != ' ')
                {
                    // Not a space, so get the index
                    int n = GetIndex(c);

                    // Figure out which row we are on to determine which map to use
                    int nIndex = 0;
                    if (n >= 26) nIndex = 1;

                    // Draw the character from the list
                    spriteBatch.Draw(m_objLetterMap[nIndex], new Rectangle(x, y, m_nLetterWidths[n], m_objLetterMap[nIndex].Height),
                        new Rectangle(m_nStarts[n], 0, m_nLetterWidths[n], m_objLetterMap[nIndex].Height),
                        Color.White);
                    x += m_nLetterWidths[n]; // Increment X
                }
                else x += m_nLetterWidths[GetIndex('c')]; // Just draw a c
            }
        }
        // Center x centers the string on x, starting at y
        public static void DrawCenteredString(SpriteBatch spriteBatch, int x, int y, string strText, Color col)
        {
            // Same as the white overload, except every glyph is tinted with col.
            if (strText == null) return; // No text, no play

            // Find the width of the string
            int nSearchX = 0;

            // Iterate the text that we need to determine the width of the string
            for (int i = 0; i < strText.Length; i++)
            {
                char c = strText[i];
                if (c != ' ')
                {
                    // Not a space, so get the index
                    int n = GetIndex(c);
                    nSearchX += m_nLetterWidths[n]; // Increment the width
                }
                else nSearchX += m_nLetterWidths[GetIndex('c')]; // Just use a C for now
            }

            x -= nSearchX / 2; // Center the X

            // Iterate the text that we need to draw
            for (int i = 0; i < strText.Length; i++)
            {
                char c = strText[i];

                if (c != ' ')
                {
                    // Not a space, so get the index
                    int n = GetIndex(c);

                    // Figure out which row we are on to determine which map to use
                    int nIndex = 0;
                    if (n >= 26) nIndex = 1;

                    // Draw the character from the list
                    spriteBatch.Draw(m_objLetterMap[nIndex], new Rectangle(x, y, m_nLetterWidths[n], m_objLetterMap[nIndex].Height),
                        new Rectangle(m_nStarts[n], 0, m_nLetterWidths[n], m_objLetterMap[nIndex].Height),
                        col);
                    x += m_nLetterWidths[n]; // Increment X
                }
                else x += m_nLetterWidths[GetIndex('c')]; // Just draw a c
            }
        }

        // Right aligns the string on x, starting at y
        public static void DrawRightAlignedString(SpriteBatch spriteBatch, int x, int y, string strText)
        {
            if (strText == null) return; // No text, no play

            // Find the width of the string
            int nSearchX = 0;

            // Iterate the text that we need to determine the width of the string
            for (int i = 0; i < strText.Length; i++)
            {
                char c = strText[i];
                if (c != ' ')
                {
                    // Not a space, so get the index
                    int n = GetIndex(c);
                    nSearchX += m_nLetterWidths[n]; // Increment the width
                }
                else nSearchX += m_nLetterWidths[GetIndex('c')]; // Just use a C for now
            }

            // The whole measured width comes off x, so the last glyph ends exactly at x.
            x -= nSearchX; // Right align the X

            // Iterate the text that we need to draw
            for (int i = 0; i < strText.Length; i++)
            {
                char c = strText[i];

                if (c != ' ')
                {
                    // Not a space, so get the index
                    int n = GetIndex(c);

                    // Figure out which row we are on to determine which map to use
                    int nIndex = 0;
                    if (n >= 26) nIndex = 1;

                    // Draw the character from the list
                    spriteBatch.Draw(m_objLetterMap[nIndex], new Rectangle(x, y, m_nLetterWidths[n], m_objLetterMap[nIndex].Height),
                        new Rectangle(m_nStarts[n], 0, m_nLetterWidths[n], m_objLetterMap[nIndex].Height),
                        Color.White);
                    x += m_nLetterWidths[n]; // Increment X
                }
                else x += m_nLetterWidths[GetIndex('c')]; // Just draw a c
            }
        }
    }
}
