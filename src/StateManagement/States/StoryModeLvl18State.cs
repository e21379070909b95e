/*
 * Configures story level 18, a survival level with a money goal. The constructor fills ten
 * sub-level arrays and sets a custom spawn rate for GlueBomb ninjas. LevelUpdate pushes a comic
 * strip the first time a GlueBomb ninja is alive, then defers to the base. Pre-level screens show
 * a cheerleader comic and the new Cheerleaders item ahead of the base screens, and winning adds
 * the GlueBomb guide to the player's data and saves it.
 */
using Microsoft.Xna.Framework;
using CarWasher;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Graphics;
using CarWasher.GUI;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace CarWasher.StateManagement.States
{
    public class StoryModeLvl18State : BaseStoryLevelState
    {
        /// <summary>
        /// Keeps the glue bomb comic to one push per state instance.
        /// </summary>
        bool spawnedGlueNinja = false;

        public StoryModeLvl18State(CWGame game)
            : base(game, CWState.StoryModeLvl18)
        {
          
            m_numLevels = 10;
            m_levelThresholds = new int[] { 0, 0, 0, 0, 0, 0, 0, int.MaxValue, int.MaxValue, int.MaxValue };
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 7;
            levelGoalsMessage = "Survive and earn $300 or more!";
            levelToUnlock = 19;


            // Sets GlueBomb's spawn rate to 70 through the ninja manager for this level.
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.GlueBomb, 70);
           
        }

        protected override void LevelUpdate(GameTime gameTime)
        {
            // Checked every update; the comic is pushed on the first one that finds a GlueBomb
            // alive, and the level update still runs that frame.
            if (spawnedGlueNinja == false && Globals.ninjaManager.IsNinjaAlive(NinjaType.GlueBomb))
            {
                Manager.PushState(CWState.ComicStrip);
                (Manager.CurrentState as ComicSceneState).LoadPanels("Glue Bomb Ninja");
                spawnedGlueNinja = true;
            }
            base.LevelUpdate(gameTime);
        }

        public override void Enter()
        {

            Sound.SoundManager.PlayMusic("NormalGameplay02");

            base.Enter();
        }
        protected override void SetStartingToolsAndUpgrades()
        {
            // Sprayer and Scrubber are upgraded three times, Polisher and Waxer twice, then six
            // upgrades are added.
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
            Globals.upgradeManager.AddUpgrade(UpgradeType.Cheerleaders);
        }

        protected override bool AreLevelGoalsMet()
        {
            // The check reads only MoneyEarned against Config's target.
            return  Globals.player.MoneyEarned >= Config.StoryMode.Lvl18_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl18_MoneyToEarn.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            // Queued in order: comic first, then the new-items screen, then whatever the base
            // adds.
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.ComicStrip);
                (Manager.CurrentState as ComicSceneState).LoadPanels("Cheerleaders");
                return 0;
            });

            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] { Item.Cheerleaders });
                return 0;
            });

            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            // Base win handling runs before the guide unlock.
            base.WinLevel();


            // Reads, changes and assigns CurrentPlayer back so the change is stored whether
            // PlayerData is a struct or a class, then saves it.
            PlayerData data = Data.CurrentPlayer;
            data.UnlockedNinjaGuides.Add(NinjaType.GlueBomb.ToString());
            Data.CurrentPlayer = data;
            Data.SaveData();
        }
    }
}
