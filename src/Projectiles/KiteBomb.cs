using System;
using Microsoft.Xna.Framework;

namespace CarWasher.Projectiles
{
    /// <summary>
    /// The bomb a kite bomber drops on the washing station. It cannot be blocked: three quarters of
    /// a second after landing it blows up the car being washed, then fades away.
    /// </summary>
    public class KiteBomb : Projectile
    {
        private bool hasExploded;
        private double explosionTimer;
        private double fadeOutTime;

        /// <param name="target">Where the bomb lands</param>
        public KiteBomb(Vector2 target)
            : base(ProjectileType.KiteBomb)
        {
            SetAnimation(Direction.East, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = target;
        }

        public override void Update(GameTime gameTime)
        {
            if (!hasExploded)
            {
                explosionTimer += gameTime.ElapsedGameTime.TotalSeconds;
                if (explosionTimer > Config.Projectiles.KiteBomb.ExplosionDelay)
                {
                    Explode();
                }
            }
            else
            {
                fadeOutTime += gameTime.ElapsedGameTime.TotalSeconds;
                // Fades alpha linearly over one second after the blast.
                m_sprite.Alpha = MathHelper.Clamp((float)(1 - (fadeOutTime / Config.Projectiles.KiteBomb.FadeOutTime)), 0f, 1f);
                if (m_sprite.Alpha == 0)
                {
                    Action = ProjectileAction.Done;
                }
            }
            animate(gameTime);
        }

        public override void Collide()
        {
            // Landing on the car does not set the bomb off early.
        }

        /// <summary>
        /// Destroys the car at the washing station, or shows the blast alone when none is there.
        /// </summary>
        private void Explode()
        {
            if (Globals.carQueue.LeadCar != null)
                Globals.carQueue.LeadCar.DestroyCar();
            else
            {
                Projectile explosion = new CarExplosion(m_sprite.Center, null);
                Globals.projectileManager.AddProjectile(ref explosion);
            }
            hasExploded = true;
        }
    }
}
