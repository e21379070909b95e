/*
 * Sets up story level 25 with ten entries of spawn timings, thresholds left at their default
 * zeros, a raised assassin spawn rate, and throwing-star and clone ninjas switched off. The player
 * starts with one more upgrade per tool than at level 20, plus the bikini carwashers upgrade.
 * During play, the first live assassin triggers a one-time comic strip. Before play, a comic and
 * then a new-items display are queued ahead of the base screens. Winning unlocks the assassin
 * guide and saves the player data.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using CarWasher.Upgrades;
using CarWasher.Sound;

namespace CarWasher.StateManagement.States
{
    public class StoryModeLvl25State : BaseStoryLevelState
    {
        /// <summary>
        /// Set once the assassin comic has been pushed, so it plays only once per state object.
        /// </summary>
        bool spawnedAssassin;
        #region Constructors

        public StoryModeLvl25State(CWGame game)
            : base(game, CWState.StoryModeLvl25)
        {
            m_numLevels = 10;
            // Sized from m_numLevels, so that assignment must come first; every entry starts at 0.
            m_levelThresholds = new int[m_numLevels];
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[10] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };

            m_gameLevel = 10;
            levelGoalsMessage = "Survive and earn " + "$" + Config.StoryMode.Lvl25_MoneyToEarn.ToString() + " or more!";

            levelToUnlock = 26;

            // These spawn changes go to the shared ninja manager when the state object is
            // constructed, not when the level is entered.
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.Assassin, 55); //spawn chance 1 in x
            Globals.ninjaManager.DisableNinjaSpawn(NinjaType.ThrowingStar);
            Globals.ninjaManager.DisableNinjaSpawn(NinjaType.Clone); 
        }
        #endregion

        #region Overridden Methods
        protected override void LevelUpdate(GameTime gameTime)
        {
            // PushState must make the comic current immediately for the cast on the next line to
            // find the ComicSceneState.
            if(!spawnedAssassin && Globals.ninjaManager.IsNinjaAlive(NinjaType.Assassin))
            {
                Manager.PushState(CWState.ComicStrip);
                (Manager.CurrentState as ComicSceneState).LoadPanels("Ninja Assassin");
                spawnedAssassin = true;
            }

            // The base update still runs in the same frame as the comic push.
            base.LevelUpdate(gameTime);
        }

        public override void Enter()
        {
            SoundManager.PlayMusic("IntenseGameplay01");
            base.Enter();
        }

        protected override void SetStartingToolsAndUpgrades()
        {
            //upgrade the sprayer to the max
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            //upgrade the scrubber to the max
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            //upgrade the polisher to the max
            Globals.player.UpgradeTool(ToolType.Polisher, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);
            //upgrade the waxer 3 times
            Globals.player.UpgradeTool(ToolType.Waxer, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);

            Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.GiantSign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Sprinkler);
            Globals.upgradeManager.AddUpgrade(UpgradeType.VendingMachine);
            Globals.upgradeManager.AddUpgrade(UpgradeType.AutoSprayer);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Cheerleaders);
            //start out with max upgrades
            Globals.upgradeManager.AddUpgrade(UpgradeType.BikiniCheerleaders);
            // BikiniCarwashers is granted here, which level 20 does not do.
            Globals.upgradeManager.AddUpgrade(UpgradeType.BikiniCarwashers);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Bleachers);
        }

        protected override bool AreLevelGoalsMet()
        {
            bool retval = false;

            // Uses >=, so reaching exactly the configured amount meets the goal.
            if (Globals.player.MoneyEarned >= Config.StoryMode.Lvl25_MoneyToEarn)
            {
                retval = true;
            }

            return retval;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl25_MoneyToEarn.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            // Queued first, so the comic comes before the new-items screen, and both come before
            // any screens the base adds.
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.ComicStrip);
                (Manager.CurrentState as ComicSceneState).LoadPanels("The Ninja Go All Out");
                return 0;
            });

            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] 
                { 
                    Item.Sponge_Lvl5,                
                });

                return 0;
            });

            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            // Same win flow as level 20, but the assassin's enum name is added, then the record is
            // written back and saved.
            base.WinLevel();

            PlayerData playerdata = Data.CurrentPlayer;

            //unlock the assassin guide
            playerdata.UnlockedNinjaGuides.Add(NinjaType.Assassin.ToString());

            Data.CurrentPlayer = playerdata;
            Data.SaveData();
        }
        #endregion
    }
}
