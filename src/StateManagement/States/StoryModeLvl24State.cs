/*
 * Runs a story level with ten game levels that starts at level 10. It raises the kite bomber's
 * spawn rate and disables throwing star and assassin ninjas. The first time a kite bomber is
 * alive, a comic strip is pushed over the level, once only. The player starts with upgraded tools
 * and nine upgrades and wins by earning the configured amount. Winning unlocks the kite bomber
 * guide and saves. A new-items screen is queued ahead of the base pre-level screens.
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
    public class StoryModeLvl24State : BaseStoryLevelState
    {
        bool spawnedKiteBomber = false;

        public StoryModeLvl24State(CWGame game)
            : base(game, CWState.StoryModeLvl24)
        {
            // Thresholds, ninja spawn times and car spawn times each hold ten entries, one per
            // game level.
            m_numLevels = 10;
            m_levelThresholds = new int[10];
            // Ninja spawn times drop from 30 to 6 across the levels, with 0 in the first entry.
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 10;
            levelGoalsMessage = "Survive and earn $525 or more!";
            levelToUnlock = 25;
            // The kite bomber gets a custom rate of 70; the two disabled types do not spawn in
            // this level.
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.KiteBomber, 70);
            Globals.ninjaManager.DisableNinjaSpawn(NinjaType.ThrowingStar);
            Globals.ninjaManager.DisableNinjaSpawn(NinjaType.Assassin);

        }

        protected override void LevelUpdate(GameTime gameTime)
        {
            // The flag keeps the comic to the first update in which a kite bomber is alive.
            if(!spawnedKiteBomber)
            {
                if(Globals.ninjaManager.IsNinjaAlive(NinjaType.KiteBomber))
                {
                    // After PushState the comic is the current state, so the cast reaches it to
                    // load its panels; the base level update below still runs this frame.
                    Manager.PushState(CWState.ComicStrip);
                    ((ComicSceneState)Manager.CurrentState).LoadPanels("Kite Bomber");
                    spawnedKiteBomber = true;
                }
            }
            base.LevelUpdate(gameTime);
        }
        public override void Enter()
        {
            // Music starts before base.Enter runs.
            Sound.SoundManager.PlayMusic("IntenseGameplay02");
            base.Enter();
        }
        protected override void SetStartingToolsAndUpgrades()
        {
            // Every call passes true: Sprayer gets four upgrades, and Scrubber, Polisher and Waxer
            // three each.
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);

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
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl24_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl24_MoneyToEarn);
        }
        protected override void SetUpPrelevelScreens()
        {
            // The lambda runs later, when the queue is processed: it opens the new-items screen
            // showing Item.Hose_Lvl5 and returns 0.
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                ((StoryModeNewItemsState)Manager.CurrentState).SetItemsDisplay(new Item[] { Item.Hose_Lvl5 });
                return 0;
            });
            // Enqueued before calling base, so it sits ahead of anything the base class adds.
            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            // base.WinLevel runs first. Writing the changed copy back to Data.CurrentPlayer before
            // saving keeps the new guide whether PlayerData is a class or a struct.
            base.WinLevel();
            PlayerData player = Data.CurrentPlayer;
            player.UnlockedNinjaGuides.Add(NinjaType.KiteBomber.ToString());
            Data.CurrentPlayer = player;
            Data.SaveData();
        }
    }
}
