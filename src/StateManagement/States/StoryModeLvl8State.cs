/*
 * Sets up story day eight on top of BaseStoryLevelState. Sword ninja spawns are turned off, a
 * custom Shuriken spawn rate is set, and several tools plus the Sign upgrade are given at the
 * start. The first live Shuriken ninja shows its comic once. A comic panel and a new-items screen
 * are queued ahead of whatever screens the base class adds. The day is won on reaching the Config
 * money amount, and the win saves the Shuriken guide to the player data.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.GUI;
using CarWasher.Sound;
using CarWasher.Graphics;


namespace CarWasher.StateManagement.States
{
	public class StoryModeLvl8State : BaseStoryLevelState
	{
		private bool firstShurikenNinjaSpawned = false;

		/// <summary>
		/// This is true until the first Enter. That first Enter skips starting the music, and every
		/// later Enter plays IntenseGameplay01.
		/// </summary>
		bool firstUpdate = true;

		#region Initalization

		public StoryModeLvl8State( CWGame game )
			: base( game, CWState.StoryModeLvl8 )
		{
			m_numLevels = 10;
			// The first four thresholds are 0 and the other six are int.MaxValue. There are ten
			// entries, one per level.
			m_levelThresholds = new int[] { 0, 0, 0, 0, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue };
			m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
			m_carSpawnTimes =   new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
			m_gameLevel = 4;

			levelGoalsMessage = "Earn $120 or more!";

			levelToUnlock = 9;

			Globals.ninjaManager.SetCustomSpawnRate( NinjaType.Shuriken, 70 );

			// Both spawn changes act on the shared Globals.ninjaManager and are made in the
			// constructor.
			Globals.ninjaManager.DisableNinjaSpawn( NinjaType.Sword );
		}
		#endregion
		#region Abstracts

		protected override void LevelUpdate( GameTime gameTime )
		{
			// The flag makes the Shuriken comic show only once for this state object.
			// base.LevelUpdate runs afterwards in the same call.
			if ( !firstShurikenNinjaSpawned && Globals.ninjaManager.IsNinjaAlive(NinjaType.Shuriken) )
			{
				Manager.PushState( CWState.ComicStrip );
				( ( ComicSceneState )Manager.CurrentState ).LoadPanels( "Shuriken Ninja" );

				firstShurikenNinjaSpawned = true;
			}
			
			base.LevelUpdate( gameTime );
		}

		public override void Enter()
		{
			if ( !firstUpdate )
				SoundManager.PlayMusic( "IntenseGameplay01" );
			else
				firstUpdate = false;

			base.Enter();
		}

		protected override void SetStartingToolsAndUpgrades()
		{
			// The sprayer is upgraded twice, so it starts two steps up. The other tools get one
			// upgrade each.
			Globals.player.UpgradeTool( ToolType.Sprayer, true );
			Globals.player.UpgradeTool( ToolType.Sprayer, true );
			Globals.player.UpgradeTool( ToolType.Scrubber, true );
			Globals.player.UpgradeTool( ToolType.Polisher, true );
			Globals.player.UpgradeTool( ToolType.Waxer, true );

			Globals.upgradeManager.AddUpgrade( UpgradeType.Sign );
		}

		protected override bool AreLevelGoalsMet()
		{
			bool result = false;

			if ( Globals.player.MoneyEarned >= Config.StoryMode.Lvl8_MoneyToEarn )
				result = true;

			return result;
		}

		protected override void SetGoalsText()
		{
			m_gui.SetGoalsText( "Earn $" + Config.StoryMode.Lvl8_MoneyToEarn.ToString() );
		}


		protected override void SetUpPrelevelScreens()
		{
			// Screens are queued in order, so the comic comes before the new-items screen, and
			// both come before the base class's screens.
			preLevelScreens.Enqueue( () =>
			{
				Manager.PushState( CWState.ComicStrip );
				( ( ComicSceneState )Manager.CurrentState ).LoadPanels( "The Ninja Get Annoyed" );

				return 0;
			} );

			preLevelScreens.Enqueue( () =>
			{
				Manager.PushState( CWState.StoryModeNewItems );
				(( StoryModeNewItemsState )Manager.CurrentState).SetItemsDisplay(new Item[] { Item.Hose_Lvl3 });
				return 0;
			} );

			base.SetUpPrelevelScreens();
		}

		protected override void WinLevel()
		{
			// The base win logic runs first. The Shuriken guide is then added and the player data
			// saved.
			base.WinLevel();

			PlayerData data = Data.CurrentPlayer;

			data.UnlockedNinjaGuides.Add( NinjaType.Shuriken.ToString() );

			Data.CurrentPlayer = data;
			Data.SaveData();
		}

		#endregion
	}
}
