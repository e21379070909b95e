/*
 * Runs a helper sprite that moves between waiting cars in the queue and cleans them. Update counts
 * down a focus timer, picks a random car from queue slots 1 to 4 when the timer runs out, and,
 * while that car idles, applies cleaning and places the sprite beside it. A behind-or-in-front
 * flag that flips at random intervals decides both which half of the animation plays and whether
 * Draw or LateDraw renders the sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace CarWasher.Upgrades
{
    public class BikiniCarwashersUpgrade : Upgrade
    {
        bool behindCar; //this is used for animation
        Vector2 idlePosition;
        /// <summary>
        /// Queue slot of the car being washed; Update drops currentCar when that slot now holds a
        /// different car.
        /// </summary>
        int carWashingIndex;
        int timeCounter;
        int flipCounter;
        Car currentCar;
        /// <summary>
        /// Last adopted car position; the sprite is placed relative to this point rather than the
        /// car's live position.
        /// </summary>
        Vector2 bufferPosition;

        public BikiniCarwashersUpgrade():base(UpgradeType.BikiniCarwashers)
        {
            m_frameDelayMS = 500;
            m_sprite.CurrentFrame = m_anim[0];
            idlePosition = new Vector2(410, 85);
            m_sprite.Center = idlePosition;
            behindCar = true;
        }

        #region Update/Draw

        public override void Update(GameTime gameTime)
        {
            Animate(gameTime);
            if (currentCar != Globals.carQueue.GetCarInQueue(carWashingIndex))
                currentCar = null;
            timeCounter -= gameTime.ElapsedGameTime.Milliseconds;
            // timeCounter starts at zero, so the first Update picks a car straight away.
            if (timeCounter > 0)
                WashCar(gameTime);
            else
            {
                SwitchCars();
                timeCounter = Config.Items.Upgrades.BikiniCarwashers_CarFocusTime;
            }
            // The anchor only follows the car once it has drifted more than 10 units, so the
            // sprite moves in steps.
            if(currentCar != null && Vector2.Distance(currentCar.Position, bufferPosition) > 10)
                bufferPosition = currentCar.Position;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // This method and LateDraw use exactly complementary conditions, so one of them draws
            // the sprite each frame.
            if (behindCar || m_sprite.Position == idlePosition)
            base.Draw(spriteBatch);
        }

        public override void LateDraw(SpriteBatch spriteBatch)
        {
            if (!behindCar && m_sprite.Position != idlePosition)
                base.Draw(spriteBatch);
        }
        
        #endregion

        #region Helpers
        private void Animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
            if (m_frameTimeMS < m_frameDelayMS || m_anim == null)
                return;

            m_animSequence++;
            // The first half of the frames is the behind-car loop and the second half the in-front
            // loop: with 8 frames, behind cycles 0 to 3 and in front cycles 4 to 7, and the index
            // snaps into the right range after a flip.
            if (behindCar)
            {
                if (m_animSequence >= m_anim.Count / 2)
                {
                    m_animSequence = 0;
                }
            }
            else
            {
                if (m_animSequence >= m_anim.Count || m_animSequence < m_anim.Count/2)
                {
                    m_animSequence = m_anim.Count/2;
                }
            }
            m_sprite.CurrentFrame = m_anim[m_animSequence];
            m_frameTimeMS = 0;
        }

        private void SwitchCars()
        {
            int maxIndex=0;
            // Scans slots 0 to 4 and stops at the first empty one, so maxIndex is the last filled
            // slot in the unbroken run.
            for (int i = 0; i <= 4; i++)
            {
                if (Globals.carQueue.GetCarInQueue(i) == null)
                    break;
                maxIndex = i;
            }
            if (maxIndex != 0)
            {
                // The lower bound is 1 and Next's upper bound is exclusive, so slot 0 is never
                // chosen: with slots 0 to 2 filled the result is 1 or 2. With only slot 0 filled,
                // no car is chosen.
                carWashingIndex = RandomNumbers.Rand.Next(1, (maxIndex + 1));
                currentCar = Globals.carQueue.GetCarInQueue(carWashingIndex);
                bufferPosition = currentCar.Position;
            }
            else
                currentCar = null;
        }

        private void WashCar(GameTime gameTime)
        {
            if (currentCar != null && currentCar.IsIdling) 
            {
                // Cleaning applies only while CleanlinessValue is at or above the configured
                // threshold, and its amount is scaled by the elapsed seconds.
                if(currentCar.CleanlinessValue >= Config.Items.Upgrades.BikiniCarwashers_MaxCleanlinessEffective)
                    currentCar.ModifyCleanliness(-Config.Items.Upgrades.BikiniCarwashers_CleaningPower*(float)(gameTime.ElapsedGameTime.TotalSeconds));
                if (flipCounter <= 0)
                {
                    behindCar = !behindCar;
                    // The next flip comes between 3300 and 6599 ms later.
                    flipCounter = RandomNumbers.Rand.Next(3300, 6600);
                }
                else
                    flipCounter -= gameTime.ElapsedGameTime.Milliseconds;
                if (behindCar)
                    m_sprite.Position = bufferPosition + new Vector2(40, -20);
                else
                    m_sprite.Position = bufferPosition + new Vector2(10, 30);
            }
            else
            {
                // Without an idling car, the helper goes back to its idle spot and the behind-car
                // state.
                m_sprite.Center = idlePosition;
                behindCar = true;
            }
        }
        #endregion
    }//end of class
}
