namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Day 17: introduces the trained pigeons and brings the auto sprayer; the goal is to survive
    /// and earn $275. Winning unlocks the trained pigeons guide.
    /// </summary>
    public class StoryModeLvl17State : BaseStoryLevelState
    {
        #region Initalization

        public StoryModeLvl17State(CWGame game)
            : base(game, CWState.StoryModeLvl17)
        {
            m_numLevels = 10;
            m_levelThresholds = new int[] { 0, 0, 0, 0, 0, 0, 0, int.MaxValue, int.MaxValue, int.MaxValue };
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 7;

            levelGoalsMessage = Config.StoryMode.Lvl17_GoalsMessage;

            levelToUnlock = 18;

            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.TrainedPigeons, 70);
        }
        #endregion

        #region Abstracts

        public override void Enter()
        {
            Sound.SoundManager.PlayMusic("IntenseGameplay01");
            base.Enter();
        }

        protected override void SetStartingToolsAndUpgrades()
        {
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);

            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);

            Globals.player.UpgradeTool(ToolType.Polisher, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);

            Globals.player.UpgradeTool(ToolType.Waxer, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);

            Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.GiantSign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Sprinkler);
            Globals.upgradeManager.AddUpgrade(UpgradeType.VendingMachine);
            Globals.upgradeManager.AddUpgrade(UpgradeType.AutoSprayer);
        }

        protected override bool AreLevelGoalsMet()
        {
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl17_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl17_MoneyToEarn.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.AutoSprayer });
                return 0;
            });

            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            base.WinLevel();

            PlayerData data = Data.CurrentPlayer;
            data.UnlockedNinjaGuides.Add(NinjaType.TrainedPigeons.ToString());
            Data.CurrentPlayer = data;
            Data.SaveData();
        }

        #endregion
    }
}
