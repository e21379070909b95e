using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher.GUI
{
    /// <summary>
    /// A button that is just a line of Porkys text. Its actions are raised as events with null
    /// event args.
    /// </summary>
    public class TextButton
    {
        #region Private Fields
        private Caption m_caption;
        private Rectangle m_bounds;
        private bool m_isMouseOver;
        #endregion

        #region Events
        public event EventHandler Activate;
        #endregion

        #region Properties
        /// <summary>
        /// Where the text is drawn and its measured size.
        /// </summary>
        public Rectangle Bounds
        {
            get { return m_bounds; }
        }

        /// <summary>
        /// A highlighted button is drawn in yellow by Draw(SpriteBatch).
        /// </summary>
        public bool IsMouseOver
        {
            get { return m_isMouseOver; }
            set { m_isMouseOver = value; }
        }
        #endregion

        #region Constructors
        public TextButton()
            : this("", Vector2.Zero, false, 18)
        {
        }

        /// <summary>
        /// Like Caption, a centred button has its middle at the position; otherwise the position
        /// is its top left corner.
        /// </summary>
        public TextButton(string text, Vector2 position, bool centered, int fontSize)
        {
            m_caption = new Caption((int)position.X, (int)position.Y, text, fontSize, centered);

            Vector2 size = m_caption.Font.MeasureString(m_caption.Text);
            m_bounds = new Rectangle(m_caption.X, m_caption.Y, (int)size.X, (int)size.Y);
        }
        #endregion

        #region Public Methods
        public void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, m_isMouseOver ? Color.Yellow : Color.Black);
        }

        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            spriteBatch.DrawString(m_caption.Font, m_caption.Text, new Vector2(m_caption.X, m_caption.Y), color);
        }

        /// <summary>
        /// This does nothing if no handler is subscribed.
        /// </summary>
        public void PerformActivate()
        {
            if (Activate != null)
                Activate(this, null);
        }
        #endregion
    }
}
