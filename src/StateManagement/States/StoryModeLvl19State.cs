/*
 * Configures story level 19: its sub-level tables, a money goal, the introduction of the BlowDart
 * ninja and the reward for winning. The constructor fills ten-entry threshold and spawn-time
 * arrays for the base level state, gives BlowDart a custom spawn rate and turns off Thief spawns
 * on the shared ninja manager. One new-gear screen showing the bleachers is queued ahead of the
 * base class's pre-level screens. During play, the first frame on which a BlowDart ninja is alive
 * pushes its comic, and this happens only once. Winning adds the BlowDart guide to the current
 * player's data and saves it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace CarWasher.StateManagement.States
{
    public class StoryModeLvl19State : BaseStoryLevelState
    {
        private bool spawnedBlowDartNinja;

        public StoryModeLvl19State( CWGame game )
            : base( game, CWState.StoryModeLvl19 )
        {
            m_numLevels = 10;
            // Ten entries to match m_numLevels; here eight thresholds are 0 and only the last two
            // are int.MaxValue, compared with six zeros in level 14.
            m_levelThresholds = new int[] { 0, 0, 0, 0, 0, 0, 0, 0, int.MaxValue, int.MaxValue };

            // The spawn-time tables are the same as level 14's: ninja times fall from 30 to 6 and
            // car times from 10 to 8.
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };

            // Level 14 uses m_gameLevel 6; this level uses 8.
            m_gameLevel = 8;
            // The message says "Survive", but AreLevelGoalsMet below checks only the configured
            // money amount.
            levelGoalsMessage = "Survive and earn $400 or more!";
            levelToUnlock = 20;

            // Both calls act on the shared Globals.ninjaManager rather than on this state.
            Globals.ninjaManager.SetCustomSpawnRate( NinjaType.BlowDart, 70 );
            Globals.ninjaManager.DisableNinjaSpawn( NinjaType.Thief );
        }

        protected override void LevelUpdate( GameTime gameTime )
        {
            // The flag limits the comic to the first BlowDart seen in this state instance.
            if( !spawnedBlowDartNinja && Globals.ninjaManager.IsNinjaAlive( NinjaType.BlowDart ) )
            {
                Manager.PushState( CWState.ComicStrip );
                ( Manager.CurrentState as ComicSceneState ).LoadPanels( "Blow Dart Ninja" );
                // Set after the push; base.LevelUpdate still runs on this same frame.
                spawnedBlowDartNinja = true;
            }

            base.LevelUpdate( gameTime );
        }

        public override void Enter()
        {
            CarWasher.Sound.SoundManager.PlayMusic( "NormalGameplay01" );
            base.Enter();
        }

        protected override void SetStartingToolsAndUpgrades()
        {
            // Set tools
            Globals.player.UpgradeTool( ToolType.Sprayer, true );
            Globals.player.UpgradeTool( ToolType.Sprayer, true );
            Globals.player.UpgradeTool( ToolType.Sprayer, true );
            Globals.player.UpgradeTool( ToolType.Scrubber, true );
            Globals.player.UpgradeTool( ToolType.Scrubber, true );
            Globals.player.UpgradeTool( ToolType.Scrubber, true );
            Globals.player.UpgradeTool( ToolType.Polisher, true );
            Globals.player.UpgradeTool( ToolType.Polisher, true );
            Globals.player.UpgradeTool( ToolType.Waxer, true );
            Globals.player.UpgradeTool( ToolType.Waxer, true );

            // Set upgrades
            Globals.upgradeManager.AddUpgrade( UpgradeType.Sign );
            Globals.upgradeManager.AddUpgrade( UpgradeType.GiantSign );
            Globals.upgradeManager.AddUpgrade( UpgradeType.Sprinkler );
            Globals.upgradeManager.AddUpgrade( UpgradeType.VendingMachine );
            Globals.upgradeManager.AddUpgrade( UpgradeType.AutoSprayer );
            Globals.upgradeManager.AddUpgrade( UpgradeType.Cheerleaders );
            // Bleachers is the item that the pre-level new-gear screen presents.
            Globals.upgradeManager.AddUpgrade( UpgradeType.Bleachers );
        }

        protected override bool AreLevelGoalsMet()
        {
            // Only money earned counts toward the goal.
            return Globals.player.MoneyEarned >= Config.StoryMode.Lvl19_MoneyToEarn;
        }

        protected override void SetGoalsText()
        {
            // The goals text uses the config value, not the amount written in levelGoalsMessage.
            m_gui.SetGoalsText( "Earn $" + Config.StoryMode.Lvl19_MoneyToEarn.ToString() );
        }

        protected override void  SetUpPrelevelScreens()
        {
            // The single queued screen is enqueued before the base class's screens, so it is first
            // in the queue.
            preLevelScreens.Enqueue( () =>
                {
                    Manager.PushState( CWState.StoryModeNewItems );
                    ( Manager.CurrentState as StoryModeNewItemsState ).SetItemsDisplay( Item.Bleachers );
                    return 0;
                } );

            base.SetUpPrelevelScreens();
        }

        protected override void WinLevel()
        {
            // Base win handling runs first, then the guide is unlocked and the data is saved.
            base.WinLevel();

            PlayerData data = Data.CurrentPlayer;

            // The guide is stored by the enum's name, here "BlowDart".
            data.UnlockedNinjaGuides.Add( NinjaType.BlowDart.ToString() );

            // The edited data is assigned back before SaveData so that the save includes the
            // unlocked guide.
            Data.CurrentPlayer = data;
            Data.SaveData();
        }
    }
}
