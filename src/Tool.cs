using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using CarWasher.Graphics;

namespace CarWasher
{
    /// <summary>
    /// A washing tool sprite with an optional washing-effect sprite. Frames are chosen by facing
    /// and by order within each facing.
    /// </summary>
    public class Tool
    {
        #region Private Fields
        private List<AnimationFrame> spriteFrames = new List<AnimationFrame>();
        private List<AnimationFrame> washingSpriteFrames = new List<AnimationFrame>();
        private bool sequenceForward = true;
        private bool washingSequenceForward = true;
        private Direction facing = Direction.Invalid;
        private Vector2 position = Vector2.Zero;

        private CarWasher.Graphics.Sprite sprite;
        private CarWasher.Graphics.Sprite washingSprite;
        private CarWasher.Graphics.Sprite blockingSprite;
        private CarWasher.Graphics.Sprite attackingSprite;

        private List<AnimationFrame> blockingSpriteFrames = new List<AnimationFrame>();
        private List<AnimationFrame> attackingSpriteFrames = new List<AnimationFrame>();
        private bool hasWashingSprite;
        private bool hasBlockingSprite;
        private bool hasAttackingSprite;
        private float elapsed;
        private AnimationFrame currentFrame;
        private AnimationFrame currentWashingFrame;
        private string name = string.Empty;
        private int power;
        private int level = 1;
        private ToolType type = ToolType.Scrubber;
        private int cost;
        private ToolState state = ToolState.Washing;
        #endregion



        #region Properties
        // Gets or sets the name of the tool
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        // Gets the order of the current frame in the animation
        public int CurrentFrameOrder
        {
            // This needs Facing to have been set first, because currentFrame is null until then.
            get { return currentFrame.Order; }
        }

        // Gets or sets the type of tool
        public ToolType Type
        {
            get { return type; }
            set { type = value; }
        }

        // Gets or sets the power of the tool
        public int Power
        {
            get { return power; }
            set { power = value; }
        }

        // Gets or sets the level of the tool
        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        // Gets or sets the cost of the tool
        public int Cost
        {
            get { return cost; }
            set { cost = value; }
        }

        // Gets or sets the sprite of the tool
        [XmlIgnore()]
        public CarWasher.Graphics.Sprite Sprite
        {
            get { return sprite; }
            set
            {
                // Set the sprite
                sprite = value;

                // Create the other tool sprites
                washingSprite = (Graphics.Sprite)sprite.Clone();
                blockingSprite = (Graphics.Sprite)sprite.Clone();
                attackingSprite = (Graphics.Sprite)sprite.Clone();
            }
        }

        // Gets the washing sprite of the tool
        public Graphics.Sprite WashingSprite
        {
            get { return washingSprite; }
        }

        // Gets or sets the spriteFrames
        public List<AnimationFrame> SpriteFrames
        {
            get { return spriteFrames; }
            set { spriteFrames = value; }
        }

        // Gets or sets the washingSpriteFrames
        public List<AnimationFrame> WashingSpriteFrames
        {
            get { return washingSpriteFrames; }
            set { washingSpriteFrames = value; }
        }

        // Gets or sets the blockingSpriteFrames
        public List<AnimationFrame> BlockingSpriteFrames
        {
            get { return blockingSpriteFrames; }
            set { blockingSpriteFrames = value; }
        }

        // Gets or sets the attackingSpriteFrames
        public List<AnimationFrame> AttackingSpriteFrames
        {
            get { return attackingSpriteFrames; }
            set { attackingSpriteFrames = value; }
        }

        // Gets or sets whether or not the tool has a washing sprite or not
        public bool HasWashingSprite
        {
            get { return hasWashingSprite; }
            set { hasWashingSprite = value; }
        }

        // Gets or sets whether or not the tool has a blocking sprite or not
        public bool HasBlockingSprite
        {
            get { return hasBlockingSprite; }
            set { hasBlockingSprite = value; }
        }

        // Gets or sets whether or not the tool has a attacking sprite or not
        public bool HasAttackingSprite
        {
            get { return hasAttackingSprite; }
            set { hasAttackingSprite = value; }
        }

        // Gets or sets the current state of the tool
        public ToolState State
        {
            get { return state; }
            set { state = value; }
        }

        // Gets or sets the position of the tool
        public Vector2 Position
        {
            get { return position; }
            set
            {
                position = value;

                // Update the tool sprite
                sprite.Position = value;

                // Update the washing sprite
                if (hasWashingSprite)
                {
                    // Check if the washing sprite is not yet set
                    if (currentWashingFrame == null)
                    {
                        // Setting the facing to North picks a first washing frame so the offset
                        // below has a frame to read.
                        Facing = Direction.North;
                    }
                    washingSprite.Position = value;
                    washingSprite.Position += new Vector2(currentWashingFrame.XOffset, currentWashingFrame.YOffset);
                }
            }
        }

