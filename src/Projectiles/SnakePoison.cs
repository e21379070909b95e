/*
 * Creates a spit projectile aimed from a position toward a target at a configured speed, with its
 * sprite turned to match the flight direction. Each update moves it by speed times elapsed seconds
 * and animates it. Once the Hit animation reaches its last frame, the projectile is marked Done
 * and stops moving.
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
	public class SnakePoison : Projectile
	{

		private Direction m_direction;

		/// <summary>
		/// Stores Direction in this class's own field; the constructor fixes it at East for the
		/// animation lookup.
		/// </summary>
		public override Direction Direction
		{
			get { return m_direction; }
			set { m_direction = value; }
		}
		
		
		public SnakePoison( Vector2 position, Vector2 targetPosition )
			: base( ProjectileType.SnakePoison )
		{
			m_moveDirection = targetPosition - position;
			m_moveDirection.Normalize();
			m_moveSpeed = Config.Projectiles.SnakeSpit.MovementSpeed;
			
			Direction = CarWasher.Direction.East;

			SetAnimation( Direction, ProjectileAction.Move );

			m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
			m_sprite.Center = position;
			// Rotation pivots about the frame center. Atan2 gives the travel angle from the +X
			// axis in radians, so travel straight down, (0, 1), gives about 1.57.
			m_sprite.CenterOfRotation = new Vector2( m_sprite.CurrentFrame.Width / 2, m_sprite.CurrentFrame.Height / 2 );
			m_sprite.Rotation = (float)Math.Atan2( MoveDirection.Y, MoveDirection.X ) ;

			// Makes car dirty, even after it is clean.
			m_dirtiness = 500 * 2;
		}

		public override void Collide()
		{
			// Base collision handling runs first; the hiss is added after it.
			base.Collide();

			CarWasher.Sound.SoundManager.PlayCue( "AcidHiss" );
		}
		
		public override void Update( GameTime gameTime )
		{
			// The check runs before movement, so a finished hit neither moves nor animates again.
			if ( Action == ProjectileAction.Hit && m_animSequence == m_currentAnim.Count - 1 )
			{
				Action = ProjectileAction.Done;
				return;
			}

			m_sprite.Position += m_moveDirection * m_moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

			animate( gameTime );
		}
	}
}
