#region Using

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

#endregion

namespace CarWasher.Ninjas
{
    /// <summary>
    /// Pairs a direction with an action to identify one ninja animation.
    /// </summary>
    public class NinjaAnimationType
    {
        #region Members

        public Direction direction;
        public NinjaAction action;

        #endregion

        #region Constructor

        public NinjaAnimationType(Direction dir, NinjaAction act)
        {
            direction = dir;
            action = act;
        }

        /// <summary>
        /// Compares two NinjaAnimationTypes by
        /// NinjaAction and Direction
        /// </summary>
        /// <param name="at1">1st NinjaAnimationType</param>
        /// <param name="at2">2nd NinjaAnimationType</param>
        public static bool operator ==(NinjaAnimationType at1, NinjaAnimationType at2)
        {
            if (at1.direction != at2.direction || at1.action != at2.action)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares two NinjaAnimationTypes by
        /// NinjaAction and Direction
        /// </summary>
        /// <param name="at1">1st NinjaAnimationType</param>
        /// <param name="at2">2nd NinjaAnimationType</param>
        public static bool operator !=(NinjaAnimationType at1, NinjaAnimationType at2)
        {
            if (at1.direction != at2.direction || at1.action != at2.action)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares this NinjaAnimationType with another by
        /// NinjaAction and Direction
        /// </summary>
        /// <param name="obj">The NinjaAnimationType to compare with</param>
        public override bool Equals(object obj)
        {
            // The argument is cast directly, so only a NinjaAnimationType should be passed in.
            NinjaAnimationType nat2 = (NinjaAnimationType)obj;

            if (this.direction != nat2.direction || this.action != nat2.action)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calculates a unique, fast runtime hash per set
        /// of NinjaAction and Direction
        /// </summary>
        public override int GetHashCode()
        {
            // For example, direction 2 with action 3 hashes to 203. Equal pairs always give equal
            // hashes, which keeps this consistent with Equals.
            return (int)direction * 100 + (int)action;
        }
        #endregion
    }
}
