/*
 * Shows scrolling end credits over the game background and a closed car queue, then a logo that
 * rises, holds and fades the screen to black before the state pops itself. The constructor lays
 * out every caption once, centered horizontally at a fixed vertical offset. Update moves the
 * shared scroll origin m_y and the logo up one pixel per update. When the logo reaches its resting
 * height the fade begins: two seconds idle, then half a second of overlay ramping to opaque, after
 * which the state leaves. Enter resets the scroll so the sequence replays, and any newly pressed
 * button leaves at once.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.Sound;
using CarWasher.GUI;
using CarWasher.Graphics;

namespace CarWasher.StateManagement.States
{
    public class CreditsState : GameState
    {
        private SpriteBatch m_spriteBatch;
        Sprite m_background;
        SpriteFont m_font;
        /// <summary>
        /// Captions hold only their offsets from the scroll origin; their screen Y is computed in
        /// Draw as m_y plus the caption's Y.
        /// </summary>
        List<Caption> m_text;
        /// <summary>
        /// Scroll origin in pixels; it starts below the screen and decreases by one per update, so
        /// every caption moves up together.
        /// </summary>
        int m_y;
        CarQueue m_carQueue;

        #region Logo Sprites

        Texture2D logoImage;
        Vector2 logoPosition;
        Vector2 logoCenter;
        /// <summary>
        /// A 1x1 black texture stretched over the screen and tinted by overlayAlpha to fade to
        /// black.
        /// </summary>
        private Texture2D overlay;
        private float overlayAlpha;
        /// <summary>
        /// Set once the logo reaches its resting height; within Update it is never cleared, only
        /// Enter clears it.
        /// </summary>
        private bool fadeOut;
        /// <summary>
        /// Seconds accumulated since fadeOut was set; the overlay starts to darken once this passes
        /// logoIdleTime.
        /// </summary>
        private double fadeOutTimer;
        private const double fadeOutTime = 0.5; //Seconds
        private const double logoIdleTime = 2.0; //Seconds
        #endregion

        public CreditsState(Game game)
            : base(game, CWState.Credits, true, true)
        {
            m_carQueue = new CarQueue();
            // The queue is closed for as long as this state exists; nothing here reopens it.
            m_carQueue.IsQueueOpen = false;

            m_spriteBatch = new SpriteBatch(game.GraphicsDevice);
            m_background = new Sprite(Globals.textureManager.LoadTexture("Graphics\\CWBackground"));
            m_text = new List<Caption>();
            // This 18-point font measures every caption but the title, so their centering matches
            // only if those captions render at that size.
            m_font = Globals.fontManager.GetFont(FontFace.Porkys, 18);

            Caption tempCaption;

            //Car Washer title
            tempCaption = new Caption(0, 0, "Car Washer: Summer of the Ninja", 30);
            // The title is measured with its own font rather than m_font, since it is built with
            // 30 instead of 18.
            Vector2 size = tempCaption.Font.MeasureString(tempCaption.Text);
            // Centering is half the screen width minus half the text width; an 800-pixel screen
            // and a 300-pixel-wide string give X = 400 - 150 = 250.
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            // The negative offset puts the title 100 pixels above the first heading so it scrolls
            // in first; with a 600-pixel screen it starts at 650 - 100 = 550, already on screen.
            tempCaption.Y = -100;
            m_text.Add(tempCaption);

            // Design
            tempCaption = new Caption(0, 0, "Designed and Produced by", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            // Headings and their names sit 40 pixels apart, and each section starts 80 pixels
            // after the previous section's last name.
            tempCaption.Y = 0;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Morgan Hale", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 40;
            m_text.Add(tempCaption);

            // Writer
            tempCaption = new Caption(0, 0, "Writer", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 120;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Morgan Hale", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 160;
            m_text.Add(tempCaption);

            // Sprite Artist
            tempCaption = new Caption(0, 0, "Sprite Artist", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 240;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Morgan Hale", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 280;
            m_text.Add(tempCaption);

            // Comic
            tempCaption = new Caption(0, 0, "Comic Artist", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 360;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Riley Stone", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 400;
            m_text.Add(tempCaption);

            // Lead Programmer
            tempCaption = new Caption(0, 0, "Lead Programmer", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 480;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Casey Marsh", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 520;
            m_text.Add(tempCaption);

            // Additional Programmers
            tempCaption = new Caption(0, 0, "Additional Programmers", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 600;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Jordan Pike", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 640;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Taylor Reed", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 680;
            m_text.Add(tempCaption);

            // Sound Designer
            tempCaption = new Caption(0, 0, "Sound Designer", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 760;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Quinn Foster", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 800;
            m_text.Add(tempCaption);
            
            // Composer
            tempCaption = new Caption(0, 0, "Composer", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 880;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Quinn Foster", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 920;
            m_text.Add(tempCaption);

            //Testers
            tempCaption = new Caption(0, 0, "Testers", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 1000;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Riley Stone", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 1040;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Morgan Hale", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 1080;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Casey Marsh", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 1120;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Avery Brooks ", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 1160;
            m_text.Add(tempCaption);

            //Special Thanks
            tempCaption = new Caption(0, 0, "Special Thanks", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 1240;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Drew Palmer", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 1280;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Sam Whitfield", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 1320;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "Blake Norton", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 1360;
            m_text.Add(tempCaption);

            tempCaption = new Caption(0, 0, "All Car Washer Fans", 18);
            size = m_font.MeasureString(tempCaption.Text);
            tempCaption.X = (int)(Data.ScreenWidth / 2 - size.X / 2);
            tempCaption.Y = 1440;
            m_text.Add(tempCaption);

            #region Logo Setup
            logoImage = Content.Load<Texture2D>(@"..\Content\Graphics\Pen and Sword Logo");

            // Unlike the captions, the logo's Y is an absolute screen position not tied to m_y;
            // with a 600-pixel screen the last caption starts at 650 + 1440 = 2090, so the logo
            // trails it by 290 pixels.
            logoPosition = new Vector2(Data.ScreenWidth/2, 2380);
            // Used as the draw origin so logoPosition marks the logo's center rather than its
            // top-left corner.
            logoCenter = new Vector2(logoImage.Width / 2, logoImage.Height / 2);

            overlay = Globals.textureManager.CreateTexture(1, 1, Color.Black);
            #endregion

            // Starting 50 pixels below the bottom edge keeps the first heading at offset 0 hidden
            // until it scrolls in.
            m_y = Data.ScreenHeight + 50;
        }

        #region State Methods

        public override void Enter()
        {
            // Clears any cars left from a previous visit before the credits replay.
            m_carQueue.EmptyQueue();

            // Resets the scroll, the logo and the fade so re-entering starts from the bottom.
            m_y = Data.ScreenHeight + 50;
            logoPosition.Y = 2380;
            fadeOut = false;
            fadeOutTimer = 0;
            overlayAlpha = 0.0f;
        }

        public override void Exit()
        {
            // Stops any effects still playing so they do not carry into the next state.
            SoundManager.StopSoundFX();
        }       

        public override void Update(GameTime gameTime)
        {
            m_carQueue.Update(gameTime, 0);

            // Scroll speed is one pixel per update, tied to the update rate rather than elapsed
            // time.
            m_y = m_y - 1;

            if (!fadeOut) //If we aren't fading out then the logo needs to be moving
                logoPosition.Y--;

            // Counting down from 2380, the logo drops below 300 after 2081 updates; it is clamped
            // back to 300 and the fade begins.
            if(logoPosition.Y < 300) //Stop movement of the logo once it is high enough
            {
                logoPosition.Y = 300;
                fadeOut = true;
            }
            
            if(fadeOut)
            {
                fadeOutTimer += gameTime.ElapsedGameTime.TotalSeconds;

                if(fadeOutTimer > logoIdleTime) //If at the peak for enough time fade out and leave
                {
                    // Alpha ramps linearly from 0 over fadeOutTime once the idle time has passed;
                    // at 2.25 seconds it is (2.25 - 2.0) / 0.5 = 0.5, and it reaches 1 at 2.5
                    // seconds.
                    if (overlayAlpha < 1.0f)
                        overlayAlpha = (float)((fadeOutTimer-logoIdleTime) / fadeOutTime);
                    else
                    {
                        // This runs one update after alpha first reaches 1 or more, clamping it to
                        // exactly 1 before the state pops.
                        overlayAlpha = 1.0f;
                        Manager.PopState();
                    }
                }
            }
            else //Keep the overlay invisible until we are fading the logo out
                overlayAlpha = 0.0f;
        }

        public override void Draw(GameTime gameTime)
        {
            // Immediate mode draws in call order, so background, cars, text, logo and overlay
            // stack back to front as listed.
            m_spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            m_background.Draw(m_spriteBatch);
            m_carQueue.Draw(m_spriteBatch);

            // Each caption's screen Y is m_y plus its offset; captions already scrolled off the
            // top are still drawn every frame.
            for (int i = 0; i < m_text.Count; i++)
                m_spriteBatch.DrawString(m_text[i].Font, m_text[i].Text, new Vector2(m_text[i].X, m_y + m_text[i].Y), Color.White);

            m_spriteBatch.Draw(logoImage, logoPosition, null, Color.White, 0, logoCenter, 1f, SpriteEffects.None, 0);

            // The black pixel is stretched over a fixed 800 by 600 area and made translucent by
            // scaling white by overlayAlpha.
            if (fadeOut)
                m_spriteBatch.Draw(overlay, new Rectangle(0, 0, 800, 600), Color.White * overlayAlpha);

            m_spriteBatch.End();
        }
        #endregion

        #region New Input

        public override void ButtonReleased(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }

        public override void ButtonHeld(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }

        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            // Any newly pressed button leaves the credits at once, skipping the logo and fade;
            // released and held buttons do nothing.
            Manager.PopState();
        }

        #endregion
    }
}
