/*
 * Runs a frog's tongue that waits in a looping Prepare animation until Attack is called. Attack
 * either strikes in a random direction or, while the player is held, plays the Move animation that
 * eats and spits the player out. During a strike the tongue holds frame 1 for half a second, then
 * catches the player when the player's position equals the position for the strike direction,
 * adding a caught particle. On Move frame 1 a held player is spat out with a second particle, and
 * when Attack or Move runs out of frames the tongue returns to Prepare.
 */
using System;
using Microsoft.Xna.Framework;

namespace CarWasher.Ninjas
{
    /// <summary>
    /// Represents the ninja's tounge.
    /// </summary>
    public class FrogTounge : Ninja
    {
        /// <summary>
        /// Seconds spent on frame 1 of an attack; reset by each Attack call.
        /// </summary>
        double attackTimer = 0;
        /// <summary>
        /// True from a catch until the spit on Move frame 1; it makes the next Attack call play
        /// Move instead of a strike.
        /// </summary>
        bool caughtPlayer;

        /// <summary>
        /// Hides the base IsHidden member, so the result depends on whether the reference is typed
        /// as FrogTounge or as the base class.
        /// </summary>
        public new bool IsHidden { get { return Action == NinjaAction.Prepare; } }
        public bool CaughtPlayer { get { return caughtPlayer; } }


        public FrogTounge(Vector2 position) : base(NinjaType.FrogTounge)
        {
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Prepare);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Position = position;
        }

        /// <summary>
        /// Updates the tounge.
        /// </summary>
        /// <param name="gameTime">Provides snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // The tounge is attacking
            if (Action == NinjaAction.Attack)
            {             
                // Wait for frog to open mouth
                if (m_animSequence == 1)
                {
                    // Until 0.5 s pass, m_frameTimeMS is zeroed so frame 1 stays up; afterwards
                    // the catch test runs each Update while frame 1 remains.
                    attackTimer += gameTime.ElapsedGameTime.TotalSeconds;

                    if (attackTimer >= 0.5)
                    {
                        // The caughtPlayer check keeps a single strike from adding more than one
                        // caught particle.
                        if (!caughtPlayer && HasCaughtPlayer()) // player caught
                        {                           
                            Projectiles.Projectile particle = new Projectiles.PlayerCaughtParticle(Globals.player.Sprite.Center, new Vector2(Sprite.Position.X, Sprite.Center.Y));
                            Globals.projectileManager.AddProjectile(ref particle);
                            
                            caughtPlayer = true;
                        }
                    }
                    else
                        m_frameTimeMS = 0;
                }
            }
            else if (Action == NinjaAction.Move) // Finished reeling player back in and eating him
            {
                // Clearing the flag right after the spit makes it happen once per Move even if
                // frame 1 lasts several updates.
                if (m_animSequence == 1 && caughtPlayer) // player spit out
                {                    
                    Projectiles.Projectile particle = new Projectiles.PlayerSpitParticle(new Vector2(Sprite.Position.X, Sprite.Center.Y), Globals.player.Sprite.Center);
                    Globals.projectileManager.AddProjectile(ref particle);

                    caughtPlayer = false; 
                }
            }
            
            Animate(gameTime);
        }

        public void GUIUpdate(GameTime gameTime)
        {
            if (Action == NinjaAction.Attack)
            {
                // Wait for frog to open mouth
                if (m_animSequence == 1)
                {
                    attackTimer += gameTime.ElapsedGameTime.TotalSeconds;
                    // The same half-second hold as Update, without the catch test or particles.
                    if (attackTimer < 0.5)
                        m_frameTimeMS = 0;
                }
            }

            Animate(gameTime);
        }

        /// <summary>
        /// Makes ninja attack player.
        /// </summary>
        public void Attack()
        {
            attackTimer = 0;

            if (caughtPlayer) // finish eating player
                SetAnimation(Direction.East, NinjaAction.Move);
            else
            {
                // Next(4) returns 0 to 3, so one of the four directions is always chosen and the
                // default case does nothing.
                switch (RandomNumbers.Rand.Next(4))
                {
                    default:
                        break;
                    case 0:
                        SetAnimation(Direction.West, NinjaAction.Attack);
                        break;
                    case 1:
                        SetAnimation(Direction.South, NinjaAction.Attack);
                        break;
                    case 2:
                        SetAnimation(Direction.East, NinjaAction.Attack);
                        break;
                    case 3:
                        SetAnimation(Direction.North, NinjaAction.Attack);
                        break;
                }
            }
        }

        /// <summary>
        /// Check if frog caught player.
        /// </summary>
        /// <returns></returns>
        private bool HasCaughtPlayer()
        {
            // Compare if the Players location intersects with the Ninja's.
            switch (Direction)
            {
                case Direction.East:
                    // A catch needs an exact match with the stored position for the strike
                    // direction, not an overlap.
                    if (Globals.player.Position == Data.EastPlayerPosition)
                        return true;
                    break;
                case Direction.West:
                    if (Globals.player.Position == Data.WestPlayerPosition)
                        return true;
                    break;
                case Direction.North:
                    if (Globals.player.Position == Data.NorthPlayerPosition)
                        return true;
                    break;
                case Direction.South:
                    if (Globals.player.Position == Data.SouthPlayerPosition)
                        return true;
                    break;
            }

            return false;
        }

        private void Animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
                return;

            m_animSequence++;

            if (m_animSequence >= m_currentAnim.Count)
            {
                // Prepare loops as the idle state; Attack and Move return to Prepare when their
                // frames run out.
                if(Action != NinjaAction.Prepare)
                    NextAnimation();
                else
                    m_animSequence = 0;
            }

            // NextAnimation here never selects Done, so this return only takes effect if Done is
            // set from elsewhere.
            if (Action == NinjaAction.Done)
                return;

            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }

        private void NextAnimation()
        {
            switch (Action)
            {
                default:
                    break;
                case NinjaAction.Attack:
                    SetAnimation(Direction.East, NinjaAction.Prepare);
                    break;
                case NinjaAction.Move:
                    SetAnimation(Direction.East, NinjaAction.Prepare);
                    break;
            }
        }
    }
}
