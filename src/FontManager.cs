/*
 * Loads three sizes of one font face when constructed and hands them out by face and size. The
 * constructor fills one Font value and changes only its size and font between Adds; because Font
 * is a struct, each Add stores its own copy.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher
{
    public class FontManager
    {
        // a public struct to hold the original font data
        public struct Font
        {
            public FontFace fontFace;
            public int size;
            public SpriteFont font;
        }

        List<Font> m_fonts;

        public FontManager()
        {
            m_fonts = new List<Font>();

            Font newFont;

            newFont.fontFace = FontFace.Porkys;

            newFont.size = 18;
            newFont.font = Globals.content.Load<SpriteFont>("Fonts\\Porkys18");
            m_fonts.Add(newFont);

            newFont.size = 12;
            newFont.font = Globals.content.Load<SpriteFont>("Fonts\\Porkys12");
            m_fonts.Add(newFont);

            newFont.size = 30;
            newFont.font = Globals.content.Load<SpriteFont>("Fonts\\Porkys30");
            m_fonts.Add(newFont);
        }

        public SpriteFont GetFont(FontFace fontFace, int size)
        {
            for (int i = 0; i < m_fonts.Count; ++i)
            {
                // Both face and size must match, so any other pair, such as Porkys at 24, falls
                // through to null.
                if (m_fonts[i].fontFace == fontFace && m_fonts[i].size == size)
                    return m_fonts[i].font;
            }
            return null;
        }
    }
}
