using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Graphics;

namespace CarWasher
{
    /// <summary>
    /// Base of everything that lives on the play field: cars, the player, ninjas, projectiles and
    /// upgrades. It holds the sprite, the alive flag the collision manager filters on, and the
    /// position to go back to when a move is undone.
    /// </summary>
    public abstract class Entity
    {
        #region Members

        private EntityType m_type;

        protected Sprite m_sprite;
        /// <summary>
        /// Folder the sprite sheets are loaded from; subclasses load m_spritePath + m_spriteFile,
        /// with m_spriteFile taken from their XML data.
        /// </summary>
        protected string m_spritePath = "..\\Content\\Graphics\\";
        protected string m_spriteFile;
        protected bool m_isAlive;
        protected Vector2 m_lastPosition;

        #endregion

        #region Properties

        public EntityType Type
        {
            get { return m_type; }
        }

        /// <summary>
        /// Once false, the collision manager drops the entity on its next test.
        /// </summary>
        public bool IsAlive
        {
            get { return m_isAlive; }
            set { m_isAlive = value; }
        }

        /// <summary>
        /// The top-left corner of the sprite in game space.
        /// </summary>
        public virtual Vector2 Position
        {
            get { return m_sprite.Position; }
        }

        public virtual Sprite Sprite
        {
            get { return m_sprite; }
        }

        #endregion

        #region Constructor

        protected Entity(EntityType type)
        {
            m_type = type;
            m_isAlive = true;
        }

        #endregion

        #region Methods

        public abstract void Update(GameTime gameTime);

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            m_sprite.Draw(spriteBatch);
        }

        /// <summary>
        /// Puts the sprite back where it was before the last move, undoing a move that ran into
        /// something.
        /// </summary>
        public virtual void MoveBack()
        {
            m_sprite.Position = m_lastPosition;
        }

        /// <summary>
        /// Shallow copy: the sprite and any lists are shared with the original.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
}
