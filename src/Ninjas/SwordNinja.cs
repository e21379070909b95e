/*
 * Runs a ninja that teleports in at its spawn point, walks toward a spot 50 units left of the
 * washing station, then prepares and makes a two-part sword attack that ends by calling
 * Globals.player.Kill. Update handles movement and attack timing in play, and animate advances
 * frames. When a non-looping animation runs out, animate calls nextAnimation, which chains Appear
 * to Move, Move to Prepare and Prepare to Attack, while Death and Disappear lead to Done.
 * GUIUpdate plays the same sequence pinned at a configured position: a timer ends Move instead of
 * distance, and the sequence restarts from Appear once Done. Both update paths share the m_step
 * attack counter.
 */
#region Using Statements
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion
namespace CarWasher.Ninjas
{
	public class SwordNinja : Ninja
	{
		///////////////////////////////////////
		// Variables
		///////////////////////////////////////		
		private Vector2 m_endPosition;
		/// <summary>
		/// Unit vector from the spawn center toward m_endPosition, computed once in the
		/// constructor.
		/// </summary>
		private Vector2 m_moveDir;
		private float m_moveSpeed;
		/// <summary>
		/// Offset added on each Attack update: (5, -3) for the first 20 steps, then replaced with
		/// (-5, -3) after the slash.
		/// </summary>
		private Vector2 m_moveStep = new Vector2( 5f, -3f );
		/// <summary>
		/// Number of Attack updates so far; the checks at 20 and 40 use exact equality, so it must
		/// start at 0 and grow by exactly 1.
		/// </summary>
		private float m_step;
		/// <summary>
		/// Seconds spent in Move, used only by GUIUpdate.
		/// </summary>
		private double guiMoveTimer = 0D;
		
		///////////////////////////////////////
		// Constructor
		///////////////////////////////////////
		
		/// <summary>
		/// Creates a new instance of the SwordNinja class.
		/// </summary>
		public SwordNinja()
			: base( NinjaType.Sword )
		{
			// SetAnimation runs first so that the frame read on the next line comes from the
			// Appear animation.
			SetAnimation( m_spawnPoint.Direction, NinjaAction.Appear );

			m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
			m_sprite.Center = m_spawnPoint.Position;
			
			// Movement stops within 10 units of this point, 50 units left of the washing station.
			m_endPosition = Waypoints.WashingStation - new Vector2( 50, 0 );

			m_moveDir = m_endPosition - m_sprite.Center;
			m_moveDir.Normalize();

			// Units per update, not scaled by elapsed time, so walking speed follows the frame
			// rate.
			m_moveSpeed = 2.5f;
			
			Sound.SoundManager.PlayCue( "NinjaTeleport" ) ;
			
			// Sets the base flag marking this ninja as able to kill the player.
			canKillPlayer = true;
		}
		
		public override void Kill()
		{
			// Kills are ignored while disappearing or attacking, so a kill cannot interrupt an
			// attack that has started.
			if( Action == NinjaAction.Disappear || Action == NinjaAction.Attack ) return;
			
			Sound.SoundManager.PlayCue( "HurtGrunt004" );

			base.Kill();
		}

		/// <summary>
		/// Same guard as Kill, but instead of base.Kill it switches to Disappear, which
		/// nextAnimation later turns into Done; a ninja already Done is left alone.
		/// </summary>
		public override void KillByPirate()
		{
			if( Action == NinjaAction.Disappear || Action == NinjaAction.Attack ) return;
			
			Sound.SoundManager.PlayCue( "HurtGrunt004" );
			
			if (Action != NinjaAction.Done)
				SetAnimation( Direction, NinjaAction.Disappear ) ;
		}
      
      ///////////////////////////////////////
      // Public functions
      ///////////////////////////////////////

