/*
 * Shows a "New Gear!" screen listing the items a story level introduces, and returns to the state
 * beneath it. The constructor builds a background image, a Continue button and a title centered on
 * the top of the screen. Level states push this state and then call SetItemsDisplay, which appends
 * one large button per item and stacks them down the screen. Draw paints the images, then the
 * buttons, then the title. Pressing A or Start on the gamepad activates the Continue button, which
 * pops the state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher.GUI;

namespace CarWasher.StateManagement.States
{
    public class StoryModeNewItemsState : GameState
    {
        /// <summary>
        /// Created once in the constructor and used by every Draw call on this screen.
        /// </summary>
        SpriteBatch m_spriteBatch;
        SpriteFont m_font;

        string titleText;
        Vector2 titlePosition;
        Vector2 titleOrigin;

        /// <summary>
        /// Images are drawn before buttons, so the background sits under everything.
        /// </summary>
        List<GUI.Image> m_images = new List<Image>();
        List<GUI.Button> m_buttons = new List<Button>();

        public StoryModeNewItemsState( CWGame game )
            : base( game, CWState.StoryModeNewItems, true, false )
        {
            m_spriteBatch = new SpriteBatch( Graphics.GraphicsDevice );
            m_font = Globals.fontManager.GetFont( FontFace.Porkys, 18 );

            Image bg = Data.GetGUIImage( "StoreBackground" );
            bg.Position = new Vector2( 101, 22 );
            m_images.Add( bg );

            // This replaces the list created by the field initializer; Continue must be its first
            // entry because NewButtonPressed activates index 0.
            m_buttons = new List<Button>();
            Button returnButton = new Button( "Return", Data.GetGUIImage( "StoreButtonSmall" ), new Vector2( 300, 490 ) );
            returnButton.Text.Add( new Caption( 20, 25, "Continue", 18 ) );
            // Assigning with = sets this handler as the only Activate handler on the button.
            returnButton.Activate = new EventHandler( ReturnActivated );
            m_buttons.Add( returnButton );

            titleText = "New Gear!";
            // The title's x is half the screen width, and its origin is half the measured text
            // width, so the text is centered on that point. For example, with a width of 800 and a
            // measured width of 120, the origin is 60 and the text spans 340 to 460.
            titlePosition = new Vector2( Data.ScreenWidth / 2, 50 );
            titleOrigin = new Vector2( m_font.MeasureString( titleText ).X / 2, 0 );
        }

        /// <summary>
        /// Nothing happens per frame; leaving the screen depends on the button input below.
        /// </summary>
        public override void Update( GameTime gameTime )
        {
        }

        public override void Draw( GameTime gameTime )
        {
            m_spriteBatch.Begin();

            for( int i = 0; i < m_images.Count; ++i )
                m_images[i].Draw( m_spriteBatch );
            for( int i = 0; i < m_buttons.Count; ++i )
                m_buttons[i].Draw( m_spriteBatch );

            // Drawn last, so the title appears over the images and buttons; rotation is 0, scale 1
            // and layer depth 0.
            m_spriteBatch.DrawString( m_font, titleText, titlePosition, Color.Black, 0, titleOrigin, 1, SpriteEffects.None, 0 );

            m_spriteBatch.End();
        }

        public void ReturnActivated( object sender, EventArgs args )
        {
            // Removes this screen and shows the state that pushed it again.
            Manager.PopState();
        }

        public override void Enter()
        {
        }

        public override void Exit()
        {
        }

        /// <summary>
        /// Item buttons go after Continue, so m_buttons[0] stays the Continue button; with no
        /// items, only Continue and the background appear.
        /// </summary>
        public void SetItemsDisplay( params Item[] items )
        {
            // Each call starts placing items again at (200, 100).
            Vector2 pos = new Vector2( 200, 100 );
            for( int i = 0; i < items.Length; ++i )
            {
                Button b = GetItemButton( items[i] );
                b.Position = pos;
                m_buttons.Add( b );

                // Items are spaced 123 pixels apart: the first is at y 100, the second at 223 and
                // the third at 346.
                pos.Y += 123;
            }
        }

        private Button GetItemButton( Item item )
        {
            // Every item button shares the StoreButtonLarge image and starts at the origin;
            // SetItemsDisplay moves it to its final position.
            Button b = new Button( "btn", Data.GetGUIImage( "StoreButtonLarge" ), Vector2.Zero );

            // Each case puts an icon at (20, 5), a size-18 title at (80, 10) and a size-12
            // description at (20, 50), then returns the button at once.
            switch( item )
            {
                // The five hose levels use the LargeSprayer1 to LargeSprayer5 images in order.
                case Item.Hose_Lvl1:
                    b.AddImage( Data.GetGUIImage( "LargeSprayer1" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Garden Hose", 18 ) );
                    b.AddCaption( 20, 50, "A simple green garden hose.  Hopefully your mom won't notice that it's missing.", 12 );
                    return b;
                case Item.Hose_Lvl2:
                    b.AddImage( Data.GetGUIImage( "LargeSprayer2" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Spray Nozzle", 18 ) );
                    b.AddCaption( 20, 50, "A nozzle for your hose.  Perfect for watering flowers, washing cars, and soaking your friends.", 12 );
                    return b;
                case Item.Hose_Lvl3:
                    b.AddImage( Data.GetGUIImage( "LargeSprayer3" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "High Capacity Hose", 18 ) );
                    b.AddCaption( 20, 50, "An expensive hose with a long spray.  Great for washing, watering plants, and fighting ninja", 12 );
                    return b;
                case Item.Hose_Lvl4:
                    b.AddImage( Data.GetGUIImage( "LargeSprayer4" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Car Wash Hose", 18 ) );
                    b.AddCaption( 20, 50, "A special hose designed specifically to wash cars.  It makes you feel like a real professional.", 12 );
                    return b;
                case Item.Hose_Lvl5:
                    b.AddImage( Data.GetGUIImage( "LargeSprayer5" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Fire Hose", 18 ) );
                    b.AddCaption( 20, 50, "Unmatched in power and distance.  Be careful not to break any windows with its powerful stream.", 12 );
                    return b;
                // The sponge levels use the LargeScrubber images, one to five.
                case Item.Sponge_Lvl1:
                    b.AddImage( Data.GetGUIImage( "LargeScrubber1" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Giant Sponge", 18 ) );
                    b.AddCaption( 20, 50, "An overly large yellow sponge found beneath the kitchen sink in your house.  It's only a little dirty...", 12 );
                    return b;
                case Item.Sponge_Lvl2:
                    b.AddImage( Data.GetGUIImage( "LargeScrubber2" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Textured Sponge", 18 ) );
                    b.AddCaption( 20, 50, "Textures make everything better!  Walls, cards, 3D models, and apparently sponges as well.", 12 );
                    return b;
                case Item.Sponge_Lvl3:
                    b.AddImage( Data.GetGUIImage( "LargeScrubber3" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Quality Sponge", 18 ) );
                    b.AddCaption( 20, 50, "Comes with a lifetime warranty!  Unfortunately, damage from attacking ninja isn't covered.", 12 );
                    return b;
                case Item.Sponge_Lvl4:
                    b.AddImage( Data.GetGUIImage( "LargeScrubber4" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "High Quality Sponge", 18 ) );
                    b.AddCaption( 20, 50, "Ordinary old quality is nothing compared to high quality.  Or at least that's what the ad says", 12 );
                    return b;
                case Item.Sponge_Lvl5:
                    b.AddImage( Data.GetGUIImage( "LargeScrubber5" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Wonder Sponge", 18 ) );
                    b.AddCaption( 20, 50, "According to the late night infomercial, this baby can do everything except cure cancer.", 12 );
                    return b;
                // The polisher has only three levels, which use the LargePolisher images.
                case Item.Polisher_Lvl1:
                    b.AddImage( Data.GetGUIImage( "LargePolisher1" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Large Polishing Cloth", 18 ) );
                    b.AddCaption( 20, 50, "A fancy cloth that leaves a car with a nice sparkly finish.  Makers of the cloth are not responsible for anyone blinded by the brilliance of polished cars.", 12 );
                    return b;
                case Item.Polisher_Lvl2:
                    b.AddImage( Data.GetGUIImage( "LargePolisher2" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Expensive Cloth", 18 ) );
                    b.AddCaption( 20, 50, "A really nice and smooth cloth.  It costs a lot of money so it must be good, right?", 12 );
                    return b;
                case Item.Polisher_Lvl3:
                    b.AddImage( Data.GetGUIImage( "LargePolisher3" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Car Buffer", 18 ) );
                    b.AddCaption( 20, 50, "An electric car buffer, guaranteed to leave the perfect shine every time or your money back.", 12 );
                    return b;
                // The waxer also has three levels, which use the LargeWaxer images.
                case Item.Waxer_Lvl1:
                    b.AddImage( Data.GetGUIImage( "LargeWaxer1" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Reptile Wax", 18 ) );
                    b.AddCaption( 20, 50, "Is it made for reptiles or out of reptiles?  The world may never know...  Either way, it works pretty well on cars.", 12 );
                    return b;
                case Item.Waxer_Lvl2:
                    b.AddImage( Data.GetGUIImage( "LargeWaxer2" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Spray Wax", 18 ) );
                    b.AddCaption( 20, 50, "It's Reptile Wax, now in a convenient spray bottle.  So thick it could stop a charging ninja.", 12 );
                    return b;
                case Item.Waxer_Lvl3:
                    b.AddImage( Data.GetGUIImage( "LargeWaxer3" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Power Waxer", 18 ) );
                    b.AddCaption( 20, 50, "Always ensures a smooth even coat.  Now you're waxing with power, real power!", 12 );
                    return b;
                // From here on, each helper or upgrade uses a GUI image named for the item itself.
                case Item.SignGuy:
                    b.AddImage( Data.GetGUIImage( "Sign" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Guy with Sign", 18 ) );
                    b.AddCaption( 20, 50, "One of your buddies from school.  He wants a job and you want some (very) cheap advertising.", 12 );
                    return b;
                case Item.GiantSign:
                    b.AddImage( Data.GetGUIImage( "GiantSign" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Giant Sign", 18 ) );
                    b.AddCaption( 20, 50, "Nothing like a huge sign to attract attention.  It's totally not compensating for anything.", 12 );
                    return b;
                case Item.Cheerleaders:
                    b.AddImage( Data.GetGUIImage( "Cheerleaders" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Cheerleaders", 18 ) );
                    b.AddCaption( 20, 50, "Signs are all well and good, but hiring some girls from school is a lot more effective.", 12 );
                    return b;
                case Item.BikiniCheerleaders:
                    b.AddImage( Data.GetGUIImage( "BikiniCheerleaders" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Bikini Cheerleaders", 18 ) );
                    b.AddCaption( 20, 50, "What's better than cheerleaders?  Cheerleaders in bikinis!  Of course, the girls will want a raise...", 12 );
                    return b;
                case Item.Sprinkler:
                    b.AddImage( Data.GetGUIImage( "Sprinkler" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Sprinkler", 18 ) );
                    b.AddCaption( 20, 50, "A little garden sprinkler may not seem all that useful, but it can help wash the cars a little.", 12 );
                    return b;
                case Item.VendingMachine:
                    b.AddImage( Data.GetGUIImage( "VendingMachine" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Vending Machine", 18 ) );
                    b.AddCaption( 20, 50, "A cool drink can hit the spot on a summer day, especially when you're in line at the car wash.", 12 );
                    return b;
                case Item.AutoSprayer:
                    b.AddImage( Data.GetGUIImage( "AutoSprayer" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Auto Sprayer", 18 ) );
                    b.AddCaption( 20, 50, "It sprays, it cleans cars, it sprays some more!  And, well, that's about it.  Still useful though.", 12 );
                    return b;
                case Item.Bleachers:
                    b.AddImage( Data.GetGUIImage( "Bleachers" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Bleachers", 18 ) );
                    b.AddCaption( 20, 50, "Attacking ninja isn't something you see everyday.  Maybe you could charge admission...", 12 );
                    return b;
                case Item.BikiniCarwashers:
                    b.AddImage( Data.GetGUIImage( "BikiniCarwashers" ), new Vector2( 20, 5 ) );
                    b.Text.Add( new Caption( 80, 10, "Bikini Girl Car Washers", 18 ) );
                    b.AddCaption( 20, 50, "Standing around in bikinis is one thing, but to get the girls to work, you'll need to really pay up.", 12 );
                    return b;
                // This item has no icon image; a size-30 "?" caption takes the icon's place.
                case Item.NinjaDefense:
                    b.AddCaption( 20, 5, "?", 30 );
                    b.Text.Add( new Caption( 80, 10, "Anti-Ninja Defense System", 18 ) );
                    b.AddCaption( 20, 50, "Those ninja just keep getting tougher.  Maybe there's someone you could hire to help you out...", 12 );
                    return b;
                default:
                    // Any Item value without a case throws, so a new item needs a case here before
                    // any level passes it to SetItemsDisplay.
                    throw new Exception( "Item given not added to switch statement yet" );
            }
        }

        #region InputStuff
        /// <summary>
        /// Released buttons are ignored on this screen.
        /// </summary>
        public override void ButtonReleased( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
        {
        }

        /// <summary>
        /// Held buttons are ignored as well.
        /// </summary>
        public override void ButtonHeld( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
        {
        }

        public override void NewButtonPressed( PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks )
        {
            // Only A and Start do anything, and both activate the Continue button; the item
            // buttons cannot be reached from the gamepad.
            switch( button )
            {
                case Buttons.A:
                case Buttons.Start:
                    m_buttons[0].PerformActivate();
                    return;
            }
        }
        #endregion
    }
}
