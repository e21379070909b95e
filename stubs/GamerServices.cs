// Stand-in for Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in and the Guide), which MonoGame
// does not have. Only the members the game calls. Sign-in signs in one local gamer whose gamertag is
// this machine's user name; the game is never purchased (IsTrialMode is true) and the Marketplace
// shows no store.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system overlay: sign-in, the Marketplace and the licence state.
    /// </summary>
    public static class Guide
    {
        /// <summary>
        /// The stand-in shows no overlay of its own, so the Guide is never in the way.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// There is no store here, so the game is never purchased.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return true; }
        }

        /// <summary>
        /// Signs the machine's user in on controller One at once, as if picked in the sign-in pane.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Gamer.SignedInGamers.SignIn(PlayerIndex.One, new SignedInGamer(Environment.UserName));
        }

        /// <summary>
        /// There is no Marketplace to open: says so and leaves the licence as it is.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace: no store is available; the game stays in trial mode.");
        }
    }

    /// <summary>
    /// A player profile.
    /// </summary>
    public abstract class Gamer
    {
        static SignedInGamerCollection m_signedInGamers = new SignedInGamerCollection();

        protected Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public string Gamertag
        {
            get;
            private set;
        }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return m_signedInGamers; }
        }
    }

    /// <summary>
    /// A profile signed in on one of the controllers.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        public SignedInGamer(string gamertag)
            : base(gamertag)
        {
        }
    }

    /// <summary>
    /// The signed-in profiles by controller; null where nobody is signed in.
    /// </summary>
    public class SignedInGamerCollection
    {
        SignedInGamer[] m_gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return m_gamers[(int)index]; }
        }

        internal void SignIn(PlayerIndex index, SignedInGamer gamer)
        {
            m_gamers[(int)index] = gamer;
        }
    }
}
