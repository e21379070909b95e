/*
 * Sets up a story level that starts the player with upgraded sprayer, scrubber, polisher and waxer
 * plus a sign, turns off flame and sword ninja spawns and sets a custom spawn rate for the extreme
 * mud car. Each update shows a one-time comic the first time an extreme mud car is alive, and
 * tracks the lead car to count cars that leave paid and at least ReallyClean. The level is won
 * once money earned and that count both reach their config targets. Winning unlocks the extreme
 * mud car guide, and in trial mode, if the complete screen had already been shown, it also opens a
 * thanks message that shows the marketplace when closed.
 */
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using CarWasher.Ninjas;
using CarWasher.Upgrades;
using CarWasher.Projectiles;

namespace CarWasher.StateManagement.States
{
	public class StoryModeLvl10State : BaseStoryLevelState
	{
		/// <summary>
		/// Set after the comic is pushed so it appears only once for this state.
		/// </summary>
		private bool fistExtremeMudSlingerSpawned;
		private Car currentCar;
		private int carsPolished;
		/// <summary>
		/// True once the tracked car has been counted, which allows a new lead car to replace it.
		/// </summary>
		private bool carCounted = true;

		public StoryModeLvl10State( CWGame game )
			: base( game, CWState.StoryModeLvl10 )
		{
			m_numLevels = 10;

			// Each table has ten entries, matching m_numLevels.
			m_levelThresholds   = new int[] {      0,       0,       0,       0,       0,       int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };
			m_ninjaSpawnTimes   = new int[] {      0,      30,      25,      20,      15,      13,      10,      10,       8,       6 };
			m_carSpawnTimes     = new int[] {     10,      10,      10,      10,      10,      10,      10,       9,       9,       8 };

			m_gameLevel = 5;

			levelGoalsMessage = "Polish at least 7 cars and earn $150 or more!";
			levelToUnlock     =  11;

			Globals.ninjaManager.DisableNinjaSpawn( NinjaType.Flame );
			Globals.ninjaManager.DisableNinjaSpawn( NinjaType.Sword );

			Globals.ninjaManager.SetCustomSpawnRate( NinjaType.ExtremeMudCar, 55 );
		}

		protected override void LevelUpdate( GameTime gameTime )
		{
			if ( !fistExtremeMudSlingerSpawned && Globals.ninjaManager.IsNinjaAlive( NinjaType.ExtremeMudCar ) )
			{
				// The comic is pushed first, then its panels are loaded through
				// Manager.CurrentState, which must be the state just pushed.
				Manager.PushState( CWState.ComicStrip );
				(Manager.CurrentState as StateManagement.States.ComicSceneState).LoadPanels( "Extreme Mud Slinging Car" );
				fistExtremeMudSlingerSpawned = true;
			}

			// && binds tighter than ||, so this reads (lead car changed && old car counted) ||
			// nothing tracked. A new lead car replaces the tracked one only after the previous one
			// was counted.
			if ( currentCar != Globals.carQueue.LeadCar && carCounted || currentCar == null )
			{
				currentCar = Globals.carQueue.LeadCar;
				carCounted = false;
			}

			// An exiting car is no longer LeadCar (only a Washing car is), so once counted it is
			// replaced on the next frame and counts once. A car counts only if it paid and reached
			// at least ReallyClean.
			if ( currentCar != null && currentCar.State == CarState.Exiting )
			{
				if ( currentCar.Cleanliness >= Cleanliness.ReallyClean && currentCar.HasPayed )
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
			Globals.player.UpgradeTool( ToolType.Sprayer,   true );
			Globals.player.UpgradeTool( ToolType.Scrubber,  true );
			Globals.player.UpgradeTool( ToolType.Scrubber,  true );
			Globals.player.UpgradeTool( ToolType.Polisher,  true );
			Globals.player.UpgradeTool( ToolType.Polisher,  true );
			Globals.player.UpgradeTool( ToolType.Waxer,     true );

			Globals.upgradeManager.AddUpgrade( UpgradeType.Sign );
		}

		protected override bool AreLevelGoalsMet()
		{
			// Both targets must be met; money is checked first.
			if ( Globals.player.MoneyEarned < Config.StoryMode.Lvl10_MoneyToEarn ) return false;

			if ( carsPolished < Config.StoryMode.Lvl10_CarsToPolish ) return false;

			return true;
		}

		protected override void SetGoalsText()
		{
			// Builds the goals line; for example, with targets of $150 and 7 cars and three cars
			// counted, it reads "Earn $150  Polished Cars 3/7".
			m_gui.SetGoalsText( "Earn $" + Config.StoryMode.Lvl10_MoneyToEarn.ToString() + "  Polished Cars " + carsPolished + "/" + Config.StoryMode.Lvl10_CarsToPolish.ToString() );
		}

		protected override void SetUpPrelevelScreens()
		{
			// Queues a new-items screen showing the level 2 polisher ahead of the screens added by
			// the base method.
			preLevelScreens.Enqueue(
			() =>
			{
				Manager.PushState( CWState.StoryModeNewItems );
				(Manager.CurrentState as StoryModeNewItemsState).SetItemsDisplay( new Item[] { Item.Polisher_Lvl2 } );

				return 0;
			} );

			base.SetUpPrelevelScreens();
		}

		protected override void WinLevel()
		{
			// Read before base.WinLevel, so the trial message depends on whether the complete
			// screen was shown before this win.
			bool shownComplete = shownLevelCompleteScreen;

			base.WinLevel();

			// Reads the player data, adds the guide, assigns it back and saves.
			PlayerData pd = Data.CurrentPlayer;
			pd.UnlockedNinjaGuides.Add( NinjaType.ExtremeMudCar.ToString() );
			Data.CurrentPlayer = pd;
			Data.SaveData();

			if ( Guide.IsTrialMode && shownComplete )
			{
				Manager.PushState( CWState.LargeMessageBox );

				LargeMessageBoxState messageBox = (LargeMessageBoxState)Manager.CurrentState;
				messageBox.SetTitle( "Thanks for Playing!" );
				messageBox.AddCaption( "Thanks for playing the", 18 );
				messageBox.AddCaption( "Car Washer: Summer of the Ninja demo!", 18 );
				messageBox.AddCaption( "Purchase the full fame to get many more", 18 );
				messageBox.AddCaption( "levels, upgrades, ninja, and game modes!", 18 );

				try
				{
					messageBox.OnExit += () =>
					{
						// Runs when the message box exits, opening the marketplace for player one.
						Guide.ShowMarketplace( PlayerIndex.One );
					};
				}
				catch
				{
				}
			}
		}
	}
}
