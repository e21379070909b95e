/*
 * Shows one scripted tip at a time in a panel with a Continue button. SetTip picks the text for a
 * TipType, wraps it into centred captions and raises the showing flag, and Draw renders only while
 * that flag is set. The Continue button or the Space key lowers the flag again, but the last tip
 * type is remembered, so the same tip cannot reappear until a different one has been set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.StateManagement;


namespace CarWasher.GUI
{
    /// <summary>
    /// Shows a tooltip when a certain thing happens in-game.
    /// </summary>
    public class TipGUI
    {
        /// <summary>
        /// Starts as NONE; SetTip ignores any call that repeats this value.
        /// </summary>
        private TipType m_currentTip = TipType.NONE;
        /// <summary>
        /// Wrapped lines of the current tip, each with a precomputed screen X and Y; SetTip
        /// rebuilds the list.
        /// </summary>
        private List<Caption> m_text;
        private SpriteFont m_font;
        private Image m_background;
        private Button m_btnContinue;
        private bool m_isShowingTip;
        /// <summary>
        /// Top-left corner of the panel; the text centre and the Continue button are both offsets
        /// from this point.
        /// </summary>
        private static Vector2 POSITION = new Vector2(240, 133);

        /// <summary>
        /// Returns true if something's calling for the tooltip to be displayed.
        /// </summary>
        public bool IsShowingTip { get { return m_isShowingTip; } }


        public TipGUI()
        {
            m_text = new List<Caption>();
            m_font = Globals.fontManager.GetFont(FontFace.Porkys, 12);

            m_background = Data.GetGUIImage("DayEndBackground");
            m_background.Position = POSITION;

            m_btnContinue = new Button("Continue", Data.GetGUIImage("Label"), POSITION + new Vector2(68, 275));
            m_btnContinue.Text.Add(new Caption(40, 6, "Continue", 18, false));
            m_btnContinue.Activate += ReturnActivated;
        }


        public void Draw(SpriteBatch spriteBatch)
        {
            if (!m_isShowingTip)
                return;

            m_background.Draw(spriteBatch);
            m_btnContinue.Draw(spriteBatch);

            for (int i = 0; i < m_text.Count; i++)
            {
                // Each caption carries its own font and coordinates, as set by
                // convertStringToCaptions.
                spriteBatch.DrawString(m_text[i].Font, m_text[i].Text, new Vector2(m_text[i].X, m_text[i].Y), Color.Black);
            }
        }


        /// <summary>
        /// Creates the captions that make up the tooltip text.
        /// </summary>
        private void convertStringToCaptions(string text)
        {
            // The text block is centred on (400, 270), which is 160 px across and 137 px down
            // inside the panel.
            Vector2 center = POSITION + new Vector2(160, 137);
            Vector2 size;
            string view = "";
            string oldview = "";
            int start = 0;
            int end = 0;


            // Greedy wrap: words are added one at a time until the line measures more than 280 px.
            // Empty text skips the loop entirely and produces no captions.
            while (end != text.Length)
            {
                oldview = view;
                start = end;

                // This counts the number of characters in the next
                // word AND the space in front of it.
                end = text.IndexOf(' ', start + 1);
                // For "Hi there", the first pass takes "Hi" (characters 0 to 2) and the second
                // takes " there" (2 to 8), so every word after the first carries its leading
                // space.
                if (end == -1)
                    end = text.Length;

                // Extract the word and the space, and determine the size
                view = view + text.Substring(start, end - start);
                size = m_font.MeasureString(view);


                // If the string is too wide, we take out the last word,
                // create a caption right now, and start over again.

                if (size.X > 280)
                {
                    // Setting end to start + 1 makes the next pass start just past the dropped
                    // word's leading space, so the new line begins with the word itself.
                    size = m_font.MeasureString(oldview);

                    // Center the text at the previous location
                    m_text.Add(new Caption((int)(center.X - size.X/2), 0, oldview, 12, false));
                    oldview = "";
                    view = "";

                    // Jump back to start reading the next word
                    end = start + 1;
                }
                // Reached the end
                else if (end == text.Length)
                {
                    // The last word fitted, so the accumulated line becomes the final caption; its
                    // Y is set by the loop below.
                    size = m_font.MeasureString(view);

                    // Center the text at the previous location
                    m_text.Add(new Caption((int)(center.X - size.X/2), 0, view, 12, false));
                }
            }

            // We don't know how many captions we'll have, so we have to
            // go back and set their Y values all over again to center them
            // in the text box.
            for (int i = 0; i < m_text.Count; i++)
            {
                // Lines are 18 px apart and centred vertically using integer division: three lines
                // give an offset of 27, so their Y values are 243, 261 and 279.
                m_text[i].Y = (int)(center.Y - ((m_text.Count * 18 / 2) - 18 * i));
            }
        }


        /// <summary>
        /// Sets the text of the tool tip.
        /// </summary>
        public void SetTip(TipType newTip)
        {
            // Setting the same tip again does nothing, even after it has been dismissed.
            if (newTip == m_currentTip)
                return;

            m_isShowingTip = true;
            m_currentTip = newTip;
            // The list is cleared first because convertStringToCaptions appends to it.
            m_text.Clear();
            string tip = "";

            switch (newTip)
            {
                case TipType.REQUIRED_TOOL:
                    tip = "This car needs a good hosing, that's why the hose icon on the right is " +
                          "spinning.  I can't see anything, but supposedly I'm supposed to use " +
                          "whatever tool is spinning.";
                    break;
                case TipType.CAR_HALFPAY:
                    tip = "What?  I'm not going fast enough?  Ugh...  Fine, you can have a discount. " +
                          " Sigh...  I'd better hurry or this guy might not pay me at all.";
                    break;


                case TipType.TOOL_HOSE:
                    tip = "My first customer!  Looks like this car needs a good hosing.  Let's see... " +
                          "I can use the WASD keys to move around the car and the arrow keys to aim " +
                          "my hose.  Or I could if I had some sort of magical keyboard sitting in " +
                          "front of me.  Anyway, I'd better make sure to keep moving around and make " +
                          "sure I do a good job on every side.";
                    break;
                case TipType.TOOL_SPONGE:
                    tip = "Not bad...  Time to go in with my sponge and finish this up.  I can switch between " +
                          "tools using the Q or E key or just, you know, just reach over and grab the other " +
                          "one like a normal person.";
                    break;
                case TipType.CAR_CLEAN:
                    tip = "This car is looking pretty good.  Well, from a cleanliness standpoint anyway.  " +
                          "See how the sponge icon isn't spinning anymore?  I'd better hit the Space Bar " +
                          "so I can let this guy know I'm done and get my money.  Now if only I had a " +
                          "space bar lying around...";
                    break;
                case TipType.CAR_FAIL:
                    tip = "Hey, come back!!!  Lousy cheapskate.  Maybe I should have finished his car " +
                          "a little faster.";
                    break;


                case TipType.NINJA_CAR:
                    tip = "What is that?!?  That suspicious blue hunk of junk is going to splash mud " +
                          "everywhere all over the car I'm cleaning!  Maybe I can shoot the mud down with " +
                          "my hose before it does any damage.";
                    break;
                case TipType.NINJA_BALLOON:
                    tip = "Ninja!!!  Guess they don't like that I opened my car wash so close to theirs...  " +
                          "But really, dirty water balloons?  I bet my hose or sponge could easily stop those.";
                    break;
                case TipType.NINJA_FAIL:
                    tip = "Aw man...  Now this car will take even longer to clean.. Stupid ninja...";
                    break;
                case TipType.NINJA_SMOKE:
                    tip = "Cough, cough...  I can't see a thing in all that smoke.  Didn't those ninja " +
                          "ever hear that smoking is bad for your health?";
                    break;
                case TipType.NINJA_SHURIKEN:
                    tip = "Yikes, shuriken!  I don't know if my hose is strong enough to stop those, but " +
                          "I can probably deflect them with a sponge.";
                    break;


                case TipType.NINJA_EXTREMECAR:
                    tip = "You have got to be kidding...  I don't think my hose can shoot far enough to stop " +
                          "all that mud.";
                    break;
                case TipType.NINJA_FLAME:
                    tip = "Did he just?!?  Wow... I get the feeling that's going to hurt him a lot more than this " +
                          "car.";
                    break;
                case TipType.NINJA_SWORD:
                    tip = "Whoa!!!  A sword!?!  Guess they're finally getting serious.. This could be really, " +
                          "really bad.  If only I had something thick and sticky that could stop his movement...";
                    break;


                case TipType.DAY_END_1:
                    tip = "Whew...  A little longer and I think I'll call it a day.  I never knew washing cars " +
                          "took so much out of you.";
                    break;
                case TipType.DAY_END_2:
                    tip = "Ok, that's enough for today.  Didn't realize this would be so much work.  Maybe I should " +
                          "stop by the store and get some better gear so I can speed things up tomorrow.";
                    break;


                case TipType.TOOL_POLISH:
                    tip = "Hey, now that this car is all clean, maybe I should give it a quick polish.  I bet the " +
                          "owner would pay me a bit extra for it.";
                    break;
                case TipType.CAR_REALLYCLEAN:
                    tip = "Polished to perfection.  Maybe I should let the guy know that I'm done.";
                    break;


                case TipType.TOOL_WAX:
                    tip = "That's a pretty awesome cleaning job, but I bet a coat of wax would make it even better " +
                          "and get me a bigger tip.";
                    break;
                case TipType.CAR_SPARKLINGCLEAN:
                    tip = "Wow!  That car is clean enough to eat of off and shiny enough to blind an entire block.  " +
                          "Looks like it's time to get my money and send this guy off.";
                    break;
            }

            // A TipType with no case leaves tip empty, so the panel shows with no text.
            convertStringToCaptions(tip);
        }


        public void ReturnActivated(object sender, EventArgs args)
        {
            m_isShowingTip = false;
        }


        public void MouseButtonDown(int x, int y, MouseButtons button, int scrollValue)
        {
            // Any mouse button counts; clicking inside the Continue bounds hides the tip through
            // ReturnActivated.
            if (m_btnContinue.Bounds.Contains(x, y))
            {
                m_btnContinue.PerformActivate();
            }
        }


        public void CheckTip()
        {
        }


        public void NewKeyPressed(Keys key)
        {
            // Space dismisses the tip in the same way as Continue; all other keys are ignored.
            switch (key)
            {
                case Keys.Space:
                    m_isShowingTip = false;
                    break;
            }
        }
    }
}
