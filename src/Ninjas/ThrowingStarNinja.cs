using System;
using Microsoft.Xna.Framework;
using CarWasher.Sound;

namespace CarWasher.Ninjas
{
	/// <summary>
	/// Throws Throwing Stars
	/// </summary>
	public class ThrowingStarNinja : Ninja
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ThrowingStarNinja()
			: base( NinjaType.ThrowingStar )
		{
			SetAnimation( m_spawnPoint.Direction, NinjaAction.Appear );
			m_sprite.CurrentFrame = m_currentAnim[ m_animSequence ].Frame;
			m_sprite.Center = m_spawnPoint.Position;

			SoundManager.PlayCue( "NinjaTeleport" );

			// Upper bound is exclusive, so 2 to 5 throws.
			numThrows = RandomNumbers.Rand.Next( 2, 6 );

			canKillPlayer = true;
		}

		protected bool m_hasThrown;
		int throwCounter;
		int numThrows;
		double throwDelay;

		/// <summary>
		/// Update throwing star ninja
		/// </summary>
		/// <param name="gameTime">Time in the game</param>
		public override void Update( GameTime gameTime )
		{
			// throw star
			if ( Action == NinjaAction.Attack )
			{
				// Holds on the first frame for half a second between throws; m_frameTimeMS is
				// reset so the frame cannot advance.
				if ( m_animSequence == 0 && throwDelay <= Config.Ninjas.ThrowingStar_ThrowDelay )
				{
					throwDelay += gameTime.ElapsedGameTime.TotalSeconds;
					m_frameTimeMS = 0;
				}
				else if ( m_animSequence == 2 && !m_hasThrown )
				{
					Projectiles.Projectile projectile = new Projectiles.ThrowingStar( m_sprite.Position, PickTargetSpot() );
					projectile.Direction = m_currentAnimType.direction;
					Globals.projectileManager.AddProjectile( ref projectile );
					m_hasThrown = true;

					throwCounter++;
					throwDelay = 0;
				}
			}

			animate( gameTime );
		}

		/// <summary>
		/// update the ninja but not the projectile if one is thrown,
		/// projectile will update on its own
		/// </summary>
		/// <param name="gameTime">Time in the game</param>
		public override void GUIUpdate( GameTime gameTime )
		{
			// Display version always throws three stars at a fixed spot, then loops the whole
			// sequence.
			numThrows = 3;

			if ( Action == NinjaAction.Attack )
			{
				if ( m_animSequence == 0 && throwDelay <= Config.Ninjas.ThrowingStar_ThrowDelay )
				{
					throwDelay += gameTime.ElapsedGameTime.TotalSeconds;
					m_frameTimeMS = 0;
				}
				else if ( m_animSequence == 2 && !m_hasThrown )
				{
					Projectiles.Projectile projectile = new Projectiles.ThrowingStar( m_sprite.Position, new Vector2( 250, this.m_sprite.Center.Y ) );
					projectile.Direction = m_currentAnimType.direction;
					projectile.Sprite.Scale = 2.0f;
					Globals.projectileManager.AddProjectile( ref projectile );
					m_hasThrown = true;

					throwCounter++;
					throwDelay = 0;
				}
			}

			animate( gameTime );

			// Restarting from Appear keeps the display ninja cycling forever.
			if ( Action == NinjaAction.Done )
			{
				SetAnimation( Direction, NinjaAction.Appear );
				throwCounter = 0;
				m_hasThrown = false;
			}
		}

		/// <summary>
		/// Where does the ninja throw at
		/// </summary>
		/// <returns>Target position</returns>
		private Vector2 PickTargetSpot()
		{
			switch ( RandomNumbers.Rand.Next( 4 ) )
			{
				case 0:
					return Data.NorthPlayerPosition;
				case 1:
					return Data.WestPlayerPosition;
				case 2:
					return Data.EastPlayerPosition;
				default:
					return Data.SouthPlayerPosition;
			}
		}

		/// <summary>
		/// Kill the ninja
		/// </summary>
		public override void Kill()
		{
			// tell ninja he is being beat up
			if ( m_isAlive && Action != NinjaAction.Done )
			{
				SetAnimation( Direction, NinjaAction.Disappear );
			}
		}

		public static SpawnChance GetSpawnChance( int level )
		{
			if ( level <= 0 ) level = 1;
			// Never spawns while the player is stunned or poisoned.
			if ( Globals.player.IsStunned || Globals.projectileManager.GetProjectile<Projectiles.PlayerPoisonedParticle>() != null )
			{
				return SpawnChance.None;
			}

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
					return SpawnChance.Rare;
			}
		}

		/// <summary>
		/// switch to the next animation based on the stuff that just played
		/// </summary>
		private void nextAnimation()
		{
			switch ( Action )
			{
				case NinjaAction.Appear:
					this.SetAnimation( Direction, NinjaAction.Attack );
					break;
				case NinjaAction.Attack:
					SoundManager.PlayCue( "NinjaTeleport" );
					this.SetAnimation( Direction, NinjaAction.Disappear );
					break;
				case NinjaAction.Disappear:
					SetAnimation( Direction, NinjaAction.Done );
					break;
			}
		}

		/// <summary>
		/// animate the sprite based on the elapsed time of the game
		/// </summary>
		/// <param name="gameTime">time in game</param>
		private void animate( GameTime gameTime )
		{
			m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
			if ( m_currentAnim == null || m_frameTimeMS < m_currentAnim[ m_animSequence ].FrameTimeMS )
				return;

			m_animSequence++;
			if ( m_animSequence >= m_currentAnim.Count )
			{
				// The attack animation repeats until the throw count is met; clearing m_hasThrown
				// allows the next star.
				if ( Action == NinjaAction.Attack && throwCounter < numThrows )
				{
					m_animSequence = 0;
					m_hasThrown = false;
				}
				else
				{
					nextAnimation();
				}
			}

			if ( Action == NinjaAction.Done )
				return;

			m_sprite.CurrentFrame = m_currentAnim[ m_animSequence ].Frame;
			m_frameTimeMS = 0;
		}
	}
}
