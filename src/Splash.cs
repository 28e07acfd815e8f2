/*
 * Title screen that chooses the controlling pad: Update makes the first pad, from One to Four,
 * with A held Globals.PlayerInd and returns 1 once that pad's A is released. Draw shows the splash
 * image with the A prompt in the bottom-right corner.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

namespace Ballochet
{
    class Splash
    {
        private Game        m_objGame           = null;
        private Texture2D   m_objSplash         = null;
        /// <summary>
        /// Only written when a press is seen; its default has A released, so nothing returns until
        /// some pad presses A.
        /// </summary>
        private GamePadState previousState;

        public Splash(Game game)
        {
            m_objGame = game;
        }

        public void Load(ContentManager objContentManager)
        {
            m_objSplash = objContentManager.Load<Texture2D>("Screens\\SafeSplash");
        }

        public Int32 Update(GameTime objGameTime)
        {
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; ++index)
            {
                GamePadState gamePadState = GamePad.GetState(index);

                if (gamePadState.Buttons.A == ButtonState.Pressed)
                {
                    Globals.PlayerInd = index;
                    previousState = GamePad.GetState(index);
                    break;
                }
            }

            // The stored press is never cleared, so after it every frame with Globals.PlayerInd's
            // A up returns 1.
            if (previousState.Buttons.A == ButtonState.Pressed)
            {
                if (GamePad.GetState(Globals.PlayerInd).Buttons.A == ButtonState.Released)
                {
                    return 1;
                }
            }

            return 0;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(m_objSplash, new Rectangle(0, 0, m_objSplash.Width, m_objSplash.Height), Color.White);
            spriteBatch.Draw(Buttons.m_objPressA, new Rectangle(1152 - Buttons.m_objPressA.Width, 648 - Buttons.m_objPressA.Height, Buttons.m_objPressA.Width, Buttons.m_objPressA.Height), Color.White);
        }

        /// <summary>
        /// Registers the save device as a game component and attaches its cancel and disconnect
        /// handlers before prompting, then publishes it through Globals.SaveDevice.
        /// </summary>
        private void PromptMe()
        {
            EasyStorage.EasyStorageSettings.SetSupportedLanguages(EasyStorage.Language.English, EasyStorage.Language.Japanese);

            EasyStorage.SharedSaveDevice objSaveDevice = new EasyStorage.SharedSaveDevice();

            m_objGame.Components.Add(objSaveDevice);
            objSaveDevice.DeviceSelectorCanceled += (s, e) => e.Response = EasyStorage.SaveDeviceEventResponse.Force;
            objSaveDevice.DeviceDisconnected += (s, e) => e.Response = EasyStorage.SaveDeviceEventResponse.Force;

            objSaveDevice.PromptForDevice();

            Globals.SaveDevice = objSaveDevice;
        }
    }
}
