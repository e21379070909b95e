namespace CarWasher
{
    /// <summary>
    /// The main class.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // The game is disposed once Run returns.
            using (CWGame game = new CWGame())
            {
                game.Run();
            }
        }
    }
}
