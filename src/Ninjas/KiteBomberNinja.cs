/*
 * Drives a ninja that can't be killed and flies a straight line from its spawn point through the
 * washing station. The constructor fixes one normalized heading toward the station. Update moves
 * along that heading at a constant speed and drops a single KiteBomb when within 5 units of the
 * station. The bomber is marked Done once its Y passes 100 below the viewport height. GUIUpdate
 * only loops the animation and replays the wind cue on a timer.
 */
using System;
using Microsoft.Xna.Framework;
using CarWasher.Ninjas;
using CarWasher.Projectiles;
using CarWasher.Sound;

namespace CarWasher.Ninjas
{
	/// <summary>
	/// Kitebomber Ninja, flies by then drops a bomb on top of you
	/// </summary>
	public class KiteBomberNinja : Ninja
	{
		/// <summary>
		/// Keeps the drop to a single bomb, because the bomber stays inside the 5-unit window for
		/// several frames.
		/// </summary>
		bool hasDroppedBomb;
		Vector2 moveDirection;
		float moveSpeed;
		double guiSoundDelay;


		/// <summary>
		/// Constructor
		/// </summary>
		public KiteBomberNinja()
			: base( NinjaType.KiteBomber )
		{
			SetAnimation( m_spawnPoint.Direction, NinjaAction.Move );
			m_sprite.CurrentFrame = m_currentAnim[ m_animSequence ].Frame;
			m_sprite.Center = m_spawnPoint.Position;

			// The heading is computed only here, so the bomber passes over the station rather than
			// stopping at it.
			moveDirection = Waypoints.WashingStation - m_sprite.Center;
			moveDirection.Normalize();
			moveSpeed = Config.Ninjas.KiteBomber_MovementSpeed;

			SoundManager.PlayCue( "BlowingWind" );

			canBeKilled = false;
		}


		/// <summary>
		/// Update the kite bomber
		/// </summary>
		/// <param name="gameTime">Time in the game</param>
		public override void Update( GameTime gameTime )
		{
			// Step is speed times elapsed seconds along the unit heading, e.g. a speed of 200 over
			// a 1/60 s frame moves about 3.3 units.
			m_sprite.Position += moveDirection * ( moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds );

			if ( Vector2.Distance( Sprite.Center, Waypoints.WashingStation ) < 5 && !hasDroppedBomb )
			{
				Projectile bomb = new KiteBomb( Waypoints.WashingStation );
				Globals.projectileManager.AddProjectile( ref bomb );
				SoundManager.PlayCue( "FallingThud" );
				hasDroppedBomb = true;
			}

			if ( this.Position.Y > Globals.game.GraphicsDevice.Viewport.Height + 100 )
			{
				this.Action = NinjaAction.Done;
			}

			Animate( gameTime );
		}

		/// <summary>
		/// Update the kite bomber on the gui
		/// </summary>
		/// <param name="gameTime">Time in the game</param>
		public override void GUIUpdate( GameTime gameTime )
		{
			// Seconds accumulate until they pass the index delay, then reset to zero and drop any
			// overshoot, so the cue repeats roughly once per delay.
			this.guiSoundDelay += gameTime.ElapsedGameTime.TotalSeconds;
			if ( this.guiSoundDelay > Config.NinjaIndex.KiteBomber_SoundDelay )
			{
				this.guiSoundDelay = 0;
				SoundManager.PlayCue( "BlowingWind" );
			}
			Animate( gameTime );
		}

		/// <summary>
		/// Animate the sprite
		/// </summary>
		/// <param name="gameTime">Time in the game</param>
		private void Animate( GameTime gameTime )
		{
			// Frame time accumulates in whole milliseconds, and the frame advances only once it
			// reaches the current frame's duration.
			m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
			if ( m_currentAnim == null || m_frameTimeMS < m_currentAnim[ m_animSequence ].FrameTimeMS )
				return;

			m_animSequence++;
			// Only the Move sequence wraps back to frame 0 after its last frame.
			if ( m_animSequence >= m_currentAnim.Count && this.Action == NinjaAction.Move )
			{
				m_animSequence = 0;
			}

			// A Done bomber keeps its last frame and does not reset its frame timer.
			if ( Action == NinjaAction.Done )
				return;

			m_sprite.CurrentFrame = m_currentAnim[ m_animSequence ].Frame;
			m_frameTimeMS = 0;
		}

		public static SpawnChance GetSpawnChance( int level )
		{
			// Levels 0 and below count as level 1. Levels 1 to 9 never spawn this ninja, and level
			// 10 and up give Uncommon.
			if ( level <= 0 ) level = 1;
			switch ( level )
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					return SpawnChance.None;
				default:
					return SpawnChance.Uncommon;
			}
		}
	}
}
