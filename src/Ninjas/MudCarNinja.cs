/*
 * Drives a mud-throwing car from the west spawn point toward the east end point. It throws one mud
 * projectile at the washing station once the car passes a set x position. The constructor fixes
 * the direction, speed and first animation frame. Update throws, then calls move and animate, and
 * flags the car dead once it leaves the window. move sets Action to Done on arrival, which also
 * freezes animate, while GUIUpdate only animates and repeats the driving sound on a timer.
 */
using System;
using System.Linq;
using CarWasher.Projectiles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Sound;

namespace CarWasher.Ninjas
{
    public class MudCarNinja : BaseCarNinja
    {
        /// <summary>
        /// Set after the single mud throw so Update never throws twice for one car.
        /// </summary>
        protected bool m_hasThrown;

        private Vector2 m_endPosition;
        private Vector2 m_moveDirection;
        private float m_moveSpeed;

        private double guiSoundDelay;

        /// <summary>
        /// Direction of the back-and-forth frame walk in animate; it starts forward from frame 0.
        /// </summary>
        private bool m_sequenceForward = true;
       

        public MudCarNinja( float moveSpeed)
            :base(NinjaType.MudCar)
        {
           
            SetAnimation(Direction.East, NinjaAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = Waypoints.SpawnPointWest;

            // Works out to m_sprite.Position, the sprite's top-left corner, read after Center was
            // placed at the spawn point.
            m_lastPosition = m_sprite.Center - (m_sprite.Center - m_sprite.Position);

            m_endPosition = Waypoints.EndPointEast;

            // The direction is computed once here and move never recomputes it, so the car keeps
            // to a straight line toward m_endPosition.
            m_moveDirection = Vector2.Normalize(m_endPosition - m_sprite.Center);
            m_moveSpeed = moveSpeed;
            
            canBeKilled = false;
            
            SoundManager.PlayCue("CarDrivingBy");
        }

        /// <summary>
        /// Updates the mudcarninja
        /// </summary>
        /// <param name="gameTime">The current gametime</param>
        public override void Update(GameTime gameTime)
        {
            // m_hasThrown keeps this to one throw, aimed from the car's center at the washing
            // station.
            if (m_sprite.Center.X > 370 && !m_hasThrown)
            {
                Vector2 throwDirection = Waypoints.WashingStation - m_sprite.Center;
                throwDirection = Vector2.Normalize(throwDirection);
                Projectile mud = new Mud(m_sprite.Center, throwDirection);
                mud.Direction = Direction.North;
                Globals.projectileManager.AddProjectile(ref mud);
                
                m_hasThrown = true;
            }

            move();
            animate(gameTime);

            // Once past the window edge for its direction the car is flagged dead; the east test
            // uses the top-left X, the west test the center X.
            if (Direction == Direction.East && Sprite.Position.X > Globals.game.Window.ClientBounds.Width ||
                Direction == Direction.West && Sprite.Center.X < 0)
            {
                m_isAlive = false;
            }
        }

        /// <summary>
        /// Updates the mudcarninja in the gui screen
        /// </summary>
        /// <param name="gameTime">The current gametime</param>
        public override void GUIUpdate(GameTime gameTime)
        {
            // Counts seconds so the driving sound repeats every MudSlinger_SoundDelay on the GUI
            // screen, where the car only animates and does not move.
            guiSoundDelay += gameTime.ElapsedGameTime.TotalSeconds;
            if (guiSoundDelay > Config.NinjaIndex.MudSlinger_SoundDelay)
            {
                SoundManager.PlayCue("CarDrivingBy");
                guiSoundDelay = 0;
            }
            animate(gameTime);
        }

 

        /// <summary>
        /// Gets it's spawn chance for the current day
        /// </summary>
        /// <param name="level">Today's date/level</param>
        public static SpawnChance GetSpawnChance(int level)
        {
            // Levels below 1 count as level 1, so they get no mud cars; level 2 and up are all
            // Common.
            if (level <= 0)
            {
                level = 1;
            }

            switch (level)
            {
                case 1:
                    return SpawnChance.None;
                case 2:
                    return SpawnChance.Common;
                case 3:
                    return SpawnChance.Common;
                case 4:
                    return SpawnChance.Common;
                case 5:
                    return SpawnChance.Common;
                default:
                    return SpawnChance.Common;
            }
        }

        /// <summary>
        /// Moves the car to the middle of the screen
        /// </summary>
        private void move()
        {
            m_lastPosition = m_sprite.Center - (m_sprite.Center - m_sprite.Position);

            // Speed is applied per call and not scaled by elapsed time, so a speed of 3 moves the
            // car 3 pixels per Update; within 5 pixels of the end point the car stops and becomes
            // Done.
            if (Vector2.Distance(m_endPosition, m_sprite.Center) > 5)
            {
                m_sprite.Position += m_moveDirection * m_moveSpeed;
            }
            else
            {
                Action = NinjaAction.Done;
            }
        }

        private void animate(GameTime gameTime)
        {
            // Only the Move animation cycles, so once move sets Done the frame stays where it is.
            if (Action != NinjaAction.Move)
            {
                return;
            }
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (m_currentAnim != null && m_frameTimeMS >= m_currentAnim[m_animSequence].FrameTimeMS)
            {
                // Frames walk back and forth and each end frame is held for two intervals: with 3
                // frames the order is 0, 1, 2, 2, 1, 0, 0, 1 and so on.
                if (m_sequenceForward)
                {
                    m_animSequence++;
                    if (m_animSequence >= m_currentAnim.Count)
                    {
                        m_animSequence = m_currentAnim.Count - 1;
                        m_sequenceForward = false;
                    }
                }
                else 
                {
                    m_animSequence--;
                    if (m_animSequence < 0)
                    {
                        m_animSequence = 0;
                        m_sequenceForward = true;
                    }
                }
                m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
                m_frameTimeMS = 0;
            }
        }
    }
}
