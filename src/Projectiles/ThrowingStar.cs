using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher.Projectiles
{
    /// <summary>
    /// A throwing star aimed at one of the player's washing spots. It kills the player if he is
    /// still standing on that spot when it lands; the only defence is to be elsewhere, or to have
    /// it strike something else on the way.
    /// </summary>
    public class ThrowingStar : Projectile
    {
        /// <summary>
        /// The spot the star was thrown at
        /// </summary>
        Vector2 targetPosition;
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
        /// Bool for if the star hit something before reaching its target
        /// </summary>
        bool missed = false;

        /// <param name="position">The point the star is thrown from</param>
        /// <param name="target">The spot it flies to</param>
        public ThrowingStar(Vector2 position, Vector2 target)
            : base(ProjectileType.NinjaStar)
        {
            targetPosition = target;
            // Target is fixed at launch; the star flies straight to that point.
            m_moveDirection = Vector2.Normalize(target - position);
            m_moveSpeed = Config.Projectiles.ThrowingStar.MovementSpeed;

            Direction = m_moveDirection.X < 0 ? Direction.West : Direction.East;
            SetAnimation(Direction, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = position;
            Sound.SoundManager.PlayCue("FlyingProjectile");
        }

        public override void Update(GameTime gameTime)
        {
            //check for target hit
            if (Action == ProjectileAction.Move && Vector2.Distance(Sprite.Center, targetPosition) < 5f)
            {
                m_sprite.Center = targetPosition;
                Action = ProjectileAction.Hit;
                m_moveSpeed = 0f;

                // The washing spots are the player's exact positions, so standing on the one
                // aimed at means being hit.
                if (!missed && Globals.player.Position == targetPosition)
                {
                    Globals.player.Kill();
                }
            }
            //check for animation done
            if (Action == ProjectileAction.Hit && (m_currentAnim == null || m_animSequence == m_currentAnim.Count - 1))
            {
                Action = ProjectileAction.Done;
                return;
            }

            m_sprite.Position += m_moveDirection * m_moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            animate(gameTime);
        }

        public override void Collide()
        {
            base.Collide();
            // Stuck in whatever it struck, so it can no longer reach the player.
            missed = true;
        }
    }
}
