using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using CarWasher.Menus;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Creates a player profile. There is no text entry on a pad, so the profile is named after
    /// the gamer signed in on controller One; Submit saves it and goes to the main menu.
    /// </summary>
    public class CreatePlayerState : BaseMenuState
    {
        #region Private Fields
        private string m_name;
        private MenuItem m_nameItem;
        #endregion

        #region Constructors
        public CreatePlayerState(CWGame game)
            : base(game, CWState.CreatePlayer, "New Player", Globals.fontManager.GetFont(FontFace.Porkys, 18), true, true)
        {
            // The name is shown as a disabled item so it can never be selected.
            m_nameItem = new MenuItem("");
            m_nameItem.IsDisabled = true;
            m_nameItem.Font = m_font;
            menu.AddItem(m_nameItem);

            MenuItem item = new MenuItem("Submit");
            item.Activate += new EventHandler(SubmitActivated);
            item.Font = m_font;
            menu.AddItem(item);
            menu.SelectItem(1);

            if (Gamer.SignedInGamers[PlayerIndex.One] != null)
            {
                SetName(Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
            }
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Without a signed-in gamer there is no name yet, so the sign-in guide is shown, as in
        /// LoginState.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (m_name == null)
            {
                if (Gamer.SignedInGamers[PlayerIndex.One] == null)
                {
                    if (!Guide.IsVisible)
                    {
                        Guide.ShowSignIn(1, false);
                    }
                }
                else
                {
                    SetName(Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
                }
            }
        }
        #endregion

        #region Public Methods
        public void SetName(string name)
        {
            m_name = name;
            m_nameItem.ItemText = name;
        }
        #endregion

        #region Events
        /// <summary>
        /// Login goes by name, so names stay unique: a profile that already has this name is
        /// logged in rather than created again. A new profile starts on day 1 with no saved games
        /// and no guide entries.
        /// </summary>
        public void SubmitActivated(object sender, EventArgs args)
        {
            if (m_name == null)
            {
                return;
            }

            bool exists = false;
            for (int i = 0; i < Data.PlayerData.Count; i++)
            {
                if (Data.PlayerData[i].Name == m_name)
                {
                    exists = true;
                }
            }

            if (!exists)
            {
                PlayerData player = new PlayerData();
                player.Name = m_name;
                player.GameData = new List<GameData>();
                player.UnlockedNinjaGuides = new List<string>();
                player.StoryLevel = 1;
                Data.PlayerData.Add(player);
            }

            // SetPlayer also creates the player's settings when there are none yet.
            Data.SetPlayer(m_name);
            Data.SaveData();

            Manager.PopState();
            Manager.PushState(CWState.MainMenu);
        }
        #endregion
    }
}
