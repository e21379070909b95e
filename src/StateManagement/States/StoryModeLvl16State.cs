/*
 * Configures story level 16: ten sub-levels with the same spawn intervals as level 11, sword
 * ninjas at a custom spawn rate, and more tools and upgrades pre-applied. Through the base level
 * hooks it shows a one-time sword ninja comic, a new-items screen before play and a money goal. On
 * a win where the level-complete screen had already been shown, it unlocks an extra game mode and
 * the sword ninja guide once, announcing this in a message box and saving.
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
    /// Level 6
    /// Objects: Fast Ninjas, Light Ninjas, Sword Ninjas
    /// Goals: Get $250 or more!
    /// Levels: 10
    /// </summary>
    public class StoryModeLvl16State : BaseStoryLevelState
    {
        private bool spawnedSword;

        public StoryModeLvl16State(CWGame game) : base(game, CWState.StoryModeLvl16)
        {
            #region Initialize level parameters
            m_numLevels = 10;
            m_levelThresholds = new int[]{0, 0, 0, 0, 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue};
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 6;
            #endregion

            levelGoalsMessage = "Survive and earn $250 or more!";

            levelToUnlock = 17;

            // Only the sword rate is set here; unlike level 11 no ninja type is disabled, and the
            // call happens at construction.
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.Sword, 70);
        }

        protected override void LevelUpdate(GameTime gameTime)
        {
            // Without the flag the comic would be pushed again on every update while a sword ninja
            // lives.
            if (!spawnedSword && Globals.ninjaManager.IsNinjaAlive(NinjaType.Sword))
            {
                // Pushing first makes CurrentState the new comic state that the panels load into.
                Manager.PushState(CWState.ComicStrip);
                (Manager.CurrentState as ComicSceneState).LoadPanels("Sword Ninja");
                spawnedSword = true;

            }

            base.LevelUpdate(gameTime);
        }

        public override void Enter()
        {
            SoundManager.PlayMusic("IntenseGameplay02");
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
        }

        protected override bool AreLevelGoalsMet()
        {
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl16_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl16_MoneyToEarn.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            preLevelScreens.Enqueue(() =>
            {
                // Enqueued before the base screens, so it comes ahead of them in a
                // first-in-first-out queue.
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.Sponge_Lvl4 });
            return 0;
            });

            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            // Captured before base.WinLevel runs so the check below sees the value from before
            // this win.
            bool alreadyShownScreen = this.shownLevelCompleteScreen;

            base.WinLevel();

            // The ExtraModeOneUnlocked check lets the message and save happen only once per
            // player; a win with no screen shown beforehand unlocks nothing.
            if (alreadyShownScreen && Data.CurrentPlayer.ExtraModeOneUnlocked == false)
            {
                // Pushing first makes CurrentState the message box that the title and captions are
                // set on.
                Manager.PushState(CWState.LargeMessageBox);
                (Manager.CurrentState as LargeMessageBoxState).SetTitle("New game mode unlocked!!!");
                (Manager.CurrentState as LargeMessageBoxState).AddCaption("You have unlocked:", 18);
                (Manager.CurrentState as LargeMessageBoxState).AddCaption("A Week To Remember", 18);

                // The changes are written back through Data.CurrentPlayer and then saved, so the
                // unlock persists.
                PlayerData data = Data.CurrentPlayer;
                data.ExtraModeOneUnlocked = true;
                data.UnlockedNinjaGuides.Add(NinjaType.Sword.ToString());
                Data.CurrentPlayer = data;

                Data.SaveData();
            }
        }
    }
}
