/*
 * Builds and draws the in-game overlay (money, goals text, a clock and four tool buttons) and
 * routes mouse clicks on those buttons to the player and the state manager. Each frame, Update
 * compares the player's tool levels and current tool with cached copies, rebuilds button
 * backgrounds only when something has changed, and advances the spin of the required tool's
 * button. Draw then renders from that cached state and reads the player's money directly. Tool
 * buttons are indexed by the integer value of ToolType, so the order of m_btnTool in the
 * constructor must match that enum.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Sound;
using CarWasher.StateManagement;


namespace CarWasher.GUI
{
    /// <summary>
    /// The main GUI that's shown while playing the game.
    /// Let's you select tools, shows current time, goals,
    /// and money, provides a link back to the menu.
    /// </summary>
    public class InGameGUI
    {
        private GameStateManager m_stateManager;
        private SpriteFont m_font;

        private Image m_toolsBackground;
        private Image m_clockFace;
        private Image m_hourHand;
        private Image m_minuteHand;
        private Image m_piggyBank;
        private Image m_moneyBackground;
        private Image m_goalsBackground;
        private string m_goalsText;

        private Button m_btnMenu;
        private Button[] m_btnTool;

        /// <summary>
        /// Draw treats this as hours with a fractional minute part; for example, 15.5 shows as half
        /// past three.
        /// </summary>
        private float m_timeOfDay;
        private ToolType m_playerTool = ToolType.None;
        /// <summary>
        /// Spin angle in degrees for the required tool's button; Update increases it and
        /// SetRequiredTool resets it to zero whenever the required tool changes.
        /// </summary>
        private float m_reqToolRotation;
        private ToolType m_requiredTool = ToolType.None;
        /// <summary>
        /// Last tool level seen for each tool, indexed like m_btnTool; it starts at zero, so the
        /// first Update rebuilds every tool whose level is above zero.
        /// </summary>
        private int[] m_currentToolLevels = new int[4];


        public InGameGUI()
        {
            m_stateManager = Globals.game.Services.GetService(typeof(GameStateManager)) as GameStateManager;
            m_btnTool = new Button[4];

            m_font = Globals.fontManager.GetFont(FontFace.Porkys, 18);

            m_toolsBackground = Data.GetGUIImage("ToolsBackground");
            // Every element is placed relative to the top of the title-safe area with fixed X
            // offsets; the tools background shares X 745 with the tool buttons that are laid over
            // it.
            m_toolsBackground.Position = new Vector2(745, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y);

            m_clockFace = Data.GetGUIImage("ClockFace");
            m_clockFace.Position = new Vector2(660, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y + 52); ;

            m_hourHand = Data.GetGUIImage("HourHand");
            m_hourHand.Position = new Vector2(700, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y + 92); ;

            // Both hands share one position and, in Draw, one pivot, so they turn about the same
            // point on the clock face.
            m_minuteHand = Data.GetGUIImage("MinuteHand");
            m_minuteHand.Position = new Vector2(700, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y + 92); ;

            m_moneyBackground = Data.GetGUIImage("Label");
            m_moneyBackground.Position = new Vector2(560, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y); ;

            m_piggyBank = Data.GetGUIImage("PiggyBank");
            m_piggyBank.Position = new Vector2(570, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y + 7); ;

            m_goalsBackground = Data.GetGUIImage("LongLabel");
            m_goalsBackground.Position = new Vector2(0, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y); ;

            m_goalsText = "";

            // Create menu button
            m_btnMenu = new Button("GotoMenu", Data.GetGUIImage("SmallButton"),
                                   new Vector2(0, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y));
            m_btnMenu.Text.Add(new Caption(11, 9, "Menu", 18, false));
            m_btnMenu.Activate += GotoMenuActivated;
            

            // Create tool buttons
            m_btnTool[0] = new Button("SelectSprayer");
            // No background image is passed for the tool buttons; setToolButton supplies one once
            // the player's level for that tool is above zero.
            m_btnTool[0].Activate += SelectSprayerActivated;
            m_btnTool[0].Position = new Vector2(745, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y);

            m_btnTool[1] = new Button("SelectScrubber");
            m_btnTool[1].Activate += SelectScrubberActivated;
            m_btnTool[1].Position = new Vector2(745, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y + 48);

            m_btnTool[2] = new Button("SelectPolisher");
            m_btnTool[2].Activate += SelectPolisherActivated;
            m_btnTool[2].Position = new Vector2(745, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y + 92);

            m_btnTool[3] = new Button("SelectWaxer");
            m_btnTool[3].Activate += SelectWaxerActivated;
            m_btnTool[3].Position = new Vector2(745, Globals.game.GraphicsDevice.Viewport.TitleSafeArea.Y + 136);
        }


        public void SetTime(float time)
        {
            m_timeOfDay = time;
        }


        /// <summary>
        /// Rebuilds all four buttons because both the newly selected button, which becomes Large,
        /// and the previously selected one, which goes back to Small, need new art.
        /// </summary>
        private void setPlayerTool(ToolType toolType)
        {
            m_playerTool = toolType;
            setToolButton(ToolType.Sprayer);
            setToolButton(ToolType.Scrubber);
            setToolButton(ToolType.Polisher);
            setToolButton(ToolType.Waxer);
        }


        public void SetGoalsText(string goalsText)
        {
            m_goalsText = goalsText;
        }


        /// <summary>
        /// Repeating the current required tool returns at once, so the spin angle is not reset and
        /// no cue plays. The cue needs PlayCueForToolSwap and playSound, and then plays unless the
        /// new tool is the Sprayer; a switch to the Sprayer still plays when the previous tool was
        /// the Scrubber. For example, Scrubber to Sprayer plays the cue, while None to Sprayer is
        /// silent.
        /// </summary>
        public void SetRequiredTool(ToolType toolType, bool playSound)
        {
            if (toolType == m_requiredTool)
                return;

            if (Data.PlayCueForToolSwap)
            {
                if(playSound && (toolType != ToolType.Sprayer || m_requiredTool == ToolType.Scrubber))
                {
                    SoundManager.PlayCue("Idea");
                }
            }

            m_requiredTool = toolType;
            m_reqToolRotation = 0;
        }


        /// <summary>
        /// Only buttons whose level differs from the cached copy are rebuilt, so unchanged buttons
        /// keep their background without a new image lookup.
        /// </summary>
        private void updateToolButtons()
        {
            if (m_currentToolLevels[(int)ToolType.Sprayer] != Globals.player.GetToolLevel(ToolType.Sprayer))
            {
                setToolButton(ToolType.Sprayer);
            }
            if (m_currentToolLevels[(int)ToolType.Scrubber] != Globals.player.GetToolLevel(ToolType.Scrubber))
            {
                setToolButton(ToolType.Scrubber);
            }
            if (m_currentToolLevels[(int)ToolType.Polisher] != Globals.player.GetToolLevel(ToolType.Polisher))
            {
                setToolButton(ToolType.Polisher);
            }
            if (m_currentToolLevels[(int)ToolType.Waxer] != Globals.player.GetToolLevel(ToolType.Waxer))
            {
                setToolButton(ToolType.Waxer);
            }
        }


        /// <summary>
        /// Builds the image name from size, tool and level: with the Scrubber selected at level 2
        /// it asks for LargeScrubber2, and an unselected Waxer at level 1 gives SmallWaxer1. The
        /// cached level is stored before the check, so a level of 0 or below leaves the background
        /// unchanged.
        /// </summary>
        private void setToolButton(ToolType toolType)
        {
            m_currentToolLevels[(int)toolType] = Globals.player.GetToolLevel(toolType);
            string selection = "";
            string level = m_currentToolLevels[(int)toolType].ToString();

            if (m_playerTool == toolType)
                selection = "Large";
            else
                selection = "Small";

            switch (toolType)
            {
                case ToolType.Sprayer:
                    selection = selection + "Sprayer" + level;
                    break;
                case ToolType.Scrubber:
                    selection = selection + "Scrubber" + level;
                    break;
                case ToolType.Polisher:
                    selection = selection + "Polisher" + level;
                    break;
                case ToolType.Waxer:
                    selection = selection + "Waxer" + level;
                    break;
            }

            if (m_currentToolLevels[(int)toolType] > 0)
                m_btnTool[(int)toolType].SetBackground(Data.GetGUIImage(selection));
       }


        public void Update(GameTime gameTime)
        {
            updateToolButtons();

            // A Death tool is never shown as a selection, so the previously highlighted button
            // stays Large.
            if (Globals.player.CurrentTool.Type != m_playerTool &&
                Globals.player.CurrentTool.Type != ToolType.Death)
            {
                setPlayerTool(Globals.player.CurrentTool.Type);
            }

            // 0.25 degrees per millisecond is 250 degrees per second; Draw converts the angle to
            // radians.
            m_reqToolRotation += gameTime.ElapsedGameTime.Milliseconds * 0.25f;
        }


        public void Draw(SpriteBatch spriteBatch)
        {
            m_moneyBackground.Draw(spriteBatch);
            m_piggyBank.Draw(spriteBatch);

            // Center the money text in the background
            string str = "$" + Globals.player.Money;
            // The text is centred on a point 105 px to the right of the label's left edge, so a 60
            // px wide string starts at X + 75.
            Vector2 strSize = m_font.MeasureString(str);
            spriteBatch.DrawString(m_font, str,
                                   new Vector2(m_moneyBackground.Position.X + 105 - strSize.X / 2, m_moneyBackground.Position.Y + 7),
                                   Color.Black);

            m_goalsBackground.Draw(spriteBatch);
            spriteBatch.DrawString(m_font, m_goalsText,
                                    new Vector2(m_goalsBackground.Position.X + 5, m_goalsBackground.Position.Y + 7),
                                    Color.Black);

            m_toolsBackground.Draw(spriteBatch);

            for (int i = 0; i < m_btnTool.Length; i++)
            {
                // Compares each index with the required tool's enum value; when that value matches
                // no index, no button spins. The other buttons get a rotation of zero, so a tool
                // that was previously required stops turning.
                if (i == (int)m_requiredTool)
                {
                    // The pivot is the centre of the button's bounds relative to its position, so
                    // Image.Draw spins the background in place about its middle.
                    m_btnTool[i].Background.CenterOfRotation = new Vector2(m_btnTool[i].Bounds.Center.X, m_btnTool[i].Bounds.Center.Y) - m_btnTool[i].Position;
                    m_btnTool[i].Background.Rotation = m_reqToolRotation * (float)Math.PI / 180;
                    m_btnTool[i].Draw(spriteBatch);
                }
                else
                {
                    m_btnTool[i].Background.Rotation = 0f;
                    m_btnTool[i].Draw(spriteBatch);
                }
            }

            m_clockFace.Draw(spriteBatch);

            // The clock is clamped at 17, so the hands stop there for any later time.
            float time = m_timeOfDay;

            // Ew, hard-coding...
            if (time > 17.0f)
                time = 17.0f;

            m_hourHand.CenterOfRotation = new Vector2(2.5f, 2.5f);
            // The -90 degrees shifts zero back by a quarter turn. At time 15.5 the hour hand gets
            // 15.5/12*360 - 90 = 375 degrees, the same as 15, and the minute hand gets 0.5*360 -
            // 90 = 90 degrees.
            m_hourHand.Rotation = ((time / 12.0f * 360.0f) - 90.0f) * (float)Math.PI / 180;
            m_hourHand.Draw(spriteBatch);

            m_minuteHand.CenterOfRotation = new Vector2(2.5f, 2.5f);
            m_minuteHand.Rotation = ((360.0f * (time - (int)time)) - 90.0f) * (float)Math.PI / 180;
            m_minuteHand.Draw(spriteBatch);
        }


        public void GotoMenuActivated(object sender, EventArgs args)
        {
            // Leaves the game screen by popping the current state from the state manager.
            m_stateManager.PopState();
        }

        public void SelectScrubberActivated(object sender, EventArgs args)
        {
            Globals.player.SwitchTool(ToolType.Scrubber);
        }

        public void SelectSprayerActivated(object sender, EventArgs args)
        {
            Globals.player.SwitchTool(ToolType.Sprayer);
        }

        public void SelectPolisherActivated(object sender, EventArgs args)
        {
            Globals.player.SwitchTool(ToolType.Polisher);
        }

        public void SelectWaxerActivated(object sender, EventArgs args)
        {
            Globals.player.SwitchTool(ToolType.Waxer);
        }


        public void MouseButtonDown(int x, int y, MouseButtons button, int scrollValue)
        {
            // The menu button is checked first and wins over any overlapping tool button; the
            // mouse button and scroll value are not used.
            if (m_btnMenu.Bounds.Contains(x, y))
            {
                m_btnMenu.PerformActivate();
                return;
            }

            for (int i = 0; i < m_btnTool.Length; i++)
            {
                // Only the first tool button that contains the point is activated. Its handler
                // asks the player to switch tools, and this GUI picks up the change on the next
                // Update.
                if (m_btnTool[i].Bounds.Contains(x, y))
                {
                    m_btnTool[i].PerformActivate();
                    break;
                }
            }
        }
    }
}
