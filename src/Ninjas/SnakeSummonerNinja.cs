using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CarWasher.Projectiles;

namespace CarWasher.Ninjas
{
    /// <summary>
    /// Summoned snake that sits east-facing and spits at the car in the washing station a random
    /// number of times, two seconds apart, then leaves. Each spit is either acid, which destroys
    /// the car it hits, or poison, which makes it filthy; the sprayer stops both.
    /// </summary>
    public class SnakeSummonerNinja : SummonedNinja
    {
        bool hasShot;
        double prepareTimer;

        int numShots;
        int numShotsToMake;

        public SnakeSummonerNinja() : base(NinjaType.SnakeSummoner)
        {
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Appear);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = m_spawnPoint.Position;

            // Random.Next excludes the upper bound, so the snake spits 1 to 3 times before leaving.
            numShotsToMake = RandomNumbers.Rand.Next(1, 4);
        }

        public override void Update(GameTime gameTime)
        {
            if (Action == NinjaAction.Prepare)
            {
                prepareTimer += gameTime.ElapsedGameTime.TotalSeconds;

                // After 2 seconds of preparing, the snake spits again; hasShot is cleared so the
                // next attack sequence fires exactly one spit.
                if (prepareTimer >= Config.Ninjas.SnakeSummoner_TimeBetweenShots)
                {
                    SetAnimation(Direction.East, NinjaAction.Attack);
                    prepareTimer = 0.0;
                    hasShot = false;
                }

                // This runs after the timer check, so a Disappear set here overrides an Attack set
                // in the same frame.
                if (numShots >= numShotsToMake)
                {
                    SetAnimation(Direction.East, NinjaAction.Disappear);
                }
            }

            else if (Action == NinjaAction.Attack)
            {
                // The spit leaves on the third frame of the attack animation.
                if (m_animSequence == 2 && !hasShot)
                {
                    Spit(Waypoints.WashingStation);
                    ++numShots;
                    hasShot = true;
                }
            }

            Animate(gameTime);
        }

        /// <summary>
        /// Menu version of Update that repeats the same state machine with a fixed number of spits
        /// aimed across the screen, scaled with the snake.
        /// </summary>
        public override void GUIUpdate(GameTime gameTime)
        {
            numShotsToMake = 3;

            if (Action == NinjaAction.Prepare)
            {
                prepareTimer += gameTime.ElapsedGameTime.TotalSeconds;

                if (prepareTimer >= Config.Ninjas.SnakeSummoner_TimeBetweenShots)
                {
                    SetAnimation(Direction.East, NinjaAction.Attack);
                    prepareTimer = 0.0;
                    hasShot = false;
                }

                if (numShots >= numShotsToMake)
                {
                    SetAnimation(Direction.East, NinjaAction.Disappear);
                }
            }
            else if (Action == NinjaAction.Attack)
            {
                if (m_animSequence == 2 && !hasShot)
                {
                    Spit(new Vector2(m_sprite.Center.X + 250, m_sprite.Center.Y));
                    ++numShots;
                    hasShot = true;
                }
            }

            Animate(gameTime);
        }

        /// <summary>
        /// Spits acid or poison, at even odds, from the snake's center toward the target. The spit
        /// takes the snake's scale, which only differs from 1 on the guide screen.
        /// </summary>
        void Spit(Vector2 target)
        {
            Projectile spit;

            if (RandomNumbers.Rand.Next(2) == 0)
                spit = new SnakeAcid(m_sprite.Center, target);
            else
                spit = new SnakePoison(m_sprite.Center, target);

            spit.Sprite.Scale = Sprite.Scale;
            Globals.projectileManager.AddProjectile(ref spit);
        }

        /// <summary>
        /// Moves to the next frame once the current frame's time is used up. Prepare loops in
        /// place, and other actions move on to the next action.
        /// </summary>
        void Animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
            {
                return;
            }

            ++m_animSequence;

            if (m_animSequence >= m_currentAnim.Count)
            {
                if (Action == NinjaAction.Prepare)
                {
                    m_animSequence = 0;
                }
                else
                {
                    NextAnimation();
                }
            }

            // Done may have no frames to show, so nothing is indexed after reaching it.
            if (Action == NinjaAction.Done)
            {
                return;
            }

            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS         = 0;
        }

        void NextAnimation()
        {
            switch (Action)
            {
                case NinjaAction.Appear:
                    SetAnimation(Direction.East, NinjaAction.Prepare);
                    break;
                case NinjaAction.Attack:
                    SetAnimation(Direction.East, NinjaAction.Prepare);
                    break;
                case NinjaAction.Disappear:
                    SetAnimation(Direction.East, NinjaAction.Done);
                    break;
            }
        }
    }
}
