/*
 * Holds the two entities taking part in one collision.
 */
using Microsoft.Xna.Framework;

namespace CarWasher
{
    public class Collision
    {
        public Entity[] entities;
        
        public Collision()
        {
            entities = new Entity[2];
        }
    }
}
