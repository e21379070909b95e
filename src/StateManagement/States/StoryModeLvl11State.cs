/*
 * Configures story level 11: ten sub-levels with per-level ninja and car spawn intervals, flame
 * ninjas at a custom spawn rate, sword ninjas disabled, and tools and signs pre-applied. The base
 * level state drives play through the overridden hooks. This class adds a one-time comic strip
 * when the first flame ninja is alive, a new-items screen before the level, a money goal, and
 * unlocks the flame ninja guide on winning.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using CarWasher.StateManagement;
using CarWasher.StateManagement.States;
using CarWasher.GUI;
using CarWasher.Graphics;
using CarWasher.Sound;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Level 5
    /// Objects: Fast Ninjas, Light Ninjas, Flame Ninjas
    /// Goals: Get $160 or more!
    /// Levels: 10
    /// </summary>
    public class StoryModeLvl11State : BaseStoryLevelState
    {
        bool firstFlamerSpawned;

        public StoryModeLvl11State(CWGame game)
            : base(game, CWState.StoryModeLvl11)
        {
            #region Initialize level parameters
            m_numLevels = 10;
            m_levelThresholds = new int[]{0, 0, 0, 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue};
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 5;
            #endregion

            levelGoalsMessage = "Earn $160 or more!";

            levelToUnlock = 12;

            // These spawn settings go to the shared ninja manager when the state is constructed,
            // not when the level is entered.
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.Flame, 70);
            Globals.ninjaManager.DisableNinjaSpawn(NinjaType.Sword);
        }

        protected override void LevelUpdate(GameTime gameTime)
        {
            // The flag makes the comic play only once per instance; it is private to this class
            // and Enter does not reset it, so replaying the level skips the comic.
            if (!firstFlamerSpawned && Globals.ninjaManager.IsNinjaAlive(NinjaType.Flame))
            {
                // The comic state is pushed first so CurrentState is the new ComicSceneState when
                // its panels are loaded.
                Manager.PushState(CWState.ComicStrip);
                (Manager.CurrentState as ComicSceneState).LoadPanels("Flaming Ninja");
                firstFlamerSpawned = true;
            }

            base.LevelUpdate(gameTime);
        }

        public override void Enter()
        {
            SoundManager.PlayMusic("NormalGameplay01");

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

            Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.GiantSign);
        }

        protected override bool AreLevelGoalsMet()
        {
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl11_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl11_MoneyToEarn.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            // Enqueued ahead of the base class's screens, so in a first-in-first-out queue it
            // shows first; the returned 0 goes to whatever consumes the queue.
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.GiantSign });
                return 0;
            });

            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            bool alreadyShownScreen = this.shownLevelCompleteScreen;

            base.WinLevel();

            // This runs after base.WinLevel on every call, adding the flame guide name each time
            // before writing the player data back and saving.
            PlayerData data = Data.CurrentPlayer;
            data.UnlockedNinjaGuides.Add(NinjaType.Flame.ToString());
            Data.CurrentPlayer = data;
            Data.SaveData();
        }
    }
}
