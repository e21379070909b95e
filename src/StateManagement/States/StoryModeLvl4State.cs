using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Represents the 4th level of Story Mode Gameplay.
    /// </summary>
    public class StoryModeLvl4State : BaseStoryLevelState
    {
        public StoryModeLvl4State(CWGame game)
            : base(game, CWState.StoryModeLvl4)
        {
            // The three arrays below hold one entry per level and must each have m_numLevels
            // items.
            m_numLevels = 10;

            // Sets the game progress thresholds
            m_levelThresholds = new int[] { 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };

            // Sets the ninja spawn times
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };

            // Sets the car spawn times
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };

            // Set the game level
            m_gameLevel = 2;

            // Keep the amount in line with AreLevelGoalsMet and SetGoalsText.
            levelGoalsMessage = "Earn $80 or more!";

            // Set level to unlock next level
            levelToUnlock = 5;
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
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
	}

        protected override void SetUpPrelevelScreens()
        {
            // Pushed ahead of the base class screens, so the new-item screen comes first; the cast
            // assumes PushState makes the pushed state current.
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.Sponge_Lvl2 });
                return 0;
            });

            base.SetUpPrelevelScreens();
        }

        /// <summary>
        /// Check if level goals were met
        /// </summary>
        protected override bool AreLevelGoalsMet()
        {
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl4_MoneyToEarn;        
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl4_MoneyToEarn.ToString());
        }
    }
}
