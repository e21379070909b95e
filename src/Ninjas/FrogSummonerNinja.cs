/*
 * A summoned frog ninja that shoots its tongue east to catch the player, holds a caught player for
 * a time, then spits them out and leaves. After Appear it alternates Prepare and Attack, counting
 * each uncaught shot. It moves to Disappear once the attempt limit is reached or the player has
 * been caught. The flags caughtPlayer, hasPlayer and hasShot carry each shot's result between
 * ticks, while FrogTounge reports whether the tongue is out and whether it caught the player.
 * GUIUpdate repeats these steps for a scaled display with a fixed three attempts.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CarWasher.Sound;

namespace CarWasher.Ninjas
{
    public class FrogSummonerNinja : SummonedNinja
    {
        bool caughtPlayer;
        bool hasPlayer;
        bool hasShot;
        double prepareTimer;
        double holdPlayerTimer;

        int numAttempts;
        int numAttemptsToMake;
        
        FrogTounge tounge;

        public FrogSummonerNinja() : base(NinjaType.FrogSummoner)
        {
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Appear);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = m_spawnPoint.Position;
            SoundManager.PlayCue("Giant Frog - Croak");

            // Random.Next excludes its upper bound, so the limit is 2 to 5 uncaught shots.
            numAttemptsToMake = RandomNumbers.Rand.Next(2, 6);

            // The tongue is placed 84 pixels east of the sprite position.
            tounge = new FrogTounge(m_sprite.Position + new Vector2(84, 0));
        }

        public override void Update(GameTime gameTime)
        {
            if (Action == NinjaAction.Prepare)
            {
                prepareTimer += gameTime.ElapsedGameTime.TotalSeconds;

                if (prepareTimer >= Config.Ninjas.FrogSummoner_TimBetweenShots)
                {
                    SetAnimation(Direction.East, NinjaAction.Attack);
                    prepareTimer = 0.0;
                    hasShot = false;
                }

                // This check runs after the shot timer, so on a tick where both hold, Disappear
                // replaces the Attack just set.
                if (numAttempts >= numAttemptsToMake || caughtPlayer)
                {
                    SetAnimation(Direction.East, NinjaAction.Disappear);
                }
            }

            else if (Action == NinjaAction.Attack)
            {
                #region Attack animation
                // Sequence 2 is the shooting frame. The first tick fires the tongue. While the
                // tongue is out, m_frameTimeMS is held at zero so the animation waits, and once
                // the tongue is hidden again a catch is recorded.
                if (m_animSequence == 2)
                {
                    // shoot tounge
                    if (!hasShot)
                    {
                        // With the player already caught, this shot spits them out and is not
                        // counted. Otherwise it is a new attempt.
                        if (caughtPlayer)
                        {
                            tounge.Attack();
                            SoundManager.PlayCue("Giant Frog - Spit and Splat");
                            hasPlayer = false;
                        }
                        else
                        {
                            tounge.Attack();
                            SoundManager.PlayCue("Giant Frog - Shoot and Snag");
                            ++numAttempts;
                        }

                        hasShot = true;
                    }

                    // stop animation while shooting tounge
                    else if (!tounge.IsHidden)
                    {
                        m_frameTimeMS = 0;
                    }

                    // check to see if tounge has returned and has player
                    else if (tounge.CaughtPlayer)
                    {
                        caughtPlayer = true;
                        hasPlayer = true;
                    }
                }
                #endregion
            }

            else if (Action == NinjaAction.Move)
            {
                // In Move the player is held. After the configured hold time the frog returns to
                // Attack with hasShot cleared, and because caughtPlayer is set, that shot is the
                // spit.
                holdPlayerTimer += gameTime.ElapsedGameTime.TotalSeconds;

                if (holdPlayerTimer >= Config.Ninjas.FrogSummoner_TimeToHoldPlayer)
                {
                    hasShot = false;

                    SetAnimation(Direction.East, NinjaAction.Attack);
                }
            }

            tounge.Update(gameTime);
            Animate(gameTime);
        }
        public override void GUIUpdate(GameTime gameTime)
        {
            // The display always uses three attempts in place of the random count from the
            // constructor.
            numAttemptsToMake = 3;

            tounge.Sprite.Scale = Sprite.Scale;

            // The tongue follows the ninja's scale, and so does its 84-pixel offset; at scale 2 it
            // sits 168 pixels east.
            tounge.Sprite.Position = m_sprite.Position + new Vector2(84, 0) * Sprite.Scale;

            if (Action == NinjaAction.Prepare)
            {
                prepareTimer += gameTime.ElapsedGameTime.TotalSeconds;

                if (prepareTimer >= Config.Ninjas.FrogSummoner_TimBetweenShots)
                {
                    SetAnimation(Direction.East, NinjaAction.Attack);
                    prepareTimer = 0.0;
                    hasShot = false;
                }

                if (numAttempts >= numAttemptsToMake || caughtPlayer)
                {
                    SetAnimation(Direction.East, NinjaAction.Disappear);
                }
            }
            else if (Action == NinjaAction.Attack)
            {
                #region Attack animation
                if (m_animSequence == 2)
                {
                    // shoot tounge
                    if (!hasShot)
                    {
                        if (caughtPlayer)
                        {
                            tounge.Attack();
                            SoundManager.PlayCue("Giant Frog - Spit and Splat");
                            hasPlayer = false;
                        }
                        else
                        {
                            tounge.Attack();
                            SoundManager.PlayCue("Giant Frog - Shoot and Snag");
                            ++numAttempts;
                        }

                        hasShot = true;
                    }

                    // stop animation while shooting tounge
                    else if (!tounge.IsHidden)
                    {
                        m_frameTimeMS = 0;
                    }

                    // check to see if tounge has returned and has player
                    else if (tounge.CaughtPlayer)
                    {
                        caughtPlayer = true;
                        hasPlayer = true;
                    }
                }
                #endregion
            }

            else if (Action == NinjaAction.Move)
            {
                holdPlayerTimer += gameTime.ElapsedGameTime.TotalSeconds;

                if (holdPlayerTimer >= Config.Ninjas.FrogSummoner_TimeToHoldPlayer)
                {
                    hasShot = false;

                    SetAnimation(Direction.East, NinjaAction.Attack);
                }
            }

            tounge.GUIUpdate(gameTime);
            Animate(gameTime);
        }
        /// <summary>
        /// The tongue is drawn after the frog, so it appears on top.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
 	        base.Draw(spriteBatch);
            tounge.Draw(spriteBatch);
        }
        /// <summary>
        /// Advances frames as elapsed time reaches each frame's FrameTimeMS. When Prepare or Move
        /// run out of frames, they loop back to frame 0 without changing action, so they last until
        /// Update switches them.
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
                if (Action == NinjaAction.Prepare || Action == NinjaAction.Move)
                {
                    m_animSequence = 0;
                }
                else
                {
                    NextAnimation();
                }
            }

            if (Action == NinjaAction.Done)
            {
                return;
            }

            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS         = 0;
        }

        /// <summary>
        /// Attack leads to Move when the tongue reports a caught player and to Prepare otherwise.
        /// Appear leads to Prepare and Disappear to Done, while Prepare and Move map to themselves.
        /// </summary>
        void NextAnimation()
        {
            switch (Action)
            {
                case NinjaAction.Appear:
                    SetAnimation(Direction.East, NinjaAction.Prepare);
                    break;
                case NinjaAction.Prepare:
                    SetAnimation(Direction, NinjaAction.Prepare);
                    break;
                case NinjaAction.Attack:

                    if (tounge.CaughtPlayer)
                        SetAnimation(Direction.East, NinjaAction.Move);
                    else
                        SetAnimation(Direction.East, NinjaAction.Prepare);
                    break;
                case NinjaAction.Move:
                    SetAnimation(Direction.East, NinjaAction.Move);
                    break;
                case NinjaAction.Disappear:
                    SetAnimation(Direction.East, NinjaAction.Done);
                    break;
            }
        }

        /// <summary>
        /// The level argument is ignored, and the current game's day decides. Days before 8 give
        /// None, days 8 to 14 give Rare, day 15 onward gives Uncommon, and no current game gives
        /// None. For example, day 10 returns Rare.
        /// </summary>
        public static SpawnChance GetSpawnChance(int level)
        {
            if (Globals.currentGame != null)
            {
                if (Globals.currentGame.Day < 8)
                {
                    return SpawnChance.None;
                }
                else if (Globals.currentGame.Day < 15)
                {
                    return SpawnChance.Rare;
                }
                else
                {
                    return SpawnChance.Uncommon;
                }
            }
            else
            {
                return SpawnChance.None;
            }
        }
    }
}
