using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CarWasher.Ninjas;
using CarWasher.StateManagement;
using CarWasher.StateManagement.States;
using Xunit;

namespace CarWasher.Tests
{
    /// <summary>
    /// The car-wash day, the store, the three extra modes, saving and loading, pausing.
    /// Each test puts the profile back as it found it, so the start test still sees a new player.
    /// </summary>
    [Collection("Game")]
    public class GameplayTests : IDisposable
    {
        /// <summary>
        /// Three times the game's own step. Cars drive a fixed distance per update, so much larger
        /// steps fill the road with cars faster than they can leave it and the lot never empties.
        /// </summary>
        const double FastStepMS = 50;
        /// <summary>
        /// A step of just under a second, for the timers updated on their own: the game reads
        /// ElapsedGameTime.Milliseconds, which is 0 for a whole second.
        /// </summary>
        const double SecondStepMS = 999;

        readonly GameFixture m_game;
        readonly PlayerData m_profile;
        readonly List<GameData> m_saves;

        public GameplayTests(GameFixture game)
        {
            m_game = game;
            StartTests.ToMainMenu(m_game);
            m_profile = m_game.Run(() => Data.CurrentPlayer);
            m_saves = new List<GameData>(m_profile.GameData);
        }

        public void Dispose()
        {
            m_game.Run(() =>
            {
                PlayerData data = Data.CurrentPlayer;
                data.ExtraModeOneUnlocked = m_profile.ExtraModeOneUnlocked;
                data.ExtraModeTwoUnlocked = m_profile.ExtraModeTwoUnlocked;
                data.ExtraModeThreeUnlocked = m_profile.ExtraModeThreeUnlocked;
                data.GameData = m_saves;
                Data.CurrentPlayer = data;
                Globals.currentGame = null;
                m_game.Manager.ClearStates(CWState.MainMenu);
            });
        }

        #region Helpers
        /// <summary>
        /// The text of the goals bar the running game shows.
        /// </summary>
        static string GoalsText(BaseGameplayState state)
        {
            return StoryTests.Read<string>(StoryTests.Read<object>(state, "m_gui"), "m_goalsText");
        }

        /// <summary>
        /// Unlocks the three extra modes in the profile, as the story does (day 16 unlocks the
        /// first), and rebuilds the main menu, which reads the flags when it is built.
        /// </summary>
        void UnlockExtraModes()
        {
            m_game.Run(() =>
            {
                PlayerData data = Data.CurrentPlayer;
                data.ExtraModeOneUnlocked = true;
                data.ExtraModeTwoUnlocked = true;
                data.ExtraModeThreeUnlocked = true;
                Data.CurrentPlayer = data;
                m_game.Manager.ClearStates(CWState.MainMenu);
            });
            m_game.Frames(1);
        }

        /// <summary>
        /// Starts a mode over the main menu as Extra Modes does, and closes its intro box.
        /// </summary>
        BaseGameplayState StartMode(CWState mode)
        {
            m_game.Run(() =>
            {
                m_game.Manager.ClearStates(CWState.MainMenu);
                m_game.Manager.PushState(mode);
            });
            m_game.Frames(1);
            Assert.Equal(CWState.LargeMessageBox, m_game.Top.StateType);
            m_game.Press(Buttons.A);
            Assert.Equal(mode, m_game.Top.StateType);
            return (BaseGameplayState)m_game.Top;
        }

        /// <summary>
        /// Runs frames until the condition holds or the frame budget is spent; returns whether it
        /// held.
        /// </summary>
        bool RunUntil(Func<bool> condition, int maxFrames, double stepMS = 1000.0 / 60.0)
        {
            for (int i = 0; i < maxFrames; i += 100)
            {
                if (m_game.Run(condition))
                    return true;
                m_game.Frames(100, stepMS);
            }
            return m_game.Run(condition);
        }

        /// <summary>
        /// Waits until a car stands still in the wash.
        /// </summary>
        bool WaitForLeadCar(int maxFrames = 6000)
        {
            return RunUntil(() => Globals.carQueue.LeadCar != null && !Globals.carQueue.LeadCar.IsMoving, maxFrames);
        }
        #endregion

