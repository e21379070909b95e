/*
 * Runs a projectile that flies in a straight line at the configured speed and carries a configured
 * dirtiness. It faces West or East by the sign of its horizontal motion. A collision plays douse
 * and explosion sounds. Once Action is Hit and the animation reaches index 2, it ends as Done.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher.Projectiles
{
    public class Shuriken : Projectile
    {
        /// <summary>
        /// The direction the projectile is pointing at
        /// </summary>
        Direction m_direction;
        public override Direction Direction
        {
            get { return m_direction; }
            set { m_direction = value; }
        }
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="position">The position to start from</param>
        /// <param name="moveDirection">The direction to move to</param>
        public Shuriken(Vector2 position, Vector2 moveDirection)
            :base(ProjectileType.Shuriken)
        {
            // The vector is used as given, without normalizing, so its length scales the speed:
            // (2, 0) moves twice MovementSpeed units per second.
            m_moveDirection = moveDirection;
            m_moveSpeed = Config.Projectiles.Shuriken.MovementSpeed;

            Direction = moveDirection.X < 0 ? Direction.West : Direction.East;
            SetAnimation(Direction, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = position;
            m_dirtiness = Config.Projectiles.Shuriken.Dirtiness;
            
            Sound.SoundManager.PlayCue("FlyingProjectile");
        }
        /// <summary>
        /// Defines what to happen when this projectile collides
        /// </summary>
        public override void Collide()
        {
            base.Collide();
            Sound.SoundManager.PlayCue("FlameDouse");
            Sound.SoundManager.PlayCue("SmallExplosion");
        }
        public override void Update(GameTime gameTime)
        {
            // Returning before the move leaves the shuriken in place on its last update.
            if (Action == ProjectileAction.Hit && m_animSequence == 2)
            {
                Action = ProjectileAction.Done;
                return;
            }
            m_sprite.Position += m_moveDirection * m_moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            animate(gameTime);
        }
        protected override void animate(GameTime gameTime)
        {
            // Frame time builds up until it reaches the current entry's FrameTimeMS. The index
            // then advances and wraps to 0, so every animation loops, and the counter clears.
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
            //animate
            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
                return;
            //next frame
            ++m_animSequence;
            //repeted 
            if (m_animSequence >= m_currentAnim.Count)
            {
                m_animSequence = 0;
            }
            //set the frame
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }
    }
}
