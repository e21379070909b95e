using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.GUI;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Screen that shows a story day's goals before the day starts: the goals on one large card
    /// and a single Continue button that pops back to the day.
    /// </summary>
    public class StoryModeGoalsState : GameState
    {
        SpriteBatch m_spriteBatch;
        SpriteFont m_font;

        string titleText;
        Vector2 titlePosition;
        Vector2 titleOrigin;

        List<GUI.Image> m_images = new List<Image>();
        /// <summary>
        /// Continue is the first entry, which A and Start activate; the goals card follows it.
        /// </summary>
        List<GUI.Button> m_buttons = new List<Button>();

        public StoryModeGoalsState( CWGame game )
            : base( game, CWState.StoryModeGoals, true, false )
        {
            m_spriteBatch = new SpriteBatch( Graphics.GraphicsDevice );
            m_font = Globals.fontManager.GetFont( FontFace.Porkys, 18 );

            Image bg = Data.GetGUIImage( "StoreBackground" );
            bg.Position = new Vector2( 101, 22 );
            m_images.Add( bg );

            Button returnButton = new Button( "Return", Data.GetGUIImage( "StoreButtonSmall" ), new Vector2( 300, 490 ) );
            returnButton.Text.Add( new Caption( 20, 25, "Continue", 18 ) );
            returnButton.Activate = new EventHandler( ReturnActivated );
            m_buttons.Add( returnButton );

            titleText = Config.StoryMode.LvlGoalsTitleDisplay;
            // Centred on the screen's midpoint at y = 50, like the new-gear title.
            titlePosition = new Vector2( Data.ScreenWidth / 2, 50 );
            titleOrigin = new Vector2( m_font.MeasureString( titleText ).X / 2, 0 );
        }

        public override void Update( GameTime gameTime )
        {
        }

        public override void Draw( GameTime gameTime )
        {
            m_spriteBatch.Begin();

            for( int i = 0; i < m_images.Count; ++i )
                m_images[i].Draw( m_spriteBatch );
            for( int i = 0; i < m_buttons.Count; ++i )
                m_buttons[i].Draw( m_spriteBatch );

            m_spriteBatch.DrawString( m_font, titleText, titlePosition, Color.Black, 0, titleOrigin, 1, SpriteEffects.None, 0 );

            m_spriteBatch.End();
        }

        /// <summary>
        /// Removes this screen so the day carries on with its next screen, or starts.
        /// </summary>
        public void ReturnActivated( object sender, EventArgs args )
        {
            Manager.PopState();
        }

        /// <summary>
        /// Call right after pushing this state. The goals go on a large card where the new-gear
        /// screen puts its first item, wrapped to the card's width.
        /// </summary>
        public void SetGoalsMessage( string message )
        {
            Button goals = new Button( "Goals", Data.GetGUIImage( "StoreButtonLarge" ), new Vector2( 200, 100 ) );
            goals.AddCaption( 20, 20, message, 18 );
            m_buttons.Add( goals );
        }

        #region InputStuff
        /// <summary>
        /// A or Start triggers Continue.
        /// </summary>
        public override void NewButtonPressed( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
        {
            switch( button )
            {
                case Buttons.A:
                case Buttons.Start:
                    m_buttons[0].PerformActivate();
                    return;
            }
        }
        #endregion
    }
}
