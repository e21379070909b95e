/*
 * Runs a ninja that teleports in, plays one attack during which it throws a single glue bomb, then
 * disappears. The chain Appear, Attack, Disappear, Done is driven by animate: it advances frames
 * by elapsed time and calls nextAnimation when a sequence runs out. Update aims the bomb at the
 * player's center. GUIUpdate instead throws it straight right at double scale and restarts at
 * Appear once Done, clearing m_hasThrown so the next cycle throws again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Sound;
using CarWasher.Projectiles;

namespace CarWasher.Ninjas
{
    public class GlueBombNinja : Ninja
    {
        #region Members
        /// <summary>
        /// Bool for if the ninja has thrown a bomb
        /// </summary>
        protected bool m_hasThrown;
        #endregion

        #region Methods
        /// <summary>
        /// C'tor
        /// </summary>
        public GlueBombNinja()
            :base(NinjaType.GlueBomb)
        {
            // Begins at Appear facing the spawn direction, with its first frame applied before any
            // animate call.
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Appear);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = m_spawnPoint.Position;
            SoundManager.PlayCue("NinjaTeleport");
        }
        /// <summary>
        /// Updates this ninja
        /// </summary>
        /// <param name="gameTime">The game time</param>
        public override void Update(GameTime gameTime)
        {
            //if attack animation and at the right part of the animation
            if (m_action == NinjaAction.Attack && m_animSequence == 2 && !m_hasThrown)
            {
                //throw a glue bomb
                Projectile glue = new GlueBomb(m_sprite.Center, Globals.player.Sprite.Center);
                // The ninja's animation direction replaces the facing that GlueBomb worked out
                // from its own flight vector.
                glue.Direction = m_currentAnimType.direction; 
                Globals.projectileManager.AddProjectile(ref glue);
                // The check runs on every update while index 2 lasts, so this flag holds the throw
                // to one bomb.
                m_hasThrown = true;
            }
            animate(gameTime);
        }
        public override void GUIUpdate(GameTime gameTime)
        {
            if (Direction == Direction.West)
            {
                SetAnimation(Direction.East, NinjaAction.Appear);
            }
            //if attack animation and at the right part of the animation
            if (m_action == NinjaAction.Attack && m_animSequence == 2 && !m_hasThrown)
            {
                //throw a glue bomb
                Projectile glue = new GlueBomb(m_sprite.Center, new Vector2(500, m_sprite.Center.Y));
                // The target is x = 500 on the ninja's own row, so the bomb flies level; scale 2
                // enlarges it for the GUI view.
                glue.Direction = m_currentAnimType.direction;
                glue.Sprite.Scale = 2;
                Globals.projectileManager.AddProjectile(ref glue);
                m_hasThrown = true;
            }
            animate(gameTime);
            // After Done the ninja starts over at Appear facing East and may throw again.
            if (m_action == NinjaAction.Done)
            {
                SetAnimation(Direction.East, NinjaAction.Appear);
                m_hasThrown = false;
            }
        }
        public override void Kill()
        {
            // Kill does not end the ninja at once. It switches a living, unfinished ninja to
            // Disappear, which nextAnimation then carries to Done.
            if (m_isAlive && m_action != NinjaAction.Done)
                SetAnimation(Direction, NinjaAction.Disappear);
        }
        /// <summary>
        /// Gets the spawn chance of this ninja
        /// </summary>
        /// <param name="level">Game level of the player</param>
        public static SpawnChance GetSpawnChance(int level)
        {
            // Zero or negative levels count as level 1.
            if (level <= 0)
                level = 1;
            // A stunned player blocks this spawn at every level. Otherwise levels 1 to 6 give
            // none, 7 rare, 8 and 9 uncommon, and 10 and up common.
            if (Globals.player.IsStunned)
                return SpawnChance.None;
            switch (level)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        return SpawnChance.None;
                    }
                case 7:
                    {
                        return SpawnChance.Rare;
                    }
                case 8:
                case 9:
                    {
                        return SpawnChance.Uncommon;
                    }
                default:
                    {
                        return SpawnChance.Common;
                    }
            }
        }
        /// <summary>
        /// Gets the next animation for the ninja during the current action
        /// </summary>
        private void nextAnimation()
        {
            // Each finished animation leads to the next; Done has no case, so nothing more happens
            // here once it is reached.
            switch (m_action)
            {
                case NinjaAction.Appear:
                    {
                        SetAnimation(Direction, NinjaAction.Attack);
                        break;
                    }
                case NinjaAction.Attack:
                    {
                        // The teleport sound marks the exit, as it marked the arrival in the
                        // constructor.
                        SoundManager.PlayCue("NinjaTeleport");
                        SetAnimation(Direction, NinjaAction.Disappear);
                        break;
                    }
                case NinjaAction.Disappear:
                    {
                        SetAnimation(Direction, NinjaAction.Done);
                        break;
                    }
            }
        }
        /// <summary>
        /// Animates the ninja
        /// </summary>
        /// <param name="gameTime">The game time</param>
        private void animate(GameTime gameTime)
        {
            // Elapsed milliseconds build up until the current entry's FrameTimeMS; stepping past
            // the last entry calls nextAnimation.
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
            //animate
            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
                return;
            //next frame
            ++m_animSequence;
            //repeted 
            if (m_animSequence >= m_currentAnim.Count)
            {
                nextAnimation();
            }
            //set the frame
            if (m_action == NinjaAction.Done)
                return;
            // Not reached when Done, so the sprite keeps its last frame.
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }
        #endregion
    }
}
