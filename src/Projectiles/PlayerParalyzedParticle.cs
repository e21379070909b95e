/*
 * Runs a projectile that follows the player's center and holds them still for a given number of
 * seconds, ending early if the player is hidden. While active it blocks turning and moving. It
 * also switches the player back to the tool held at creation if they change to another ordinary
 * tool. When time runs out it restores turning, and moving unless glued, and marks itself Done.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher.Projectiles
{
    public class PlayerParalyzedParticle : Projectile
    {
        double stunTimer;
        double stunTime;
        ToolType playerTool;

        public PlayerParalyzedParticle(double stunDuration)
            :base(ProjectileType.PlayerParalyzed)
        {
            Direction = m_moveDirection.X < 0 ? Direction.West : Direction.East;
            SetAnimation(Direction.East, ProjectileAction.Move);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = Globals.player.Sprite.Center;

            playerTool = Globals.player.CurrentTool.Type;
            stunTimer = 0;
            stunTime = stunDuration;
        }

        public override void Update(GameTime gameTime)
        {
            m_sprite.Center = Globals.player.Sprite.Center;
            // The hold runs while the timer is at most stunTime; a 2 second stun ends on the first
            // update after the total passes 2.
            if (stunTimer <= stunTime && !Globals.player.IsHidden)
            {
                stunTimer += gameTime.ElapsedGameTime.TotalSeconds;
                // Changes to Death, Glued or Stunned are left alone; any other tool change is
                // undone.
                if (Globals.player.CurrentTool.Type != playerTool && Globals.player.CurrentTool.Type != ToolType.Death && Globals.player.CurrentTool.Type != ToolType.Glued && Globals.player.CurrentTool.Type != ToolType.Stunned)
                {
                    // If the remembered tool was Glued or Stunned, the first such change makes
                    // Sprayer the remembered tool instead of forcing anything back.
                    if(playerTool != ToolType.Glued && playerTool != ToolType.Stunned)
                        Globals.player.SetTool(playerTool);
                    else
                        playerTool = ToolType.Sprayer;
                }
                // Both flags are set again on every update, overriding anything that re-enabled
                // them meanwhile.
                Globals.player.CanTurn = false;
                Globals.player.CanMove = false;

                
            }
            else
            {
                Action = ProjectileAction.Done;
                Globals.player.CanTurn = true;
                // A glued player keeps CanMove false.
                if (Globals.player.CurrentTool.Type != ToolType.Glued)
                    Globals.player.CanMove = true;
            }

            animate(gameTime);
        }
    }
}
