/*
 * Draws a non-interactive element made from an optional background image, an optional foreground
 * image and optional text in an 18 point font, and draws nothing while hidden. The images draw at
 * their own positions, while the text is placed relative to the label's Position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace CarWasher.GUI
{
    /// <summary>
    /// A non-interactive element - basically a bunch
    /// of images and text slapped together into one
    /// bigger sub-image.
    /// </summary>
    public class Label : GUIComponent
    {
        protected Image m_background;
        protected Image m_foreground;
        protected SpriteFont m_font;

        protected bool m_hasText;
        protected string m_text;

        public Image Background
        {
            get { return m_background; }
            set { m_background = value; }
        }
        public Image Foreground
        {
            get { return m_foreground; }
            set { m_foreground = value; }
        }
        /// <summary>
        /// Draw checks m_hasText rather than the string, so assigning an empty string turns text
        /// drawing off and any other value turns it on.
        /// </summary>
        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value;
                if (!value.Equals(""))
                    m_hasText = true;
                else
                    m_hasText = false;
            }
        }


        public Label()
        {
            m_font = Globals.fontManager.GetFont(FontFace.Porkys, 18);
        }


        public void Draw(SpriteBatch spriteBatch)
        {
            if (!IsVisible)
                return;

            if (m_background != null)
                m_background.Draw(spriteBatch);
            if (m_foreground != null)
                m_foreground.Draw(spriteBatch);


            if (m_hasText)
            {
                Vector2 offset = new Vector2(0, 0);
                Vector2 strSize = m_font.MeasureString(Text);

                // The text is centred in the background frame; with no background it starts at the
                // label's position.
                if (m_background != null)
                {
                    // For example, a 200 by 40 frame and a 120 by 20 string give an offset of (40,
                    // 10).
                    offset.X = (m_background.Frame.Width - strSize.X) / 2.0f;
                    offset.Y = (m_background.Frame.Height - strSize.Y) / 2.0f;
                }

                spriteBatch.DrawString(m_font, Text, Position + offset, Color.Black);
            }
        }

        public override object Clone()
        {
            // Shallow copy: the clones share the same Background and Foreground Image objects, so
            // moving one clone's image also moves the other's.
            return MemberwiseClone();
        }
    }
}
