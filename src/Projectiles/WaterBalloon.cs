/*
 * Moves a projectile in a straight line at a configured speed, facing left or right by the sign of
 * its move direction's X, with sound cues when thrown and on collision. After a hit, Update stops
 * moving it and marks it done once the animation sequence reaches index 2.
 */
using System;
using Microsoft.Xna.Framework;
using CarWasher.Graphics;
using CarWasher.Sound;

namespace CarWasher.Projectiles
{
    public class WaterBalloon : Projectile
    {
        private Direction m_direction;
        public override Direction Direction
        {
            set { m_direction = value; }
            get { return m_direction; }
        }

        public WaterBalloon(Vector2 position, Vector2 moveDirection)
            : base(ProjectileType.WaterBalloon)
        {
            m_moveDirection = moveDirection;
            m_moveSpeed = Config.Projectiles.WaterBalloon.MovementSpeed;
            // An X of exactly zero faces right.
            Direction = (moveDirection.X < 0) ? Direction.Left : Direction.Right;
            SetAnimation(Direction, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = position;
            m_dirtiness = Config.Projectiles.WaterBalloon.Dirtiness;

            SoundManager.PlayCue("FlyingProjectile");
        }

        public override void Collide()
        {
            base.Collide();
            SoundManager.PlayCue("MudSplat");
        }

        public override void Update(GameTime gameTime)
        {
            if (Action == ProjectileAction.Hit && m_animSequence == 2)
            {
                Action = ProjectileAction.Done;
                return;
            }

            // Scaling by elapsed seconds keeps the speed per second independent of the frame rate.
            m_sprite.Position += (m_moveDirection * m_moveSpeed) * (float)gameTime.ElapsedGameTime.TotalSeconds;
            animate(gameTime);
        }
    }
}
