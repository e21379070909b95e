using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CarWasher.Graphics;

namespace CarWasher
{
    /// <summary>
    /// Class that handles how textures are loaded and distributed throughout the program
    /// </summary>
    public class TextureManager
    {
        /// <summary>
        /// A cached texture together with the name it was loaded under.
        /// </summary>
        public struct Texture
        {
            public String filename;
            public Texture2D texture;
        }

        #region Members
        List<Texture> m_textures;
        #endregion Members

        #region Constructors
        public TextureManager()
        {
            m_textures = new List<Texture>();
        }
        #endregion Constructors

        /// <summary>
        /// Gets a texture from the content folder
        /// </summary>
        /// <param name="filename">The location of the file. Should be relative from the project</param>
        /// <returns>A texture2D from the given file path</returns>
        public Texture2D LoadTexture(String filename)
        {
            Texture newTexture;
            if (filename.Length > 0)
            {
                foreach (Texture tex in m_textures)
                {
                    if (filename == tex.filename)
                    {
                        return tex.texture;
                    }
                }
                newTexture.filename = filename;
                newTexture.texture = Globals.content.Load<Texture2D>(filename);
                m_textures.Add(newTexture);
                return newTexture.texture;
            }
            return null;
        }

        /// <summary>
        /// Creates a texture filled with a single color
        /// </summary>
        /// <param name="width">The width of the texture.</param>
        /// <param name="height">The height of the texture.</param>
        /// <param name="color">The color to fill the texture with.</param>
        /// <returns>The filled texture.</returns>
        public Texture2D CreateTexture(int width, int height, Color color)
        {
            Texture2D texture = new Texture2D(Globals.game.GraphicsDevice, width, height);
            Color[] colors = new Color[width * height];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = color;
            }

            texture.SetData<Color>(colors);

            return texture;
        }
    }//end TextureManager class
}
