using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using CarWasher.Sound;

namespace CarWasher.Upgrades
{
    /// <summary>
    /// The bikini squad works like the cheerleaders: it loops its frames and cheers now and then.
    /// Its pull on passing cars is read by the car queue from the upgrade type.
    /// </summary>
    public class BikiniCheerleadersUpgrade : Upgrade
    {
        Cue cheeringSound;
        int cheeringDelay;

        public BikiniCheerleadersUpgrade()
            :base(UpgradeType.BikiniCheerleaders)
        {
            m_frameDelayMS = 500;
            m_sprite.CurrentFrame = m_anim[0];
            // Beside the cheerleaders at (490, 440), since both squads can be owned at once.
            m_sprite.Center = new Vector2(620, 440);

            cheeringSound = SoundManager.GetCue("Cheerleaders");
        }

        public override void Update(GameTime gameTime)
        {
            Animate(gameTime);

            // The cheering countdown only advances while the animation is off frame 0.
            if (m_animSequence != 0)
            {
                if (cheeringDelay <= 0)
                {
                    // A played cue cannot be restarted, so a fresh one is fetched for each cheer.
                    if (cheeringSound != null && cheeringSound.IsPlaying == false)
                    {
                        cheeringSound = SoundManager.GetCue("Cheerleaders");
                        cheeringSound.Play();
                        // The next cheer waits a random 10–50 seconds, in milliseconds.
                        cheeringDelay = RandomNumbers.Rand.Next(10000, 50000);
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
