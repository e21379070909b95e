/*
 * Runs a ninja that teleports in, throws one C4 toward the washing station, waits until it lands,
 * then disappears. Update drives the game version; GUIUpdate drives an east-facing preview that
 * throws a larger C4 toward x 500 and restarts after finishing. Both depend on animate, which
 * steps frames by elapsed time and hands off through nextAnimation from Appear to Attack to
 * Disappear to Done.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace CarWasher.Ninjas
{
    public class C4Ninja : Ninja
    {
        #region Private Fields
        /// <summary>
        /// Set only when the throw happens at sequence 2; the hold at sequence 5 casts it to C4.
        /// </summary>
        private Projectiles.Projectile C4Projectile;
        /// <summary>
        /// In Update this is never cleared, so each ninja throws once; GUIUpdate clears it when the
        /// preview restarts.
        /// </summary>
        protected bool m_hasThrown;
        #endregion


        #region Constructor(s)
        public C4Ninja()
            : base(NinjaType.C4)
        {
            // Set up the animation
            SetAnimation(m_spawnPoint.Direction, NinjaAction.Appear);
            m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;

            // Set the position
            m_sprite.Center = m_spawnPoint.Position;

            Sound.SoundManager.PlayCue("NinjaTeleport");
        }
        #endregion



        #region Public Methods

        public override void Update(GameTime gameTime)
        {
			if(Action == NinjaAction.Attack)
			{
				// Create a throwable item when in the floating animation frame

				// On the beginning frame, throw a throwable item
				if(m_animSequence == 2 && m_hasThrown == false)
				{
					// Only the first update spent on sequence 2 throws; later updates on the same
					// frame are blocked by m_hasThrown.
					C4Projectile = new Projectiles.C4(m_sprite.Center, Waypoints.WashingStation);
					C4Projectile.Direction = m_currentAnimType.direction;
					Globals.projectileManager.AddProjectile(ref C4Projectile);

					m_hasThrown = true;
				}
				// Hold on frame until the C4 reaches its target
				else if ((m_animSequence == 5) && (((Projectiles.C4)C4Projectile).HasReachedTarget == false))
				{
					// Hold the animation
					m_frameTimeMS = 0;
				}
			}
			// Runs after the hold check, so zeroing the frame time keeps sequence 5 showing until
			// the C4 reports it reached its target.
			animate(gameTime);
        }

        public override void GUIUpdate(GameTime gameTime)
        {
            // Turn to face the right
            if (Direction == Direction.West)
            {
                // A west-facing ninja is switched to the eastward Appear animation so the preview
                // faces right.
                SetAnimation(Direction.East, NinjaAction.Appear);
            }


            // Animate normally
            if (Action == NinjaAction.Attack)
            {
                // Create a throwable item when in the floating animation frame

                // On the beginning frame, throw a throwable item
                if (m_animSequence == 2 && m_hasThrown == false)
                {
                    // Target x 500 on the ninja's own row keeps the preview throw horizontal.
                    C4Projectile = new Projectiles.C4(m_sprite.Center, new Vector2(500, m_sprite.Center.Y));
                    C4Projectile.Direction = m_currentAnimType.direction;
                    C4Projectile.Sprite.Scale = 2.0f;
                    Globals.projectileManager.AddProjectile(ref C4Projectile);
                    m_hasThrown = true;
                }
                // Hold on frame while ninja inches toward buckets, don't let it animate until ninja reaches target
                else if ((m_animSequence == 5) && (((Projectiles.C4)C4Projectile).HasReachedTarget == false))
                {
                    // Hold the animation
                    m_frameTimeMS = 0;
                }
            }
            animate(gameTime);



			// Checked after animate, so the preview restarts in the same update that reached Done,
			// and a C4 still held by the projectile manager is marked defused.
			if (Action == NinjaAction.Done)
			{
				SetAnimation(Direction.East, NinjaAction.Appear);
				m_hasThrown = false;

				// Defuse the C4 that is still around
				Projectiles.Projectile c4 = Globals.projectileManager.GetProjectile<Projectiles.C4>();
				if (c4 != null)
				{
					((Projectiles.C4)c4).IsDefused = true;
				}
			}
        }

        public override void Kill()
        {
            // Dead ninjas and those already Done are left as they are; otherwise the current
            // direction is kept and Disappear starts.
            if (m_isAlive && Action != NinjaAction.Done)
            {
                SetAnimation(Direction, NinjaAction.Disappear);
            }
		}


        #endregion



        #region Private Methods
        private void nextAnimation()
        {
            switch (Action)
            {
                case NinjaAction.Appear:
                    SetAnimation(Direction, NinjaAction.Attack);
                    break;
                case NinjaAction.Attack:
                    // The teleport cue plays only when Attack ends on its own; Kill switches to
                    // Disappear without it.
                    Sound.SoundManager.PlayCue("NinjaTeleport");
                    SetAnimation(Direction, NinjaAction.Disappear);
                    break;
                case NinjaAction.Disappear:
                    SetAnimation(Direction, NinjaAction.Done);
                    break;
                default:
                    break;
            }
        }

        private void animate(GameTime gameTime)
        {
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            // A frame advances once the accumulated milliseconds reach its FrameTimeMS; the
            // counter is reset to zero after each step.
            if ((m_currentAnim != null) && (m_frameTimeMS >= m_currentAnim[m_animSequence].FrameTimeMS))
            {
                m_animSequence++;
                if (m_animSequence >= m_currentAnim.Count)
                {
                    nextAnimation();
                }

                // Done shows no frame, so the sprite keeps its last frame and the timer is left as
                // is.
                if (Action == NinjaAction.Done) return;

                m_sprite.CurrentFrame = m_currentAnim[m_animSequence].Frame;

                m_frameTimeMS = 0;
            }
        }

        public static SpawnChance GetSpawnChance(int level)
        {
            // Levels of zero or below count as level 1. Levels 1 to 8 never spawn it, 9 makes it
            // rare, and 10 or more uncommon.
            if (level <= 0)
            {
                level = 1;
            }

            switch (level)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    return SpawnChance.None;
                case 9:
                    return SpawnChance.Rare;
                default:
                    return SpawnChance.Uncommon;
            }
		}

		#endregion

	}
}
