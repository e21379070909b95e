/*
 * Runs a thief ninja that hides at the washing station, waits for the lead car to idle, holds that
 * car in place, and slides out on the side where the player stands. After half a second out, it
 * robs the player if they are still on that side, or counts a miss, then slides back into hiding;
 * a polisher facing it during that half second drives it off for good. Update steps through
 * Prepare, Move, Attack, back to Move, then Prepare or Done, with slideTimer driving the slide in
 * both directions. GUIUpdate plays the same cycle as a harmless demo that turns through the sides
 * and restarts itself.
 */
#region Using

using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using CarWasher.Sound;

#endregion

namespace CarWasher.Ninjas
{
    /// <summary>
    /// A ninja that steals a fraction of the player's money
    /// </summary>
    public class ThiefNinja : Ninja
    {
        #region Fields

        /// <summary>
        /// Counts up from 0 to about 1 second while sliding out and back down to 0 while sliding
        /// in. It is the fraction that scales the slide offset.
        /// </summary>
        private double slideTimer;
        /// <summary>
        /// Time spent in Attack; it is reset to 0 after each half-second check.
        /// </summary>
        private double stealTimer;
        /// <summary>
        /// Time spent hidden in Prepare; the thief needs 1.5 seconds of it before it can come out.
        /// </summary>
        private double hideTimer;
        /// <summary>
        /// True while the slide counts up (going out). It is set back to true on each return to
        /// hiding, so the next Move starts outward.
        /// </summary>
        private bool slidingOut;
        /// <summary>
        /// Once set, the next time the thief is fully back in, it goes to Done instead of Prepare.
        /// </summary>
        private bool exiting;
        /// <summary>
        /// Number of misses allowed before the thief gives up.
        /// </summary>
        private int numAttemptsToMake;
        /// <summary>
        /// Misses so far; in the GUI demo every visit counts.
        /// </summary>
        private int numAttempts;

        /// <summary>
        /// Side index for the GUI demo, wrapped to 0–3 and cast straight to Direction. It is
        /// incremented before use, so the first demo side is value 1.
        /// </summary>
        private int guiSide;

        #endregion

        #region Constructor

        /// <summary>
        /// Create a new ninja thief
        /// </summary>
        public ThiefNinja()
            : this(NinjaType.Thief)
        {
        }

        /// <summary>
        /// For ninjas that sneak up like the thief but strike differently.
        /// </summary>
        protected ThiefNinja(NinjaType type)
            : base(type)
        {
            // Starts hidden, facing East.
            SetAnimation(Direction.East, NinjaAction.Prepare);
            // The frame is set here because Animate only changes it once a frame time has passed.
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Position = Waypoints.WashingStation;
            // Next's upper bound is exclusive, so this gives 3 to 7 misses.
            numAttemptsToMake = RandomNumbers.Rand.Next(3, 8);
            canBeKilled = false;
        }

        #endregion

        #region Update / Animate

