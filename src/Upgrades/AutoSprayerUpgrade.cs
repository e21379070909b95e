/*
 * Runs a fixed auto-sprayer that acts on whichever car sits at queue position 2. While that car
 * idles with a CleanlinessValue at or above the configured limit, overlap with the sprayer sprite
 * lowers the value at a per-second rate, and a hose sound plays until those conditions lapse.
 * Separately, each queued car that touches the sprayer is given a one-time adjustment, tracked in
 * a list that is cleared of dead cars every update. Animate advances the overlay frame that
 * LateDraw draws on top of the base sprite.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CarWasher.Sound;
using Microsoft.Xna.Framework.Audio;

namespace CarWasher.Upgrades
{
    public class AutoSprayerUpgrade : Upgrade
    {
        #region Fields

        Rectangle sprayerAnimRect;

        Car currentCar;

        /// <summary>
        /// Cars that have already had the one-time adjustment; this stops it from repeating every
        /// frame while a car stays in contact.
        /// </summary>
        List<Car> carsChecked = new List<Car>();

        /// <summary>
        /// Non-null only while the hose sound is playing, so it also serves as the started flag.
        /// </summary>
        Cue sprayerSound;

        #endregion

        #region Constructors

        public AutoSprayerUpgrade() : base(UpgradeType.AutoSprayer)
        {
            m_frameDelayMS = 500;
            // Frame 0 is the static base image; Animate cycles only frames 1 onward into
            // sprayerAnimRect.
            m_sprite.CurrentFrame = m_anim[0];
            m_sprite.Center = new Vector2(517, 165);
        }
        #endregion

        #region Overridden Methods

        public override void Update(GameTime gameTime)
        {
            Animate(gameTime);

            //used with individual cars
            if (currentCar == null || currentCar != Globals.carQueue.GetCarInQueue(2))
            {
                currentCar = Globals.carQueue.GetCarInQueue(2);
            }

            if (currentCar != null && currentCar.IsIdling && currentCar.CleanlinessValue >= Config.Items.Upgrades.AutoSprayer_MaxCleanlinessEffective)
            {
                Rectangle carRect = currentCar.Sprite.Bounds;

                if (carRect.Intersects(m_sprite.Bounds))
                {
                    // Scaled by elapsed seconds so the rate does not depend on frame rate; for
                    // example, a power of 60 over a 1/60 s frame subtracts 1.
                    currentCar.ModifyCleanliness(-Config.Items.Upgrades.AutoSprayer_CleaningPower * (float)gameTime.ElapsedGameTime.TotalSeconds);
                }

                // The sound follows only the idle and cleanliness test, so it plays even when the
                // car is not touching the sprayer.
                if (sprayerSound == null)
                {
                    sprayerSound = SoundManager.GetCue("HoseRunning");
                    sprayerSound.Play();
                }
            }
            else
            {
                if (sprayerSound != null)
                {
                    sprayerSound.Stop(AudioStopOptions.Immediate);
                    sprayerSound = null;
                }
            }

            for (int i = 0; i < carsChecked.Count; i++)
            {
                // Stepping i back after RemoveAt stops the element that shifted into slot i from
                // being skipped.
                if (!carsChecked[i].IsAlive)
                {
                    carsChecked.RemoveAt(i);
                    i--;
                }
            }

            foreach (Car c in Globals.carQueue.Cars)
            {
                if (c.Sprite.Bounds.Intersects(m_sprite.Bounds) && !carsChecked.Contains(c))
                {
                    // A car at 350 becomes 450, while one at 401 is left unchanged; both are still
                    // recorded, so each car is handled only once.
                    if (c.CleanlinessValue <= 400)
                    {
                        c.ModifyCleanliness(100);
                    }

                    carsChecked.Add(c);
                }
            }
        }

        public override void LateDraw(SpriteBatch spriteBatch)
        {
            // Draws the base sprite first, then the current animation frame on top at the sprite's
            // position with a zero origin.
            base.Draw(spriteBatch);
            spriteBatch.Draw(m_sprite.Texture, m_sprite.Position, sprayerAnimRect, m_sprite.Color, m_sprite.Rotation, Vector2.Zero, m_sprite.Scale, SpriteEffects.None, 0);
        }
        #endregion

        #region Helper Methods

        public void Animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (m_frameTimeMS >= m_frameDelayMS && m_anim != null)
            {
                // With four frames the sequence runs 1, 2, 3, 1 and so on; resetting the timer to
                // 0 drops any time beyond the delay.
                m_animSequence = m_animSequence + 1;
                if (m_animSequence >= m_anim.Count)
                {
                    m_animSequence = 1;
                }

                sprayerAnimRect = m_anim[m_animSequence];

                m_frameTimeMS = 0;
            }
        }
        #endregion
    }
}
