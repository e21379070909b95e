/*
 * Sets up an early story level that gives one upgrade each to sprayer, scrubber and polisher. It
 * shows a polishing comic the first time the lead car reaches Clean. It counts cars that exit paid
 * and exactly ReallyClean, and wins once money earned and the polished count reach their config
 * targets.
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
	public class StoryModeLvl5State : BaseStoryLevelState
	{
		/// <summary>
		/// Cars counted as polished in this level.
		/// </summary>
		int carsPolished;
		Car currentCar;
		/// <summary>
		/// Set after the polishing comic is pushed so it shows only once.
		/// </summary>
		bool firstCarRankA;
		/// <summary>
		/// True once the tracked car has been counted, which lets a new lead car replace it.
		/// </summary>
		bool carCounted = true;
		public StoryModeLvl5State( CWGame game )
			: base( game, CWState.StoryModeLvl5 )
		{
			m_numLevels = 10;

			// Each table has ten entries, matching m_numLevels.
			m_levelThresholds   = new int[] {      0,       0,       int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };
			m_ninjaSpawnTimes   = new int[] {      0,      30,      25,      20,      15,      13,      10,      10,      8,       6 };
			m_carSpawnTimes     = new int[] {     10,      10,      10,      10,      10,      10,      10,      9 ,      9,       8 };

			m_gameLevel = 2;

			levelGoalsMessage = "Polish at least 5 cars and earn $90 or more!";
			levelToUnlock     =  6;
		}

		protected override void LevelUpdate( GameTime gameTime )
		{
			// LeadCar is null-checked before its Cleanliness is read.
			if ( !firstCarRankA && Globals.carQueue.LeadCar != null && Globals.carQueue.LeadCar.Cleanliness == Cleanliness.Clean )
			{
				Manager.PushState( CWState.ComicStrip );
				(Manager.CurrentState as StateManagement.States.ComicSceneState).LoadPanels( "Polishing" );
				firstCarRankA = true;
			}
			
			// && binds tighter than ||, so this reads (lead car changed && old car counted) ||
			// nothing tracked.
			if ( currentCar != Globals.carQueue.LeadCar && carCounted || currentCar == null )
			{
				currentCar = Globals.carQueue.LeadCar;
				carCounted = false;
			}
			
			if ( currentCar != null && currentCar.State == CarState.Exiting )
			{
				// Unlike level 10, this needs exactly ReallyClean. The car counts once: it is
				// replaced on the next frame, as an exiting car is no longer LeadCar.
				if ( currentCar.Cleanliness == Cleanliness.ReallyClean && currentCar.HasPayed )
					carsPolished++;
				
				carCounted = true;
			}
			
			base.LevelUpdate( gameTime );
		}

		public override void Enter()
		{
			Sound.SoundManager.PlayMusic( "NormalGameplay02" );
			base.Enter();
		}

		protected override void SetStartingToolsAndUpgrades()
		{
			Globals.player.UpgradeTool( ToolType.Sprayer,   true );
			
			Globals.player.UpgradeTool( ToolType.Scrubber,  true );
			
			Globals.player.UpgradeTool( ToolType.Polisher,  true );
		}

		protected override bool AreLevelGoalsMet()
		{
			// Both targets must be met; money is checked first.
			if ( Globals.player.MoneyEarned < Config.StoryMode.Lvl5_MoneyToEarn ) return false;

			if ( carsPolished < Config.StoryMode.Lvl5_CarsToPolish ) return false;

			return true;
		}

		protected override void SetGoalsText()
		{
			m_gui.SetGoalsText( "Earn $" + Config.StoryMode.Lvl5_MoneyToEarn.ToString() +"  Polished Cars " + carsPolished + "/" + Config.StoryMode.Lvl5_CarsToPolish.ToString() );
		}

		protected override void SetUpPrelevelScreens()
		{
			// Queues a new-items screen showing the level 1 polisher ahead of the base screens.
			preLevelScreens.Enqueue(
			() =>
			{
				Manager.PushState( CWState.StoryModeNewItems );
				(Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay( new Item[] { Item.Polisher_Lvl1 } );
				
				return 0;
			} );
			
			base.SetUpPrelevelScreens();
		}
	}
}
