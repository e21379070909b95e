/*
 * Runs a projectile that flies to a target point, then sits there beeping until it explodes or is
 * defused. Launching it pauses the car queue, and arrival holds the lead car too. Both pauses are
 * lifted when it explodes or finishes fading after defusal. Defusal happens while the player
 * washes with the Waxer facing West.
 */
using Microsoft.Xna.Framework;

namespace CarWasher.Projectiles
{
    public class C4 : Projectile
    {
        private bool isDefused;
        private double soundDelay;
        private double explosionTimer;
        private double fadeOutTime;
        private Vector2 targetPosition;

        public bool HasReachedTarget
        {
            // The bomb counts as arrived within 5 units of the target.
            get { return Vector2.Distance(m_sprite.Center, targetPosition) < 5; }
        }

        public bool IsDefused
        {
            get { return isDefused; }
            set { isDefused = value; }
        }

        public C4(Vector2 position, Vector2 targetPosition)
            : base(ProjectileType.C4)
        {
            this.targetPosition = targetPosition;
            m_moveDirection = Vector2.Normalize(targetPosition - position);
            m_moveSpeed = Config.Projectiles.C4.MovementSpeed;
            SetAnimation(Direction.East, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = position;
            Sound.SoundManager.PlayCue("FlyingProjectile");
            // The whole queue stops as soon as the bomb is launched.
            Globals.carQueue.PauseQueueMovement = true;
        }
        public override void Update(GameTime gameTime)
        {
            if (HasReachedTarget)
            {
                // The sprite snaps to the target and speed drops to zero, so the position update
                // at the end of Update leaves it in place.
                Globals.carQueue.PauseLeadCarMovement = true;
                m_moveSpeed = 0f;
                m_sprite.Center = targetPosition;
                // All three conditions must hold in the same update; this method never clears the
                // flag once set.
                if(Globals.player.IsWashing() && Globals.player.CurrentTool.Type == ToolType.Waxer && Globals.player.Facing == Direction.West)
                {
                    isDefused = true;
                }

                if (!isDefused)
                {
                    // The timer climbs until it reaches BeepSoundDelay, then one update beeps and
                    // resets it, so beeps repeat at about that interval.
                    if (soundDelay < Config.Projectiles.C4.BeepSoundDelay) soundDelay += gameTime.ElapsedGameTime.TotalSeconds;
                    else
                    {
                        Sound.SoundManager.PlayCue("C4Beep");
                        soundDelay = 0;
                    }

                    // Runs only while armed; defusing stops the countdown.
                    explosionTimer += gameTime.ElapsedGameTime.TotalSeconds;
                    if (explosionTimer > Config.Projectiles.C4.ExplosionDelay) 
                    { 
                        Explode();
                    }
                }
                else
                {
                    fadeOutTime += gameTime.ElapsedGameTime.TotalSeconds;
                    // Alpha falls linearly from 1 to 0 over FadeOutTime seconds; with 2 seconds,
                    // 0.5 seconds in gives 0.75. The clamp lets it land exactly on 0 so the check
                    // below ends the fade.
                    m_sprite.Alpha = MathHelper.Clamp((float)(1 - (fadeOutTime / Config.Projectiles.C4.FadeOutTime)), 0f, 1f);
                    if (m_sprite.Alpha == 0)
                    {
                        Globals.carQueue.PauseLeadCarMovement = false;
                        Globals.carQueue.PauseQueueMovement = false;
                        Action = ProjectileAction.Done;
                    }
                }
            }
            m_sprite.Position += m_moveDirection * m_moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            animate(gameTime);
        }
        public override void Collide()
        {
            
        }
        private void Explode()
        {
            // A lead car, if present, is destroyed. Otherwise a car explosion is added at the
            // washing station, given the null lead car.
            if(!isDefused)
            {
                if (Globals.carQueue.LeadCar != null)
                    Globals.carQueue.LeadCar.DestroyCar();
                else
                {
                    Projectile explosion = new CarExplosion(Waypoints.WashingStation, Globals.carQueue.LeadCar);                
                    Globals.projectileManager.AddProjectile(ref explosion);
                }
            }
            // Lifting both pauses and setting Done lets ProjectileManager.Update remove the bomb
            // on its next pass.
            Globals.carQueue.PauseLeadCarMovement = false;
            Globals.carQueue.PauseQueueMovement = false;
            Action = ProjectileAction.Done;
        }
    }
}
