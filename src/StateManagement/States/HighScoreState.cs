/*
 * Shows the top five scores of one game mode and lets the player switch modes. UpdateScores
 * rebuilds every caption from that mode's table. It runs on Enter, on each mode change, and when
 * CurrentGameType is set. Draw renders background, panel, captions and buttons in one immediate
 * batch. Mode changes come from the arrow buttons' Activate events or from shoulder, D-pad and
 * left-stick presses, and they skip modes the current player hasn't unlocked. Back, or any other
 * new gamepad button, pops the state.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.GUI;
using CarWasher.Graphics;
using CarWasher.Sound;

namespace CarWasher.StateManagement.States
{
	/// <summary>
	/// High Score State
	/// </summary>
	public class HighScoreState : GameState
	{
		private SpriteBatch m_spriteBatch;
		private Sprite m_background;
		private Image m_foreground;
		private List<Caption> m_text;
		private List<TextButton> m_buttons;
		/// <summary>
		/// Focus index into m_buttons. It is read and changed only by MoveUp and MoveDown.
		/// </summary>
		private int m_currentButton;
		/// <summary>
		/// The screen opens on WeekToRemember unless CurrentGameType is set first.
		/// </summary>
		private CWState m_currentGameType = CWState.WeekToRemember;

		public CWState CurrentGameType
		{
			// Setting the mode rebuilds the captions at once. There is no getter.
			set { m_currentGameType = value; UpdateScores(); }
		}

		public HighScoreState(CWGame game) : base( game, CWState.HighScore, true, true )
		{
			game.IsMouseVisible = true;
			this.m_text = new List<Caption>();

			this.m_spriteBatch = new SpriteBatch( game.GraphicsDevice );
			this.m_background = new Sprite( Globals.textureManager.LoadTexture( "Graphics\\CWBackground" ) );
			this.m_foreground = Data.GetGUIImage( "StoreBackground" );
			this.m_foreground.Position = new Vector2( 101, 22 );

			this.m_buttons = new List<TextButton>();
			// Button indices 0, 1 and 2 are next, previous and back, so the Activate wiring below
			// depends on this order.
			this.m_buttons.Add( new TextButton( ">", new Vector2( 500, 150 ), true, 12 ) );
			this.m_buttons[ 0 ].Activate += new System.EventHandler( NextActivated );
			this.m_buttons.Add( new TextButton( "<", new Vector2( 300, 150 ), true, 12 ) );
			this.m_buttons[ 1 ].Activate += new System.EventHandler( PreviousActivated );
			this.m_buttons.Add( new TextButton( "Back", new Vector2( Data.ScreenWidth / 2f, Data.ScreenHeight - 100f ), true, 18 ) );
			this.m_buttons[ 2 ].Activate += new System.EventHandler( BackActivated );
		}

		public override void Enter()
		{
			UpdateScores();
		}

		public override void Exit()
		{
		}

		public void UpdateScores()
		{
			List<Score> table;
			// Scores are read into table, which is then indexed only up to its Count.
			Data.GetHighScoreData( m_currentGameType, out table );

			// The list is cleared first so rows from the previous mode don't remain.
			this.m_text.Clear();
			this.m_text.Add( new Caption( 400, 100, "High Scores", 30, true ) );
			this.m_text.Add( new Caption( 230, 172, "Name", 18, false ) );
			this.m_text.Add( new Caption( 450, 190, "Day", 18, true ) );
			this.m_text.Add( new Caption( 550, 190, "Money", 18, true ) );

			Vector2 dimensions;
			// A mode other than the three named leaves the subtitle empty.
			string gameTypeText = "";
			if ( m_currentGameType == CWState.Race )
			{
				gameTypeText = "Race to $5,000";
			}
			else if ( m_currentGameType == CWState.WeekToRemember )
			{
				gameTypeText = "A Week to Remember";
			}
			else if ( m_currentGameType == CWState.EndlessSummer )
			{
				gameTypeText = "Endless Summer";
			}

			m_text.Add( new Caption( 400, 150, gameTypeText, 12, true ) );

			// Always lays out five rows 50 units apart from y 240. Rows past the table's length
			// show dashes.
			for ( int i = 0; i < 5; i++ )
			{
				if ( table.Count > i )
				{
					this.m_text.Add( new Caption( 200, 240 + ( i * 50 ), ( i + 1 ) + ".   " + table[ i ].PlayerName, 18, false ) );
					this.m_text.Add( new Caption( 450, 240 + ( i * 50 ), table[ i ].Day.ToString(), 18, false ) );
					// Day and money are centred on x 450 and 550 by shifting each caption left by
					// half its measured width. For example, a 40-wide string at 450 starts at 430.
					dimensions = this.m_text[ this.m_text.Count - 1 ].Font.MeasureString( this.m_text[ this.m_text.Count - 1 ].Text );
					this.m_text[ this.m_text.Count - 1 ].X = 450 - (int)( dimensions.X / 2 );
					this.m_text.Add( new Caption( 550, 240 + ( i * 50 ), table[ i ].Money.ToString(), 18, false ) );
					dimensions = this.m_text[ this.m_text.Count - 1 ].Font.MeasureString( this.m_text[ this.m_text.Count - 1 ].Text );
					this.m_text[ this.m_text.Count - 1 ].X = 550 - (int)( dimensions.X / 2 );
				}
				else
				{
					this.m_text.Add( new Caption( 200, 240 + ( i * 50 ), ( i + 1 ).ToString() + ".   -----", 18, false ) );
					this.m_text.Add( new Caption( 450, 240 + ( i * 50 ), "--", 18, false ) );
					dimensions = this.m_text[ this.m_text.Count - 1 ].Font.MeasureString( this.m_text[ this.m_text.Count - 1 ].Text );
					this.m_text[ this.m_text.Count - 1 ].X = 450 - (int)( dimensions.X / 2 );
					this.m_text.Add( new Caption( 550, 240 + ( i * 50 ), "--", 18, false ) );
					dimensions = this.m_text[ this.m_text.Count - 1 ].Font.MeasureString( this.m_text[ this.m_text.Count - 1 ].Text );
					this.m_text[ this.m_text.Count - 1 ].X = 550 - (int)( dimensions.X / 2 );
				}
			}
		}

		public override void Draw( GameTime gameTime )
		{
			// Immediate mode draws in call order, so captions and buttons land over the background
			// and panel.
			m_spriteBatch.Begin( SpriteSortMode.Immediate, BlendState.AlphaBlend );

			m_background.Draw( m_spriteBatch );
			m_foreground.Draw( m_spriteBatch );

			for ( int i = 0; i < this.m_text.Count; i++ )
			{
				m_spriteBatch.DrawString( m_text[ i ].Font, m_text[ i ].Text, new Vector2( m_text[ i ].X, m_text[ i ].Y ), Color.Black );
			}

			for ( int i = 0; i < this.m_buttons.Count; i++ )
			{
				m_buttons[ i ].Draw( m_spriteBatch );
			}

			m_spriteBatch.End();
		}

		public override void Update( GameTime gameTime )
		{
		}

		/// <summary>
		/// Cycle order is WeekToRemember, Race, EndlessSummer, skipping locked modes; with neither
		/// extra mode unlocked it stays on WeekToRemember.
		/// </summary>
		public void NextGameType()
		{
			if ( m_currentGameType == CWState.WeekToRemember )
			{
				if ( Data.CurrentPlayer.ExtraModeTwoUnlocked )
					m_currentGameType = CWState.Race;
				else if ( Data.CurrentPlayer.ExtraModeThreeUnlocked )
					m_currentGameType = CWState.EndlessSummer;
			}
			else if ( m_currentGameType == CWState.Race )
			{
				if ( Data.CurrentPlayer.ExtraModeThreeUnlocked )
					m_currentGameType = CWState.EndlessSummer;
				else
					m_currentGameType = CWState.WeekToRemember;
			}
			else if ( m_currentGameType == CWState.EndlessSummer )
			{
				m_currentGameType = CWState.WeekToRemember;
			}

			UpdateScores();
		}

		/// <summary>
		/// Reverses the NextGameType cycle. WeekToRemember goes to EndlessSummer if unlocked, else
		/// Race, else it stays. EndlessSummer falls back to Race, or to WeekToRemember.
		/// </summary>
		public void PreviousGameType()
		{
			if ( m_currentGameType == CWState.WeekToRemember )
			{
				if ( Data.CurrentPlayer.ExtraModeThreeUnlocked )
					m_currentGameType = CWState.EndlessSummer;
				else if ( Data.CurrentPlayer.ExtraModeTwoUnlocked )
					m_currentGameType = CWState.Race;
			}
			else if ( m_currentGameType == CWState.Race )
			{
				m_currentGameType = CWState.WeekToRemember;
			}
			else if ( m_currentGameType == CWState.EndlessSummer )
			{
				if ( Data.CurrentPlayer.ExtraModeTwoUnlocked )
					m_currentGameType = CWState.Race;
				else
					m_currentGameType = CWState.WeekToRemember;
			}

			UpdateScores();
		}

		/// <summary>
		/// Handler for the "&gt;" button's Activate event.
		/// </summary>
		public void NextActivated( object sender, System.EventArgs args )
		{
			NextGameType();
		}

		/// <summary>
		/// Handler for the "&lt;" button's Activate event.
		/// </summary>
		public void PreviousActivated( object sender, System.EventArgs args )
		{
			PreviousGameType();
		}

		public void BackActivated( object sender, System.EventArgs args )
		{
			// Leaves by popping this state, the same as an unmapped gamepad button.
			Manager.PopState();
		}

		private void MoveUp()
		{
			m_buttons[ m_currentButton ].IsMouseOver = false;
			m_currentButton--;
			// Wraps around, so with three buttons moving up from index 0 lands on 2.
			if ( m_currentButton < 0 ) m_currentButton = m_buttons.Count - 1;
			m_buttons[ m_currentButton ].IsMouseOver = true;
		}

		private void MoveDown()
		{
			m_buttons[ m_currentButton ].IsMouseOver = false;
			m_currentButton++;
			// Wraps past the last button back to index 0.
			if ( m_currentButton >= m_buttons.Count ) m_currentButton = 0;
			m_buttons[ m_currentButton ].IsMouseOver = true;
		}

		public override void ButtonReleased( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
		{
		}

		public override void ButtonHeld( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
		{
		}

		/// <summary>
		/// Only newly pressed buttons act. Any button not mapped to a direction leaves the screen.
		/// </summary>
		public override void NewButtonPressed( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
		{
			switch ( button )
			{
				case Buttons.DPadRight:
				case Buttons.RightShoulder:
				case Buttons.LeftThumbstickRight:
					NextGameType();
					break;
				case Buttons.DPadLeft:
				case Buttons.LeftShoulder:
				case Buttons.LeftThumbstickLeft:
					PreviousGameType();
					break;
				default:
					Manager.PopState();
					break;
			}
		}
	}
}
