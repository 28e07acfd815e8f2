using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ballochet
{
    /// <summary>
    /// Credits crawl. Text is drawn into a render target, and that texture is mapped onto a quad
    /// tilted away from the camera so lines recede as they rise.
    /// </summary>
    public class StarWarsScrollingText
    {
        int totalTime = 0;

        GraphicsDeviceManager graphics;
        GraphicsDevice device;
        Quad quad;
        Quad quadBack;
        RenderTarget2D rtSprite;
        RenderTarget2D rtBackground;
        Matrix view;
        Matrix projection;
        Matrix world;
        BasicEffect effect;
        Texture2D background;
        SpriteFont myFont;

        //A string that holds the text to display;
        public string TextToDisplay = "This is a test!";
        //The screen width of the device
        public int ScreenWidth = 1280;
        //The screen height of the device
        public int ScreenHeight = 720;
        //Number of milliseconds between updates to the textPosition (the lower the faster the text moves up)
        public int UpdateDelay = 16;
        //Amount of pixels to move the text when it is updated. (the higher the faster the text moves up)
        public float UpdateIncrement = 0.5f;
        //The asset name of the starwars space background image
        public string BackgroundImageAssetName = @"Backgrounds\StarField";
        //The asset name of the font to be used
        public string SpriteFontAssetName = "ArialFont";

        public float cameraOffset = -0.575f;
        /// <summary>
        /// Tilt of the text plane: pi/5 radians, 36 degrees.
        /// </summary>
        float radians = (float)(Math.PI / 5.0);
        /// <summary>
        /// Starts at y = 720, the bottom edge of the 1280x720 render target, so the text scrolls up
        /// into view.
        /// </summary>
        Vector2 textPosition = new Vector2(0, 720);
        public Color textColor = Color.Yellow;


        public StarWarsScrollingText(GraphicsDeviceManager graphics)
        {
            this.graphics = graphics;
            device = graphics.GraphicsDevice;

        }

        public void Load(ContentManager objContentManager)
        {
            myFont = objContentManager.Load<SpriteFont>(SpriteFontAssetName);
            background = objContentManager.Load<Texture2D>(BackgroundImageAssetName);

            // Divided as float, so 1280 / 720 gives 1.78 and not a truncated 1.
            float aspectRatio = (float)ScreenWidth / ScreenHeight;
            //We are being explicit about initializing our matrix variables, not strictly necessary
            view = Matrix.CreateLookAt(new Vector3(cameraOffset, -0.5f, .9f), new Vector3(cameraOffset, -0.5f, 0), Vector3.Up);
            projection = Matrix.CreatePerspectiveFieldOfView((float)(Math.PI / 3.0), aspectRatio, 1f, 500);
            world = Matrix.Identity;
            //We create our RenderTarget2D object without setting its
            //height and width to a power of two value
            rtSprite = new RenderTarget2D(device,
              graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight);
            quad = new Quad(Vector3.Forward, Vector3.Backward, Vector3.Up, 2.5f, 2f);
            effect = new BasicEffect(device);
            effect.EnableDefaultLighting();
            effect.TextureEnabled = true;
            effect.View = view;
            effect.Projection = projection;
            effect.World = world;

        }

        public void Update(GameTime gameTime)
        {
            //every totalTime we update the position of the text and rotate it to the appropriate degree
            totalTime += gameTime.ElapsedGameTime.Milliseconds;
            // Moves in fixed steps. At a 60 Hz step, ElapsedGameTime is 16 ms, so every frame
            // moves 0.5 px, about 30 px per second. Resetting to 0 drops any surplus time.
            if (totalTime >= UpdateDelay)
            {
                textPosition += new Vector2(0, -UpdateIncrement);
                // Rebuilt from identity each tick, so the rotation is the same fixed tilt each
                // time and does not accumulate.
                effect.World = Matrix.Identity;
                effect.World *= Matrix.Invert(Matrix.CreateRotationX(radians));
                totalTime = 0;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Draw the background
            spriteBatch.Begin();
            spriteBatch.Draw(background,
              new Rectangle(0, 0, ScreenWidth, ScreenHeight), Color.White);
            spriteBatch.End();
            //First we set the render target to the rtSprite texture
            //(we'll use the rtBackground target later)
            device.SetRenderTarget(rtSprite);
            //We clear to a transparent color
            device.Clear(Color.Transparent);
            //Now we draw the text
            spriteBatch.Begin();
            spriteBatch.DrawString(myFont, TextToDisplay, textPosition, textColor);
            spriteBatch.End();

            //now we draw the background to the rtBackground target
            device.SetRenderTarget(rtBackground);
            device.Clear(Color.Transparent);
            spriteBatch.Begin();
            spriteBatch.Draw(background,
              new Rectangle(0, 0, ScreenWidth, ScreenHeight), Color.White);
            spriteBatch.End();
            //Here we reset the render target by setting it to null
            device.SetRenderTarget(null);

            //Here we will loop through the passes of the BasicEffect,
            //in this case we know it will execute only once, but if you
            //were to add a second pass then it would execute twice.
            effect.Texture = rtSprite;
            // The texture is set before Apply because effect parameters reach the device when the
            // pass is applied.
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                //Then we apply the pass
                pass.Apply();
                //And here we reset the texture to the rendered rtSprite texture
                effect.Texture = rtSprite;
                //We use our quad in the DrawUserIndexedPrimitives function to draw our effect

                short[] shortIndexes = new short[quad.Indexes.Length];
                // Indexes are copied into a short array on every pass, for the call below.
                for (int i = 0; i < quad.Indexes.Length; i++)
                    shortIndexes[i] = (short)quad.Indexes[i];

                // Four vertices and two triangles, six indices, make one textured rectangle.
                device.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(
                                                                          PrimitiveType.TriangleList,
                                                                          quad.Vertices, 0, 4,
                                                                          shortIndexes, 0, 2, VertexPositionNormalTexture.VertexDeclaration);


            }

        }


    }
}
