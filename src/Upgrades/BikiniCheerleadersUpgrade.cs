using Microsoft.Xna.Framework;

namespace CarWasher.Upgrades
{
    /// <summary>
    /// The bikini squad works like the cheerleaders: it loops its frames and cheers now and then.
    /// Its pull on passing cars is read by the car queue from the upgrade type.
    /// </summary>
    public class BikiniCheerleadersUpgrade : CheerleadersUpgrade
    {
        public BikiniCheerleadersUpgrade()
            // Beside the cheerleaders at (490, 440), since both squads can be owned at once.
            :base(UpgradeType.BikiniCheerleaders, new Vector2(620, 440))
        {
        }
    }
}