        /// <summary>
        /// An extra mode starts from the main menu through Extra Modes, shows its intro box,
        /// and once the box is closed a car comes through the queue into the wash.
        /// </summary>
        [Fact]
        public void ExtraModeStartsFromTheMainMenuAndACarDrivesIntoTheWash()
        {
            UnlockExtraModes();
            Assert.Equal("Extra Modes", m_game.Run(() => StartTests.MenuItems(m_game.Manager.CurrentState)[1].ItemText));

            MenuTests.Choose(m_game, "Extra Modes");
            Assert.Equal(CWState.NewGame, m_game.Top.StateType);
            MenuTests.Choose(m_game, "A Week To Remember");

            Assert.Equal(CWState.LargeMessageBox, m_game.Top.StateType);
            Assert.Equal("A Week To Remember", m_game.Run(() => StoryTests.Read<string>(m_game.Manager.CurrentState, "titleText")));
            m_game.Press(Buttons.A);

            GameState game = m_game.Top;
            Assert.Equal(CWState.WeekToRemember, game.StateType);
            Assert.Same(game, m_game.Run(() => Globals.currentGame));
            Assert.Equal(1, ((BaseGameplayState)game).Day);

            Assert.True(WaitForLeadCar(), "no car reached the wash");
            Assert.Equal(Waypoints.WashingStation, m_game.Run(() => Globals.carQueue.LeadCar.Center));
            Assert.Same(game, m_game.Top);
        }

        /// <summary>
        /// The car in the wash is washed with the controller (walk to each side, face the car,
        /// pick the tool it needs) until it is clean, and A takes its pay.
        /// </summary>
        [Fact]
        public void ACarIsWashedCleanWithTheControllerAndPays()
        {
            StartMode(CWState.WeekToRemember);
            Assert.True(WaitForLeadCar(), "no car reached the wash");
            Car car = m_game.Run(() => Globals.carQueue.LeadCar);

            Buttons[][] sides =
            {
                new[] { Buttons.DPadRight, Buttons.RightThumbstickLeft },
                new[] { Buttons.DPadUp, Buttons.RightThumbstickDown },
                new[] { Buttons.DPadLeft, Buttons.RightThumbstickRight },
                new[] { Buttons.DPadDown, Buttons.RightThumbstickUp },
            };
            for (int round = 0; round < 40 && m_game.Run(() => car.Cleanliness < Cleanliness.Clean); round++)
            {
                foreach (Buttons[] side in sides)
                {
                    m_game.Press(side[0]);
                    m_game.Press(side[1]);
                    for (int i = 0; i < 4 && m_game.Run(() => Globals.player.CurrentTool.Type != car.GetRequiredTool()); i++)
                    {
                        m_game.Press(Buttons.RightShoulder);
                    }
                    // Three quarters of a second: each side must take 10 points of the right tool
                    // before the car's cleanliness can move to the next band.
                    m_game.Frames(45);
                }
            }
            Assert.True(m_game.Run(() => car.Cleanliness >= Cleanliness.Clean && car.Cleanliness != Cleanliness.Destroyed), "the car was not washed clean");
            Assert.Equal(0, m_game.Run(() => Globals.player.Money));

            m_game.Press(Buttons.A);

            Assert.True(m_game.Run(() => Globals.player.Money) > 0);
            Assert.True(m_game.Run(() => car.HasPayed));
            Assert.NotEqual(CarState.Washing, m_game.Run(() => car.State));
        }

        /// <summary>
        /// The day runs to 17:00, the lot empties and the day-end screen opens; Keep Going
        /// returns to the same game on day 2 in the morning.
        /// </summary>
        [Fact]
        public void TheDayEndsAtFiveIntoTheDayEndScreenAndKeepGoingStartsDayTwo()
        {
            BaseGameplayState game = StartMode(CWState.WeekToRemember);

            // At 17:00 the clock stops and no more cars come in; the day ends once the lot is empty.
            Assert.True(RunUntil(() => m_game.Manager.CurrentState != game || game.TimeOfDay >= 17f, 20000, FastStepMS), "the clock did not reach 17:00");
            Assert.Same(game, m_game.Top);
            Assert.Equal(17f, game.TimeOfDay);
            Assert.False(m_game.Run(() => Globals.carQueue.IsQueueOpen));
            Assert.True(RunUntil(() => m_game.Manager.CurrentState.StateType == CWState.DayEnd, 20000, FastStepMS), "the day did not end");
            Assert.Same(game, m_game.Run(() => m_game.Manager.PreviousState));
            Assert.Empty(m_game.Run(() => Globals.carQueue.Cars));

            m_game.Press(Buttons.A);

            Assert.Same(game, m_game.Top);
            Assert.Equal(2, game.Day);
            Assert.InRange(game.TimeOfDay, 10f, 10.01f);
            m_game.Frames(60);
            Assert.Same(game, m_game.Top);
            Assert.True(game.TimeOfDay > 10f && game.TimeOfDay < 11f);
        }

