// Stand-in for the Xbox 360 controller, which the game reads only through GamePad.GetState. The
// keyboard drives an SDL virtual game controller, which MonoGame then reports as the pad on
// PlayerIndex.One, so the game can be played with a keyboard (or xdotool under Xvfb).
// DPad: arrow keys. Left stick: W A S D. Right stick: I J K L. A: Space. B: B. X: X. Y: Y.
// Start: Enter. Back: Escape. Left/right shoulder: Q / E. Left/right trigger: Z / C.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CarWasher
{
    /// <summary>
    /// Each update copies the keyboard onto an SDL virtual game controller. SDL applies the new
    /// values at its next event pump, so the pad shows them from the next frame on.
    /// </summary>
    public class KeyboardController : GameComponent
    {
        #region SDL
        const string SdlLibrary = "libSDL2-2.0.so.0";

        /// <summary> SDL_JOYSTICK_TYPE_GAMECONTROLLER </summary>
        const int JoystickTypeGameController = 1;

        /// <summary> The SDL_GameControllerAxis count: LeftX, LeftY, RightX, RightY, LeftTrigger, RightTrigger </summary>
        const int AxisCount = 6;

        /// <summary> The SDL_GameControllerButton count, A (0) to DPadRight (14) </summary>
        const int ButtonCount = 15;

        [DllImport(SdlLibrary, CallingConvention = CallingConvention.Cdecl)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(SdlLibrary, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(SdlLibrary, CallingConvention = CallingConvention.Cdecl)]
        static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        [DllImport(SdlLibrary, CallingConvention = CallingConvention.Cdecl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        #endregion

        #region Members
        /// <summary>
        /// The key for each SDL_GameControllerButton, by button number; Guide (5) and the stick
        /// clicks (7, 8) have no key.
        /// </summary>
        static readonly Keys?[] m_buttonKeys = new Keys?[ButtonCount]
        {
            Keys.Space,     // A
            Keys.B,         // B
            Keys.X,         // X
            Keys.Y,         // Y
            Keys.Escape,    // Back
            null,           // Guide
            Keys.Enter,     // Start
            null,           // LeftStick
            null,           // RightStick
            Keys.Q,         // LeftShoulder
            Keys.E,         // RightShoulder
            Keys.Up,        // DPadUp
            Keys.Down,      // DPadDown
            Keys.Left,      // DPadLeft
            Keys.Right      // DPadRight
        };

        /// <summary> The opened virtual joystick </summary>
        IntPtr m_joystick;
        #endregion

        #region Constructors
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="game">The game the controller belongs to</param>
        public KeyboardController(Game game)
            : base(game)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Attaches and opens the virtual controller. SDL is up by now (the game's platform starts
        /// it); the pad is announced on the next event pump and MonoGame gives it the first free
        /// player index.
        /// </summary>
        public override void Initialize()
        {
            int deviceIndex = SDL_JoystickAttachVirtual(JoystickTypeGameController, AxisCount, ButtonCount, 0);
            m_joystick = SDL_JoystickOpen(deviceIndex);
            base.Initialize();
        }

        /// <summary>
        /// Sets every button and axis of the virtual controller from the keys held now
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public override void Update(GameTime gameTime)
        {
            KeyboardState keyState = Keyboard.GetState();

            for (int button = 0; button < ButtonCount; ++button)
            {
                bool down = m_buttonKeys[button].HasValue && keyState.IsKeyDown(m_buttonKeys[button].Value);
                SDL_JoystickSetVirtualButton(m_joystick, button, (byte)(down ? 1 : 0));
            }

            // SDL's Y axis grows downward, so up is negative.
            SDL_JoystickSetVirtualAxis(m_joystick, 0, StickAxis(keyState, Keys.A, Keys.D));
            SDL_JoystickSetVirtualAxis(m_joystick, 1, StickAxis(keyState, Keys.W, Keys.S));
            SDL_JoystickSetVirtualAxis(m_joystick, 2, StickAxis(keyState, Keys.J, Keys.L));
            SDL_JoystickSetVirtualAxis(m_joystick, 3, StickAxis(keyState, Keys.I, Keys.K));
            SDL_JoystickSetVirtualAxis(m_joystick, 4, TriggerAxis(keyState, Keys.Z));
            SDL_JoystickSetVirtualAxis(m_joystick, 5, TriggerAxis(keyState, Keys.C));

            base.Update(gameTime);
        }

        /// <summary>
        /// A stick axis pushed fully by either key; both keys together cancel out
        /// </summary>
        /// <param name="keyState">The keys held now</param>
        /// <param name="negative">The key toward the axis minimum (left or up)</param>
        /// <param name="positive">The key toward the axis maximum (right or down)</param>
        /// <returns>The SDL axis value</returns>
        static short StickAxis(KeyboardState keyState, Keys negative, Keys positive)
        {
            int value = 0;
            if (keyState.IsKeyDown(negative))
            {
                value -= short.MaxValue;
            }
            if (keyState.IsKeyDown(positive))
            {
                value += short.MaxValue;
            }
            return (short)value;
        }

        /// <summary>
        /// A trigger axis, fully pulled while its key is held. SDL maps a trigger's whole axis
        /// range onto released..pulled, so released is the minimum, not 0 (which reads as half).
        /// </summary>
        /// <param name="keyState">The keys held now</param>
        /// <param name="key">The trigger's key</param>
        /// <returns>The SDL axis value</returns>
        static short TriggerAxis(KeyboardState keyState, Keys key)
        {
            return keyState.IsKeyDown(key) ? short.MaxValue : short.MinValue;
        }
        #endregion
    }
}
