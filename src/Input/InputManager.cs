/*
 * Turns polled device states into edge events by keeping each device's state from the previous
 * poll and comparing it with the current one: a press is down now but not before, a hold is down
 * in both, and a release was down before but not now. Update drives the gamepad pass for the four
 * pads. It is gated by a static delay that, once set, lets polls through only about once per delay
 * period until StopDelayedInput clears it. Keyboard and mouse have matching passes that raise
 * their own events. Handlers are raised synchronously in polling order, and each event's checks
 * are skipped when it has no subscribers.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CarWasher.StateManagement;

namespace CarWasher.Input
{
    /// <summary>
    /// The delay state and the button list are static, so they are shared by every instance.
    /// </summary>
    public class InputManager
    {
        #region Event Handler Delegates
        /// <summary> Handles the event when a key is pressed </summary>
        public delegate void KeyboardHandler(Keys key);

        /// <summary> Handles the event when a gamepad button is pressed </summary>
        public delegate void GamePadHandler(
            PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks);

        /// <summary>
        /// x and y are the converted game-space values from UpdateMouse. scrollValue is the wheel
        /// change since the previous mouse poll, not the absolute wheel position. button is None
        /// for scroll and move events.
        /// </summary>
        public delegate void MouseHandler(int x, int y, MouseButtons button, int scrollValue);
        #endregion

        #region Events and Handlers
        /// <summary> Occurs when a key is pressed </summary>
        public event KeyboardHandler NewKeyPressed;

        /// <summary> Occurs when a key is held </summary>
        public event KeyboardHandler KeyHeld;

        /// <summary> Occurs when a key is released </summary>
        public event KeyboardHandler KeyReleased;

        /// <summary> Occurs when a button is pressed </summary>
        public event GamePadHandler NewButtonPressed;

        /// <summary> Occurs when a button is held </summary>
        public event GamePadHandler ButtonHeld;

        /// <summary> Occurs when a button is released </summary>
        public event GamePadHandler ButtonReleased;

        /// <summary> Occurs when a mouse button is pressed </summary>
        public event MouseHandler MouseButtonDown;

        /// <summary>
        /// Raised on every mouse poll in which a button is down in both the previous and current
        /// state, so it repeats for as long as the button stays down.
        /// </summary>
        public event MouseHandler MouseButtonHeld;

        /// <summary>
        /// Raised once when a button goes from pressed in the previous state to released in the
        /// current one.
        /// </summary>
        public event MouseHandler MouseButtonUp;

        /// <summary>
        /// Raised when the wheel value differs from the previous poll; the sign of the delta gives
        /// the direction.
        /// </summary>
        public event MouseHandler MouseScrollWheel;

        /// <summary>
        /// Tested on the raw cursor position before the game-space conversion, so a move too small
        /// to change the converted values can still raise it.
        /// </summary>
        public event MouseHandler MouseMoved;
        #endregion

        #region Properties
        /// <summary>
        /// True if input has been delayed, false if not.
        /// </summary>
        public static bool DelayedInput
        {
            // Reports only the flag set by DelayInput. It stays true after the delay period
            // passes, until StopDelayedInput is called.
            get { return delayInput; }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Static, so a delay set through DelayInput affects every InputManager instance.
        /// </summary>
        private static bool delayInput;
        /// <summary>
        /// Seconds between permitted gamepad polls while delaying; starts at zero.
        /// </summary>
        private static double delayInputAmount;
        /// <summary>
        /// Seconds accumulated since the last reset. Update advances it on every call, whether or
        /// not delaying is on.
        /// </summary>
        private static double delayInputTimer;

        /// <summary> An array of gamepad states, one for each of the 4 players </summary>
        GamePadState[] padStates = new GamePadState[4];

        /// <summary> The gamepad states from the previous update </summary>
        GamePadState[] prevPadStates = new GamePadState[4];

        /// <summary>
        /// Both start as default states with every button released, so a button already held at the
        /// first poll reads as a new press.
        /// </summary>
        MouseState mouseState = new MouseState();
        MouseState prevMouseState = new MouseState();

        /// <summary> The state of the keyboard </summary>
        KeyboardState keyState;

        /// <summary> The state of the Keyboard from the previous update </summary>
        KeyboardState prevKeyState;

        /// <summary> List of all possible buttons you can have on a gamepad </summary>
        static List<Buttons> buttons;
        #endregion

        public InputManager()
        {
            // Fills the static list that the gamepad pass iterates. Creating another InputManager
            // replaces it for all instances.
            buttons = Utilities.GetEnumValues<Buttons>();
        }

        /// <summary>
        /// Per-frame entry point. Example with DelayInput(0.5) at 60 frames per second (about
        /// 0.0167 s each): the timer passes 0.5 after about 30 frames and that frame polls. The
        /// next call resets the timer before adding its frame time, so polling resumes about every
        /// 0.5 s.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Resetting here, before the time is added, lets the polling frame itself still see
            // the timer above the amount; the reset on the following call then starts the next
            // wait from zero.
            if (delayInputTimer > delayInputAmount)
            {
                delayInputTimer = 0;
            }

            delayInputTimer += gameTime.ElapsedGameTime.TotalSeconds;
            // With no delay set, gamepads are polled on every call. While delaying, prevPadStates
            // holds the state from the last permitted poll, so presses and releases are judged
            // across the whole gap rather than frame to frame.
            if (!delayInput || delayInputTimer > delayInputAmount)
            {
                UpdateGamepad();
            }
        }

        /// <summary>
        /// A key counts as newly pressed if it is in the current pressed set but not the previous
        /// one, held if in both, and released if only in the previous one. Each key is judged on
        /// its own, so two keys pressed in the same poll raise NewKeyPressed twice.
        /// </summary>
        private void UpdateKeyboard()
        {
            // The old state must be saved before polling; otherwise the comparisons below would
            // compare the new state with itself and raise nothing.
            prevKeyState = keyState;
            keyState = Keyboard.GetState();

            if (NewKeyPressed != null)
            {
                foreach (Keys key in keyState.GetPressedKeys())
                {
                    if (!prevKeyState.GetPressedKeys().Contains(key))
                    {
                        NewKeyPressed(key);
                    }
                }
            }

            // Held and released both walk the previous pressed set, since a key must have been
            // down at the last poll to be either. A key that is down only now is handled above.
            if ((KeyHeld != null) || (KeyReleased != null))
            {
                foreach (Keys key in prevKeyState.GetPressedKeys())
                {
                    if ((KeyHeld != null) && (keyState.GetPressedKeys().Contains(key)))
                    {
                        KeyHeld(key);
                    }

                    if ((KeyReleased != null) && (!keyState.GetPressedKeys().Contains(key)))
                    {
                        KeyReleased(key);
                    }
                }
            }
        }

        /// <summary>
        /// Each of the three buttons is tested independently for down, up and held transitions. One
        /// poll can therefore raise several events, all with the same converted position and wheel
        /// delta.
        /// </summary>
        private void UpdateMouse()
        {
            prevMouseState = mouseState;
            mouseState = Mouse.GetState();
            // Converts the raw window position to game space: subtract the side bar offset, then
            // scale. For example, with an offset of 80 and a factor of 1.5, a raw X of 280 gives
            // (280 - 80) * 1.5 = 300. The int cast truncates toward zero, and points left of the
            // offset come out negative.
            int mouseX = (int)((mouseState.X - GameStateManager.SideBarOffsetX) * GameStateManager.GameScreenOffsetX);
            int mouseY = (int)((mouseState.Y) * GameStateManager.GameScreenOffsetY);

            if (MouseButtonDown != null)
            {
                // Pressed now and not pressed before, so this fires once per click rather than
                // every poll.
                if (mouseState.LeftButton == ButtonState.Pressed && prevMouseState.LeftButton != ButtonState.Pressed)
                {
                    MouseButtonDown(mouseX, mouseY, MouseButtons.Left, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }

                if (mouseState.RightButton == ButtonState.Pressed && prevMouseState.RightButton != ButtonState.Pressed)
                {
                    MouseButtonDown(mouseX, mouseY, MouseButtons.Right, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }

                if (mouseState.MiddleButton == ButtonState.Pressed && prevMouseState.MiddleButton != ButtonState.Pressed)
                {
                    MouseButtonDown(mouseX, mouseY, MouseButtons.Middle, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }
            }

            if (MouseButtonUp != null)
            {
                if (mouseState.LeftButton == ButtonState.Released && prevMouseState.LeftButton == ButtonState.Pressed)
                {
                    MouseButtonUp(mouseX, mouseY, MouseButtons.Left, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }

                if (mouseState.RightButton == ButtonState.Released && prevMouseState.RightButton == ButtonState.Pressed)
                {
                    MouseButtonUp(mouseX, mouseY, MouseButtons.Right, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }

                if (mouseState.MiddleButton == ButtonState.Released && prevMouseState.MiddleButton == ButtonState.Pressed)
                {
                    MouseButtonUp(mouseX, mouseY, MouseButtons.Middle, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }
            }

            if (MouseButtonHeld != null)
            {
                if (mouseState.LeftButton == ButtonState.Pressed && prevMouseState.LeftButton == ButtonState.Pressed)
                {
                    MouseButtonHeld(mouseX, mouseY, MouseButtons.Left, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }

                if (mouseState.RightButton == ButtonState.Pressed && prevMouseState.RightButton == ButtonState.Pressed)
                {
                    MouseButtonHeld(mouseX, mouseY, MouseButtons.Right, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }

                if (mouseState.MiddleButton == ButtonState.Pressed && prevMouseState.MiddleButton == ButtonState.Pressed)
                {
                    MouseButtonHeld(mouseX, mouseY, MouseButtons.Middle, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }
            }

            // Wheel values are cumulative, so the difference from the previous poll is the scroll
            // made since then. A zero difference raises nothing.
            if (MouseScrollWheel != null)
            {
                if (mouseState.ScrollWheelValue != prevMouseState.ScrollWheelValue)
                {
                    MouseScrollWheel(mouseX, mouseY, MouseButtons.None, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }
            }

            if (MouseMoved != null)
            {
                if (mouseState.X != prevMouseState.X || mouseState.Y != prevMouseState.Y)
                {
                    MouseMoved(mouseX, mouseY, MouseButtons.None, mouseState.ScrollWheelValue - prevMouseState.ScrollWheelValue);
                }
            }
        }

        /// <summary>
        /// Copies the current states into the previous array and polls all four pads. Then, for
        /// every connected pad, it tests each button value in the static list for press, hold and
        /// release. Disconnected pads raise nothing, but their state is still stored, so a pad that
        /// reconnects is compared against the state stored while it was disconnected.
        /// </summary>
        private void UpdateGamepad()
        {
            // loop through all the possible player indices
            // we set them from zero to 3 to use as indexes into the pad state array

            for (int i = 0; i < 4; i++)
            {
                // Copying before polling keeps one poll of history per pad. GamePadState is a
                // struct, so this stores a snapshot.
                prevPadStates[i] = padStates[i];
            }
            padStates[0] = GamePad.GetState(PlayerIndex.One);
            padStates[1] = GamePad.GetState(PlayerIndex.Two);
            padStates[2] = GamePad.GetState(PlayerIndex.Three);
            padStates[3] = GamePad.GetState(PlayerIndex.Four);

            // Maps loop index 0 to 3 onto PlayerIndex One to Four, so handlers receive the pad's
            // player index.
            PlayerIndex pi = PlayerIndex.One;
            for (int i = 0; i < 4; i++)
            {

                if (i == 0)
                {
                    pi = PlayerIndex.One;
                }
                if (i == 1)
                {
                    pi = PlayerIndex.Two;
                }
                if (i == 2)
                {
                    pi = PlayerIndex.Three;
                }
                if (i == 3)
                {
                    pi = PlayerIndex.Four;
                }

                if (padStates[i].IsConnected)
                {
                    // Every event for a button receives the pad's current thumbstick values, so
                    // handlers can read the analog position as well as the direction.
                    foreach (Buttons button in buttons)
                    {
                        // thumbstick directions count as newly pressed when the stick crosses
                        // the halfway point; all other buttons when they go from up to down
                        if (NewButtonPressed != null)
                        {
                            // Thumbstick directions count as pressed by crossing the configured
                            // threshold instead of by IsButtonDown. For example, with a threshold
                            // of 0.5, Right.Y moving from 0.3 to 0.6 raises RightThumbstickUp
                            // once. Staying at 0.7 raises nothing more until the stick falls back
                            // below 0.5 and crosses again.
                            switch (button)
                            {
                                case Buttons.RightThumbstickDown:
                                case Buttons.RightThumbstickUp:
                                case Buttons.LeftThumbstickUp:
                                case Buttons.LeftThumbstickLeft:
                                case Buttons.LeftThumbstickRight:
                                case Buttons.LeftThumbstickDown:
                                case Buttons.RightThumbstickLeft:
                                case Buttons.RightThumbstickRight:
                                    // All eight direction cases share one branch and pick their
                                    // axis and sign by testing button again, so only the matching
                                    // block can run.
                                    if (button == Buttons.RightThumbstickDown)
                                    {
                                        // Down and left are the negative directions: the axis must
                                        // be at -threshold or lower now and must have been above
                                        // it before.
                                        if ((padStates[i].ThumbSticks.Right.Y <= -Config.GameplaySettings.GamepadThumbstickThreshold) &&
                                            (prevPadStates[i].ThumbSticks.Right.Y > -Config.GameplaySettings.GamepadThumbstickThreshold))
                                        {
                                            NewButtonPressed(pi, button, padStates[i].ThumbSticks);
                                        }
                                    }
                                    if (button == Buttons.RightThumbstickLeft)
                                    {
                                        if ((padStates[i].ThumbSticks.Right.X <= -Config.GameplaySettings.GamepadThumbstickThreshold) &&
                                            (prevPadStates[i].ThumbSticks.Right.X > -Config.GameplaySettings.GamepadThumbstickThreshold))
                                        {
                                            NewButtonPressed(pi, button, padStates[i].ThumbSticks);
                                        }
                                    }
                                    if (button == Buttons.RightThumbstickRight)
                                    {
                                        if ((padStates[i].ThumbSticks.Right.X >= Config.GameplaySettings.GamepadThumbstickThreshold) &&
                                            (prevPadStates[i].ThumbSticks.Right.X < Config.GameplaySettings.GamepadThumbstickThreshold))
                                        {
                                            NewButtonPressed(pi, button, padStates[i].ThumbSticks);
                                        }
                                    }
                                    if (button == Buttons.RightThumbstickUp)
                                    {
                                        if ((padStates[i].ThumbSticks.Right.Y >= Config.GameplaySettings.GamepadThumbstickThreshold) &&
                                            (prevPadStates[i].ThumbSticks.Right.Y < Config.GameplaySettings.GamepadThumbstickThreshold))
                                        {
                                            NewButtonPressed(pi, button, padStates[i].ThumbSticks);
                                        }
                                    }
                                    if (button == Buttons.LeftThumbstickDown)
                                    {
                                        if ((padStates[i].ThumbSticks.Left.Y <= -Config.GameplaySettings.GamepadThumbstickThreshold) &&
                                            (prevPadStates[i].ThumbSticks.Left.Y > -Config.GameplaySettings.GamepadThumbstickThreshold))
                                        {
                                            NewButtonPressed(pi, button, padStates[i].ThumbSticks);
                                        }
                                    }
                                    if (button == Buttons.LeftThumbstickLeft)
                                    {
                                        if ((padStates[i].ThumbSticks.Left.X <= -Config.GameplaySettings.GamepadThumbstickThreshold) &&
                                            (prevPadStates[i].ThumbSticks.Left.X > -Config.GameplaySettings.GamepadThumbstickThreshold))
                                        {
                                            NewButtonPressed(pi, button, padStates[i].ThumbSticks);
                                        }
                                    }
                                    if (button == Buttons.LeftThumbstickRight)
                                    {
                                        if ((padStates[i].ThumbSticks.Left.X >= Config.GameplaySettings.GamepadThumbstickThreshold) &&
                                            (prevPadStates[i].ThumbSticks.Left.X < Config.GameplaySettings.GamepadThumbstickThreshold))
                                        {
                                            NewButtonPressed(pi, button, padStates[i].ThumbSticks);
                                        }
                                    }
                                    if (button == Buttons.LeftThumbstickUp)
                                    {
                                        if ((padStates[i].ThumbSticks.Left.Y >= Config.GameplaySettings.GamepadThumbstickThreshold) &&
                                            (prevPadStates[i].ThumbSticks.Left.Y < Config.GameplaySettings.GamepadThumbstickThreshold))
                                        {
                                            NewButtonPressed(pi, button, padStates[i].ThumbSticks);
                                        }
                                    }
                                    break;
                                default:
                                    // if the button is not a thumbstick direction, check that it was up in the previous state
                                    if ((padStates[i].IsButtonDown(button) == true) &&
                                               (prevPadStates[i].IsButtonUp(button) == true))
                                    {
                                        NewButtonPressed(pi, button, padStates[i].ThumbSticks);
                                    }
                                    break;
                            }
                        }

                        // held and released events only fire when delegates are registered
                        if (ButtonHeld != null)
                        {
                            // Held and released use IsButtonDown and IsButtonUp for every button,
                            // thumbstick directions included. Those directions are therefore
                            // judged by the pad state's own test rather than the configured
                            // threshold used for presses above.
                            if ((padStates[i].IsButtonDown(button) == true) &&
                                (prevPadStates[i].IsButtonDown(button) == true))
                            {
                                {
                                    ButtonHeld(pi, button, padStates[i].ThumbSticks);
                                }
                            }
                        }
                        if (ButtonReleased != null)
                        {
                            // Down in the previous poll and up now. With input delayed, "previous"
                            // means the last permitted poll.
                            if ((padStates[i].IsButtonUp(button) == true) &&
                                (prevPadStates[i].IsButtonDown(button) == true))
                            {
                                ButtonReleased(pi, button, padStates[i].ThumbSticks);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns on the delay and sets its period in seconds. The timer is not reset here, so the
        /// first permitted poll can come sooner than delayTime after the call.
        /// </summary>
        public static void DelayInput(double delayTime)
        {
            delayInput = true;
            delayInputAmount = delayTime;
        }

        /// <summary>
        /// Clears only the flag. The period and timer keep their values, and polling returns to
        /// every call.
        /// </summary>
        public static void StopDelayedInput()
        {
            delayInput = false;
        }
    }
}
