/*
 * Loads three shared textures, two button prompts and a logo, into static fields that other code
 * reads directly. Load must run with a content manager before any of them is used.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ballochet
{
    class Buttons
    {

        public static Texture2D m_objPressA;
        public static Texture2D m_objMELogo;
        public static Texture2D m_objPressB;
        public static void Load(ContentManager objContentManager)
        {
            m_objPressA = objContentManager.Load<Texture2D>("Buttons\\PressA");
            // This field is loaded from the Back1 asset.
            m_objPressB = objContentManager.Load<Texture2D>("Buttons\\Back1");

            m_objMELogo = objContentManager.Load<Texture2D>("Logos\\MEGLogo");
            
        }
    }
}
