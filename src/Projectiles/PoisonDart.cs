/*
 * Models a blow dart that, after a delay, appears on the player and either poisons them or sticks
 * in a blocking scrubber. The constructor aims from the given position toward the player, picks an
 * East or West facing from that aim and keeps the sprite invisible. Update waits the configured
 * HitDelay, then resolves the hit on its first active pass. A stun spawns a PlayerPoisonedParticle
 * and the dart follows the player until that particle is Done; a block shows the dart on the
 * scrubber for about a second before the dart ends itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using CarWasher.Sound;

namespace CarWasher.Projectiles
{
    public class PoisonDart : Projectile
    {
        Direction m_direction;
        /// <summary>
        /// firstUpdate marks the pass that resolves the hit; stunnedPlayer keeps its result for
        /// later passes.
        /// </summary>
        bool firstUpdate, stunnedPlayer;
        /// <summary>
        /// Both count seconds: hitDelayTimer up to HitDelay, blockShowTimer up to one second of
        /// block display.
        /// </summary>
        double hitDelayTimer, blockShowTimer;
        
        Projectile poisonParticle;

        #region Properties
        public override Direction Direction
        {
            get { return m_direction; }
            set { m_direction = value; }
        }
        #endregion
        public PoisonDart(Vector2 position)
            : base(ProjectileType.PoisonBlowDart)
        {
            
            Vector2 targetPosition = Globals.player.Position;

            m_moveDirection = Vector2.Normalize(targetPosition - position);

            // Only the sign of X matters: zero or positive faces East.
            Direction = (m_moveDirection.X < 0) ? Direction.West : Direction.East;
            SetAnimation(Direction, ProjectileAction.Move);          
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = position;
            firstUpdate = true;
            // Hidden until the hit delay has elapsed.
            m_sprite.Alpha = 0;
            
        }

        public override void Update(GameTime gameTime)
        {
            // Nothing moves during the delay; this class never travels along m_moveDirection and
            // instead jumps onto the player afterwards.
            if (hitDelayTimer < Config.Projectiles.PoisonDart.HitDelay)
            {
                hitDelayTimer += gameTime.ElapsedGameTime.TotalSeconds;
                return; 
            }

            if (firstUpdate)
            {
               
                m_sprite.Center = Globals.player.Sprite.Center;
                m_sprite.Alpha = 1f;

                // A block needs the scrubber and the player facing against the dart: a dart flying
                // East is blocked by a player facing West and vice versa; every other case stuns.
                if (Globals.player.CurrentTool.Type == ToolType.Scrubber)
                {
                    if (Direction == Direction.East)
                    {
                        if (Globals.player.Facing == Direction.West)
                        {
                            stunnedPlayer = false;
                        }
                        else
                        {
                            stunnedPlayer = true;

                        }
                    }
                    else if (Direction == Direction.West)
                    {
                        if (Globals.player.Facing == Direction.East)
                        {
                            stunnedPlayer = false;
                        }
                        else
                        {
                            stunnedPlayer = true;

                        }
                    }
                }
                else
                {
                    stunnedPlayer = true;
                }

                SoundManager.PlayCue("BlowDartThwack");
               
                firstUpdate = false;
                if (stunnedPlayer)
                {
                    poisonParticle = new PlayerPoisonedParticle(15);
                    // Passed by ref to the manager; the field keeps the particle so later passes
                    // can watch its Action.
                    Globals.projectileManager.AddProjectile(ref poisonParticle);
                }
            }
            else
            {
                // Stays on the player while the poison effect runs.
                if (stunnedPlayer && poisonParticle.Action != ProjectileAction.Done)
                {
                    m_sprite.Center = Globals.player.Sprite.Center;
                    return;
                }
                else if (!stunnedPlayer && Globals.player.CurrentTool.Type == ToolType.Scrubber)
                {
                    // The block is rechecked each pass, so turning around or switching tools ends
                    // the display early.
                    if (Direction == Direction.East && Globals.player.Facing == Direction.West ||
                        Direction == Direction.West & Globals.player.Facing == Direction.East)
                    {
                        if (blockShowTimer < 1)
                        {
                            
                            blockShowTimer += gameTime.ElapsedGameTime.TotalSeconds;

                            
                            // Shifts the dart onto the scrubber side: 15 units right for a
                            // West-facing dart, 11 left for an East-facing one, and 1 up.
                            m_sprite.Center = Globals.player.Sprite.Center + new Vector2(Direction == Direction.West ? 15 : -11, -1);
                            return;
                        }
                    }
                }

                // Reached once the poison effect finishes, the block display ends, or the block
                // condition no longer holds.
                Action = ProjectileAction.Done; // Gotcha!

            }
        }
    }
}
