/*
 * Shows the end-of-day menu with three buttons, which the gamepad moves through with up and down
 * and fires with A or Start. NewButtonPressed changes m_selectedButton, Update slides the player
 * and water selector images beside that button, and Draw paints the background, then the buttons,
 * then the selectors. Each button's handler turns the water selector back on and then does one of
 * three things: pops this state and starts a random music track, pushes the store, or returns to
 * the main menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using CarWasher.GUI;
using CarWasher.Sound;

namespace CarWasher.StateManagement.States
{
    public class DayEndState : GameState
    {
        SpriteBatch m_spriteBatch;
        SpriteFont m_font;
        /// <summary>
        /// Insertion order sets the selection index: 0 is Continue, 1 is GotoStore and 2 is Break.
        /// </summary>
        List<Button> m_buttons = new List<Button>();
        List<Image> m_images = new List<Image>();
        Image m_playerSelector;
        Image m_waterSelector;
        /// <summary>
        /// Index into m_buttons, kept in 0..Count-1 by the wrapping in NewButtonPressed; it starts
        /// at 0, the Continue button.
        /// </summary>
        int m_selectedButton;

        public DayEndState(CWGame game)
            : base(game, CWState.DayEnd, true, false)
        {
            m_spriteBatch = new SpriteBatch(Graphics.GraphicsDevice);
            m_font = Globals.fontManager.GetFont(FontFace.Porkys, 18);

            Button button;

            Image image = Data.GetGUIImage("DayEndBackground");

            image.Position = new Vector2(240, 133);
            m_images.Add(image);

            m_playerSelector = Data.GetGUIImage("PlayerSelector");
            m_playerSelector.Position = new Vector2(350, 133);

            m_waterSelector = Data.GetGUIImage("WaterSelector");
            // The first Update overwrites both selector positions set here.
            m_waterSelector.Position = new Vector2(240, 133);


            //Continue
            button = new Button("Continue", Data.GetGUIImage("DayEndButton"), new Vector2(365, 162));
            button.Text.Add(new Caption(16, 17, "Keep Going!", 18, false));
            button.Activate += new EventHandler(ContinueActivated);
            m_buttons.Add(button);

            //Go Shopping
            button = new Button("GotoStore", Data.GetGUIImage("DayEndButton"), new Vector2(365, 257));
            button.Text.Add(new Caption(12, 17, "Go Shopping!", 18, false));
            button.Activate += new EventHandler(GotoStoreActivated);
            m_buttons.Add(button);

            //Quit
            button = new Button("Break", Data.GetGUIImage("DayEndButton"), new Vector2(365, 354));
            button.Text.Add(new Caption(10, 17, "Take a Break!", 18, false));
            button.Activate += new EventHandler(BreakActivated);
            m_buttons.Add(button);

        }

        public override void Enter()
        {

        }

        public override void Exit()
        {

        }

        public override void Update(GameTime gameTime)
        {
            // Centers the selector vertically on the selected button at a fixed x of 270. For
            // example, a button at y 162 that is 80 tall, with a selector frame 40 tall, gives y
            // 162 + 40 − 20 = 182.
            m_playerSelector.Position = new Vector2(270, m_buttons[m_selectedButton].Position.Y + m_buttons[m_selectedButton].Bounds.Height / 2f - m_playerSelector.Frame.Height / 2f);
            m_waterSelector.Position = m_playerSelector.Position + new Vector2(54, 50);
        }

        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            for (int i = 0; i < m_images.Count; ++i)
            {
                m_images[i].Draw(m_spriteBatch);
            }

            for (int i = 0; i < m_buttons.Count; ++i)
            {
                m_buttons[i].Draw(m_spriteBatch);
            }

            m_playerSelector.Draw(m_spriteBatch);
            m_waterSelector.Draw(m_spriteBatch);
            // IsVisible is cleared after every draw, and only the activation handlers set it back
            // to true.
            m_waterSelector.IsVisible = false;

            m_spriteBatch.End();
        }

        public void ContinueActivated(object sender, EventArgs args)
        {
            m_waterSelector.IsVisible = true;
            Manager.PopState();

            // Rand.Next() is never negative, so the remainder is always 0 to 3 and one of the four
            // tracks is chosen, each about equally often.
            switch (RandomNumbers.Rand.Next() % 4)
            {
                case 0:
                    SoundManager.PlayMusic("NormalGameplay01");
                    break;
                case 1:
                    SoundManager.PlayMusic("NormalGameplay02");
                    break;
                case 2:
                    SoundManager.PlayMusic("IntenseGameplay01");
                    break;
                case 3:
                    SoundManager.PlayMusic("IntenseGameplay02");
                    break;
            }
        }
        public void GotoStoreActivated(object sender, EventArgs args)
        {
            m_waterSelector.IsVisible = true;
            // Pushing keeps this state on the stack beneath the store, unlike Continue, which pops
            // it.
            Manager.PushState(CWState.Store);
        }
        public void BreakActivated(object sender, EventArgs args)
        {
            m_waterSelector.IsVisible = true;
            // Unlike Continue and the store, this goes straight to the main menu state.
            Manager.ReturnTo(CWState.MainMenu);
        }

        public override void ButtonReleased(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }

        public override void ButtonHeld(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }


        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            switch (button)
            {
                case Buttons.DPadUp:
                case Buttons.LeftThumbstickUp:

                    // Up from index 0 wraps to the last button, which is index 2 with three
                    // buttons.
                    m_selectedButton--;
                    if (m_selectedButton < 0)
                        m_selectedButton = m_buttons.Count - 1;

                    break;

                case Buttons.DPadDown:
                case Buttons.LeftThumbstickDown:

                    // Down from the last button wraps to index 0.
                    m_selectedButton++;
                    if (m_selectedButton >= m_buttons.Count)
                        m_selectedButton = 0;

                    break;

                case Buttons.Start:
                case Buttons.A:

                    // Runs the handler attached to the selected button in the constructor.
                    m_buttons[m_selectedButton].PerformActivate();

                    break;
            }
        }
    }
}
