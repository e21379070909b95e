/*
 * Sets up a ten-level, seven-day game mode by filling the base gameplay state's level arrays. A
 * new game adds sprayer and scrubber upgrades. The first gameplay update pushes an intro message
 * box instead of updating, while loading a save skips that intro.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CarWasher.StateManagement.States
{
    public class WeekToRememberState : BaseGameplayState
    {
        private bool firstUpdate = true;
        public WeekToRememberState(CWGame game)
            : base(game, CWState.WeekToRemember)
        {
            m_numLevels = 10;
            // Each array has ten entries, one per level, matching m_numLevels.
            m_levelThresholds = new int[] { 0, 0, 80, 150, 300, 500, 750, 1000, 2500, 5000 };
            m_ninjaSpawnTimes = new int[] { 0, 30, 25, 20, 15, 13, 10, 10, 8, 6 };
            m_carSpawnTimes = new int[] { 10, 10, 10, 10, 10, 10, 10, 9, 9, 8 };
            m_gameLevel = 2;

            m_dayLimit = 7;
            Sound.SoundManager.PlayMusic("NormalGameplay01");
        }
        //new game
        protected override void NewGame()
        {
            base.NewGame();
            Globals.player.UpgradeTool(ToolType.Sprayer, true);
            Globals.player.UpgradeTool(ToolType.Scrubber, true);
        }

        public override void Enter()
        {
            // Gameplay music restarts only when the current track is a menu track.
            if (Sound.SoundManager.CurrentMusicName.Contains("Menu"))
            {
                Sound.SoundManager.PlayMusic("NormalGameplay01");
            }
            base.Enter();
        }

        protected override void LevelUpdate(GameTime gameTime)
        {
            if (firstUpdate)
            {
                // The message box becomes the current state, so the title and captions are added
                // to it. The early return skips level logic for this one frame.
                Manager.PushState(CWState.LargeMessageBox);
                ((LargeMessageBoxState)Manager.CurrentState).SetTitle("A Week To Remember");

                foreach (string msg in Config.ExtraGameModes.WeekToRemember_Description)
                {
                    ((LargeMessageBoxState)Manager.CurrentState).AddCaption(msg, 18);
                }
                firstUpdate = false;
                return;
            }
            base.LevelUpdate(gameTime);
        }

        public override void Load(GameData saveData)
        {
            base.Load(saveData);
            // Clearing the flag means a loaded game never shows the intro box.
            firstUpdate = false;
        }

        //set the goals text
        protected override void SetGoalsText()
        {
            m_gui.SetGoalsText("Day " + m_day.ToString());
        }
    }
}
