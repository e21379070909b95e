/*
 * Configures story level 14: its sub-level tables, a money goal, the introduction of the Brawler
 * ninja and the reward for winning. The constructor fills ten-entry threshold and spawn-time
 * arrays for the base level state and changes the shared ninja manager's spawn rules. Before play,
 * it queues a comic and a new-gear screen showing the vending machine ahead of the base class's
 * screens. During play, the first frame on which a Brawler is alive pushes a comic about it, and
 * this happens only once. Winning adds the Brawler guide to the current player's data and saves
 * it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace CarWasher.StateManagement.States
{
    public class StoryModeLvl14State : BaseStoryLevelState
    {
        private bool spawnedBrawler;

        public StoryModeLvl14State( CWGame game )
            : base( game, CWState.StoryModeLvl14 )
        {
            m_numLevels = 10;
            // Each of these arrays holds ten entries to match m_numLevels; the first six
            // thresholds are 0 and the last four are int.MaxValue.
            m_levelThresholds = new int[] { 0, 0, 0, 0, 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };

            // Ninja spawn times drop from 30 to 6 over the ten sub-levels, while car spawn times
            // go only from 10 to 8.
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };

            m_gameLevel = 6;
            // This message is written out separately from Config.StoryMode.Lvl14_MoneyToEarn, so
            // changing one does not change the other.
            levelGoalsMessage = "Earn $215 or more!";
            levelToUnlock = 15;

            // These calls change the shared Globals.ninjaManager, not a field of this state: Sword
            // and Dogs spawns are turned off, and Brawler gets the custom rate 70.
            Globals.ninjaManager.DisableNinjaSpawn( NinjaType.Sword );
            Globals.ninjaManager.DisableNinjaSpawn( NinjaType.Dogs );
            Globals.ninjaManager.SetCustomSpawnRate( NinjaType.Brawler, 70 );
        }

        protected override void LevelUpdate( GameTime gameTime )
        {
            // The flag stops later Brawlers from pushing the comic again while this state instance
            // lives.
            if( !spawnedBrawler && Globals.ninjaManager.IsNinjaAlive( NinjaType.Brawler ) )
            {
                Manager.PushState( CWState.ComicStrip );
                ( Manager.CurrentState as ComicSceneState ).LoadPanels( "Brawler Ninja" );
                // Set after the push, so the comic is pushed once even though base.LevelUpdate
                // still runs this frame.
                spawnedBrawler = true;
            }

            base.LevelUpdate( gameTime );
        }

        public override void Enter()
        {
            CarWasher.Sound.SoundManager.PlayMusic( "IntenseGameplay01" );
            base.Enter();
        }

        protected override void SetStartingToolsAndUpgrades()
        {
            //Set tools
            Globals.player.UpgradeTool( ToolType.Sprayer, true );
            Globals.player.UpgradeTool( ToolType.Sprayer, true );
            // Each of the four tools gets two UpgradeTool calls with the true flag before the
            // level starts.
            Globals.player.UpgradeTool( ToolType.Scrubber, true );
            Globals.player.UpgradeTool( ToolType.Scrubber, true );
            Globals.player.UpgradeTool( ToolType.Polisher, true );
            Globals.player.UpgradeTool( ToolType.Polisher, true );
            Globals.player.UpgradeTool( ToolType.Waxer, true );
            Globals.player.UpgradeTool( ToolType.Waxer, true );

            //Set upgrades
            Globals.upgradeManager.AddUpgrade( UpgradeType.Sign );
            Globals.upgradeManager.AddUpgrade( UpgradeType.GiantSign );
            Globals.upgradeManager.AddUpgrade( UpgradeType.Sprinkler );
            // VendingMachine is the same item that the pre-level new-gear screen presents.
            Globals.upgradeManager.AddUpgrade( UpgradeType.VendingMachine );
        }

        protected override bool AreLevelGoalsMet()
        {
            // The goal is met once MoneyEarned reaches the configured amount, and it stays met for
            // any higher amount.
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl14_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText( "Earn $" + Config.StoryMode.Lvl14_MoneyToEarn.ToString() );
        }

        protected override void SetUpPrelevelScreens()
        {
            // Each queued lambda pushes one screen and returns 0; these two are enqueued before
            // base.SetUpPrelevelScreens adds its own, so the queue holds them first.
            preLevelScreens.Enqueue( () =>
                {
                    Manager.PushState( CWState.ComicStrip );
                    ( Manager.CurrentState as ComicSceneState ).LoadPanels( "The Ninja Get Serious" );
                    return 0;
                } );
            preLevelScreens.Enqueue( () =>
                {
                    // SetItemsDisplay must be called right after the push, while the new-items
                    // state is CurrentState.
                    Manager.PushState( CWState.StoryModeNewItems );
                    ( Manager.CurrentState as StoryModeNewItemsState ).SetItemsDisplay( Item.VendingMachine );
                    return 0;
                } );

            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            // Base win handling runs before the guide unlock and the save.
            base.WinLevel();

            PlayerData data = Data.CurrentPlayer;

            // The guide is stored by the enum's name, here "Brawler".
            data.UnlockedNinjaGuides.Add( NinjaType.Brawler.ToString() );

            // Assigning the edited value back before SaveData makes the saved player data include
            // the new guide.
            Data.CurrentPlayer = data;
            Data.SaveData();
        }
    }
}
