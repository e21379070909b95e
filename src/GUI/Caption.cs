/*
 * Holds a text string and its position in a Porkys font of the chosen size. When centered is set,
 * the given point becomes the middle of the text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher.GUI
{
    public class Caption
    {
        public int X;
        public int Y;
        public string Text;
        public SpriteFont Font;

        public Caption(int x, int y, string text, int fontSize, bool centered = false)
        {
            X = x;
            Y = y;
            Text = text;
            Font = Globals.fontManager.GetFont(FontFace.Porkys, fontSize);

            // Centering moves the corner back by half the measured size: text 100 by 30 placed at
            // (400, 300) starts at (350, 285).
            if (centered)
            {
                Vector2 dims = Font.MeasureString(Text);
                X -= (int)dims.X / 2;
                Y -= (int)dims.Y / 2;
            }
        }
    }
}
