#region Using

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Sound;

#endregion

namespace CarWasher.Ninjas
{
    /// <summary>
    /// The thief's twin: a ninja that slides out at the player's side of the car and kills the
    /// player instead of stealing. It is driven off the way the thief is, with the polisher.
    /// </summary>
    public class AssassinNinja : Ninja
    {
        #region Fields

        private double slideTimer;
        private double killTimer;
        private double hideTimer;
        private bool slidingOut;
        private bool exiting;
        private int numAttemptsToMake;
        private int numAttempts;

        private int guiSide;

        #endregion

        #region Constructor

        /// <summary>
        /// Create a new ninja assassin
        /// </summary>
        public AssassinNinja()
            : base(NinjaType.Assassin)
        {
            SetAnimation(Direction.East, NinjaAction.Prepare);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Position = Waypoints.WashingStation;
            // Random.Next excludes its upper bound, so the maximum is included by adding one.
            numAttemptsToMake = RandomNumbers.Rand.Next(Config.Ninjas.Assassin_MinNumberOfAttempts,
                Config.Ninjas.Assassin_MaxNumberOfAttempts + 1);
            canBeKilled = false;
            canKillPlayer = true;
        }

        #endregion

        #region Update / Animate

        /// <inheritdoc />
        public override void Update(GameTime gameTime)
        {
            if (Action == NinjaAction.Prepare)
            {
                hideTimer += gameTime.ElapsedGameTime.TotalSeconds;
                // As with the thief, the assassin only comes out while the lead car idles at the
                // station.
                if (hideTimer >= Config.Ninjas.Assassin_HideTime && Globals.carQueue.LeadCar != null && Globals.carQueue.LeadCar.IsIdling)
                {
                    // The lead car is held in place until the assassin has slid fully back in.
                    Globals.carQueue.PauseLeadCarMovement = true;
                    // The assassin comes out on whichever side the player stands on at this moment.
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

                // The shift runs from 0 to half the frame width over the slide-out time.
                float shift = Sprite.CurrentFrame.Width / 2 * (float)(slideTimer / Config.Ninjas.Assassin_SlideOutTime);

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
                    if (slideTimer >= Config.Ninjas.Assassin_SlideOutTime)
                    {
                        SetAnimation(Direction, NinjaAction.Attack);
                        slidingOut = false;
                    }
                }
                else if (slideTimer <= 0)
                {
                    // An assassin that struck, was blocked or used up its attempts
                    // finishes. Otherwise it hides again for another try.
                    if (exiting)
                    {
                        SetAnimation(Direction.East, NinjaAction.Done);
                    }
                    else
                    {
                        SetAnimation(Direction.East, NinjaAction.Prepare);
                    }
                    slidingOut = true;
                    Globals.carQueue.PauseLeadCarMovement = false;
                }
            }
            else if (Action == NinjaAction.Attack)
            {
                killTimer += gameTime.ElapsedGameTime.TotalSeconds;
                // The polisher can only drive the assassin off during the attack window.
                if (killTimer >= Config.Ninjas.Assassin_KillDealy)
                {
                    if ((Direction == Direction.East && Globals.player.Position == Data.EastPlayerPosition) ||
                        (Direction == Direction.West && Globals.player.Position == Data.WestPlayerPosition) ||
                        (Direction == Direction.North && Globals.player.Position == Data.NorthPlayerPosition) ||
                        (Direction == Direction.South && Globals.player.Position == Data.SouthPlayerPosition))
                    {
                        SoundManager.PlayCue("SwordSlash");
                        Globals.player.Kill();
                        exiting = true;
                    }
                    else
                    {
                        // A missed attempt still counts toward the limit, so the assassin
                        // eventually leaves even if the player never comes to its side.
                        numAttempts++;
                        if (numAttempts >= numAttemptsToMake)
                        {
                            exiting = true;
                        }
                    }

                    // Switching to Move with slidingOut false makes the assassin slide back in.
                    SetAnimation(Direction, NinjaAction.Move);
                    killTimer = 0;
                }
                else if (HasPlayerBlocked())
                {
                    // Being blocked sends the assassin back in early, and it gives up.
                    SetAnimation(Direction, NinjaAction.Move);
                    SoundManager.PlayCue("FallingThud");
                    exiting = true;
                }
            }

            Animate(gameTime);
        }

        /// <inheritdoc />
        public override void GUIUpdate(GameTime gameTime)
        {
            // The demo always uses 4 attempts, replacing the random count.
            numAttemptsToMake = 4;

            // Car movement is never paused on menu screens.
            Globals.carQueue.PauseLeadCarMovement = false;
            Globals.carQueue.PauseQueueMovement = false;

            if (Action == NinjaAction.Prepare)
            {
                hideTimer += gameTime.ElapsedGameTime.TotalSeconds;
                if (hideTimer >= Config.Ninjas.Assassin_HideTime)
                {
                    // guiSide cycles 1, 2, 3, 0, so the demo visits each side in turn.
                    guiSide++;
                    if (guiSide >= 4)
                    {
                        guiSide = 0;
                    }
                    // This cast relies on the first four Direction values mapping to the sides.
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

                // The shift runs from 0 to half the frame width over the slide-out time.
                float shift = Sprite.CurrentFrame.Width / 2 * (float)(slideTimer / Config.Ninjas.Assassin_SlideOutTime);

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
                    if (slideTimer >= Config.Ninjas.Assassin_SlideOutTime)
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
                killTimer += gameTime.ElapsedGameTime.TotalSeconds;
                if (killTimer >= Config.Ninjas.Assassin_KillDealy)
                {
                    // In the demo every attack plays the strike, and nobody is killed.
                    SoundManager.PlayCue("SwordSlash");
                    numAttempts++;
                    if (numAttempts >= numAttemptsToMake)
                    {
                        exiting = true;
                    }

                    SetAnimation(Direction, NinjaAction.Move);
                    killTimer = 0;
                }
            }

            Animate(gameTime);

            // Restart the ninja so it keeps looping in the GUI
            if (Action == NinjaAction.Done)
            {
                SetAnimation(Direction.North, NinjaAction.Prepare);
                numAttempts = 0;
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
            // South and west use the mirrored frames.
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
        /// The same block as the thief's: the polisher, on the assassin's side, facing the
        /// direction paired with that side.
        /// </summary>
        /// <returns>True if blocked</returns>
        private bool HasPlayerBlocked()
        {
            if (Globals.player.CurrentTool.Type == ToolType.Polisher)
            {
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
            // Any player position other than east, north or west counts as south.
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
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
            {
                return;
            }

            m_animSequence++;
            if (m_animSequence >= m_currentAnim.Count)
            {
                m_animSequence = 0;
            }

            // Done keeps the current frame.
            if (Action == NinjaAction.Done)
            {
                return;
            }

            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }

        /// <summary>
        /// The spawn chance for an assassin ninja based on level.
        /// </summary>
        /// <param name="level">The currently selected level.</param>
        /// <returns>A spawn chance for an assassin ninja.</returns>
        public static SpawnChance GetSpawnChance(int level)
        {
            // A level of zero or below is treated as level 1.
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
                case 8:
                case 9:
                    return SpawnChance.None;
                // Assassins only appear from level 10 on, and then rarely; day 24 plays at
                // level 10 and switches them off.
                default: return SpawnChance.Rare;
            }
        }

        #endregion
    }
}
