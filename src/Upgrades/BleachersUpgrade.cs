/*
 * Bleachers that earn money from spectators as the game day passes. Update follows the current
 * game's time of day and calls RandomAddmission at most once for each rise of 1 since the last
 * admission, up to 17.5. That call pays a random sum and picks a crowd frame. While the frame is
 * not the first, a cheering cue replays after random delays. A drop in time of day restarts the
 * admission tracking.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using CarWasher.Sound;

namespace CarWasher.Upgrades
{
    /// <summary>
    /// bleachers upgrade
    /// </summary>
    public class BleachersUpgrade : Upgrade
    {
        #region Members
        protected const float m_hourInMS = 60000f;
        private float timeOfDay;
        private float lastAdmissionTime;
        private Cue cheeringSound;
        /// <summary>
        /// Milliseconds left before the cheering cue may be replayed.
        /// </summary>
        private int cheeringDelay;
        #endregion Members

        #region Methods
        /// <summary>
        /// Initializes bleachers upgrade
        /// </summary>
        public BleachersUpgrade()
            : base(UpgradeType.Bleachers)
        {
            m_sprite.CurrentFrame = m_anim[0];
            m_sprite.Center = new Vector2(109, 230);
            // Both start at 10, so the first admission comes when the time reaches 11.
            timeOfDay = 10;
            lastAdmissionTime = 10;
            cheeringSound = SoundManager.GetCue("AudienceCheering");
        } //end BleachersUpgrade()

        /// <summary>
        /// Update the time, and determine admissions.
        /// Also, play a cheering sound every so often.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        public override void Update(GameTime gameTime)
        {
            if (Globals.currentGame != null)
            {
                timeOfDay = Globals.currentGame.TimeOfDay;
            }
            // Example: a last admission at 10 and a time of 11.2 pays once and moves the mark to
            // 11.2, so the next needs 12.2; nothing is paid after 17.5.
            if (timeOfDay >= lastAdmissionTime + 1 
                && timeOfDay <= 17.5f)
            {
                RandomAddmission();
                lastAdmissionTime = timeOfDay;
            }
            else if (timeOfDay < lastAdmissionTime)
            {
                // Time running backwards restarts the tracking; only an exact 10 also clears the
                // crowd frame, which stops the cheering.
                lastAdmissionTime = timeOfDay;
                if (timeOfDay == 10)
                {
                    m_animSequence = 0;
                }
            }
            if (m_animSequence != 0)
            {
                // Once the delay reaches zero it stays there until the current cue finishes; then
                // a new cue plays and a fresh random delay starts.
                if (cheeringDelay <= 0)
                {
                    if (cheeringSound == null || !cheeringSound.IsPlaying)
                    {
                        cheeringSound = SoundManager.GetCue("AudienceCheering");
                        if (cheeringSound != null)
                        {
                            cheeringSound.Play();
                        }
                        cheeringDelay = RandomNumbers.Rand.Next(Config.Items.Upgrades.Bleachers_CheeringSoundDelayMin, Config.Items.Upgrades.Bleachers_CheeringSoundDelayMax);
                    }
                }
                else
                {
                    cheeringDelay -= gameTime.ElapsedGameTime.Milliseconds;
                }
            }
        } //end Update

        /// <summary>
        /// figure out how many people want to watch the car wash 
        /// and increase the bleachers accordingly, and give that much money
        /// </summary>
        public void RandomAddmission()
        {
            int addmission;
            // Random.Next excludes its upper bound, so chance runs 0 to 100, the sums 10–50, 50–70
            // or 70–100, and the frames 1–3, 4–5 or 6.
            int chance = RandomNumbers.Rand.Next(0, 101);
            if (chance <= Config.Items.Upgrades.Bleachers_LowRangeIncomeChance)
            {
                addmission = RandomNumbers.Rand.Next(10, 51);
                m_animSequence = RandomNumbers.Rand.Next(1, 4);
            }
            else if (chance <= 95)
            {
                // Values above the configured threshold up to 95 get the middle range; 96 to 100
                // get the top.
                addmission = RandomNumbers.Rand.Next(50, 71);
                m_animSequence = RandomNumbers.Rand.Next(4, 6);
            }
            else
            {
                addmission = RandomNumbers.Rand.Next(70, 101);
                m_animSequence = 6;
            }
            Globals.player.Money += addmission;
            SoundManager.PlayCue("GetCash");
            // The frame index shows crowd size and, being nonzero, turns cheering on in Update.
            m_sprite.CurrentFrame = m_anim[m_animSequence];
        } //end RandomAdmission()

        #endregion Methods
    }//end of the class
}
