using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Design;
using CarWasher;

namespace CarWasher.Graphics
{
    /// <summary>
    /// Draws a rectangle of a texture with position, tint, alpha, rotation and scale.
    /// </summary>
    public class Sprite
    {
        #region Properties

        private Texture2D texture;

        private Vector2 position = Vector2.Zero;

        public float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        /// <summary> The position of the sprite in game space </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        private Vector2 centerOfRotation = Vector2.Zero;
        private float rotation;

        /// <summary> The scaled height of the sprite texture </summary>
        public int Height
        {
            // Height and Width scale the whole texture, not CurrentFrame, and truncate; a 33-pixel
            // texture at scale 0.5 reports 16.
            get { return (int)(texture.Height * scale); }
        }

        /// <summary> The scaled width of the sprite texture </summary>
        public int Width
        {
            get { return (int)(texture.Width * scale); }
        }

        /// <summary> The point, relative to the sprite's frame, around which the sprite is rotated.</summary>
        public Vector2 CenterOfRotation
        {
            get { return centerOfRotation; }
            set { centerOfRotation = value; }
        }

        /// <summary> Get/Set the position using the sprite's center coordinates </summary>
        public Vector2 Center
        {
            get
            {
                // Center and Bounds use the unscaled frame size, so they disagree with Width and
                // Height when Scale is not 1. Integer halving truncates: a 33-wide frame gives 16.
                return position + 
                    new Vector2((float)(currentFrame.Width / 2), 
                        (float)(currentFrame.Height / 2));
            }
            set
            {
                position = value - 
                    new Vector2((float)(currentFrame.Width / 2),
                        (float)(currentFrame.Height / 2));
            }
        }

        private float scale = 1f;
        private Color color = Color.White;

        private float alpha = 1f;
        private bool isFadingIn = false;
        private bool isFadingOut = false;
        private byte fadeFactor = 0;

        /// <summary> Sets the color of the sprite, this can be used to tint the sprites or have 
        /// one sprite drawn using multiple colors without needing additional textures. </summary>
        public Color Color
        {
            // The stored colour is multiplied by alpha on read, so alpha 0.5 halves every channel,
            // matching premultiplied-alpha blending.
            get { return color * alpha; }
            set
            {
                color = value;
            }
        }

        /// <summary>The rectangle that describes the sprite's placement and size in game space.</summary>
        public Rectangle Bounds
        {
            get
            {
                return new Rectangle((int)position.X, (int)position.Y, currentFrame.Width, currentFrame.Height);
            }
        }

        private Rectangle currentFrame;

        /// <summary> The rectangle in the texture that defines the sprite image to be drawn. </summary>
        public Rectangle CurrentFrame
        {
            get { return currentFrame; }
            set { currentFrame = value; }
        }

        /// <summary> The value of rotation is the number of radians that the sprite has rotated around its 
        /// center of rotation from its original orientation.  Increasing this value will make the sprite
        /// appear to rotate clockwise while decreasing it will appear to rotate 
        /// counterclockwise.</summary>
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>Determines how much the sprite is scaled up or down when drawn</summary>
        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Texture2D Texture
        {
            get { return texture; }
        }
        #endregion

        public Sprite(Texture2D spriteTexture)
        {
            texture = spriteTexture;
            // The frame defaults to the whole texture; the texture must not be null or this
            // throws.
            currentFrame = new Rectangle(0, 0, texture.Width, texture.Height);
            centerOfRotation = new Vector2(0, 0);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, SpriteEffects.None);
        }

        public virtual void Draw(SpriteBatch spriteBatch, SpriteEffects spriteEffect)
        {
            spriteBatch.Draw(Texture, Position, CurrentFrame, Color, Rotation, CenterOfRotation, Scale, spriteEffect, 0f);
        }

        #region Cloning

        public virtual object Clone()
        {
            // The clone is shallow, so the copy shares the same Texture2D as the original.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
