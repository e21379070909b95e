using System;
using Microsoft.Xna.Framework;

namespace CarWasher.Projectiles
{
    /// <summary>
    /// The current an electric ninja runs into the lead car. It loops in place until the ninja
    /// calls Stop; the damage to the car is done by the ninja itself.
    /// </summary>
    public class ElectricParticle : Projectile
    {
        /// <param name="position">The center of the current, beside the ninja's hands</param>
        public ElectricParticle(Vector2 position)
            : base(ProjectileType.Electricity)
        {
            SetAnimation(Direction.East, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = position;
        }

        /// <summary>
        /// Ends the current; the projectile manager removes it on its next update.
        /// </summary>
        public void Stop()
        {
            Action = ProjectileAction.Done;
        }

        public override void Update(GameTime gameTime)
        {
            animate(gameTime);
        }

        public override void Collide()
        {
            // Touching the car does not end the current; only Stop does.
        }
    }
}
