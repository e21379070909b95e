/*
 * Shows a modal box with a background, a centered title, vertically centered captions and a single
 * Continue button. The button's handler pops this state from the manager, and Exit then calls the
 * OnExit callback if one was set. Gamepad A or Start activates the same button, so both paths
 * leave the same way; Update does nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.GUI;

namespace CarWasher.StateManagement.States
{
    public class LargeMessageBoxState : GameState
    {
        private SpriteBatch m_spriteBatch;
        private SpriteFont m_font;

        private List<Image> m_images = new List<Image>();
        private List<Button> m_buttons = new List<Button>();

        private List<Caption> m_captions = new List<Caption>();
        private string titleText;
        private Vector2 titlePosition;
        private Vector2 titleOrigin;

        public delegate void MyDelegate();
        /// <summary>
        /// Called from Exit when set.
        /// </summary>
        public MyDelegate OnExit;




        public LargeMessageBoxState(CWGame game)
            : base(game, CWState.LargeMessageBox, true, false)
        {
            m_spriteBatch = new SpriteBatch(Graphics.GraphicsDevice);
            m_font = Globals.fontManager.GetFont(FontFace.Porkys, 18);

            // The background sits at a fixed screen position; the button's caption is an offset
            // from the button at (300, 490).
            Image background = Data.GetGUIImage("StoreBackground");
            background.Position = new Vector2(101, 22);
            m_images.Add(background);

            m_buttons = new List<Button>();
            m_captions = new List<Caption>();
            Button button = new Button("Return", Data.GetGUIImage("StoreButtonSmall"), new Vector2(300, 490));
            button.Text.Add(new Caption(20, 25, "Continue", 18, false));
            button.Activate = ReturnActivated;
            m_buttons.Add(button);
        }




        public override void Update(GameTime gameTime)
        {
        }

        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin();

            // Draw the images
            for (int i = 0; i < m_images.Count; i++)
            {
                m_images[i].Draw(m_spriteBatch);
            }

            // Draw the buttons
            for (int i = 0; i < m_buttons.Count; i++)
            {
                m_buttons[i].Draw(m_spriteBatch);
            }

            // Draw the title
            m_spriteBatch.DrawString(m_font, titleText, titlePosition, Color.Black, 0f, titleOrigin, 1f, SpriteEffects.None, 0f);

            // Draw the captions
            for (int i = 0; i < m_captions.Count; i++)
            {
                // Captions are drawn at their absolute X and Y, unlike button captions, which are
                // offsets from the button.
                m_spriteBatch.DrawString(m_captions[i].Font, m_captions[i].Text, new Vector2(m_captions[i].X, m_captions[i].Y), Color.Black);
            }

            m_spriteBatch.End();
        }

        // This is called when the Return button is pressed or left clicked
        public void ReturnActivated(object sender, EventArgs args)
        {
            Manager.PopState();
        }

        public override void Enter()
        {
        }

        public override void Exit()
        {
            if (OnExit != null) OnExit();
        }

        public void SetTitle(string title)
        {
            titleText = title;
            // The origin is half the title width measured with the 18 point font, so the title
            // centers on the screen's horizontal middle at y 50.
            titlePosition = new Vector2(Data.ScreenWidth / 2, 50);
            titleOrigin = new Vector2(m_font.MeasureString(titleText).X / 2, 0);
        }

        public void AddCaption(string text, int fontSize)
        {
            // Always center vertically
            m_captions.Add(new Caption(Data.ScreenWidth / 2, 0, text, fontSize, true));
            // Each added caption re-stacks the whole list so the block stays centered.
            SetCaptionPositions();
        }

        private void SetCaptionPositions()
        {
            // Find the height of the entire description
            int totalHeight = 0;
            for (int i = 0; i < m_captions.Count; i++)
            {
                // Each caption adds one line spacing of its own font.
                totalHeight += m_captions[i].Font.LineSpacing;
            }

            // Example: three captions with line spacing 30 on a 600 pixel viewport give a total of
            // 90 and a first y of 255, then 285 and 315.
            int position = Graphics.GraphicsDevice.Viewport.Height / 2 - totalHeight / 2;

            // Set the positions of all the captions
            for (int i = 0; i < m_captions.Count; i++)
            {
                m_captions[i].Y = position;
                position += m_captions[i].Font.LineSpacing;
            }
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
                case Buttons.A:
                case Buttons.Start:
                    {
                        // Activate "Return"
                        m_buttons[0].PerformActivate();
                        return;
                    }
            }
        }
    }
}
