/*
 * Builds a profile-selection menu and sends the player on to either the main menu or player
 * creation. The constructor adds the new-player entry first and then one entry per saved player
 * name, so index 0 is always the new-player item. On each Update with no gamer signed in on player
 * one, it opens the sign-in guide once. When a gamer is signed in, it looks for a menu entry whose
 * text matches the gamertag and logs in with it. If none matches, it replaces itself with
 * CreatePlayer, fills in the gamertag and submits. Every exit pops this state before pushing the
 * next one, so the login screen is replaced rather than stacked.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.Menus;

namespace CarWasher.StateManagement.States
{
    public class LoginState : BaseMenuState
    {
        /// <summary>
        /// Set when the sign-in guide is opened, so Update does not reopen it on every frame while
        /// no one is signed in.
        /// </summary>
        bool m_signInShown;

        public LoginState( CWGame game )
            : base( game, CWState.Login, "Welcome!", Globals.fontManager.GetFont(FontFace.Porkys, 18), true, true )
        {
            game.IsMouseVisible = true;

            MenuItem item = new MenuItem( "<-- New Player -->" );
            item.Activate += new EventHandler( NewPlayerActivated );
            item.Font = m_font;
            menu.AddItem( item );

            // Saved players are matched later by their displayed name, not by menu index, because
            // the new-player entry shifts every index up by one.
            for( int i = 0; i < Data.PlayerData.Count; i++ )
            {
                item = new MenuItem( Data.PlayerData[i].Name );
                item.Activate += new EventHandler( LoginActivated );
                item.Font = m_font;
                menu.AddItem( item );
            }

            // Starts with the new-player entry selected.
            menu.SelectItem( 0 );
        }

        public override void Enter()
        {
        }

        public override void Draw( GameTime gameTime )
        {
        }

        public override void Update( GameTime gameTime )
        {
            //Hook into the xbox live if available to steal names when making XBOX profiles
            if( Gamer.SignedInGamers[PlayerIndex.One] == null )
            {
                // The sign-in guide is shown once, when it is not already open; a player who closes
                // it without signing in chooses from the profile menu.
                if( !Guide.IsVisible && !m_signInShown )
                {
                    Guide.ShowSignIn( 2, false );
                    m_signInShown = true;
                }
            }
            else
            {
                bool foundGamer = false;
                for( int i = 0; i < menu.Items.Count; ++i )
                {
                    // The match compares display text, so a gamertag that equals a saved player's
                    // name logs that player in directly.
                    if( Gamer.SignedInGamers[PlayerIndex.One].Gamertag == menu.Items[i].ItemText )
                    {
                        menu.SelectItem( i );
                        // LoginActivated reads menu.SelectedItem, which is why SelectItem(i) must
                        // come first; it ignores the null sender and args.
                        LoginActivated( null, null );
                        foundGamer = true;
                        break;
                    }
                }
                if( !foundGamer )
                {
                    // After PopState and PushState, CurrentState is the new CreatePlayer state,
                    // which the two casts below rely on.
                    Manager.PopState();
                    Manager.PushState( CWState.CreatePlayer );
                    ((CreatePlayerState)Manager.CurrentState).SetName( Gamer.SignedInGamers[PlayerIndex.One].Gamertag );
                    ((CreatePlayerState)Manager.CurrentState).SubmitActivated( null, null );
                }
            }
            // This still runs on the frames where this state has just been popped.
            base.Update( gameTime );
        }
        

        public void LoginActivated( object sender, EventArgs args )
        {
            // The player is chosen by the selected entry's text.
            Data.SetPlayer( menu.SelectedItem.ItemText );
            Manager.PopState();
            Manager.PushState( CWState.MainMenu );
        }

        public void NewPlayerActivated( object sender, EventArgs args )
        {
            Manager.PopState();
            Manager.PushState( CWState.CreatePlayer );
        }
    }
}
