using System.Collections.Generic;
using System.Xml.Serialization;


using CarWasher.Graphics;
using CarWasher.StateManagement;
using CarWasher.StateManagement.States;

namespace CarWasher
{
    #region HighScoreData

    /// <summary>
    /// Stores a list of scores.
    /// </summary>
    public class HighScoreData
    {
        /// <summary>
        /// Public fields and parameterless constructors let XmlSerializer write and read these
        /// types.
        /// </summary>
        public CWState GameType;
        public List<Score> Scores;

        public HighScoreData()
        {
        }
    }

    /// <summary>
    /// Represents a single high score entry.
    /// </summary>
    public class Score
    {
        public CWState GameType;
        public string PlayerName = "";
        /// <summary>
        /// Day, Time and Money are all kept so a score can be ranked by whichever one its game type
        /// uses.
        /// </summary>
        public int Day;
        public float Time;
        public int Money;

        public Score()
        {
        }
    }

    #endregion

    /// <summary>
    /// Stores global data in XML format and does the opposite on demand.
    /// </summary>
    public class DataSerial
    {
        public string Name;

        // Game Setting
        public int ScreenWidth;
        public int ScreenHeight;
        public bool IsFullScreen;
        public bool VSync;
        public float SoundVolume;
        public float MusicVolume;
        public bool ToolSwapAudioCue;
    }
}