        /// <summary>
        /// Go Shopping opens the store, which sells a tool level and an upgrade for money;
        /// both are there when play goes on, and the sprinkler bought sprays the waiting car.
        /// </summary>
        [Fact]
        public void TheStoreSellsAToolLevelAndAnUpgrade()
        {
            // The day's own way to the day-end screen is the day-end test's.
            BaseGameplayState game = StartMode(CWState.WeekToRemember);
            m_game.Run(() =>
            {
                Globals.player.Money = 1000;
                m_game.Manager.PushState(CWState.DayEnd);
            });
            m_game.Frames(1);

            m_game.Press(Buttons.DPadDown);
            m_game.Press(Buttons.A);
            Assert.Equal(CWState.Store, m_game.Top.StateType);

            // Slot 1 offers the sprayer's next level: the High Capacity Hose, $100.
            Assert.Equal(2, m_game.Run(() => Globals.player.GetToolLevel(ToolType.Sprayer)));
            m_game.Press(Buttons.A);
            Assert.Equal(3, m_game.Run(() => Globals.player.GetToolLevel(ToolType.Sprayer)));
            Assert.Equal(900, m_game.Run(() => Globals.player.Money));

            // See More Stuff, then the car wash add-on slot above it: the Sprinkler, $150.
            m_game.Press(Buttons.DPadDown);
            m_game.Press(Buttons.DPadDown);
            m_game.Press(Buttons.DPadDown);
            m_game.Press(Buttons.A);
            m_game.Press(Buttons.DPadUp);
            m_game.Press(Buttons.A);
            Assert.True(m_game.Run(() => Globals.upgradeManager.HasUpgrade(UpgradeType.Sprinkler)));
            Assert.Equal(750, m_game.Run(() => Globals.player.Money));

            // Enough Shopping, then Keep Going above Go Shopping.
            m_game.Press(Buttons.DPadDown);
            m_game.Press(Buttons.DPadDown);
            m_game.Press(Buttons.A);
            Assert.Equal(CWState.DayEnd, m_game.Top.StateType);
            m_game.Press(Buttons.DPadUp);
            m_game.Press(Buttons.A);
            Assert.Same(game, m_game.Top);

            m_game.Frames(10);
            Assert.Equal(30, m_game.Run(() => Globals.player.CurrentTool.Power));
            Assert.True(m_game.Run(() => Globals.upgradeManager.HasUpgrade(UpgradeType.Sprinkler)));
            Assert.Equal(750, m_game.Run(() => Globals.player.Money));

            // The sprinkler sprays the dirty car waiting behind the one in the wash.
            m_game.Run(() => Globals.ninjaManager.SpawnNinjas = false);
            Assert.True(RunUntil(() => Globals.carQueue.GetCarInQueue(1) != null && !Globals.carQueue.GetCarInQueue(1).IsMoving, 20000), "no car waited behind the wash");
            Car waiting = m_game.Run(() => Globals.carQueue.GetCarInQueue(1));
            m_game.Run(() => waiting.ModifyCleanliness(500 - waiting.CleanlinessValue));
            m_game.Frames(120);
            Assert.InRange(m_game.Run(() => waiting.CleanlinessValue), 470f, 490f);
        }

