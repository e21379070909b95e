using System;
using Microsoft.Xna.Framework;

namespace CarWasher.Projectiles
{
	/// <summary>
	/// The player being spat back out by the giant frog. It flies from the frog's mouth to the
	/// spot the player was caught at, where the player reappears poisoned by the spit.
	/// </summary>
	public class PlayerSpitParticle : Projectile
	{
		// Target Stuff
		private Vector2 targetPosition;

		public PlayerSpitParticle( Vector2 position, Vector2 target )
			: base( ProjectileType.PlayerSpit )
		{
			SetAnimation( CarWasher.Direction.East, ProjectileAction.Move );

			m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
			m_sprite.Center = position;

			targetPosition = target;
			m_moveDirection = targetPosition - position;
			m_moveDirection.Normalize();
			m_moveSpeed = Config.Ninjas.FrogSummoner_PlayerSpitMovementSpeed;
		}

		public override void Update( GameTime gameTime )
		{
			if ( Action == ProjectileAction.Move )
			{
				// Travel is eastward, so passing the target's X also ends it in case a frame's
				// step overshoots.
				if ( Vector2.Distance( Sprite.Center, targetPosition ) < 5 || Sprite.Center.X > targetPosition.X )
				{
					Action = ProjectileAction.Done;

					Globals.player.Unhide();
					// The frog's spit poisons for 30 seconds, twice as long as a poison dart.
					Projectile poison = new PlayerPoisonedParticle( 30 );
					Globals.projectileManager.AddProjectile( ref poison );
					return;
				}
			}

			m_sprite.Position += m_moveDirection * m_moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
			animate( gameTime );
		}

		public override void Collide()
		{
			// Do nothing since its invincible.
		}
	}
}
