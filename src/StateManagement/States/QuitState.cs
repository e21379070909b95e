namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Ends the game as soon as it is entered. It draws nothing, so the menu below stays on screen
    /// until the game closes.
    /// </summary>
    public class QuitState : GameState
    {
        #region Private Fields
        private CWGame m_game;
        #endregion

        #region Constructors
        public QuitState(CWGame game)
            : base(game, CWState.Quit, true, false)
        {
            m_game = game;
        }
        #endregion

        #region State Methods
        public override void Enter()
        {
            m_game.Exit();
        }
        #endregion
    }
}