        /// <summary>
        /// Race To $5,000 ends when the money reaches $5,000, back to the main menu, and its
        /// score is listed under High Scores (kept in memory with no storage device).
        /// </summary>
        [Fact]
        public void RaceEndsAtFiveThousandAndItsScoreIsListedUnderHighScores()
        {
            UnlockExtraModes();
            BaseGameplayState game = StartMode(CWState.Race);

            m_game.Run(() => Globals.player.Money = 4999);
            m_game.Frames(5);
            Assert.Same(game, m_game.Top);

            m_game.Run(() => Globals.player.Money = 5000);
            m_game.Frames(2);

            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            Assert.True(game.HasCompletedLevel);
            Assert.Null(m_game.Run(() => Globals.currentGame));
            List<Score> scores = m_game.Run(() => { List<Score> table; Data.GetHighScoreData(CWState.Race, out table); return table; });
            Assert.Contains(scores, score => score.Money == 5000 && score.Day == 1 && score.PlayerName == Environment.UserName);

            // With no storage device the table lives in memory, and a new score stays listed.
            m_game.Run(() =>
            {
                FieldInfo device = typeof(Data).GetField("storageDevice", BindingFlags.NonPublic | BindingFlags.Static);
                FieldInfo loaded = typeof(Data).GetField("isScoreDataInitialized", BindingFlags.NonPublic | BindingFlags.Static);
                object drive = device.GetValue(null);
                device.SetValue(null, null);
                loaded.SetValue(null, false);
                Score score = new Score();
                score.GameType = CWState.Race;
                score.Money = 6000;
                Data.SaveNewHighScore(score);
                List<Score> table;
                Data.GetHighScoreData(CWState.Race, out table);
                device.SetValue(null, drive);
                loaded.SetValue(null, false);
                Assert.Contains(score, table);
            });

            MenuTests.Choose(m_game, "High Scores");
            Assert.Equal(CWState.HighScore, m_game.Top.StateType);
            m_game.Press(Buttons.DPadRight);
            List<string> shown = m_game.Run(() => StoryTests.Read<List<GUI.Caption>>(m_game.Manager.CurrentState, "m_text").ConvertAll(caption => caption.Text));
            Assert.Contains("5000", shown);
        }

        /// <summary>
        /// Endless Summer goes on through four destroyed cars and ends on the fifth, with its
        /// score listed for the mode. A on a wreck pays nothing; the wreck leaves when its wait is
        /// over.
        /// </summary>
        [Fact]
        public void EndlessSummerEndsOnTheFifthDestroyedCar()
        {
            BaseGameplayState game = StartMode(CWState.EndlessSummer);
            // This mode's waxer brings sword ninjas, which would end the game by killing the player.
            m_game.Run(() => Globals.ninjaManager.SpawnNinjas = false);

            for (int destroyed = 1; destroyed <= 5; destroyed++)
            {
                Assert.True(WaitForLeadCar(), "no car reached the wash");
                Car wreck = m_game.Run(() => Globals.carQueue.LeadCar);
                int money = m_game.Run(() => { wreck.DestroyCar(); return Globals.player.Money; });
                m_game.Press(Buttons.A);
                Assert.Equal(money, m_game.Run(() => Globals.player.Money));
                Assert.Equal(CarState.Washing, m_game.Run(() => wreck.State));
                // The wreck's wait (up to 1.5 x 125 s) is run through on the car alone, so the
                // day's clock does not close the wash first.
                m_game.Run(() =>
                {
                    TimeSpan total = TimeSpan.Zero;
                    for (int i = 0; i < 200 && wreck.State == CarState.Washing; i++)
                    {
                        total += TimeSpan.FromMilliseconds(SecondStepMS);
                        wreck.Update(new GameTime(total, TimeSpan.FromMilliseconds(SecondStepMS)));
                    }
                });
                Assert.Equal(CarState.Finished, m_game.Run(() => wreck.State));
                m_game.Frames(3);
                if (destroyed < 5)
                {
                    Assert.Same(game, m_game.Top);
                    Assert.EndsWith("Cars Destroyed " + destroyed + "/5", m_game.Run(() => GoalsText(game)));
                }
            }

            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            Assert.True(m_game.Run(() => Globals.player.IsAlive));
            List<Score> scores = m_game.Run(() => { List<Score> table; Data.GetHighScoreData(CWState.EndlessSummer, out table); return table; });
            Score last = m_game.Run(() => Globals.currentScore);
            Assert.Contains(scores, score => score.Money == last.Money && score.Day == last.Day && score.Time == last.Time);
        }

