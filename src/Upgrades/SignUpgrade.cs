/*
 * Shows the sign upgrade as a looping sprite animation at a fixed screen position, with a fixed
 * cost of 250.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace CarWasher.Upgrades
{
    public class SignUpgrade : Upgrade
    {
        public static int Cost { get { return 250; } }
        public SignUpgrade() : base(UpgradeType.Sign)
        {
            m_frameDelayMS = 500;
            m_sprite.CurrentFrame = m_anim[0];
            m_sprite.Center = new Vector2(255, 400);
        }

        public override void Update(GameTime gameTime)
        {
            // the only thing that even needs to be worried about in terms of updating this puppy.
            animate(gameTime);
        }

        /// <summary>
        /// Every 500 ms this advances one frame and wraps to 0 after the last frame; any time
        /// beyond the delay is discarded when the counter resets.
        /// </summary>
        private void animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
            if (m_frameTimeMS < m_frameDelayMS || m_anim == null)
                return;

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