        // Gets or sets the direction the tool is facing
        public Direction Facing
        {
            get { return facing; }
            set
            {
                // Update the normal sprite
                facing = value;
                // The first frame is the one with Order 1 for the new facing. If none exists, the
                // previous frame is kept.
                foreach (AnimationFrame frame in spriteFrames)
                {
                    if (frame.Facing == facing && frame.Order == 1)
                    {
                        currentFrame = frame;
                        break;
                    }
                }
                sprite.CurrentFrame = currentFrame.Frame;

                // Update the washing sprite
                if (hasWashingSprite)
                {
                    foreach (AnimationFrame frame in washingSpriteFrames)
                    {
                        if (frame.Facing == facing && frame.Order == 1)
                        {
                            currentWashingFrame = frame;
                            break;
                        }
                    }

                    washingSprite.CurrentFrame = currentWashingFrame.Frame;
                    washingSprite.Position = position + new Vector2(currentWashingFrame.XOffset, currentWashingFrame.YOffset);
                }
            }
        }
        #endregion



        #region Public Methods
        public void Update(GameTime gameTime)
        {
                Animate(gameTime);
		}

		private void Animate(GameTime gameTime)
		{
			#region Animation
			// Determine if the sprite is ready to animate
			elapsed += gameTime.ElapsedGameTime.Milliseconds;
            // A frame left at the default 100 ms is shown for 200 ms; the shared frame itself is
            // not changed.
            int frameTimeMS = currentFrame.FrameTimeMS == 100 ? 200 : currentFrame.FrameTimeMS;
			if (elapsed >= frameTimeMS)
			{
				// Animate the tools!
				elapsed = 0.0F;
				int order = 0;
				switch (state)
				{
					case ToolState.Washing:
						#region Washing

						// Animate the plain tool sprite
						#region Plain Sprite Animation

						// Determine which animation frame the sprite is going to animate to
						if (sequenceForward)
						{
							// Count/4 assumes four facings with equal frame counts. Twelve frames
							// give three per facing.
							if (currentFrame.Order == spriteFrames.Count / 4)
							{
								order = (spriteFrames.Count / 4) - 1;
								// The clamps keep the order at 1 or more, so after turning
								// around the sequence steps back. With three per facing, it runs
								// 1, 2, 3, 2, 1, 2, 3.
								if (order < 1) order = 1;
								sequenceForward = false;
							}
							else
							{
								order = currentFrame.Order + 1;
								if (order > spriteFrames.Count / 4) order = 1;
							}
						}
						else
						{
							if (currentFrame.Order == 1)
							{
								order = 2;
								if (order > spriteFrames.Count / 4) order = 1;
								sequenceForward = true;
							}
							else
							{
								order = currentFrame.Order - 1;
								if (order < 1) order = 1;
							}
						}

						// Change the animation frame
						foreach (AnimationFrame frame in spriteFrames)
						{
							// No match keeps the current frame, so a facing with fewer frames
							// simply stalls.
							if (frame.Facing == currentFrame.Facing &&
								frame.Order == order)
							{
								currentFrame = frame;
								break;
							}
						}
						#endregion

						// Animate the washing sprite
						#region Washing Sprite Animation

						if (hasWashingSprite)
						{
							// Determine which animation frame the washing sprite is going to animate to
							if (washingSequenceForward)
							{
								if (currentWashingFrame.Order == washingSpriteFrames.Count / 4)
								{
									order = (washingSpriteFrames.Count / 4) - 1;
									if (order < 1) order = 1;
									washingSequenceForward = false;
								}
								else
								{
									order = currentWashingFrame.Order + 1;
									if (order > washingSpriteFrames.Count / 4) order = 1;
								}
							}
							else
							{
								if (currentWashingFrame.Order == 1)
								{
									order = 2;
									if (order > washingSpriteFrames.Count / 4) order = 1;
									washingSequenceForward = true;
								}
								else
								{
									order = currentWashingFrame.Order - 1;
									if (order < 1) order = 1;
								}
							}

							// Change the frame
							foreach (AnimationFrame frame in washingSpriteFrames)
							{
								if (frame.Facing == currentWashingFrame.Facing &&
									frame.Order == order)
								{
									currentWashingFrame = frame;
									break;
								}
							}
						}
						#endregion

						break;
						#endregion

					// Idle, Blocking and Attacking do not change the frame, but the timer still
					// resets.
					case ToolState.Idle:
						#region Idle

						#endregion

						break;

					case ToolState.Blocking:
						break;

					case ToolState.Attacking:
						break;
				}



				// Set the sprite frames
				sprite.CurrentFrame = currentFrame.Frame;
				if (hasWashingSprite)
				{
					washingSprite.CurrentFrame = currentWashingFrame.Frame;
				}
			}
			#endregion
		}

        public void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, SpriteEffects.None);
        }

        public void Draw(SpriteBatch spriteBatch, SpriteEffects effect)
        {
            // Check to see if it has a washing sprite
            if (hasWashingSprite)
            {
                // When a washing sprite exists, it is drawn only in the Washing state; the plain
                // sprite is drawn in every state.
                if (state == ToolState.Washing)
                {
                    // Check the tool z-level
                    if (currentWashingFrame.ZLevel == 1)
                    {
                        washingSprite.Draw(spriteBatch, effect);
                        sprite.Draw(spriteBatch, effect);
                    }
                    else
                    {
                        sprite.Draw(spriteBatch, effect);
                        washingSprite.Draw(spriteBatch, effect);
                    }
                }
                else
                {
                    sprite.Draw(spriteBatch, effect);
                }
            }
            else
            {
                sprite.Draw(spriteBatch, effect);
            }
        }
        #endregion
    }
}
