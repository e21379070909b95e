/*
 * Horizontal slider whose selector value runs from 0 to 1 and maps onto the bar's width. A mouse
 * press on the selector starts a drag, mouse moves set the value from the cursor's x, and a
 * release ends the drag. The selector's screen position is recomputed in Draw, and the press test
 * uses that last drawn position.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace CarWasher.GUI
{
    public class Slider
    {
        #region Private Fields
        private Image m_bar;
        private Image m_selector;
        private Vector2 m_position;

        private float m_selectorValue;
        private bool m_isSelected; // Mouse button is down and dragging selector
        #endregion


        #region Properties
        public bool IsSelected
        {
            get { return m_isSelected; }
        }

        public float SelectorValue
        {
            get { return m_selectorValue; }
            // Clamps to the range 0 to 1, so a drag past either end pins the selector there.
            set 
            {
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 1.0f)
                {
                    value = 1.0f;
                }

                m_selectorValue = value;
            }
        }
        #endregion


        #region Constructor(s)
        public Slider(Vector2 position)
        {
            m_position = position;
            m_selectorValue = 0.5f;

            m_bar = Data.GetGUIImage("SliderBar");
            m_bar.Position = position;

            m_selector = Data.GetGUIImage("SliderSelector");
            m_selector.Position = position;
        }
        #endregion


        #region Public Methods
        public void Draw(SpriteBatch spriteBatch)
        {
            m_bar.Draw(spriteBatch);
            // Example: bar width 200 and value 0.25 put the selector 50 pixels right of the slider
            // position.
            m_selector.Position = m_position + new Vector2(m_bar.Frame.Width * m_selectorValue, 0);
            m_selector.Draw(spriteBatch);
        }

        public void MouseButtonUp(int x, int y, MouseButtons button, int scrollValue)
        {
            m_isSelected = false;
        }

        public void MouseButtonDown(int x, int y, MouseButtons button, int scrollValue)
        {
            Rectangle selectorBounds = new Rectangle((int)m_selector.Position.X, (int)m_selector.Position.Y, 
                                                     m_selector.Frame.Width, m_selector.Frame.Height);

            if (selectorBounds.Contains(x, y))
            {
                m_isSelected = true;
            }
        }

        public void MouseMoved(int x, int y, MouseButtons button, int scrollValue)
        {
            if (m_isSelected)
            {
                // Example: slider at x 100, bar width 200, cursor at 150 gives 0.25; cursor at 400
                // gives 1.5, clamped to 1.
                SelectorValue = ((float)x - m_position.X)/m_bar.Frame.Width;
            }
        }
        #endregion
    }
}
