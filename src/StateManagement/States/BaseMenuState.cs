using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.Graphics;
using CarWasher.GUI;
using CarWasher.Menus;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// A titled list of menu items chosen with the gamepad: Up and Down move the selection past
    /// disabled items, wrapping at both ends, and A or Start activates the selected item.
    /// Subclasses fill the menu and select the first item.
    /// </summary>
    public abstract class BaseMenuState : GameState
    {
        #region Protected Fields
        protected Menu menu;
        protected SpriteFont m_font;
        #endregion

        #region Private Fields
        /// <summary>
        /// Items are stacked below the title, centred on the screen, this many pixels apart.
        /// </summary>
        private const int itemSpacing = 40;
        private const int firstItemY = 160;

        private SpriteBatch m_spriteBatch;
        private Sprite m_background;
        private Image m_foreground;
        private Caption m_title;
        #endregion

        #region Constructors
        protected BaseMenuState(CWGame game, CWState stateType, string title, SpriteFont font, bool blockUpdate, bool blockDraw)
            : base(game, stateType, blockUpdate, blockDraw)
        {
            m_font = font;
            menu = new Menu();

            m_spriteBatch = new SpriteBatch(game.GraphicsDevice);
            m_background = new Sprite(Globals.textureManager.LoadTexture(@"Graphics\CWBackground"));
            m_foreground = Data.GetGUIImage("StoreBackground");
            m_foreground.Position = new Vector2(101, 22);
            m_title = new Caption(Data.ScreenWidth / 2, 100, title, 30, true);
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Each item is drawn in its own font and its Bounds are set to where it is drawn: the
        /// selected item in yellow, disabled items in gray.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            m_background.Draw(m_spriteBatch);
            m_foreground.Draw(m_spriteBatch);

            m_spriteBatch.DrawString(m_title.Font, m_title.Text, new Vector2(m_title.X, m_title.Y), Color.Black);

            for (int i = 0; i < menu.Items.Count; i++)
            {
                MenuItem item = menu.Items[i];
                Vector2 size = item.Font.MeasureString(item.ItemText);
                item.Bounds = new Rectangle((int)(Data.ScreenWidth / 2 - size.X / 2), firstItemY + i * itemSpacing,
                    (int)size.X, (int)size.Y);

                Color color = Color.Black;
                if (i == menu.SelectedIndex)
                {
                    color = Color.Yellow;
                }
                else if (item.IsDisabled)
                {
                    color = Color.Gray;
                }

                m_spriteBatch.DrawString(item.Font, item.ItemText, new Vector2(item.Bounds.X, item.Bounds.Y), color);
            }

            m_spriteBatch.End();
        }

        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            switch (button)
            {
                case Buttons.DPadUp:
                case Buttons.LeftThumbstickUp:
                    MoveUp();
                    break;
                case Buttons.DPadDown:
                case Buttons.LeftThumbstickDown:
                    MoveDown();
                    break;
                case Buttons.A:
                case Buttons.Start:
                    // An item can be disabled while it is selected (MainMenuState.DisableResume).
                    if (!menu.SelectedItem.IsDisabled)
                    {
                        menu.SelectedItem.PerformActivate();
                    }
                    break;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Moves to the next enabled item, wrapping from the last to the first. With every item
        /// disabled the selection stays where it is.
        /// </summary>
        private void MoveDown()
        {
            int index = menu.SelectedIndex;
            for (int i = 0; i < menu.Items.Count; i++)
            {
                index++;
                if (index >= menu.Items.Count)
                {
                    index = 0;
                }

                if (!menu.Items[index].IsDisabled)
                {
                    menu.SelectItem(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Moves to the previous enabled item, wrapping from the first to the last.
        /// </summary>
        private void MoveUp()
        {
            int index = menu.SelectedIndex;
            for (int i = 0; i < menu.Items.Count; i++)
            {
                index--;
                if (index < 0)
                {
                    index = menu.Items.Count - 1;
                }

                if (!menu.Items[index].IsDisabled)
                {
                    menu.SelectItem(index);
                    break;
                }
            }
        }
        #endregion
    }
}
