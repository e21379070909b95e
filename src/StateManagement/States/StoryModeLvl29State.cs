/*
 * Runs a story level with ten game levels that starts at level 10 and raises the spawn rates of
 * frog and snake summoners. A comic strip is pushed once, the first time a summoner is alive whose
 * summon type is the snake. The player starts with four Sprayer and Scrubber upgrades, three each
 * for Polisher and Waxer, and nine upgrades. The goal is the configured money amount. Winning
 * unlocks the snake summoner guide and saves player data.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher;
using CarWasher.GUI;
using CarWasher.Ninjas;
using System.Timers;


namespace CarWasher.StateManagement.States
{
    public class StoryModeLvl29State : BaseStoryLevelState
    {
        bool spawnedSnake = false;

        public StoryModeLvl29State(CWGame game)
            : base(game, CWState.StoryModeLvl29)
        {
            // Thresholds, ninja spawn times and car spawn times each hold ten entries, one per
            // game level.
            m_numLevels = 10;
            m_levelThresholds = new int[10];
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 10;
            levelGoalsMessage = "Survive and earn $600 or more!";
            levelToUnlock = 30;
            // Both summoner variants get custom rates, 30 for frog and 55 for snake, and no ninja
            // type is disabled here.
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.FrogSummoner, 30);
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.SnakeSummoner, 55);
        }

        protected override void LevelUpdate(GameTime gameTime)
        {
            // The flag keeps the comic to a single showing.
            if (!spawnedSnake)
            {
                if (Globals.ninjaManager.IsNinjaAlive(NinjaType.Summoner))
                {
                    // Only the summoner GetNinja returns is checked, so the comic waits until that
                    // one summons snakes.
                    if (Globals.ninjaManager.GetNinja<SummonerNinja>().SummonType == NinjaType.SnakeSummoner)
                    {
                        // After PushState the comic is the current state, so the cast reaches it
                        // to load its panels; the base level update still runs this frame.
                        Manager.PushState(CWState.ComicStrip);
                        ((ComicSceneState)Manager.CurrentState).LoadPanels("Snake Summoner");
                        spawnedSnake = true;
                    }
                }
            }
            base.LevelUpdate(gameTime);
        }
        public override void Enter()
        {
            // Music starts before base.Enter runs.
            Sound.SoundManager.PlayMusic("IntenseGameplay01");
            base.Enter();
        }
        protected override void SetStartingToolsAndUpgrades()
        {
            // Every call passes true: Sprayer and Scrubber get four upgrades each, and Polisher
            // and Waxer three.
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

            // Nine upgrades are in place from the start of the level.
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
            // The goal is met once MoneyEarned reaches the configured amount; an equal amount
            // counts.
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl29_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl29_MoneyToEarn);
        }

        protected override void WinLevel()
        {
            // base.WinLevel runs first. Writing the changed copy back to Data.CurrentPlayer before
            // saving keeps the new guide whether PlayerData is a class or a struct.
            base.WinLevel();
            PlayerData player = Data.CurrentPlayer;
            player.UnlockedNinjaGuides.Add(NinjaType.SnakeSummoner.ToString());
            Data.CurrentPlayer = player;
            Data.SaveData();
        }
    }
}
