using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Sound;

namespace CarWasher.Ninjas
{
    public class BrawlerNinja : Ninja
    {
        private Vector2 targetPosition;
        private Vector2 moveDirection;
        private float moveSpeed;
        private bool hasPunched;
        private bool onPlayerPath;
        private bool moveClockwise;

        private double guiRunTimer;

        /// <summary>
        /// Returns and instance of a BrawlerNinja
        /// </summary>
        public BrawlerNinja()
            : base(NinjaType.Brawler)
        {
            
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Appear);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
           
            m_sprite.Center = m_spawnPoint.Position;
            moveSpeed = Config.Ninjas.Brawler_MovementSpeed;
            // The first target depends on the player's station: the east station when the player
            // is east or north, otherwise the south station.
            if (Globals.player.Position == Data.EastPlayerPosition ||
                Globals.player.Position == Data.NorthPlayerPosition)
            {
                targetPosition = Data.EastPlayerPosition;
            }
            else
            {
                targetPosition = Data.SouthPlayerPosition;
            }
            
            moveDirection = targetPosition - m_sprite.Center;
            moveDirection.Normalize();
            // Picks the circling direction at random with even odds.
            if (RandomNumbers.Rand.Next(2) == 1)
            {
                moveClockwise = true;
            }
            else
            {
                moveClockwise = false;
            }
            SoundManager.PlayCue("NinjaTeleport");
        }

        /// <summary>
        /// Updates the brawlerninja
        /// </summary>
        /// <param name="gameTime">The current gametime</param>
        public override void Update(GameTime gameTime)
        {
            

            if (Action == NinjaAction.Move)
            {
                // On reaching a station within 5 units, the brawler heads for the next one around
                // the square.
                if (Vector2.Distance(targetPosition, Sprite.Position) < 5)
                {
                    onPlayerPath = true;
                    targetPosition = SetTargetPoint();
                }
                moveDirection = targetPosition - m_sprite.Position;
                moveDirection.Normalize();
                // Speed is 150 units per second, scaled by the frame time.
                m_sprite.Position += moveDirection * moveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

                
                //if the player is close to the ninja, start the attack
                if (Vector2.Distance(Globals.player.Sprite.Position, Sprite.Position) < 30)
                {
                    NextAnimation();
                }
                
            }else if (Action == NinjaAction.Attack)
            {
                // The punch lands on attack frame 2 and is resolved once per brawler.
                if (m_animSequence == 2 && Vector2.Distance(Globals.player.Sprite.Center, Sprite.Center) < 30 && !hasPunched)
                {
                    //if the player faces the ninja with the scrubber, the punch is blocked
                    if (Globals.player.CurrentTool.Type == ToolType.Scrubber && 
                        ((moveDirection.X > 0 && Globals.player.Facing == Direction.West) ||
                        (moveDirection.X < 0 && Globals.player.Facing == Direction.East)))
                    {
                        SoundManager.PlayCue("HurtGrunt004");
                    }
                    else
                    {
                        //otherwise the player gets stunned
                        Globals.player.Stun();
                    }

                    
                    hasPunched = true;
                }
            }
            Animate(gameTime);
            
        }

        /// <summary>
        /// Updates the brawler ninja in the main game screen
        /// </summary>
        /// <param name="gameTime">The current gametime</param>
        public override void GUIUpdate(GameTime gameTime)
        {
            if (Action == NinjaAction.Move)
            {
                guiRunTimer += gameTime.ElapsedGameTime.TotalSeconds;
                // In the menu screen the brawler runs for 3 seconds, attacks, then reappears after
                // Done, looping indefinitely.
                if (guiRunTimer > Config.NinjaIndex.Brawler_RunTime)
                {
                    NextAnimation();
                }
            }
            
            Animate(gameTime);
            if (Action == NinjaAction.Done)
            {
                SoundManager.PlayCue("NinjaTeleport"); 
                SetAnimation(Direction.West, NinjaAction.Appear); 
                hasPunched = false;
                guiRunTimer = 0;
            }


        }

        /// <summary>
        /// Implements brawler ninja's draw, so you the player can see it better by drawing it
        /// after and before the player appropriately
        /// </summary>
        /// <param name="spriteBatch">The spritebatch to draw the ninja brawler on</param>
        public override void EarlyDraw(SpriteBatch spriteBatch)
        {
            // When the brawler is heading to the north station it is drawn here, before the
            // player, so it appears behind; Draw skips that case.
            if (targetPosition == Data.NorthPlayerPosition)
            {
                if (moveDirection.X < 0)
                {
                    base.Draw(spriteBatch);
                }
                else
                {
                    m_sprite.Draw(spriteBatch, SpriteEffects.FlipHorizontally);
                }
            }
        }

