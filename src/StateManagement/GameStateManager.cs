/*
 * Keeps the game's screens as a stack of GameState objects and drives them from the XNA component
 * loop. Update polls input, then updates states from the top down until one blocks updates or the
 * stack changes. Draw renders from the topmost draw-blocking state upward into an 800x600 target,
 * adds side bars in widescreen and stretches the result over the viewport. The stack methods call
 * Exit on the state losing the top and Enter on the one gaining it, and set m_breakUpdate to end
 * the current Update pass. Gamepad events reach only the top state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.Input;
using CarWasher.StateManagement.States;

namespace CarWasher.StateManagement
{
    /// <summary>
    /// This is an object that is really a game state decorator. It holds all the
    /// game states and handles the game states within one object.
    /// </summary>
    public class GameStateManager : DrawableGameComponent   
    {
        /// <summary>
        /// Passed to every state that createState constructs.
        /// </summary>
        CWGame m_game;
        /// <summary>
        /// Index 0 is the bottom. The last element is the current state, which receives input and
        /// is drawn last.
        /// </summary>
        List<GameState> m_stateStack = new List<GameState>();
        private InputManager m_input = new InputManager();

        /// <summary>
        /// Set by each method that changes the stack so that an Update pass in progress stops;
        /// cleared at the start of every Update.
        /// </summary>
        bool m_breakUpdate = false;

        public GameStateManager(CWGame game)
            : base(game)
        {
            m_game = game;

            // The three gamepad events are forwarded to the top state by the handlers at the end
            // of this class.
            m_input.NewButtonPressed += new InputManager.GamePadHandler(input_NewButtonPressed);
            m_input.ButtonHeld += new InputManager.GamePadHandler(input_ButtonHeld);
            m_input.ButtonReleased += new InputManager.GamePadHandler(input_ButtonReleased);
        }

        #region Draw and Update Functions

        /// <summary>
        /// Created on the first Draw. gameScreenTarget has the fixed 800x600 game resolution;
        /// fullScreenTarget adds the widths of both side-bar textures.
        /// </summary>
        RenderTarget2D gameScreenTarget;
        RenderTarget2D fullScreenTarget;
        Texture2D gameTexture;
        Texture2D screenTexture;
        Texture2D leftSide;
        Texture2D rightSide;

        public static float GameScreenOffsetY
        {
            get 
            { 
                // Game-screen pixels per viewport pixel, vertically. For example, a viewport 1200
                // pixels high gives 600/1200 = 0.5.
                return 600f / (float)Globals.game.GraphicsDevice.Viewport.Height; 
            }
        }

        public static float GameScreenOffsetX
        {
            get 
            {
                // Horizontal ratio, leaving out both side bars. For example, a 1280-wide
                // widescreen viewport has SideBarOffsetX 240, so the result is 800/(1280-480) =
                // 1.0. It depends on the SideBarOffsetX set by the most recent Draw.
                return 800f / (float)(Globals.game.GraphicsDevice.Viewport.Width - (SideBarOffsetX * 2));
            }
        }

        /// <summary>
        /// Width of each side bar in viewport pixels, set in Draw: 0 when not widescreen, otherwise
        /// (viewport width - 800) / 2. It stays 0 until the first Draw.
        /// </summary>
        public static int SideBarOffsetX
        {
            get;
            private set;
        }

        SpriteBatch batch;

        public override void Update(GameTime gameTime)
        {
            // Cleared first, so that a stack change made during an earlier frame does not cut this
            // pass short.
            m_breakUpdate = false;

            // Input is polled before any state updates.
            m_input.Update(gameTime);

            // Walks from the top state downward. A lower state updates only while every state
            // above it leaves BlockUpdate false.
            for (int i = m_stateStack.Count - 1; i >= 0 && !m_breakUpdate; --i)
            {
                m_stateStack[i].Update(gameTime);

                // m_breakUpdate is tested first because if the state just updated changed the
                // stack, index i may no longer exist; the short-circuit avoids reading it.
                if (m_breakUpdate || m_stateStack[i] == null || m_stateStack[i].BlockUpdate)
                {
                    break;
                }
            }


            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // One-time setup: the render targets, the sprite batch and the side-bar textures. The
            // full-screen target is 800 plus both bar texture widths wide and 600 high.
            if (gameScreenTarget == null)
            {
                // Create our game screen width 
                this.gameScreenTarget = new RenderTarget2D(base.GraphicsDevice, 800, 600);
                batch = new SpriteBatch(base.GraphicsDevice);
                leftSide = Globals.textureManager.LoadTexture(@"..\Content\Graphics\Left Side Bar");
                rightSide = Globals.textureManager.LoadTexture(@"..\Content\Graphics\Right Side Bar");
                this.fullScreenTarget = new RenderTarget2D(base.GraphicsDevice, this.gameScreenTarget.Width + leftSide.Width + rightSide.Width, this.gameScreenTarget.Height);
            }

            // First call all of our draw functions to the gameScreenTarget which is sized @800*600, the
            // proper game resolution
            int startDraw = 0;
            // Scanning downward stops at the topmost BlockDraw state. Drawing then starts there,
            // so only that state and the ones above it are drawn.
            for (int i = m_stateStack.Count - 1; i >= 0; --i)
            {
                if (m_stateStack[i].BlockDraw)
                {
                    startDraw = i;
                    break;
                }
            }

            // States draw bottom to top into the 800x600 target, so the top state ends up in
            // front.
            base.GraphicsDevice.SetRenderTarget(gameScreenTarget);
            for (int i = startDraw; i < m_stateStack.Count; ++i)
            {
                m_stateStack[i].Draw(gameTime);
            }

            // Draw left and right side on a different target
            base.GraphicsDevice.SetRenderTarget(fullScreenTarget);
            // RenderTarget2D derives from Texture2D. The game target was unbound by the
            // SetRenderTarget call just above, which XNA requires before a render target can be
            // sampled.
            this.gameTexture = gameScreenTarget;

            // If we are not wide screen, we do not use the full screen target at all. It doesnt matter if its 800x600 or 1000x735, 
            // we are not wide screen, so just draw the original texture at whatever resolution it needs to be.
            if (!Data.IsWidescreen)
            {
                // Without widescreen the game target is used directly, and nothing is drawn into
                // fullScreenTarget this frame.
                base.GraphicsDevice.SetRenderTarget(null);
                this.screenTexture = gameTexture;
                SideBarOffsetX = 0;
            }
            else // We are in Widescreen mode, so we will need to add on our left and right bars
            {
                batch.Begin();

                // Centre of the full-screen target; the game texture is drawn with its own centre
                // as origin, so it lands in the middle.
                Vector2 center = new Vector2(this.fullScreenTarget.Width / 2, this.fullScreenTarget.Height / 2);

                // Bar width comes from the viewport, not from the textures. For example, a
                // 1280-wide viewport gives (1280-800)/2 = 240, and the right bar starts at centre
                // X + 400, just past the game area.
                Rectangle leftbarbounds = new Rectangle(0, 0, (Globals.game.GraphicsDevice.Viewport.Width - 800) / 2, 600);
                Rectangle rightbarbounds = new Rectangle((int)center.X + gameTexture.Width / 2, 0, leftbarbounds.Width, 600);

                batch.Draw(this.leftSide, leftbarbounds, Color.White);
                batch.Draw(this.rightSide, rightbarbounds, Color.White);
                batch.Draw(this.gameTexture, center, null, Color.White, 0.0f, new Vector2(this.gameTexture.Width / 2, this.gameTexture.Height / 2), 1.0f, SpriteEffects.None, 0.0f);

                batch.End();

                // Set the sidebar offset
                SideBarOffsetX = (Globals.game.GraphicsDevice.Viewport.Width - 800) / 2;

                // Unbind the full-screen target so it can be sampled in the final pass.
                base.GraphicsDevice.SetRenderTarget(null);
                this.screenTexture = fullScreenTarget;
            }

            // Final pass: the chosen texture is stretched over the whole viewport in both modes,
            // without preserving its aspect ratio.
            batch.Begin();
            batch.Draw(this.screenTexture, new Rectangle(0, 0, Globals.game.GraphicsDevice.Viewport.Width, Globals.game.GraphicsDevice.Viewport.Height), Color.White);
            batch.End();

            base.Draw(gameTime);
        }

        #endregion

        #region GameState Stack Methods
        /// <summary>
        /// Does nothing, not even setting m_breakUpdate, if the top already has this type.
        /// Otherwise the old top gets Exit but stays on the stack beneath, and PopState will later
        /// call its Enter again.
        /// </summary>
        public void PushState(CWState newState)
        {
            // Exit previous state
            if (m_stateStack.Count >= 1)
            {
                // return if we are already in this state
                if (newState == m_stateStack[m_stateStack.Count - 1].StateType)
                    return;
                
                m_stateStack[m_stateStack.Count - 1].Exit();
            }

            createState(newState);

            // Enter new state
            m_stateStack[m_stateStack.Count - 1].Enter();

            m_breakUpdate = true;
        }

        /// <summary>
        /// Pushes an already-built state without the duplicate-type check; otherwise it runs the
        /// same Exit, Enter and break sequence as the enum overload.
        /// </summary>
        public void PushState(GameState newState)
        {
            if (m_stateStack.Count >= 1)
            {
                m_stateStack[m_stateStack.Count - 1].Exit();
            }

            m_stateStack.Add(newState);

            m_stateStack[m_stateStack.Count - 1].Enter();

            m_breakUpdate = true;
        }

        public GameState PopState()
        {
            // On an empty stack it returns null and leaves m_breakUpdate unchanged.
            if (m_stateStack.Count < 1)
            {
                return null;
            }

            GameState ret = m_stateStack[m_stateStack.Count - 1];
            
            // Exit current state
            m_stateStack[m_stateStack.Count - 1].Exit();

            m_stateStack.RemoveAt((m_stateStack.Count - 1));

            // The state newly on top gets Enter again, so Enter runs each time a state regains the
            // top, not only when it is created.
            if (m_stateStack.Count > 0)
            {
                m_stateStack[m_stateStack.Count - 1].Enter();
            }

            m_breakUpdate = true;

            return ret;
        }

        /// <summary>
        /// Pops until the top has the requested type, or pushes a fresh state if the stack empties.
        /// States passed on the way get Exit and Enter: with [MainMenu, Store, LargeMessageBox],
        /// ReturnTo(MainMenu) exits the message box, enters and exits Store, then enters MainMenu.
        /// If the top already matches, only m_breakUpdate is set.
        /// </summary>
        public void ReturnTo(CWState state)
        {
            while(m_stateStack.Count > 0 && m_stateStack[m_stateStack.Count-1].StateType != state)
            {
                PopState();
            }

            if (m_stateStack.Count == 0)
            {
                PushState(state);
            }
            
            m_breakUpdate = true;
        }

        /// <summary>
        /// Pops every state, with Exit and Enter running as each passes through the top. It then
        /// creates and enters the new state as the only entry, with no duplicate check.
        /// </summary>
        public void ClearStates(CWState newState)
        {
            while (m_stateStack.Count > 0)
            {
                PopState();
            }

            this.createState(newState);

            m_stateStack[m_stateStack.Count - 1].Enter();

            m_breakUpdate = true;
        }
        #endregion

        #region GameState Properties
        
        /// <summary>
        /// The state just below the top. With one state it returns that same state; with an empty
        /// stack the list indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public GameState PreviousState
        {
            get 
            {
                if (m_stateStack.Count >= 2)
                    return m_stateStack[m_stateStack.Count - 2];
                else
                    return m_stateStack[0];
            }
        }
        
        /// <summary>
        /// The top of the stack, or null when the stack is empty.
        /// </summary>
        public GameState CurrentState
        {
            get
            {
                if (m_stateStack.Count > 0)
                {
                    return m_stateStack[m_stateStack.Count - 1];
                }
                
                return null;
            }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Appends a new instance for the enum value without calling Enter; the callers do that.
        /// Every call builds a fresh object, so pushing a type that already sits deeper in the
        /// stack creates a second instance. Values with no case throw.
        /// </summary>
        private void createState(CWState state)
        {
            switch (state)
            {
                case CWState.Logo:
                    m_stateStack.Add(new LogoState(m_game));
                    break;

                case CWState.WeekToRemember:
                    {
                        m_stateStack.Add(new WeekToRememberState(m_game));
                    }
                    break;

                case CWState.EndlessSummer:
                    {
                        m_stateStack.Add(new EndlessSummerState(m_game));
                    }
                    break;

                case CWState.Race:
                    {
                        m_stateStack.Add(new RaceState(m_game));
                    }
                    break;

                case CWState.Credits:
                    {
                        m_stateStack.Add(new CreditsState(m_game));
                    }
                    break;

                case CWState.DayEnd:
                    {
                        m_stateStack.Add(new DayEndState(m_game));
                    }
                    break;

                case CWState.HighScore:
                    {
                        m_stateStack.Add(new HighScoreState(m_game));
                    }
                    break;

                case CWState.LoadGame:
                    {
                        m_stateStack.Add(new LoadGameState(m_game));
                    }
                    break;

                case CWState.MainMenu:
                    {
                        m_stateStack.Add(new MainMenuState(m_game));
                    }
                    break;

                case CWState.NewGame:
                    {
                        m_stateStack.Add(new NewGameState(m_game));
                    }
                    break;

                case CWState.Quit:
                    {
                        m_stateStack.Add(new QuitState(m_game));
                    }
                    break;

                case CWState.SaveGame:
                    {
                        m_stateStack.Add(new SaveGameState(m_game));
                    }
                    break;

                case CWState.Store:
                    {
                        m_stateStack.Add(new StoreState(m_game));
                    }
                    break;

                case CWState.Title:
                    {
                        m_stateStack.Add(new TitleScreenState(m_game));
                    }
                    break;

                case CWState.Options:
                    {
                        m_stateStack.Add(new OptionsState(m_game));
                    }
                    break;
                case CWState.Login:
                    {
                        m_stateStack.Add(new LoginState(m_game));
                    }
                    break;
                case CWState.CreatePlayer:
                    {
                        m_stateStack.Add(new CreatePlayerState(m_game));
                    }
                    break;
                case CWState.ComicStrip:
                    {
                        m_stateStack.Add(new ComicSceneState(m_game));
                    }
                    break;
                case CWState.StoryModeMenu:
                    {
                        m_stateStack.Add(new StoryModeMenuState(m_game));
                    }
                    break;
                case CWState.StoryModeGoals:
                    {
                        m_stateStack.Add(new StoryModeGoalsState(m_game));
                    }
                    break;
                case CWState.StoryModeNewItems:
                    {
                        m_stateStack.Add(new StoryModeNewItemsState(m_game));
                    }
                    break;
                case CWState.StoryModeLevelFailed:
                    {
                        m_stateStack.Add(new StoryModeLevelFailedState(m_game));
                    }
                    break;
                case CWState.StoryModeLevelCompleted:
                    {
                        m_stateStack.Add(new StoryModeLevelCompletedState(m_game));
                    }
                    break;
                case CWState.StoryModeLvl1:
                    {
                        m_stateStack.Add(new StoryModeLvl1State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl2:
                    {
                        m_stateStack.Add(new StoryModeLvl2State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl3:
                    {
                        m_stateStack.Add(new StoryModeLvl3State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl4:
                    {
                        m_stateStack.Add(new StoryModeLvl4State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl5:
                    {
                        m_stateStack.Add(new StoryModeLvl5State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl6:
                    {
                        m_stateStack.Add(new StoryModeLvl6State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl7:
                    {
                        m_stateStack.Add(new StoryModeLvl7State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl8:
                    {
                        m_stateStack.Add(new StoryModeLvl8State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl9:
                    {
                        m_stateStack.Add(new StoryModeLvl9State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl10:
                    {
                        m_stateStack.Add(new StoryModeLvl10State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl11:
                    {
                        m_stateStack.Add(new StoryModeLvl11State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl12:
                    {
                        m_stateStack.Add(new StoryModeLvl12State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl13:
                    {
                        m_stateStack.Add(new StoryModeLvl13State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl14:
                    {
                        m_stateStack.Add(new StoryModeLvl14State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl15:
                    {
                        m_stateStack.Add(new StoryModeLvl15State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl16:
                    {
                        m_stateStack.Add(new StoryModeLvl16State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl17:
                    {
                        m_stateStack.Add(new StoryModeLvl17State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl18:
                    {
                        m_stateStack.Add(new StoryModeLvl18State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl19:
                    {
                        m_stateStack.Add(new StoryModeLvl19State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl20:
                    {
                        m_stateStack.Add(new StoryModeLvl20State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl21:
                    {
                        m_stateStack.Add(new StoryModeLvl21State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl22:
                    {
                        m_stateStack.Add(new StoryModeLvl22State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl23:
                    {
                        m_stateStack.Add(new StoryModeLvl23State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl24:
                    {
                        m_stateStack.Add(new StoryModeLvl24State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl25:
                    {
                        m_stateStack.Add(new StoryModeLvl25State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl26:
                    {
                        m_stateStack.Add(new StoryModeLvl26State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl27:
                    {
                        m_stateStack.Add(new StoryModeLvl27State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl28:
                    {
                        m_stateStack.Add(new StoryModeLvl28State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl29:
                    {
                        m_stateStack.Add(new StoryModeLvl29State(m_game));
                    }
                    break;
                case CWState.StoryModeLvl30:
                    {
                        m_stateStack.Add(new StoryModeLvl30State(m_game));
                    }
                    break;
                case CWState.LargeMessageBox:
                    {
                        m_stateStack.Add(new LargeMessageBoxState(m_game));
                    }
                    break;
                case CWState.NinjaIndexMenu:
                    {
                        m_stateStack.Add(new NijaIndexMenuState(m_game));
                    }
                    break;
                case CWState.NinjaIndex:
                    {
                        m_stateStack.Add(new NinjaIndexState(m_game));
                    }
                    break;
                default:
                    throw new Exception("State not added to switch statement yet!");
            }
        }
        #endregion

        #region InputManager Methods

        /// <summary>
        /// Input goes only to the top state, even when lower states still update because the top
        /// leaves BlockUpdate false. With an empty stack the event is dropped.
        /// </summary>
        void input_NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            if (m_stateStack.Count > 0)
            {
                m_stateStack[m_stateStack.Count - 1].NewButtonPressed(index, button, thumbSticks);
            }
        }

        /// <summary>
        /// Releases use the same top-only routing.
        /// </summary>
        void input_ButtonReleased(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            if (m_stateStack.Count > 0)
            {
                m_stateStack[m_stateStack.Count - 1].ButtonReleased(index, button, thumbSticks);
            }
        }

        /// <summary>
        /// Held buttons use the same top-only routing.
        /// </summary>
        void input_ButtonHeld(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            if (m_stateStack.Count > 0)
            {
                m_stateStack[m_stateStack.Count - 1].ButtonHeld(index, button, thumbSticks);
            }
        }
        #endregion
    }
}
