using System;
using System.Collections.Generic;

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// One day of story mode, played from the calendar. The day starts from a fresh player and
    /// upgrade kit, shows its pre-level screens one at a time (the level's own, then the goals),
    /// and is judged at closing time: goals met wins it and opens the next day, otherwise (or if
    /// the player dies) the failed screen offers Retry or Quit. A story day is never saved.
    /// </summary>
    public abstract class BaseStoryLevelState : BaseGameplayState
    {
        #region Fields
        /// <summary>
        /// The goals as the goals screen shows them before the day starts.
        /// </summary>
        protected string levelGoalsMessage;
        /// <summary>
        /// The calendar day a win opens.
        /// </summary>
        protected int levelToUnlock;
        /// <summary>
        /// Set by the first WinLevel, which shows the completed screen; WinLevel runs once more
        /// after that screen closes, and levels show their own win screens on that call.
        /// </summary>
        protected bool shownLevelCompleteScreen;
        /// <summary>
        /// Screens shown before the day starts, in order; each pushes one state and returns 0.
        /// </summary>
        protected Queue<Func<int>> preLevelScreens = new Queue<Func<int>>();

        /// <summary>
        /// Set once WinLevel has run after the completed screen, so the next entry leaves for the
        /// calendar.
        /// </summary>
        private bool m_isWinFinished;
        #endregion

        #region Initalization
        protected BaseStoryLevelState(CWGame game, CWState stateType)
            : base(game, stateType)
        {
            // The queued screens read the level's fields only when they are shown, after the
            // level's constructor has set them.
            SetUpPrelevelScreens();
        }
        #endregion

        #region Abstracts
        /// <summary>
        /// Enter runs when the day is first pushed and again whenever a screen above it closes,
        /// so each entry shows the next screen that is due.
        /// </summary>
        public override void Enter()
        {
            base.Enter();

            ShowNextScreen();
        }

        /// <summary>
        /// Gives the day's starting tools and upgrades to the freshly reset player and upgrade
        /// manager.
        /// </summary>
        protected abstract void SetStartingToolsAndUpgrades();

        /// <summary>
        /// Whether the day's goals are met; checked at closing time.
        /// </summary>
        protected abstract bool AreLevelGoalsMet();

        protected override void NewGame()
        {
            base.NewGame();

            SetStartingToolsAndUpgrades();
        }

        /// <summary>
        /// Levels queue their own screens and then call this, which adds the goals screen last.
        /// </summary>
        protected virtual void SetUpPrelevelScreens()
        {
            preLevelScreens.Enqueue(() =>
            {
                Manager.PushState(CWState.StoryModeGoals);
                (Manager.CurrentState as StoryModeGoalsState).SetGoalsMessage(levelGoalsMessage);
                return 0;
            });
        }

        /// <summary>
        /// The first call opens the next day on the calendar and shows the completed screen. It
        /// is called once more when that screen closes; levels add their guide entries and their
        /// own win screens after calling this.
        /// </summary>
        protected virtual void WinLevel()
        {
            if (!shownLevelCompleteScreen)
            {
                m_levelCompleted = true;

                // The setter saves the profile. Replaying an earlier day keeps the later days open.
                PlayerData data = Data.CurrentPlayer;
                if (data.StoryLevel < levelToUnlock)
                {
                    data.StoryLevel = levelToUnlock;
                    Data.CurrentPlayer = data;
                }

                Manager.PushState(CWState.StoryModeLevelCompleted);
                shownLevelCompleteScreen = true;
            }
        }

        /// <summary>
        /// The day is over once the lot is empty after closing time.
        /// </summary>
        protected override void EndDay()
        {
            if (AreLevelGoalsMet())
                WinLevel();
            else
                GameOver();
        }

        /// <summary>
        /// The day is lost, at closing time or when the player dies: the failed screen's Retry
        /// plays this day again and its Quit goes back to the calendar.
        /// </summary>
        protected override void GameOver()
        {
            m_levelCompleted = true;

            Manager.PushState(CWState.StoryModeLevelFailed);
            (Manager.CurrentState as StoryModeLevelFailedState).RestartState = StateType;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Shows the next pre-level screen; once the completed screen has closed, runs WinLevel
        /// again for the level's own win screens, and when those have closed too, goes back to the
        /// calendar.
        /// </summary>
        private void ShowNextScreen()
        {
            if (preLevelScreens.Count > 0)
            {
                preLevelScreens.Dequeue()();
            }
            else if (shownLevelCompleteScreen)
            {
                if (!m_isWinFinished)
                {
                    m_isWinFinished = true;
                    WinLevel();
                }

                // Nothing left above the day: on to the calendar.
                if (Manager.CurrentState == this)
                {
                    Manager.ClearStates(CWState.MainMenu);
                    Manager.PushState(CWState.StoryModeMenu);
                }
            }
        }
        #endregion
    }
}