        /// <summary>
        /// Save Game stores the paused extra-mode game in the profile (and on disk), and Load
        /// Game restores it into its own mode with its day, money, tool levels, upgrades and, for
        /// Endless Summer, its destroyed-car count.
        /// </summary>
        [Fact]
        public void SaveGameStoresTheGameAndLoadGameRestoresItIntoItsMode()
        {
            BaseGameplayState game = StartMode(CWState.EndlessSummer);
            // This mode's waxer brings sword ninjas, which would end the game by killing the player.
            m_game.Run(() => Globals.ninjaManager.SpawnNinjas = false);
            Assert.True(WaitForLeadCar(), "no car reached the wash");
            m_game.Run(() => Globals.carQueue.LeadCar.DestroyCar());
            Assert.True(RunUntil(() => m_game.Manager.CurrentState.StateType == CWState.DayEnd, 20000, FastStepMS), "the day did not end");
            m_game.Press(Buttons.A);
            m_game.Run(() =>
            {
                Globals.player.Money = 777;
                Globals.player.UpgradeTool(ToolType.Waxer, true);
                Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
            });
            int money = m_game.Run(() => Globals.player.Money);

            m_game.Press(Buttons.Start);
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            MenuTests.Choose(m_game, "Save Game");
            Assert.Equal(CWState.SaveGame, m_game.Top.StateType);

            GameData saved = m_game.Run(() => Data.CurrentPlayer.GameData.Last());
            Assert.Equal(CWState.EndlessSummer, saved.GameType);
            Assert.Equal(2, saved.Day);
            Assert.Equal(money, saved.Money);
            Assert.Equal(3, saved.WaxerLevel);
            Assert.Equal(2, saved.PolisherLevel);
            Assert.Equal(1, saved.NumCarsDestroyed);
            Assert.Equal(new[] { UpgradeType.Sign }, saved.Upgrades);
            string file = Path.Combine(m_game.SaveFolder, "CarWasher", "Car Washer", "PlayerData.sav");
            using (Stream stream = File.OpenRead(file))
            {
                List<PlayerData> players = (List<PlayerData>)new XmlSerializer(typeof(List<PlayerData>)).Deserialize(stream);
                Assert.Contains(players[0].GameData, data => data.GameType == CWState.EndlessSummer && data.Day == 2 && data.Money == money);
            }
            m_game.Press(Buttons.Back);

            // Another game in between resets the player, tools and upgrades.
            StartMode(CWState.WeekToRemember);
            m_game.Press(Buttons.Start);
            MenuTests.Choose(m_game, "Load Game");
            Assert.Equal(CWState.LoadGame, m_game.Top.StateType);
            MenuTests.Choose(m_game, LoadGameState.GetSaveName(saved));

            BaseGameplayState loaded = (BaseGameplayState)m_game.Top;
            Assert.Equal(CWState.EndlessSummer, loaded.StateType);
            Assert.NotSame(game, loaded);
            Assert.Same(loaded, m_game.Run(() => Globals.currentGame));
            Assert.Equal(2, loaded.Day);
            Assert.InRange(loaded.TimeOfDay, 10f, 10.01f);
            Assert.Equal(money, m_game.Run(() => Globals.player.Money));
            Assert.Equal(new[] { 2, 2, 2, 3 }, m_game.Run(() => new[] { Globals.player.GetToolLevel(ToolType.Sprayer), Globals.player.GetToolLevel(ToolType.Scrubber), Globals.player.GetToolLevel(ToolType.Polisher), Globals.player.GetToolLevel(ToolType.Waxer) }));
            Assert.Equal(new[] { UpgradeType.Sign }, m_game.Run(() => Globals.upgradeManager.GetUpgradeTypes()));
            Assert.Equal("Day 2   Cars Destroyed 1/5", m_game.Run(() => GoalsText(loaded)));
        }

