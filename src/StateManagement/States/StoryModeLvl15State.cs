/*
 * Sets up a story level that starts with three sprayer upgrades, two each for scrubber, polisher
 * and waxer, and the sign, giant sign, sprinkler and vending machine upgrades. It turns off sword
 * ninja spawns and sets a custom dog spawn rate. The first time dogs are alive, it pushes a comic
 * once. The only goal is money earned, and winning unlocks the dogs guide and saves.
 */
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CarWasher.Ninjas;
using CarWasher.Upgrades;
using CarWasher.Projectiles;

using System.Xml.Serialization;
namespace CarWasher.StateManagement.States
{
	public class StoryModeLvl15State : BaseStoryLevelState
	{
		/// <summary>
		/// Set after the dog comic is pushed so it shows only once.
		/// </summary>
		private bool spawnedDogs;

		public StoryModeLvl15State( CWGame game )
			: base( game, CWState.StoryModeLvl15 )
		{
			m_numLevels = 10;

			// Each table has ten entries, matching m_numLevels.
			m_levelThresholds   = new int[] {      0,       0,       0,       0,       0,       0,       int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };
			m_ninjaSpawnTimes   = new int[] {      0,      30,      25,      20,      15,      13,              10,      10,       8,       6 };
			m_carSpawnTimes     = new int[] {     10,      10,      10,      10,      10,      10,              10,       9,       9,       8 };

			m_gameLevel = 6;

			levelGoalsMessage = "Earn $230 or more!";
			levelToUnlock     =  16;

			Globals.ninjaManager.DisableNinjaSpawn( NinjaType.Sword );
			
			Globals.ninjaManager.SetCustomSpawnRate( NinjaType.Dogs, 70 );
		}

		protected override void LevelUpdate( GameTime gameTime )
		{
			// Polled on every update until the first dogs are alive; the flag then stops further
			// comics.
			if ( !spawnedDogs && Globals.ninjaManager.IsNinjaAlive( NinjaType.Dogs ) )
			{
				Manager.PushState( CWState.ComicStrip );
				(Manager.CurrentState as StateManagement.States.ComicSceneState).LoadPanels( "Ninja Dogs" );				
				spawnedDogs = true;
			}
			
			// The level's own checks run before the shared base update.
			base.LevelUpdate( gameTime );
		}
		
		public override void Enter()
		{
			Sound.SoundManager.PlayMusic( "NormalGameplay02" );
			base.Enter();
		}

		protected override void SetStartingToolsAndUpgrades()
		{
			// The repeated calls give the sprayer three upgrades, the scrubber, polisher and waxer
			// two each.
			Globals.player.UpgradeTool( ToolType.Sprayer,   true );
			Globals.player.UpgradeTool( ToolType.Sprayer,   true );
			Globals.player.UpgradeTool( ToolType.Sprayer,   true );
			Globals.player.UpgradeTool( ToolType.Scrubber,  true );
			Globals.player.UpgradeTool( ToolType.Scrubber,  true );
			Globals.player.UpgradeTool( ToolType.Polisher,  true );
			Globals.player.UpgradeTool( ToolType.Polisher,  true );
			Globals.player.UpgradeTool( ToolType.Waxer,     true );
			Globals.player.UpgradeTool( ToolType.Waxer,     true );

			Globals.upgradeManager.AddUpgrade( UpgradeType.Sign );
			Globals.upgradeManager.AddUpgrade( UpgradeType.GiantSign );
			Globals.upgradeManager.AddUpgrade( UpgradeType.Sprinkler );
			Globals.upgradeManager.AddUpgrade( UpgradeType.VendingMachine );
		}

		protected override bool AreLevelGoalsMet()
		{
			// Money earned is the only goal for this level.
			if ( Globals.player.MoneyEarned < Config.StoryMode.Lvl15_MoneyToEarn ) return false;
			return true;
		}

		protected override void SetGoalsText()
		{
			m_gui.SetGoalsText( "Earn $" + Config.StoryMode.Lvl15_MoneyToEarn.ToString() );
		}

		protected override void SetUpPrelevelScreens()
		{
			// Queues a new-items screen showing the level 4 hose ahead of the base screens.
			preLevelScreens.Enqueue(
			() =>
			{
				Manager.PushState( CWState.StoryModeNewItems );
				(Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay( new Item[] { Item.Hose_Lvl4 } );
				
				return 0;
			} );
			
			base.SetUpPrelevelScreens();
		}

		protected override void WinLevel()
		{
			// The base win handling runs first; the dogs guide is then added to the player data
			// and saved.
			base.WinLevel();

			PlayerData pd = Data.CurrentPlayer;
			pd.UnlockedNinjaGuides.Add( NinjaType.Dogs.ToString() );
			Data.CurrentPlayer = pd;
			Data.SaveData();
		}
	}
}
