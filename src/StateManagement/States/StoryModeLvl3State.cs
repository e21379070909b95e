/*
 * Sets up story day three on top of BaseStoryLevelState. The constructor fills the per-level
 * tables, the goal message, the day to unlock and a custom MudCar spawn rate. During play, the
 * first live MudCar shows its comic once. The day is won once money earned reaches the Config
 * amount, and the win records the MudCar guide in the saved player data.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.GUI;
using CarWasher.Sound;
using CarWasher.Graphics;


namespace CarWasher.StateManagement.States
{
	public class StoryModeLvl3State : BaseStoryLevelState
	{
		#region Fields
		private bool firstMudCarSpawned = false;
		#endregion
		#region Initalization

		public StoryModeLvl3State( CWGame game )
			: base( game, CWState.StoryModeLvl3 )
		{
			// Each of the three tables below holds one entry per level, ten in all, matching
			// m_numLevels.
			m_numLevels = 10;
			m_levelThresholds = new int[] { 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };
			m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
			m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
			m_gameLevel = 2;

			levelGoalsMessage = "Earn $65 or more!";

			levelToUnlock = 4;

			// The custom MudCar spawn rate is set on the shared ninja manager as soon as this
			// state is constructed.
			Globals.ninjaManager.SetCustomSpawnRate( NinjaType.MudCar, 55 );
		}
		#endregion
		#region Abstracts

		protected override void LevelUpdate( GameTime gameTime )
		{
			// The flag is set right after the comic is pushed, so the comic shows only once for
			// this state object. base.LevelUpdate still runs in the same call.
			if ( !firstMudCarSpawned && Globals.ninjaManager.IsNinjaAlive( NinjaType.MudCar ) )
			{
				// The cast relies on PushState making the comic state current at once.
				Manager.PushState( CWState.ComicStrip );
				( ( ComicSceneState )Manager.CurrentState ).LoadPanels( "Mud Slinging Car" );

				firstMudCarSpawned = true;
			}

			base.LevelUpdate( gameTime );
		}

		public override void Enter()
		{
			SoundManager.PlayMusic( "NormalGameplay02" );
			base.Enter();
		}

		protected override void SetStartingToolsAndUpgrades()
		{
			Globals.player.UpgradeTool( ToolType.Sprayer, true );
		}

		protected override bool AreLevelGoalsMet()
		{
			bool result = false;

			// The comparison is >=, so earning exactly the Config amount meets the goal.
			if ( Globals.player.MoneyEarned >= Config.StoryMode.Lvl3_MoneyToEarn )
				result = true;

			return result;
		}

		protected override void SetGoalsText()
		{
			m_gui.SetGoalsText( "Earn $" + Config.StoryMode.Lvl3_MoneyToEarn.ToString() );
		}

		protected override void SetUpPrelevelScreens()
		{
		
			// The new-items screen is queued before base.SetUpPrelevelScreens runs, so it comes
			// ahead of anything the base adds.
			preLevelScreens.Enqueue( () =>
			{
				Manager.PushState( CWState.StoryModeNewItems );
				(( StoryModeNewItemsState )Manager.CurrentState).SetItemsDisplay(new Item[] { Item.Hose_Lvl2 });
				return 0;
			} );

			base.SetUpPrelevelScreens();
		}

		protected override void WinLevel()
		{
			base.WinLevel();

			// The player data is read, given the MudCar guide and written back to
			// Data.CurrentPlayer before SaveData, so the save includes the guide.
			PlayerData data = Data.CurrentPlayer;

			data.UnlockedNinjaGuides.Add( NinjaType.MudCar.ToString() );

			Data.CurrentPlayer = data;
			Data.SaveData();
		}

		#endregion
	}
}
