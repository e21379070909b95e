/*
 * Runs a ninja that appears at its spawn point, screams, then walks in a straight line toward the
 * washing station by a fixed step on each Update call. It is marked dead once its center leaves
 * the screen. Each animate call advances frames by elapsed milliseconds and calls nextAnimation
 * when a sequence runs out. That chains Appear to Move, while Attack and Death lead to Done. Sound
 * cues live in fields and are fetched again once stopped. GUIUpdate replays the cycle for display:
 * it kills the ninja after a configured fire time and restarts it at Appear facing East when Done.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using CarWasher.Sound;

namespace CarWasher.Ninjas
{
    public class FlameNinja : Ninja
    {
        #region Members
        /// <summary>
        /// The move step of this ninja (per frame)
        /// </summary>
        protected Vector2 m_moveStep;

        //sound cues for this ninja
        Cue m_scream;
        /// <summary>
        /// Both cues are fetched in the constructor. Each is replaced by a fresh cue from
        /// SoundManager when found stopped, because an XNA cue can only be played once.
        /// </summary>
        Cue m_flame;
        #endregion
        #region Edit Tool Hot Key GUI Members
        /// <summary>
        /// Counts seconds spent in Move during GUIUpdate; reaching
        /// Config.NinjaIndex.FlameNinja_FireTime triggers Kill, and it returns to zero when the GUI
        /// cycle restarts.
        /// </summary>
        private double guiFlameTime = 0;
        #endregion

        public int Dirtiness
        {
            get { return 200; }
        }
        #region Methods
        /// <summary>
        /// C'tor
        /// </summary>
        public FlameNinja()
            : base(NinjaType.Flame)
        {
            // Starts at Appear in the spawn direction and shows that animation's first frame
            // before any animate call advances it.
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Appear);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = m_spawnPoint.Position;
            m_moveStep = Waypoints.WashingStation - m_spawnPoint.Position;
            if (m_spawnPoint.Direction == Direction.West)
            {
                // West spawns aim 40 units above the station, since screen Y grows downward.
                m_moveStep += new Vector2(0, -40);
            }
            // Normalizing before scaling makes the speed 2.5 per Update call at any distance. For
            // example, (300, -40) normalizes to about (0.991, -0.132) and becomes about (2.48,
            // -0.33).
            m_moveStep.Normalize();
            m_moveStep *= 2.5f;

            // Cues are only fetched here: the scream starts when Appear ends and the flame plays
            // during Attack.
            m_scream = SoundManager.GetCue("NinjaScream");
            m_flame = SoundManager.GetCue("FlameFwoosh");

            SoundManager.PlayCue("NinjaTeleport");
        }

        public override void Kill()
        {
            // Only a living ninja that is not disappearing or attacking reacts. Both held cues are
            // stopped at once so they do not carry on after the douse sound, then base.Kill runs.
            if (m_isAlive && m_action != NinjaAction.Disappear && m_action != NinjaAction.Attack)
            {
                //play flame ninja sound cues
                

                SoundManager.PlayCue("FlameDouse");
                if (m_scream != null && m_scream.IsPlaying)
                {
                    m_scream.Stop(AudioStopOptions.Immediate);
                }
                if (m_flame != null && m_flame.IsPlaying)
                {
                    m_flame.Stop(AudioStopOptions.Immediate);
                }

                base.Kill();
            }
        }
        public override void Update(GameTime gameTime)
        {
            // Position changes only in Move, by one fixed step per call, so speed follows the
            // update rate rather than elapsed time.
            if (m_action == NinjaAction.Move)
            {
                //move the ninja
                m_sprite.Position += m_moveStep;
                Vector2 pos = Sprite.Center;
                // Judged by its center, the ninja dies on leaving any screen edge; a center
                // exactly on an edge still counts as on screen.
                if (pos.X > Data.ScreenWidth || pos.X < 0 || pos.Y > Data.ScreenHeight || pos.Y < 0)
                    m_isAlive = false;
            }
            animate(gameTime);
        }
        public override void GUIUpdate(GameTime gameTime)
        {
            // The GUI view always faces East, so a West-facing ninja is restarted at Appear facing
            // East.
            if (Direction == Direction.West)
            {
                SetAnimation(Direction.East, NinjaAction.Appear);
            }
            //animate
            if (m_action == NinjaAction.Move)
            {
                // Only time spent in Move counts toward the fire time, after which Kill is called.
                guiFlameTime += gameTime.ElapsedGameTime.TotalSeconds;
                if (guiFlameTime >= Config.NinjaIndex.FlameNinja_FireTime)
                   Kill();

               }
          
            animate(gameTime);

            // When the cycle finishes the ninja is revived and restarted with its timer cleared,
            // so the GUI loop repeats.
            if (m_action == NinjaAction.Done)
            {
                m_isAlive = true;
                SetAnimation(Direction.East, NinjaAction.Appear);
                guiFlameTime = 0;
            }
        }
        /// <summary>
        /// Empty function, doesn't move back
        /// </summary>
        public override void MoveBack()
        {

        }
        /// <summary>
        /// Gets the spawn chance of this ninja
        /// </summary>
        /// <param name="level">Game level of the player</param>
        public static SpawnChance GetSpawnChance(int level)
        {
            // Zero or negative levels count as level 1: levels 1 to 4 never spawn, 5 is rare, and
            // anything higher is uncommon with no upper cap.
            if (level <= 0)
                level = 1;
            switch (level)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    {
                        return SpawnChance.None;
                    }
                case 5:
                    {
                        return SpawnChance.Rare;
                    }
                default:
                    {
                        return SpawnChance.Uncommon;
                    }
            }
        }
        /// <summary>
        /// Gets the next animation for the ninja during the current action
        /// </summary>
        private void nextAnimation()
        {
            // Resetting first makes the next animation start at its first entry; Move has no
            // successor, so this reset makes it loop.
            m_animSequence = 0;

            switch (m_action)
            {
                case NinjaAction.Appear:
                    {
                        

                        // A null cue means no scream; a stopped cue is swapped for a fresh one
                        // before Play.
                        if (m_scream != null )
                        {
                            if (m_scream.IsStopped)
                                m_scream = SoundManager.GetCue("NinjaScream");

                            m_scream.Play();
                        }

                        SetAnimation(Direction, NinjaAction.Move);
                        
                        break;
                    }
                case NinjaAction.Move: break;
                // Attack and Death both end in Done, which stops frame updates in animate.
                case NinjaAction.Attack:
                    {
                        SetAnimation(Direction, NinjaAction.Done);
                        break;
                    }
                case NinjaAction.Death:
                    {
                        SetAnimation(Direction, NinjaAction.Done);
                        break;
                    }
                
            }
        }
        /// <summary>
        /// Animates the ninja
        /// </summary>
        /// <param name="gameTime">The game time</param>
        private void animate(GameTime gameTime)
        {
            // Milliseconds build up until the current entry's FrameTimeMS is reached; only then
            // does the index advance, and the counter clears only when a frame is applied.
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
            //animate
            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
                return;
            //next frame
            ++m_animSequence;
            //repeted 
            if (m_animSequence >= m_currentAnim.Count)
            {
                // Past the last entry, nextAnimation resets the index and may switch the
                // animation.
                nextAnimation();
            }
            // Sounds are keyed to the index after advancing. In Attack, index 1 silences both cues
            // and plays the explosion, and index 7 plays the flame. In Death, index 4 plays the
            // teleport sound.
            if (m_currentAnimType.action == NinjaAction.Attack && m_animSequence == 7)
            {
                if (m_flame != null)
                {
                    if (m_flame.IsStopped)
                        m_flame = SoundManager.GetCue("FlameFwoosh");
                    m_flame.Play();
                }
            }
            else if (m_currentAnimType.action == NinjaAction.Attack && m_animSequence == 1)
            {
                if (m_scream != null && m_scream.IsPlaying)
                {
                    m_scream.Stop(AudioStopOptions.Immediate);
                }
                if (m_flame != null && m_flame.IsPlaying)
                {
                    m_flame.Stop(AudioStopOptions.Immediate);
                }

                SoundManager.PlayCue("SmallExplosion");
            }

            else if(m_currentAnimType.action == NinjaAction.Death && m_animSequence == 4)
            {
                SoundManager.PlayCue("NinjaTeleport");
            }

            //set the frame
            if (m_action == NinjaAction.Done || m_currentAnim == null)
                return;
            // Skipped when Done or with no animation, so the sprite keeps its last frame and the
            // timer is left to grow.
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }
        #endregion
    }
}
