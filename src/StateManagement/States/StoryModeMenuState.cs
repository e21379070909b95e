/*
 * Drives the story-mode calendar, which is four month pages (June to September) built from the
 * calendar items in Data. Each page has a button list. Back always sits at index 0, Previous and
 * Next follow where that month has them, and then come buttons for the selectable days. The
 * constructor finds where the current-day marker goes and which month to open, and selects the
 * highest day the player has reached. Gamepad input moves currntSelectedButton between 0 and
 * maxIndex, then activates the selected button. That button switches month, returns to the main
 * menu, or replaces this menu with the chosen day's level state. Enter reapplies the saved story
 * level, which recomputes the extra-mode unlock flags.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using CarWasher.GUI;

namespace CarWasher.StateManagement.States
{
	public class StoryModeMenuState : GameState
	{
		/// <summary>
		/// These three arrays are indexed by month: 0 is June, 1 July, 2 August and 3 September.
		/// </summary>
		Image[] calendarImages;
		List<Button>[] calendarButtons;
		List<CalendarItemSerial>[] calendarItems;
		Image currentStoryDay;

		/// <summary>
		/// The day marker is drawn 25 pixels left of and 26 pixels above the item it marks.
		/// </summary>
		static Vector2 currentStroyDayOffset = new Vector2(-25, -26);

		/// <summary>
		/// storyMonth is the month that holds the current-day marker. currentMonth, further down,
		/// is the page being shown, and the two can differ.
		/// </summary>
		int storyMonth;
		int storyLevel = 1;

		Image playerIcon;

		int currentMonth;
		/// <summary>
		/// This is an index into calendarButtons[currentMonth]. Only indices 0 through maxIndex can
		/// be reached by moving, so buttons past maxIndex (days not yet reached) cannot be
		/// selected.
		/// </summary>
		int currntSelectedButton;
		int maxIndex;

		SpriteBatch spriteBatch;
		SpriteFont m_font;

		#region Initalization

		public StoryModeMenuState( CWGame game )
			: base( game, CWState.StoryModeMenu, true, true )
		{
			m_font = Globals.fontManager.GetFont( FontFace.Porkys, 18 );
			spriteBatch = new SpriteBatch( Graphics.GraphicsDevice );
			game.IsMouseVisible = true;

			SetUpCalendars();

			currentStoryDay = Data.GetGUIImage( "CalendarDay" );

			playerIcon = Data.GetGUIImage( "PlayerSelector" );

			storyLevel = Data.CurrentPlayer.StoryLevel;

			// The search takes the first selectable item whose level equals storyLevel. If no item
			// matches, storyMonth stays 0 and the marker keeps its default position.
			bool foundLevel = false;
			for ( int m = 0; m < calendarItems.Length; m++ )
			{
				foreach ( CalendarItemSerial item in calendarItems[ m ] )
				{
					if ( item.LevelDisplayable == storyLevel && item.Selectable )
					{
						storyMonth = m;
						currentStoryDay.Position = item.Position + currentStroyDayOffset;
						foundLevel = true;
						break;
					}
				}
				if ( foundLevel )
					break;
			}

			// currentMonth is still 0 here, so the search starts on June.
			maxIndex = FindMonthMaxSelectableButtonIndex( currentMonth );

			bool foundButton = false;
			while ( !foundButton )
			{
				// Here the highest reachable button is the last one of the month, so the player
				// may have finished the month. The item behind that button decides. If storyLevel
				// is at or below that item's level, this month is shown. Otherwise the next month
				// is tried. For example, if June's last day is level 5 and storyLevel is 7, the
				// page moves on to July.
				if ( maxIndex == calendarButtons[ currentMonth ].Count - 1 )
				{
					Image bg = calendarButtons[ currentMonth ][ maxIndex ].Background;
					for ( int j = calendarItems[ currentMonth ].Count - 1; j >= 0; j-- )
					{
						if ( calendarItems[ currentMonth ][ j ].Image == bg )
						{
							if ( storyLevel <= calendarItems[ currentMonth ][ j ].LevelDisplayable )
							{
								foundButton = true;
								break;
							}
							else
							{
								currentMonth++;
								maxIndex = FindMonthMaxSelectableButtonIndex( currentMonth );
								break;
							}
						}
					}
				}
				else
				{
					foundButton = true;
				}
			}

			// The calendar opens with the furthest reached day selected.
			currntSelectedButton = maxIndex;
		}
		#endregion

		#region Abstracts
		public override void Update( GameTime gameTime )
		{
			// The selector icon follows the selected button on every frame.
			playerIcon.Position = calendarButtons[ currentMonth ][ currntSelectedButton ].Position;
		}

		public override void Draw( GameTime gameTime )
		{
			// With Immediate sorting, sprites are drawn in call order, so later calls land on top:
			// page, selector, items, Back, then the marker.
			spriteBatch.Begin( SpriteSortMode.Immediate, BlendState.AlphaBlend );
			
			calendarImages[ currentMonth ].Draw( spriteBatch );

			playerIcon.Draw( spriteBatch );

			// Only items at or below the saved story level are drawn. This reads
			// Data.CurrentPlayer.StoryLevel, not the storyLevel field.
			foreach ( CalendarItemSerial item in calendarItems[ currentMonth ] )
				if ( Data.CurrentPlayer.StoryLevel >= item.LevelDisplayable )
					item.Image.Draw( spriteBatch );

			// Of the button list, only index 0 (Back) is drawn here. Day buttons share their
			// item's image, which the loop above draws.
			calendarButtons[ currentMonth ][ 0 ].Draw( spriteBatch );

			if ( storyMonth == currentMonth )
				currentStoryDay.Draw( spriteBatch );

			spriteBatch.End();
		}

		/// <summary>
		/// SetPlayerLevel also recomputes maxIndex for the page being shown.
		/// </summary>
		public override void Enter()
		{
			// Days won since the calendar was last open unlock the extra modes they reach.
			SetPlayerLevel( Data.CurrentPlayer.StoryLevel );
		}

		public override void Exit()
		{

		}
		#endregion
		#region Helper Methods
		public void SetUpCalendars()
		{
			List<CalendarItemSerial> items = Data.GetCalendarItems();

			foreach ( CalendarItemSerial item in items )
			{
				// Each item's image is set up and moved to the item's position before the image is
				// shared with a day button.
				item.Image.Init();
				item.Image.Position = item.Position;
			}

			calendarImages = new Image[] { Data.GetGUIImage( "June" ), Data.GetGUIImage( "July" ), Data.GetGUIImage( "August" ), Data.GetGUIImage( "September" ) };
			calendarItems = new List<CalendarItemSerial>[] { new List<CalendarItemSerial>(), new List<CalendarItemSerial>(), new List<CalendarItemSerial>(), new List<CalendarItemSerial>() };
			calendarButtons = new List<Button>[] { new List<Button>(), new List<Button>(), new List<Button>(), new List<Button>() };

			// June gets Back and Next, so its days start at index 2. July and August get Back,
			// Previous and Next, with days from index 3. September gets Back and Previous, with
			// days from index 2.
			for ( int x = 0; x < calendarButtons.Length; x++ )
			{
				Button back = new Button( "Default" );
				back.Bounds = new Rectangle( 678, 486, 109, 100 );
				back.AddCaption( 55, 50, "Back", 18, true );
				back.Position = new Vector2( 678, 486 );
				back.Activate += BackActivated;
				calendarButtons[ x ].Add( back );

				if ( x != 0 )
				{
					Button prev = new Button( "Default" );
					prev.Bounds = new Rectangle( 25, 15, 100, 50 );
					prev.Position = new Vector2( 25, 15 );
					prev.Activate += PreviousMonthActivated;
					calendarButtons[ x ].Add( prev );
				}

				if ( x != calendarButtons.Length - 1 )
				{
					Button next = new Button( "Default" );
					next.Bounds = new Rectangle( 675, 15, 100, 50 );
					next.Position = new Vector2( 675, 15 );
					next.Activate += NextMonthActivated;
					calendarButtons[ x ].Add( next );
				}
			}

			for ( int i = 0; i < items.Count; i++ )
			{
				int index = 0;
				// Any MonthDisplayable other than July, August or September, including "June",
				// falls into index 0.
				switch ( items[ i ].MonthDisplayable )
				{
					case "July":
						index = 1;
						break;
					case "August":
						index = 2;
						break;
					case "September":
						index = 3;
						break;
				}

				// Items and their buttons are appended in the order Data returns them.
				// FindMonthMaxSelectableButtonIndex searches that order from the end.
				calendarItems[ index ].Add( items[ i ] );

				if ( items[ i ].Selectable )
					calendarButtons[ index ].Add( CreateMenuButton( items[ i ] ) );
			}
		}

		private Button CreateMenuButton( CalendarItemSerial calendarItem )
		{
			// The button uses the item's own Image object as its background.
			// FindMonthMaxSelectableButtonIndex and the constructor match a button to its item by
			// that reference.
			Button result = new Button( "Calendar Button", calendarItem.Image, calendarItem.Position );

			// Levels 1 to 30 each get their own day handler. Any other level attaches none, so
			// activating that button changes no state here.
			switch ( calendarItem.LevelDisplayable )
			{
				case 1:
					result.Activate += DayOneActivated;
					break;
				case 2:
					result.Activate += DayTwoActivated;
					break;
				case 3:
					result.Activate += DayThreeActivated;
					break;
				case 4:
					result.Activate += DayFourActivated;
					break;
				case 5:
					result.Activate += DayFiveActivated;
					break;
				case 6:
					result.Activate += DaySixActivated;
					break;
				case 7:
					result.Activate += DaySevenActivated;
					break;
				case 8:
					result.Activate += DayEightActivated;
					break;
				case 9:
					result.Activate += DayNineActivated;
					break;
				case 10:
					result.Activate += DayTenActivated;
					break;
				case 11:
					result.Activate += DayElevenActivated;
					break;
				case 12:
					result.Activate += DayTwelveActivated;
					break;
				case 13:
					result.Activate += DayThriteenActivated;
					break;
				case 14:
					result.Activate += DayFourteenActivated;
					break;
				case 15:
					result.Activate += DayFifteenActivated;
					break;
				case 16:
					result.Activate += DaySixteenActivated;
					break;
				case 17:
					result.Activate += DaySeventeenActivated;
					break;
				case 18:
					result.Activate += DayEightteenActivated;
					break;
				case 19:
					result.Activate += DayNineteenActivated;
					break;
				case 20:
					result.Activate += DayTwentyActivated;
					break;
				case 21:
					result.Activate += DayTwentyOneActivated;
					break;
				case 22:
					result.Activate += DayTwentyTwoActivated;
					break;
				case 23:
					result.Activate += DayTwentyThreeActivated;
					break;
				case 24:
					result.Activate += DayTwentyFourActivated;
					break;
				case 25:
					result.Activate += DayTwentyFiveActivated;
					break;
				case 26:
					result.Activate += DayTwentySixActivated;
					break;
				case 27:
					result.Activate += DayTwentySevenActivated;
					break;
				case 28:
					result.Activate += DayTwentyEightActivated;
					break;
				case 29:
					result.Activate += DayTwentyNineActivated;
					break;
				case 30:
					result.Activate += DayThirtyActivated;
					break;
				default:
					result.Activate += null;
					break;
			}

			return result;
		}

		private void SetPlayerLevel( int level )
		{
			PlayerData data = Data.CurrentPlayer;

			data.StoryLevel = level;
			storyLevel = level;

			// The flags are assigned, not only raised, so a level below a threshold turns its mode
			// off. Level 24, for example, unlocks modes one and two but not three.
			data.ExtraModeOneUnlocked = level >= 17;
			data.ExtraModeTwoUnlocked = level >= 24;
			data.ExtraModeThreeUnlocked = level >= 30;

			Data.CurrentPlayer = data;

			// maxIndex is recomputed because a changed storyLevel can change which days are
			// reachable.
			maxIndex = FindMonthMaxSelectableButtonIndex( currentMonth );
		}

		private int FindMonthMaxSelectableButtonIndex( int month )
		{
			Image maxItem = null;
			// This takes the last item in list order that is both selectable and reached, then
			// finds the button that uses its image. If nothing qualifies, the result is 0 (Back).
			// For example, if June held selectable days 1 to 5 in order and storyLevel were 3, day
			// 3's button sits at index 4 (Back, Next, day 1, day 2, day 3).
			for ( int j = calendarItems[ month ].Count - 1; j >= 0; j-- )
			{
				if ( calendarItems[ month ][ j ].Selectable && storyLevel >= calendarItems[ month ][ j ].LevelDisplayable )
				{
					maxItem = calendarItems[ month ][ j ].Image;
					break;
				}
			}

			if ( maxItem != null )
			{
				for ( int k = calendarButtons[ month ].Count - 1; k >= 0; k-- )
				{
					if ( calendarButtons[ month ][ k ].Background == maxItem )
						return k;
				}
			}

			return 0;
		}

		public void NextMonthActivated( object sender, EventArgs args )
		{
			if ( currentMonth < calendarImages.Length - 1 )
			{
				currentMonth++;
				maxIndex = FindMonthMaxSelectableButtonIndex( currentMonth );
				// Index 1 on any month after June is Previous.
				currntSelectedButton = 1;

				// If the first item of the new month has not been reached yet, the move is undone
				// straight away. PreviousMonthActivated then leaves Next selected.
				if ( calendarItems[ currentMonth ][ 0 ].LevelDisplayable > storyLevel )
				{
					PreviousMonthActivated( sender, args );
				}
			}
		}

		public void PreviousMonthActivated( object sender, EventArgs args )
		{
			if ( currentMonth > 0 )
			{
				currentMonth--;
				// maxIndex follows the page now shown.
				maxIndex = FindMonthMaxSelectableButtonIndex( currentMonth );
				// Slot 2 on any month before September is Next (Back is 0, Previous is 1); June has
				// no Previous button, so there Next is slot 1.
				currntSelectedButton = 2;
				if ( currentMonth == 0 )
					currntSelectedButton = 1;
			}
		}

		#region Activate Events
		public void BackActivated( object sender, EventArgs args )
		{
			// The calendar's Back button clears to the main menu. The gamepad Back button below
			// pops only this state.
			Manager.ClearStates( CWState.MainMenu );
		}

		public void DayOneActivated( object sender, EventArgs args )
		{
			// Each day handler pops this calendar first, so the level state replaces it on the
			// stack instead of sitting above it.
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl1 );
		}

		public void DayTwoActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl2 );
		}

		public void DayThreeActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl3 );
		}

		public void DayFourActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl4 );
		}

		public void DayFiveActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl5 );
		}

		public void DaySixActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl6 );
		}

		public void DaySevenActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl7 );
		}

		public void DayEightActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl8 );
		}

		public void DayNineActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl9 );
		}

		public void DayTenActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl10 );
		}

		public void DayElevenActivated( object sender, EventArgs args )
		{
			try
			{
				// In trial mode the marketplace is shown to player one first. Any exception here
				// is swallowed, and day eleven still loads afterwards.
				if ( Guide.IsTrialMode )
					Guide.ShowMarketplace( PlayerIndex.One );
			}
			catch
			{

			}

			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl11 );
		}

		public void DayTwelveActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl12 );
		}

		public void DayThriteenActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl13 );
		}

		public void DayFourteenActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl14 );
		}

		public void DayFifteenActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl15 );
		}

		public void DaySixteenActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl16 );
		}

		public void DaySeventeenActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl17 );
		}

		public void DayEightteenActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl18 );
		}

		public void DayNineteenActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl19 );
		}

		public void DayTwentyActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl20 );
		}

		public void DayTwentyOneActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl21 );
		}

		public void DayTwentyTwoActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl22 );
		}

		public void DayTwentyThreeActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl23 );
		}

		public void DayTwentyFourActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl24 );
		}

		public void DayTwentyFiveActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl25 );
		}

		public void DayTwentySixActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl26 );
		}

		public void DayTwentySevenActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl27 );
		}

		public void DayTwentyEightActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl28 );
		}

		public void DayTwentyNineActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl29 );
		}

		public void DayThirtyActivated( object sender, EventArgs args )
		{
			Manager.PopState();
			Manager.PushState( CWState.StoryModeLvl30 );
		}
		#endregion
		#endregion
		#region Button controls
		private void MoveNext()
		{
			// Moving past maxIndex wraps to 0 (Back). With maxIndex 4, for example, Next from 4
			// selects 0.
			currntSelectedButton++;
			if ( currntSelectedButton > maxIndex ) currntSelectedButton = 0;
		}

		private void MovePrevious()
		{
			currntSelectedButton--;
			// Moving back from 0 wraps to maxIndex.
			if ( currntSelectedButton < 0 ) currntSelectedButton = maxIndex;
		}
		#endregion
		#region Input Handling
		public override void ButtonReleased( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
		{
		}

		public override void ButtonHeld( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
		{
		}

		public override void NewButtonPressed( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
		{
			switch ( button )
			{
				case Buttons.A:
				case Buttons.Start:
					// A and Start both activate the selected button on the page being shown.
					calendarButtons[ currentMonth ][ currntSelectedButton ].PerformActivate();
					break;
				case Buttons.DPadUp:
				case Buttons.DPadLeft:
				case Buttons.LeftThumbstickUp:
				case Buttons.LeftThumbstickLeft:
					MovePrevious();
					break;
				case Buttons.DPadDown:
				case Buttons.DPadRight:
				case Buttons.LeftThumbstickDown:
				case Buttons.LeftThumbstickRight:
					MoveNext();
					break;
				case Buttons.Back:
					Manager.PopState();
					break;
			}
		}
		#endregion
	}
}
