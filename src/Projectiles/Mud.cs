using System;
using Microsoft.Xna.Framework;
using CarWasher.Sound;

namespace CarWasher.Projectiles
{
    /// <summary>
    /// Mud slung from a passing mud car. It flies in a straight line and dirties the car it hits;
    /// the player stops it with the sprayer.
    /// </summary>
    public class Mud : Projectile
    {
        /// <summary>
        /// The thrower sets the facing after construction, so it is kept apart from the animation
        /// key.
        /// </summary>
        private Direction m_direction;
        public override Direction Direction
        {
            set { m_direction = value; }
            get { return m_direction; }
        }

        /// <param name="position">The center the mud starts from</param>
        /// <param name="moveDirection">The unit direction to fly in</param>
        public Mud(Vector2 position, Vector2 moveDirection)
            : base(ProjectileType.Mud)
        {
            m_moveDirection = moveDirection;
            m_moveSpeed = Config.Projectiles.Mud.MovementSpeed;
            // Only the horizontal sign picks the animation; a zero X counts as East.
            Direction = (moveDirection.X < 0) ? Direction.West : Direction.East;
            SetAnimation(Direction, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = position;
            m_dirtiness = Config.Projectiles.Mud.Dirtiness;

            SoundManager.PlayCue("FlyingProjectile");
        }

        public override void Collide()
        {
            base.Collide();
            SoundManager.PlayCue("MudSplat");
        }

        public override void Update(GameTime gameTime)
        {
            // After a hit, reaching animation step 2 ends the projectile; it stops moving from
            // then on. The facing a thrower sets may have no hit frames, which ends it at once.
            if (Action == ProjectileAction.Hit && (m_currentAnim == null || m_animSequence == 2))
            {
                Action = ProjectileAction.Done;
                return;
            }

            m_sprite.Position += (m_moveDirection * m_moveSpeed) * (float)gameTime.ElapsedGameTime.TotalSeconds;
            animate(gameTime);
        }
    }
}
