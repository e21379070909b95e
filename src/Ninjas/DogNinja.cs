/*
 * A dog enemy that teleports in at its spawn point and waits out a start delay on its appear
 * animation. It then runs at the car that led the queue when it spawned, turning east or west
 * toward it each time the run cycle loops. Update moves the sprite and Animate advances frames;
 * when a sequence ends, NextAnimation steps Appear to Move, Attack or Disappear to Done, and Death
 * to Disappear, while Move simply loops. If the target car is gone or dead, or Kill is called, the
 * dog switches to Disappear. GUIUpdate instead replays Appear, run and attack in place, restarting
 * after each Done.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace CarWasher.Ninjas
{
    public class DogNinja : Ninja
    {
        /// <summary>
        /// Distance per second along the line to the target; Update scales it by elapsed seconds.
        /// </summary>
        private float moveSpeed;
        /// <summary>
        /// Captured once at construction from the car queue's lead car and never reassigned, so the
        /// dog keeps chasing that car even after another becomes lead.
        /// </summary>
        Car targetCar;
        /// <summary>
        /// delay is the start delay in milliseconds; delayTimer accumulates elapsed milliseconds
        /// while the appear animation is held on its last frame.
        /// </summary>
        private int delay;
        private int delayTimer;

        /// <summary>
        /// Returns the configured dog cleanliness modifier, the same value for every dog.
        /// </summary>
        public float Dirtiness
        {
            get { return Config.Ninjas.Dogs_CleanlinessModifier; }
        }

        /// <summary>
        /// Starts in Appear at the spawn point, shows that animation's current frame, plays the
        /// teleport cue and locks onto the lead car.
        /// </summary>
        public DogNinja(int startDelay) : base(NinjaType.Dogs) 
        {
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Appear);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = m_spawnPoint.Position;
            moveSpeed = Config.Ninjas.Dogs_MovementSpeed;
            delay = startDelay;
            Sound.SoundManager.PlayCue("NinjaTeleport");
            targetCar = Globals.carQueue.LeadCar;
        }

        public override void Update(GameTime gameTime)
        {
            if (Action == NinjaAction.Move)
            {
                if (targetCar != null && targetCar.IsAlive)
                {
                    // A unit vector toward the car times speed times elapsed seconds gives
                    // frame-rate-independent motion. For example, speed 120 over a 0.016 s frame
                    // moves 1.92 units.
                    Vector2 movement = targetCar.Sprite.Center - Sprite.Center;
                    movement.Normalize();
                    m_sprite.Position += movement * moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                {
                    // Lost target: the dog plays Disappear, which NextAnimation turns into Done
                    // when that sequence finishes.
                    SetAnimation(Direction, NinjaAction.Disappear);
                }
            }

            Animate(gameTime);
        }

        /// <summary>
        /// Seconds spent in Move during GUIUpdate; it is reset only when the loop restarts at Done.
        /// </summary>
        double guiRunTimer = 0.0;

        public override void GUIUpdate(GameTime gameTime)
        {
            if (Action == NinjaAction.Move)
            {
                guiRunTimer += gameTime.ElapsedGameTime.TotalSeconds;

                if (guiRunTimer > Config.NinjaIndex.NinjaDogs_RunTime) // After 3 seconds advance the animation
                {
                    // Move becomes Attack. Because Action is no longer Move, this block stops
                    // firing until the loop restarts.
                    this.NextAnimation();
                    Sound.SoundManager.PlayCue("SmallExplosion");
                }
            }
            
            Animate(gameTime);

            // Done restarts the sequence from Appear facing west, so it repeats for as long as
            // GUIUpdate is called.
            if (Action == NinjaAction.Done)
            {
                Sound.SoundManager.PlayCue("NinjaTeleport");
                SetAnimation(CarWasher.Direction.West, CarWasher.NinjaAction.Appear);
                guiRunTimer = 0.0;
            }
        }

        public override void Kill()
        {
            // Kill does not clear m_isAlive here. It only starts Disappear, and it does nothing
            // once the dog has reached Done.
            if (m_isAlive && this.Action != NinjaAction.Done)
            {
                SetAnimation(Direction, NinjaAction.Disappear);
            }
        }

        public override void MoveBack()
        {

        }

        /// <summary>
        /// Transition table for a finished sequence. Actions without a case, such as Done, are left
        /// unchanged.
        /// </summary>
        private void NextAnimation()
        {
            switch (this.Action)
            {
                case NinjaAction.Appear:
                    {
                        SetAnimation(Direction, NinjaAction.Move);
                        Sound.SoundManager.PlayCue("Mean Dog Bark");
                    }
                    break;

                case NinjaAction.Move:
                    {
                        SetAnimation(Direction, NinjaAction.Attack);
                    }
                    break;

                case NinjaAction.Attack:
                    {
                        SetAnimation(Direction, NinjaAction.Done);
                    }
                    break;

                case NinjaAction.Death:
                    {
                        SetAnimation(Direction, NinjaAction.Disappear);
                    }
                    break;

                case NinjaAction.Disappear:
                    {
                        SetAnimation(Direction, NinjaAction.Done);
                    }
                    break;
            }

        }

        private void Animate(GameTime gameTime)
        {
            // Elapsed milliseconds accumulate until the current frame's FrameTimeMS is reached.
            // The timer is reset only when a new frame is shown, so any surplus is dropped.
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
                return;

            m_animSequence++;
            if (m_animSequence >= m_currentAnim.Count)
            {
                // Reset this anim if we're moving, we never want the dog to stop moving unless
                // it reaches the car or kills the player.
                if (this.Action == NinjaAction.Move)
                {
                    // The run cycle loops: it restarts at frame 0 and picks a facing by comparing
                    // X centres. The dog faces east when the car is to its right; equal X gives
                    // west.
                    m_animSequence = 0;

                    if (targetCar != null)
                    {
                        if (targetCar.Sprite.Center.X > Sprite.Center.X)
                        {
                            this.Direction = Direction.East;
                        }
                        else
                        {
                            this.Direction = Direction.West;
                        }
                    }

                    SetAnimation(this.Direction, NinjaAction.Move);
                }
                else
                {
                    // If we are appearing, we want to stay in appear until we are ready to move
                    if (this.Action == NinjaAction.Appear)
                    {
                        // This adds only this tick's elapsed time. The index is stepped back and
                        // m_frameTimeMS is not reset, so every following tick lands here again
                        // until delay is met. For example, a delay of 500 with 16 ms ticks holds
                        // the last frame for about 32 ticks.
                        this.delayTimer += gameTime.ElapsedGameTime.Milliseconds;

                        if (this.delayTimer < this.delay)
                        {
                            --m_animSequence;
                            return;
                        }
                    }

                    NextAnimation();
                }
            }

            // if after the "Next Animation" call we are still playing the final
            // animation forever, don't do anything.
            if (Action == NinjaAction.Done)
            {
                return;
            }

            // Show the new frame and restart its timer.
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }

        public static SpawnChance GetSpawnChance(int level)
        {
            // Levels 0 or below are treated as level 1 and so get None, like levels 1 to 5. Level
            // 6 is Rare, 7 is Uncommon, and every level from 8 upward is Common.
            if (level <= 0)
                level = 1;

            switch (level)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    return SpawnChance.None;

                case 6:
                    return SpawnChance.Rare;

                case 7:
                    return SpawnChance.Uncommon;
                
                default:
                    return SpawnChance.Common;

            }

        }

    }
}
