using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher.Projectiles
{
    public class ProjectileManager
    {
        #region members

        /// <summary>
        /// The list of the managed projectiles
        /// </summary>
        List<Projectile> m_projectiles;
        #endregion

        #region methods
        /// <summary>
        /// C'tor
        /// </summary>
        public ProjectileManager()
        {
            m_projectiles = new List<Projectile>();
        }
        /// <summary>
        /// Updates the projectiles that are alive
        /// With its alive projectiles
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public void Update(GameTime gameTime)
        {
            // The index only advances when nothing is removed, so removing at i never skips the
            // element that shifts into its place.
            for(int i=0;i<m_projectiles.Count;)
            {
                Vector2 pos = m_projectiles[i].Sprite.Center;
                // A projectile is dropped once its center leaves the screen on any side or it has
                // marked itself Done.
                if(pos.X < 0f || pos.X > Data.ScreenWidth || pos.Y < 0f || pos.Y > Data.ScreenHeight ||
                    m_projectiles[i].Action == ProjectileAction.Done)
                {
                    // Kill runs before removal so the projectile can clear its own state while
                    // still reachable.
                    m_projectiles[i].Kill();
                    m_projectiles.RemoveAt(i);
                }
                else
                {
                    //Update the projectile
                    m_projectiles[i].Update(gameTime);
                    ++i;
                }
            }
        }
        /// <summary>
        /// Paint the projectiles in a sprite batch
        /// </summary>
        /// <param name="spriteBatch">The sprite batch</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Projectile p in m_projectiles)
            {
                p.Draw(spriteBatch);
            }
        }
        /// <summary>
        /// Adds a projectile to the managed list
        /// </summary>
        /// <param name="projectile">The projectile</param>
        public void AddProjectile(ref Projectile projectile)
        {
            // Smoke bombs never join the collision manager and are appended at the end, so they
            // are drawn after, and on top of, every other projectile.
            if (projectile.ProjectileType != ProjectileType.SmokeBomb)
            {
                // Colliding projectiles go to the front, so GetProjectile finds the most recently
                // added one first.
                m_projectiles.Insert(0, projectile);
                Entity e = projectile;
                Globals.collisionManager.addEntity(ref e);
            }
            else
                m_projectiles.Add(projectile);
        }
        /// <summary>
        /// Clears the list of managed projectiles
        /// </summary>
        public void Clear()
        {
            // Projectiles are flagged dead before the list is emptied, since other holders such as
            // the collision manager may still refer to them.
            for (int i = 0; i < m_projectiles.Count; ++i )
            { 
                m_projectiles[i].IsAlive = false;
            }
            m_projectiles.Clear();
        }
        /// <summary>
        /// Gets the first projectile of the specified type
        /// </summary>
        public T GetProjectile<T>() where T : Projectile
        {
            //linear search
            foreach (Projectile p in m_projectiles)
            {
                // Returns the first match in list order, or null when no projectile of type T
                // exists.
                if (p is T)
                    return p as T;
            }
            //wasn't found
            return default(T);
        }
        /// <summary>
        /// Gets all projectiles of the specified type
        /// </summary>
        public List<T> GetProjectiles<T>() where T : Projectile
        {
            // Always returns a new list, empty when nothing matches, never null.
            List<T> l = new List<T>();
            //linear search
            foreach (Projectile p in m_projectiles)
            {
                if (p is T)
                    l.Add(p as T);
            }
            return l;
        }
        #endregion
    }
}
