/*
 * Runs the waxing day. The kit adds the waxer, a pre-level card shows it, and the goal needs both
 * money and a count of waxed cars. LevelUpdate follows the lead car of the global queue, one car
 * at a time. It counts that car when it starts exiting sparkling clean and paid, and this count
 * feeds both AreLevelGoalsMet and the goals text.
 */
using Microsoft.Xna.Framework;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Day 7: brings the waxer, with sword ninjas off; the goal is to wax at least 5 cars and earn
    /// $110.
    /// </summary>
    public class StoryModeLvl7State : BaseStoryLevelState
    {
        #region Fields
        /// <summary>
        /// Counts cars seen exiting SparklingClean with HasPayed set.
        /// </summary>
        int carsWaxedCounter = 0;
        Car currentCar;

        /// <summary>
        /// Starts true so the first update takes the lead car without waiting.
        /// </summary>
        bool carCounted = true;
        #endregion

        #region Initalization

        public StoryModeLvl7State(CWGame game)
            : base(game, CWState.StoryModeLvl7)
        {
            m_numLevels = 10;
            m_levelThresholds = new int[] { 0, 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 3;

            levelGoalsMessage = Config.StoryMode.Lvl7_GoalsMessage;

            levelToUnlock = 8;

            Globals.ninjaManager.DisableNinjaSpawn(NinjaType.Sword);
        }
        #endregion

        #region Abstracts

        protected override void LevelUpdate(GameTime gameTime)
        {
            // The tracked car is only replaced once the previous one has been counted, or when
            // nothing is tracked yet.
            if (Globals.carQueue.LeadCar != currentCar && carCounted || currentCar == null)
            {
                // Example: car A is tracked and car B takes the lead before A exits. A stays
                // tracked until it is counted, and B is picked up on the first update after that
                // if it still leads.
                currentCar = Globals.carQueue.LeadCar;
                carCounted = false;
            }

            if (currentCar != null && currentCar.State == CarState.Exiting)
            {
                // A car that exits less than sparkling clean, or unpaid, is still marked counted,
                // but adds nothing to the total.
                if (currentCar.Cleanliness == Cleanliness.SparklingClean && currentCar.HasPayed)
                    carsWaxedCounter++;

                carCounted = true;
            }

            base.LevelUpdate(gameTime);
        }

        public override void Enter()
        {
            Sound.SoundManager.PlayMusic("NormalGameplay02");
            base.Enter();
        }

        protected override void SetStartingToolsAndUpgrades()
        {
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);

            Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
        }

        protected override bool AreLevelGoalsMet()
        {
            // Both parts must hold: $120 earned with 4 of 5 cars waxed still returns false.
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl7_MoneyToEarn && carsWaxedCounter >= Config.StoryMode.Lvl7_CarsToWax;
        }

        protected override void SetGoalsText()
        {
            // Shows the live count: with targets of 110 and 5 and two cars counted, it reads Earn
            // $110  Waxed Cars 2/5.
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl7_MoneyToEarn.ToString() + "  Waxed Cars " + carsWaxedCounter + "/" + Config.StoryMode.Lvl7_CarsToWax.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.Waxer_Lvl1 });
                return 0;
            });

            base.SetUpPrelevelScreens();
        }

        #endregion
    }
}
