using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// The first screen: the studio logo centred on black for a few seconds, or until A or Start
    /// is pressed, then the title screen.
    /// </summary>
    public class LogoState : GameState
    {
        #region Private Fields
        private const double logoTime = 3.0; //Seconds

        private SpriteBatch m_spriteBatch;
        private Texture2D m_logoImage;
        private Vector2 m_logoPosition;
        private Vector2 m_logoCenter;
        private Texture2D m_blank;
        private double m_timer;
        #endregion

        #region Constructors
        public LogoState(CWGame game)
            : base(game, CWState.Logo, true, true)
        {
            m_spriteBatch = new SpriteBatch(game.GraphicsDevice);

            m_logoImage = Content.Load<Texture2D>(@"..\Content\Graphics\Pen and Sword Logo");
            // Drawn from the texture centre, so the position is the logo's middle.
            m_logoPosition = new Vector2(Data.ScreenWidth / 2, Data.ScreenHeight / 2);
            m_logoCenter = new Vector2(m_logoImage.Width / 2, m_logoImage.Height / 2);

            m_blank = Globals.textureManager.CreateTexture(1, 1, Color.Black);
        }
        #endregion

        #region State Methods
        public override void Update(GameTime gameTime)
        {
            m_timer += gameTime.ElapsedGameTime.TotalSeconds;

            if (m_timer > logoTime)
            {
                ShowTitle();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin();
            m_spriteBatch.Draw(m_blank, new Rectangle(0, 0, 800, 600), Color.White);
            m_spriteBatch.Draw(m_logoImage, m_logoPosition, null, Color.White, 0, m_logoCenter, 1f, SpriteEffects.None, 0);
            m_spriteBatch.End();
        }
        #endregion

        #region Input Methods
        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            switch (button)
            {
                case Buttons.A:
                case Buttons.Start:
                    ShowTitle();
                    break;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The logo is popped first so the title screen becomes the only state.
        /// </summary>
        private void ShowTitle()
        {
            Manager.PopState();
            Manager.PushState(CWState.Title);
        }
        #endregion
    }
}
