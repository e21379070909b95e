namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Day 30, the last day: the ninja defense joins the kit, and the goal is to earn $600 and
    /// defeat the ninja once and for all. Winning ends the story with the credits.
    /// </summary>
    public class StoryModeLvl30State : BaseStoryLevelState
    {
        #region Initalization

        public StoryModeLvl30State(CWGame game)
            : base(game, CWState.StoryModeLvl30)
        {
            m_numLevels = 10;
            m_levelThresholds = new int[10];
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 10;

            levelGoalsMessage = Config.StoryMode.Lvl30_GoalsMessage;

            // There is no day after this one, and the calendar ends at day 30.
            levelToUnlock = 30;

            // The summoners keep the rates they had on day 29.
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.FrogSummoner, 30);
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.SnakeSummoner, 55);
        }
        #endregion

        #region Abstracts

        public override void Enter()
        {
            Sound.SoundManager.PlayMusic("IntenseGameplay02");
            base.Enter();
        }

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
            Globals.upgradeManager.AddUpgrade(UpgradeType.NinjaDefense);
        }

        protected override bool AreLevelGoalsMet()
        {
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl30_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl30_MoneyToEarn.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.NinjaDefense });
                return 0;
            });

            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            // Read before base.WinLevel, which sets it, so the credits come with the level's own
            // win screens, after the completed screen.
            bool alreadyShownScreen = shownLevelCompleteScreen;

            base.WinLevel();

            // The story is over: the credits roll, and pop themselves when they end.
            if (alreadyShownScreen)
                Manager.PushState(CWState.Credits);
        }

        #endregion
    }
}
