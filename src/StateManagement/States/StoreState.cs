/*
 * Runs the store screen as a game state with three offer slots and fixed See More and Return
 * buttons, all driven from the gamepad. Each Update rebuilds the offer slots from the player's
 * tool levels and the upgrade manager's owned upgrades, so a purchase shows in its slot on the
 * next frame. Update then moves the selector image beside the highlighted button. Pressing A or
 * Start runs the selected button's Activate handler, which buys a tool level or upgrade, switches
 * page or leaves. Successful presses briefly show a water image, which Draw hides again after a
 * count of frames.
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
using Microsoft.Xna.Framework.Media;
using CarWasher.GUI;
using CarWasher.Sound;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Keeps one fixed array of five buttons. The first three are re-skinned for each page, while
    /// the last two keep the captions and handlers given in the constructor, since setButton is
    /// only ever called with indices 0 to 2.
    /// </summary>
    public class StoreState : GameState
    {
        /// <summary>
        /// Created once in the constructor and reused by every Draw call between Begin and End.
        /// </summary>
        private SpriteBatch m_spriteBatch;
        private SpriteFont m_font;
        private List<Image> m_images = new List<Image>(); // all of the background images
        /// <summary>
        /// Drawn beside the highlighted button; the position set in the constructor is only a start
        /// value, because Update recomputes it every frame from m_selectedButton.
        /// </summary>
        private Image m_playerSelector;
        /// <summary>
        /// Shown for a short burst after a successful press: the activation handlers set IsVisible
        /// to true, and Draw clears it again through waterFrameCounter.
        /// </summary>
        private Image m_waterSelector;
        /// <summary>
        /// Counts Draw calls since the last reset. Once it passes 10, the water selector is hidden
        /// and the count starts again from 0.
        /// </summary>
        private int waterFrameCounter;

        /// <summary>
        /// Current store page, 1 or 2. nextPage cycles it, and both nextPage and updateButtons use
        /// it to decide which offers fill the three slots.
        /// </summary>
        private int m_page = 1;
        /// <summary>
        /// Cached tool levels in the order sprayer, scrubber, polisher, waxer, as read by
        /// updateButtons. The initial -1 differs from any non-negative level, so each comparison
        /// against it triggers a rebuild of that slot.
        /// </summary>
        private int[] m_currentToolLevels = { -1, -1, -1, -1 };
        /// <summary>
        /// Index into m_visibleButtons of the highlighted button; NewButtonPressed keeps it in the
        /// range 0 to 4 by wrapping around.
        /// </summary>
        private int m_selectedButton;
        /// <summary>
        /// Slots 0 to 2 are the large offer buttons, 3 is See More and 4 is Return. The array order
        /// is also the up and down navigation order.
        /// </summary>
        private Button[] m_visibleButtons;

        /// <summary>
        /// Picks which offer family setButton writes into a slot. The actual item within a family
        /// comes from the player's tool level or from the upgrades already owned.
        /// </summary>
        private enum ButtonType
        {
            UpgradeSprayer,
            UpgradeScrubber,
            UpgradePolisher,
            UpgradeWaxer,
            Sign,
            CarwashUpgrade,
            SoldOut,
        }

        /// <summary>
        /// Only the background, the selectors and the two fixed buttons are finished here. The
        /// three offer slots start without content and are filled on the first Update, when
        /// updateButtons rebuilds them.
        /// </summary>
        public StoreState(CWGame game)
            : base(game, CWState.Store, true, false)
        {
            m_spriteBatch = new SpriteBatch(Graphics.GraphicsDevice);
            m_font = Globals.fontManager.GetFont(FontFace.Porkys, 18);

            Image background = Data.GetGUIImage("StoreBackground");
            background.Position = new Vector2(101, 22);
            m_images.Add(background);
            m_playerSelector = Data.GetGUIImage("PlayerSelector");
            m_playerSelector.Position = new Vector2(150, 22);
            m_waterSelector = Data.GetGUIImage("WaterSelector");
            m_waterSelector.Position = new Vector2(101, 22);

            m_visibleButtons = new Button[5];
            // The large offer buttons sit 123 pixels apart vertically (32, 155, 278) and have no
            // image, caption or handler until setButton fills them.
            m_visibleButtons[0] = new Button("Btn1", Data.GetGUIImage("StoreButtonLarge"), new Vector2(241, 32));
            m_visibleButtons[1] = new Button("Btn2", Data.GetGUIImage("StoreButtonLarge"), new Vector2(241, 155));
            m_visibleButtons[2] = new Button("Btn3", Data.GetGUIImage("StoreButtonLarge"), new Vector2(241, 278));
            // The two small buttons share an x position with each other and sit below the offer
            // slots; their captions and handlers are never rebuilt.
            m_visibleButtons[3] = new Button("SeeMore", Data.GetGUIImage("StoreButtonSmall"), new Vector2(336, 401));
            m_visibleButtons[3].Text.Add(new Caption(30, 25, "See More Stuff!", 18));
            m_visibleButtons[3].Activate = new EventHandler(SeeMoreActivated);
            m_visibleButtons[4] = new Button("Return", Data.GetGUIImage("StoreButtonSmall"), new Vector2(336, 490));
            m_visibleButtons[4].Text.Add(new Caption(20, 25, "Enough Shopping!", 18));
            m_visibleButtons[4].Activate = new EventHandler(ReturnActivated);
        }


        /// <summary>
        /// No work on entry, so page and selection carry over from the last visit; the slots are
        /// brought up to date by the next Update.
        /// </summary>
        public override void Enter()
        {

        }

        public override void Exit()
        {

        }

        /// <summary>
        /// Rebuilds one slot in place. It clears the slot's images and captions, then sets the
        /// image, title, description and Activate handler for the next item the player can buy in
        /// the given family, or marks the slot sold out.
        /// </summary>
        private void setButton(int index, ButtonType btnType)
        {
            // Guards the array access. Indices 3 and 4 would also pass and would wipe the See More
            // or Return captions, but updateButtons and nextPage only pass 0 to 2.
            if (index < 0 || index >= m_visibleButtons.Length)
                return;

            // Clearing first makes each call replace the slot's content rather than stack on it,
            // which matters because updateButtons can call this every frame.
            m_visibleButtons[index].ClearImages();
            m_visibleButtons[index].Text.Clear();

            // A tool level that matches no case below leaves the slot cleared, with no image or
            // text, and with whatever Activate handler it already had.
            switch (btnType)
            {
                case ButtonType.UpgradeSprayer:
                    {
                        // Sprayer levels run 1 to 5 here. Level N offers the item drawn as
                        // LargeSprayer(N+1), and level 5 is sold out; for example, level 2 shows
                        // the High Capacity Hose at $100.
                        switch (Globals.player.GetToolLevel(ToolType.Sprayer))
                        {
                            case 1:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeSprayerActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeSprayer2"), new Vector2(20, 5));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Spray Nozzle", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 50,
                                        "Cost: $50    Cleaning Power: 20\n" +
                                        "A nozzle for your hose.  Perfect for watering\n" +
                                        "flowers, washing cars, and soaking your friends.", 12));
                                    break;
                                }
                            case 2:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeSprayerActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeSprayer3"), new Vector2(20, 5));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "High Capacity Hose", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 50,
                                        "Cost: $100    Cleaning Power: 30\n" +
                                        "An expensive hose with a long spray.  Great\n" +
                                        "for washing, watering plants, and fighting ninja.", 12));
                                    break;
                                }
                            case 3:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeSprayerActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeSprayer4"), new Vector2(20, 5));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Car Wash Hose", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 50,
                                        "Cost: $250    Cleaning Power: 40\n" +
                                        "A special hose designed specifically to wash cars.\n" +
                                        "It makes you feel like a real professional.", 12));
                                    break;
                                }
                            case 4:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeSprayerActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeSprayer5"), new Vector2(20, 5));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Fire Hose", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 50,
                                        "Cost: $500    Cleaning Power: 50\n" +
                                        "Unmatched in power and distance.  Be careful not\n" +
                                        "to break any windows with its powerful stream.", 12));
                                    break;
                                }
                            case 5:
                                {
                                    MakeButtonSoldOut(index);
                                    break;
                                }
                        }
                        break;
                    }
                case ButtonType.UpgradeScrubber:
                    {
                        // Follows the same pattern as the sprayer: levels 1 to 4 offer the next
                        // scrubber and level 5 is sold out. The image sits at y 0 and the
                        // description at y 46, instead of 5 and 50.
                        switch (Globals.player.GetToolLevel(ToolType.Scrubber))
                        {
                            case 1:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeScrubberActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeScrubber2"), new Vector2(20, 0));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Textured Sponge", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 46,
                                        "Cost: $30    Cleaning Power: 20\n" +
                                        "Textures make everything better!  Walls, cards,\n" +
                                        "3D models, and apparently sponges as well.", 12));
                                    break;
                                }
                            case 2:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeScrubberActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeScrubber3"), new Vector2(20, 0));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Quality Sponge", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 46,
                                        "Cost: $80    Cleaning Power: 30\n" +
                                        "Comes with a lifetime warranty!  Unfortunately,\n" +
                                        "damage from attacking ninja isn't covered.", 12));
                                    break;
                                }
                            case 3:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeScrubberActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeScrubber4"), new Vector2(20, 0));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "High Quality Sponge", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 46,
                                        "Cost: $150    Cleaning Power: 40\n" +
                                        "Ordinary old quality is nothing compared to high\n" +
                                        "quality.  Or at least that's what the ad says.", 12));
                                    break;
                                }
                            case 4:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeScrubberActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeScrubber5"), new Vector2(20, 0));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Wonder Sponge", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 46,
                                        "Cost: $300    Cleaning Power: 50\n" +
                                        "According to the late night infomercial, this baby\n" +
                                        "can do everything except cure cancer.", 12));
                                    break;
                                }
                            case 5:
                                {
                                    MakeButtonSoldOut(index);
                                    break;
                                }
                        }
                        break;
                    }
                case ButtonType.UpgradePolisher:
                    {
                        // Polisher levels start at 0 here, so level 0 offers LargePolisher1 and
                        // level 3 is sold out, one level earlier than the sprayer and scrubber.
                        switch (Globals.player.GetToolLevel(ToolType.Polisher))
                        {
                            case 0:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradePolisherActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargePolisher1"), new Vector2(20, -5));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 2, "Polishing Cloth", 18));

                                    // This description has four lines instead of three, so the
                                    // title and text start higher, at y 2 and y 30.
                                    m_visibleButtons[index].Text.Add(new Caption(20, 30,
                                        "Cost: $100    Cleaning Power: 10\n" +
                                        "A fancy cloth that leaves a car with a nice sparkly\n" +
                                        "finish.  Makers of the cloth are not responsible for\n" +
                                        "anyone blinded by the brilliance of polished cars.", 12));
                                    break;
                                }
                            case 1:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradePolisherActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargePolisher2"), new Vector2(20, 0));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Expensive Cloth", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 46,
                                        "Cost: $150    Cleaning Power: 20\n" +
                                        "A really nice and smooth cloth.  It costs a lot of money\n" +
                                        "so it must be good, right?", 12));
                                    break;
                                }
                            case 2:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradePolisherActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargePolisher3"), new Vector2(20, 0));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Car Buffer", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 46,
                                        "Cost: $500    Cleaning Power: 30\n" +
                                        "An electric car buffer, guaranteed to leave the perfect\n" +
                                        "shine every time or your money back.", 12));
                                    break;
                                }
                            case 3:
                                {
                                    MakeButtonSoldOut(index);
                                    break;
                                }
                        }
                        break;
                    }
                case ButtonType.UpgradeWaxer:
                    {
                        // The waxer uses the same 0 to 3 range as the polisher: level 0 offers
                        // Reptile Wax and level 3 is sold out.
                        switch (Globals.player.GetToolLevel(ToolType.Waxer))
                        {
                            case 0:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeWaxerActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeWaxer1"), new Vector2(20, 0));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Reptile Wax", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(15, 46,
                                        "Cost: $150    Cleaning Power: 10\n" +
                                        "Is it made for reptiles or out of reptiles?  The world may\n" +
                                        "never know....  Either way, it works pretty well on cars.", 12));
                                    break;
                                }
                            case 1:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeWaxerActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeWaxer2"), new Vector2(20, 0));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Spray Wax", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 46,
                                        "Cost: $200    Cleaning Power: 20\n" +
                                        "It's Reptile Wax, now in a convenient spray bottle.\n" +
                                        "So thick it could stop a charging ninja.", 12));
                                    break;
                                }
                            case 2:
                                {
                                    m_visibleButtons[index].Activate = new EventHandler(UpgradeWaxerActivated);
                                    m_visibleButtons[index].AddImage(Data.GetGUIImage("LargeWaxer3"), new Vector2(20, 0));
                                    m_visibleButtons[index].Text.Add(new Caption(80, 10, "Power Waxer", 18));

                                    m_visibleButtons[index].Text.Add(new Caption(20, 46,
                                        "Cost: $600    Cleaning Power: 30\n" +
                                        "Always ensures a smooth even coat.  Now you're\n" +
                                        "waxing with power, real power!", 12));
                                    break;
                                }
                            case 3:
                                {
                                    MakeButtonSoldOut(index);
                                    break;
                                }
                        }
                        break;
                    }
                // Items are offered strictly in order: Sign, Giant Sign, Cheerleaders, Bikini
                // Cheerleaders. The first one not owned is shown, and owning all four shows sold
                // out.
                case ButtonType.Sign:
                    {
                        if (!Globals.upgradeManager.HasUpgrade(UpgradeType.Sign))
                        {
                            m_visibleButtons[index].Activate = new EventHandler(BuySignActivated);
                            m_visibleButtons[index].AddImage(Data.GetGUIImage("Sign"), new Vector2(20, 0));
                            m_visibleButtons[index].Text.Add(new Caption(80, 10, "Guy with Sign", 18));

                            // The price shown here is fixed text, whereas BuySignActivated charges
                            // UpgradeCost(UpgradeType.Sign).
                            m_visibleButtons[index].Text.Add(new Caption(20, 46,
                                "Cost: $250        Effect: Attract More Business\n" +
                                "One of your buddies from school.  He wants\n" +
                                "a job and you want some (very) cheap advertising.", 12));
                        }
                        else if (!Globals.upgradeManager.HasUpgrade(UpgradeType.GiantSign))
                        {
                            m_visibleButtons[index].Activate = new EventHandler(BuyGiantSignActivated);
                            m_visibleButtons[index].AddImage(Data.GetGUIImage("GiantSign"), new Vector2(20, 0));
                            m_visibleButtons[index].Text.Add(new Caption(80, 10, "Giant Sign", 18));

                            // The displayed price is read from Config.Items.Upgrades each time the
                            // slot is rebuilt, while the purchase handler charges UpgradeCost for
                            // the same type.
                            m_visibleButtons[index].AddCaption(20, 46, 
                                "Cost: $" + Config.Items.Upgrades.GiantSign_Cost + 
                                "        Effect: Nothing like a huge sign to attract attention.  It's totally not compensating for anything.", 12);
                        }
                        else if (!Globals.upgradeManager.HasUpgrade(UpgradeType.Cheerleaders))
                        {
                            m_visibleButtons[index].Activate = new EventHandler(BuyCheerleadersActivated);
                            m_visibleButtons[index].AddImage(Data.GetGUIImage("Cheerleaders"), new Vector2(20, 0));
                            m_visibleButtons[index].Text.Add(new Caption(80, 10, "Cheerleaders", 18));

                            m_visibleButtons[index].AddCaption(20, 46,
                                "Cost: $" + Config.Items.Upgrades.Cheerleaders_Cost + 
                                "        Effect: Signs are all well and good, but hiring some girls from school is a lot more effective.", 12);
                        }
                        else if (!Globals.upgradeManager.HasUpgrade(UpgradeType.BikiniCheerleaders))
                        {
                            m_visibleButtons[index].Activate = new EventHandler(BuyBikiniCheerleadersActivated);
                            m_visibleButtons[index].AddImage(Data.GetGUIImage("BikiniCheerleaders"), new Vector2(20, 0));
                            m_visibleButtons[index].Text.Add(new Caption(80, 10, "Bikini Cheerleaders", 18));

                            m_visibleButtons[index].AddCaption(20, 46,
                                "Cost: $" + Config.Items.Upgrades.BikiniCheerleaders_Cost +
                                "        Effect: What's better than cheerleaders?  Cheerleaders in bikinis!  Of course, the girls will want a raise...", 12);
                        }
                        else
                            MakeButtonSoldOut(index);
                        break;
                    }
                case ButtonType.CarwashUpgrade:
                    {
                        // Items are offered in order: Sprinkler, Vending Machine, Auto Sprayer,
                        // Bleachers, Bikini Car Washers, Anti-Ninja Defense. The first one not
                        // owned is shown.
                        if (!Globals.upgradeManager.HasUpgrade(UpgradeType.Sprinkler))
                        {
                            m_visibleButtons[index].Activate = new EventHandler(BuySprinklerActivated);
                            m_visibleButtons[index].AddImage(Data.GetGUIImage("Sprinkler"), new Vector2(20, 0));
                            m_visibleButtons[index].Text.Add(new Caption(80, 10, "Sprinkler", 18));

                            m_visibleButtons[index].AddCaption(20, 46,
                                "Cost: $" + Config.Items.Upgrades.Sprinkler_Cost + 
                                "        Effect: A little garden sprinkler may not seem all that useful, but it can help wash the cars a little.", 12);
                        }
                        else if (!Globals.upgradeManager.HasUpgrade(UpgradeType.VendingMachine))
                        {
                            m_visibleButtons[index].Activate = new EventHandler(BuyVendingMachineActivated);
                            m_visibleButtons[index].AddImage(Data.GetGUIImage("VendingMachine"), new Vector2(20, 0));
                            m_visibleButtons[index].Text.Add(new Caption(80, 10, "Vending Machine", 18));

                            m_visibleButtons[index].AddCaption(20, 46,
                                "Cost: $" + Config.Items.Upgrades.VendingMachine_Cost + 
                                "        Effect: A cool drink can hit the spot on a summer day, especially when you're in line at the car wash.", 12);
                        }
                        else if (!Globals.upgradeManager.HasUpgrade(UpgradeType.AutoSprayer))
                        {
                            m_visibleButtons[index].Activate = new EventHandler(BuyAutoSprayerMachineActivated);
                            m_visibleButtons[index].AddImage(Data.GetGUIImage("AutoSprayer"), new Vector2(20, -10));
                            m_visibleButtons[index].Text.Add(new Caption(80, 10, "Auto Sprayer", 18));

                            m_visibleButtons[index].AddCaption(20, 46,
                                "Cost: $" + Config.Items.Upgrades.AutoSprayer_Cost + 
                                "        Effect: It sprays, it cleans cars, it sprays some more!  And, well, that's about it.  Still useful though.", 12);
                        }
                        else if (!Globals.upgradeManager.HasUpgrade(UpgradeType.Bleachers))
                        {
                            m_visibleButtons[index].Activate = new EventHandler(BuyBleachersActivated);
                            m_visibleButtons[index].AddImage(Data.GetGUIImage("Bleachers"), new Vector2(20, -10));
                            m_visibleButtons[index].Text.Add(new Caption(80, 10, "Bleachers", 18));

                            m_visibleButtons[index].AddCaption(20, 46,
                                "Cost: $" + Config.Items.Upgrades.Bleachers_Cost + 
                                "        Effect: Attacking ninja isn't something you see everyday.  Maybe you could charge admission...", 12);
                        }
                        else if (!Globals.upgradeManager.HasUpgrade(UpgradeType.BikiniCarwashers))
                        {
                            // Bikini Car Washers are offered only once Bikini Cheerleaders from
                            // the sign chain are owned; until then the slot shows sold out.
                            // Because this branch comes before NinjaDefense, the defense cannot be
                            // offered until the car washers are bought.
                            if (Globals.upgradeManager.HasUpgrade(UpgradeType.BikiniCheerleaders))
                            {
                                m_visibleButtons[index].Activate = new EventHandler(BuyBikiniCarwashersActivated);
                                m_visibleButtons[index].AddImage(Data.GetGUIImage("BikiniCarwashers"), new Vector2(20, -10));
                                m_visibleButtons[index].Text.Add(new Caption(80, 10, "Bikini Girl Car Washers", 18));

                                m_visibleButtons[index].AddCaption(20, 46,
                                    "Cost: $" + Config.Items.Upgrades.BikiniCarwashers_Cost + 
                                    "        Effect: Standing around in bikinis is one thing, but to get the girls to work, you'll need to really pay up.", 12);
                            }
                            else
                                MakeButtonSoldOut(index);
                        }
                        else if (!Globals.upgradeManager.HasUpgrade(UpgradeType.NinjaDefense))
                        {
                            m_visibleButtons[index].Activate = new EventHandler(BuyNinjaDefenseActivated);
                            // This item has no image; a large question mark caption stands in its
                            // place.
                            m_visibleButtons[index].AddCaption(20, 5, "?", 30);
                            m_visibleButtons[index].Text.Add(new Caption(80, 10, "Anti-Ninja Defense System", 18));

                            m_visibleButtons[index].AddCaption(20, 46,
                                "Cost: $" + Config.Items.Upgrades.NinjaDefense_Cost + 
                                "        Effect: Those ninja just keep getting tougher.  Maybe there's someone you could hire to help you out...", 12);
                        }
                        else
                            MakeButtonSoldOut(index);
                        break;
                    }
                // Marks the slot sold out no matter what is owned.
                case ButtonType.SoldOut:
                    {
                        MakeButtonSoldOut(index);
                        break;
                    }
            }
        }

        /// <summary>
        /// Sets a button to display "Sold Out!" and do nothing when activated
        /// </summary>
        /// <param name="index"></param>
        void MakeButtonSoldOut(int index)
        {
            // Only the handler and a caption change here. The caller must already have cleared the
            // slot, as setButton does, or the old image and text stay beneath "SOLD OUT!".
            m_visibleButtons[index].Activate = new EventHandler(NullActivated);
            m_visibleButtons[index].Text.Add(new Caption(115, 30, "SOLD OUT!", 30));
        }

        /// <summary>
        /// Called every Update to keep the offer slots in step with purchases. On page 1, a tool
        /// slot is rebuilt when its cached level differs from the player's; with the cache at its
        /// initial -1, that is true for any non-negative level, so those slots are rebuilt each
        /// frame.
        /// </summary>
        private void updateButtons()
        {
            if (m_page == 1)
            {
                if (m_currentToolLevels[0] != Globals.player.GetToolLevel(ToolType.Sprayer))
                    setButton(0, ButtonType.UpgradeSprayer);
                if (m_currentToolLevels[1] != Globals.player.GetToolLevel(ToolType.Scrubber))
                    setButton(1, ButtonType.UpgradeScrubber);
                if (m_currentToolLevels[2] != Globals.player.GetToolLevel(ToolType.Polisher))
                    setButton(2, ButtonType.UpgradePolisher);
            }
            else if (m_page == 2)
            {
                // The waxer's level is cached at index 3 but shown in slot 0 of page 2.
                if (m_currentToolLevels[3] != Globals.player.GetToolLevel(ToolType.Waxer))
                    setButton(0, ButtonType.UpgradeWaxer);

                // The sign and car wash slots are rebuilt without any check, because their content
                // depends on owned upgrades rather than tool levels.
                setButton(1, ButtonType.Sign);
                setButton(2, ButtonType.CarwashUpgrade);
            }
        }

        /// <summary>
        /// Cycles the page from 1 to 2 and from 2 back to 1, then rebuilds all three offer slots
        /// without checking the cache. m_selectedButton is left unchanged, so the highlight stays
        /// on the same row.
        /// </summary>
        private void nextPage()
        {
            m_page++;
            if (m_page > 2)
                m_page = 1;


            if (m_page == 1)
            {
                setButton(0, ButtonType.UpgradeSprayer);
                setButton(1, ButtonType.UpgradeScrubber);
                setButton(2, ButtonType.UpgradePolisher);
            }
            else if (m_page == 2)
            {
                setButton(0, ButtonType.UpgradeWaxer);
                setButton(1, ButtonType.Sign);
                setButton(2, ButtonType.CarwashUpgrade);
            }
        }

        /// <summary>
        /// The slots are rebuilt before the selector is placed, so the selector always lines up
        /// with the current buttons.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            updateButtons();

            // Centres the selector vertically on the selected button: y = button top + button
            // height / 2 - frame height / 2. For example, a button at y 155 that is 100 high, with
            // a 40-high frame, gives 155 + 50 - 20 = 185.
            m_playerSelector.Position = new Vector2(150, m_visibleButtons[m_selectedButton].Position.Y + m_visibleButtons[m_selectedButton].Bounds.Height / 2f
                                                    - m_playerSelector.Frame.Height / 2f);
            // The water image follows the player selector at a fixed offset of 54 to the right and
            // 15 down.
            m_waterSelector.Position = m_playerSelector.Position + new Vector2(54, 15);
        }


        public override void Draw(GameTime gameTime)
        {
            // Immediate mode draws in call order, so later items cover earlier ones: background
            // first, then buttons, then the player selector, with the water on top.
            m_spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            for (int i = 0; i < m_images.Count; i++)
                m_images[i].Draw(m_spriteBatch);

            for (int i = 0; i < m_visibleButtons.Length; i++)
                m_visibleButtons[i].Draw(m_spriteBatch);

            m_playerSelector.Draw(m_spriteBatch);
            m_waterSelector.Draw(m_spriteBatch);
            // The counter advances once per Draw, whether or not the water is visible. After a
            // handler resets it to 0, the water is drawn on the next 11 Draw calls: the 11th
            // raises the count to 11, which passes 10 and hides it.
            waterFrameCounter++;
            if (waterFrameCounter > 10)
            {
                m_waterSelector.IsVisible = false;
                waterFrameCounter = 0;
            }
            m_spriteBatch.End();
        }

        /// <summary>
        /// Handler for sold-out slots, so pressing A on one has no effect.
        /// </summary>
        public void NullActivated(object sender, EventArgs args)
        {

        }

        /// <summary>
        /// Player.UpgradeTool decides whether the upgrade happens. Only when it returns true does
        /// the store show the water and play the cash cue; on false the press shows nothing.
        /// </summary>
        public void UpgradeScrubberActivated(object sender, EventArgs args)
        {
            if (Globals.player.UpgradeTool(ToolType.Scrubber, false))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same flow as the scrubber handler, but for the sprayer. The slot moves to the next item
        /// when updateButtons rebuilds it on the next Update.
        /// </summary>
        public void UpgradeSprayerActivated(object sender, EventArgs args)
        {
            if (Globals.player.UpgradeTool(ToolType.Sprayer, false))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same flow for the waxer, whose slot is slot 0 of page 2.
        /// </summary>
        public void UpgradeWaxerActivated(object sender, EventArgs args)
        {
            if (Globals.player.UpgradeTool(ToolType.Waxer, false))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same flow for the polisher; at level 3 the slot becomes sold out on the next rebuild.
        /// </summary>
        public void UpgradePolisherActivated(object sender, EventArgs args)
        {
            if (Globals.player.UpgradeTool(ToolType.Polisher, false))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Shows the water and restarts the Draw countdown, then switches page.
        /// </summary>
        public void SeeMoreActivated(object sender, EventArgs args)
        {
            m_waterSelector.IsVisible = true;
            waterFrameCounter = 0;
            nextPage();
        }

        /// <summary>
        /// Starts the water display, then hands control back to the previous state through
        /// Manager.PopState.
        /// </summary>
        public void ReturnActivated(object sender, EventArgs args)
        {
            m_waterSelector.IsVisible = true;
            waterFrameCounter = 0;
            Manager.PopState();
        }

        /// <summary>
        /// Charges only when Money covers UpgradeCost(Sign); otherwise the press does nothing and
        /// plays no sound.
        /// </summary>
        public void BuySignActivated(object sender, EventArgs args)
        {
            if (Globals.player.Money >= Globals.upgradeManager.UpgradeCost(UpgradeType.Sign))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                // Money can reach exactly zero: with 250 and a cost of 250, the check passes and
                // the balance becomes 0.
                Globals.player.Money -= Globals.upgradeManager.UpgradeCost(UpgradeType.Sign);
                // Recording the upgrade makes HasUpgrade(Sign) true, so the next rebuild moves the
                // sign slot on to Giant Sign.
                Globals.upgradeManager.AddUpgrade(UpgradeType.Sign);
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same check, charge and record as BuySignActivated. Once Giant Sign is owned, the sign
        /// slot offers Cheerleaders on the next rebuild.
        /// </summary>
        public void BuyGiantSignActivated(object sender, EventArgs args)
        {
            if (Globals.player.Money >= Globals.upgradeManager.UpgradeCost(UpgradeType.GiantSign))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                Globals.player.Money -= Globals.upgradeManager.UpgradeCost(UpgradeType.GiantSign);
                Globals.upgradeManager.AddUpgrade(UpgradeType.GiantSign);
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same flow; once owned, the sign slot offers Bikini Cheerleaders next.
        /// </summary>
        public void BuyCheerleadersActivated(object sender, EventArgs args)
        {
            if (Globals.player.Money >= Globals.upgradeManager.UpgradeCost(UpgradeType.Cheerleaders))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                Globals.player.Money -= Globals.upgradeManager.UpgradeCost(UpgradeType.Cheerleaders);
                Globals.upgradeManager.AddUpgrade(UpgradeType.Cheerleaders);
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same flow; after this, the sign slot shows sold out, and the car wash chain can offer
        /// Bikini Car Washers once Bleachers are owned.
        /// </summary>
        public void BuyBikiniCheerleadersActivated(object sender, EventArgs args)
        {
            if (Globals.player.Money >= Globals.upgradeManager.UpgradeCost(UpgradeType.BikiniCheerleaders))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                Globals.player.Money -= Globals.upgradeManager.UpgradeCost(UpgradeType.BikiniCheerleaders);
                Globals.upgradeManager.AddUpgrade(UpgradeType.BikiniCheerleaders);
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same flow; owning the sprinkler moves the car wash slot on to the vending machine.
        /// </summary>
        public void BuySprinklerActivated(object sender, EventArgs args)
        {
            if (Globals.player.Money >= Globals.upgradeManager.UpgradeCost(UpgradeType.Sprinkler))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                Globals.player.Money -= Globals.upgradeManager.UpgradeCost(UpgradeType.Sprinkler);
                Globals.upgradeManager.AddUpgrade(UpgradeType.Sprinkler);
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same flow; the next car wash offer is the auto sprayer.
        /// </summary>
        public void BuyVendingMachineActivated(object sender, EventArgs args)
        {
            if (Globals.player.Money >= Globals.upgradeManager.UpgradeCost(UpgradeType.VendingMachine))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                Globals.player.Money -= Globals.upgradeManager.UpgradeCost(UpgradeType.VendingMachine);
                Globals.upgradeManager.AddUpgrade(UpgradeType.VendingMachine);
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same flow for the auto sprayer; the car wash slot then offers bleachers.
        /// </summary>
        public void BuyAutoSprayerMachineActivated(object sender, EventArgs args)
        {
            if (Globals.player.Money >= Globals.upgradeManager.UpgradeCost(UpgradeType.AutoSprayer))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                Globals.player.Money -= Globals.upgradeManager.UpgradeCost(UpgradeType.AutoSprayer);
                Globals.upgradeManager.AddUpgrade(UpgradeType.AutoSprayer);
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same flow; after bleachers, the car wash slot offers Bikini Car Washers, or shows sold
        /// out if Bikini Cheerleaders are not owned.
        /// </summary>
        public void BuyBleachersActivated(object sender, EventArgs args)
        {
            if (Globals.player.Money >= Globals.upgradeManager.UpgradeCost(UpgradeType.Bleachers))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                Globals.player.Money -= Globals.upgradeManager.UpgradeCost(UpgradeType.Bleachers);
                Globals.upgradeManager.AddUpgrade(UpgradeType.Bleachers);
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Same flow; owning these opens the Anti-Ninja Defense offer.
        /// </summary>
        public void BuyBikiniCarwashersActivated(object sender, EventArgs args)
        {
            if (Globals.player.Money >= Globals.upgradeManager.UpgradeCost(UpgradeType.BikiniCarwashers))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                Globals.player.Money -= Globals.upgradeManager.UpgradeCost(UpgradeType.BikiniCarwashers);
                Globals.upgradeManager.AddUpgrade(UpgradeType.BikiniCarwashers);
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Last item of the car wash chain; once it is owned, the slot shows sold out.
        /// </summary>
        public void BuyNinjaDefenseActivated(object sender, EventArgs args)
        {
            if (Globals.player.Money >= Globals.upgradeManager.UpgradeCost(UpgradeType.NinjaDefense))
            {
                m_waterSelector.IsVisible = true;
                waterFrameCounter = 0;
                Globals.player.Money -= Globals.upgradeManager.UpgradeCost(UpgradeType.NinjaDefense);
                Globals.upgradeManager.AddUpgrade(UpgradeType.NinjaDefense);
                SoundManager.PlayCue("GetCash");
            }
        }

        /// <summary>
        /// Handle when any XBox 360 gamepad button has been released
        /// </summary>
        /// <param name="index">The PlayerIndex of the controller</param>
        /// <param name="button">The Buttons object that is released</param>
        /// <param name="thumbSticks">The thumbsticks object</param>
        public override void ButtonReleased(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        { }

        /// <summary>
        /// Handle when an XBox 360 gamepad button is being hold down
        /// </summary>
        /// <param name="index">The PlayerIndex of the controller</param>
        /// <param name="button">The Buttons object that is held</param>
        /// <param name="thumbSticks">The thumbsticks object</param>
        public override void ButtonHeld(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        { }

        /// <summary>
        /// Handle when a NEW XBox 360 gamepad button has been pressed down
        /// </summary>
        /// <param name="index">The PlayerIndex of the controller</param>
        /// <param name="button">The Buttons object that is pressed</param>
        /// <param name="thumbSticks">The thumbsticks object</param>
        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            // Only new presses act here, so holding a direction moves the selection a single step.
            switch (button)
            {
                case Buttons.A:
                case Buttons.Start:
                    {
                        // Runs whatever handler the slot holds right now, which setButton may have
                        // replaced during the last Update.
                        m_visibleButtons[m_selectedButton].PerformActivate();
                        break;
                    }
                case Buttons.DPadDown:
                case Buttons.LeftThumbstickDown:
                    {
                        // Down wraps from Return back to the first offer slot: 4 + 1 = 5, which is
                        // at least the length 5, so the index becomes 0.
                        m_selectedButton++;
                        if (m_selectedButton >= m_visibleButtons.Length)
                            m_selectedButton = 0;
                        break;
                    }
                case Buttons.DPadUp:
                case Buttons.LeftThumbstickUp:
                    {
                        // Up wraps from the first offer slot to Return: 0 - 1 = -1, which becomes
                        // 4.
                        m_selectedButton--;
                        if (m_selectedButton < 0)
                            m_selectedButton = m_visibleButtons.Length - 1;
                        break;
                    }
            }
        }
    }
}
