/*
 * Base for GUI elements, holding a name, a position and a visibility flag that starts as true; the
 * fields are protected so derived controls can read and move them directly.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using CarWasher.Graphics;

namespace CarWasher.GUI
{
    public class GUIComponent
    {
        #region Private Fields
        protected string m_name;
        protected Vector2 m_position;
        protected bool m_isVisible = true;
        #endregion


        #region Properties
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public Vector2 Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        public bool IsVisible
        {
            get { return m_isVisible; }
            set { m_isVisible = value; }
        }
        #endregion


        #region Public Methods
        public virtual object Clone()
        {
            // Shallow copy; reference fields are shared with the original.
            return this.MemberwiseClone();
        }
        #endregion
    }
}
