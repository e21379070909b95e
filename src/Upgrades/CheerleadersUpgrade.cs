/*
 * Runs a looping cheerleader animation that shows one frame every 500 ms, and plays a cheering
 * sound cue at random intervals while the animation is off its first frame. Update advances the
 * frames through Animate, then counts down cheeringDelay. Once the delay reaches zero and the last
 * cue has finished, it starts a new cue and draws a fresh random delay.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using CarWasher.Sound;

namespace CarWasher.Upgrades
{
    public class CheerleadersUpgrade : Upgrade
    {
        Cue cheeringSound;
        /// <summary>
        /// Milliseconds until the next cheer may start. It begins at 0, so the first cheer plays as
        /// soon as the animation leaves frame 0.
        /// </summary>
        int cheeringDelay;

        public CheerleadersUpgrade()
            :this(UpgradeType.Cheerleaders, new Vector2(490, 440))
        {
        }

        /// <summary>
        /// For a squad that cheers the same way under another upgrade type and place.
        /// </summary>
        protected CheerleadersUpgrade(UpgradeType type, Vector2 center)
            :base(type)
        {
            m_frameDelayMS = 500;
            m_sprite.CurrentFrame = m_anim[0];
            m_sprite.Center = center;

            cheeringSound = SoundManager.GetCue("Cheerleaders");
        }

        public override void Update(GameTime gameTime)
        {
            Animate(gameTime);

            if (m_animSequence != 0)
            {
                if (cheeringDelay <= 0)
                {
                    if (cheeringSound != null && cheeringSound.IsPlaying == false)
                    {
                        // A new cue is fetched for each cheer, because an XACT cue that has played
                        // cannot be played again.
                        cheeringSound = SoundManager.GetCue("Cheerleaders");
                        cheeringSound.Play();
                        cheeringDelay = RandomNumbers.Rand.Next(Config.Items.Upgrades.Cheerleaders_CheeringSoundDelayMin, Config.Items.Upgrades.Cheerleaders_CheeringSoundDelayMax);

                    }
                }
                else
                {
                    cheeringDelay -= gameTime.ElapsedGameTime.Milliseconds;
                }
            }
        }

        private void Animate(GameTime gameTime)
        {

            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (m_frameTimeMS < m_frameDelayMS || m_anim == null)
            {
                return;
            }

            m_animSequence++;

            if (m_animSequence >= m_anim.Count)
            {
                m_animSequence = 0;
            }

            m_sprite.CurrentFrame = m_anim[m_animSequence];
            m_frameTimeMS = 0;

        }


    }
}
