/*
 * Runs an animated vending machine upgrade that may earn money as cars pass it. Each update
 * advances the animation, drops dead cars from the list of cars already handled, and rolls once
 * for each new car that touches the area just below the machine. A successful roll adds a big or
 * regular amount to the player's money and plays a thunk sound. A cash sound follows more than two
 * seconds later, counted down over later updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Sound;


namespace CarWasher.Upgrades
{
    public class VendingMachineUpgrade : Upgrade
    {
        /// <summary>
        /// The sprite's bounds moved down by their own height, giving a strip of the same size
        /// directly below the machine.
        /// </summary>
        private Rectangle carCollideRect;
        /// <summary>
        /// Holds the cars that have already had their roll, so each car rolls at most once while it
        /// is alive.
        /// </summary>
        private List<Car> carsChecked = new List<Car>();
        private int counter = 0;
        /// <summary>
        /// Milliseconds to wait after a purchase before the cash sound plays. A new purchase resets
        /// the counter and restarts the wait.
        /// </summary>
        private int cashSoundDelay = 2000;
        private bool playCashSound;

        public VendingMachineUpgrade()
            : base(UpgradeType.VendingMachine)
        {
            m_frameDelayMS = 1000;
            m_sprite.CurrentFrame = m_anim[0];
            m_sprite.Center = new Vector2(455, 95);
            carCollideRect = m_sprite.Bounds;
            carCollideRect.Y += m_sprite.Bounds.Height;
        }

        public override void Update(GameTime gameTime)
        {
            Animate(gameTime);

            for (int i = 0; i < carsChecked.Count; i++)
            {
                if (!carsChecked[i].IsAlive)
                {
                    carsChecked.RemoveAt(i);
                    // Stepping the index back keeps the element that slid into the removed slot
                    // from being skipped.
                    i--;
                }
            }

            foreach (Car car in Globals.carQueue.Cars)
            {
                if (car.Sprite.Bounds.Intersects(carCollideRect))
                {
                    if (!carsChecked.Contains(car))
                    {
                        CheckForMachineUseage();
                        carsChecked.Add(car);
                    }
                }
            }

            if (playCashSound)
            {
                if (counter > cashSoundDelay)
                {
                    SoundManager.PlayCue("GetCash");
                    playCashSound = false;
                }
                else
                {
                    counter += gameTime.ElapsedGameTime.Milliseconds;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        private void Animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            // Frames advance every m_frameDelayMS (1000 ms) and wrap to the first frame. Setting
            // the timer back to 0 drops any overshoot.
            if ((m_frameTimeMS < m_frameDelayMS) || (m_anim == null))
                return;

            m_animSequence++;
            if (m_animSequence >= m_anim.Count)
            {
                m_animSequence = 0;
            }

            m_sprite.CurrentFrame = m_anim[m_animSequence];
            
            m_frameTimeMS = 0;
        }

        private void CheckForMachineUseage()
        {
            // Next(101) returns 0 to 100, so a usage percentage of 30 passes on 30 of the 101
            // possible values. The big-spender roll works the same way.
            int r = RandomNumbers.Rand.Next(101);

            if (r<Config.Items.Upgrades.VendingMachine_UsagePercentage)
            {
                int monies = 0;

                int r2 = RandomNumbers.Rand.Next(101);
                if (r2 <Config.Items.Upgrades.VendingMachine_BigSpenderPercentage)
                {
                    monies = Config.Items.Upgrades.VendingMachine_BigSpenderAmount;
                }
                else
                {
                    monies = Config.Items.Upgrades.VendingMachine_RegularSpenderAmount;
                }

                Globals.player.Money += monies;
                CarWasher.Sound.SoundManager.PlayCue("Vending Machine Thunk");
                playCashSound = true;
                counter = 0;
            }
        }
    }
}
