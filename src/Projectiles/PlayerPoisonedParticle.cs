using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Input;

namespace CarWasher.Projectiles
{
    /// <summary>
    /// Poison on the player. While it lasts the controls are only read every 0.3 seconds, so the
    /// player reacts sluggishly; the particle follows the player and ends after its duration.
    /// </summary>
    public class PlayerPoisonedParticle : Projectile
    {
        double poisonTimer;
        double poisonTime;

        /// <param name="duration">How long the poison lasts, in seconds</param>
        public PlayerPoisonedParticle(int duration)
            :base(ProjectileType.PlayerPoisoned)
        {
            SetAnimation(Direction.East, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            // Follows the player's center every frame rather than moving by itself.
            m_sprite.Center = Globals.player.Sprite.Center;

            poisonTimer = 0;
            poisonTime = duration;

            InputManager.DelayInput(Config.Projectiles.PoisonDart.InputDelayTime);
        }

        public override void Update(GameTime gameTime)
        {
            m_sprite.Center = Globals.player.Sprite.Center;
            // Being hidden or dead ends the poison early, as it does a stun.
            if (poisonTimer <= poisonTime && !Globals.player.IsHidden && Globals.player.IsAlive)
            {
                poisonTimer += gameTime.ElapsedGameTime.TotalSeconds;
                // Set again each frame, in case another poison ending has just released the
                // controls.
                InputManager.DelayInput(Config.Projectiles.PoisonDart.InputDelayTime);
            }
            else
            {
                Action = ProjectileAction.Done;
                InputManager.StopDelayedInput();
            }

            animate(gameTime);
        }

        /// <summary>
        /// Also called when the projectile manager drops the particle, so the controls never stay
        /// slowed after it is gone.
        /// </summary>
        public override void Kill()
        {
            InputManager.StopDelayedInput();
            base.Kill();
        }

        public override void Collide()
        {
            // Nothing washes the poison off.
        }
    }
}
