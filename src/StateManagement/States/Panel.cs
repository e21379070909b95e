using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CarWasher.Sound;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Represents a panel of the comic strip
    /// </summary>
    public class Panel
    {
        public string imagePath;
        public double screenTime;
        public string musicToPlay;
        public Vector2 position;
        public double displayOffsetFromPreviousEnd; // this is the time between the end time of the prev. panel and the start of this one.
        public List<SoundCue> sounds = new List<SoundCue>(); // the sources of sound effects to play along with this panel.


        private const double fadeInTime = .25;
        private const double fadeOutTime = .25;
        private double timer;
        private Texture2D image;
        private static Texture2D panelOverlay;
        private Rectangle panelOverlayRect;
        private double startTime;
        private bool hasEnded;
        private bool hasStartedMusic;

        public Texture2D PanelImage
        {
            get
            {
                if (image == null)
                {
                    image = Globals.textureManager.LoadTexture(imagePath);
                }
                return image;
            }
        }

        public Vector2 Position
        {
            get
            {
                // A zero position means unset and centres the panel, so a panel cannot be placed
                // at (0,0). The centre is stored after the first read.
                if (position == Vector2.Zero)
                {
                    position = new Vector2(Globals.game.GraphicsDevice.Viewport.Width / 2, Globals.game.GraphicsDevice.Viewport.Height / 2);
                    return position; // returns the center of the screen.
                }

                return position;
            }
        }

        public Vector2 Origin
        {
            get
            {
                // Integer division, so odd sizes round down.
                return new Vector2(PanelImage.Width / 2, PanelImage.Height / 2); // middle of panel.
            }
        }

        private static Texture2D PanelOverlay
        {
            get
            {
                if (panelOverlay == null)
                {
                    panelOverlay = Globals.textureManager.CreateTexture(1, 1, Color.Black);
                }
                return panelOverlay;
            }
        }

        private Rectangle Rect
        {
            get
            {
                // An empty rectangle means not yet computed. The rectangle covers the image
                // exactly and is worked out once.
                if (panelOverlayRect == Rectangle.Empty)
                {
                    panelOverlayRect =
                        new Rectangle((int)(Position.X - Origin.X), (int)(Position.Y - Origin.Y),
                                        PanelImage.Width, PanelImage.Height);
                }
                return panelOverlayRect;
            }
        }

        public double StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
            }
        }

        public double EndTime
        {
            get
            {
                return startTime + screenTime;
            }
        }

        public bool OnScreen
        {
            get
            {
                // Both ends are inclusive, so at a boundary two adjacent panels can both count as
                // on screen.
                return timer >= startTime && timer <= EndTime;
            }
        }

        /// <summary>
        /// Updates the panel. Fades it out when it needs to be over.
        /// </summary>
        /// <param name="timer">The time since the Comic Strip scene started.</param>
        public void Upate(double timer)
        {
            this.timer = timer;

            if (timer >= startTime)
            {
                if (!hasStartedMusic && !String.IsNullOrEmpty(musicToPlay))
                {
                    SoundManager.PlayMusic(musicToPlay);
                    hasStartedMusic = true;
                }

                foreach (SoundCue cue in sounds)
                {
                    // Strictly later than timeToPlay, so a cue at 0 fires on the first update
                    // after the start. Each cue fires once until Reset.
                    if (!cue.HasCuePlayed && (timer - startTime) > cue.timeToPlay)
                    {
                        cue.HasCuePlayed = true;
                        SoundManager.PlayCue(cue.soundEffect);
                    }
                }

                // EndPanel stops all sound effects, not only this panel's.
                if (timer >= EndTime && !hasEnded)
                {
                    EndPanel();
                    hasEnded = true;
                }
            }
        }

        /// <summary>
        /// Draws a panel
        /// </summary>
        /// <param name="batch">The sprite batch to draw with.</param>
        public void Draw(SpriteBatch batch)
        {
            if (timer >= startTime && timer <= EndTime)
            {
                // Opacity is the strength of the black overlay: 1 hides the panel and 0 shows it
                // fully. With 0.25 s fades, opacity is 0.6 at 0.1 s in, and also 0.15 s into the
                // fade-out.
                float opacity = 0f;

                if (timer - startTime < fadeInTime)
                {
                    opacity = (float)((fadeInTime - (timer - startTime)) / fadeInTime);
                }
                else if (timer - startTime > (screenTime - fadeOutTime))
                {
                    opacity = (float)((timer - startTime - (screenTime - fadeOutTime)) / fadeOutTime);
                }

                batch.Draw(PanelImage, Position, null, Color.White, 0.0f,
Origin, 1f, SpriteEffects.None, 0.1f);
                // Immediate mode draws in call order, so the overlay must come after the image.
                batch.Draw(PanelOverlay, Rect, new Color(new Vector4(Color.White.ToVector3(), opacity)));
            }
        }

        /// <summary>
        /// Called when the panel ends; stops the sound effects.
        /// </summary>
        public void EndPanel()
        {
            SoundManager.StopSoundFX();
        }

        /// <summary>
        /// Resets the panel data.
        /// </summary>
        public void Reset()
        {
            timer = 0.0;
            foreach (var cue in sounds)
            {
                cue.HasCuePlayed = false;
            }

            hasEnded = false;
            hasStartedMusic = false;
        }
    }

    /// <summary>
    /// Represents the times in a panel sequence at which to play a sound effect.
    /// </summary>
    public class SoundCue
    {
        public string soundEffect;
        /// <summary>
        /// Counted in seconds from the owning panel's StartTime.
        /// </summary>
        public double timeToPlay; // play time for relative to the panel's start time.
        bool playedCue;

        public bool HasCuePlayed
        {
            get
            {
                return playedCue;
            }
            set
            {
                playedCue = value;
            }
        }
    }
}
