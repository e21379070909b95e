/*
 * Creates a projectile that hides the player, plays a grunt and flies from a start point toward a
 * target, finishing when it gets within 5 units of the target or passes it to the left. Speed is
 * chosen on the first Move update so the trip takes about half a second, and collisions do not
 * affect it.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace CarWasher.Projectiles
{
	public class PlayerCaughtParticle : Projectile
	{
		
		// Target Stuff
		private Vector2 targetPosition;

		public PlayerCaughtParticle( Vector2 position, Vector2 target )
			: base( ProjectileType.PlayerCaught )
		{
			Direction = CarWasher.Direction.West;
			SetAnimation( CarWasher.Direction.West, ProjectileAction.Move );

			m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
			m_sprite.Center = position;
			
			m_moveDirection = Vector2.Zero;

			targetPosition = target;
			m_moveDirection = targetPosition - position;
			m_moveDirection.Normalize();

			CarWasher.Sound.SoundManager.PlayCue( "HurtGrunt001" );

			Globals.player.Hide();
		}

		public override void Update( GameTime gameTime )
		{
			if ( Action == ProjectileAction.Move )
			{
				if ( m_moveSpeed == 0 )
				{
					// Set once, from the current distance, so arrival takes about 0.5 s: for
					// example, 200 units away gives 400 units per second.
					m_moveSpeed = (Vector2.Distance( Sprite.Center, targetPosition ) / 0.5f) ;
				}

				// The frame timer is reset on every update while in flight.
				if ( Vector2.Distance( Sprite.Center, targetPosition ) < 5 || Sprite.Center.X < targetPosition.X )
				{
					Action = ProjectileAction.Done;
				}

				else m_frameTimeMS = 0;
			}

			// Movement is applied in every action, scaled by elapsed seconds.
			m_sprite.Position += m_moveDirection * m_moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
			animate( gameTime );
		}

		public override void Collide()
		{
			// Do nothing since its invincible.
		}
	}
}