        /// <summary>
        /// Draws the brawler ninja
        /// </summary>
        /// <param name="spriteBatch">The spritebach to draw the ninja brawler on</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (targetPosition != Data.NorthPlayerPosition)
            {
                if (moveDirection.X < 0)
                {
                    base.Draw(spriteBatch);
                }
                else
                {
                    m_sprite.Draw(spriteBatch, SpriteEffects.FlipHorizontally);
                }
            }
        }

        /// <summary>
        /// Makes the brawler ninja's animation disappear
        /// </summary>
        public override void Kill()
        {
            // Switches to the disappear animation; Animate then advances it to Done.
            if (m_isAlive && Action != NinjaAction.Done)
            {
                SetAnimation(Direction, NinjaAction.Disappear);
            }

        }

        /// <summary>
        /// Returns the next position the brawler ninja is going to move to
        /// </summary>
        /// <returns>A position to move towards</returns>
        public Vector2 SetTargetPoint()
        {
            // Clockwise order is South, West, North, East. Counter-clockwise is the reverse. Any
            // other target, such as East in clockwise mode, wraps to South.
            if (moveClockwise)
            {
                if (targetPosition == Data.SouthPlayerPosition)
                {
                    return Data.WestPlayerPosition;
                }
                else if (targetPosition == Data.WestPlayerPosition)
                {
                    return Data.NorthPlayerPosition;
                }
                else if (targetPosition == Data.NorthPlayerPosition)
                {
                    return Data.EastPlayerPosition;
                }
                else
                {
                    return Data.SouthPlayerPosition;
                }
            }
            else
            {
                if (targetPosition == Data.SouthPlayerPosition)
                {
                    return Data.EastPlayerPosition;
                }
                else if (targetPosition == Data.EastPlayerPosition)
                {
                    return Data.NorthPlayerPosition;
                }
                else if (targetPosition == Data.NorthPlayerPosition)
                {
                    return Data.WestPlayerPosition;
                }
                else
                {
                    return Data.SouthPlayerPosition;
                }
            }
        }

        /// <summary>
        /// Moves the brawler ninjas to the next animation state
        /// (appear to move, move to attack, attack to disappear, etc.)
        /// </summary>
        private void NextAnimation()
        {
            switch(Action)
            {
                case NinjaAction.Appear:
                    SetAnimation (Direction, NinjaAction.Move);
                    break;
                case NinjaAction.Move:
                    SetAnimation(Direction, NinjaAction.Attack);
                    break;
                case NinjaAction.Attack:
                    SetAnimation(Direction, NinjaAction.Disappear);
                    break;
                case NinjaAction.Death:
                    SetAnimation(Direction, NinjaAction.Disappear);
                    break;
                case NinjaAction.Disappear:
                    SetAnimation(Direction, NinjaAction.Done);
                    break;             
            }
 
        }

        /// <summary>
        /// Animates the brawler ninja
        /// </summary>
        /// <param name="gameTime">The current gametime</param>
        private void Animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (m_currentAnim != null && m_frameTimeMS >= m_currentAnim[m_animSequence].FrameTimeMS)
            {
                m_animSequence++;
                if (m_animSequence >= m_currentAnim.Count)
                {
                    // The move animation loops; every other animation advances to the next action
                    // when it ends.
                    if (Action == NinjaAction.Move)
                    {
                        m_animSequence = 0;
                    }
                    else
                    {
                        NextAnimation();
                    }
                }


                //as not to try to access a animation that does not exist
                if (Action != NinjaAction.Done)
                {
                    m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
                    m_frameTimeMS = 0;
                }
            }
        }

        /// <summary>
        /// Gets the spawnchance of the brawlerninja
        /// </summary>
        public static SpawnChance GetSpawnChance(int level)
        {
            //if player is stunned, no brawlers spawn
            if (Globals.player.IsStunned)
            {
                return SpawnChance.None;
            }

            // Brawlers never appear before level 6. They are rare at 6, uncommon at 7 and common
            // from 8 on.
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
                    return SpawnChance.None;
                case 6:
                    return SpawnChance.Rare;
                case 7:
                    return SpawnChance.Uncommon;
                default:
                    return SpawnChance.Common;
            }
        }
       
    }
}
