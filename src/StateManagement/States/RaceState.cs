/*
 * Runs three gameplay modes on top of BaseGameplayState. The race ends when the player dies, goes
 * below zero money or reaches the configured money goal. The endless mode ends when enough cars
 * are destroyed or the base criteria hold. The tutorial replaces the whole frame update and pauses
 * play while a tip chosen by a delayed two-step queue is on screen. Each constructor fills the
 * per-level threshold, ninja-spawn and car-spawn tables and sets the starting level, and the base
 * class drives play through the overridden hooks. The race and endless modes show a description
 * box on their first update and skip it for a game loaded from save data.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using CarWasher.Sound;
using CarWasher.GUI;

namespace CarWasher.StateManagement.States
{
    public class RaceState : BaseGameplayState
    {
        /// <summary>
        /// Starts true on each new instance and is cleared by the first LevelUpdate or by Load, so
        /// the description box appears at most once per instance.
        /// </summary>
        private bool firstUpdate = true;

        public RaceState(CWGame game) : base(game, CWState.Race)
        {
            // Each table below holds ten entries, one for each of the m_numLevels levels, and the
            // first five thresholds are all 0.
            m_numLevels = 10;
            //                   -    Level  1    2     3    4    5    6     7     8     9   10
            m_levelThresholds = new int[] { 0,   0,   0,    0, 0, 500, 750, 1000, 2500, 5000 };

            //Number of seconds between ninja spawns
            m_ninjaSpawnTimes = new int[] { 0,  30, 25, 20, 15, 13, 10, 10, 8, 6 };

            //Number of seconds between car spawns
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };

            // The day limit is int.MaxValue, and this mode ends through its own
            // IsEndGameCriteriaMet override.
            m_gameLevel = 1;
            m_dayLimit = int.MaxValue;

            // The gameplay track starts here, and Enter restarts it only when a menu track has
            // taken over.
            SoundManager.PlayMusic("NormalGameplay01");
        }

        protected override void NewGame()
        {
           
            // The base setup runs first, and then each of the four tools gets exactly one
            // UpgradeTool call.
            base.NewGame();

            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);
        }

        /// <summary>
        /// The goal test is inclusive, so money landing exactly on the goal amount ends the race,
        /// while money of exactly 0 does not.
        /// </summary>
        protected override bool IsEndGameCriteriaMet()
        {
            //If the player dies, reaches 5k, or goes below 0k, end the game.
            return !Globals.player.IsAlive || Globals.player.Money < 0 || Globals.player.Money >= Config.ExtraGameModes.Race_GoalAmount;
        }


        public override void Enter()
        {
            // Contains is a substring test, so any track whose name includes "Menu" is swapped for
            // the gameplay music, and any other track keeps playing without a restart.
            if (SoundManager.CurrentMusicName.Contains("Menu"))
            {
                SoundManager.PlayMusic("NormalGameplay01");
            }

            base.Enter();
        }

        protected override void GameOver()
        {
            //Make the current score
            Globals.currentScore.GameType = CWState.Race;
            Globals.currentScore.Day = m_day;
            // The score records MoneyEarned rather than the current Money balance, together with
            // the day and the time of day reached.
            Globals.currentScore.Money = Globals.player.MoneyEarned;
            Globals.currentScore.Time = m_timeOfDay;

            //End the game
            Globals.currentGame = null;
            m_isGameOver = true;
            m_levelCompleted = true;
        }

        protected override void LevelUpdate(GameTime gameTime)
        {
            // On the first frame this only pushes the description box and skips base.LevelUpdate,
            // so play begins one frame later. The casts below rely on the box just pushed being
            // the current state.
            if (firstUpdate)
            {
                //Show the race description
                Manager.PushState(CWState.LargeMessageBox);
                ((LargeMessageBoxState)Manager.CurrentState).SetTitle("Race To $5,000");
                // Each configured description line becomes its own caption, added with the size
                // argument 18.
                foreach (string str in Config.ExtraGameModes.Race_Description)
                    ((LargeMessageBoxState)Manager.CurrentState).AddCaption(str, 18);

                firstUpdate = false;
            }
            else
            {

            base.LevelUpdate(gameTime);
            }
        }

        public override void Load(GameData saveData)
        {
            base.Load(saveData);
            // Suppresses the description box for a game resumed from save data.
            firstUpdate = false;
        }

        protected override void SetGoalsText() {
            // Race goals show only the day, for example "Day 4".
            m_gui.SetGoalsText("Day " + m_day.ToString());
        }
    }



    public class EndlessSummerState : BaseGameplayState
    {
        private bool firstUpdate = true;
        /// <summary>
        /// The car being watched until it exits. It starts null, and carCounted starts true, so the
        /// first frame adopts whatever car leads.
        /// </summary>
        private Car currentCar = null;
        /// <summary>
        /// True once the watched car's exit has been seen, which lets the watch move on to the next
        /// lead car.
        /// </summary>
        private bool carCounted = true;

        public EndlessSummerState(CWGame game) : base(game, CWState.EndlessSummer)
        {
            m_numLevels = 10;
            //                   -    Level  1    2     3    4    5    6     7     8     9   10
            m_levelThresholds = new int[] { 0,   0,   0,    0, 0, 500, 750, 1000, 2500, 5000 };

            //Number of seconds between ninja spawns
            m_ninjaSpawnTimes = new int[] { 0,  30, 25, 20, 15, 13, 10, 10, 8, 6 };

            //Number of seconds between car spawns
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };

            // This mode starts at level 5 instead of level 1.
            m_gameLevel = 5;
            m_dayLimit = int.MaxValue;

            SoundManager.PlayMusic("NormalGameplay01");
        }


        protected override void NewGame()
        {
            base.NewGame();

            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
            Globals.player.UpgradeTool(ToolType.Polisher, true);
            // UpgradeTool is called twice for the polisher and the waxer but once for the sprayer
            // and the scrubber, where the race mode calls it once for each tool.
            Globals.player.UpgradeTool(ToolType.Polisher, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);
            Globals.player.UpgradeTool(ToolType.Waxer, true);
        }

        public override void Enter()
        {
            if (SoundManager.CurrentMusicName.Contains("Menu"))
            {
                SoundManager.PlayMusic("NormalGameplay01");
            }

            base.Enter();
        }

        protected override void LevelUpdate(GameTime gameTime)
        {
            if (firstUpdate)
            {
                //Show the mode description
                Manager.PushState(CWState.LargeMessageBox);
                ((LargeMessageBoxState)Manager.CurrentState).SetTitle("Endless Summer");
                foreach (string str in Config.ExtraGameModes.EndlessSummer_Description)
                    ((LargeMessageBoxState)Manager.CurrentState).AddCaption(str, 18);

                firstUpdate = false;
            }
            else
            {
                // Trace: with currentCar null, lead car A is adopted and carCounted turns false.
                // When A reaches Exiting, a destroyed A adds one and carCounted turns true, and on
                // the next frame a different lead car B (or null) is adopted. If the lead changes
                // before A exits, carCounted is still false, so A stays watched until it exits.
                if ((Globals.carQueue.LeadCar != currentCar && carCounted) ||
                    currentCar == null)
                {
                    currentCar = Globals.carQueue.LeadCar;
                    carCounted = false;
                }

                if (currentCar != null)
                {
                    if (currentCar.State == CarState.Exiting)
                    {
                        // Only a destroyed car adds to the count. A car exiting in any other
                        // condition just ends the watch.
                        if (currentCar.Cleanliness == Cleanliness.Destroyed)
                        {
                            numCarsDestroyed++;
                        }
                        // An exiting car is no longer LeadCar (only a Washing car is), so once
                        // counted it is replaced on the next frame and counts once.
                        carCounted = true;
                    }
                }

                base.LevelUpdate(gameTime);
            }
        }

        public override void Load(GameData saveData)
        {
            base.Load(saveData);
            // The watch fields keep their starting values, so the first frame after loading adopts
            // the current lead car.
            firstUpdate = false;
        }

        protected override void StoreSaveData()
        {
            base.StoreSaveData();
        }

        protected override bool IsEndGameCriteriaMet()
        {
            // The destroyed-car test is inclusive, and the base end criteria still apply on top of
            // it.
            return numCarsDestroyed >= Config.ExtraGameModes.EndlessSummer_MaximumDestroyedCars || base.IsEndGameCriteriaMet();
        }

        protected override void SetGoalsText() {
            // For example, day 3 with two destroyed cars and a maximum of 5 gives "Day 3   Cars
            // Destroyed 2/5".
            m_gui.SetGoalsText("Day " + m_day.ToString()  + "   Cars Destroyed " + numCarsDestroyed.ToString() + "/" + Config.ExtraGameModes.EndlessSummer_MaximumDestroyedCars.ToString());
        }
    }



//==================================================-
    //Tutorial
    public class TutorialState : BaseGameplayState
    {
        private TipGUI m_tipGUI;
        private bool m_isPaused;
        /// <summary>
        /// Milliseconds counted since the pending tip was chosen. checkTip shows that tip once this
        /// passes 250.
        /// </summary>
        private int m_tipDelayMS;
        /// <summary>
        /// The tip chosen but not yet shown. NONE means no tip is waiting.
        /// </summary>
        private TipType m_newTip = TipType.NONE;
        /// <summary>
        /// One flag per TipType, indexed by the enum's integer value. A set flag blocks that tip
        /// until NewGame clears the flags.
        /// </summary>
        private bool[] m_tipUsed = new bool[20];

        public TutorialState(CWGame game)
            : base(game, CWState.Tutorial)
        {
            m_tipGUI = new TipGUI();
            // Unlike the two other modes, the thresholds rise from 40 upward, and the game has a
            // seven-day limit.
            m_numLevels = 10;
            //                   -    Level  1    2     3    4    5    6     7     8     9   10
            m_levelThresholds = new int[] {  0,   40,   80, 150, 300,500, 750, 1000, 2500, 5000 };

            //Number of seconds between ninja spawns
            m_ninjaSpawnTimes = new int[] {  0,   30,   25,  20,  15, 13, 10,   10,    8,    6 };

            //Number of seconds between car spawns
            m_carSpawnTimes = new int[] {   10,   10,   10,  10,  10, 10, 10,    9,    9,    8 };

            m_gameLevel = 1;
            m_dayLimit = 7;
        }

        public override void Load(GameData saveData)
        {
            // The saved flags replace the whole array, so tips marked shown in the save stay
            // hidden after loading.
            m_tipUsed = saveData.TipsShown;
            base.Load(saveData);
        }

        protected override void NewGame()
        {
            // Builds the tutorial setup here instead of calling base.NewGame: a fresh score,
            // cleared tip flags, the player reset at the east position facing west, every manager
            // emptied, ninja spawning off and a car limit of 8.
            Globals.currentScore = new Score();
            //reset the tips
            for (int i = 0; i < m_tipUsed.Length; i++)
            {
                m_tipUsed[i] = false;
            }

            Globals.player.Reset();
            Globals.player.MoveTo(Data.EastPlayerPosition);
            Globals.player.Face(Direction.West);
            Globals.collisionManager.Clear();
            Globals.projectileManager.Clear();
            Globals.ninjaManager.Clear();
            Globals.ninjaManager.SpawnNinjas = false;
            Globals.upgradeManager.Clear();
            Globals.carQueue.EmptyQueue();
            Globals.carQueue.CarLimit = 8;
            // The handler is set, not added, on each new game, so it replaces the one of an earlier
            // game or tutorial instead of firing beside it.
            Globals.collisionManager.CollisionEvent = new EventHandler(CollisionEventRaised);

            m_nightOverlay.Alpha = 0.0f;
            m_isPaused = false;
            // The day starts at hour 10, and Update clamps the clock at 17.
            m_timeOfDay = 10;
            m_isGameOver = false;
        }

        protected override void DrawGUI(SpriteBatch spriteBatch)
        {
            base.DrawGUI(spriteBatch);
            // The tip is drawn after the base GUI, so it appears over it.
            m_tipGUI.Draw(spriteBatch);   
        }

        public override void Update(GameTime gameTime)
        {
            // After game over, the state stack is cleared back to the main menu. While paused,
            // play resumes only once the tip GUI stops showing a tip. The time and required-tool
            // updates after these branches run every frame in all three cases.
            if (m_isGameOver)
            {
                Manager.ClearStates(CWState.MainMenu);
            }
            else if (m_isPaused)
            {
                if (!m_tipGUI.IsShowingTip)
                {
                    m_isPaused = false;
                }
            }
            else
            {

                if (!Globals.player.IsAlive)
                {
                    // GameOver only sets flags, so the rest of this frame still runs, and the
                    // return to the menu happens on the next Update.
                    GameOver();
                }


                // Ninjas spawn only while the lead car is being washed and stop between cars.
                if (Globals.carQueue.LeadCar != null && Globals.carQueue.LeadCar.State == CarState.Washing)
                {
                    Globals.ninjaManager.SpawnNinjas = true;
                }
                else
                {
                    Globals.ninjaManager.SpawnNinjas = false;
                }


                m_timeOfDay += gameTime.ElapsedGameTime.Milliseconds / m_hourInMS;
                

                // At 17 the clock stops and the queue closes to new cars. The day ends only once
                // no cars are left in the queue.
                if (m_timeOfDay >= 17)
                {
                    m_timeOfDay = 17;
                    Globals.carQueue.IsQueueOpen = false;
                    if (Globals.carQueue.Cars.Count == 0)
                    {
                        EndDay();
                    }
                }

                //Check if we need to increment the game level
                CheckGameLevel();

                // The delay grows on every unpaused frame whether or not a tip is pending, and
                // showTip zeroes it when it picks a new tip.
                m_tipDelayMS += gameTime.ElapsedGameTime.Milliseconds;
                checkTip();

                //Update the car queue 
                Globals.carQueue.Update(gameTime, m_gameLevel);

                // Cleaning needs a lead car that is standing still and a player who is washing.
                // Tool power is divided by 60, so a power of 30 applies 0.5 on each update.
                if (Globals.carQueue.LeadCar != null && !Globals.carQueue.LeadCar.IsMoving)
                {
                    if (Globals.player.IsWashing())
                        {
                            Globals.carQueue.LeadCar.CleanCar(Globals.player.CurrentTool.Type, Globals.player.CurrentTool.Power / 60f, Globals.player.Position);
                        }
                }


                //Update the ninja manager
                Globals.ninjaManager.Update(gameTime, m_gameLevel);
                Globals.projectileManager.Update(gameTime);
                Globals.upgradeManager.Update(gameTime);

                //Update the player
                Globals.player.Update(gameTime);
                
                //Test for collisions
                Globals.collisionManager.TestForCollisions();
                Globals.collisionManager.ResolveCollisions();
            }

            m_gui.SetTime(m_timeOfDay);

            if (Globals.carQueue.LeadCar != null)
            {
                // The required-tool display follows whichever car leads and is hidden when there
                // is none.
                m_gui.SetRequiredTool(Globals.carQueue.LeadCar.GetRequiredTool(), true);
            }
            else
            {
                m_gui.SetRequiredTool(ToolType.None, false);
            }


            m_gui.Update(gameTime);
        }

        public void CollisionEventRaised(object sender, EventArgs args)
        {
            // The collision manager passes the collision type as the sender, so it is cast back
            // here. Only a player hit by a projectile leads to a tip.
            CollisionType collisionType = (CollisionType)sender;

            switch (collisionType)
            {
                case CollisionType.Player_Projectile:
                    showTip(TipType.NINJA_FAIL);
                    break;
                default:
                    break;
            }
        }

        private void checkTip()
        {
            // A tip is shown in two steps: the first showTip call makes it pending, and once more
            // than 250 ms have passed this call repeats it, so the second call displays it. For
            // example, a half-pay lead car seen at 0 ms becomes pending, and its tip appears on
            // the first frame past 250 ms.
            if (m_newTip != TipType.NONE && m_tipDelayMS > 250)
            {
                showTip(m_newTip);
                return;
            }

            // New conditions are checked only when nothing is pending. In one pass the car, ninja
            // and day-end chains can each call showTip, and each call with a different unused tip
            // replaces the pending one, so the last such call wins that pass.
            if (m_newTip == TipType.NONE)
            {
                if (Globals.carQueue.LeadCar != null)
                {
                    // This branch has no used-flag test. While the lead car is half-pay, the rest
                    // of the car chain is skipped even after this tip was shown, and showTip then
                    // does nothing.
                    if (Globals.carQueue.LeadCar.IsHalfPay)
                    {
                        showTip(TipType.CAR_HALFPAY);
                    }
                    else if (!m_tipUsed[(int)TipType.TOOL_HOSE])
                    {
                        // After the half-pay check, the car tips follow a fixed order: hose first,
                        // then required tool, then tips based on the car's cleanliness.
                        showTip(TipType.TOOL_HOSE);
                    }
                    else if (!m_tipUsed[(int)TipType.REQUIRED_TOOL])
                    {
                        showTip(TipType.REQUIRED_TOOL);
                    }
                    else if (Globals.carQueue.LeadCar.Cleanliness == Cleanliness.SlightlyDirty
                        && !m_tipUsed[(int)TipType.TOOL_SPONGE])
                    {
                        showTip(TipType.TOOL_SPONGE);
                    }
                    else if (Globals.carQueue.LeadCar.Cleanliness == Cleanliness.Clean)
                    {
                        if (!m_tipUsed[(int)TipType.CAR_CLEAN])
                        {
                            showTip(TipType.CAR_CLEAN);
                        }
                        else if (!m_tipUsed[(int)TipType.TOOL_POLISH] && Globals.player.HasTool(ToolType.Polisher))
                        {
                            showTip(TipType.TOOL_POLISH);
                        }
                    }
                    else if (Globals.carQueue.LeadCar.Cleanliness == Cleanliness.ReallyClean)
                    {
                        if (!m_tipUsed[(int)TipType.CAR_REALLYCLEAN])
                        {
                            showTip(TipType.CAR_REALLYCLEAN);
                        }
                        else if (!m_tipUsed[(int)TipType.TOOL_WAX] && Globals.player.HasTool(ToolType.Waxer))
                        {
                            showTip(TipType.TOOL_WAX);
                        }
                    }
                    else if (Globals.carQueue.LeadCar.Cleanliness == Cleanliness.SparklingClean
                        && !m_tipUsed[(int)TipType.CAR_SPARKLINGCLEAN])
                    {
                        showTip(TipType.CAR_SPARKLINGCLEAN);
                    }
                }

                // At most one ninja tip is chosen per pass, in this order of ninja types.
                if (!m_tipUsed[(int)TipType.NINJA_BALLOON] 
                    && (Globals.ninjaManager.IsNinjaAlive(NinjaType.WaterBalloon)))
                {
                    showTip(TipType.NINJA_BALLOON);
                }
                else if (!m_tipUsed[(int)TipType.NINJA_CAR] && Globals.ninjaManager.IsNinjaAlive(NinjaType.MudCar))
                {
                    showTip(TipType.NINJA_CAR);
                }
                else if (!m_tipUsed[(int)TipType.NINJA_EXTREMECAR] && Globals.ninjaManager.IsNinjaAlive(NinjaType.ExtremeMudCar))
                {
                    showTip(TipType.NINJA_EXTREMECAR);
                }
                else if (!m_tipUsed[(int)TipType.NINJA_SHURIKEN] && Globals.ninjaManager.IsNinjaAlive(NinjaType.Shuriken))
                {
                    showTip(TipType.NINJA_SHURIKEN);
                }
                else if (!m_tipUsed[(int)TipType.NINJA_SMOKE] && Globals.ninjaManager.IsNinjaAlive(NinjaType.SmokeBomb))
                {
                    showTip(TipType.NINJA_SMOKE);
                }
                else if (!m_tipUsed[(int)TipType.NINJA_FLAME] && Globals.ninjaManager.IsNinjaAlive(NinjaType.Flame))
                {
                    showTip(TipType.NINJA_FLAME);
                }
                else if (!m_tipUsed[(int)TipType.NINJA_SWORD] && Globals.ninjaManager.IsNinjaAlive(NinjaType.Sword))
                {
                    showTip(TipType.NINJA_SWORD);
                }

                // DAY_END_2 can come only after DAY_END_1 has been used: at 16.96 with neither
                // shown, the first branch is taken.
                if (!m_tipUsed[(int)TipType.DAY_END_1] && m_timeOfDay > 16)
                {
                    showTip(TipType.DAY_END_1);
                }
                else if (!m_tipUsed[(int)TipType.DAY_END_2] && m_timeOfDay > 16.95f)
                {
                    showTip(TipType.DAY_END_2);
                }
            }
        }

        private void showTip(TipType tipType)
        {
            // Calls for NONE or for a tip already shown do nothing, so a condition that keeps
            // holding does not retrigger its tip.
            if (tipType == TipType.NONE)
            {
                return;
            }

            if (m_tipUsed[(int)tipType])
            {
                return;
            }

            // A different tip becomes pending and restarts the delay. The same tip a second time
            // is displayed: it is marked used, play pauses until the tip GUI closes it, and the
            // pending slot is cleared.
            if (m_newTip != tipType)
            {
                m_newTip = tipType;
                m_tipDelayMS = 0;
            }
            else
            {           
                m_tipUsed[(int)m_newTip] = true;
                m_isPaused = true;
                m_tipGUI.SetTip(m_newTip);
                m_newTip = TipType.NONE;
            }
        }

        protected override void EndDay()
        {
            // Clears the tip pause first, so the next day starts unpaused.
            m_isPaused = false;
            base.EndDay();
        }

        protected override void GameOver()
        {
            //End the game
            Globals.currentGame = null;
            m_isGameOver = true;
            m_levelCompleted = true;
        }
    }
}
