using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.Graphics;
using CarWasher.GUI;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Title screen. Start or A asks for the storage device; once one is chosen the screen moves
    /// on to Login, which reads the player profiles from that device.
    /// </summary>
    public class TitleScreenState : GameState
    {
        #region Private Fields
        private SpriteBatch m_spriteBatch;
        private Sprite m_background;
        private Caption m_title;
        private Caption m_pressStart;
        #endregion

        #region Constructors
        public TitleScreenState(CWGame game)
            : base(game, CWState.Title, true, true)
        {
            m_spriteBatch = new SpriteBatch(game.GraphicsDevice);
            m_background = new Sprite(Globals.textureManager.LoadTexture(@"Graphics\CWBackground"));

            m_title = new Caption(Data.ScreenWidth / 2, 200, "Car Washer: Summer of the Ninja", 30, true);
            m_pressStart = new Caption(Data.ScreenWidth / 2, 400, "Press Start", 18, true);
        }
        #endregion

        #region State Methods
        /// <summary>
        /// The selector completes on its own, so the device is checked on every update.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (Data.StorageDeviceSelected)
            {
                Manager.PopState();
                Manager.PushState(CWState.Login);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            m_background.Draw(m_spriteBatch);
            m_spriteBatch.DrawString(m_title.Font, m_title.Text, new Vector2(m_title.X, m_title.Y), Color.White);
            m_spriteBatch.DrawString(m_pressStart.Font, m_pressStart.Text, new Vector2(m_pressStart.X, m_pressStart.Y), Color.White);

            m_spriteBatch.End();
        }
        #endregion

        #region Input Methods
        /// <summary>
        /// A press while the selector is already showing is ignored by Data.SelectSaveDevice.
        /// </summary>
        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            switch (button)
            {
                case Buttons.A:
                case Buttons.Start:
                    Data.SelectSaveDevice();
                    break;
            }
        }
        #endregion
    }
}
