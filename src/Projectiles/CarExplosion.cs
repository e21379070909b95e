using System;
using Microsoft.Xna.Framework;

namespace CarWasher.Projectiles
{
    /// <summary>
    /// The blast shown when a car is destroyed. The car itself is charged and marked Destroyed by
    /// Car.DestroyCar; the explosion plays once over it, keeping to the car while it moves, then
    /// fades out. It can be made without a car, as C4 does when there is no car to destroy.
    /// </summary>
    public class CarExplosion : Projectile
    {
        /// <summary>
        /// The destroyed car, or null for an explosion on an empty spot.
        /// </summary>
        private Car car;
        private bool hasPlayed;
        private double fadeOutTime;

        /// <param name="position">The center of the blast</param>
        /// <param name="car">The car that blew up, or null</param>
        public CarExplosion(Vector2 position, Car car)
            : base(ProjectileType.CarExplosion)
        {
            this.car = car;
            SetAnimation(Direction.East, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = position;
        }

        public override void Update(GameTime gameTime)
        {
            // The blast stays on the wreck, which may still be driving along the queue.
            if (car != null && car.IsAlive)
            {
                m_sprite.Center = car.Center;
            }

            if (hasPlayed)
            {
                fadeOutTime += gameTime.ElapsedGameTime.TotalSeconds;
                // Fades alpha linearly over half a second, e.g. 0.2 s into the fade alpha is 0.6.
                m_sprite.Alpha = MathHelper.Clamp((float)(1 - (fadeOutTime / Config.Cars.ExplosionFadeOutTime)), 0f, 1f);
                if (m_sprite.Alpha == 0)
                {
                    Action = ProjectileAction.Done;
                }
                return;
            }

            animate(gameTime);
        }

        public override void Collide()
        {
            // Nothing stops an explosion.
        }

        protected override void animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
                return;

            m_animSequence++;

            // The blast plays once; it holds its last frame while fading out.
            if (m_animSequence >= m_currentAnim.Count)
            {
                m_animSequence = m_currentAnim.Count - 1;
                hasPlayed = true;
            }

            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }
    }
}
