using CarWasher.Sound;

namespace CarWasher.Ninjas
{
    /// <summary>
    /// The thief's twin (its timings mirror the thief's one for one): a ninja that slides out at
    /// the player's side of the car and kills the player instead of stealing. It is driven off the
    /// way the thief is, with the polisher.
    /// </summary>
    public class AssassinNinja : ThiefNinja
    {
        #region Constructor

        /// <summary>
        /// Create a new ninja assassin
        /// </summary>
        public AssassinNinja()
            : base(NinjaType.Assassin)
        {
            canKillPlayer = true;
        }

        #endregion

        #region Methods

        protected override void Strike()
        {
            SoundManager.PlayCue("SwordSlash");
            Globals.player.Kill();
        }

        /// <summary>
        /// The spawn chance for an assassin ninja based on level.
        /// </summary>
        /// <param name="level">The currently selected level.</param>
        /// <returns>A spawn chance for an assassin ninja.</returns>
        public static new SpawnChance GetSpawnChance(int level)
        {
            // Assassins only appear from level 10 on, and then rarely; day 24 plays at level 10
            // and switches them off.
            return level >= 10 ? SpawnChance.Rare : SpawnChance.None;
        }

        #endregion
    }
}
