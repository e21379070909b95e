/*
 * Implements a dart that waits out a hit delay invisibly, then appears on the player and either
 * stuns them or shows as blocked. That choice is made once, on the first update after the delay.
 * Later updates keep a stuck dart on the player for the stun time, or hold the block sprite beside
 * the player for one second. Either way the projectile is then marked Done.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Sound;

namespace CarWasher.Projectiles
{
	/// <summary>
	/// A BlowTube projectile
	/// </summary>
	public class BlowDart : Projectile
	{
		Direction m_direction;
		double stunTimer;
		bool firstUpdate;
		bool stunnedPlayer;
		/// <summary>
		/// Counts seconds before the dart appears. Until it passes, Update does nothing else and
		/// the dart stays at alpha 0.
		/// </summary>
		double hitDelayTimer;
		double blockShowTimer;

		public override Direction Direction
		{
			get { return m_direction; }
			set { m_direction = value; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="position">Where the dart is fired from</param>
		public BlowDart( Vector2 position )
			: base( ProjectileType.BlowDart )
		{
			Vector2 playerPosition = Globals.player.Position;
			// Only the sign of X picks the facing, so a purely vertical aim (X of 0) counts as
			// East.
			m_moveDirection = Vector2.Normalize( playerPosition - position );

			this.Direction = ( m_moveDirection.X < 0.0f ) ? Direction.West : Direction.East;
			SetAnimation( Direction, ProjectileAction.Move );
			m_sprite.CurrentFrame = m_currentAnim[ m_animSequence ].Frame;
			m_sprite.Center = position;

			stunTimer = 0;
			firstUpdate = true;

			m_sprite.Alpha = 0.0f;
		}


		public override void Update( GameTime gameTime )
		{
			// delay hit
			if ( hitDelayTimer < Config.Projectiles.BlowDart.HitDelay )
			{
				hitDelayTimer += gameTime.ElapsedGameTime.TotalSeconds;
				return;
			}

			// show the dart after the delay
			if ( firstUpdate )
			{
				// The dart does not travel. It jumps onto the player, and within this class the
				// aim only sets its facing.
				m_sprite.Center = Globals.player.Sprite.Center;
				m_sprite.Alpha = 1.0f;

				// The dart is blocked only with the scrubber out and the player facing it, e.g. an
				// eastward dart against a west-facing player. Any other tool is always stunned.
				if ( Globals.player.CurrentTool.Type == ToolType.Scrubber )
				{
					if ( this.Direction == Direction.East )
					{
						if ( Globals.player.Facing == Direction.West )
						{
							stunnedPlayer = false;
						}
						else
						{
							stunnedPlayer = true;
						}
					}
					else if ( this.Direction == Direction.West )
					{
						if ( Globals.player.Facing == Direction.East )
						{
							stunnedPlayer = false;
						}
						else
						{
							stunnedPlayer = true;
						}
					}
				}
				else
				{
					stunnedPlayer = true;
				}

				SoundManager.PlayCue( "BlowDartThwack" );

				firstUpdate = false;

				if ( stunnedPlayer )
				{
					Projectile paralysisParticle = new PlayerParalyzedParticle( Config.Projectiles.BlowDart.StunTime );
					Globals.projectileManager.AddProjectile( ref paralysisParticle );
				}
				// Returning here starts the stun or block timing on the next frame.
				return;
			}

			if ( stunnedPlayer )
			{
				// While stuck, the dart follows the player's centre every frame until the stun
				// time is spent.
				if ( stunTimer < Config.Projectiles.BlowDart.StunTime )
				{
					m_sprite.Center = Globals.player.Sprite.Center;
					stunTimer += gameTime.ElapsedGameTime.TotalSeconds;
				}
				else
				{
					Action = ProjectileAction.Done;
				}
			}
			// render block sprite
			else if ( Globals.player.CurrentTool.Type == ToolType.Scrubber )
			{
				// The block holds only while the scrubber still faces the dart. Turning around or
				// switching tools ends it at once.
				if ( ( this.Direction == Direction.East && Globals.player.Facing == Direction.West ) || ( this.Direction == Direction.West && Globals.player.Facing == Direction.East ) )
				{
					if ( blockShowTimer < 1.0 )
					{
						blockShowTimer += gameTime.ElapsedGameTime.TotalSeconds;
						// Puts the block sprite 15 units right of centre for a westward dart, 11
						// left for an eastward one, and 1 unit up.
						m_sprite.Center = Globals.player.Sprite.Center + new Vector2( ( this.Direction == Direction.West ? 15 : -11 ), -1 );
					}
					else
					{
						Action = ProjectileAction.Done;
					}
				}
				else
				{
					Action = ProjectileAction.Done;
				}
			}
			else
			{
				Action = ProjectileAction.Done;
			}
		}
	}
}
