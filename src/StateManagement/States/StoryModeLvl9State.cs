using Microsoft.Xna.Framework;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Represents the 9th level of Story Mode Gameplay.
    /// </summary>
    public class StoryModeLvl9State : BaseStoryLevelState
    {
        public StoryModeLvl9State(CWGame game)
            : base(game, CWState.StoryModeLvl9)
        {
            m_numLevels = 10;

            // Sets the game progress thresholds
            m_levelThresholds = new int[] { 0, 0, 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };

            // Sets the ninja spawn times
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };

            // Sets the car spawn times
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };

            // Set the game level
            m_gameLevel = 4;

            // Keep in line with AreLevelGoalsMet and SetGoalsText.
            levelGoalsMessage = "Earn $130 or more!";

            // Set level to unlock next level
            levelToUnlock = 10;

            // Runs when the state is built, not on Enter, so it changes the shared ninja manager
            // for as long as this object lives.
            Globals.ninjaManager.DisableNinjaSpawn(NinjaType.Sword);
        }

        public override void Enter()
        {
            Sound.SoundManager.PlayMusic("NormalGameplay01");
            base.Enter();
        }

        /// <summary>
        /// Set starting tools and upgrades
        /// </summary>
        protected override void SetStartingToolsAndUpgrades()
        {
            // Each call raises a tool one level, so Sprayer and Scrubber start two levels up.
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
        }

        /// <summary>
        /// Check if level goals were met
        /// </summary>
        protected override bool AreLevelGoalsMet()
        {
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl9_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl9_MoneyToEarn.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.Sponge_Lvl3 });
                return 0;
            });

            base.SetUpPrelevelScreens();
        }
    }
}
