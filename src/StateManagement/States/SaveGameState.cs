using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CarWasher.Menus;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Saves the paused extra-mode game into the player's profile when it opens, then shows what
    /// was saved.
    /// </summary>
    public class SaveGameState : BaseMenuState
    {
        #region Constructor
        public SaveGameState(CWGame game)
            : base(game, CWState.SaveGame, "Game Saved!",
                Globals.fontManager.GetFont(FontFace.Porkys, 18), true, true)
        {
            // The running game copied itself into Data.CurrentGameData when it was paused. A save
            // with the same ID is this game's earlier save, which is replaced.
            GameData saveData = Data.CurrentGameData;
            PlayerData player = Data.CurrentPlayer;
            int index = player.GameData.Count;
            for (int i = 0; i < player.GameData.Count; i++)
            {
                if (player.GameData[i].ID == saveData.ID)
                {
                    index = i;
                }
            }

            if (index < player.GameData.Count)
            {
                player.GameData[index] = saveData;
            }
            else
            {
                player.GameData.Add(saveData);
            }

            // Setting the current player writes every profile to the storage device.
            Data.CurrentPlayer = player;

            MenuItem item = new MenuItem(LoadGameState.GetSaveName(saveData));
            item.IsDisabled = true;
            item.Font = m_font;
            menu.AddItem(item);
            item = new MenuItem(" ");
            item.IsDisabled = true;
            item.Font = m_font;
            menu.AddItem(item);
            item = new MenuItem("Back");
            item.Activate += new EventHandler(BackActivated);
            item.Font = m_font;
            menu.AddItem(item);
            menu.SelectItem(2);
        }
        #endregion

        // Event methods.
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
