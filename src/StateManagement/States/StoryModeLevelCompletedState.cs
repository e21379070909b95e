using CarWasher.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Shown on top of a won story day, with a single Continue. Continue pops back to the day,
    /// which shows its own win screens, if any, and then goes to the calendar.
    /// </summary>
    public class StoryModeLevelCompletedState : GameState
    {
        private static Vector2 POSITION = new Vector2( 240, 133 );

        SpriteBatch batch;

        List<Caption> m_text;
        SpriteFont m_font;

        Vector2 titlePosition;

        Image backgroudImage;

        Button btnContinue;

        public StoryModeLevelCompletedState( CWGame game )
            : base( game, CWState.StoryModeLevelCompleted, true, false )
        {
            batch = new SpriteBatch( Graphics.GraphicsDevice );
            m_text = new List<Caption>();
            m_font = Globals.fontManager.GetFont( FontFace.Porkys, 18 );

            backgroudImage = Data.GetGUIImage( "DayEndBackground" );
            backgroudImage.Position = POSITION;

            titlePosition = POSITION + new Vector2( backgroudImage.Frame.Width / 2, 30 );
            m_text.Add( new Caption( (int)titlePosition.X, (int)titlePosition.Y, Config.StoryMode.LvlCompletedDisplay, 18, true ) );
            m_text.Add( new Caption( (int)titlePosition.X, (int)titlePosition.Y + 50, Config.StoryMode.LvlCompletedMessage, 18, true ) );

            btnContinue = new Button( "Continue", Data.GetGUIImage( "Label" ), POSITION + new Vector2( 68, 200 ) );
            // The button's caption is m_text index 2, after the two title lines; it is the only
            // choice, so it is always highlighted.
            m_text.Add( new Caption( (int)btnContinue.Position.X + 40, (int)btnContinue.Position.Y + 6, "Continue", 18, false ) );
            btnContinue.Activate += ContinueActivated;
        }

        public override void Draw( GameTime gameTime )
        {
            batch.Begin();
            backgroudImage.Draw( batch );
            btnContinue.Draw( batch );

            for ( int i = 0; i < m_text.Count; i++ )
            {
                if ( i == 2 )
                    batch.DrawString( m_font, m_text[ i ].Text, new Vector2( m_text[ i ].X, m_text[ i ].Y ), Color.Yellow );
                else
                    batch.DrawString( m_font, m_text[ i ].Text, new Vector2( m_text[ i ].X, m_text[ i ].Y ), Color.Black );
            }

            batch.End();
        }

        #region Activate Events
        public void ContinueActivated( object sender, EventArgs args )
        {
            Manager.PopState();
        }
        #endregion

        #region Input Handling
        public override void NewButtonPressed( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
        {
            switch ( button )
            {
                case Buttons.A:
                case Buttons.Start:
                    btnContinue.PerformActivate();
                    break;
            }
        }
        #endregion
    }
}
