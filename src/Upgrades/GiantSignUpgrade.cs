/*
 * A giant sign upgrade placed with its first animation frame centred at (375, 420); its Update is
 * overridden to do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher.Upgrades
{
    public class GiantSignUpgrade : Upgrade
    {
        public GiantSignUpgrade()
            : base(UpgradeType.GiantSign)
        {
            m_sprite.CurrentFrame = m_anim[0];
            m_sprite.Center = new Vector2(375, 420);
        }

        public override void Update(GameTime gameTime)
        {

        }
    }
}
