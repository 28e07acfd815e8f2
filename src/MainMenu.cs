/*
 * Shows the main menu as a full-size city backdrop with a StenciledMenu drawn over it, and its X
 * and Y pass straight through to that menu. PrepareToUse calls Music.Play(1), Load must run before
 * Draw, and Update hands back the menu's result code.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using EasyStorage;

namespace Ballochet
{
    class MainMenu
    {
       private StenciledMenu m_objMenu = new StenciledMenu();
       private Texture2D m_objCityScape;

       public int X
       {
          set { m_objMenu.X = value; }
          get { return m_objMenu.X; }
       }

       public int Y
       {
          set { m_objMenu.Y = value; }
          get { return m_objMenu.Y; }
       }

       public void PrepareToUse()
       {
          Music.Play(1);
       }

       /// <summary>
       /// A nonzero code from the menu stops the music before being returned; zero leaves the music
       /// playing.
       /// </summary>
       public int Update(GameTime objGameTime)
       {
          int n = m_objMenu.Update(objGameTime);
          if (n != 0)
          {
             Music.Stop();

          }
          return n;
       }

       public void Load(ContentManager contentManager) 
       {
          m_objCityScape = contentManager.Load<Texture2D>("Screens\\SafeCityScape");
          m_objMenu.Load(contentManager);
       }

      public void Draw (SpriteBatch objSpriteBatch)
      {
         objSpriteBatch.Draw(m_objCityScape, new Rectangle(0, 0, m_objCityScape.Width, m_objCityScape.Height),
            Color.White);
         m_objMenu.Draw(objSpriteBatch);
      }
    }
}
