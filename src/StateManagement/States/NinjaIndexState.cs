/*
 * Draws one guide page whose content is chosen by a NinjaType. SetNinjaData copies the name,
 * description, scale and position from Config.NinjaIndex and builds a display ninja, or none.
 * Update then takes one of two paths: it drives the ninja (and, for the clone ninja, its two
 * clones), or it throws a fresh projectile whenever the last one of that kind has gone. The page
 * shares Globals.projectileManager with the rest of the game, so it clears that manager when a
 * page is set and again on Exit. Draw stacks background, text, ninjas, projectiles and the Back
 * button, in that order.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.GUI;
using CarWasher.Ninjas;
using CarWasher.Projectiles;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// One page of the Ninja Pocket Guide: the ninja's name, its description and the ninja itself
    /// looping its attack through Ninja.GUIUpdate. The types that are only a thrown projectile
    /// (see NinjaManager.spawnNinja) have no ninja to show; the water balloon, the smoke bomb and
    /// the shuriken are thrown again and again instead. NijaIndexMenuState pushes it, then calls
    /// SetNinjaData. Back, B, A or Start return to the menu.
    /// </summary>
    public class NinjaIndexState : GameState
    {
        #region Private Fields
        /// <summary>
        /// The description is wrapped to this width, inside the guide's background.
        /// </summary>
        private const int descriptionWidth = 500;
        /// <summary>
        /// Top-left corner of the wrapped description. DrawString is given no origin here, so the
        /// text grows right and down from this point.
        /// </summary>
        private static readonly Vector2 descriptionPosition = new Vector2(150, 360);

        private SpriteBatch m_spriteBatch;
        private SpriteFont m_font;
        private SpriteFont m_descriptionFont;
        /// <summary>
        /// The guide background, drawn first so everything else on the page sits on top of it.
        /// </summary>
        private Image m_foreground;
        private TextButton m_btnBack;

        /// <summary>
        /// The title is centred by drawing it at m_titlePosition with m_titleOrigin at half its
        /// measured width.
        /// </summary>
        private string m_titleText;
        private Vector2 m_titlePosition;
        private Vector2 m_titleOrigin;
        private string m_description;

        /// <summary>
        /// Kept for ThrowProjectile, which chooses what to throw from it when there is no ninja.
        /// </summary>
        private NinjaType m_type;
        /// <summary>
        /// The configured spot for this type: the ninja's sprite centre and the start point of each
        /// thrown projectile.
        /// </summary>
        private Vector2 m_position;
        /// <summary>
        /// Null for the types with no ninja class.
        /// </summary>
        private Ninja m_ninja;
        /// <summary>
        /// The clone ninja only raises GUISpawnClone1/2; the two clones it stands for are shown
        /// here, from when the flag is raised until they are done.
        /// </summary>
        private CloneNinja m_clone1, m_clone2;
        /// <summary>
        /// The clone ninja's GUISpawnClone values from the previous frame. A clone is built only
        /// when a flag goes from false to true, so a flag held for many frames builds one clone,
        /// not one per frame.
        /// </summary>
        private bool m_cloneFlag1, m_cloneFlag2;
        /// <summary>
        /// Applied to the display ninja, both clones and every projectile thrown, so they all
        /// match.
        /// </summary>
        private float m_scale;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds only what does not depend on the ninja. The page has no title, description or
        /// ninja until SetNinjaData runs.
        /// </summary>
        public NinjaIndexState(CWGame game)
            : base(game, CWState.NinjaIndex, true, false)
        {
            m_spriteBatch = new SpriteBatch(Graphics.GraphicsDevice);
            m_font = Globals.fontManager.GetFont(FontFace.Porkys, 18);
            m_descriptionFont = Globals.fontManager.GetFont(FontFace.Porkys, 12);
            m_foreground = Data.GetGUIImage("StoreBackground");
            m_foreground.Position = new Vector2(101, 22);
            // Centred across the screen, 60 pixels above its bottom edge.
            m_btnBack = new TextButton("Back", new Vector2(Data.ScreenWidth / 2f, Data.ScreenHeight - 60), true, 18);
            // The gamepad handler also goes through this button's PerformActivate, so both routes
            // end in BackActivated.
            m_btnBack.Activate += new EventHandler(BackActivated);

            // Empty strings give Draw text to use before SetNinjaData fills these in.
            m_titleText = "";
            m_description = "";
            // Only the height is fixed here. The origin that centres the title needs the text, so
            // SetNinjaData sets it.
            m_titlePosition = new Vector2(Data.ScreenWidth / 2, 50);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Fills the page from Config.NinjaIndex and builds the display ninja. The Thief and the
        /// Assassin have no scale entry and are shown at their own size.
        /// </summary>
        public void SetNinjaData(NinjaType type)
        {
            // These defaults are what a type keeps for any field its case leaves out. A scale of 1
            // stays for the Thief and the Assassin, and a type with no case gets an empty name and
            // description at Vector2.Zero.
            string name = "";
            string description = "";
            float scale = 1f;
            Vector2 position = Vector2.Zero;

            // Every case has the same shape: it reads the name, description, scale and position
            // entries for one type from Config.NinjaIndex.
            switch (type)
            {
                case NinjaType.WaterBalloon:
                    name = Config.NinjaIndex.WaterBalloonNinja_Name;
                    description = Config.NinjaIndex.WaterBalloonNinja_Description;
                    scale = Config.NinjaIndex.WaterBalloonNinja_Scale;
                    position = Config.NinjaIndex.WaterBalloonNinja_Position;
                    break;
                case NinjaType.MudCar:
                    name = Config.NinjaIndex.MudSlinger_Name;
                    description = Config.NinjaIndex.MudSlinger_Description;
                    scale = Config.NinjaIndex.MudSlinger_Scale;
                    position = Config.NinjaIndex.MudSlinger_Position;
                    break;
                case NinjaType.SmokeBomb:
                    name = Config.NinjaIndex.SmokeBombNinja_Name;
                    description = Config.NinjaIndex.SmokeBombNinja_Description;
                    scale = Config.NinjaIndex.SmokeBombNinja_Scale;
                    position = Config.NinjaIndex.SmokeBombNinja_Position;
                    break;
                case NinjaType.Shuriken:
                    name = Config.NinjaIndex.Shuriken_Name;
                    description = Config.NinjaIndex.Shuriken_Description;
                    scale = Config.NinjaIndex.Shuriken_Scale;
                    position = Config.NinjaIndex.Shuriken_Position;
                    break;
                case NinjaType.ExtremeMudCar:
                    name = Config.NinjaIndex.ExtremeMudSlinger_Name;
                    description = Config.NinjaIndex.ExtremeMudSlinger_Description;
                    scale = Config.NinjaIndex.ExtremeMudSlinger_Scale;
                    position = Config.NinjaIndex.ExtremeMudSlinger_Position;
                    break;
                case NinjaType.Flame:
                    name = Config.NinjaIndex.FlameNinja_Name;
                    description = Config.NinjaIndex.FlameNinja_Description;
                    scale = Config.NinjaIndex.FlameNinja_Scale;
                    position = Config.NinjaIndex.FlameNinja_Position;
                    break;
                case NinjaType.Brawler:
                    name = Config.NinjaIndex.Brawler_Name;
                    description = Config.NinjaIndex.Brawler_Description;
                    scale = Config.NinjaIndex.Brawler_Scale;
                    position = Config.NinjaIndex.Brawler_Position;
                    break;
                case NinjaType.Dogs:
                    name = Config.NinjaIndex.NinjaDogs_Name;
                    description = Config.NinjaIndex.NinjaDogs_Description;
                    scale = Config.NinjaIndex.NinjaDogs_Scale;
                    position = Config.NinjaIndex.NinjaDogs_Position;
                    break;
                case NinjaType.TrainedPigeons:
                    name = Config.NinjaIndex.TrainedPigeons_Name;
                    description = Config.NinjaIndex.TrainedPigeons_Description;
                    scale = Config.NinjaIndex.TrainedPigeons_Scale;
                    position = Config.NinjaIndex.TrainedPigeons_Position;
                    break;
                case NinjaType.GlueBomb:
                    name = Config.NinjaIndex.GlueBombNinja_Name;
                    description = Config.NinjaIndex.GlueBombNinja_Description;
                    scale = Config.NinjaIndex.GlueBombNinja_Scale;
                    position = Config.NinjaIndex.GlueBombNinja_Position;
                    break;
                case NinjaType.BlowDart:
                    name = Config.NinjaIndex.BlowDartNinja_Name;
                    description = Config.NinjaIndex.BlowDartNinja_Description;
                    scale = Config.NinjaIndex.BlowDartNinja_Scale;
                    position = Config.NinjaIndex.BlowDartNinja_Position;
                    break;
                case NinjaType.Thief:
                    name = Config.NinjaIndex.Thief_Name;
                    description = Config.NinjaIndex.Thief_Description;
                    position = Config.NinjaIndex.Thief_Position;
                    break;
                case NinjaType.C4:
                    name = Config.NinjaIndex.C4Ninja_Name;
                    description = Config.NinjaIndex.C4Ninja_Description;
                    scale = Config.NinjaIndex.C4Ninja_Scale;
                    position = Config.NinjaIndex.C4Ninja_Position;
                    break;
                case NinjaType.Electric:
                    name = Config.NinjaIndex.ElectricNinja_Name;
                    description = Config.NinjaIndex.ElectricNinja_Description;
                    scale = Config.NinjaIndex.ElectricNinja_Scale;
                    position = Config.NinjaIndex.ElectricNinja_Position;
                    break;
                case NinjaType.PoisonBlowDart:
                    name = Config.NinjaIndex.PoisonDartNinja_Name;
                    description = Config.NinjaIndex.PoisonDartNinja_Description;
                    scale = Config.NinjaIndex.PoisonDartNinja_Scale;
                    position = Config.NinjaIndex.PoisonDartNinja_Position;
                    break;
                case NinjaType.KiteBomber:
                    name = Config.NinjaIndex.KiteBomber_Name;
                    description = Config.NinjaIndex.KiteBomber_Description;
                    scale = Config.NinjaIndex.KiteBomber_Scale;
                    position = Config.NinjaIndex.KiteBomber_Position;
                    break;
                case NinjaType.Assassin:
                    name = Config.NinjaIndex.Assassin_Name;
                    description = Config.NinjaIndex.Assassin_Description;
                    position = Config.NinjaIndex.Assassin_Position;
                    break;
                case NinjaType.ThrowingStar:
                    name = Config.NinjaIndex.ThrowingStarNinja_Name;
                    description = Config.NinjaIndex.ThrowingStarNinja_Description;
                    scale = Config.NinjaIndex.ThrowingStarNinja_Scale;
                    position = Config.NinjaIndex.ThrowingStarNinja_Position;
                    break;
                case NinjaType.Sword:
                    name = Config.NinjaIndex.SwordNinja_Name;
                    description = Config.NinjaIndex.SwordNinja_Description;
                    scale = Config.NinjaIndex.SwordNinja_Scale;
                    position = Config.NinjaIndex.SwordNinja_Position;
                    break;
                case NinjaType.Clone:
                    name = Config.NinjaIndex.CloneNinja_Name;
                    description = Config.NinjaIndex.CloneNinja_Description;
                    scale = Config.NinjaIndex.CloneNinja_Scale;
                    position = Config.NinjaIndex.CloneNinja_Position;
                    break;
                case NinjaType.FrogSummoner:
                    name = Config.NinjaIndex.FrogSummoner_Name;
                    description = Config.NinjaIndex.FrogSummoner_Description;
                    scale = Config.NinjaIndex.FrogSummoner_Scale;
                    position = Config.NinjaIndex.FrogSummoner_Position;
                    break;
                case NinjaType.SnakeSummoner:
                    name = Config.NinjaIndex.SnakeSummoner_Name;
                    description = Config.NinjaIndex.SnakeSummoner_Description;
                    scale = Config.NinjaIndex.SnakeSummoner_Scale;
                    position = Config.NinjaIndex.SnakeSummoner_Position;
                    break;
            }

            m_titleText = name;
            // Recomputed for each page, because the title's width changes with the name.
            m_titleOrigin = new Vector2(m_font.MeasureString(m_titleText).X / 2, 0);
            // Wrapped once here rather than on every Draw.
            m_description = WrapText(description, m_descriptionFont, descriptionWidth);
            // Scale, type and position are stored for the later Update calls, ThrowProjectile and
            // CreateClone.
            m_scale = scale;
            m_type = type;
            m_position = position;

            // Projectiles left by an earlier page, or by a game on hold, would fly across this one.
            Globals.projectileManager.Clear();

            // Replaces the previous page's ninja. Types with no ninja class get null and take the
            // projectile path in Update.
            m_ninja = CreateNinja(type);
            if (m_ninja != null)
            {
                // Set after construction, so these override the size and place the ninja's own
                // constructor gave its sprite.
                m_ninja.Sprite.Scale = scale;
                m_ninja.Sprite.Center = position;
            }
        }
        #endregion

        #region State Methods
        /// <summary>
        /// The projectiles thrown on this page go with it.
        /// </summary>
        public override void Exit()
        {
            // Clearing here too means projectiles thrown on this page do not carry over into
            // whatever state comes next.
            Globals.projectileManager.Clear();
        }

        /// <summary>
        /// Each frame either animates the ninja or throws. The projectile manager is updated on
        /// both paths, so anything thrown keeps moving.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (m_ninja != null)
            {
                m_ninja.GUIUpdate(gameTime);

                // Only the clone ninja has clones to manage.
                if (m_ninja is CloneNinja)
                {
                    UpdateClones(gameTime);
                }
            }
            else
            {
                // There is no ninja for this type, so a projectile is shown in its place.
                ThrowProjectile();
            }

            // Runs after ThrowProjectile, so a projectile added this frame is already in the
            // manager when it updates.
            Globals.projectileManager.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // One Begin and End pair covers the whole page. Later draws land on top of earlier
            // ones.
            m_spriteBatch.Begin();

            m_foreground.Draw(m_spriteBatch);
            // Drawn in black at scale 1, with the origin that SetNinjaData computed.
            m_spriteBatch.DrawString(m_font, m_titleText, m_titlePosition, Color.Black, 0, m_titleOrigin, 1.0f, SpriteEffects.None, 0);
            m_spriteBatch.DrawString(m_descriptionFont, m_description, descriptionPosition, Color.Black);

            // Types without a ninja skip this block, and only their projectiles appear.
            if (m_ninja != null)
            {
                // Some ninjas draw only in EarlyDraw (the thief) and some in both.
                m_ninja.EarlyDraw(m_spriteBatch);
                m_ninja.Draw(m_spriteBatch);
            }

            // The clones are drawn after the original, so they overlap it.
            if (m_clone1 != null)
            {
                m_clone1.Draw(m_spriteBatch);
            }

            if (m_clone2 != null)
            {
                m_clone2.Draw(m_spriteBatch);
            }

            // Projectiles are drawn over the ninjas, and only the Back button is drawn above them.
            Globals.projectileManager.Draw(m_spriteBatch);

            // Back is the only button, so it is always highlighted.
            m_btnBack.Draw(m_spriteBatch, Color.Yellow);

            m_spriteBatch.End();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds the ninja the game itself uses for this type (as NinjaManager.spawnNinja does).
        /// The mud cars stand still here, so they get no speed, and the dog starts at once.
        /// </summary>
        private Ninja CreateNinja(NinjaType type)
        {
            // WaterBalloon, SmokeBomb, Shuriken, BlowDart and PoisonBlowDart have no case here and
            // fall to the default.
            switch (type)
            {
                case NinjaType.MudCar:
                    return new MudCarNinja(0f);
                case NinjaType.ExtremeMudCar:
                    return new ExtremeMudCarNinja(0f);
                case NinjaType.Flame:
                    return new FlameNinja();
                case NinjaType.Brawler:
                    return new BrawlerNinja();
                case NinjaType.Dogs:
                    return new DogNinja(0);
                case NinjaType.TrainedPigeons:
                    return new TrainedPigeonSquad();
                case NinjaType.GlueBomb:
                    return new GlueBombNinja();
                case NinjaType.Thief:
                    return new ThiefNinja();
                case NinjaType.C4:
                    return new C4Ninja();
                case NinjaType.Electric:
                    return new ElectricNinja();
                case NinjaType.KiteBomber:
                    return new KiteBomberNinja();
                case NinjaType.Assassin:
                    return new AssassinNinja();
                case NinjaType.ThrowingStar:
                    return new ThrowingStarNinja();
                case NinjaType.Sword:
                    return new SwordNinja();
                case NinjaType.Clone:
                    // The original is built with true. The clones that the page shows are built
                    // with false in CreateClone.
                    return new CloneNinja(true);
                case NinjaType.FrogSummoner:
                case NinjaType.SnakeSummoner:
                    // The summoner shows the summon above itself in GUIUpdate.
                    return new SummonerNinja(type);
                // A null result sends Update down the ThrowProjectile path.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Throws the water balloon or the shuriken from the ninja's place across the page, as
        /// soon as the last one has left it. The smoke bomb bursts at the middle of the page and
        /// shows for the guide's display time. The blow darts are not thrown here: they strike the
        /// player.
        /// </summary>
        private void ThrowProjectile()
        {
            // Stays null while a projectile of this kind is still live, and for any type not
            // handled below, so nothing is added on those frames.
            Projectile projectile = null;

            switch (m_type)
            {
                case NinjaType.WaterBalloon:
                    // Only one balloon is in flight at a time. A new one is thrown on the first
                    // frame after the last one leaves the manager.
                    if (Globals.projectileManager.GetProjectile<WaterBalloon>() == null)
                    {
                        // Vector2.UnitX points right, so the balloon crosses the page from left to
                        // right.
                        projectile = new WaterBalloon(m_position, Vector2.UnitX);
                    }
                    break;
                case NinjaType.SmokeBomb:
                    if (Globals.projectileManager.GetProjectile<SmokeBomb>() == null)
                    {
                        // The target is the middle of the screen at the ninja's height. The
                        // display setting is multiplied by 1000 and truncated to an int, so 2.5
                        // becomes 2500.
                        projectile = new SmokeBomb(m_position, new Vector2(Data.ScreenWidth / 2, m_position.Y),
                            (int)(Config.NinjaIndex.SmokeBombNinja_SmokeBombDisplay * 1000));
                    }
                    break;
                case NinjaType.Shuriken:
                    if (Globals.projectileManager.GetProjectile<Shuriken>() == null)
                    {
                        // Thrown to the right, the same way as the balloon.
                        projectile = new Shuriken(m_position, Vector2.UnitX);
                    }
                    break;
            }

            if (projectile != null)
            {
                // Matches the configured page scale, so the projectile is the same size as the
                // rest of the page.
                projectile.Sprite.Scale = m_scale;
                Globals.projectileManager.AddProjectile(ref projectile);
            }
        }

        /// <summary>
        /// A clone appears at its guide position when the clone ninja raises its flag, and stays
        /// until it is done.
        /// </summary>
        private void UpdateClones(GameTime gameTime)
        {
            // This cast holds because Update calls this method only when m_ninja is a CloneNinja.
            CloneNinja original = (CloneNinja)m_ninja;

            // This catches a rising edge. If the flag reads false, true, true, false, true over
            // five frames, clones are built on frames 2 and 5 only.
            if (original.GUISpawnClone1 && !m_cloneFlag1)
            {
                m_clone1 = CreateClone(Config.NinjaIndex.CloneNinja_Clone1Position);
            }

            if (original.GUISpawnClone2 && !m_cloneFlag2)
            {
                // If the flag rises again while an earlier clone is still live, that clone is
                // replaced by a fresh one.
                m_clone2 = CreateClone(Config.NinjaIndex.CloneNinja_Clone2Position);
            }

            // Saved for the next frame's edge check. This must come after the two checks above.
            m_cloneFlag1 = original.GUISpawnClone1;
            m_cloneFlag2 = original.GUISpawnClone2;

            if (m_clone1 != null)
            {
                m_clone1.GUIUpdate(gameTime);
                // Once Done, the clone is dropped, so Draw stops showing it and the next rising
                // flag builds a new one.
                if (m_clone1.Action == NinjaAction.Done)
                {
                    m_clone1 = null;
                }
            }

            if (m_clone2 != null)
            {
                m_clone2.GUIUpdate(gameTime);
                if (m_clone2.Action == NinjaAction.Done)
                {
                    m_clone2 = null;
                }
            }
        }

        /// <summary>
        /// Gives the clone the same scale as the original, at a position taken from config.
        /// </summary>
        private CloneNinja CreateClone(Vector2 position)
        {
            CloneNinja clone = new CloneNinja(false);
            clone.Sprite.Scale = m_scale;
            clone.Sprite.Center = position;
            return clone;
        }

        /// <summary>
        /// Breaks the text into lines no wider than the given width, at spaces.
        /// </summary>
        private string WrapText(string text, SpriteFont font, float width)
        {
            string wrapped = "";
            string line = "";
            // Splitting on spaces with RemoveEmptyEntries means runs of spaces give no empty
            // words. Other whitespace, such as a newline, stays inside a word.
            string[] words = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < words.Length; i++)
            {
                // The first word of a line is taken without a leading space.
                string testLine = (line.Length == 0) ? words[i] : line + " " + words[i];

                // The line.Length check puts a single word wider than the width on its own line
                // instead of breaking it. With a width of 500, if "aaa bbb" measures 520, "aaa" is
                // ended with a newline and "bbb" starts the next line.
                if (line.Length > 0 && font.MeasureString(testLine).X > width)
                {
                    wrapped += line + "\n";
                    line = words[i];
                }
                else
                {
                    line = testLine;
                }
            }

            // The last line gets no trailing newline, and empty or all-space text returns "".
            return wrapped + line;
        }

        void BackActivated(object sender, EventArgs args)
        {
            // Pops this page off the stack, and Exit clears its projectiles.
            Manager.PopState();
        }
        #endregion

        #region Input Methods
        /// <summary>
        /// All four buttons lead to the same Back action, and every other button is ignored.
        /// </summary>
        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            switch (button)
            {
                case Buttons.Back:
                case Buttons.B:
                case Buttons.A:
                case Buttons.Start:
                    m_btnBack.PerformActivate();
                    break;
            }
        }
        #endregion
    }
}