        /// <inheritdoc />
        public override void Update(GameTime gameTime)
        {
            if (Action == NinjaAction.Prepare)
            {
                hideTimer += gameTime.ElapsedGameTime.TotalSeconds;
                // The timer keeps growing while no car idles, so the thief comes out on the first
                // frame an idling lead car appears after 1.5 seconds.
                if (hideTimer >= 1.5 && Globals.carQueue.LeadCar != null && Globals.carQueue.LeadCar.IsIdling)
                {
                    Globals.carQueue.PauseLeadCarMovement = true;
                    // Comes out on the side that matches the player's current position.
                    SetAnimation(SetDirection(), NinjaAction.Move);
                    Sprite.CenterOfRotation = new Vector2(26, 26);
                    slidingOut = true;
                    hideTimer = 0;
                }
            }
            else if (Action == NinjaAction.Move)
            {
                // First just lerp the center of rotation
                if (slidingOut)
                {
                    slideTimer += gameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                {
                    slideTimer -= gameTime.ElapsedGameTime.TotalSeconds;
                }

                // Width / 2 is integer division, then scaled by the slide fraction. For example,
                // width 52 at slideTimer 0.5 gives 26 × 0.5 = 13 pixels.
                float shift = Sprite.CurrentFrame.Width / 2 * (float)(slideTimer / 1.0);

                Vector2 center = new Vector2(
                    Sprite.CurrentFrame.Width / 2,
                    Sprite.CurrentFrame.Height / 2);

                // Each side moves the origin by its own factor of shift. With width 52 at
                // slideTimer 1, the offset is 26 to the left for East, 33.8 to the right and 20 up
                // for West, 46.8 down for North, and 52 up for South.
                if (Direction == Direction.East)
                {
                    Sprite.CenterOfRotation = new Vector2(
                       center.X - shift,
                       center.Y);
                }
                else if (Direction == Direction.West)
                {
                    Sprite.CenterOfRotation = new Vector2(
                       center.X + shift * 1.3f,
                       center.Y - 20);
                }
                else if (Direction == Direction.North)
                {
                    Sprite.CenterOfRotation = new Vector2(
                       center.X,
                       center.Y + shift * 1.8f);
                }
                else if (Direction == Direction.South)
                {
                    Sprite.CenterOfRotation = new Vector2(
                       center.X,
                       center.Y - shift * 2);
                }

                if (slidingOut)
                {
                    // After one second out it starts attacking. slideTimer may overshoot 1
                    // slightly, and the slide back starts from there.
                    if (slideTimer >= 1)
                    {
                        SetAnimation(Direction, NinjaAction.Attack);
                        slidingOut = false;
                    }
                }
                else if (slideTimer <= 0)
                {
                    if (exiting)
                    {
                        SetAnimation(Direction.East, NinjaAction.Done);
                    }
                    else
                    {
                        SetAnimation(Direction.East, NinjaAction.Prepare);
                    }
                    // Resets the slide so the next Move goes outward again.
                    slidingOut = true;
                    Globals.carQueue.PauseLeadCarMovement = false;
                }
            }
            else if (Action == NinjaAction.Attack)
            {
                stealTimer += gameTime.ElapsedGameTime.TotalSeconds;
                if (stealTimer >= .5)
                {
                    // A strike lands only if the player is still at the position for the side the
                    // thief came out on.
                    if ((Direction == Direction.East && Globals.player.Position == Data.EastPlayerPosition) ||
                        (Direction == Direction.West && Globals.player.Position == Data.WestPlayerPosition) ||
                        (Direction == Direction.North && Globals.player.Position == Data.NorthPlayerPosition) ||
                        (Direction == Direction.South && Globals.player.Position == Data.SouthPlayerPosition))
                    {
                        Strike();
                        exiting = true;
                    }
                    else
                    {
                        // A miss; once numAttemptsToMake misses pile up, the thief leaves after
                        // this retreat.
                        numAttempts++;
                        if (numAttempts >= numAttemptsToMake)
                        {
                            exiting = true;
                        }
                    }

                    // The thief slides back in after every half-second check, hit or miss. If it
                    // is not exiting, it hides again and needs another 1.5 seconds before coming
                    // out.
                    SetAnimation(Direction, NinjaAction.Move);
                    stealTimer = 0;
                }
                else if (HasPlayerBlocked())
                {
                    // Only checked before the half second is up. A block sends the thief back in
                    // with no money taken and ends its visit.
                    SetAnimation(Direction, NinjaAction.Move);
                    SoundManager.PlayCue("FallingThud");
                    exiting = true;
                }
            }

            // Frames advance every update, whatever the state.
            Animate(gameTime);
        }

        /// <inheritdoc />
        public override void GUIUpdate(GameTime gameTime)
        {
            // The demo always uses 4 attempts, set again on every call.
            numAttemptsToMake = 4;

            // Clears both queue pauses so the demo never holds cars.
            Globals.carQueue.PauseLeadCarMovement = false;
            Globals.carQueue.PauseQueueMovement = false;

            if (Action == NinjaAction.Prepare)
            {
                hideTimer += gameTime.ElapsedGameTime.TotalSeconds;
                // Unlike Update, the demo does not wait for an idling car.
                if (hideTimer >= 1.5)
                {
                    guiSide++;
                    if (guiSide >= 4)
                    {
                        guiSide = 0;
                    }
                    Direction = (Direction)guiSide;
                    SetAnimation(Direction, NinjaAction.Move);
                    Sprite.CenterOfRotation = new Vector2(26, 26);
                    slidingOut = true;
                    hideTimer = 0;
                }
            }
            else if (Action == NinjaAction.Move)
            {
                // First just lerp the center of rotation
                if (slidingOut)
                {
                    slideTimer += gameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                {
                    slideTimer -= gameTime.ElapsedGameTime.TotalSeconds;
                }
                float shift = Sprite.CurrentFrame.Width / 2 * (float)(slideTimer / 1.0);

                Vector2 center = new Vector2(
                    Sprite.CurrentFrame.Width / 2,
                    Sprite.CurrentFrame.Height / 2);

                if (Direction == Direction.East)
                {
                    Sprite.CenterOfRotation = new Vector2(
                       center.X - shift,
                       center.Y);
                }
                else if (Direction == Direction.West)
                {
                    Sprite.CenterOfRotation = new Vector2(
                       center.X + shift * 1.3f,
                       center.Y - 20);
                }
                else if (Direction == Direction.North)
                {
                    Sprite.CenterOfRotation = new Vector2(
                       center.X,
                       center.Y + shift * 1.8f);
                }
                else if (Direction == Direction.South)
                {
                    Sprite.CenterOfRotation = new Vector2(
                       center.X,
                       center.Y - shift * 2);
                }

                if (slidingOut)
                {
                    if (slideTimer >= 1)
                    {
                        SetAnimation(Direction, NinjaAction.Attack);
                        slidingOut = false;
                    }
                }
                else if (slideTimer <= 0)
                {
                    if (exiting)
                    {
                        SetAnimation(Direction.East, NinjaAction.Done);
                    }
                    else
                    {
                        SetAnimation(Direction.East, NinjaAction.Prepare);
                    }
                    slidingOut = true;
                }
            }
            else if (Action == NinjaAction.Attack)
            {
                stealTimer += gameTime.ElapsedGameTime.TotalSeconds;
                if (stealTimer >= .5)
                {
                    // The demo only plays the sound; it never checks the player's position or
                    // takes money.
                    SoundManager.PlayCue("Pickpocket");
                    numAttempts++;
                    if (numAttempts >= numAttemptsToMake)
                    {
                        exiting = true;
                    }

                    SetAnimation(Direction, NinjaAction.Move);
                    stealTimer = 0;
                }
            }

            Animate(gameTime);

            // Restart the ninja so it keeps looping in the GUI
            if (Action == NinjaAction.Done)
            {
                // Loops the demo: it faces North, hides again, and starts with no attempts.
                // guiSide keeps its value, so the sides keep turning.
                SetAnimation(Direction.North, NinjaAction.Prepare);
                numAttempts = 0;
                exiting = false;
            }
        }

        #endregion

        #region Draw

        /// <inheritdoc />
        public override void Draw(SpriteBatch spriteBatch)
        {

        }

        /// <inheritdoc />
        public override void EarlyDraw(SpriteBatch spritebatch)
        {
            // South and West poses reuse the art flipped horizontally.
            if (Direction == Direction.South || Direction == Direction.West)
            {
                Sprite.Draw(spritebatch, SpriteEffects.FlipHorizontally);
            }
            else
            {
                Sprite.Draw(spritebatch);
            }
        }

        #endregion

        #region Misc. Funcs

        /// <summary>
        /// Special version for thief
        /// </summary>
        /// <returns>True if blocked</returns>
        private bool HasPlayerBlocked()
        {
            // Only the polisher can block the thief.
            if (Globals.player.CurrentTool.Type == ToolType.Polisher)
            {
                // For each side, the player must stand there and face one set direction: North on
                // the East side, South on the West, West on the North, and East on the South.
                if ((Direction == Direction.East && Globals.player.Position == Data.EastPlayerPosition && Globals.player.Facing == Direction.North) ||
                        (Direction == Direction.West && Globals.player.Position == Data.WestPlayerPosition && Globals.player.Facing == Direction.South) ||
                        (Direction == Direction.North && Globals.player.Position == Data.NorthPlayerPosition && Globals.player.Facing == Direction.West) ||
                        (Direction == Direction.South && Globals.player.Position == Data.SouthPlayerPosition && Globals.player.Facing == Direction.East))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the direction of the sprite of the
        /// active waypoint
        /// </summary>
        /// <returns>The new Direction of the sprite</returns>
        private Direction SetDirection()
        {
            // Any position other than the East, North and West ones counts as South.
            if (Globals.player.Position == Data.EastPlayerPosition)
            {
                return Direction.East;
            }
            else if (Globals.player.Position == Data.NorthPlayerPosition)
            {
                return Direction.North;
            }
            else if (Globals.player.Position == Data.WestPlayerPosition)
            {
                return Direction.West;
            }
            return Direction.South;
        }

        /// <summary>
        /// Advances the current animation
        /// </summary>
        /// <param name="gameTime">Timing values</param>
        private void Animate(GameTime gameTime)
        {
            // Milliseconds is only the millisecond part of the elapsed time.
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
            // With no animation, or before the current frame's time is up, the frame stays as it
            // is.
            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
            {
                return;
            }

            // Wraps the sequence back to the first frame after the last.
            m_animSequence++;
            if (m_animSequence >= m_currentAnim.Count)
            {
                m_animSequence = 0;
            }

            // In Done the sequence index still moves, but the shown frame is kept and the frame
            // timer is not reset.
            if (Action == NinjaAction.Done)
            {
                return;
            }

            // Set the new sprite frame
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }

        /// <summary>
        /// The thief's attack on a player it reached.
        /// </summary>
        protected virtual void Strike()
        {
            // The cast truncates the amount stolen. For example, 250 money with a setting of 0.1
            // loses 25, leaving 225.
            Globals.player.Money -= (int)(Globals.player.Money * Config.Ninjas.Thief_StealPercentageOfTotalMoney);
            SoundManager.PlayCue("Pickpocket");
        }

        /// <summary>
        /// The spawn chance for a thief ninja based on level.
        /// </summary>
        /// <param name="level">The currently selected level.</param>
        /// <returns>A spawn chance for a thief ninja.</returns>
        public static SpawnChance GetSpawnChance(int level)
        {
            // Zero or negative levels are treated as level 1.
            if (level <= 0)
            {
                level = 1;
            }

            switch (level)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    // Levels 1 to 7 never spawn a thief.
                    return SpawnChance.None;
                // Level 8 and above spawn it rarely.
                default: return SpawnChance.Rare;
            }
        }

        #endregion
    }
}
