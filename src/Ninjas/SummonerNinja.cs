/*
 * Drives a ninja that teleports in, hands the stage to a summoned ninja, then teleports out. The
 * constructor starts the Appear animation at the spawn point and sets the manager's
 * BlockRandomNinjaSpawn flag, which Animate clears once the action reaches Done. When Appear
 * reaches its last frame, Animate holds it there while the summoner creates its summon, hides
 * itself and forwards updates and drawing to the summon until the summon's action is Done; it then
 * moves to Disappear and finally Done. GUIUpdate runs the same cycle, places the summon relative
 * to the summoner and restarts from Appear after Done.
 */
using System;
using System.Linq;
using CarWasher.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Sound;

namespace CarWasher.Ninjas
{
    /// <summary>
    /// Summoner ninja. A spawn point must be made with the direction and then 
    /// a NinjaType to summon matching the constructor.
    /// </summary>
    public class SummonerNinja : Ninja
    {
       

        NinjaType summonType;
        SummonedNinja summon;
     
        /// <summary>
        /// hasSummoned marks that this cycle's summon exists; hiding makes Draw show the summon
        /// instead of the summoner.
        /// </summary>
        bool hasSummoned, hiding;

        public NinjaType SummonType
        {
            get { return summonType; }
        }

        public SummonerNinja(NinjaType summonType)
            : base(NinjaType.Summoner)
        {
            this.summonType = summonType;
           
            // Requires Appear frames for the spawn point's facing, since the next line indexes
            // m_currentAnim directly.
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Appear);
           
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_sprite.Center = m_spawnPoint.Position;

            // Stays set until Animate sees Done, so random spawns stay off for the summoner's
            // whole appearance.
            Globals.ninjaManager.BlockRandomNinjaSpawn = true;

            SoundManager.PlayCue("NinjaTeleport");
        }

        public override void Update(GameTime gameTime)
        {
           
            // The last frame of Appear is the summon phase; Animate keeps m_animSequence pinned
            // there, so this branch runs every update until the summon finishes.
            if (Action == NinjaAction.Appear && m_animSequence == m_currentAnim.Count - 1)
            {
                if (!hasSummoned)
                {
                    SummonNinja();
                    hasSummoned = true;
                    hiding = true;
                }
                else if (summon.Action == NinjaAction.Done)
                {
                    hiding = false;
                    NextAnimation();
                }
                else
                    summon.Update(gameTime);
               
            }
            

            Animate(gameTime);
        }

        public override void GUIUpdate(GameTime gameTime)
        {
     
            if (Action == NinjaAction.Appear && m_animSequence == m_currentAnim.Count - 1)
            {
                if (!hasSummoned)
                {
                    SummonNinja();
                    // Offset 25 units up, scaled with the summoner: at scale 2 the summon sits 50
                    // units above the summoner's centre.
                    summon.Sprite.Center = Sprite.Center + new Vector2(-0f, -25f) * (Sprite.Scale);
                    summon.Sprite.Scale = Sprite.Scale;
                    hasSummoned = true;
                    hiding = true;
                }
                else if (summon.Action == NinjaAction.Done)
                {
                    hiding = false;
                    NextAnimation();
                }
                else
                    summon.GUIUpdate(gameTime);

            }

              Animate(gameTime);

              // In the GUI the cycle loops: after Done it resets to Appear and clears both flags,
              // so a fresh summon is made next time.
              if (Action == NinjaAction.Done)
              {
                  SetAnimation(Direction, NinjaAction.Appear);
                  hiding = false;
                  hasSummoned = false;
              }
          
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // While hiding, only the summon is drawn.
            if (!hiding)
                base.Draw(spriteBatch);
            else
                summon.Draw(spriteBatch);
        }

        private void SummonNinja()
        {
          
            // Maps the two summon types handled here to their summoned ninja classes; each call
            // replaces any earlier summon.
            switch (summonType)
            {
                case NinjaType.FrogSummoner:
                    summon = new FrogSummonerNinja();
                    break;
                case NinjaType.SnakeSummoner:
                    summon = new SnakeSummonerNinja();
                    break;
            }
        }

        public override void Kill()
        {
           
            // Killing sends the summoner to Disappear rather than Death, and is ignored once it is
            // dead or Done.
            if (m_isAlive && Action != NinjaAction.Done)
            {
                SetAnimation(Direction, NinjaAction.Disappear);
            }
        }

        private void Animate(GameTime gameTime)
        {

            // Update our frame
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;
            // Advances only when the current frame's FrameTimeMS has elapsed; a null animation
            // stops the update here.
            if (m_currentAnim == null || m_frameTimeMS < m_currentAnim[m_animSequence].FrameTimeMS)
                return;

            m_animSequence++;

            // Check to see if we've reached the end of the animation
            if (m_animSequence >= m_currentAnim.Count)
            {
               // Appear holds on its last frame by stepping the index back; other animations move
               // on through NextAnimation, which resets the index.
               if  (Action != NinjaAction.Appear)
                NextAnimation();
               else
                   m_animSequence--;
            }

            // We've stopped
            if (Action == NinjaAction.Done)
            {
               // Returning here skips indexing m_currentAnim, which may hold no frames for Done.
               Globals.ninjaManager.BlockRandomNinjaSpawn = false;  
                return;
             }

            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;
            m_frameTimeMS = 0;
        }
        private void NextAnimation()
        {
            // Sequence runs Appear, then Disappear, then Done; any other action stays as it is.
            switch (Action)
            {
                case NinjaAction.Appear:
                    SetAnimation(Direction, NinjaAction.Disappear);
                    break;
                case NinjaAction.Disappear:
                    SetAnimation(Direction, NinjaAction.Done);
                    break;
                default:
                    break;
            }
        }

        public static SpawnChance GetSpawnChance(int level)
        {
            // Decided by the current game day: days below 8 never spawn, 8 to 14 are rare, 15 and
            // later uncommon, so Day 10 gives Rare.
            if (Globals.currentGame.Day < 8)
                return SpawnChance.None;
            else if (Globals.currentGame.Day < 15)
                return SpawnChance.Rare;
            else
                return SpawnChance.Uncommon;
        }
    }
}
