/*
 * Sets up story level 20 with ten entries of spawn timings, a money goal, a raised spawn rate for
 * the thief ninja and a preset starting kit of tool and shop upgrades. During play, the first time
 * a thief is alive the level pushes a comic strip once, and normal level updates continue after
 * it. Before play, a new-items screen showing the bikini cheerleaders is queued ahead of the base
 * screens. Winning adds the thief to the player's unlocked ninja guides and saves the player data.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using CarWasher.Upgrades;
using CarWasher.Sound;

namespace CarWasher.StateManagement.States
{
    public class StoryModeLvl20State : BaseStoryLevelState
    {
        /// <summary>
        /// Set once the thief comic has been pushed, so it is not pushed again while this state
        /// object exists.
        /// </summary>
        bool spawnedThief;
        #region Constructors

        public StoryModeLvl20State(CWGame game)
            : base(game, CWState.StoryModeLvl20)
        {
            m_numLevels = 10;
            // Each array holds ten entries, matching m_numLevels.
            m_levelThresholds = new int[] { 0,0,0,0,0,0,0, 0, int.MaxValue, int.MaxValue };
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[10] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };

            m_gameLevel = 8;
            levelGoalsMessage = "Survive and earn " + "$" + Config.StoryMode.Lvl20_MoneyToEarn.ToString() + " or more!";

            levelToUnlock = 21;

            // This call changes the shared ninja manager when the state object is constructed, not
            // when the level is entered.
            Globals.ninjaManager.SetCustomSpawnRate(NinjaType.Thief, 70); //spawn chance 1 in x
        }
        #endregion

        #region Overridden Methods
        protected override void LevelUpdate(GameTime gameTime)
        {
            // Checked every update. PushState must make the comic the current state at once,
            // because the next line casts Manager.CurrentState to ComicSceneState to load its
            // panels.
            if(!spawnedThief && Globals.ninjaManager.IsNinjaAlive(NinjaType.Thief))
            {
                Manager.PushState(CWState.ComicStrip);
                (Manager.CurrentState as ComicSceneState).LoadPanels("Ninja Thief");
                spawnedThief = true;
            }

            // The base update still runs in the same frame in which the comic is pushed.
            base.LevelUpdate(gameTime);
        }

        public override void Enter()
        {
            SoundManager.PlayMusic("IntenseGameplay01");
            base.Enter();
        }

        protected override void SetStartingToolsAndUpgrades()
        {
            //upgrade the sprayer 3 times
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Sprayer, true);

            //upgrade the scrubber 3 times
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);

            //upgrade the polisher twice
            Globals.player.UpgradeTool(ToolType.Polisher, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);

            //upgrade the waxer twice
            Globals.player.UpgradeTool(ToolType.Waxer, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);

            // Eight shop upgrades are in place from the start; BikiniCarwashers is not among them
            // at this level.
            Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.GiantSign);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Sprinkler);
            Globals.upgradeManager.AddUpgrade(UpgradeType.VendingMachine);
            Globals.upgradeManager.AddUpgrade(UpgradeType.AutoSprayer);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Cheerleaders);
            Globals.upgradeManager.AddUpgrade(UpgradeType.BikiniCheerleaders);
            Globals.upgradeManager.AddUpgrade(UpgradeType.Bleachers);
        }

        protected override bool AreLevelGoalsMet()
        {
            bool retval = false;

            // Uses >=, so earning exactly the configured amount meets the goal.
            if (Globals.player.MoneyEarned >= Config.StoryMode.Lvl20_MoneyToEarn)
            {
                retval = true;
            }

            return retval;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Earn $" + Config.StoryMode.Lvl20_MoneyToEarn.ToString());
        }

        protected override void SetUpPrelevelScreens()
        {
            // This screen is enqueued before base.SetUpPrelevelScreens runs, so it sits ahead of
            // anything the base adds to the queue.
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeNewItems);
                (Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay(new Item[] 
                { 
                    Item.BikiniCheerleaders,                
                });

                return 0;
            });

            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            // The base win handling runs first. The thief's enum name is then added to the guide
            // list, and the record is written back to Data.CurrentPlayer and saved so the unlock
            // persists.
            base.WinLevel();

            PlayerData playerdata = Data.CurrentPlayer;

            //unlock the thief guide
            playerdata.UnlockedNinjaGuides.Add(NinjaType.Thief.ToString());

            Data.CurrentPlayer = playerdata;
            Data.SaveData();
        }
        #endregion
    }
}
