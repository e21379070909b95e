namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Day 1: the first day, with only the hose and sponge and no ninja; the goal is $8.
    /// </summary>
    public class StoryModeLvl1State : BaseStoryLevelState
    {
        #region Initalization

        public StoryModeLvl1State(CWGame game)
            : base(game, CWState.StoryModeLvl1)
        {
            m_numLevels = 10;
            // Only the first threshold is 0, so the day stays on the first game level, whose ninja
            // spawn time is 0.
            m_levelThresholds = new int[] { 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 1;

            levelGoalsMessage = Config.StoryMode.Lvl1_GoalsMessage;

            levelToUnlock = 2;
        }
        #endregion

        #region Abstracts

        public override void Enter()
        {
            Sound.SoundManager.PlayMusic("NormalGameplay01");
            base.Enter();
        }

        /// <summary>
        /// The first day keeps the kit every player starts with (Player.Reset): the level 1 hose
        /// and sponge, so nothing is upgraded here.
        /// </summary>
        protected override void SetStartingToolsAndUpgrades()
        {
        }

        protected override bool AreLevelGoalsMet()
        {
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl1_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl1_MoneyToEarn.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            // Both starting tools are new on the first day, so both cards are shown.
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.Hose_Lvl1, Item.Sponge_Lvl1 });
                return 0;
            });

            base.SetUpPrelevelScreens();
        }

        #endregion
    }
}
