/*
 * Builds and handles the new-game menu: a fixed first entry, two modes that appear only when the
 * current player's unlock flags are set, a spacer and Back. Choosing a mode pops this menu and
 * then pushes the matching state for that mode. Back, or holding the gamepad Back button, only
 * pops it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher;
using CarWasher.Menus;

namespace CarWasher.StateManagement.States
{
    public class NewGameState : BaseMenuState
    {
        #region Constructor
        public NewGameState(CWGame game)
            : base(game, CWState.NewGame, "New Game",
                Globals.fontManager.GetFont(FontFace.Porkys, 18), true, true)
        {
            // Shows the system cursor while this menu is up.
            game.IsMouseVisible = true;
            MenuItem item = new MenuItem("A Week To Remember");
            item.Activate += new EventHandler(WeekToRememberActivated);
            item.Font = m_font;
            menu.AddItem(item);
            // A locked mode still takes its slot as a disabled "???" item bound to an empty
            // handler. The list therefore always has five entries, with Back at index 4.
            if (Data.CurrentPlayer.ExtraModeTwoUnlocked)
            {
                item = new MenuItem("Race To $5,000");
                item.Activate += new EventHandler(RaceActivated);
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
            if (Data.CurrentPlayer.ExtraModeThreeUnlocked)
            {
                item = new MenuItem("Endless Summer");
                item.Activate += new EventHandler(EndlessSummerActivated);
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
            // A disabled single-space item serves as a blank gap before Back.
            item = new MenuItem(" ");
            item.IsDisabled = true;
            item.Font = m_font;
            menu.AddItem(item);
            item = new MenuItem("Back");
            item.Activate += new EventHandler(BackActivated);
            item.Font = m_font;
            menu.AddItem(item);
            // Index 0 is A Week To Remember, which is added without any unlock check, so the
            // initial selection is never a disabled item.
            menu.SelectItem(0);
        }
        #endregion

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        // Event methods.
        public void LearnToPlayActivated(object sender, EventArgs args)
        {
        }

        public void WeekToRememberActivated(object sender, EventArgs args)
        {
            // The menu is popped before the chosen mode is pushed, so the mode takes the menu's
            // place rather than sitting above it.
            Manager.PopState();
            Manager.PushState(CWState.WeekToRemember);
        }

        public void RaceActivated(object sender, EventArgs args)
        {
            Manager.PopState();
            Manager.PushState(CWState.Race);
        }

        public void EndlessSummerActivated(object sender, EventArgs args)
        {
            Manager.PopState();
            Manager.PushState(CWState.EndlessSummer);
        }

        public void BackActivated(object sender, EventArgs args)
        {
            Manager.PopState();
        }

        /// <summary>
        /// Bound to the disabled placeholders so they have a handler that does nothing.
        /// </summary>
        public void NullActivated(object sender, EventArgs args)
        {
        }

        // Input events
        public override void ButtonHeld(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            // Back acts on a hold, not a press: ButtonHeld needs the button down in two
            // consecutive gamepad polls. The base handler still runs after the pop.
            switch (button)
            {
                case Buttons.Back:
                    Manager.PopState();
                    break;
                default:
                    break;
            }

            base.ButtonHeld(index, button, thumbSticks);
        }
    }
}
