/*
 * Shows the screen for a lost story level, with a background, two message captions and Retry and
 * Quit choices picked with the gamepad. The constructor places every caption and button relative
 * to POSITION. It fills m_text in a fixed order: the two message lines come first, then the Retry
 * and Quit labels. Draw depends on that order to colour the label at btnIndex + 2. Retry replaces
 * the two states on top of the stack with RestartState, so whoever pushes this screen has to set
 * RestartState first. Quit drops back to the main menu and opens the story calendar.
 */
using CarWasher.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace CarWasher.StateManagement.States
{
	public class StoryModeLevelFailedState : GameState
	{
		private static Vector2 POSITION = new Vector2( 240, 133 );

		SpriteBatch batch;

		List<Caption> m_text;
		SpriteFont m_font;

		Vector2 titlePosition;

		Image backgroudImage;

		Button btnContinue;
		Button btnQuit;

		List<Button> buttons;
		int btnIndex;

		public CWState RestartState { get; set; }

		public StoryModeLevelFailedState( CWGame game )
			: base( game, CWState.StoryModeLevelFailed, true, false )
		{
			batch = new SpriteBatch( Graphics.GraphicsDevice );
			m_text = new List<Caption>();
			m_font = Globals.fontManager.GetFont( FontFace.Porkys, 18 );

			backgroudImage = Data.GetGUIImage( "DayEndBackground" );
			backgroudImage.Position = POSITION;

			// Both message captions are centred on the middle of the background. A frame 320 wide,
			// for example, gives X = 240 + 160 = 400 and Y = 133 + 30 = 163.
			titlePosition = POSITION + new Vector2( backgroudImage.Frame.Width / 2, 30 );
			m_text.Add( new Caption( (int)titlePosition.X, (int)titlePosition.Y, "The ninja have won...", 18, true ) );
			m_text.Add( new Caption( (int)titlePosition.X, (int)titlePosition.Y + 50, "Do you want to try again?", 18, true ) );

			btnContinue = new Button( "Continue", Data.GetGUIImage( "Label" ), POSITION + new Vector2( 68, 200 ) );
			// This label goes in at index 2 and the Quit label at index 3, which matches btnIndex
			// 0 and 1 in Draw.
			m_text.Add( new Caption( (int)btnContinue.Position.X + 40, (int)btnContinue.Position.Y + 6, "Retry", 18, false ) );
			btnContinue.Activate += RetryActivated;

			btnQuit = new Button( "Quit", Data.GetGUIImage( "Label" ), POSITION + new Vector2( 68, 275 ) );
			m_text.Add( new Caption( (int)btnQuit.Position.X + 40, (int)btnQuit.Position.Y + 6, "Quit", 18, false ) );
			btnQuit.Activate += QuitActivated;

			buttons = new List<Button>();
			buttons.Add( btnContinue );
			buttons.Add( btnQuit );

			btnIndex = 0;
		}

		public override void Update( GameTime gameTime ) { }

		public override void Draw( GameTime gameTime )
		{
			batch.Begin();
			backgroudImage.Draw( batch );
			btnContinue.Draw( batch );
			btnQuit.Draw( batch );

			for ( int i = 0; i < m_text.Count; i++ )
			{
				// With btnIndex 0, caption 2 ("Retry") is drawn yellow and the rest black. With
				// btnIndex 1, "Quit" is the yellow one.
				if ( i == btnIndex + 2 )
					batch.DrawString( m_font, m_text[ i ].Text, new Vector2( m_text[ i ].X, m_text[ i ].Y ), Color.Yellow );
				else
					batch.DrawString( m_font, m_text[ i ].Text, new Vector2( m_text[ i ].X, m_text[ i ].Y ), Color.Black );
			}

			batch.End();
		}

		public override void Enter() { }

		public override void Exit() { }
		#region Activate Events
		public void RetryActivated( object sender, EventArgs args )
		{
			// Two pops take off this screen and the state under it before RestartState is pushed.
			// Globals.currentGame is cleared between the pops and the push.
			Manager.PopState();
			Manager.PopState();
			Globals.currentGame = null;
			Manager.PushState( RestartState );
		}

		public void QuitActivated( object sender, EventArgs args )
		{
			// Everything above the main menu is cleared, and then the story calendar is pushed on
			// top of it.
			Manager.ClearStates( CWState.MainMenu );
			Manager.PushState( CWState.StoryModeMenu );
		}
		#endregion
		#region Input Handling
		public override void ButtonReleased( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks ) { }

		public override void ButtonHeld( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks ) { }

		public override void NewButtonPressed( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
		{
			// Start always triggers Retry, whatever is selected. Start has no case in the switch
			// below, so it does nothing more.
			if ( button == Buttons.Start )
				btnContinue.PerformActivate();

			switch ( button )
			{
				case Buttons.A:
					if ( btnIndex == 0 )
						btnContinue.PerformActivate();
					else
						btnQuit.PerformActivate();

					break;

				case Buttons.DPadDown:
				case Buttons.LeftThumbstickDown:
				case Buttons.RightThumbstickDown:
					// The clamp holds the selection at 0 or 1 and does not wrap, so pressing down
					// on Quit leaves Quit selected.
					btnIndex = MathHelper.Clamp( btnIndex + 1, 0, 1 );
					break;

				case Buttons.DPadUp:
				case Buttons.LeftThumbstickUp:
				case Buttons.RightThumbstickUp:
					btnIndex = MathHelper.Clamp( btnIndex - 1, 0, 1 );
					break;
			}
		}
		#endregion
	}
}
