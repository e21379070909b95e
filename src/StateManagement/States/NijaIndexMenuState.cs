/*
 * Shows a two-column guide of 22 ninja entries plus a Back button, and opens a detail screen when
 * an unlocked entry is chosen. The constructor builds a 2 by 11 grid of text buttons. An entry
 * gets its label and handler only if the player's unlocked list names that ninja; otherwise it
 * shows as ??? with a handler that does nothing. column and selectedIndex form the cursor:
 * NewButtonPressed changes them, Draw highlights the matching entry in yellow, and A or Start
 * activates it. Row 11 stands for Back in both columns, so the cursor cycles through 12 rows.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using CarWasher.GUI;

namespace CarWasher.StateManagement.States
{
    public class NijaIndexMenuState : GameState
    {
        SpriteBatch							m_spriteBatch;
		SpriteFont							m_font;
		Image								m_foreground;
		/// <summary>
		/// Placed at half the screen width, 60 pixels above the bottom edge of the screen.
		/// </summary>
		private TextButton					m_btnBack;
		string								titleText;
		Vector2								titlePosition;
		Vector2								titleOrigin;
				
		/// <summary>
		/// Column spacing in pixels: column 1 starts 280 to the right of column 0.
		/// </summary>
		const int							width = 280;
		/// <summary>
		/// Row spacing in pixels between entries.
		/// </summary>
		const int							height = 35;		
		/// <summary>
		/// Indexed as items[column][row], with two columns of 11; column 0 holds ninja numbers 0 to
		/// 10 and column 1 holds 11 to 21.
		/// </summary>
		TextButton[][]						items;
		int									column;
		/// <summary>
		/// The cursor's row, from 0 to 11; values 0 to 10 pick an entry in the current column and
		/// 11 picks Back.
		/// </summary>
		int									selectedIndex;

        public NijaIndexMenuState(CWGame game)
            : base(game, CWState.NinjaIndexMenu, true, false)
        {
			m_spriteBatch = new SpriteBatch(Graphics.GraphicsDevice);
			// The title is measured with this font below, so it must be loaded before titleOrigin
			// is set.
			m_font = Globals.fontManager.GetFont(FontFace.Porkys, 18);
			m_foreground = Data.GetGUIImage("StoreBackground");
            m_foreground.Position = new Vector2(101, 22);
			m_btnBack = new TextButton("Back", new Vector2(Data.ScreenWidth / 2f, Data.ScreenHeight - 60), true, 18);
            m_btnBack.Activate += new EventHandler(BackActivated);
			
			titleText = "The Pocket Guide to Ninja Car Washers";
			titlePosition = new Vector2( (Data.ScreenWidth/2), 50);
			// Using half the title's measured width as the origin centers the title horizontally
			// on titlePosition.
			titleOrigin = new Vector2( m_font.MeasureString(titleText).X / 2, 0);

			TextButton						button = new TextButton();
			// A jagged array: two references, each to an 11-slot array that the loop below fills.
			items = new TextButton[2][];
			items[0] = new TextButton[11];
			items[1] = new TextButton[11];
			
			column = 0;
			// The cursor starts on the second row of the left column.
			selectedIndex = 1;
			
			
			for(int j = 0; j < 2; ++j)
				for(int i = 0; i < 11; ++i)
				{
					// Each slot gets ninja number i + j*11 and position (280j + 150, 35i + 130);
					// for example, j = 1 and i = 2 give ninja 13 at (430, 200).
					items[j][i] = SetNinjaButton(i + j*11, new Vector2(width * j + 150, i * height + 130));
				}
         }
		
		
		
		/// <summary>
		/// Nothing needs updating per frame, because the cursor only changes on button presses and
		/// Draw reads it directly.
		/// </summary>
		public override void Update(GameTime gameTime)
        {
            
        }
		
		
		
        public override void Draw(GameTime gameTime)
        {
            // Draw order puts the background first, so the title, entries and Back are painted
            // over it.
            m_spriteBatch.Begin();
            m_foreground.Draw(m_spriteBatch);
            // Drawn in black with no rotation and scale 1, using titleOrigin so the title's middle
            // sits at x ScreenWidth/2, y 50.
            m_spriteBatch.DrawString(m_font, titleText, titlePosition, Color.Black, 0, titleOrigin, 1.0f, SpriteEffects.None, 0);
			
			for(int j = 0; j < 2; ++j)
                for (int i = 0; i < 11; ++i)
                {
                    // Only the entry under the cursor is tinted yellow; on row 11 no entry
                    // matches, because entry rows stop at 10.
                    if (j == column && i == selectedIndex)
                        items[j][i].Draw(m_spriteBatch, Color.Yellow);
                    else
                        items[j][i].Draw(m_spriteBatch);
                }

            // Back is highlighted on row 11 whichever column the cursor is in.
            if(selectedIndex == 11)
                m_btnBack.Draw(m_spriteBatch, Color.Yellow);
            else
                m_btnBack.Draw(m_spriteBatch);
			
            m_spriteBatch.End();
        }
        /// <summary>
        /// Builds one grid entry for a ninja number; the returned button is never null, because
        /// every path assigns one.
        /// </summary>
        private TextButton SetNinjaButton(int ninjaNumber, Vector2 position)
        {
            TextButton button = null;
            
            // The slot number is cast straight to NinjaType, so grid order follows the enum's
            // numeric values.
            NinjaType ninja = (NinjaType)ninjaNumber;

            // The unlock check compares the enum's name string against the player's list, so the
            // stored names must match the enum names exactly.
            if (Data.CurrentPlayer.UnlockedNinjaGuides.Contains(ninja.ToString()))
            {
                // Each case pairs a fixed label with the handler that opens that ninja's detail
                // page. This wiring happens only for unlocked entries, so a locked entry can never
                // open a page.
                switch (ninja)
                {
                    case NinjaType.WaterBalloon:
                        button = new TextButton("Water Balloon Thrower", position, false, 12);
                        button.Activate += new EventHandler(WaterBalloonActivated);
                        break;
                    case NinjaType.MudCar:
                        button = new TextButton("Mud-Slinging Car", position, false, 12);
                        button.Activate += new EventHandler(MudSlingerActivated);
                        break;
                    case NinjaType.SmokeBomb:
                        button = new TextButton("Smoke Bomb Thrower", position, false, 12);
                        button.Activate += new EventHandler(SmokeBombNinjaActivated);
                        break;
                    case NinjaType.Shuriken:
                        button = new TextButton("Explosive Shuriken Thrower", position, false, 12);
                        button.Activate += new EventHandler(ShurikenActivated);
                        break;
                    case NinjaType.ExtremeMudCar:
                        button = new TextButton("Extreme Mud-Slinging Car", position, false, 12);
                        button.Activate += new EventHandler(ExtremeMudSlingerActivated);
                        break;
                    case NinjaType.Flame:
                        button = new TextButton("Flaming Ninja", position, false, 12);
                        button.Activate += new EventHandler(FlameNinjaActivated);
                        break;
                    case NinjaType.Brawler:
                        button = new TextButton("Brawler Ninja", position, false, 12);
                        button.Activate += new EventHandler(BrawlerActivated);
                        break;
                    case NinjaType.Dogs:
                        button = new TextButton("Ninja Dogs", position, false, 12);
                        button.Activate += new EventHandler(NinjaDogsActivated);
                        break;
                    case NinjaType.TrainedPigeons:
                        button = new TextButton("Trained Pigeon Attack Squad", position, false, 12);
                        button.Activate += new EventHandler(TrainedPigeonsActivated);
                        break;
                    case NinjaType.GlueBomb:
                        button = new TextButton("Glue Bomb Ninja", position, false, 12);
                        button.Activate += new EventHandler(GlueBombNinjaActivated);
                        break;
                    case NinjaType.BlowDart:
                        button = new TextButton("Blow Dart Ninja", position, false, 12);
                        button.Activate += new EventHandler(BlowDartNinjaActivated);
                        break;
                    case NinjaType.Thief:
                        button = new TextButton("Ninja Thief", position, false, 12);
                        button.Activate += new EventHandler(ThiefActivated);
                        break;
                    case NinjaType.C4:
                        button = new TextButton("C4 Ninja", position, false, 12);
                        button.Activate += new EventHandler(C4NinjaActivated);
                        break;
                    case NinjaType.Electric:
                        button = new TextButton("Electric Ninja", position, false, 12);
                        button.Activate += new EventHandler(ElectricNinjaActivated);
                        break;
                    case NinjaType.PoisonBlowDart:
                        button = new TextButton("Poison Blow Dart Ninja", position, false, 12);
                        button.Activate += new EventHandler(PoisonDartNinjaActivated);
                        break;
                    case NinjaType.KiteBomber:
                        button = new TextButton("Kite Bomber", position, false, 12);
                        button.Activate += new EventHandler(KiteBomberActivated);
                        break;
                    case NinjaType.Assassin:
                        button = new TextButton("Ninja Assassin", position, false, 12);
                        button.Activate += new EventHandler(AssassinActivated);
                        break;
                    case NinjaType.ThrowingStar:
                        button = new TextButton("Throwing Star Ninja", position, false, 12);
                        button.Activate += new EventHandler(ThrowingStarNinjaActivated);
                        break;
                    case NinjaType.Clone:
                        button = new TextButton("Clone Ninja", position, false, 12);
                        button.Activate += new EventHandler(CloneNinjaActivated);
                        break;
                    case NinjaType.Sword:
                        button = new TextButton("Sword Ninja", position, false, 12);
                        button.Activate += new EventHandler(SwordNinjaActivated);
                        break;
                    case NinjaType.FrogSummoner:
                        button = new TextButton("Frog Summoner Ninja", position, false, 12);
                        button.Activate += new EventHandler(FrogSummonerActivated);
                        break;
                    case NinjaType.SnakeSummoner:
                        button = new TextButton("Snake Summoning Ninja", position, false, 12);
                        button.Activate += new EventHandler(SnakeSummonerActivated);
                        break;
                    // An unlocked number that matches no case still shows as a locked entry.
                    default:
                        button = new TextButton("???", position, false, 12);
                        button.Activate += new EventHandler(NullActivated);
                        break;
                }
            }
            else
            {
                // Locked entries keep their slot and can be highlighted, but activating them does
                // nothing.
                button = new TextButton("???", position, false, 12);
                button.Activate += new EventHandler(NullActivated);
            }

           


            return button;

        }
		/// <summary>
		/// Nothing is reset on enter or exit, so column and selectedIndex keep their values between
		/// visits to this state object.
		/// </summary>
		public override void Enter()
		{
			
		}
		
		public override void Exit()
		{
			
		}
		private void MoveDown()
		{
			// Moving down past row 11 (Back) wraps to row 0.
			selectedIndex += 1;
			if(selectedIndex > 11)
				selectedIndex = 0;
		}
		
		private void MoveUp()
		{
			// Moving up from row 0 wraps to row 11, the Back button.
			selectedIndex -= 1;
			if(selectedIndex < 0)
				selectedIndex = 11;
		}
		private void SwitchColumns()
		{
			// Toggles between columns 0 and 1 and keeps the row, so the cursor lands on the same
			// row of the other column.
			if(column == 1)
				column = 0;
			else
				column = 1;
		}
		
		void WaterBalloonActivated(object sender, EventArgs args)
        {
            // Pushes the detail state first, then casts the new current state to NinjaIndexState
            // and tells it which ninja to show. The cast needs PushState to make the pushed state
            // current at once; if the two lines were reversed, the cast would target this menu and
            // throw.
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.WaterBalloon);
        }

        void MudSlingerActivated(object sender, EventArgs args)
        {
            // Follows the same push-then-configure steps for the mud-slinging car; each handler
            // below differs only in the NinjaType it passes.
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.MudCar);
        }
        void SmokeBombNinjaActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.SmokeBomb);
        }
        void ShurikenActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.Shuriken);
        }

        void ExtremeMudSlingerActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.ExtremeMudCar);
        }
        void FlameNinjaActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.Flame);
        }
        void BrawlerActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.Brawler);
        }
        void NinjaDogsActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.Dogs);
        }
        void TrainedPigeonsActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.TrainedPigeons);
        }
        void GlueBombNinjaActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.GlueBomb);
        }
        void BlowDartNinjaActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.BlowDart);
        }

        void ThiefActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.Thief);
        }
        void C4NinjaActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.C4);
        }
        void ElectricNinjaActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.Electric);
        }
        void PoisonDartNinjaActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.PoisonBlowDart);
        }
        void KiteBomberActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.KiteBomber);
        }
        void AssassinActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.Assassin);
        }
        void ThrowingStarNinjaActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.ThrowingStar);
        }
        void SwordNinjaActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.Sword);
        }
        void CloneNinjaActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.Clone);
        }
        void FrogSummonerActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.FrogSummoner);
        }
        void SnakeSummonerActivated(object sender, EventArgs args)
        {
            Manager.PushState(CWState.NinjaIndex);
            ((NinjaIndexState)Manager.CurrentState).SetNinjaData(NinjaType.SnakeSummoner);
        }
        /// <summary>
        /// Handler for locked and unmatched entries; it leaves the menu and the state stack
        /// unchanged.
        /// </summary>
        void NullActivated(object sender, EventArgs args)
        {
            
        }
        void BackActivated(object sender, EventArgs args)
        {
            // Leaves this menu by popping it, the same as the gamepad Back button.
            Manager.PopState();
        }
		
		public override void ButtonReleased(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }

        public override void ButtonHeld(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }

        /// <summary>
        /// Only new presses are handled and held or released buttons are ignored, so holding the
        /// stick moves the cursor one row per press.
        /// </summary>
        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            switch (button)
            {
                // The gamepad Back button exits directly, without moving the cursor to row 11.
                case Buttons.Back:
                    Manager.PopState();
                    break;


                case Buttons.DPadUp:
                case Buttons.LeftThumbstickUp:
                    MoveUp();
                    break;

                case Buttons.DPadDown:
                case Buttons.LeftThumbstickDown:
                    MoveDown();
                    break;

                // Left and right both toggle columns, because there are only two.
                case Buttons.DPadLeft:
                case Buttons.DPadRight:
                case Buttons.LeftThumbstickLeft:
                case Buttons.LeftThumbstickRight:
                    SwitchColumns();
                    break;

                case Buttons.Start:
                case Buttons.A:

                    // Row 11 activates Back in either column; any other row activates the entry
                    // under the cursor, which may be a locked entry that does nothing.
                    if (selectedIndex == 11)
                        m_btnBack.PerformActivate();
                    else
                        items[column][selectedIndex].PerformActivate();
                    break;
			}
        }
    }
}
