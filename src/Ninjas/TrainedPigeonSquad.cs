/*
 * Runs a pigeon squad that can't be killed, through a small movement state machine. With hitQueue
 * off, it enters toward the washing station, circles for one westward animation, and exits to its
 * start. It then moves in, attacks the lead car, and exits again to finish. With hitQueue on, the
 * first pass flies over a fixed point, the second hits a random idling queued car, and a third
 * goes to the station. NextStep turns each new state into heading, animation and cue. Update moves
 * the squad and switches state on arrival within 5 units, and Animate ends the circle through
 * NextAnimation.
 */
using System;
using Microsoft.Xna.Framework;
using CarWasher.Sound;

namespace CarWasher.Ninjas
{
	/// <summary>
	/// A squad of pigeons
	/// </summary>
	public class TrainedPigeonSquad : Ninja
	{
		/// <summary>
		/// The states are Enter, then Circle, then Exit, which belong to the flyover. MoveIn, then
		/// Attack, then Exit come after it.
		/// </summary>
		enum PigeonMovementState
		{
			Enter,
			Circle,
			Exit,
			MoveIn,
			Attack
		}

		float moveSpeed;
		Vector2 moveDirection;
		double timer;
		PigeonMovementState movementState;
		/// <summary>
		/// Set by SetSpawnPoint when a car is at queue index 1. It is cleared on the first return
		/// to the start point after the flyover, so the next MoveIn targets the station.
		/// </summary>
		bool hitQueue;
		/// <summary>
		/// True for the opening pass. It is cleared on the first return to the start, and set again
		/// when no queue target can be picked, so the next frame retries MoveIn.
		/// </summary>
		bool doingFlyover;
		Vector2 targetPoint;
		/// <summary>
		/// The spawn centre. Every Exit flies back here, and arriving within 5 units ends a pass.
		/// </summary>
		Vector2 startPoint;
		/// <summary>
		/// Queue index picked by SetTargetPoint. It is checked against the current car count again
		/// before the hit.
		/// </summary>
		int carIndex;
		double guiMoveTimer;
		int guiStep;


		/// <summary>
		/// constructor
		/// </summary>
		public TrainedPigeonSquad()
			: base( NinjaType.TrainedPigeons )
		{
			this.movementState = PigeonMovementState.Enter;
			doingFlyover = true;

			SetAnimation( Direction.South, NinjaAction.Appear );
			m_sprite.CurrentFrame = m_currentAnim[ m_animSequence ].Frame;
			m_sprite.Center = m_spawnPoint.Position;

			startPoint = Sprite.Center;
			// Enter during the flyover aims at the first target. moveSpeed is set after this but
			// only read in Update.
			NextStep();

			moveSpeed = Config.Ninjas.PigeonSquad_MovementSpeed;
			canBeKilled = false;
		}

		/// <summary>
		/// Update the pigeons
		/// </summary>
		/// <param name="gameTime">Time in the game</param>
		public override void Update( GameTime gameTime )
		{
			// A zero heading (Circle, Attack, after Kill) holds the squad still.
			m_sprite.Position += moveDirection * ( moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds );

			if ( movementState == PigeonMovementState.Enter || movementState == PigeonMovementState.MoveIn )
			{
				// Arrival is a 5-unit radius. Enter leads to Circle and MoveIn leads to Attack.
				if ( Vector2.Distance( m_sprite.Center, targetPoint ) < 5 )
				{
					if ( movementState == PigeonMovementState.Enter )
						movementState = PigeonMovementState.Circle;
					else
						movementState = PigeonMovementState.Attack;

					NextStep();
				}
			}
			else if ( movementState == PigeonMovementState.Exit )
			{
				// At the start point the squad begins a MoveIn pass while either flag is set,
				// clearing that flag first. With both flags clear, it finishes.
				if ( Vector2.Distance( m_sprite.Center, startPoint ) < 5 )
				{
					if ( doingFlyover )
					{
						doingFlyover = false;
						movementState = PigeonMovementState.MoveIn;
						NextStep();
					}
					else if ( hitQueue )
					{
						hitQueue = false;
						movementState = PigeonMovementState.MoveIn;
						NextStep();
					}
					else
					{
						Action = NinjaAction.Done;
					}
				}
			}
			else if ( movementState == PigeonMovementState.Attack )
			{
				// Attack holds the squad in place until the attack delay passes, then applies the
				// hit once and exits.
				timer += gameTime.ElapsedGameTime.TotalSeconds;
				if ( timer > Config.Ninjas.PigeonSquad_AttackDelay )
				{
					if ( hitQueue )
					{
						// The queue may have shrunk since carIndex was picked. The squad's bounds
						// must also overlap that car for the hit to land.
						if ( carIndex < Globals.carQueue.Cars.Count )
						{
							if ( Sprite.Bounds.Intersects( Globals.carQueue.GetCarInQueue( carIndex ).Sprite.Bounds ) )
							{
								Globals.carQueue.GetCarInQueue( carIndex ).ModifyCleanliness( 1000 );
							}
						}

						movementState = PigeonMovementState.Exit;
						NextStep();

						timer = 0;
					}
					else
					{
						// Station mode applies the change to whichever car leads at that moment,
						// and to nothing if none does.
						if ( Globals.carQueue.LeadCar != null )
						{
							Globals.carQueue.LeadCar.ModifyCleanliness( 1000 );
						}
						movementState = PigeonMovementState.Exit;
						NextStep();
					}
				}
			}

			Animate( gameTime );
		}

