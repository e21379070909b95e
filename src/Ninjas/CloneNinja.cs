/*
 * Runs a ninja that either leads a clone attack or is one of its clones. A leading ninja pauses
 * the car queue and blocks random ninja spawns when built, then holds its Prepare animation on
 * frame 2 while it spawns one clone at each remaining spawn point after a delay. Every ninja then
 * moves to the washing station, attacks, and reaches Done, where a leading ninja lifts both
 * pauses. GUIUpdate plays the same sequence for display without spawning ninjas: it reports clone
 * appearances through two flags, times the move instead of measuring distance, and loops back to
 * Appear.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher.Ninjas
{
    /// <summary>
    /// Represents a ninja enemy.
    /// </summary>
    public class CloneNinja : Ninja
    {
        /// <summary>
        /// True for the ninja that spawns the clones and owns the queue and spawn pauses; spawned
        /// clones have it set to false.
        /// </summary>
        private bool original;
        private float moveSpeed;
        private int delay;
        private int delayTimer;

        private Vector2 targetPosition;
        /// <summary>
        /// Positions left for clones, filled by SetSpawnPoint from every point after the first;
        /// each clone removes one.
        /// </summary>
        private List<Vector2> spawnPoints;

        private double guiMoveTime;

        private bool guiSpawnClone1, guiSpawnClone2;

        public bool GUISpawnClone1 { get { return guiSpawnClone1; } }
        public bool GUISpawnClone2 { get { return guiSpawnClone2; } }
        public float Dirtiness { get { return Config.Ninjas.Clone_CleanlinessModifier; } }

        /// <summary>
        /// Constructs a new instance of CloneNinja.
        /// </summary>
        public CloneNinja(bool original) : base(NinjaType.Clone)
        {
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Appear);
            // Shows the first Appear frame right away instead of waiting for the first Animate
            // call.
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = m_spawnPoint.Position;

            moveSpeed = Config.Ninjas.Clone_MovementSpeed;
            delay = Config.Ninjas.Clone_SpawnDelay;

            this.original = original;

            if (original)
                Sound.SoundManager.PlayCue("NinjaTeleport");
            else
                Sound.SoundManager.PlayCue("CloneNinjaPop");

            targetPosition = Waypoints.WashingStation;

            Direction = Direction.East;

            // Both pauses are lifted only when this ninja's Animate reaches Done.
            if (original)
            {
                Globals.carQueue.PauseQueueMovement = true;
                Globals.ninjaManager.BlockRandomNinjaSpawn = true;
            }
        }

        /// <summary>
        /// Updates the ninja.
        /// </summary>
        /// <param name="gameTime">Provides snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // Zeroing m_frameTimeMS keeps Prepare on frame 2 until every spawn point is used, so
            // the leader moves only after its last clone appears.
            if (original && Action == NinjaAction.Prepare && m_animSequence == 2 && spawnPoints.Count != 0)
            {
                m_frameTimeMS = 0;
                delayTimer += gameTime.ElapsedGameTime.Milliseconds;
                // One clone per delay period; with three saved points the leader waits a little
                // over three delays before moving on.
                if (delayTimer > delay)
                {
                    Globals.ninjaManager.spawnNinja(NinjaType.Clone);
                    CloneNinja clone = Globals.ninjaManager.LastNinjaSpawn as CloneNinja;
                    // Marked non-original so the new clone neither spawns clones nor lifts the
                    // pauses when it finishes.
                    clone.original = false;
                    int index = RandomNumbers.Rand.Next(0, spawnPoints.Count);
                    clone.Sprite.Center = spawnPoints[index];
                    // Removing the used point keeps two clones from sharing a position and ends
                    // the hold above once the list is empty.
                    spawnPoints.RemoveAt(index);
                    delayTimer = 0;
                }
            }
            if (Action == NinjaAction.Move)
            {
                Vector2 targetDirection = targetPosition - Sprite.Center;
                targetDirection.Normalize();

                // Speed is in units per second, scaled by frame time so the motion does not depend
                // on frame rate.
                m_sprite.Position += targetDirection * moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

                // if close enough to target, then idle
                if (Vector2.Distance(Sprite.Center, targetPosition) < 5)
                {
                    NextAnimation();
                    Sound.SoundManager.PlayCue("SmallExplosion");
                }
            }

            Animate(gameTime);
        }

        public override void GUIUpdate(GameTime gameTime)
        {
            if (original && Action == NinjaAction.Prepare)
            {
                if (m_animSequence == 2)
                {
                    // Each delay period sets the next flag, first clone 1 and then clone 2, and
                    // the hold ends once both are set.
                    if (!guiSpawnClone1 || !guiSpawnClone2)
                    {
                        m_frameTimeMS = 0;
                        delayTimer += gameTime.ElapsedGameTime.Milliseconds;
                        if (delayTimer > delay)
                        {
                            if (!guiSpawnClone1)
                                guiSpawnClone1 = true;
                            else
                                guiSpawnClone2 = true;
                            delayTimer = 0;
                        }
                    }
                }
                else
                {
                    // Leaving frame 2, or any Prepare frame before it, clears both flags so the
                    // next loop shows the clones appearing again.
                    guiSpawnClone2 = false;
                    guiSpawnClone1 = false;
                }
            }

            if (Action == NinjaAction.Move)
            {
                guiMoveTime += gameTime.ElapsedGameTime.TotalSeconds;
                // The GUI version ends the move after a fixed time instead of checking the
                // distance to the target.
                if (guiMoveTime > Config.NinjaIndex.CloneNInja_MoveTime)
                {
                    NextAnimation();
                    Sound.SoundManager.PlayCue("SmallExplosion");
                }
            }

            Animate(gameTime);

            // Restarting at Appear makes the GUI version loop forever; the timers and flags are
            // reset so each loop starts the same way.
            if (original && Action == NinjaAction.Done)
            {
                SetAnimation(Direction, NinjaAction.Appear);
                guiMoveTime = 0;
                guiSpawnClone1 = false;
                guiSpawnClone2 = false;
                delayTimer = 0;
            }
        }

        public override void Kill()
        {
            // Dead ninjas and ninjas already Done are ignored; Disappear then moves to Done, where
            // a leading ninja lifts the pauses in Animate.
            if (m_isAlive && Action != NinjaAction.Done)
            {
                Sound.SoundManager.PlayCue("CloneNinjaPop");
                SetAnimation(Direction.East, NinjaAction.Disappear);
            }
        }

        /// <summary>
        /// Moves ninja back to ninja spawn point.
        /// </summary>
        public override void MoveBack()
        {
        }

        /// <summary>
        /// Determines which spawn point ninja will use.
        /// </summary>
        protected override SpawnPoint SetSpawnPoint(List<SpawnPoint> points)
        {
            // The first point becomes this ninja's own spawn and the rest are kept for clones;
            // with a single point the list is empty and no clones spawn.
            spawnPoints = new List<Vector2>();

            for (int i = 1; i < points.Count; i++)
                spawnPoints.Add(points[i].Position);

            return points[0];
        }

        /// <summary>
        /// Returns direction that is needed to get ninja to target position's direction
        /// </summary>
        private Direction SetDirection()
        {
            Vector2 dist = targetPosition - Sprite.Center;
            dist.Normalize();

            // Mapping of the unit vector: X and Y both positive gives East, Y positive otherwise
            // South, X positive otherwise North, and everything else West; a target straight along
            // +X with Y of 0 gives North.
            if (dist.Y > 0 && dist.X > 0)
                return Direction.East;
            else if (dist.Y > 0)
                return Direction.South;
            else if (dist.X > 0)
                return Direction.North;
            else
                return Direction.West;
        }

        private void NextAnimation()
        {
            switch (Action)
            {
                default:
                    break;

                case NinjaAction.Appear:
                    // Only the leader goes through Prepare, where clones are spawned; clones go
                    // straight from Appear to Move.
                    if (original)
                        SetAnimation(Direction.East, NinjaAction.Prepare);
                    else
                        SetAnimation(SetDirection(), NinjaAction.Move);
                    break;

                case NinjaAction.Prepare:
                    SetAnimation(SetDirection(), NinjaAction.Move);
                    break;

                case NinjaAction.Move:
                    SetAnimation(Direction.East, NinjaAction.Attack);
                    break;

                case NinjaAction.Attack:
                    SetAnimation(Direction.East, NinjaAction.Done);
                    break;

                case NinjaAction.Death:
                    SetAnimation(Direction.East, NinjaAction.Disappear);
                    break;

                case NinjaAction.Disappear:
                    SetAnimation(Direction.East, NinjaAction.Done);
                    break;
            }
        }

        private void Animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
                return;

            m_animSequence++;

            if (m_animSequence >= m_currentAnim.Count)
            {
                // Move loops its frames until Update or GUIUpdate ends it; every other action
                // advances through NextAnimation when its frames run out.
                if (Action != NinjaAction.Move)
                    NextAnimation();
                else
                    m_animSequence = 0;
            }

            // The pause release runs on every call while Done, and the method returns before
            // setting a frame.
            if (Action == NinjaAction.Done)
            {
                if (original)
                {
                    Globals.carQueue.PauseQueueMovement = false;
                    Globals.ninjaManager.BlockRandomNinjaSpawn = false;
                }

                return;
            }

            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }


        public static SpawnChance GetSpawnChance(int level)
        {
            // Levels of 0 or below are treated as level 1.
            if (level <= 0)
                level = 1;

            // The ninja spawns only when all four tools are at these exact levels; otherwise it
            // never spawns.
            if (Globals.player.GetToolLevel(ToolType.Sprayer) == 5
                && Globals.player.GetToolLevel(ToolType.Scrubber) == 5
                && Globals.player.GetToolLevel(ToolType.Polisher) == 3
                && Globals.player.GetToolLevel(ToolType.Waxer) == 3)
            {
                // Levels 1 through 8 give Rare and every higher level gives Uncommon.
                switch (level)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        return SpawnChance.Rare;
                    default:
                        return SpawnChance.Uncommon;
                }
            }

            return SpawnChance.None;
        }
    }
}
