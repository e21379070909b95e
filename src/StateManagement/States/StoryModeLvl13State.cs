/*
 * Configures story level 13: ten sub-level entries each for thresholds, ninja spawn times and car
 * spawn times, Sword ninjas disabled, and a start with every tool upgraded twice plus three
 * upgrades. LevelUpdate tracks the lead car and increments carsWaxedCounter when a tracked car
 * exits SparklingClean and paid. The goal needs both MoneyEarned and that count to reach their
 * Config targets. Before play, a new-items screen for the level-2 waxer is queued ahead of the
 * base screens.
 */
using Microsoft.Xna.Framework;
using CarWasher;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Graphics;
using CarWasher.GUI;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace CarWasher.StateManagement.States
{
    public class StoryModeLvl13State : BaseStoryLevelState
    {
        int carsWaxedCounter = 0;
        Car currentCar;

        /// <summary>
        /// Starts true so the first lead car is picked up; set true again once the tracked car has
        /// been checked on exit.
        /// </summary>
        bool carCounted = true;

        public StoryModeLvl13State(CWGame game)
            : base(game, CWState.StoryModeLvl13)
        {

            m_numLevels = 10;
            // Each array holds one entry per sub-level, ten to match m_numLevels.
            m_levelThresholds = new int[] { 0, 0, 0, 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 5;
            levelGoalsMessage = "Wax at least 7 cars and earn $200 or more!";
            levelToUnlock = 14;

            Globals.ninjaManager.DisableNinjaSpawn(NinjaType.Sword);
           
        }

        protected override void LevelUpdate(GameTime gameTime)
        {
            // Reads as (lead changed and counted) or nothing tracked: a new lead car replaces the
            // tracked one only after the tracked one has been checked.
            if (Globals.carQueue.LeadCar != currentCar && carCounted || currentCar == null)
            {
                currentCar = Globals.carQueue.LeadCar;
                carCounted = false;
            }
            // An exiting car is no longer LeadCar (only a Washing car is), so once counted it is
            // replaced on the next frame and counts once.
            if (currentCar != null && currentCar.State == CarState.Exiting)
            {
                // Only a car leaving SparklingClean and paid counts, but every exiting car is
                // marked as checked.
                if (currentCar.Cleanliness == Cleanliness.SparklingClean && currentCar.HasPayed)
                {
                    carsWaxedCounter++;
                }
                carCounted = true;
            }
            base.LevelUpdate(gameTime);
        }

        public override void Enter()
        {

            Sound.SoundManager.PlayMusic("NormalGameplay01");

            base.Enter();
        }
        protected override void SetStartingToolsAndUpgrades()
        {
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);

            Globals.player.UpgradeTool(ToolType.Scrubber, true);

            Globals.player.UpgradeTool(ToolType.Scrubber, true);

            Globals.player.UpgradeTool(ToolType.Polisher, true);

            Globals.player.UpgradeTool(ToolType.Polisher, true);

            Globals.player.UpgradeTool(ToolType.Waxer, true);

            Globals.player.UpgradeTool(ToolType.Waxer, true);

            Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.GiantSign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Sprinkler);
        }

        protected override bool AreLevelGoalsMet()
        {
            // Both targets come from Config, not from the text in levelGoalsMessage.
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl13_MoneyToEarn && carsWaxedCounter >= Config.StoryMode.Lvl13_CarsToWax;
        }

        protected override void SetGoalsText()
        {
            // With 3 cars waxed the text ends in "Waxed Cars 3/" followed by the Config target.
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl13_MoneyToEarn.ToString() + "  Waxed Cars " + carsWaxedCounter + "/" + Config.StoryMode.Lvl13_CarsToWax.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            preLevelScreens.Enqueue(() =>
            {
                // The cast relies on PushState making the new-items state current straight away.
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.Waxer_Lvl2 });
                return 0;
            });

            // Enqueued first, so this screen runs before any the base adds.
            base.SetUpPrelevelScreens();
        }
    }
}
