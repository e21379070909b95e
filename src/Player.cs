/*
 * Tracks the car-washing player: the active tool or state sprite, the station position and facing,
 * money, tool levels and looping tool sounds. Every state, including death, stun, glue and hiding,
 * is an entry in the tools list, and SetTool swaps currentTool among them, copying position and
 * facing onto the new entry. SetTool only switches away from a washing tool unless the target is
 * Death, so the methods that leave a state first put tools[0] back. Update advances the current
 * tool's animation, ends stun and glue, and drives sounds through updateSound, while MoveTo and
 * MoveBack share m_lastPosition.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using CarWasher.Graphics;
using CarWasher.Ninjas;
using CarWasher.Sound;
using Microsoft.Xna.Framework.Input;

namespace CarWasher
{
    public class Player : Entity
    {
        #region Class Variables
        /// <summary>
        /// Holds every tool level and every player state as an entry, loaded by Data.LoadTools;
        /// tools[0] is the fallback entry that the state-leaving methods restore before calling
        /// SetTool.
        /// </summary>
        private List<Tool> tools = new List<Tool>();
        private Tool currentTool;
        /// <summary>
        /// Owned level per tool, indexed by (int)ToolType; 0 means not owned, which HasTool checks,
        /// and Reset restores these same starting values.
        /// </summary>
        private int[] toolLevels = { 1, 1, 0, 0 };
        private Direction facing = Direction.Invalid;
        private Vector2 position = Vector2.Zero;

        private int m_money;
        private int m_moneyEarned;

        private bool m_hasDeathPlayed;
        

        /// <summary>
        /// Looping cues indexed by (int)ToolType for the four washing tools; updateSound resumes or
        /// replaces them and StopSounds pauses them.
        /// </summary>
        private Cue[] m_toolSounds = new Cue[4];
        private bool m_pauseSounds;

        private bool canMove = true;
        private bool canTurn = true;

        /// <summary>
        /// Seconds spent glued; StartGluedState zeroes it and Update counts it up to
        /// Config.Projectiles.GlueBomb.PlayerStunTime.
        /// </summary>
        private double gluedTimer = 0;
        #endregion

        #region Properties

        public int Money
        {
            get { return m_money; }
            // Only increases add to m_moneyEarned: going from 100 to 150 adds 50, while going from
            // 150 to 80 leaves it unchanged.
            set
            {
                if (value >= m_money)
                {
                    m_moneyEarned += (value - m_money);
                }
                
                m_money = value;
                
            }
        }

        public int MoneyEarned
        {
            get { return m_moneyEarned; }
            set { m_moneyEarned = value; }
        }

        public Tool CurrentTool
        {
            get { return currentTool; }
            set { currentTool = value; }
        }
        public Direction Facing
        {
            get { return facing; }
            set { facing = value; }
        }

        /// <summary>
        /// Read-only here; only MoveTo and MoveBack change the stored position.
        /// </summary>
        public override Vector2 Position
        {
            get { return position; }
        }

        public override Sprite Sprite
        {
            // Each tool entry owns its own sprite, so the sprite exposed here changes whenever
            // SetTool swaps currentTool.
            get { return currentTool.Sprite; }
        }


        public bool IsStunned
        {
            // True while either flag is cleared, which covers stun, death and hiding as well as
            // glue, which clears only canMove.
            get { return !canMove || !canTurn; }
        }

        public bool PauseSounds
        {
            get { return m_pauseSounds; }
            set { m_pauseSounds = value; }
        }

        public bool CanMove
        {
            get { return canMove; }
            set { canMove = value; }
        }

        public bool CanTurn
        {
            get { return canTurn; }
            set { canTurn = value; }
        }

        public bool IsHidden
        {
            get { return currentTool.Type == ToolType.Hidden; }
        }

        #endregion

        public Player() : base(EntityType.Player)
        {
            // currentTool is set straight to tools[0] because SetTool reads currentTool.Type and
            // cannot run while it is null.
            tools = Data.LoadTools();

            currentTool = tools[0];
            currentTool.Position = Data.EastPlayerPosition;
            position = Data.EastPlayerPosition;
            facing = Direction.West;

            // Cues for all four washing tools are fetched up front so that updateSound finds a
            // non-null cue in each slot.
            LoadSound(ToolType.Sprayer);
            LoadSound(ToolType.Scrubber);
            LoadSound(ToolType.Polisher);
            LoadSound(ToolType.Waxer);
        }

        public void Kill()
        {
            // Only the first call switches to Death and plays the grunt; within this class only
            // Reset sets the movement flags back afterwards.
            if (currentTool.Type != ToolType.Death)
            {
                SetTool(ToolType.Death);
                SoundManager.PlayCue("HurtGrunt001");

                canTurn = false;
                canMove = false;
            }
            
        }

        public void Stun()
        {
            // SetTool switches only from a washing tool, so an already glued or hidden player
            // keeps that tool while the sound still plays and both flags still clear; Update ends
            // a stun when the Stunned animation reaches frame order 5.
            SetTool(ToolType.Stunned);
            SoundManager.PlayCue("HurtGrunt002");
            canMove = false;
            canTurn = false;
        }
        public void StartGluedState()
        {
            //return to normal state if stunned first
            if(currentTool.Type == ToolType.Stunned){
                // Putting tools[0] back lets SetTool's guard pass, so glue can replace a stun.
                currentTool = tools[0];
            }
            
            SetTool(ToolType.Glued);
            SoundManager.PlayCue("HurtGrunt002");
            // Only movement is blocked; the player can still turn while glued.
            canMove = false;
            gluedTimer = 0;
        }

        public void Hide()
        {
            // A dead player cannot hide; any other state is dropped by restoring tools[0] so that
            // SetTool can switch to Hidden.
            if (currentTool.Type != ToolType.Death)
            {
                currentTool = tools[0];
            }
            else
            {
                return;
            }
            
            SetTool(ToolType.Hidden);
            canMove = false;
            canTurn = false;
        }
        public void Unhide()
        {
            if (currentTool.Type == ToolType.Hidden)
            {
                // tools[0] is restored first because SetTool will not switch away from Hidden.
                currentTool = tools[0];
                SetTool(ToolType.Sprayer);
                canMove = true;
                canTurn = true;
            }
        }
       
        /// <summary>
        /// Determines if the player is washing the car
        /// </summary>
        /// <returns>A boolean for wether or not the player is washing the car</returns>
        public bool IsWashing()
        {
            // True for the four station and facing pairs that face the car, for example the east
            // position facing West; facingCar makes the same test.
            if ((position == Data.NorthPlayerPosition && facing == Direction.South) ||
                (position == Data.SouthPlayerPosition && facing == Direction.North) ||
                (position == Data.EastPlayerPosition && facing == Direction.West) ||
                (position == Data.WestPlayerPosition && facing == Direction.East))
            {
                return true;
            }

            return false;
            
        }

        /// <summary>
        /// Resets the player's position and tools, and values for new game
        /// (year up)
        /// </summary>
        public void Reset()
        {
            // MoveTo does nothing while canMove is false, so movement is allowed first: a stunned or
            // dead player is moved back too. The tool's position is set again once the tool is
            // swapped below.
            canMove = true;
            MoveTo(Data.EastPlayerPosition);
            facing = Direction.West;
            SetTool(ToolType.Sprayer);
            m_hasDeathPlayed = false;
            m_isAlive = true;
            canTurn = true;
            m_money = 0;
            m_moneyEarned = 0;
            toolLevels[0] = 1;
            toolLevels[1] = 1;
            toolLevels[2] = 0;
            toolLevels[3] = 0;
            // Assigning tools[0] directly covers the case where SetTool above was refused for a
            // dead, stunned, glued or hidden player, and it also drops any tool chosen under the
            // old levels.
            currentTool = tools[0];
            currentTool.Position = position;
            currentTool.Facing = facing;
        }

        /// <summary>
        /// Upgrades the desired tools level by one (+1)
        /// </summary>
        /// <param name="toolType"> The type of the tool to be upgraded by one (+1) level</param>
        /// <returns>Whether or not the tool was upgraded or not</returns>
        public bool UpgradeTool(ToolType toolType, bool ignoreCost)
        {
            for (int i = 0; i < tools.Count; i++)
            {
                // Looks for the entry one level above the owned level; if none exists the tool is
                // at its top level and the method returns false.
                if (tools[i].Type == toolType && tools[i].Level == toolLevels[(int)toolType] + 1)
                {
                    // either the player has no money or the tool can NOT be purchased
                    if (!ignoreCost && (tools[i].Cost == -1 || m_money < tools[i].Cost))
                    {
                        // Leaving the loop here returns false with nothing changed.
                        break;
                    }
                    else
                    {
                        // The level is raised before SetTool so SetTool picks the new level's
                        // entry: a Scrubber at level 1 with money 250 and a level-2 cost of 200
                        // becomes level 2, is swapped in if in use, and leaves money at 50; with
                        // ignoreCost, a Cost of -1 does not block the upgrade and nothing is
                        // deducted.
                        toolLevels[(int)toolType]++;

                        // if the player is using the tool, make sure it updates
                        if (currentTool.Type == toolType)
                        {
                            SetTool(toolType);

                        }
                        if (!ignoreCost)
                        {
                            // Deducted from the field directly, so MoneyEarned is unaffected.
                            m_money -= tools[i].Cost;
                        }
                    }

                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Gets the level of the desired tool
        /// </summary>
        public int GetToolLevel(ToolType toolType)
        {
            // toolType must be one of the four types with a slot in toolLevels.
            return toolLevels[(int)toolType];
        }

        /// <summary>
        /// Moves to the desired location
        /// </summary>
        /// <param name="location">The location to move the player to <I>(north, south, east, and west)</I></param>
        public void MoveTo(Vector2 location)
        {
            // The last spot is saved before the canMove check and only when leaving a spot other
            // than north or south, so from East, MoveTo(North) then MoveTo(South) followed by
            // MoveBack lands on East.
            if (currentTool.Position != Data.SouthPlayerPosition && currentTool.Position != Data.NorthPlayerPosition)
            {
                m_lastPosition = currentTool.Position;
            }
            
            if (canMove)
            {
                
                position = location;
                currentTool.Position = location;
            }
            
        }

        /// <summary>
        /// Turns the player in a desired direction
        /// </summary>
        /// <param name="direction">The direction to face the character (north, south, east, and west)</param>
        public void Face(Direction direction)
        {
            
            // Turning is skipped when canTurn is false or the tool already faces that way; the
            // player's field and the tool's facing are kept equal.
            if (currentTool.Facing != direction && canTurn)
            {
                currentTool.Facing = direction;
                facing = direction;
            }
        }
        
        /// <summary>
        /// Determines if the player has a given tool
        /// </summary>
        /// <param name="toolType">The tool to find</param>
        /// <returns>Whether or not the player has the desired tool</returns>
        public bool HasTool(ToolType toolType)
        {
            // Level 0 means not owned.
            return toolLevels[(int)toolType] > 0;
        }

        
        /// <summary>
        /// Changes the tool the player is using
        /// </summary>
        /// <param name="toolType">The tool to change to/to use</param>
        public void SwitchTool(ToolType toolType)
        {
            SetTool(toolType);
            
        }

        /// <summary>
        /// When the player scrolls the mouse wheel up to change tools, advance to next available tool
        /// </summary>
        public void NextTool()
        {
            // The cycle goes Sprayer, Scrubber, Polisher, Waxer and back to Sprayer, skipping an
            // unowned Polisher or Waxer, so with only a Waxer owned the Scrubber goes to the
            // Waxer; state tools such as Stunned match no case and nothing changes.
            switch (currentTool.Type)
            {
                case ToolType.Sprayer:
                    SetTool(ToolType.Scrubber);
                    break;
                case ToolType.Scrubber:
                    if (HasTool(ToolType.Polisher))
                    {
                        SetTool(ToolType.Polisher);
                    }
                    else if (HasTool(ToolType.Waxer))
                    {
                        SetTool(ToolType.Waxer);
                    }
                    else
                    {
                        SetTool(ToolType.Sprayer);
                    }
                    break;
                case ToolType.Polisher:
                    if (HasTool(ToolType.Waxer))
                    {
                        SetTool(ToolType.Waxer);
                    }
                    else
                    {
                        SetTool(ToolType.Sprayer);
                    }
                    break;
                case ToolType.Waxer:
                    SetTool(ToolType.Sprayer);
                    break;
            }
        }

        //same but goes in opposite direction
        public void PrevTool()
        {
            // Reverse of NextTool's order: from the Sprayer it picks the Waxer, else the Polisher,
            // else the Scrubber.
            switch (currentTool.Type)
            {
                case ToolType.Sprayer:
                    if (HasTool(ToolType.Waxer))
                    {
                        SetTool(ToolType.Waxer);
                    }
                    else if (HasTool(ToolType.Polisher))
                    {
                        SetTool(ToolType.Polisher);
                    }
                    else
                    {
                        SetTool(ToolType.Scrubber);
                    }
                    break;
                case ToolType.Scrubber:
                    SetTool(ToolType.Sprayer);
                    break;
                case ToolType.Polisher:
                    SetTool(ToolType.Scrubber);
                    break;
                case ToolType.Waxer:
                    if (HasTool(ToolType.Polisher))
                    {
                        SetTool(ToolType.Polisher);
                    }
                    else
                    {
                        SetTool(ToolType.Scrubber);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the tool that is being used
        /// </summary>
        /// <param name="toolType">The tool to use</param>
        public void SetTool(ToolType toolType)
        {
            // Switching is allowed only away from a washing tool or into Death, so stun, glue,
            // hiding and death are replaced here only by Death, and callers restore tools[0] first
            // to leave them.
            if ((currentTool.Type == ToolType.Sprayer) ||
                (currentTool.Type == ToolType.Scrubber) || (currentTool.Type == ToolType.Polisher) ||
                (currentTool.Type == ToolType.Waxer) || toolType == ToolType.Death)
            {
                for (int i = 0; i < tools.Count; i++)
                {
                    if (tools[i].Type == toolType)
                    {
                        // A state entry is taken as the first of its type, while a washing tool
                        // must also match the owned level, so an unowned tool at level 0 or a
                        // missing level leaves currentTool unchanged.
                        switch (toolType)
                        {
                            case ToolType.Death:
                            case ToolType.Stunned:
                            case ToolType.Glued:
                            case ToolType.Hidden:
                                break;
                            default:
                                if (tools[i].Level != toolLevels[(int)toolType])
                                {
                                    continue;
                                }
                                break;
                        }
                        
                        currentTool = tools[i];
                        // Each entry keeps its own position and facing, so the new one is brought
                        // in line with the player.
                        currentTool.Position = position;
                        currentTool.Facing = facing;
                        // Pausing every loop stops the old tool's sound from running on;
                        // updateSound starts the right one on the next Update.
                        StopSounds();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Washes the desired car
        /// </summary>
        /// <param name="car">The Car to wash</param>
        public void WashCar(Car car)
        {
            // The car receives the tool type, the current entry's power and the player's station.
            car.CleanCar(currentTool.Type, currentTool.Power, position);
        }

        /// <summary>
        /// Current tool blocks the ninja attack
        /// </summary>
        public void BlockAttack(Ninja ninja)
        {
        }
        
        /// <summary>
        /// The ninja was able to attack the player
        /// </summary>
        /// <param name="ninja">The Ninja attacking the player</param>
        public void Attack(Ninja ninja)
        {
        }

        /// <summary>
        /// Draws the player
        /// </summary>
        /// <param name="spriteBatch">The spritebatch to draw the player onto</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            //check if hidden as not to draw anything
            if (currentTool.Type != ToolType.Hidden)
            {
                // State sprites are flipped when facing East or North, while washing tools use
                // their own Draw overload.
                if (currentTool.Type == ToolType.Death || currentTool.Type == ToolType.Stunned || currentTool.Type == ToolType.Glued)
                {
                    if (Facing == Direction.East || facing == Direction.North)
                    {
                        currentTool.Draw(spriteBatch, SpriteEffects.FlipHorizontally);
                    }
                    else
                    {
                        currentTool.Draw(spriteBatch, SpriteEffects.None);
                    }
                }
                else
                {
                    currentTool.Draw(spriteBatch);
                }
            }
        }

        private bool facingCar()
        {
            return ((position == Data.EastPlayerPosition && facing == Direction.West) ||
                (position == Data.WestPlayerPosition && facing == Direction.East) ||
                (position == Data.NorthPlayerPosition && facing == Direction.South) ||
                (position == Data.SouthPlayerPosition && facing == Direction.North));
        }

        private void updateSound()
        {
            // Paused sounds stay paused, and dead, stunned, glued, hidden or None tools play no
            // loop.
            if (m_pauseSounds)
            {
                return;
            }
            if (currentTool.Type == ToolType.Death || currentTool.Type == ToolType.None ||
                currentTool.Type == ToolType.Stunned || currentTool.Type == ToolType.Glued || 
                currentTool.Type == ToolType.Hidden)
            {
                return;
            }

            ToolType type = currentTool.Type;
            // A level-1 Waxer uses the Polisher's cue slot and a level-2 Waxer its own slot.
            if (type == ToolType.Waxer)
            {
                if (currentTool.Level == 1)
                {
                    type = ToolType.Polisher;
                }
                else if (currentTool.Level == 2)
                {
                    type = ToolType.Waxer;
                }
            }

            // The Sprayer and Waxer slots sound whenever selected; the Scrubber and Polisher slots
            // sound only when the player faces the car while a lead car is queued.
            if ((facingCar() && Globals.carQueue.LeadCar != null) || 
                type == ToolType.Sprayer || type == ToolType.Waxer)
            {
                if (m_toolSounds[(int)type] != null)
                {
                    if (m_toolSounds[(int)type].IsPaused)
                    {
                        m_toolSounds[(int)type].Resume();
                    }
                    else if (!m_toolSounds[(int)type].IsPlaying)
                    {
                        // A cue that is neither paused nor playing is replaced with a fresh one
                        // before Play, since an XNA Cue cannot be restarted once it has played.
                        LoadSound(type);
                        m_toolSounds[(int)type].Play();
                    }
                }
            }
            else
            {
                if (m_toolSounds[(int)type] != null)
                {
                    if (m_toolSounds[(int)type].IsPlaying)
                    {
                        // Pausing rather than stopping lets the same cue resume when the player
                        // faces the car again.
                        m_toolSounds[(int)type].Pause();
                    }
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Death frame order 4 ends all updates, and order 3 plays the thud once, guarded by
            // m_hasDeathPlayed.
            if (currentTool.Type == ToolType.Death && currentTool.CurrentFrameOrder == 4)
            {
                m_isAlive = false;
            }
            if (m_isAlive)
            {
                currentTool.Update(gameTime);
                updateSound();
                
                // play sound when character is on ground
                if (currentTool.Type == ToolType.Death && currentTool.CurrentFrameOrder == 3 && !m_hasDeathPlayed)
                {
                    m_hasDeathPlayed = true;
                    SoundManager.PlayCue("FallingThud");
                }

                // The stun ends at frame order 5: both flags return, and tools[0] is restored so
                // SetTool can select the Sprayer at its owned level.
                if (currentTool.Type == ToolType.Stunned && currentTool.CurrentFrameOrder == 5)
                {
                    canMove = true;
                    canTurn = true;
                    currentTool = tools[0];
                    SetTool(ToolType.Sprayer);
                }

                if (currentTool.Type == ToolType.Glued)
                {
                    //glue lasts 10 seconds, after that player get freeded
                    if(gluedTimer < Config.Projectiles.GlueBomb.PlayerStunTime){
                        // Time accumulates only while below the limit; once it is reached the
                        // player is freed with the Sprayer, as after a stun.
                        gluedTimer += gameTime.ElapsedGameTime.TotalSeconds;
                        return;
                    }
                    canMove = true;
                    canTurn = true;
                    currentTool = tools[0];
                    SetTool(ToolType.Sprayer);
                }
            }
        }

        public void LoadSound(ToolType toolType)
        {
            // Only the four washing tools have cues; other types are ignored.
            switch (toolType)
            {
                case ToolType.Sprayer:
                    m_toolSounds[(int)ToolType.Sprayer] = SoundManager.GetCue("HoseRunning");
                    break;
                case ToolType.Scrubber:
                    m_toolSounds[(int)ToolType.Scrubber] = SoundManager.GetCue("Sponge");
                    break;
                case ToolType.Polisher:
                    m_toolSounds[(int)ToolType.Polisher] = SoundManager.GetCue("PolishingSound");
                    break;
                case ToolType.Waxer:
                    m_toolSounds[(int)ToolType.Waxer] = SoundManager.GetCue("SprayBottle");
                    break;
            }
        }

        public void StopSounds()
        {
            for (int i = 0; i < m_toolSounds.Length; i++)
            {
                if (m_toolSounds[i] != null)
                {
                    if (m_toolSounds[i].IsPlaying)
                    {
                        m_toolSounds[i].Pause();
                    }
                }
            }
        }

        public override void MoveBack()
        {
            // Restores the spot saved by MoveTo without checking canMove.
            position = m_lastPosition;
            currentTool.Position = m_lastPosition;
        }

        public override object Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the tools list, the toolLevels and
            // cue arrays and the tool objects with this player.
            return this.MemberwiseClone();
        }
    }
    
}
