using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CarWasher;
using CarWasher.Sound;
using Microsoft.Xna.Framework.Audio;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Displays one or more comic strip panels sequentially, starting and ending 
    /// by panel's respective start and end time (relative to the comic strip), 
    /// and fading within and out.
    /// </summary>
    public class ComicSceneState : GameState
    {
        SpriteBatch batch;
        List<Panel> panels;
        double timer;
        double totalTime;

        /// <summary>
        /// Constructor for a comic scene state.
        /// </summary>
        /// <param name="game">The game that this state is for.</param>
        public ComicSceneState(CWGame game) : base(game, CWState.ComicStrip, true, true)
        {
            batch = new SpriteBatch(Graphics.GraphicsDevice);
        }
        
        /// <summary>
        /// Updates the scene. Ends it if the time is up.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        public override void Update(GameTime gameTime)
        {
            // Counted in seconds since the strip started.
            timer += gameTime.ElapsedGameTime.TotalSeconds;

            if (timer <= totalTime)
            {
                foreach (Panel panel in panels)
                {
                    panel.Upate(timer);
                }
            }
            else
            {
                // Once past the last panel's end the state removes itself, and Draw also stops
                // drawing.
                Manager.PopState();
            }
        }

        /// <summary>
        /// Draws a comic panel.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        public override void Draw(GameTime gameTime)
        {
            if (timer <= totalTime)
            {
                batch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                foreach (Panel panel in panels)
                {
                    panel.Draw(batch);
                }
                batch.End();
            }
        }

        /// <summary>
        /// Enters the comic strip.
        /// </summary>
        public override void Enter()
        {
            // Player sounds stay paused for the whole strip and are resumed in Exit.
            Globals.player.StopSounds();
            Globals.player.PauseSounds = true;
        }

        /// <summary>
        /// Exits the comic strip.
        /// </summary>
        public override void Exit()
        {
            SoundManager.StopSoundFX();
            Globals.player.PauseSounds = false;
            // Resets the panels so the same strip can play again.
            foreach (Panel panel in panels)
            {
                panel.Reset();
            }
        }

        /// <summary>
        /// Sets the strip set to play.
        /// </summary>
        /// <param name="comicStripName">The name of the comic strip to load.</param>
        public void LoadPanels(string comicStripName)
        {
            // The list is copied, but the Panel objects come from Data, so StartTime writes change
            // them too. The first panel keeps its loaded StartTime.
            panels = new List<Panel>(Data.GetComicStrip(comicStripName).Panels);

            for (int i = 1; i < panels.Count; i++)
            {
                // Example: if panel 0 ends at 3 s and panel 1 has offset 0.5 and screenTime 2,
                // panel 1 runs from 3.5 to 5.5 s.
                panels[i].StartTime = panels[i - 1].EndTime + panels[i].displayOffsetFromPreviousEnd;
            }

            // The strip needs at least one panel, since Last throws on an empty list.
            totalTime = panels.Last().EndTime;
            timer = 0;
        }

        /// <summary>
        /// Skips to the next panel's start. The last on-screen panel counts as current, and if none
        /// is on screen it counts as panel 0.
        /// </summary>
        public void MoveToNextPanel()
        {
            int currentPanel = 0;
            for(int i = 0; i < panels.Count; ++i)
            {
                if(panels[i].OnScreen)
                {
                    currentPanel = i;
                }
            }

            if (currentPanel != panels.Count - 1)
            {
                timer = panels[currentPanel + 1].StartTime;
            }
            else
                timer = panels[currentPanel].EndTime;
        }

        public override void ButtonReleased(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }

        public override void ButtonHeld(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
        }

        public override void NewButtonPressed(PlayerIndex index, Buttons button, GamePadThumbSticks thumbSticks)
        {
            // Start and A skip ahead, and all other buttons are ignored.
            switch (button)
            {
                case Buttons.Start:
                case Buttons.A:
                    MoveToNextPanel();
                    break;
            }
        }
    }
}
