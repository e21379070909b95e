/*
 * Runs a projectile that flies at a fixed speed toward a point and splats on arrival, gluing the
 * player if they are still there. Within 5 units of the target, Update switches to Hit and freezes
 * on index 1, where animate stops advancing. There it either glues the player once and ends as
 * Done on the next update, or ends straight away. A collision moves the target to the bomb's own
 * position and marks a miss, so that splat never glues.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher.Projectiles
{
    public class GlueBomb : Projectile
    {
        /// <summary>
        /// The position to target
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
        /// Bool for if the projectile missed its target and hit something else
        /// </summary>
        bool missed = false;
        /// <summary>
        /// Bool for if the bomb has hit the player yet
        /// </summary>
        bool hasHit = false;

        public GlueBomb(Vector2 position, Vector2 target)
            :base(ProjectileType.GlueBomb)
        {
            targetPosition = target;
            m_moveDirection = Vector2.Normalize(target-position);
            m_moveSpeed = Config.Projectiles.GlueBomb.MovementSpeed;

            // Facing follows the sign of horizontal travel; straight up or down counts as East.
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
                // Zero speed keeps the bomb where it landed.
                Action = ProjectileAction.Hit;
                Sound.SoundManager.PlayCue("Sticky Splat");
                m_moveSpeed = 0f;
            }
            //check for animation done
            if (Action == ProjectileAction.Hit && m_animSequence == 1)
            {
                // The player must be within 2 units of the aimed point. A player who moved 3 units
                // after the throw is not glued, and the bomb just ends.
                if (Vector2.Distance(targetPosition, Globals.player.Sprite.Center) < 2f && !missed && !hasHit)
                {
                    Globals.player.StartGluedState();
                    hasHit = true;
                }
                else
                {
                    // Returning skips movement and animation on this final update.
                    Action = ProjectileAction.Done;
                    return;
                }
            }
            
            m_sprite.Position += m_moveDirection * m_moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            animate(gameTime);
        }
        public override void Collide()
        {
            base.Collide();
            // The target moves to the current spot, so a bomb still in Move sees distance 0 on its
            // next Update and enters Hit right there.
            targetPosition = Sprite.Center;
            Sound.SoundManager.PlayCue("Sticky Splat");
            missed = true;
        }
        protected override void animate(GameTime gameTime)
        {
            // Freezing on index 1 during Hit keeps Update's decision running until it sets Done.
            if (Action == ProjectileAction.Hit && m_animSequence == 1)
                return;
            base.animate(gameTime);
        }
    }
}