        /// <summary>
        /// Start or Back pauses to the main menu, where the game stands still, and Resume Game
        /// re-enters the same game where it was; Take a Break at day end does the same.
        /// </summary>
        [Fact]
        public void PausingGoesToTheMainMenuAndResumeReentersTheSameGame()
        {
            BaseGameplayState game = StartMode(CWState.WeekToRemember);
            m_game.Frames(120);
            float time = game.TimeOfDay;

            m_game.Press(Buttons.Start);
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            m_game.Frames(120);
            Assert.Equal(time, game.TimeOfDay);
            Assert.False(m_game.Run(() => StartTests.MenuItems(m_game.Manager.CurrentState).Single(item => item.ItemText == "Resume Game").IsDisabled));
            MenuTests.Choose(m_game, "Resume Game");
            Assert.Same(game, m_game.Top);
            Assert.True(game.TimeOfDay > time);

            m_game.Press(Buttons.Back);
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            MenuTests.Choose(m_game, "Resume Game");
            Assert.Same(game, m_game.Top);

            m_game.Run(() => m_game.Manager.PushState(CWState.DayEnd));
            m_game.Press(Buttons.DPadUp);
            m_game.Press(Buttons.A);
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            MenuTests.Choose(m_game, "Resume Game");
            Assert.Same(game, m_game.Top);
            Assert.Equal(1, game.Day);
        }

        #region Rules
        /// <summary>
        /// Rules under the day: the game level rises with the money earned, not the money held,
        /// and sets the car spawn time (Week: $1,000 earned is level 8, 9 s; $5,000 is level 10,
        /// 8 s); spending never lowers it.
        /// </summary>
        [Fact]
        public void TheGameLevelRisesWithTheMoneyEarned()
        {
            StartMode(CWState.WeekToRemember);
            m_game.Frames(1);
            Assert.Equal(10000, m_game.Run(() => Globals.carQueue.SpawnTime));

            m_game.Run(() => Globals.player.Money = 999);
            m_game.Frames(1);
            Assert.Equal(10000, m_game.Run(() => Globals.carQueue.SpawnTime));

            m_game.Run(() => Globals.player.Money = 1000);
            m_game.Frames(1);
            Assert.Equal(9000, m_game.Run(() => Globals.carQueue.SpawnTime));

            m_game.Run(() => Globals.player.Money = 0);
            m_game.Frames(1);
            Assert.Equal(9000, m_game.Run(() => Globals.carQueue.SpawnTime));

            m_game.Run(() => Globals.player.Money = 4000);
            m_game.Frames(1);
            Assert.Equal(8000, m_game.Run(() => Globals.carQueue.SpawnTime));
        }

        /// <summary>
        /// Rules under the ninjas: the spawn timer picks only types not disabled, a custom rate
        /// lets a type spawn that would not by itself (a water balloon is thrown), disabling beats
        /// a custom rate, and SpawnNinjas or BlockRandomNinjaSpawn stop the timer.
        /// </summary>
        [Fact]
        public void TheNinjaSpawnTimerHonoursDisabledTypesAndCustomRates()
        {
            m_game.Run(() =>
            {
                NinjaManager ninjas = Globals.ninjaManager;
                TimeSpan total = TimeSpan.Zero;
                Action<int> update = count =>
                {
                    for (int i = 0; i < count; i++)
                    {
                        total += TimeSpan.FromMilliseconds(SecondStepMS);
                        ninjas.Update(new GameTime(total, TimeSpan.FromMilliseconds(SecondStepMS)), 5);
                    }
                };

                Globals.collisionManager.Clear();
                Globals.projectileManager.Clear();
                ninjas.Clear();
                ninjas.ResetSpawnRates();
                ninjas.SpawnTimes = new[] { 1 };
                for (NinjaType type = NinjaType.WaterBalloon; type <= NinjaType.SnakeSummoner; type++)
                {
                    if (type != NinjaType.Dogs && type != NinjaType.WaterBalloon)
                        ninjas.DisableNinjaSpawn(type);
                }
                ninjas.SetCustomSpawnRate(NinjaType.Dogs, (int)SpawnChance.VeryCommon);
                ninjas.DisableNinjaSpawn(NinjaType.Dogs);
                ninjas.SetCustomSpawnRate(NinjaType.WaterBalloon, (int)SpawnChance.VeryCommon);

                update(2);
                Assert.Null(ninjas.LastNinjaSpawn);
                Assert.True(ninjas.IsNinjaAlive(NinjaType.WaterBalloon));

                ninjas.ResetSpawnRates();
                for (NinjaType type = NinjaType.WaterBalloon; type <= NinjaType.SnakeSummoner; type++)
                {
                    if (type != NinjaType.Dogs)
                        ninjas.DisableNinjaSpawn(type);
                }
                ninjas.SetCustomSpawnRate(NinjaType.Dogs, (int)SpawnChance.Rare);
                ninjas.SpawnNinjas = false;
                update(4);
                Assert.Null(ninjas.LastNinjaSpawn);
                ninjas.SpawnNinjas = true;
                ninjas.BlockRandomNinjaSpawn = true;
                update(4);
                Assert.Null(ninjas.LastNinjaSpawn);
                ninjas.BlockRandomNinjaSpawn = false;
                update(2);
                Assert.Equal(2, ninjas.GetNinjas<DogNinja>().Count);

                ninjas.Clear();
                ninjas.ResetSpawnRates();
                Globals.projectileManager.Clear();
                Globals.collisionManager.Clear();
            });
        }

