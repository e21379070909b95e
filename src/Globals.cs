/*
 * Static holders for references shared across the game: the game object, graphics and content
 * access, the managers, the player, the current gameplay state and the score. Every field except
 * currentScore starts null and must be assigned before anything reads it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Ninjas;
using CarWasher.Projectiles;
using CarWasher.Upgrades;
using CarWasher.StateManagement.States;


namespace CarWasher
{
    public class Globals
    {
        public static CWGame game = null;
        public static GraphicsDeviceManager graphics = null;
        public static ContentManager content = null;
        public static TextureManager textureManager = null;
        public static FontManager fontManager = null;

        public static NinjaManager ninjaManager = null;
        public static ProjectileManager projectileManager = null;
        public static CollisionManager collisionManager = null;
        public static CarQueue carQueue = null;
        public static UpgradeManager upgradeManager = null;

        public static Player player = null;
        public static BaseGameplayState currentGame = null;
        /// <summary>
        /// Created when the class is first used, unlike the other fields.
        /// </summary>
        public static Score currentScore = new Score();
    }
}
