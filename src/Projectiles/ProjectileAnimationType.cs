namespace CarWasher.Projectiles
{
    /// <summary>
    /// Pairs a direction with an action to identify one projectile animation.
    /// </summary>
    public class ProjectileAnimationType
    {
        #region Members

        public Direction direction;
        public ProjectileAction action;

        #endregion

        #region Constructor

        public ProjectileAnimationType(Direction dir, ProjectileAction act)
        {
            direction = dir;
            action = act;
        }

        /// <summary>
        /// Compares two ProjectileAnimationTypes by
        /// ProjectileAction and Direction
        /// </summary>
        /// <param name="at1">1st ProjectileAnimationType</param>
        /// <param name="at2">2nd ProjectileAnimationType</param>
        public static bool operator ==(ProjectileAnimationType at1, ProjectileAnimationType at2)
        {
            if (at1.direction != at2.direction || at1.action != at2.action)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares two ProjectileAnimationTypes by
        /// ProjectileAction and Direction
        /// </summary>
        /// <param name="at1">1st ProjectileAnimationType</param>
        /// <param name="at2">2nd ProjectileAnimationType</param>
        public static bool operator !=(ProjectileAnimationType at1, ProjectileAnimationType at2)
        {
            if (at1.direction != at2.direction || at1.action != at2.action)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares this ProjectileAnimationType with another by
        /// ProjectileAction and Direction
        /// </summary>
        /// <param name="obj">The ProjectileAnimationType to compare with</param>
        public override bool Equals(object obj)
        {
            // The argument is cast directly, so only a ProjectileAnimationType should be passed in.
            ProjectileAnimationType pat2 = (ProjectileAnimationType)obj;

            if (this.direction != pat2.direction || this.action != pat2.action)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calculates a unique, fast runtime hash per set
        /// of ProjectileAction and Direction
        /// </summary>
        public override int GetHashCode()
        {
            // Equal pairs always give equal hashes, which keeps this consistent with Equals.
            return (int)direction * 100 + (int)action;
        }
        #endregion
    }
}
