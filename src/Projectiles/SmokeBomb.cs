using System;
using Microsoft.Xna.Framework;

namespace CarWasher.Projectiles
{
    /// <summary>
    /// The smoke bomb ninja's bomb. It flies to its target and bursts there into a cloud of smoke
    /// that hides what is under it for its life span, fading out over the last
    /// Config.Projectiles.SmokeBomb.FadeOutTime of it. The projectile manager keeps it out of the
    /// collision manager and draws it on top, so nothing blocks it.
    /// </summary>
    public class SmokeBomb : Projectile
    {
        /// <summary>
        /// The position the bomb bursts at
        /// </summary>
        Vector2 targetPosition;
        /// <summary>
        /// How long the cloud shows, in milliseconds
        /// </summary>
        int lifeSpan;
        /// <summary>
        /// How long the cloud has shown, in milliseconds
        /// </summary>
        int elapsedMS;

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="position">The position to start from</param>
        /// <param name="target">The position to burst at</param>
        /// <param name="lifeSpan">How long the cloud shows, in milliseconds</param>
        public SmokeBomb(Vector2 position, Vector2 target, int lifeSpan)
            : base(ProjectileType.SmokeBomb)
        {
            targetPosition = target;
            this.lifeSpan = lifeSpan;
            m_moveDirection = Vector2.Normalize(target - position);
            m_moveSpeed = 180f;

            SetAnimation(m_moveDirection.X < 0 ? Direction.West : Direction.East, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = position;
            Sound.SoundManager.PlayCue("FlyingProjectile");
        }

        public override void Update(GameTime gameTime)
        {
            //check for target hit
            if (Action == ProjectileAction.Move && Vector2.Distance(Sprite.Center, targetPosition) < 5f)
            {
                // The cloud's first frame is set before centering, so the cloud sits on the
                // target whatever its size.
                Action = ProjectileAction.Hit;
                m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
                m_sprite.Center = targetPosition;
                m_moveSpeed = 0f;
            }

            if (Action == ProjectileAction.Hit)
            {
                elapsedMS += gameTime.ElapsedGameTime.Milliseconds;
                // Fully opaque until the fade-out time is all that is left, then fades linearly to
                // nothing at the end of the life span.
                m_sprite.Alpha = MathHelper.Clamp((float)(lifeSpan - elapsedMS) / Config.Projectiles.SmokeBomb.FadeOutTime, 0f, 1f);
                if (elapsedMS >= lifeSpan)
                {
                    Action = ProjectileAction.Done;
                    return;
                }
            }

            m_sprite.Position += m_moveDirection * m_moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            animate(gameTime);
        }
    }
}
