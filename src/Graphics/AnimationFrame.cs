/*
 * Plain data for one animation frame: the source rectangle, the facing, cleanliness and actions it
 * belongs to, draw offsets, depth level and display time.
 */
using Microsoft.Xna.Framework;

namespace CarWasher.Graphics
{
    public class AnimationFrame
    {
        public Direction Facing;
        public int Order;
        public Rectangle Frame;
        public int ZLevel;
        public int XOffset;
        public int YOffset;
        public Cleanliness Cleanliness;
        public NinjaAction NinjaAction;
        public ProjectileAction ProjectileAction;
        public int FrameTimeMS;

        /// <summary>
        /// Unset markers are Order and ZLevel at -1, Facing Invalid and no actions. A frame holds
        /// for 100 ms unless FrameTimeMS is overwritten.
        /// </summary>
        public AnimationFrame()
        {
            this.FrameTimeMS = 100;
            this.Order = -1;
            this.ZLevel = -1;
            this.XOffset = 0;
            this.YOffset = 0;
            this.Frame = new Rectangle();
            this.Facing = Direction.Invalid;
            this.NinjaAction = NinjaAction.None;
            this.ProjectileAction = ProjectileAction.None;
        }
    }
}