		public override void GUIUpdate( GameTime gameTime )
		{
			// Alternates a move phase lasting the index move time with a one-second attack phase.
			// SetAnimation and the cue run only on the frame the action changes.
			if ( guiStep == 0 )
			{
				if ( Action != NinjaAction.Move )
				{
					this.SetAnimation( Direction.South, NinjaAction.Move );
					SoundManager.PlayCue( "PidgeonFlyover" );
				}
				guiMoveTimer += gameTime.ElapsedGameTime.TotalSeconds;
				if ( guiMoveTimer > Config.NinjaIndex.TrainedPigeons_MoveTime )
				{
					guiStep = 1;
					timer = 0;
				}
			}
			else
			{
				if ( Action != NinjaAction.Attack )
				{
					SoundManager.PlayCue( "PidgeonAttack" );
					this.SetAnimation( Direction.South, NinjaAction.Attack );
				}

				timer += gameTime.ElapsedGameTime.TotalSeconds;
				if ( timer > 1 )
				{
					guiStep = 0;
					guiMoveTimer = 0;
				}
			}

			Animate( gameTime );
		}

		public override void MoveBack()
		{
		}

		/// <summary>
		/// With its heading zeroed and its state set to Exit, the squad only finishes through
		/// Update if it is already within 5 units of its start.
		/// </summary>
		public override void Kill()
		{
			base.Kill();
			SoundManager.PlayCue( "FallingThud" );
			movementState = PigeonMovementState.Exit;
			moveDirection = Vector2.Zero;
		}

		protected override SpawnPoint SetSpawnPoint( System.Collections.Generic.List<SpawnPoint> points )
		{
			// Any car at queue index 1 turns on queue mode. The first spawn point is always used.
			if ( Globals.carQueue.GetCarInQueue( 1 ) != null )
			{
				hitQueue = true;
			}

			return points[ 0 ];
		}

		/// <summary>
		/// Returns false when no queued car can be aimed at. With one car or fewer it also clears
		/// hitQueue, so the next try goes to the station. If the picked car is not idling it just
		/// fails, and a later call picks again.
		/// </summary>
		private bool SetTargetPoint()
		{
			if ( hitQueue )
			{
				if ( doingFlyover ) // this will turn off after the first circle
				{
					// fly straight over the gui
					targetPoint = new Vector2( 430, 280 );
				}
				else
				{
					if ( Globals.carQueue.Cars.Count <= 1 )
					{
						hitQueue = false;
						return false;
					}

					// The upper bound is exclusive, so index 0 is never chosen. With 3 cars the
					// index is 1 or 2.
					int index = RandomNumbers.Rand.Next( 1, Globals.carQueue.Cars.Count );
					if ( Globals.carQueue.Cars[ index ].IsIdling )
					{
						targetPoint = Globals.carQueue.Cars[ index ].Center;
						carIndex = index;
					}
					else
					{
						return false;
					}
				}
			}
			else
			{
				targetPoint = Waypoints.WashingStation;
			}

			return true;
		}

