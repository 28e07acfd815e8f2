// Stand-in for a game controller: attaches an SDL virtual game controller through the SDL library
// that MonoGame loads, and sets its buttons from the keyboard on every update. MonoGame then
// reports it as a connected controller; a real controller plugged in still works as before.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Ballochet
{
    public class KeyboardGamePad : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        // SDL's game controller button numbers
        public const int A = 0, B = 1, X = 2, Y = 3, Start = 6, Up = 11, Down = 12, Left = 13, Right = 14;

        static readonly int[] m_nButtons = { A, B, X, Y, Start, Up, Down, Left, Right };
        static readonly Keys[] m_objKeys = { Keys.A, Keys.B, Keys.X, Keys.Y, Keys.Enter, Keys.Up, Keys.Down, Keys.Left, Keys.Right };

        IntPtr m_objJoystick;
        bool[] m_bHeld = new bool[21];

        public KeyboardGamePad(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            // 1 is SDL's game controller type; 6 axes, 21 buttons and no hats, as a standard pad.
            int nIndex = SDL_JoystickAttachVirtual(1, 6, 21, 0);
            if (nIndex >= 0) m_objJoystick = SDL_JoystickOpen(nIndex);
            base.Initialize();
        }

        /// <summary>
        /// Holds a button down from code, as a key would (the tests press buttons this way).
        /// </summary>
        public void Hold(int nButton, bool bDown)
        {
            m_bHeld[nButton] = bDown;
        }

        public override void Update(GameTime gameTime)
        {
            if (m_objJoystick != IntPtr.Zero)
            {
                KeyboardState objKeys = Keyboard.GetState();
                for (int i = 0; i < m_nButtons.Length; i++)
                {
                    bool bDown = objKeys.IsKeyDown(m_objKeys[i]) || m_bHeld[m_nButtons[i]];
                    SDL_JoystickSetVirtualButton(m_objJoystick, m_nButtons[i], (byte)(bDown ? 1 : 0));
                }
            }
            base.Update(gameTime);
        }
    }
}
