/*
 * A ninja that appears at its spawn point, holds the lead car in place and emits an electricity
 * projectile. Unless it is killed first, it destroys the lead car after a configured delay and
 * teleports away. Update drives the in-game run. GUIUpdate drives a looping display copy at double
 * scale that kills itself after three seconds and restarts from Appear. Both step through Appear,
 * Attack, Disappear and Done via Animate and NextAnimation. Timer expiry, Kill and KillByPirate
 * each clear the PauseLeadCarMovement flag that the constructor sets.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.Sound;
using CarWasher.Projectiles;

namespace CarWasher.Ninjas
{
    public class ElectricNinja : Ninja
    {
        #region Member Vars
        Projectile electricity;
        double destructionTimer;
        bool emittingParticle;
        bool invincible;
        bool soundStopped;
        Cue electricSound;
        Cue screamSound;
        #endregion

        #region Constructor
        public ElectricNinja() : base(NinjaType.Electric)
        {
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Appear);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = m_spawnPoint.Position;
            // The particle starts half the sprite width plus 6 pixels right of center and 8 pixels
            // up. It is only handed to the projectile manager once the attack frame is reached.
            electricity =
                new ElectricParticle(Sprite.Center + new Vector2((Sprite.Bounds.Width / 2) + 6, -8));
            SoundManager.PlayCue("NinjaTeleport");
            Globals.carQueue.PauseLeadCarMovement = true;
        }
        #endregion

        #region Public Functions
        public override void Update(GameTime gameTime)
        {
            if (Action == NinjaAction.Attack)
            {
                #region Attack
                // Sequence index 1 is the held attack frame. Zeroing m_frameTimeMS every tick
                // stops Animate from advancing, so the frame stays until destructionTimer passes
                // the configured time.
                if (m_animSequence == 1)
                {
                    // The flag makes the projectile be added once per attack and not on every
                    // tick.
                    if (!emittingParticle)
                    {
                        Globals.projectileManager.AddProjectile(ref electricity);
                        emittingParticle = true;
                        invincible = false;
                    }

                    m_frameTimeMS = 0;
                    destructionTimer += gameTime.ElapsedGameTime.TotalSeconds;

                    // NextAnimation switches Action to Disappear here, so this branch is not
                    // entered again on later ticks.
                    if (destructionTimer > Config.Ninjas.ElectricNinja_DestructionTime)
                    {
                        // If no lead car remains, destruction is skipped, but the queue is still
                        // unpaused.
                        if (Globals.carQueue.LeadCar != null)
                        {
                            Globals.carQueue.LeadCar.DestroyCar();
                        }
                        Globals.carQueue.PauseLeadCarMovement = false;
                        NextAnimation();
                        (electricity as ElectricParticle).Stop();
                    }
                }
                #endregion
            }

            else if (Action == NinjaAction.Death)
            {
                #region Death
                // The cues started by Kill are stopped when the death animation reaches sequence
                // 10. soundStopped stops this from repeating while that frame is held.
                if (m_animSequence == 10 && !soundStopped)
                {
                    if (screamSound != null)
                    {
                        screamSound.Stop(AudioStopOptions.AsAuthored);
                    }

                    if (electricSound != null)
                    {
                        electricSound.Stop(AudioStopOptions.AsAuthored);
                    }

                    soundStopped = true;
                }
                #endregion
            }

            Animate(gameTime);
        }

        public override void GUIUpdate(GameTime gameTime)
        {
            if (Action == NinjaAction.Attack)
            {
                #region Attack
                if (m_animSequence == 1)
                {
                    if (!emittingParticle)
                    {
                        // The display copy has its offset doubled and scale 2. For example, a
                        // 40-pixel-wide sprite places it 52 pixels right of center and 16 up.
                        electricity =
                            new ElectricParticle(Sprite.Center + (new Vector2((Sprite.Bounds.Width / 2) + 6, -8) * 2));
                        electricity.Sprite.Scale = 2f;
                        Globals.projectileManager.AddProjectile(ref electricity);
                        emittingParticle = true;
                        invincible = false;
                    }

                    m_frameTimeMS = 0;
                    destructionTimer += gameTime.ElapsedGameTime.TotalSeconds;

                    // Here the timer is a fixed 3 seconds and ends in Kill, so the display shows
                    // the death animation in place of destroying a car.
                    if (destructionTimer > 3.0)
                    {
                        Kill();
                        (electricity as ElectricParticle).Stop();
                    }
                }
                #endregion
            }

            else if (Action == NinjaAction.Death)
            {
                #region Death
                if (m_animSequence == 10 && !soundStopped)
                {
                    screamSound.Stop(AudioStopOptions.AsAuthored);
                    electricSound.Stop(AudioStopOptions.AsAuthored);
                    soundStopped = true;
                }
                #endregion
            }

            Animate(gameTime);

            // Once Done is reached, the display restarts from Appear with the timer and flags
            // cleared, so the next pass adds a fresh particle.
            if (Action == NinjaAction.Done)
            {
                SetAnimation(Direction, NinjaAction.Appear);
                SoundManager.PlayCue("NinjaTeleport");
                destructionTimer = 0.0;
                emittingParticle = false;
                soundStopped = false;
            }
        }

        /// <summary>
        /// Does nothing while invincible is set. Otherwise it enters the death sequence through the
        /// base class, stops the electricity, unpauses the queue and plays the scream and electric
        /// cues. The cues are kept in fields so the death branch can stop them, and null cues are
        /// skipped.
        /// </summary>
        public override void Kill()
        {
            if (!invincible)
            {
                base.Kill();
                screamSound = SoundManager.GetCue("NinjaScream");
                electricSound = SoundManager.GetCue("ElectricNinjaAttack");
                (electricity as ElectricParticle).Stop();
                Globals.carQueue.PauseLeadCarMovement = false;

                if (screamSound != null)
                {
                    screamSound.Play();
                }

                if (electricSound != null)
                {
                    electricSound.Play();
                }
            }
        }

        /// <summary>
        /// Removes the ninja without death animation or sounds: it stops the particle and teleports
        /// out through Disappear. A ninja that is not alive, or is already Done, is left untouched.
        /// </summary>
        public override void KillByPirate()
        {
            if (m_isAlive && Action != NinjaAction.Done)
            {
                (electricity as ElectricParticle).Stop();
                SetAnimation(Direction, NinjaAction.Disappear);
                Globals.carQueue.PauseLeadCarMovement = false;
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Gives each action its successor once its sequence ends: Appear to Attack, Attack to
        /// Disappear with the teleport sound, and Disappear or Death to Done. Other actions stay
        /// unchanged.
        /// </summary>
        void NextAnimation()
        {
            switch (Action)
            {
                case NinjaAction.Appear:
                    SetAnimation(Direction, NinjaAction.Attack);
                    break;
                case NinjaAction.Attack:
                    SoundManager.PlayCue("NinjaTeleport");
                    SetAnimation(Direction, NinjaAction.Disappear);
                    break;
                case NinjaAction.Disappear:
                    SetAnimation(Direction, NinjaAction.Done);
                    break;
                case NinjaAction.Death:
                    SetAnimation(Direction, NinjaAction.Done);
                    break;
            }
        }

        /// <summary>
        /// Adds elapsed milliseconds and advances one frame once the frame's FrameTimeMS is
        /// reached. For example, with 100 ms frames and 16 ms ticks, it advances on the seventh
        /// tick (112 ms). Running past the last frame calls NextAnimation.
        /// </summary>
        void Animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
            {
                return;
            }

            ++m_animSequence;

            if (m_animSequence >= m_currentAnim.Count)
            {
                NextAnimation();
            }

            // A Done action has no frame to show, so the sprite frame and timer are left as they
            // are.
            if (Action == NinjaAction.Done)
            {
                return;
            }

            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }
        #endregion

        #region Static Functions
        /// <summary>
        /// Levels at or below zero count as level 1. Levels 1 to 8 give None, level 9 gives Rare
        /// and level 10 and above give Uncommon. For example, level -2 becomes 1 and returns None.
        /// </summary>
        public static SpawnChance GetSpawnChance(int level)
        {
            if (level <= 0)
            {
                level = 1;
            }

            switch (level)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    return SpawnChance.None;
                case 9:
                    return SpawnChance.Rare;
                default:
                    return SpawnChance.Uncommon;
            }
        }
        #endregion
    }
}
