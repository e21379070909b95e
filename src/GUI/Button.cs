/*
 * Builds a clickable GUI element from an optional background image, extra images and text
 * captions, all placed relative to one position. The background's frame sets the bounds that
 * caption text is wrapped against, so the background should be set before captions are added. Draw
 * renders the background, then the images, then the captions. PerformActivate raises the Activate
 * delegate for whatever input code calls it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Graphics;

namespace CarWasher.GUI
{
    public class Button : GUIComponent
    {
        #region Private Fields
        /// <summary>
        /// Screen rectangle copied from the background frame and moved to the button position; a
        /// null background gives a 1 by 1 rectangle at the origin.
        /// </summary>
        private Rectangle m_bounds;
        private bool m_isDown;

        private Image m_background;
        private List<Image> m_images;
        private List<Caption> m_text;
        #endregion


        #region Properties
        /// <summary>
        /// Hides the base Position, so code that holds the button as a GUIComponent sets only the
        /// stored position and moves no images.
        /// </summary>
        public new Vector2 Position
        {
            get { return m_position; }
            set 
            { 
                // Move the background
                if (m_background != null)
                {
                    m_background.Position = value;
                }

                // Move all the images
                for (int i = 0; i < m_images.Count; i++)
                {
                    // Keeps each image's offset from the button. Example: button at (100,100),
                    // image at (110,120), moved to (200,50) puts the image at (210,70).
                    m_images[i].Position = value + (m_images[i].Position - m_position);
                }

                // Save the position
                m_position = value;
            }
        }

        public Image Background
        {
            get { return m_background; }
        }

        public Rectangle Bounds
        {
            get { return m_bounds; }
            set { m_bounds = value; }
        }

        public bool IsDown
        {
            get { return m_isDown; }
            set { m_isDown = value; }
        }

        public List<Caption> Text
        {
            get { return m_text; }
            set { m_text = value; }
        }
        #endregion


        #region Events
        /// <summary>
        /// A public delegate field rather than an event, so assigning to it replaces any earlier
        /// handler.
        /// </summary>
        public EventHandler Activate;
        #endregion

        #region Constructors
        public Button(string name)
        {
            m_name = name;

            // Initialize lists
            m_background = new Image();
            m_images = new List<Image>();
            m_text = new List<Caption>();
        }

        public Button(string name, Image background, Vector2 position)
        {
            m_name = name;
            // The position is stored before SetBackground because that method copies it into the
            // background and the bounds.
            m_position = position;
            SetBackground(background);

            // Initialize lists
            m_images = new List<Image>();
            m_text = new List<Caption>();
        }
        #endregion


        #region Public Methods
        public void SetBackground(Image bg)
        {
            m_background = bg;
            
            if (m_background != null)
            {
                m_background.Position = m_position;

                // Set the bounds
                m_bounds = m_background.Frame;
                m_bounds.Location = new Point((int)Position.X, (int)Position.Y);
            }
            else
            {
                m_bounds = new Rectangle(0, 0, 1, 1);
            }
        }

        public void AddImage(Image img, Vector2 offset)
        {
            img.Position = m_position + offset;
            m_images.Add(img);
        }

        public void AddCaption(int positionX, int positionY, string text, int fontSize, bool center = false)
        {
            // The text is wrapped against the current Bounds width before it is stored.
            m_text.Add(new Caption(positionX, positionY, FormatString(text, fontSize), fontSize, center));
        }

        /// <summary>
        /// Wraps words greedily: each word is tried on the text so far and goes on a new line when
        /// the measured width would pass Bounds.Width minus 20. The result starts with a space or a
        /// newline before the first word. With a 1 by 1 bounds the limit is -19, so every word gets
        /// its own line.
        /// </summary>
        public string FormatString(string text, int fontSize)
        {
            string newString = "";
            string[] words = text.Split(' ');
            SpriteFont font = Globals.fontManager.GetFont(FontFace.Porkys, fontSize);

            for (int i = 0; i < words.Length; i++)
            {
                string testString = newString + words[i] + " ";

                // Check the size of the string
                if (font.MeasureString(testString).X > (Bounds.Width - 20))
                {
                    // Add a new line before the word
                    newString += "\n" + words[i];
                }
                else
                {
                    newString += " " + words[i];
                }
            }
            return newString;
        }

        public void ClearImages()
        {
            m_images.Clear();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (IsVisible)
            {
                // Draw the background
                if (m_background != null) m_background.Draw(spriteBatch);

                // Draw all the images
                for (int i = 0; i < m_images.Count; i++)
                {
                    if (m_images[i] != null) m_images[i].Draw(spriteBatch);
                }

                // Draw all the text
                for (int i = 0; i < Text.Count; i++)
                {
                    // Caption coordinates are offsets from the button position, while images carry
                    // their own absolute positions.
                    spriteBatch.DrawString(m_text[i].Font, m_text[i].Text, 
                        m_position + new Vector2(m_text[i].X, m_text[i].Y),Color.Black);
                }
            }
        }

        public void PerformActivate()
        {
            if (Activate != null) Activate(this, null);
        }

        public override object Clone()
        {
            // Shallow copy: the clone shares the background, the image list and the caption list
            // with this button.
            return this.MemberwiseClone();
        }
        #endregion

    }
}