        /// <summary>
        /// Rules under the ninjas: each type makes its own ninja (the dogs as a pair, the two
        /// summoners as a summoner of that kind), and the types with no ninja of their own throw
        /// the projectile they are named after.
        /// </summary>
        [Fact]
        public void EachNinjaTypeMakesItsOwnNinja()
        {
            m_game.Run(() =>
            {
                NinjaManager ninjas = Globals.ninjaManager;
                for (NinjaType type = NinjaType.WaterBalloon; type <= NinjaType.SnakeSummoner; type++)
                {
                    Globals.collisionManager.Clear();
                    Globals.projectileManager.Clear();
                    ninjas.Clear();

                    ninjas.spawnNinja(type);

                    switch (type)
                    {
                        case NinjaType.WaterBalloon:
                        case NinjaType.SmokeBomb:
                        case NinjaType.Shuriken:
                        case NinjaType.BlowDart:
                        case NinjaType.PoisonBlowDart:
                            Assert.Null(ninjas.LastNinjaSpawn);
                            Assert.True(ninjas.IsNinjaAlive(type), type.ToString());
                            break;
                        case NinjaType.Dogs:
                            Assert.Equal(2, ninjas.GetNinjas<DogNinja>().Count);
                            break;
                        case NinjaType.FrogSummoner:
                        case NinjaType.SnakeSummoner:
                            Assert.Equal(type, ((SummonerNinja)ninjas.LastNinjaSpawn).SummonType);
                            break;
                        default:
                            Assert.Equal(type, ninjas.LastNinjaSpawn.NinjaType);
                            Assert.True(ninjas.IsNinjaAlive(type), type.ToString());
                            break;
                    }
                }

                Globals.collisionManager.Clear();
                Globals.projectileManager.Clear();
                ninjas.Clear();
            });
        }

        /// <summary>
        /// Rules under the ninjas: a squad of trained pigeons flies over the wash, circles once,
        /// comes back to attack and flies off.
        /// </summary>
        [Fact]
        public void TrainedPigeonsCircleOnceThenAttackAndFlyOff()
        {
            m_game.Run(() =>
            {
                Globals.carQueue.EmptyQueue();
                TrainedPigeonSquad squad = new TrainedPigeonSquad();
                TimeSpan total = TimeSpan.Zero;
                for (int i = 0; i < 60 * 30 && squad.Action != NinjaAction.Done; i++)
                {
                    total += TimeSpan.FromMilliseconds(1000.0 / 60.0);
                    squad.Update(new GameTime(total, TimeSpan.FromMilliseconds(1000.0 / 60.0)));
                }
                Assert.Equal(NinjaAction.Done, squad.Action);
            });
        }

        /// <summary>
        /// Rules under the cars: a car turns to face the way it drives, east too when the road
        /// climbs a little.
        /// </summary>
        [Fact]
        public void ACarDrivingEastAndSlightlyUpFacesEast()
        {
            m_game.Run(() =>
            {
                Car car = new Car("Basic", 450);
                car.SetLocation(Waypoints.SpawnPointWest);
                car.MoveTo(new Queue<Vector2>(new[] { Waypoints.SpawnPointWest + new Vector2(200, -20) }), 2);
                Assert.Equal(Direction.East, car.Direction);
            });
        }

