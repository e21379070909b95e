namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Day 2: introduces the water balloon ninja; the goal is $50. Winning unlocks the water
    /// balloon guide, the first guide entry, and with it the Ninja Pocket Guide.
    /// </summary>
    public class StoryModeLvl2State : BaseStoryLevelState
    {
        #region Initalization

        public StoryModeLvl2State(CWGame game)
            : base(game, CWState.StoryModeLvl2)
        {
            m_numLevels = 10;
            m_levelThresholds = new int[] { 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 2;

            levelGoalsMessage = Config.StoryMode.Lvl2_GoalsMessage;

            levelToUnlock = 3;

            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.WaterBalloon, 70);
        }
        #endregion

        #region Abstracts

        public override void Enter()
        {
            Sound.SoundManager.PlayMusic("NormalGameplay02");
            base.Enter();
        }

        /// <summary>
        /// Same kit as day 1: the level 1 hose and sponge every player starts with, so no new-gear
        /// card is shown either.
        /// </summary>
        protected override void SetStartingToolsAndUpgrades()
        {
        }

        protected override bool AreLevelGoalsMet()
        {
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl2_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl2_MoneyToEarn.ToString());
        }

        protected override void WinLevel()
        {
            // Read before base.WinLevel, which sets it, so the guide message comes with the
            // level's own win screens, after the completed screen.
            bool alreadyShownScreen = shownLevelCompleteScreen;

            base.WinLevel();

            PlayerData data = Data.CurrentPlayer;
            data.UnlockedNinjaGuides.Add(NinjaType.WaterBalloon.ToString());

            // The first guide entry opens the Ninja Pocket Guide on the main menu.
            if (alreadyShownScreen && !data.GuideUnlocked)
            {
                Manager.PushState(CWState.LargeMessageBox);
                (Manager.CurrentState as LargeMessageBoxState).SetTitle(Config.NinjaIndex.PocketGuideUnlocked_Title);
                (Manager.CurrentState as LargeMessageBoxState).AddCaption(Config.NinjaIndex.PocketGuideUnlocked_Message, 18);

                data.GuideUnlocked = true;
            }

            Data.CurrentPlayer = data;
            Data.SaveData();
        }

        #endregion
    }
}
