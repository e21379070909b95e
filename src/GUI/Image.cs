/*
 * Holds one texture region with a screen position, visibility flag and optional rotation, and
 * draws it through a SpriteBatch. The texture is fetched from the global texture manager only when
 * Init runs, so ImageFilename must be set before Init; until then Draw skips the image. Rotation
 * and pivot are write-only and feed straight into Draw's choice of overload.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace CarWasher.GUI
{
    /// <summary>
    /// A simple image or sprite to be drawn on the screen.
    /// 
    /// Also contains some functionality to perform rotations.
    /// </summary>
    public class Image
    {
        protected string m_name;
        public string ImageFilename = "";
        protected Texture2D m_image;
        protected Rectangle m_frame;
        protected Vector2 m_position;
        protected bool m_isVisible = true;

        protected float m_rotation;
        protected Vector2 m_centerOfRotation;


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
        public Rectangle Frame
        {
            get { return m_frame; }
            set { m_frame = value; }
        }
        public bool IsVisible
        {
            get { return m_isVisible; }
            set { m_isVisible = value; }
        }

        public float Rotation
        {
            set { m_rotation = value; }
        }

        public Vector2 CenterOfRotation
        {
            set { m_centerOfRotation = value; }
        }


        public Image()
        {
        }


        public void Init()
        {
            m_image = Globals.textureManager.LoadTexture(ImageFilename);
        }


        public void Draw(SpriteBatch spriteBatch)
        {
            if (m_image != null && IsVisible)
            {
                // With a non-zero angle the image is drawn at Position plus the pivot, using the
                // pivot as origin, so the unrotated top-left stays at Position and the image turns
                // about that pivot; an angle of exactly zero takes the plain overload.
                if (m_rotation == 0)
                    spriteBatch.Draw(m_image, m_position, m_frame, Color.White);
                else
                    spriteBatch.Draw(m_image, m_position + m_centerOfRotation, m_frame,
                                     Color.White, m_rotation, m_centerOfRotation, 1.0f, SpriteEffects.None, 0);
            }
        }

        public virtual object Clone()
        {
            // Shallow copy: the clone shares the same texture reference, while position, frame,
            // visibility and rotation are copied as values.
            return MemberwiseClone();
        }
    }
}
