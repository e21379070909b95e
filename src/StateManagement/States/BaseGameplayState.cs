using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.Graphics;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// One car-wash game: the day runs from opening until 17:00, the lot is emptied and the day
    /// ends. Subclasses set the level tables in their constructors and add their own rules in the
    /// virtual hooks. Enter runs again after every overlay and on Resume, so the game is set up
    /// only on the first Enter (NewGame) or by Load.
    /// </summary>
    /// <remarks>
    /// Controller (the PC keys from the tutorial tips in brackets):
    /// left stick or DPad - walk to the spot on that side of the car (W A S D);
    /// right stick - aim the tool that way (arrow keys);
    /// left / right shoulder - previous / next tool (Q / E);
    /// A - tell the customer the car is done and take the pay (Space);
    /// Start or Back - pause to the main menu below, where Resume Game comes back.
    /// Washing needs no button: the tool cleans the lead car while it is aimed at it.
    /// </remarks>
    public abstract class BaseGameplayState : GameState
    {
        #region Members
        /// <summary>
        /// One game hour lasts a real minute, as in BleachersUpgrade.
        /// </summary>
        protected const float m_hourInMS = 60000f;
        private const float m_openingTime = 10f;
        private const float m_closingTime = 17f;
        /// <summary>
        /// The night overlay starts darkening here and reaches m_nightAlpha at closing time.
        /// </summary>
        private const float m_eveningTime = 15f;
        private const float m_nightAlpha = 0.5f;

        protected int m_numLevels;
        /// <summary>
        /// Money earned needed for each game level: level L + 1 is reached at
        /// m_levelThresholds[L], so a level's entry sits at index L - 1.
        /// </summary>
        protected int[] m_levelThresholds;
        /// <summary>
        /// Seconds between ninjas for each game level, handed to the ninja manager.
        /// </summary>
        protected int[] m_ninjaSpawnTimes;
        /// <summary>
        /// Seconds between cars for each game level, at index level - 1.
        /// </summary>
        protected int[] m_carSpawnTimes;
        protected int m_gameLevel;
        /// <summary>
        /// The game ends when this day is over. Story levels leave it 0: their one day ends it.
        /// </summary>
        protected int m_dayLimit;
        protected int m_day;
        protected float m_timeOfDay;
        /// <summary>
        /// Set by GameOver; the next Update saves the score and leaves to the main menu.
        /// </summary>
        protected bool m_isGameOver;
        protected bool m_levelCompleted;
        protected GUI.InGameGUI m_gui;
        protected Sprite m_nightOverlay;
        /// <summary>
        /// Counted by Endless Summer and kept in saves as GameData.NumCarsDestroyed.
        /// </summary>
        protected int numCarsDestroyed;

        private SpriteBatch m_spriteBatch;
        private Sprite m_background;
        private bool m_isStarted;
        /// <summary>
        /// GameData.ID of this game's save, so saving again replaces it.
        /// </summary>
        private int m_saveID;
        #endregion

        #region Properties
        public int Day
        {
            get { return m_day; }
        }

        public float TimeOfDay
        {
            get { return m_timeOfDay; }
        }

        public bool HasCompletedLevel
        {
            get { return m_levelCompleted; }
        }
        #endregion

        #region Constructors
        protected BaseGameplayState(CWGame game, CWState stateType)
            : base(game, stateType, true, true)
        {
            m_spriteBatch = new SpriteBatch(game.GraphicsDevice);
            // The same lot the credits drive their cars across.
            m_background = new Sprite(Globals.textureManager.LoadTexture("Graphics\\CWBackground"));
            // Black over the whole 800x600 game screen; its alpha is the darkness.
            m_nightOverlay = new Sprite(Globals.textureManager.CreateTexture(800, 600, Color.Black));
            m_gui = new GUI.InGameGUI();

            // Levels set their ninja spawn rates in their constructors, which run after this one.
            Globals.ninjaManager.ResetSpawnRates();
        }
        #endregion

        #region GameState Methods
        public override void Enter()
        {
            if (!m_isStarted)
            {
                m_isStarted = true;
                Globals.currentGame = this;
                NewGame();
            }
        }

        /// <summary>
        /// The tool cues are paused while something else is on top, and the game is copied into
        /// Data.CurrentGameData so the main menu's Save Game can store it.
        /// </summary>
        public override void Exit()
        {
            Globals.player.StopSounds();
            StoreSaveData();
        }

        public override void Update(GameTime gameTime)
        {
            if (m_isGameOver)
            {
                Data.SaveNewHighScore(Globals.currentScore);
                Manager.ClearStates(CWState.MainMenu);
                return;
            }

            LevelUpdate(gameTime);

            SetGoalsText();
            m_gui.SetTime(m_timeOfDay);

            if (Globals.carQueue.LeadCar != null)
            {
                m_gui.SetRequiredTool(Globals.carQueue.LeadCar.GetRequiredTool(), true);
            }
            else
            {
                m_gui.SetRequiredTool(ToolType.None, false);
            }

            m_gui.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            m_background.Draw(m_spriteBatch);
            Globals.upgradeManager.Draw(m_spriteBatch);
            Globals.carQueue.Draw(m_spriteBatch);
            Globals.ninjaManager.EarlyDraw(m_spriteBatch);
            Globals.player.Draw(m_spriteBatch);
            Globals.ninjaManager.Draw(m_spriteBatch);
            Globals.projectileManager.Draw(m_spriteBatch);
            Globals.upgradeManager.LateDraw(m_spriteBatch);
            m_nightOverlay.Draw(m_spriteBatch);

            DrawGUI(m_spriteBatch);

            m_spriteBatch.End();
        }

        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            switch (button)
            {
                case Buttons.DPadUp:
                case Buttons.LeftThumbstickUp:
                    Globals.player.MoveTo(Data.NorthPlayerPosition);
                    break;
                case Buttons.DPadDown:
                case Buttons.LeftThumbstickDown:
                    Globals.player.MoveTo(Data.SouthPlayerPosition);
                    break;
                case Buttons.DPadRight:
                case Buttons.LeftThumbstickRight:
                    Globals.player.MoveTo(Data.EastPlayerPosition);
                    break;
                case Buttons.DPadLeft:
                case Buttons.LeftThumbstickLeft:
                    Globals.player.MoveTo(Data.WestPlayerPosition);
                    break;

                case Buttons.RightThumbstickUp:
                    Globals.player.Face(Direction.North);
                    break;
                case Buttons.RightThumbstickDown:
                    Globals.player.Face(Direction.South);
                    break;
                case Buttons.RightThumbstickRight:
                    Globals.player.Face(Direction.East);
                    break;
                case Buttons.RightThumbstickLeft:
                    Globals.player.Face(Direction.West);
                    break;

                case Buttons.LeftShoulder:
                    Globals.player.PrevTool();
                    break;
                case Buttons.RightShoulder:
                    Globals.player.NextTool();
                    break;

                case Buttons.A:
                    if (Globals.carQueue.LeadCar != null)
                    {
                        Globals.carQueue.LeadCar.FinishCar();
                    }
                    break;

                case Buttons.Start:
                case Buttons.Back:
                    Manager.PopState();
                    break;
            }
        }
        #endregion

        #region Game Methods
        /// <summary>
        /// Starts a fresh game; called once, from the first Enter.
        /// </summary>
        protected virtual void NewGame()
        {
            resetGame();

            // An ID none of the player's saves uses yet.
            m_saveID = 0;
            foreach (GameData saveData in Data.CurrentPlayer.GameData)
            {
                if (saveData.ID >= m_saveID)
                {
                    m_saveID = saveData.ID + 1;
                }
            }
        }

        /// <summary>
        /// Restores a saved game at the opening of its saved day.
        /// </summary>
        public virtual void Load(GameData saveData)
        {
            m_isStarted = true;
            Globals.currentGame = this;
            resetGame();

            m_saveID = saveData.ID;
            m_day = saveData.Day;
            // Money first: raising it also counts as earnings, which MoneyEarned then replaces.
            Globals.player.Money = saveData.Money;
            Globals.player.MoneyEarned = saveData.MoneyEarned;
            loadToolLevel(ToolType.Sprayer, saveData.SprayerLevel);
            loadToolLevel(ToolType.Scrubber, saveData.ScrubberLevel);
            loadToolLevel(ToolType.Polisher, saveData.PolisherLevel);
            loadToolLevel(ToolType.Waxer, saveData.WaxerLevel);
            numCarsDestroyed = saveData.NumCarsDestroyed;

            foreach (UpgradeType upgrade in saveData.Upgrades)
            {
                Globals.upgradeManager.AddUpgrade(upgrade);
            }
        }

        /// <summary>
        /// Copies the game into Data.CurrentGameData, where SaveGameState stores it in the
        /// player's profile.
        /// </summary>
        protected virtual void StoreSaveData()
        {
            GameData saveData = new GameData();
            saveData.GameType = StateType;
            saveData.ID = m_saveID;
            saveData.Day = m_day;
            saveData.Money = Globals.player.Money;
            saveData.MoneyEarned = Globals.player.MoneyEarned;
            saveData.SprayerLevel = Globals.player.GetToolLevel(ToolType.Sprayer);
            saveData.ScrubberLevel = Globals.player.GetToolLevel(ToolType.Scrubber);
            saveData.PolisherLevel = Globals.player.GetToolLevel(ToolType.Polisher);
            saveData.WaxerLevel = Globals.player.GetToolLevel(ToolType.Waxer);
            saveData.NumCarsDestroyed = numCarsDestroyed;
            saveData.Upgrades = Globals.upgradeManager.GetUpgradeTypes();

            Data.CurrentGameData = saveData;
        }

        /// <summary>
        /// One frame of play; Update calls it while this state is on top and the game is running.
        /// </summary>
        protected virtual void LevelUpdate(GameTime gameTime)
        {
            if (IsEndGameCriteriaMet())
            {
                GameOver();
                return;
            }

            m_timeOfDay += gameTime.ElapsedGameTime.Milliseconds / m_hourInMS;

            // At closing time no more cars enter; the day ends once the lot is empty.
            if (m_timeOfDay >= m_closingTime)
            {
                m_timeOfDay = m_closingTime;
                Globals.carQueue.IsQueueOpen = false;
                if (Globals.carQueue.Cars.Count == 0)
                {
                    EndDay();
                }
            }

            m_nightOverlay.Alpha = MathHelper.Clamp((m_timeOfDay - m_eveningTime) / (m_closingTime - m_eveningTime), 0f, 1f) * m_nightAlpha;

            CheckGameLevel();

            Globals.carQueue.Update(gameTime, m_gameLevel);

            // The tool works on the lead car while it stands still and the player aims at it.
            if (Globals.carQueue.LeadCar != null && !Globals.carQueue.LeadCar.IsMoving)
            {
                if (Globals.player.IsWashing())
                {
                    Globals.carQueue.LeadCar.CleanCar(Globals.player.CurrentTool.Type, Globals.player.CurrentTool.Power / 60f, Globals.player.Position);
                }
            }

            Globals.ninjaManager.Update(gameTime, m_gameLevel);
            Globals.projectileManager.Update(gameTime);
            Globals.upgradeManager.Update(gameTime);
            Globals.player.Update(gameTime);

            Globals.collisionManager.TestForCollisions();
            Globals.collisionManager.ResolveCollisions();
        }

        /// <summary>
        /// Called from LevelUpdate at closing time once the lot is empty: the last day ends the
        /// game, any other day moves to the next morning under the day-end menu.
        /// </summary>
        protected virtual void EndDay()
        {
            if (m_day >= m_dayLimit || IsEndGameCriteriaMet())
            {
                GameOver();
            }
            else
            {
                m_day++;
                m_timeOfDay = m_openingTime;
                Globals.carQueue.IsQueueOpen = true;
                Manager.PushState(CWState.DayEnd);
            }
        }

        /// <summary>
        /// Checked every frame and at the end of each day. The base ends the game when the player
        /// is dead.
        /// </summary>
        protected virtual bool IsEndGameCriteriaMet()
        {
            return !Globals.player.IsAlive;
        }

        /// <summary>
        /// Records the score and ends the game.
        /// </summary>
        protected virtual void GameOver()
        {
            Globals.currentScore.GameType = StateType;
            Globals.currentScore.Day = m_day;
            Globals.currentScore.Money = Globals.player.MoneyEarned;
            Globals.currentScore.Time = m_timeOfDay;

            Globals.currentGame = null;
            m_isGameOver = true;
            m_levelCompleted = true;
        }

        /// <summary>
        /// Called every Update to refresh the goals bar.
        /// </summary>
        protected virtual void SetGoalsText()
        {
            m_gui.SetGoalsText("Day " + m_day.ToString());
        }

        /// <summary>
        /// Drawn last, over the night overlay, inside Draw's sprite batch.
        /// </summary>
        protected virtual void DrawGUI(SpriteBatch spriteBatch)
        {
            m_gui.Draw(spriteBatch);
        }

        /// <summary>
        /// Raises the game level while the money earned reaches the next threshold, and sets the
        /// car spawn time for the level.
        /// </summary>
        protected void CheckGameLevel()
        {
            while (m_gameLevel < m_numLevels && Globals.player.MoneyEarned >= m_levelThresholds[m_gameLevel])
            {
                m_gameLevel++;
            }

            Globals.carQueue.SpawnTime = m_carSpawnTimes[m_gameLevel - 1];
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Empties the lot and the managers and puts the player and the clock at the start of day
        /// one.
        /// </summary>
        private void resetGame()
        {
            Globals.currentScore = new Score();

            Globals.player.Reset();
            Globals.player.MoveTo(Data.EastPlayerPosition);
            Globals.player.Face(Direction.West);
            Globals.collisionManager.Clear();
            Globals.projectileManager.Clear();
            Globals.ninjaManager.Clear();
            Globals.ninjaManager.SpawnTimes = m_ninjaSpawnTimes;
            Globals.upgradeManager.Clear();
            Globals.carQueue.ResetCarQueue();

            m_nightOverlay.Alpha = 0.0f;
            m_day = 1;
            m_timeOfDay = m_openingTime;
            m_isGameOver = false;
            m_levelCompleted = false;
            numCarsDestroyed = 0;
        }

        /// <summary>
        /// Upgrades a tool from its reset level to the saved one.
        /// </summary>
        private void loadToolLevel(ToolType toolType, int level)
        {
            for (int i = Globals.player.GetToolLevel(toolType); i < level; i++)
            {
                Globals.player.UpgradeTool(toolType, true);
            }
        }
        #endregion
    }
}
