/*
 * Drives a mud-slinging car that starts at the west spawn point and moves in a straight line
 * toward the east end point by a fixed step per update. While passing, it fires one mud projectile
 * at each occupied car queue spot once its x passes 100 times that spot's index. It cannot be
 * killed, plays its Move animation back and forth, and is marked not alive once off screen.
 * GUIUpdate only animates and repeats the driving sound.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace CarWasher.Ninjas
{
    public class ExtremeMudCarNinja : BaseCarNinja
    {
        #region Private Fields
        private Vector2 m_endPosition;
        private Vector2 m_moveDirection;
        private float m_moveSpeed;
        private bool m_sequenceForward = true;
        /// <summary>
        /// One flag per queue spot 0 to 7, so each spot is fired at once.
        /// </summary>
        protected bool[] m_hasThrown = new bool[8];

        private double guiSoundDelay;
        #endregion


        #region Properties
        #endregion


        #region Constructor(s)
        public ExtremeMudCarNinja(float moveSpeed)
            : base(NinjaType.ExtremeMudCar)
        {
            for (int i = 0; i < m_hasThrown.Length; ++i)
            {
                m_hasThrown[i] = false;
            }

            // Set up the animation
            SetAnimation(Direction.East, NinjaAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;

            // Set the position
            m_sprite.Center = Waypoints.SpawnPointWest;
            m_lastPosition = m_sprite.Position;

            m_endPosition = Waypoints.EndPointEast;
            m_moveDirection = Vector2.Normalize(m_endPosition - m_sprite.Center);

            m_moveSpeed = moveSpeed;

            canBeKilled = false;

            Sound.SoundManager.PlayCue("CarDrivingBy");
        }
        #endregion


        #region Public Methods
        public override void Update(GameTime gameTime)
        {
            // Scans from the farthest spot down and fires at most once per update. Example: at x
            // 250, spots 7 to 3 are skipped and spot 2 is the first candidate. An empty spot ends
            // the scan without setting its flag, so lower spots are not fired at while that spot
            // stays empty.
            for (int i = 7; i >= 0; --i)
            {
                if (m_sprite.Position.X > 100 * i && !m_hasThrown[i])
                {
                    // Get the car in the queue spot
                    Car lane = Globals.carQueue.GetCarInQueue(i);

                    // If the lane is empty, stop this nonsense
                    if (lane == null) break;

                    // Get the direction
                    Vector2 direction = Vector2.Normalize(lane.Center - m_sprite.Center);

                    // Shoot mud
                    Projectiles.Projectile proj = new Projectiles.Mud(m_sprite.Center, direction);
                    // Spot 0 gets an east-facing projectile and every other spot a west-facing
                    // one.
                    proj.Direction = (i == 0 ? Direction.East : Direction.West);
                    Globals.projectileManager.AddProjectile(ref proj);
                    m_hasThrown[i] = true;
                    break;
                }
            }

            move();
            animate(gameTime);

            // Going east, the car is finished once its position passes the window's right edge;
            // going west, once its center crosses x 0.
            if ((Direction == Direction.East && Sprite.Position.X > Globals.game.Window.ClientBounds.Width) ||
                (Direction == Direction.West && Sprite.Center.X < 0))
            {
                m_isAlive = false;
            }
        }

        public override void GUIUpdate(GameTime gameTime)
        {
            guiSoundDelay += gameTime.ElapsedGameTime.TotalSeconds;
            // Replays the driving sound each time the accumulated seconds pass the configured
            // delay, then restarts the count.
            if (guiSoundDelay > Config.NinjaIndex.ExtremeMudSlinger_SoundDelay)
            {
                Sound.SoundManager.PlayCue("CarDrivingBy");
                guiSoundDelay = 0;
            }

            animate(gameTime);
        }

        public static SpawnChance GetSpawnChance(int level)
        {
            // Levels of zero or below count as level 1; levels 1 to 4 never spawn it, 5 makes it
            // rare, and 6 or more uncommon.
            if (level <= 0)
            {
                level = 1;
            }

            switch (level)
            {
                case 1:
                    return SpawnChance.None;
                case 2:
                    return SpawnChance.None;
                case 3:
                    return SpawnChance.None;
                case 4:
                    return SpawnChance.None;
                case 5:
                    return SpawnChance.Rare;
                default:
                    return SpawnChance.Uncommon;
            }
        }
        #endregion


        #region Private Methods
        private void move()
        {
            m_lastPosition = m_sprite.Position;
            // Within 5 pixels of the end point movement stops and the action becomes Done, which
            // also stops animate.
            if (Vector2.Distance(m_endPosition, m_sprite.Center) > 5)
            {
                // The step is not scaled by elapsed time, so speed depends on the update rate.
                m_sprite.Position += m_moveDirection * m_moveSpeed;
            }
            else
            {
                Action = NinjaAction.Done;
            }
        }

        private void animate(GameTime gameTime)
        {
            if (Action != NinjaAction.Move) return;

            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if ((m_currentAnim != null) && (m_frameTimeMS >= m_currentAnim[m_animSequence].FrameTimeMS))
            {
                // Example with three frames: indices run 0, 1, 2, 2, 1, 0, 0, 1, so each end frame
                // is shown twice in a row.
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
        #endregion
    }
}
