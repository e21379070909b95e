namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Day 26: introduces the throwing star ninja, with clone ninjas off; the goal is to survive
    /// and earn $550. Winning unlocks its guide.
    /// </summary>
    public class StoryModeLvl26State : BaseStoryLevelState
    {
        #region Initalization

        public StoryModeLvl26State(CWGame game)
            : base(game, CWState.StoryModeLvl26)
        {
            m_numLevels = 10;
            m_levelThresholds = new int[10];
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 10;

            levelGoalsMessage = Config.StoryMode.Lvl26_GoalsMessage;

            levelToUnlock = 27;

            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.ThrowingStar, 70);
            Globals.ninjaManager.DisableNinjaSpawn(NinjaType.Clone);
        }
        #endregion

        #region Abstracts

        public override void Enter()
        {
            Sound.SoundManager.PlayMusic("IntenseGameplay02");
            base.Enter();
        }

        /// <summary>
        /// The same kit as days 25 and 29: everything but the ninja defense.
        /// </summary>
        protected override void SetStartingToolsAndUpgrades()
        {
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);

            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);

            Globals.player.UpgradeTool(ToolType.Polisher, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);

            Globals.player.UpgradeTool(ToolType.Waxer, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);

            Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.GiantSign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Sprinkler);
            Globals.upgradeManager.AddUpgrade(UpgradeType.VendingMachine);
            Globals.upgradeManager.AddUpgrade(UpgradeType.AutoSprayer);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Cheerleaders);
            Globals.upgradeManager.AddUpgrade(UpgradeType.BikiniCheerleaders);
            Globals.upgradeManager.AddUpgrade(UpgradeType.BikiniCarwashers);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Bleachers);
        }

        protected override bool AreLevelGoalsMet()
        {
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl26_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl26_MoneyToEarn.ToString());
        }

        protected override void WinLevel()
        {
            base.WinLevel();

            PlayerData data = Data.CurrentPlayer;
            data.UnlockedNinjaGuides.Add(NinjaType.ThrowingStar.ToString());
            Data.CurrentPlayer = data;
            Data.SaveData();
        }

        #endregion
    }
}