		/// <summary>
		/// Sets heading, animation and cue for the state just entered. Enter and Circle are handled
		/// only in the flyover branch, and MoveIn and Attack only in the other.
		/// </summary>
		private void NextStep()
		{
			if ( doingFlyover )
			{
				if ( movementState == PigeonMovementState.Enter )
				{
					SoundManager.PlayCue( "PidgeonFlyover" );

					this.SetAnimation( Direction.South, NinjaAction.Appear );
					SetTargetPoint();
					moveDirection = targetPoint - Sprite.Center;
					moveDirection.Normalize();
				}
				else if ( movementState == PigeonMovementState.Circle )
				{
					// One westward move cycle; NextAnimation sends the squad out when it ends.
					this.SetAnimation( Direction.West, NinjaAction.Move );
					moveDirection = Vector2.Zero;
				}
				else if ( movementState == PigeonMovementState.Exit )
				{
					SoundManager.PlayCue( "PidgeonFlyover" );

					this.SetAnimation( Direction.North, NinjaAction.Appear );
					moveDirection = startPoint - Sprite.Center;
					moveDirection.Normalize();
				}
			}
			else
			{
				if ( movementState == PigeonMovementState.MoveIn )
				{
					// Failure sets Exit with no heading while the squad sits at its start point.
					// Next frame Update sees it within 5 units with doingFlyover set, and calls
					// MoveIn again.
					if ( !SetTargetPoint() )
					{
						movementState = PigeonMovementState.Exit;
						doingFlyover = true;
						moveDirection = Vector2.Zero;
						return;
					}

					SoundManager.PlayCue( "PidgeonFlyover" );

					this.SetAnimation( Direction.South, NinjaAction.Move );
					moveDirection = targetPoint - Sprite.Center;
					moveDirection.Normalize();
				}
				else if ( movementState == PigeonMovementState.Attack )
				{
					SoundManager.PlayCue( "PidgeonAttack" );

					this.SetAnimation( Direction.South, NinjaAction.Attack );
					moveDirection = Vector2.Zero;
				}
				else if ( movementState == PigeonMovementState.Exit )
				{
					SoundManager.PlayCue( "PidgeonFlyover" );

					this.SetAnimation( Direction.North, NinjaAction.Appear );
					moveDirection = startPoint - Sprite.Center;
					moveDirection.Normalize();
				}
			}
		}

		/// <summary>
		/// Runs when a sequence ends. A westward Move is the circle and moves on to Exit, Death
		/// goes to Done, and anything else loops from frame 0.
		/// </summary>
		private void NextAnimation()
		{
			if ( Action == NinjaAction.Move && this.Direction == Direction.West )
			{
				movementState = PigeonMovementState.Exit;
				NextStep();
			}
			else if ( Action == NinjaAction.Death )
			{
				SetAnimation( Direction, NinjaAction.Done );
			}
			else
			{
				m_animSequence = 0;
			}
		}

		/// <summary>
		/// Animate the sprite
		/// </summary>
		/// <param name="gameTime">Time in the game</param>
		private void Animate( GameTime gameTime )
		{
			// Frame time accumulates in milliseconds, and the frame advances once it reaches the
			// current frame's duration.
			m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
			if ( m_currentAnim == null || m_frameTimeMS < m_currentAnim[ m_animSequence ].FrameTimeMS )
				return;

			m_animSequence++;
			if ( m_animSequence >= m_currentAnim.Count )
			{
				NextAnimation();
			}

			// Once Done, the frame and timer are left as they are.
			if ( Action == NinjaAction.Done )
				return;

			m_sprite.CurrentFrame = m_currentAnim[ m_animSequence ].Frame;
			m_frameTimeMS = 0;
		}

		public static SpawnChance GetSpawnChance( int level )
		{
			// Levels 0 and below count as 1. Levels up to 6 never spawn the squad, and 7 and up
			// give Rare.
			if ( level <= 0 ) level = 1;
			switch ( level )
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
					return SpawnChance.None;
				default:
					return SpawnChance.Rare;
			}
		}
	}
}
