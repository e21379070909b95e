/*
 * A labelled menu entry that holds its text, disabled flag, screen bounds and font, and raises
 * Activate, Expand or Collapse when the matching Perform method is called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace CarWasher.Menus
{
    public class MenuItem
    {
        public event EventHandler Activate, Expand, Collapse;


        private string itemText;
        private bool isDisabled;
        private Rectangle bounds;
        private SpriteFont font;

        public SpriteFont Font
        {
            get { return font; }
            set { font = value; }
        }

        public Rectangle Bounds
        {
            get 
            { 
                return this.bounds; 
            }
            set 
            {
                bounds = value; 
            }
        }

        public MenuItem(string text)
        {
            this.ItemText = text;
            // Every item starts with the Porkys face at size 24 from the shared font manager;
            // assign Font afterwards to change it.
            this.font = Globals.fontManager.GetFont(FontFace.Porkys, 24);
        }

        public string ItemText
        {
            get { return itemText; }
            set { itemText = value; }
        }

        public bool IsDisabled
        {
            get { return isDisabled; }
            set { isDisabled = value; }
        }

        /// <summary>
        /// Raises Activate with this item as sender and null event args; with no subscribers it
        /// does nothing. The disabled flag is not consulted here.
        /// </summary>
        public void PerformActivate()
        {
            if (Activate != null)
                Activate(this, null);
        }

        /// <summary>
        /// Expand and Collapse follow the same pattern as Activate.
        /// </summary>
        public void PerformExpand()
        {
            if (Expand != null)
                Expand(this, null);
        }

        public void PerformCollapse()
        {
            if (Collapse != null)
                Collapse(this, null);
        }
    }
}