      public override void Update( GameTime gameTime )
      {
			// Move: one fixed step along m_moveDir per update.
			if ( Action == NinjaAction.Move )
			{
				m_sprite.Position += m_moveDir * m_moveSpeed;

				// Within 10 units of the end point, nextAnimation (called while Action is Move)
				// switches to Prepare.
				if ( Vector2.Distance( m_sprite.Center, m_endPosition ) < 10 )
				{
					nextAnimation() ;
				}	
				
				// A center outside the window's client bounds on any side marks the ninja as no
				// longer alive.
				Vector2 pos = Sprite.Center;
				if ( pos.X > Globals.game.Window.ClientBounds.Width || pos.X < 0 || pos.Y > Globals.game.Window.ClientBounds.Height || pos.Y < 0 )
					m_isAlive = false;
			}

			else if ( Action == NinjaAction.Attack )
			{
				// Attack trace: steps 1 to 20 add (5, -3) each, a total of (100, -60). At step 20
				// the sprite snaps 100 units right of the attack point and the step flips to (-5,
				// -3). Steps 21 to 40 move it back, and step 40 kills the player.
				m_sprite.Position += m_moveStep;
				m_step +=  1f ;

				if ( m_step == 20f )
				{
					// animate never advances the index during Attack, so the second attack frame
					// is selected here by hand.
					m_animSequence = 1 ;
					Sound.SoundManager.PlayCue( "SwordSlash" ) ;

					m_moveStep = new Vector2( -5f, -3f );
					// The attack point set in nextAnimation is the washing station minus (50,
					// -25); this adds (100, 0) so the second half starts on the other side.
					m_sprite.Center = Waypoints.WashingStation - new Vector2( 50, -25 ) + new Vector2( 100, 0 );
				}
				
				if ( m_step == 40f )
				{	
					Globals.player.Kill();
					Action = NinjaAction.Done;
				}
			}
			
			animate( gameTime );
      }
		/// <summary>
		/// Plays the same action sequence for display without moving the ninja or killing the
		/// player. The center is reset after every animate call, so movement never shows.
		/// </summary>
		public override void GUIUpdate( GameTime gameTime )
		{
			if ( Action == NinjaAction.Move )
			{
				guiMoveTimer += gameTime.ElapsedGameTime.TotalSeconds;

				// Ends Move after a configured time rather than by distance, because the sprite
				// never travels here.
				if ( guiMoveTimer > Config.NinjaIndex.SwordNinja_MoveTime )
				{
					nextAnimation() ;
				}	
			}

			else if ( Action == NinjaAction.Attack )
			{
				m_step +=  1f ;

				if ( m_step == 20f )
				{
					m_animSequence = 1 ;
					Sound.SoundManager.PlayCue( "SwordSlash" ) ;
				}
				
				if ( m_step == 40f )
				{
					Action = NinjaAction.Done;
				}
			}
			
			animate( gameTime );
			m_sprite.Center = Config.NinjaIndex.SwordNinja_Position;

			// Once Done, the action, timer and step counter are reset so the next call replays the
			// sequence from Appear.
			if ( Action == NinjaAction.Done ) // Restart the animation
			{
				SetAnimation( Direction, NinjaAction.Appear );
				guiMoveTimer = 0d;
				m_step = 0f;
			}
		}
      ///////////////////////////////////////
      // Static functions
      ///////////////////////////////////////
      
		/// <summary>
		/// SwordNinja spawn chance based on level number.
		/// </summary>
		/// <param name="level">Level</param>
		public static SpawnChance GetSpawnChance( int level )
		{
			// Sword ninja will not be spawned if player is stunned.
			if ( Globals.player.IsStunned ) return SpawnChance.None;


			// Sword ninja does not spawn unless the player has the three stage wax
			if ( !(Globals.player.HasTool( ToolType.Waxer ) &&
				  (Globals.player.GetToolLevel( ToolType.Waxer ) >= 2) ) ) return SpawnChance.None;

			// Levels of 0 or below are treated as level 1, which gives None. Levels 2 to 4 give
			// Rare, and level 5 or above falls through to Uncommon (level 9, for example, is
			// Uncommon).
			if ( level <= 0) level = 1;

			switch ( level )
			{
				case  1 : return SpawnChance.None;
				case  2 : return SpawnChance.Rare;
				case  3 : return SpawnChance.Rare;
				case  4 : return SpawnChance.Rare;
				case  5 : return SpawnChance.Uncommon;
			}

			return SpawnChance.Uncommon;
		}

      ///////////////////////////////////////
      // Private functions
      ///////////////////////////////////////
		
		private void nextAnimation()
		{
			// Moves to the next action; Attack and Done have no case, so calling this during them
			// changes nothing.
			switch ( Action )
			{
				case NinjaAction.Appear :

					Sound.SoundManager.PlayCue( "SwordUnsheath" );
					SetAnimation( Direction, NinjaAction.Move );
				break ;

				case NinjaAction.Move :

					SetAnimation( Direction, NinjaAction.Prepare );

				break ;;

				case NinjaAction.Prepare :

					Sound.SoundManager.PlayCue( "SwordSlash" ) ;
					// Snaps the sprite to the attack point before Attack begins, so the Attack
					// steps in Update are measured from there.
					m_sprite.Center = Waypoints.WashingStation - new Vector2( 50, -25 );
					SetAnimation( Direction, NinjaAction.Attack );

				break ;
				
				case NinjaAction.Death :
					SetAnimation( Direction, NinjaAction.Done );
				break ;
				
				case NinjaAction.Disappear :
					SetAnimation( Direction, NinjaAction.Done );
				break ;
			}
		}

		/// <summary>
		/// Adds elapsed milliseconds and does nothing until the current frame's FrameTimeMS has
		/// passed. Outside Attack it then advances the index; at the end of the sequence Move loops
		/// back to 0 and other actions chain through nextAnimation.
		/// </summary>
		private void animate( GameTime gameTime )
		{
			m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

			if ( m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS ) return;
			
			if ( Action != NinjaAction.Attack )
			{
				m_animSequence++;

				if ( m_animSequence >= m_currentAnim.Count )
				{
					if ( Action == NinjaAction.Move )
					{
						m_animSequence = 0;
					}
					else
					{
						nextAnimation();
					}
				}
			}

			// After the switch to Done, the frame and timer are left unchanged.
			if ( Action == NinjaAction.Done ) return;

			// The thud plays each time the Death animation reaches index 7.
			if ( Action == NinjaAction.Death && m_animSequence == 7 )
			{
				CarWasher.Sound.SoundManager.PlayCue( "FallingThud" );
			}

			m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
			// The timer resets only after a frame is shown, so leftover time past the threshold is
			// dropped.
			m_frameTimeMS = 0;
		}
	}
}
