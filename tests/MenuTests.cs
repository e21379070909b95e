using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using CarWasher.GUI;
using CarWasher.Menus;
using CarWasher.Ninjas;
using CarWasher.Sound;
using CarWasher.StateManagement;
using CarWasher.StateManagement.States;
using Xunit;

namespace CarWasher.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture m_game;

        public MenuTests(GameFixture game)
        {
            m_game = game;
        }

        #region Helpers
        string SaveFile(string name)
        {
            return Path.Combine(m_game.SaveFolder, "CarWasher", "Car Washer", name);
        }

        /// <summary>
        /// Moves down a menu to the named item and activates it with A.
        /// </summary>
        internal static void Choose(GameFixture game, string item)
        {
            for (int i = 0; i < 10 && game.Run(() => StoryTests.Read<Menu>(game.Manager.CurrentState, "menu").SelectedItem.ItemText) != item; i++)
            {
                game.Press(Buttons.DPadDown);
            }
            Assert.Equal(item, game.Run(() => StoryTests.Read<Menu>(game.Manager.CurrentState, "menu").SelectedItem.ItemText));
            game.Press(Buttons.A);
        }

        /// <summary>
        /// A pad button held: handed to the top state as held the given number of times, as the
        /// state manager does once a frame while it stays down, then one frame.
        /// </summary>
        static void Hold(GameFixture game, Buttons button, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                game.Run(() => game.Manager.CurrentState.ButtonHeld(PlayerIndex.One, button, new GamePadThumbSticks()));
            }
            game.Frames(1);
        }

        /// <summary>
        /// Reads a private static field: what the speakers play.
        /// </summary>
        static T ReadStatic<T>(Type type, string field)
        {
            return (T)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>
        /// The volume XACT holds for a category of SoundManager's engine.
        /// </summary>
        static float CategoryVolume(string category)
        {
            AudioCategory audioCategory = ReadStatic<AudioCategory>(typeof(SoundManager), category);
            return ((float[])typeof(AudioCategory).GetField("_volume", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(audioCategory))[0];
        }

        /// <summary>
        /// Changes the signed-in profile (signed in first, since a change without a profile is
        /// dropped).
        /// </summary>
        static void SetPlayer(GameFixture game, Func<PlayerData, PlayerData> change)
        {
            StartTests.ToMainMenu(game);
            game.Run(() => Data.CurrentPlayer = change(Data.CurrentPlayer));
        }

        /// <summary>
        /// A screen that counts its draws.
        /// </summary>
        class CountedState : GameState
        {
            public int Draws;

            public CountedState(Game game)
                : base(game, CWState.Quit, true, true)
            {
            }

            public override void Draw(GameTime gameTime)
            {
                Draws++;
            }
        }
        #endregion

        /// <summary>
        /// Rules under the screens: of several screens that hide those below them, the topmost
        /// decides, and the screens under it are not drawn.
        /// </summary>
        [Fact]
        public void OnlyTheTopmostScreenThatHidesThoseBelowIsDrawnOver()
        {
            StartTests.ToMainMenu(m_game);
            CountedState lower = null;
            CountedState upper = null;
            m_game.Run(() =>
            {
                lower = new CountedState(m_game.Game);
                upper = new CountedState(m_game.Game);
                m_game.Manager.PushState(lower);
                m_game.Manager.PushState(upper);
            });
            m_game.Frames(1);
            m_game.Run(() => m_game.Manager.ClearStates(CWState.MainMenu));
            Assert.Equal(1, upper.Draws);
            Assert.Equal(0, lower.Draws);
        }

        /// <summary>
        /// Sign-in: signing in again, with the profile list read back from disk as the
        /// next run does, finds the saved profile by gamertag and goes to the main menu without
        /// creating a second one.
        /// </summary>
        [Fact]
        public void ASecondSignInFindsTheSavedProfile()
        {
            StartTests.ToMainMenu(m_game);
            m_game.Run(() => m_game.Manager.ClearStates(CWState.Login));
            m_game.Frames(3);
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            int profiles = m_game.Run(() => Data.PlayerData.Count);

            m_game.Run(() =>
            {
                Data.LoadPlayerData();
                m_game.Manager.ClearStates(CWState.Login);
            });
            m_game.Frames(3);

            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            Assert.Equal(profiles, m_game.Run(() => Data.PlayerData.Count));
            Assert.Equal(Environment.UserName, m_game.Run(() => Data.CurrentPlayer.Name));
            using (Stream stream = File.OpenRead(SaveFile("PlayerData.sav")))
            {
                List<PlayerData> players = (List<PlayerData>)new XmlSerializer(typeof(List<PlayerData>)).Deserialize(stream);
                Assert.Single(players, player => player.Name == Environment.UserName);
            }
        }

        /// <summary>
        /// Options and Sound: on the DPad, row "Volume" moves both volumes
        /// (held, clamped to 0..2), "Music" and "SFX" one each, A toggles the tool-swap cue, and
        /// Back saves on leaving: Data holds the values, the XACT Music and Default categories play
        /// at them, and Settings.sav keeps them for the profile.
        /// </summary>
        [Fact]
        public void OptionsChangesAreAppliedAndSavedOnLeaving()
        {
            StartTests.ToMainMenu(m_game);
            Choose(m_game, "Options");
            Assert.Equal(CWState.Options, m_game.Top.StateType);
            bool cue = m_game.Run(() => Data.PlayCueForToolSwap);

            m_game.Press(Buttons.DPadDown);
            Hold(m_game, Buttons.DPadRight, 250);
            Assert.Equal(2f, m_game.Run(() => Data.MusicVolume));
            Assert.Equal(2f, m_game.Run(() => Data.SfxVolume));
            Hold(m_game, Buttons.DPadLeft, 250);
            Assert.Equal(0f, m_game.Run(() => Data.MusicVolume));
            Assert.Equal(0f, m_game.Run(() => Data.SfxVolume));
            Hold(m_game, Buttons.DPadRight, 50);

            m_game.Press(Buttons.DPadDown);
            Hold(m_game, Buttons.DPadRight, 30);
            m_game.Press(Buttons.DPadDown);
            Hold(m_game, Buttons.DPadLeft, 20);
            m_game.Press(Buttons.DPadDown);
            m_game.Press(Buttons.A);
            m_game.Press(Buttons.DPadDown);
            m_game.Press(Buttons.A);

            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            Assert.Equal(0.8f, m_game.Run(() => Data.MusicVolume), 3);
            Assert.Equal(0.3f, m_game.Run(() => Data.SfxVolume), 3);
            Assert.Equal(!cue, m_game.Run(() => Data.PlayCueForToolSwap));
            Assert.Equal(0.8f, m_game.Run(() => CategoryVolume("musicCategory")), 3);
            Assert.Equal(0.3f, m_game.Run(() => CategoryVolume("effectsCategory")), 3);

            using (Stream stream = File.OpenRead(SaveFile("Settings.sav")))
            {
                List<DataSerial> settings = (List<DataSerial>)new XmlSerializer(typeof(List<DataSerial>)).Deserialize(stream);
                DataSerial mine = settings.Find(entry => entry.Name == Environment.UserName);
                Assert.Equal(0.8f, mine.MusicVolume, 3);
                Assert.Equal(0.3f, mine.SoundVolume, 3);
                Assert.Equal(!cue, mine.ToolSwapAudioCue);
            }
        }

        /// <summary>
        /// High Scores: the shoulders cycle through the unlocked modes only (Week To
        /// Remember, Race, Endless Summer), each page listing its five rows from Data, and any other
        /// button leaves.
        /// </summary>
        [Fact]
        public void HighScoresSwitchModesWithTheShouldersAndLeaveOnAnyOtherButton()
        {
            Func<string> mode = () => m_game.Run(() => StoryTests.Read<List<Caption>>(m_game.Manager.CurrentState, "m_text")[4].Text);

            SetPlayer(m_game, data => { data.ExtraModeOneUnlocked = true; data.ExtraModeTwoUnlocked = false; data.ExtraModeThreeUnlocked = false; return data; });
            StartTests.ToMainMenu(m_game);
            Choose(m_game, "High Scores");
            Assert.Equal(CWState.HighScore, m_game.Top.StateType);
            Assert.Equal("A Week to Remember", mode());
            m_game.Press(Buttons.RightShoulder);
            Assert.Equal("A Week to Remember", mode());
            m_game.Press(Buttons.X);
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);

            SetPlayer(m_game, data => { data.ExtraModeTwoUnlocked = true; data.ExtraModeThreeUnlocked = true; return data; });
            Choose(m_game, "High Scores");
            m_game.Press(Buttons.RightShoulder);
            Assert.Equal("Race to $5,000", mode());
            List<Score> race = m_game.Run(() => { List<Score> scores; Data.GetHighScoreData(CWState.Race, out scores); return scores; });
            List<Caption> rows = m_game.Run(() => StoryTests.Read<List<Caption>>(m_game.Manager.CurrentState, "m_text"));
            for (int i = 0; i < 5; i++)
            {
                Assert.Equal((i + 1) + ".   " + (i < race.Count ? race[i].PlayerName : "-----"), rows[5 + i * 3].Text);
            }
            m_game.Press(Buttons.RightShoulder);
            Assert.Equal("Endless Summer", mode());
            m_game.Press(Buttons.RightShoulder);
            Assert.Equal("A Week to Remember", mode());
            m_game.Press(Buttons.LeftShoulder);
            Assert.Equal("Endless Summer", mode());

            m_game.Press(Buttons.A);
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
        }

        /// <summary>
        /// Ninja Pocket Guide: unlocked entries show their names and the rest "???"; A on a
        /// locked entry does nothing, A on an unlocked one opens its page with the name from
        /// Config.NinjaIndex and the ninja animating, and Back returns to the list.
        /// </summary>
        [Fact]
        public void ThePocketGuideShowsUnlockedNinjaAnimated()
        {
            SetPlayer(m_game, data =>
            {
                data.GuideUnlocked = true;
                data.UnlockedNinjaGuides = new List<string> { "WaterBalloon", "Sword" };
                return data;
            });
            StartTests.ToMainMenu(m_game);
            Choose(m_game, "Ninja Pocket Guide");
            Assert.Equal(CWState.NinjaIndexMenu, m_game.Top.StateType);

            string[][] names = m_game.Run(() => Array.ConvertAll(StoryTests.Read<TextButton[][]>(m_game.Manager.CurrentState, "items"),
                column => Array.ConvertAll(column, button => StoryTests.Read<Caption>(button, "m_caption").Text)));
            for (int i = 0; i < 22; i++)
            {
                string expected = i == (int)NinjaType.WaterBalloon ? "Water Balloon Thrower" : i == (int)NinjaType.Sword ? "Sword Ninja" : "???";
                Assert.Equal(expected, names[i / 11][i % 11]);
            }

            // The list opens on row 1 of the first column: the locked Mud-Slinging Car.
            m_game.Press(Buttons.A);
            Assert.Equal(CWState.NinjaIndexMenu, m_game.Top.StateType);

            m_game.Press(Buttons.DPadRight);
            for (int i = 1; i < (int)NinjaType.Sword - 11; i++)
            {
                m_game.Press(Buttons.DPadDown);
            }
            m_game.Press(Buttons.A);
            Assert.Equal(CWState.NinjaIndex, m_game.Top.StateType);
            Assert.Equal(Config.NinjaIndex.SwordNinja_Name, m_game.Run(() => StoryTests.Read<string>(m_game.Manager.CurrentState, "m_titleText")));
            Assert.NotEqual("", m_game.Run(() => StoryTests.Read<string>(m_game.Manager.CurrentState, "m_description")));

            // The ninja loops its act: it appears, moves, prepares, strikes and starts again.
            Ninja ninja = m_game.Run(() => StoryTests.Read<Ninja>(m_game.Manager.CurrentState, "m_ninja"));
            List<NinjaAction> acts = new List<NinjaAction>();
            for (int i = 0; i < 200; i++)
            {
                m_game.Run(() => m_game.Manager.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(50))));
                NinjaAction act = m_game.Run(() => ninja.Action);
                if (acts.Count == 0 || acts[acts.Count - 1] != act)
                {
                    acts.Add(act);
                }
            }
            Assert.Equal(new[] { NinjaAction.Appear, NinjaAction.Move, NinjaAction.Prepare, NinjaAction.Attack, NinjaAction.Appear }, acts.GetRange(0, 5));

            m_game.Press(Buttons.Back);
            Assert.Equal(CWState.NinjaIndexMenu, m_game.Top.StateType);
        }

        /// <summary>
        /// Sound, through a story day's pause: PlayMusic swaps the menu theme for
        /// the day's track and back, stopping the old cue; the hose cue plays in the day, is paused
        /// when Start leaves it for the main menu (which offers Resume Game but no Save Game for a
        /// story day) and the same cue resumes with Resume Game.
        /// </summary>
        [Fact]
        public void ADayAndItsPauseSwitchTheMusicAndPauseAndResumeTheToolCue()
        {
            StartTests.ToMainMenu(m_game);
            Assert.Equal("MenuTheme", SoundManager.CurrentMusicName);
            Cue menuTheme = m_game.Run(() => ReadStatic<Cue>(typeof(SoundManager), "currentMusic"));
            Assert.True(m_game.Run(() => menuTheme.IsPlaying));

            StoryTests.SetStoryLevel(m_game, 1);
            StoryTests.StartSelectedDay(m_game);
            m_game.Frames(5);
            Assert.Equal("NormalGameplay01", SoundManager.CurrentMusicName);
            Assert.False(m_game.Run(() => menuTheme.IsPlaying));
            Assert.True(m_game.Run(() => ReadStatic<Cue>(typeof(SoundManager), "currentMusic").IsPlaying));

            Cue hose = m_game.Run(() => StoryTests.Read<Cue[]>(Globals.player, "m_toolSounds")[(int)ToolType.Sprayer]);
            Assert.Equal("HoseRunning", hose.Name);
            Assert.True(m_game.Run(() => hose.IsPlaying));

            m_game.Press(Buttons.Start);
            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            Assert.True(m_game.Run(() => hose.IsPaused));
            Assert.Equal("MenuTheme", SoundManager.CurrentMusicName);
            List<MenuItem> items = m_game.Run(() => StartTests.MenuItems(m_game.Manager.CurrentState));
            Assert.False(items.Find(item => item.ItemText == "Resume Game").IsDisabled);
            Assert.True(items.Find(item => item.ItemText == "Save Game").IsDisabled);

            Choose(m_game, "Resume Game");
            m_game.Frames(2);
            Assert.Equal(CWState.StoryModeLvl1, m_game.Top.StateType);
            Assert.Equal("NormalGameplay01", SoundManager.CurrentMusicName);
            Assert.Same(hose, m_game.Run(() => StoryTests.Read<Cue[]>(Globals.player, "m_toolSounds")[(int)ToolType.Sprayer]));
            Assert.True(m_game.Run(() => hose.IsPlaying));
        }
    }
}
