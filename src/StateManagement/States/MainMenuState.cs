/*
 * Builds the main menu once when the state is created, then adjusts two entries each time the
 * state is entered. The constructor adds nine items in a fixed order. Each of the three unlockable
 * slots gets either a live entry or a disabled "???" placeholder, chosen from the current player's
 * flags. Each live entry is wired to a handler that pushes another state through Manager. Enter
 * uses Globals.currentGame to switch Resume Game and Save Game on or off and starts the menu
 * music. EnableResume and DisableResume find those two items by their label text, so the labels
 * given here and the strings compared there must stay identical.
 */
using System;
using Microsoft.Xna.Framework;
using CarWasher.Menus;
using CarWasher.Sound;

namespace CarWasher.StateManagement.States
{
    public class MainMenuState : BaseMenuState
    {

        #region Constructors

        public MainMenuState(CWGame game)
            : base(game, CWState.MainMenu, "Main Menu", Globals.fontManager.GetFont(FontFace.Porkys, 18), true, true)
        {
            game.IsMouseVisible = true;
            MenuItem item = new MenuItem("Story");
            item.Activate += new EventHandler(StoryModeActivated);
            item.Font = m_font;

            menu.AddItem(item);
            // Extra Modes appears only when the first extra mode is unlocked; otherwise a disabled
            // placeholder fills the same slot, so the menu always has the same number of items in
            // the same positions.
            if (Data.CurrentPlayer.ExtraModeOneUnlocked)
            {
                item = new MenuItem("Extra Modes");
                item.Activate += new EventHandler(NewGameActivated);
                item.Font = m_font;
                menu.AddItem(item);
            }
            else
            {
                item = new MenuItem("???");
                item.Activate += new EventHandler(NullActivated);
                item.Font = m_font;
                item.IsDisabled = true;
                menu.AddItem(item);
            }

            // Resume Game and Save Game start disabled and are only turned on later by
            // EnableResume.
            item = new MenuItem("Resume Game");
            item.Activate += new EventHandler(ResumeActivated);
            item.IsDisabled = true;
            item.Font = m_font;
            menu.AddItem(item);

            item = new MenuItem("Save Game");
            item.Activate += new EventHandler(SaveGameActivated);
            item.IsDisabled = true;
            item.Font = m_font;
            menu.AddItem(item);

            item = new MenuItem("Load Game");
            item.Activate += new EventHandler(LoadGameActivated);
            // Load Game is greyed out when the player has no saved game entries; this is decided
            // only here, and Enter does not re-check it.
            item.IsDisabled = Data.CurrentPlayer.GameData.Count == 0;
            item.Font = m_font;
            menu.AddItem(item);

            if (Data.CurrentPlayer.ExtraModeOneUnlocked)
            {
                item = new MenuItem("High Scores");
                item.Activate += new EventHandler(HighScoresActivated);
                item.Font = m_font;
                menu.AddItem(item);
            }
            else
            {
                item = new MenuItem("???");
                item.Activate += new EventHandler(NullActivated);
                item.Font = m_font;
                item.IsDisabled = true;
                menu.AddItem(item);
            }

            // The guide slot uses its own unlock flag; its placeholder is wired to
            // SecretActivated, which, like NullActivated, has an empty body.
            if (Data.CurrentPlayer.GuideUnlocked)
            {
                item = new MenuItem("Ninja Pocket Guide");
                item.Activate += new EventHandler(PocketGuideActivated);
                item.Font = m_font;
                menu.AddItem(item);
            }
            else
            {
                item = new MenuItem("???");
                item.Activate += new EventHandler(SecretActivated);
                item.IsDisabled = true;
                item.Font = m_font;
                menu.AddItem(item);
            }

            item = new MenuItem("Options");
            item.Activate += new EventHandler(OptionsActivated);
            item.Font = m_font;
            menu.AddItem(item);

            item = new MenuItem("Quit");
            item.Activate += new EventHandler(QuitActivated);
            item.Font = m_font;
            menu.AddItem(item);
            // Index 0 is Story, the first item added, so Story starts highlighted.
            menu.SelectItem(0);
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// A game counts as resumable when one exists and its level is not yet completed; in that
        /// case the resume entries are enabled, otherwise both are disabled.
        /// </summary>
        public override void Enter()
        {
            if (Globals.currentGame != null && !Globals.currentGame.HasCompletedLevel)
            {
                this.EnableResume();
            }
            else
            {
                this.DisableResume();
            }

            SoundManager.PlayMusic("MenuTheme");
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Walks every item and matches by label. When the current game is a BaseStoryLevelState,
        /// Save Game is left as it was rather than enabled, so only non-story games can be switched
        /// to saveable here.
        /// </summary>
        public void EnableResume()
        {
            for (int i = 0; i < menu.Items.Count; i++)
            {
                if (menu.Items[i].ItemText.Equals("Resume Game"))
                {
                    menu.Items[i].IsDisabled = false;
                }
                else if (menu.Items[i].ItemText.Equals("Save Game") && !(Globals.currentGame is BaseStoryLevelState))
                {
                    menu.Items[i].IsDisabled = false;
                }
            }
        }

        /// <summary>
        /// Disables both entries unconditionally, using the same label matching as EnableResume.
        /// </summary>
        public void DisableResume()
        {
            for (int i = 0; i < menu.Items.Count; i++)
            {
                if (menu.Items[i].ItemText.Equals("Resume Game"))
                {
                    menu.Items[i].IsDisabled = true;
                }
                else if (menu.Items[i].ItemText.Equals("Save Game"))
                {
                    menu.Items[i].IsDisabled = true;
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Pushes the existing Globals.currentGame instance rather than building a new one, so play
        /// carries on from where it stood.
        /// </summary>
        public void ResumeActivated(Object sender, EventArgs args)
        {
            Manager.PushState(Globals.currentGame);
        }

        /// <summary>
        /// The Extra Modes entry leads to the NewGame state.
        /// </summary>
        public void NewGameActivated(Object sender, EventArgs args)
        {
            Manager.PushState(CWState.NewGame);
        }

        public void SaveGameActivated(Object sender, EventArgs args)
        {
            Manager.PushState(CWState.SaveGame);
        }

        public void LoadGameActivated(Object sender, EventArgs args)
        {
            Manager.PushState(CWState.LoadGame);
        }

        public void OptionsActivated(Object sender, EventArgs args)
        {
            Manager.PushState(CWState.Options);
        }

        public void HighScoresActivated(Object sender, EventArgs args)
        {
            Manager.PushState(CWState.HighScore);
        }

        public void PocketGuideActivated(Object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndexMenu);
        }

        public void SecretActivated(Object sender, EventArgs args)
        {

        }

        public void NullActivated(Object sender, EventArgs args)
        {

        }

        /// <summary>
        /// Quitting is handled as another pushed state, not by a direct exit here.
        /// </summary>
        public void QuitActivated(Object sender, EventArgs args)
        {
            Manager.PushState(CWState.Quit);
        }

        public void StoryModeActivated(Object sender, EventArgs args)
        {
            Manager.PushState(CWState.StoryModeMenu);
        }
        #endregion

    }
}
