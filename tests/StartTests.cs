/*
 * Drives the game from its logo through the title and sign-in to the main menu, then checks the
 * menu items against the signed-in profile and the profile file on disk. ToMainMenu is also called
 * by the other test classes, from any state: it passes the logo and title only if the logo is
 * still on top, then always clears the running game and resets the state stack to the main menu.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Input;
using CarWasher.Menus;
using CarWasher.StateManagement;
using CarWasher.StateManagement.States;
using Xunit;

namespace CarWasher.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture m_game;

        public StartTests(GameFixture game)
        {
            m_game = game;
        }

        /// <summary>
        /// Reads the private "menu" field of the given state through StoryTests.Read, which also
        /// searches base classes.
        /// </summary>
        internal static List<MenuItem> MenuItems(GameState state)
        {
            return StoryTests.Read<Menu>(state, "menu").Items;
        }

        /// <summary>
        /// Brings the game to a fresh main menu the way a player does, from wherever it is.
        /// </summary>
        internal static void ToMainMenu(GameFixture game)
        {
            // Only the logo needs the 200 frames and the Start press; a game already past the
            // title goes straight to the reset below.
            if (game.Top.StateType == CWState.Logo)
            {
                game.Frames(200);
                Assert.Equal(CWState.Title, game.Top.StateType);
                game.Press(Buttons.Start);
                game.Frames(3);
            }
            // No game left running by an earlier test, as after a game over.
            game.Run(() => { Globals.currentGame = null; game.Manager.ClearStates(CWState.MainMenu); });
            game.Frames(1);
        }

        [Fact]
        public void LogoTitleAndSignInReachTheMainMenuWithASavedProfile()
        {
            ToMainMenu(m_game);

            Assert.Equal(CWState.MainMenu, m_game.Top.StateType);
            PlayerData player = m_game.Run(() => Data.CurrentPlayer);
            List<string> items = m_game.Run(() => MenuItems(m_game.Manager.CurrentState).ConvertAll(item => item.ItemText));
            // Locked entries read "???": with ExtraModeOneUnlocked false, items 1 and 5 are "???"
            // instead of Extra Modes and High Scores.
            Assert.Equal(new[] { "Story", player.ExtraModeOneUnlocked ? "Extra Modes" : "???", "Resume Game", "Save Game", "Load Game",
                player.ExtraModeOneUnlocked ? "High Scores" : "???", player.GuideUnlocked ? "Ninja Pocket Guide" : "???", "Options", "Quit" }, items);
            // Resume and Save stay disabled because ToMainMenu cleared the current game; Load is
            // disabled only when the profile has no saved games.
            Assert.Equal(new[] { false, !player.ExtraModeOneUnlocked, true, true, player.GameData.Count == 0,
                !player.ExtraModeOneUnlocked, !player.GuideUnlocked, false, false },
                m_game.Run(() => MenuItems(m_game.Manager.CurrentState).ConvertAll(item => item.IsDisabled)));

            string save = Path.Combine(m_game.SaveFolder, "CarWasher", "Car Washer", "PlayerData.sav");
            using (Stream stream = File.OpenRead(save))
            {
                List<PlayerData> players = (List<PlayerData>)new XmlSerializer(typeof(List<PlayerData>)).Deserialize(stream);
                // Signing in leaves exactly one profile on disk, named after the OS user.
                PlayerData saved = Assert.Single(players);
                Assert.Equal(System.Environment.UserName, saved.Name);
                Assert.True(saved.StoryLevel >= 1);
            }
        }
    }
}
