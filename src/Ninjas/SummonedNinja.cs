/*
 * Base for summoned ninja types: it passes the chosen type to Ninja and sets canBeKilled to false
 * for every instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher.Ninjas
{
    public abstract class SummonedNinja : Ninja
    {
        public SummonedNinja( NinjaType summonedType ) : base( summonedType )
        {
            canBeKilled = false;
        }
    }
}
