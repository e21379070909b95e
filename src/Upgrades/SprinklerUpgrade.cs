/*
 * Runs a sprinkler that cleans the car at queue position 1, up to a per-car limit. When a
 * different car reaches that slot, the running total resets to zero. While the car idles, sits at
 * or above the cleanliness limit and is under the cap, overlap with the spray area lowers its
 * CleanlinessValue at a per-second rate and adds the same amount to the total. The spray hit area
 * and the drawn overlay both use the sprite position shifted by sprinklerAnimOffset and the size
 * of the current animation frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace CarWasher.Upgrades
{
    public class SprinklerUpgrade : Upgrade
    {
        #region Fields

        Vector2 sprinklerAnimOffset;
        Rectangle sprinklerAnimRect;
        int sprinklerAnimFrame;
        Car currentCar;
        /// <summary>
        /// Cleaning already applied to currentCar, compared against Sprinkler_MaxCleaningAmount.
        /// </summary>
        float currentCarCleanAmount;

        #endregion

        #region Constructors

        public SprinklerUpgrade()
            : base(UpgradeType.Sprinkler)
        {
            m_frameDelayMS = 500;
            m_sprite.CurrentFrame = m_anim[0];
            m_sprite.Center = new Vector2(690, 225);
            // Places the spray 30 pixels left of the sprite; Update and Draw both apply this same
            // offset.
            sprinklerAnimOffset = new Vector2(-30, 0);
        }
        #endregion

        #region Overridden Methods

        public override void Update(GameTime gameTime)
        {
            Animate(gameTime);

            if (currentCar == null || currentCar != Globals.carQueue.GetCarInQueue(1))
            {
                currentCar = Globals.carQueue.GetCarInQueue(1);
                // Resetting the total here gives each new car a fresh allowance.
                currentCarCleanAmount = 0f;
            }

            if (currentCar != null)
            {
                // The cap is checked before the amount is added, so the last frame can pass it:
                // with a cap of 100 and 99.5 already applied, a frame adding 1 ends at 100.5.
                if (currentCar.IsIdling && currentCar.CleanlinessValue >= Config.Items.Upgrades.Sprinkler_MaxCleanlinessEffective && currentCarCleanAmount < Config.Items.Upgrades.Sprinkler_MaxCleaningAmount)
                {
                    // The rectangle takes its size from the current animation frame, so the hit
                    // area changes with the animation.
                    Rectangle sprayRect = new Rectangle((int)(m_sprite.Position.X + sprinklerAnimOffset.X), (int)(m_sprite.Position.Y + sprinklerAnimOffset.Y),
                        sprinklerAnimRect.Width, sprinklerAnimRect.Height);
                    if (currentCar.Sprite.Bounds.Intersects(sprayRect))
                    {
                        currentCar.ModifyCleanliness(-Config.Items.Upgrades.Sprinkler_CleaningPower * (float)gameTime.ElapsedGameTime.TotalSeconds);
                        currentCarCleanAmount += Config.Items.Upgrades.Sprinkler_CleaningPower * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    }
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            spriteBatch.Draw(m_sprite.Texture, m_sprite.Position + sprinklerAnimOffset, sprinklerAnimRect, m_sprite.Color, m_sprite.Rotation, Vector2.Zero, m_sprite.Scale, SpriteEffects.None, 0);
        }
        #endregion

        #region Helper Methods

        public void Animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (m_frameTimeMS >= m_frameDelayMS && m_anim != null)
            {
                m_animSequence = m_animSequence + 1;
                if (m_animSequence >= m_anim.Count)
                {
                    // Wraps to 1, not 0, because frame 0 is the base image set in the constructor.
                    m_animSequence = 1;
                }

                sprinklerAnimRect = m_anim[m_animSequence];

                m_frameTimeMS = 0;
            }
        }
        #endregion
    }
}
