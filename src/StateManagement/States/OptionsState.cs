/*
 * Shows and edits audio and tool-swap-cue settings on a gamepad-driven options screen.
 * selectedIndex drives both highlighting and input: values 2 to 4 match the Volume, Music and SFX
 * captions in m_text, 5 is the tool-swap button and 6 the Back button. Held left or right input
 * changes the volumes in Data, and Update copies them into the sliders every frame, so the sliders
 * only mirror Data. Pressed input moves the selection, toggles the cue or leaves the screen, and
 * Exit saves both the player's and the shared settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System;
using CarWasher.StateManagement.States;
using CarWasher.Graphics;
using CarWasher.GUI;

namespace CarWasher.StateManagement.States
{
    public class OptionsState : GameState
    {

        const int optionItemsCount = 6;
        SpriteBatch m_spriteBatch;
        SpriteFont m_font;
        Sprite m_background;
        Image m_foreground;
        List<Caption> m_text;
        TextButton m_btnBack, m_toolSwapBtn;

        Slider m_sfxSlider, m_musicSlider;
        Caption toolSwapAudioCueValue;

        /// <summary>
        /// Starts at 1, the empty caption, before any move; MoveUp and MoveDown then cycle only
        /// within 2 to 6.
        /// </summary>
        int selectedIndex;

        public OptionsState(CWGame game)
            : base(game, CWState.Options, true, true)
        {
            m_spriteBatch = new SpriteBatch(game.GraphicsDevice);


            m_font = Globals.fontManager.GetFont(FontFace.Porkys, 18);
            m_background = new Sprite(Globals.textureManager.LoadTexture(@"Graphics\CWBackground"));

            m_foreground = Data.GetGUIImage("StoreBackground");
            m_foreground.Position = new Vector2(101, 22);

            // The Activate event pops this state; A or Start on index 6 raises it through
            // PerformActivate.
            m_btnBack = new TextButton("Back", new Vector2(Data.ScreenWidth / 2f, Data.ScreenHeight - 100f), true, 18);
            m_btnBack.Activate += new EventHandler(BackActivated);

            m_text = new List<Caption>();

            // Caption order matters because Draw compares each list index with selectedIndex: 0
            // title, 1 empty, 2 Volume, 3 Music, 4 SFX.
            m_text.Add(new Caption(400, 100, "Options", 30, true));
            m_text.Add(new Caption(200, 150, "", 18, false));
            m_text.Add(new Caption(200, 200, "Volume:", 18, false));
            m_text.Add(new Caption(275, 240, "Music:", 12, false));
            m_text.Add(new Caption(285, 280, "SFX:", 12, false));

            m_musicSlider = new Slider(new Vector2(350, 240));
            // Sliders show half the stored volume, so a MusicVolume of 0.8 puts the slider at 0.4.
            m_musicSlider.SelectorValue = Data.MusicVolume / 2;

            m_sfxSlider = new Slider(new Vector2(350, 280));
            m_sfxSlider.SelectorValue = Data.SfxVolume / 2;

            m_toolSwapBtn = new TextButton("Tool Swap Audio Cue: ", new Vector2(200, 320), false, 18);
            // Placed at X 220 plus the button's width on the same row, showing True or False.
            toolSwapAudioCueValue = new Caption(220 + m_toolSwapBtn.Bounds.Width, 320, Data.PlayCueForToolSwap.ToString(), 18, false);

            selectedIndex = 1;
        }

        public override void Enter()
        {

        }

        public override void Exit()
        {
            // Runs whenever the state is left, whether by the Back button or the Back gamepad
            // button.
            Data.SavePlayerSettings(Data.CurrentPlayer.Name);
            Data.SaveSettings();
        }
        public override void Draw(GameTime gameTime)
        {
            // Immediate mode draws in call order, so later calls paint over earlier ones:
            // background, panel, captions, sliders, then buttons.
            m_spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            m_background.Draw(m_spriteBatch);

            m_foreground.Draw(m_spriteBatch);

            for (int i = 0; i < m_text.Count; i++)
            {
                m_spriteBatch.DrawString(m_text[i].Font, m_text[i].Text, new Vector2(m_text[i].X, m_text[i].Y),
                    selectedIndex == i ? Color.Yellow : Color.Black);
            }

            m_sfxSlider.Draw(m_spriteBatch);
            m_musicSlider.Draw(m_spriteBatch);

            if (selectedIndex == 5)
            {
                m_toolSwapBtn.Draw(m_spriteBatch, Color.Yellow);
            }
            else
            {
                m_toolSwapBtn.Draw(m_spriteBatch);
            }

            m_spriteBatch.DrawString(m_font, toolSwapAudioCueValue.Text,
                    new Vector2(toolSwapAudioCueValue.X, toolSwapAudioCueValue.Y), Color.Black);

            if (selectedIndex == 6)

                m_btnBack.Draw(m_spriteBatch, Color.Yellow);
            else
                m_btnBack.Draw(m_spriteBatch);
            m_spriteBatch.End();
        }

        public override void Update(GameTime gameTime)
        {
            // Re-read every frame so changes made in ButtonHeld show at once.
            m_sfxSlider.SelectorValue = Data.SfxVolume / 2;
            m_musicSlider.SelectorValue = Data.MusicVolume / 2;
        }

        private void MoveDown()
        {
            selectedIndex++;

            // Wraps past Back to Volume: 6 goes to 7, then 2.
            if (selectedIndex > 6)
            {
                selectedIndex = 2;
            }
        }

        private void MoveUp()
        {
            selectedIndex--;

            // Wraps past Volume to Back: 2 goes to 1, then 6; from the starting 1 the first MoveUp
            // also lands on 6.
            if (selectedIndex < 2)
            {
                selectedIndex = 6;
            }
        }

        private void ToolSwapAudioCueSelected()
        {
            // Changed in Data at once and written out on Exit.
            Data.PlayCueForToolSwap = !Data.PlayCueForToolSwap;
            toolSwapAudioCueValue.Text = Data.PlayCueForToolSwap.ToString();
        }

        public void BackActivated(object sender, EventArgs args)
        {
            Manager.PopState();
        }

        public override void ButtonReleased(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {

        }

        //For handling sliders
        public override void ButtonHeld(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            // Called each frame a button is held, so every frame moves the volume by 0.01; on
            // Volume (2) music and SFX change together.
            switch (button)
            {
                case Buttons.LeftThumbstickLeft:
                case Buttons.DPadLeft:
                    if (selectedIndex == 2)
                    {
                        Data.MusicVolume -= .01f;
                        Data.SfxVolume -= .01f;
                    }
                    else if (selectedIndex == 3)
                    {
                        Data.MusicVolume -= .01f;
                    }
                    else if (selectedIndex == 4)
                    {
                        Data.SfxVolume -= .01f;
                    }
                    break;
                case Buttons.LeftThumbstickRight:
                case Buttons.DPadRight:
                    if (selectedIndex == 2)
                    {
                        Data.MusicVolume += .01f;
                        Data.SfxVolume += .01f;
                    }
                    else if (selectedIndex == 3)
                    {
                        Data.MusicVolume += .01f;
                    }
                    else if (selectedIndex == 4)
                    {
                        Data.SfxVolume += .01f;
                    }
                    break;
            }
        }

        //For handling everything but sliders
        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            // A or Start act only on index 5 or 6 and do nothing on 2 to 4; Back leaves from any
            // row.
            switch (button)
            {
                case Buttons.DPadDown:
                case Buttons.LeftThumbstickDown:
                    MoveDown();
                    break;
                case Buttons.DPadUp:
                case Buttons.LeftThumbstickUp:

                    MoveUp();
                    break;
                case Buttons.A:
                case Buttons.Start:
                    if (selectedIndex == 6)
                    {
                        m_btnBack.PerformActivate();
                    }
                    else if (selectedIndex == 5)
                    {
                        ToolSwapAudioCueSelected();
                    }
                    break;
                case Buttons.Back:
                    Manager.PopState();
                    break;
            }
        }
    }
}
