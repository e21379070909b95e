using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CarWasher.StateManagement;
using CarWasher.StateManagement.States;
using Xunit;

namespace CarWasher.Tests
{
    [Collection("Game")]
    public class StoryTests
    {
        readonly GameFixture m_game;

        /// <summary>
        /// The four washing spots around the car, each with the stick push that faces the car from
        /// there: north faces south, east faces west, and so on.
        /// </summary>
        static readonly Buttons[] s_spots = { Buttons.DPadUp, Buttons.DPadRight, Buttons.DPadDown, Buttons.DPadLeft };
        static readonly Buttons[] s_facings = { Buttons.RightThumbstickDown, Buttons.RightThumbstickLeft, Buttons.RightThumbstickUp, Buttons.RightThumbstickRight };

        public StoryTests(GameFixture game)
        {
            m_game = game;
        }

        #region Helpers
        /// <summary>
        /// Reads a private field, up the class chain: what a screen shows, or a cue the speakers
        /// play.
        /// </summary>
        internal static T Read<T>(object target, string field)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (info != null)
                {
                    return (T)info.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Puts the profile's story progress where a test needs it (signed in first, since a
        /// change without a profile is dropped).
        /// </summary>
        internal static void SetStoryLevel(GameFixture game, int level)
        {
            StartTests.ToMainMenu(game);
            game.Run(() =>
            {
                PlayerData data = Data.CurrentPlayer;
                data.StoryLevel = level;
                Data.CurrentPlayer = data;
            });
        }

        /// <summary>
        /// From a fresh main menu: Story, then A on the day the calendar selects (the latest open
        /// one), then A through the screens before the day. Returns those screens in order.
        /// </summary>
        internal static List<CWState> StartSelectedDay(GameFixture game)
        {
            StartTests.ToMainMenu(game);
            game.Press(Buttons.A);
            Assert.Equal(CWState.StoryModeMenu, game.Top.StateType);
            game.Press(Buttons.A);

            List<CWState> screens = new List<CWState>();
            for (int i = 0; i < 10 && !(game.Top is BaseStoryLevelState); i++)
            {
                screens.Add(game.Top.StateType);
                game.Press(Buttons.A);
            }
            Assert.IsAssignableFrom<BaseStoryLevelState>(game.Top);
            return screens;
        }

        /// <summary>
        /// A new press handed to the top state as the state manager does, with no frame of its
        /// own (each frame drawn costs a tenth of a second here).
        /// </summary>
        internal static void Tap(GameFixture game, Buttons button)
        {
            game.Run(() => game.Manager.CurrentState.NewButtonPressed(PlayerIndex.One, button, new GamePadThumbSticks()));
        }

        /// <summary>
        /// Lets the day run in real time, ten seconds a step, until something covers it (closing
        /// time with an empty lot, at the latest: the seven hours, then up to some ten minutes for
        /// the queue's last customers to run out of patience and the road to clear).
        /// </summary>
        internal static void PlayToClosing(GameFixture game)
        {
            GameState day = game.Top;
            for (int i = 0; i < 300 && game.Top == day; i++)
            {
                game.Frames(600);
            }
        }

        /// <summary>
        /// Waits for the next car to stop at the washing spot, then washes it as a quick player
        /// would: the tool it asks for (shoulder), at each of the four spots facing the car, until
        /// it reaches the goal, and takes the pay (A). Returns false if the car drove off first.
        /// </summary>
        internal static bool WashNextCar(GameFixture game, Cleanliness goal)
        {
            Car car = null;
            for (int i = 0; i < 60 && car == null; i++)
            {
                game.Frames(120);
                car = game.Run(() => Globals.carQueue.LeadCar != null && !Globals.carQueue.LeadCar.IsMoving ? Globals.carQueue.LeadCar : null);
            }
            Assert.NotNull(car);

            for (int round = 0; round < 20 && game.Run(() => car.State == CarState.Washing && car.Cleanliness < goal); round++)
            {
                ToolType tool = game.Run(() => car.GetRequiredTool());
                for (int i = 0; i < 4 && game.Run(() => Globals.player.CurrentTool.Type) != tool; i++)
                {
                    Tap(game, Buttons.RightShoulder);
                }

                // A millisecond a frame: the tool cleans per frame, the car's patience runs on time.
                for (int spot = 0; spot < 4; spot++)
                {
                    Tap(game, s_spots[spot]);
                    Tap(game, s_facings[spot]);
                    game.Frames(320, 1);
                }
            }

            if (!game.Run(() => car.State == CarState.Washing && car.Cleanliness >= goal))
            {
                return false;
            }
            game.Press(Buttons.A);
            return true;
        }

        static string Say(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter said = new StringWriter();
            Console.SetOut(said);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return said.ToString();
        }
        #endregion

        /// <summary>
        /// Story mode: Story opens the calendar on day 1; day 1 shows its new gear and its
        /// goals, is played by washing cars until its $8 are earned, and is won at closing time: the
        /// completed screen shows, the profile (on disk too) opens day 2, and Continue returns to
        /// the calendar, where A now starts day 2.
        /// </summary>
        [Fact]
        public void DayOneWonOpensDayTwoOnTheCalendar()
        {
            SetStoryLevel(m_game, 1);
            List<CWState> screens = StartSelectedDay(m_game);
            Assert.Equal(new[] { CWState.StoryModeNewItems, CWState.StoryModeGoals }, screens);
            Assert.Equal(CWState.StoryModeLvl1, m_game.Top.StateType);

            for (int i = 0; i < 10 && m_game.Run(() => Globals.player.MoneyEarned) < Config.StoryMode.Lvl1_MoneyToEarn; i++)
            {
                WashNextCar(m_game, Cleanliness.Clean);
            }
            Assert.True(m_game.Run(() => Globals.player.MoneyEarned) >= Config.StoryMode.Lvl1_MoneyToEarn);

            PlayToClosing(m_game);
            Assert.Equal(CWState.StoryModeLevelCompleted, m_game.Top.StateType);
            Assert.Equal(2, m_game.Run(() => Data.CurrentPlayer.StoryLevel));
            Assert.Contains("<StoryLevel>2</StoryLevel>", File.ReadAllText(Path.Combine(m_game.SaveFolder, "CarWasher", "Car Washer", "PlayerData.sav")));

            m_game.Press(Buttons.A);
            Assert.Equal(CWState.StoryModeMenu, m_game.Top.StateType);
            m_game.Press(Buttons.A);
            Assert.Equal(CWState.StoryModeLvl2, m_game.Run(() => m_game.Manager.PreviousState.StateType));
        }

        /// <summary>
        /// Story mode: a day closed without its goals is lost; the failed screen's Retry
        /// replays the same day from its first screen, as a new game, and Quit returns to the
        /// calendar over the main menu.
        /// </summary>
        [Fact]
        public void ALostDayOffersRetryAndQuit()
        {
            SetStoryLevel(m_game, 1);
            StartSelectedDay(m_game);
            GameState lost = m_game.Top;

            PlayToClosing(m_game);
            Assert.Equal(CWState.StoryModeLevelFailed, m_game.Top.StateType);
            Assert.Equal(1, m_game.Run(() => Data.CurrentPlayer.StoryLevel));

            m_game.Press(Buttons.A);
            Assert.Equal(CWState.StoryModeNewItems, m_game.Top.StateType);
            GameState retried = m_game.Run(() => m_game.Manager.PreviousState);
            Assert.Equal(CWState.StoryModeLvl1, retried.StateType);
            Assert.NotSame(lost, retried);

            m_game.Press(Buttons.A);
            m_game.Press(Buttons.A);
            Assert.Same(retried, m_game.Top);
            PlayToClosing(m_game);
            Assert.Equal(CWState.StoryModeLevelFailed, m_game.Top.StateType);

            m_game.Press(Buttons.DPadDown);
            m_game.Press(Buttons.A);
            Assert.Equal(CWState.StoryModeMenu, m_game.Top.StateType);
            Assert.Equal(CWState.MainMenu, m_game.Run(() => m_game.Manager.PreviousState.StateType));
        }

        /// <summary>
        /// Story mode, trial check: day 10, won by polishing (here to a sparkle) seven cars or more and earning $150,
        /// opens day 11 and, the game being unpurchased, shows "Thanks for Playing!", whose exit
        /// opens the Marketplace before the calendar returns.
        /// </summary>
        [Fact]
        public void DayTenWonInTrialShowsThanksForPlaying()
        {
            SetStoryLevel(m_game, 10);
            StartSelectedDay(m_game);
            Assert.Equal(CWState.StoryModeLvl10, m_game.Top.StateType);
            m_game.Run(() => Globals.ninjaManager.SpawnNinjas = false);

            int polished = 0;
            for (int i = 0; i < 40 && (polished < 8 || m_game.Run(() => Globals.player.MoneyEarned) < Config.StoryMode.Lvl10_MoneyToEarn); i++)
            {
                if (WashNextCar(m_game, Cleanliness.SparklingClean))
                {
                    polished++;
                }
            }

            PlayToClosing(m_game);
            Assert.Equal(CWState.StoryModeLevelCompleted, m_game.Top.StateType);
            Assert.Equal(11, m_game.Run(() => Data.CurrentPlayer.StoryLevel));

            m_game.Press(Buttons.A);
            Assert.Equal(CWState.LargeMessageBox, m_game.Top.StateType);
            Assert.Equal("Thanks for Playing!", m_game.Run(() => Read<string>(m_game.Manager.CurrentState, "titleText")));

            string said = Say(() => m_game.Press(Buttons.A));
            Assert.Contains("Marketplace", said);
            Assert.Equal(CWState.StoryModeMenu, m_game.Top.StateType);
        }

        /// <summary>
        /// Story mode: winning day 16 shows "New game mode unlocked!!!" for A Week To
        /// Remember after the completed screen, sets ExtraModeOneUnlocked with the Sword Ninja's
        /// guide entry, and the main menu then offers Extra Modes and High Scores.
        /// </summary>
        [Fact]
        public void DaySixteenWonUnlocksAWeekToRemember()
        {
            SetStoryLevel(m_game, 16);
            StartSelectedDay(m_game);
            Assert.Equal(CWState.StoryModeLvl16, m_game.Top.StateType);
            Assert.False(m_game.Run(() => Data.CurrentPlayer.ExtraModeOneUnlocked));

            // The customers' pay (washing is played out on days 1 and 10); no ninja today.
            m_game.Run(() =>
            {
                Globals.ninjaManager.SpawnNinjas = false;
                Globals.player.Money += Config.StoryMode.Lvl16_MoneyToEarn;
            });
            PlayToClosing(m_game);
            Assert.Equal(CWState.StoryModeLevelCompleted, m_game.Top.StateType);

            m_game.Press(Buttons.A);
            Assert.Equal(CWState.LargeMessageBox, m_game.Top.StateType);
            Assert.Equal("New game mode unlocked!!!", m_game.Run(() => Read<string>(m_game.Manager.CurrentState, "titleText")));
            PlayerData player = m_game.Run(() => Data.CurrentPlayer);
            Assert.True(player.ExtraModeOneUnlocked);
            Assert.Equal(17, player.StoryLevel);
            Assert.Contains("Sword", player.UnlockedNinjaGuides);

            m_game.Press(Buttons.A);
            Assert.Equal(CWState.StoryModeMenu, m_game.Top.StateType);
            m_game.Press(Buttons.Back);
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            List<string> items = m_game.Run(() => StartTests.MenuItems(m_game.Manager.CurrentState).ConvertAll(item => item.ItemText));
            Assert.Equal("Extra Modes", items[1]);
            Assert.Equal("High Scores", items[5]);
        }

        /// <summary>
        /// Story mode: the calendar derives the extra modes from the story level each time
        /// it opens: A Week To Remember from 17, Race from 24, Endless Summer at 30, and a lower
        /// level locks them again.
        /// </summary>
        [Fact]
        public void TheCalendarUnlocksTheExtraModesAtLevelsSeventeenTwentyFourAndThirty()
        {
            int[] levels = { 30, 29, 24, 23, 17, 16 };
            bool[,] unlocked = { { true, true, true }, { true, true, false }, { true, true, false }, { true, false, false }, { true, false, false }, { false, false, false } };

            for (int i = 0; i < levels.Length; i++)
            {
                SetStoryLevel(m_game, levels[i]);
                StartTests.ToMainMenu(m_game);
                m_game.Press(Buttons.A);
                Assert.Equal(CWState.StoryModeMenu, m_game.Top.StateType);

                PlayerData player = m_game.Run(() => Data.CurrentPlayer);
                Assert.Equal(unlocked[i, 0], player.ExtraModeOneUnlocked);
                Assert.Equal(unlocked[i, 1], player.ExtraModeTwoUnlocked);
                Assert.Equal(unlocked[i, 2], player.ExtraModeThreeUnlocked);
            }
        }

        /// <summary>
        /// Story mode: each of the 30 days, with the story level raised to it, starts from
        /// the calendar, shows its goals screen last before the day, and plays a few seconds; day 11,
        /// the first past the trial, opens the Marketplace first.
        /// </summary>
        [Fact]
        public void EveryDayStartsFromTheCalendarAndPlays()
        {
            for (int day = 1; day <= 30; day++)
            {
                SetStoryLevel(m_game, day);
                List<CWState> screens = null;
                string said = Say(() => screens = StartSelectedDay(m_game));

                Assert.Equal(CWState.StoryModeLvl1 + (day - 1), m_game.Top.StateType);
                Assert.Equal(CWState.StoryModeGoals, screens[screens.Count - 1]);
                Assert.Equal(day == 11, said.Contains("Marketplace"));

                m_game.Frames(180);
                Assert.Contains(m_game.Top.StateType, new[] { CWState.StoryModeLvl1 + (day - 1), CWState.ComicStrip });
            }
        }

        /// <summary>
        /// Story mode and Credits: winning day 30 ends the story with the
        /// credits after the completed screen; they roll to their end and pop themselves, and the
        /// calendar returns with Endless Summer unlocked.
        /// </summary>
        [Fact]
        public void DayThirtyWonRollsTheCreditsToTheirEnd()
        {
            SetStoryLevel(m_game, 30);
            StartSelectedDay(m_game);
            Assert.Equal(CWState.StoryModeLvl30, m_game.Top.StateType);

            m_game.Run(() =>
            {
                Globals.ninjaManager.SpawnNinjas = false;
                Globals.player.Money += Config.StoryMode.Lvl30_MoneyToEarn;
            });
            PlayToClosing(m_game);
            Assert.Equal(CWState.StoryModeLevelCompleted, m_game.Top.StateType);

            m_game.Press(Buttons.A);
            Assert.Equal(CWState.Credits, m_game.Top.StateType);

            for (int i = 0; i < 40 && m_game.Top.StateType == CWState.Credits; i++)
            {
                m_game.Frames(100);
            }
            Assert.Equal(CWState.StoryModeMenu, m_game.Top.StateType);
            Assert.Equal(30, m_game.Run(() => Data.CurrentPlayer.StoryLevel));
            Assert.True(m_game.Run(() => Data.CurrentPlayer.ExtraModeThreeUnlocked));
        }
    }
}