        /// <summary>
        /// Rules under the pay: a car pays only once it is Clean or better, by its cleanliness,
        /// only once, and half after it has waited too long.
        /// </summary>
        [Fact]
        public void ACarPaysOnlyWhenCleanOnceAndHalfAfterWaitingTooLong()
        {
            m_game.Run(() =>
            {
                CarSerial basic = Data.GetCarData("Basic");
                Globals.player.Reset();

                Car car = new Car("Basic", 450);
                Assert.False(car.FinishCar());
                Assert.Equal(0, Globals.player.Money);
                car.ModifyCleanliness(-300);
                Assert.Equal(Cleanliness.Clean, car.Cleanliness);
                Assert.True(car.FinishCar());
                Assert.Equal(CarState.Finished, car.State);
                Assert.Equal(basic.CleanPay, Globals.player.Money);
                Assert.False(car.FinishCar());
                Assert.Equal(basic.CleanPay, Globals.player.Money);

                car = new Car("Basic", 450);
                car.ModifyCleanliness(-450);
                Assert.Equal(Cleanliness.SparklingClean, car.Cleanliness);
                car.FinishCar();
                Assert.Equal(basic.CleanPay + basic.SparklingCleanPay, Globals.player.Money);

                // The car waits 450 / AcceptableTimeModifier seconds in the wash at full pay.
                car = new Car("Basic", 450);
                car.State = CarState.Washing;
                int seconds = (int)(450 / basic.AcceptableTimeModifier);
                TimeSpan total = TimeSpan.Zero;
                for (int i = 0; i <= seconds + 1; i++)
                {
                    Assert.Equal(i > seconds, car.IsHalfPay);
                    total += TimeSpan.FromMilliseconds(SecondStepMS);
                    car.Update(new GameTime(total, TimeSpan.FromMilliseconds(SecondStepMS)));
                }
                car.ModifyCleanliness(-400);
                Assert.Equal(Cleanliness.ReallyClean, car.Cleanliness);
                car.FinishCar();
                Assert.Equal(basic.CleanPay + basic.SparklingCleanPay + basic.ReallyCleanPay / 2, Globals.player.Money);

                Globals.player.Reset();
            });
        }

        /// <summary>
        /// Rules under the mode ends: A Week To Remember ends when its seventh day is over (no
        /// day-end screen), with its score; Race To $5,000 also ends on the player's death, and a
        /// reset brings the player back.
        /// </summary>
        [Fact]
        public void AWeekEndsAfterTheSeventhDayAndTheRaceEndsOnDeath()
        {
            BaseGameplayState game = StartMode(CWState.WeekToRemember);
            GameData week = new GameData();
            week.GameType = CWState.WeekToRemember;
            week.ID = 1000;
            week.Day = 7;
            week.Money = 123;
            week.MoneyEarned = 123;
            week.SprayerLevel = 2;
            week.ScrubberLevel = 2;
            week.Upgrades = new List<UpgradeType>();
            m_game.Run(() => game.Load(week));

            Assert.True(RunUntil(() => m_game.Manager.CurrentState.StateType != CWState.WeekToRemember, 20000, FastStepMS), "the seventh day did not end");
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            Assert.True(game.HasCompletedLevel);
            List<Score> scores = m_game.Run(() => { List<Score> table; Data.GetHighScoreData(CWState.WeekToRemember, out table); return table; });
            Assert.Contains(scores, score => score.Day == 7 && score.Money == 123);

            game = StartMode(CWState.Race);
            m_game.Run(() =>
            {
                Globals.player.MoveTo(Data.WestPlayerPosition);
                Globals.player.Kill();
            });
            Assert.True(RunUntil(() => m_game.Manager.CurrentState.StateType != CWState.Race, 600), "the race did not end on death");
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            Assert.True(game.HasCompletedLevel);

            // A reset brings the dead player back to the east station.
            m_game.Run(() => Globals.player.Reset());
            Assert.Equal(Data.EastPlayerPosition, m_game.Run(() => Globals.player.Position));
            Assert.True(m_game.Run(() => Globals.player.CanMove));
        }
        #endregion
    }
}
