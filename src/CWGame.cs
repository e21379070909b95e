using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Ninjas;
using CarWasher.Projectiles;
using CarWasher.Upgrades;
using CarWasher.Sound;
using CarWasher.StateManagement;

namespace CarWasher
{
    /// <summary>
    /// The game itself: creates the shared managers in Globals, runs the state stack and starts at
    /// the logo.
    /// </summary>
    public class CWGame : Game
    {
        #region Members
        GameStateManager m_stateManager;
        #endregion

        #region Constructors
        /// <summary>
        /// The window takes the size of the settings; the state manager is a component and a
        /// service, so every state and the in-game GUI can reach it.
        /// </summary>
        public CWGame()
        {
            Globals.game = this;
            Globals.graphics = new GraphicsDeviceManager(this);
            Globals.graphics.PreferredBackBufferWidth = Data.ScreenWidth;
            Globals.graphics.PreferredBackBufferHeight = Data.ScreenHeight;
            Globals.graphics.SynchronizeWithVerticalRetrace = Data.vSync;

            Content.RootDirectory = "Content";
            Globals.content = Content;

            m_stateManager = new GameStateManager(this);
            Components.Add(m_stateManager);
            Services.AddService(typeof(GameStateManager), m_stateManager);

            Components.Add(new KeyboardController(this));
        }
        #endregion

        #region Game Methods
        /// <summary>
        /// The sound engine comes first: the player loads its tool cues when it is created.
        /// </summary>
        protected override void Initialize()
        {
            SoundManager.Initialize();
            base.Initialize();
        }

        /// <summary>
        /// Creates the shared managers in the order their constructors need (fonts load through
        /// the content manager, the car queue and the player read the data tables), then shows
        /// the logo.
        /// </summary>
        protected override void LoadContent()
        {
            Globals.textureManager = new TextureManager();
            Globals.fontManager = new FontManager();
            Data.LoadAllData();

            Globals.collisionManager = new CollisionManager();
            Globals.projectileManager = new ProjectileManager();
            Globals.ninjaManager = new NinjaManager();
            Globals.upgradeManager = new UpgradeManager();
            Globals.carQueue = new CarQueue();
            Globals.player = new Player();

            m_stateManager.PushState(CWState.Logo);
        }

        protected override void Update(GameTime gameTime)
        {
            SoundManager.Update();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
        #endregion
    }
}
