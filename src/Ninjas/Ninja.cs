/*
 * Base for every ninja: construction reads the ninja's entry from Data, groups its sprite frames
 * into animations keyed by facing and action, picks a spawn point and loads the sprite texture.
 * The current facing and action together form one NinjaAnimationType key. SetAnimation is the
 * single place that swaps m_currentAnim from the AnimFrames table, and the Action and Direction
 * setters and Kill all go through it. Subclasses advance m_animSequence and m_frameTimeMS
 * themselves and read m_currentAnim, which stays null when no frames exist for the current key.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using CarWasher.Graphics;
using CarWasher.Sound;

namespace CarWasher.Ninjas
{
    /// <summary>
    /// Base class for all ninjas
    /// </summary>
    public abstract class Ninja : Entity
    {
        /// <summary>
        /// Set by getXmlData during construction, so subclass constructors can read it once base
        /// construction is done.
        /// </summary>
        protected SpawnPoint m_spawnPoint;
        /// <summary>
        /// Milliseconds spent on the current frame and that frame's index within m_currentAnim;
        /// subclasses advance both.
        /// </summary>
        protected int m_frameTimeMS;
        protected int m_animSequence;
        protected NinjaType m_ninjaType;
        protected List<AnimationFrame> m_currentAnim;
        protected bool canKillPlayer;

        protected bool canBeKilled = true;

        public NinjaType NinjaType
        {
            get { return m_ninjaType; }
        }

        /// <summary>
        /// Starts as Invalid/None, so a first SetAnimation with any real facing and action differs
        /// from it and loads a list.
        /// </summary>
        protected NinjaAnimationType m_currentAnimType = new NinjaAnimationType(Direction.Invalid, NinjaAction.None);
        public Dictionary<NinjaAnimationType, List<AnimationFrame>> AnimFrames = new Dictionary<NinjaAnimationType, List<AnimationFrame>>();

        public NinjaAction Action
        {
            get { return m_currentAnimType.action; }
            // Setting Action keeps the current facing; setting Direction below keeps the current
            // action.
            set { SetAnimation(Direction, value); }
        }

        protected NinjaAction m_action { get { return m_currentAnimType.action; } }

        public Direction Direction
        {
            get { return m_currentAnimType.direction; }
            set { SetAnimation(value, Action); }
        }

        public bool CanKillPlayer
        {
            get { return canKillPlayer; }
        }

        public bool CanBeKilled
        {
            get { return canBeKilled; }
        }

        public Ninja(NinjaType ninjaType) : base(EntityType.Ninja)
        {
            m_ninjaType = ninjaType;
            // Must run before the sprite is built, because it sets m_spriteFile.
            getXmlData(m_ninjaType);
            m_sprite = new Sprite(Globals.textureManager.LoadTexture(m_spritePath + m_spriteFile));
        }


       
        public virtual void Kill()
        {
            // A ninja already at Done is left alone; any other state switches to the Death
            // animation for its current facing.
            if (Action != NinjaAction.Done)
                SetAnimation(Direction, NinjaAction.Death);
        }

        public virtual void KillByPirate()
        {
            Kill();
        }

        public virtual void GUIUpdate(GameTime gameTime)
        {
        }

        public void SetAnimation(Direction direction, NinjaAction action)
        {
            NinjaAnimationType at = new NinjaAnimationType(direction, action);

            // Requesting the animation already playing returns early, so the frame index is not
            // reset and the animation does not restart.
            if (at == m_currentAnimType)
                return;

            m_currentAnimType = at;
            // Only the frame index restarts; m_frameTimeMS carries over into the first frame of
            // the new animation.
            m_animSequence = 0;

            List<AnimationFrame> setAnim;

            if (AnimFrames.TryGetValue(m_currentAnimType, out setAnim))
            {
                m_currentAnim = setAnim;
            }
            else
                m_currentAnim = null;
        }

        protected void getXmlData(NinjaType type)
        {
            NinjaSerial ninja = Data.GetNinjaData(type);
            m_spriteFile = ninja.SpriteFile;

            // Frames are read as runs sharing one facing and action. The first frame of an unseen
            // key starts a list that the inner loop fills with the whole consecutive run; i-- then
            // steps back so the outer increment lands on the first frame of the next run. For
            // example East/Move, East/Move, West/Move gives one East/Move list of two, then the
            // outer loop resumes at the West frame.
            for (int i = 0; i < ninja.SpriteFrames.Count; i ++)
            {
                NinjaAnimationType at = 
                    new NinjaAnimationType(ninja.SpriteFrames[i].Facing, ninja.SpriteFrames[i].NinjaAction);

                List<AnimationFrame> animation;

                if (AnimFrames.TryGetValue(at, out animation))
                {
                    

                    // A later frame for a key already built is placed by its 1-based Order: if the
                    // list has fewer entries than Order it is appended at the end, otherwise it
                    // overwrites index Order-1, so Order 2 on a three-frame list replaces the
                    // second frame.
                    if (animation.Count < ninja.SpriteFrames[i].Order)
                        animation.Add(ninja.SpriteFrames[i]);
                    else
                        animation[ninja.SpriteFrames[i].Order - 1] = ninja.SpriteFrames[i];
                }
                else
                {
                    animation = new List<AnimationFrame>();
                    for (; i < ninja.SpriteFrames.Count; i ++)
                    {
                        if (ninja.SpriteFrames[i].Facing == at.direction &&
                            ninja.SpriteFrames[i].NinjaAction == at.action)
                        {
                            animation.Add(ninja.SpriteFrames[i]);
                        }
                        else
                            break;
                    }

                    AnimFrames.Add(at, animation);
                    i--;
                }                

            }
            // Chosen after the frames are loaded; subclasses may override SetSpawnPoint.
            m_spawnPoint = SetSpawnPoint(ninja.SpawnPoints);
        }

        /// <summary>
        /// This just picks a random spawn point from the spawn point collection - this is done
        /// in case one point prevents the player from washing another, or if you just want more variety
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        protected virtual SpawnPoint SetSpawnPoint(List<SpawnPoint> points)
        {
            // Random.Next's upper bound is exclusive, so the index runs 0 to Count-1; a null or
            // empty list falls back to a default SpawnPoint.
            if (points != null && points.Count > 0)
            {                
                return points[RandomNumbers.Rand.Next(0, points.Count)]; 
            }
            else
                return new SpawnPoint();
        }

        #region Sprite sorting handling
        /// <summary>
        /// All drawing should be done in Draw. This method ensure that anything that MUST be drawn prior
        /// to a tool is able to do so correctly, ie. PercentBlocker.
        /// </summary>
        /// <param name="spritebatch"></param>
        public virtual void EarlyDraw(SpriteBatch spritebatch)
        { }
        #endregion

        public override object Clone()
        {
            // MemberwiseClone is shallow: the copy shares reference-typed fields such as the
            // AnimFrames dictionary and its frame lists with the original.
            return this.MemberwiseClone();
        }

    }
}
