/*
 * Sets up the smoke bomb day. The constructor fills the level tables, raises the smoke bomb spawn
 * rate and turns sword ninjas off on the global ninja manager. The kit gets one upgrade call each
 * for three tools, plus the sign. A new-items card for the sign guy is queued ahead of the base
 * pre-level screens. Winning records the smoke bomb guide in the saved profile.
 */
namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Day 6: introduces the smoke bomb ninja, with sword ninjas off, and brings the sign guy;
    /// the goal is $100.
    /// </summary>
    public class StoryModeLvl6State : BaseStoryLevelState
    {
        #region Initalization

        public StoryModeLvl6State(CWGame game)
            : base(game, CWState.StoryModeLvl6)
        {
            m_numLevels = 10;
            // The first three entries are 0 and the rest int.MaxValue, giving three zeros to go
            // with m_gameLevel of 3, as on day 7.
            m_levelThresholds = new int[] { 0, 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 3;

            levelGoalsMessage = Config.StoryMode.Lvl6_GoalsMessage;

            levelToUnlock = 7;

            // The same rate of 70 that day 2 gives the water balloon ninja.
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.SmokeBomb, 70);

            Globals.ninjaManager.DisableNinjaSpawn(NinjaType.Sword);
        }
        #endregion

        #region Abstracts

        public override void Enter()
        {
            Sound.SoundManager.PlayMusic("NormalGameplay01");
            base.Enter();
        }

        protected override void SetStartingToolsAndUpgrades()
        {
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);

            Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
        }

        protected override bool AreLevelGoalsMet()
        {
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl6_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl6_MoneyToEarn.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            // This is enqueued before base.SetUpPrelevelScreens, so the sign guy card comes ahead
            // of whatever the base adds to the queue.
            preLevelScreens.Enqueue(() =>
            {
                // The cast on the next line expects this push to have made the new-items state
                // current at once.
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.SignGuy });
                return 0;
            });

            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            base.WinLevel();

            PlayerData data = Data.CurrentPlayer;
            data.UnlockedNinjaGuides.Add(NinjaType.SmokeBomb.ToString());
            Data.CurrentPlayer = data;
            Data.SaveData();
        }

        #endregion
    }
}
