using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace CarWasher.StateManagement
{
    /// <summary>
    /// Base of every screen on the GameStateManager stack. Enter and Exit are focus events: Exit
    /// runs when another state is pushed on top and Enter again when it is popped. Only the top
    /// state receives gamepad input.
    /// </summary>
    public abstract class GameState
    {
        #region Private Fields
        private GameStateManager m_manager;
        private ContentManager m_content;
        private CWState m_stateType;
        private bool m_blockUpdate;
        private bool m_blockDraw;
        #endregion

        #region Properties
        /// <summary>
        /// The state stack, taken from the game's services.
        /// </summary>
        protected GameStateManager Manager
        {
            get { return m_manager; }
        }

        protected GraphicsDeviceManager Graphics
        {
            get { return Globals.graphics; }
        }

        protected ContentManager Content
        {
            get { return m_content; }
        }

        public CWState StateType
        {
            get { return m_stateType; }
        }

        /// <summary>
        /// When true, the states below this one are not updated.
        /// </summary>
        public bool BlockUpdate
        {
            get { return m_blockUpdate; }
        }

        /// <summary>
        /// When true, the states below this one are not drawn.
        /// </summary>
        public bool BlockDraw
        {
            get { return m_blockDraw; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The game must have registered its GameStateManager as a service before any state is
        /// built.
        /// </summary>
        protected GameState(Game game, CWState stateType, bool blockUpdate, bool blockDraw)
        {
            m_manager = (GameStateManager)game.Services.GetService(typeof(GameStateManager));
            m_content = game.Content;
            m_stateType = stateType;
            m_blockUpdate = blockUpdate;
            m_blockDraw = blockDraw;
        }
        #endregion

        #region State Methods
        /// <summary>
        /// Called when the state becomes the top of the stack. Does nothing unless overridden.
        /// </summary>
        public virtual void Enter()
        {
        }

        /// <summary>
        /// Called when the state stops being the top of the stack. Does nothing unless overridden.
        /// </summary>
        public virtual void Exit()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Draws into the manager's 800x600 render target, which is already set.
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
        }
        #endregion

        #region Input Methods
        public virtual void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }

        public virtual void ButtonHeld(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }

        public virtual void ButtonReleased(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }
        #endregion
    }
}
