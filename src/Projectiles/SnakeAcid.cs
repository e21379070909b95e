/*
 * Defines an acid projectile that flies straight from its start toward a target point at a
 * configured speed, with its sprite turned to face the heading. Update moves it each frame until
 * its hit animation reaches the last frame, then marks it Done. Collide adds a hiss to the base
 * collision handling.
 */
using System;
using Microsoft.Xna.Framework;

namespace CarWasher.Projectiles
{
    public class SnakeAcid : Projectile
    {
        Direction m_direction;
        public override Direction Direction
        {
            get
            {
                return m_direction;
            }
            set
            {
                m_direction = value;
            }
        }

        public SnakeAcid(Vector2 position, Vector2 targetPosition)
            : base(ProjectileType.SnakeAcid)
        {
            m_moveDirection = targetPosition - position;
            // Using a unit vector means the speed setting alone decides the distance covered per
            // second, whatever the target's range.
            m_moveDirection.Normalize();
            m_moveSpeed = Config.Projectiles.SnakeSpit.MovementSpeed;

            Direction = Direction.East;
            SetAnimation(Direction, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;

            m_sprite.Center = position;
            m_sprite.CenterOfRotation = new Vector2(m_sprite.CurrentFrame.Width / 2, m_sprite.CurrentFrame.Height / 2);
            // Atan2(Y, X) turns the heading into an angle in radians, measured from the
            // East-facing animation; for example, heading (0, 1) gives π/2.
            m_sprite.Rotation = (float)Math.Atan2(MoveDirection.Y, MoveDirection.X);

            m_dirtiness = 1000;
        }

        public override void Collide()
        {
            base.Collide();
            Sound.SoundManager.PlayCue("AcidHiss");
        }
        
        public override void Update(GameTime gameTime)
        {
            if (Action == ProjectileAction.Hit && m_animSequence == m_currentAnim.Count - 1)
            {
                Action = ProjectileAction.Done;
                return;
            }

            m_sprite.Position += m_moveDirection * m_moveSpeed *
            (float)gameTime.ElapsedGameTime.TotalSeconds;
            animate(gameTime);
            
            
        }
    }
}
