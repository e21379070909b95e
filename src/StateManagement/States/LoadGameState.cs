using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CarWasher.Menus;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Lists the player's saved games; picking one starts its mode and restores the save into it.
    /// </summary>
    public class LoadGameState : BaseMenuState
    {
        #region Constructor
        public LoadGameState(CWGame game)
            : base(game, CWState.LoadGame, "Load Game",
                Globals.fontManager.GetFont(FontFace.Porkys, 18), true, true)
        {
            // Items follow the order of the player's saves, so an item's index is its save's.
            MenuItem item;
            for (int i = 0; i < Data.CurrentPlayer.GameData.Count; i++)
            {
                item = new MenuItem(GetSaveName(Data.CurrentPlayer.GameData[i]));
                item.Activate += new EventHandler(SaveActivated);
                item.Font = m_font;
                menu.AddItem(item);
            }

            // A disabled blank item separates Back from the saves.
            item = new MenuItem(" ");
            item.IsDisabled = true;
            item.Font = m_font;
            menu.AddItem(item);
            item = new MenuItem("Back");
            item.Activate += new EventHandler(BackActivated);
            item.Font = m_font;
            menu.AddItem(item);
            menu.SelectItem(0);
        }
        #endregion

        /// <summary>
        /// The mode's name with the saved day and money, as the save and load screens show it.
        /// </summary>
        public static string GetSaveName(GameData saveData)
        {
            string name = saveData.GameType.ToString();
            switch (saveData.GameType)
            {
                case CWState.WeekToRemember:
                    name = "A Week To Remember";
                    break;
                case CWState.Race:
                    name = "Race To $5,000";
                    break;
                case CWState.EndlessSummer:
                    name = "Endless Summer";
                    break;
            }

            return name + "   Day " + saveData.Day.ToString() + "   $" + saveData.Money.ToString();
        }

        // Event methods.
        public void SaveActivated(object sender, EventArgs args)
        {
            GameData saveData = Data.CurrentPlayer.GameData[menu.SelectedIndex];

            // This list is popped before the mode is pushed, so pausing the loaded game goes back
            // to the main menu. The mode's first Enter starts a new game, which Load replaces.
            Manager.PopState();
            Manager.PushState(saveData.GameType);
            ((BaseGameplayState)Manager.CurrentState).Load(saveData);
        }

        public void BackActivated(object sender, EventArgs args)
        {
            Manager.PopState();
        }

        // Input events
        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            if (button == Buttons.Back)
            {
                Manager.PopState();
                return;
            }

            base.NewButtonPressed(index, button, thumbSticks);
        }
    }
}
