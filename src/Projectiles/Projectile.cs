/*
 * Base for every projectile, set up like the ninja base: construction reads the projectile's data
 * entry, groups its sprite frames into animations keyed by facing and action, and loads the
 * sprite. SetAnimation switches m_currentAnim and shows the new animation's first frame, and
 * animate loops the current animation by per-frame times. Movement state and m_dirtiness are kept
 * here for subclasses and callers, while Collide and Kill are the hooks for hitting something and
 * being removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CarWasher.Ninjas;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CarWasher.Graphics;

namespace CarWasher.Projectiles
{
    public abstract class Projectile : Entity
    {

        protected int m_frameTimeMS;
        protected int m_animSequence;
        protected ProjectileType m_projectileType;

        protected Vector2 m_moveDirection;
        protected float m_moveSpeed;

        protected float m_dirtiness;

        public ProjectileType ProjectileType
        {
            get { return m_projectileType; }
        }

        protected ProjectileAnimationType m_currentAnimType = new ProjectileAnimationType(Direction.Invalid, ProjectileAction.None);
        public Dictionary<ProjectileAnimationType, List<AnimationFrame>> AnimFrames = new Dictionary<ProjectileAnimationType, List<AnimationFrame>>();

        protected List<AnimationFrame> m_currentAnim;

        public ProjectileAction Action
        {
            get { return m_currentAnimType.action; }
            set { SetAnimation(Direction, value); }
        }

        /// <summary>
        /// An override replaces this getter and setter, so Action's setter then passes the
        /// override's facing into SetAnimation, as PoisonDart does.
        /// </summary>
        public virtual Direction Direction
        {
            get { return m_currentAnimType.direction; }
            set { SetAnimation(value, Action); }
        }

        public float MoveSpeed
        {
            get { return m_moveSpeed; }
            set { m_moveSpeed = value; }
        }



        public Vector2 MoveDirection
        {
            get { return m_moveDirection; }
        }

        public float Dirtiness
        {
            get { return m_dirtiness; }
        }

        public Projectile(ProjectileType projectileType)
            : base(EntityType.Projectile)
        {
            m_projectileType = projectileType;
            // Data load must come first because it sets m_spriteFile.
            getXmlData();
            m_sprite = new Sprite(Globals.textureManager.LoadTexture(m_spritePath + m_spriteFile));
        }

        public virtual void Kill()
        {


            m_isAlive = false;
        }

        public virtual void Collide()
        {

            // Switches to the Hit animation for the current facing and stops the projectile in
            // place.
            Action = ProjectileAction.Hit;
            m_moveSpeed = 0;
        }

        protected virtual void animate(GameTime gameTime)
        {
            // With FrameTimeMS 100 and 16 ms updates, the frame advances on the seventh update
            // (112 >= 100); the timer then resets to 0 and the 12 ms overshoot is dropped.
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
                return;

            m_animSequence++;

            if (m_animSequence >= m_currentAnim.Count)
                m_animSequence = 0;

            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;

            m_frameTimeMS = 0;
        }

        public void SetAnimation(Direction direction, ProjectileAction action)
        {
            ProjectileAnimationType at = new ProjectileAnimationType(direction, action);

            if (at == m_currentAnimType)
                return;

            m_currentAnimType = at;
            m_animSequence = 0;
            // A new animation restarts both the frame index and the timer.
            m_frameTimeMS = 0;

            List<AnimationFrame> setAnim;

            if (AnimFrames.TryGetValue(m_currentAnimType, out setAnim))
            {
                m_currentAnim = setAnim;
                // Each list built by getXmlData holds at least the frame that started it, so index
                // 0 exists.
                m_sprite.CurrentFrame = setAnim[0].Frame;
            }
            else
                m_currentAnim = null;
        }

        protected void getXmlData()
        {
            ProjectileSerial projectile = Data.GetProjectileData(m_projectileType);
            m_spriteFile = projectile.SpriteFile;

            // Grouping matches the ninja loader: a run of frames sharing one facing and action
            // becomes one list, i-- resumes at the next run, and later frames of a known key are
            // placed by 1-based Order.
            for (int i = 0; i < projectile.SpriteFrames.Count; i++)
            {
                ProjectileAnimationType at =
                    new ProjectileAnimationType(projectile.SpriteFrames[i].Facing, projectile.SpriteFrames[i].ProjectileAction);

                List<AnimationFrame> animation;

                if (AnimFrames.TryGetValue(at, out animation))
                {


                    if (animation.Count < projectile.SpriteFrames[i].Order)
                        animation.Add(projectile.SpriteFrames[i]);
                    else
                        animation[projectile.SpriteFrames[i].Order - 1] = projectile.SpriteFrames[i];
                }
                else
                {
                    animation = new List<AnimationFrame>();
                    for (; i < projectile.SpriteFrames.Count; i++)
                    {
                        if (projectile.SpriteFrames[i].Facing == at.direction &&
                            projectile.SpriteFrames[i].ProjectileAction == at.action)
                        {
                            animation.Add(projectile.SpriteFrames[i]);
                        }
                        else
                            break;
                    }

                    AnimFrames.Add(at, animation);
                    i--;
                }

            }
        }

        public override object Clone()
        {

            // Shallow copy: the clone shares AnimFrames and its frame lists with the original.
            return this.MemberwiseClone();
        }

    }
}
