/*
 * Loads game content lazily from XML title files (GUI images, ninjas, cars, projectiles, upgrades,
 * comics, calendar, tools, default settings) and reads and writes player saves, high scores and
 * per-player settings in a storage container on a device the user picks. Most data sets pair a
 * cached list with a flag: the public getter calls the loader while the flag is false, then
 * searches the list linearly and returns a new default object when nothing matches. Storage reads
 * and writes depend on SelectSaveDevice having stored a connected device; without one, saves
 * return early and loads leave or create empty data. Settings move from LoadGeneralSettings (saved
 * list plus defaults) to LoadPlayerSettings (entry chosen by player name) to LoadSettings (static
 * fields), and back through SavePlayerSettings and SaveSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;
using CarWasher.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using CarWasher.Sound;
using CarWasher.GUI;
using CarWasher.StateManagement;
using Microsoft.Xna.Framework;

namespace CarWasher
{
    /// <summary>
    /// All members are static, so the cached lists, flags and selected device are shared by the
    /// whole process.
    /// </summary>
    public class Data
    {
   

        /// <summary>
        /// Also used as the storage container name in every OpenContainer call, so changing it
        /// makes earlier save, score and settings files unreachable.
        /// </summary>
        public const string GameName = "Car Washer";

        #region Private Static Members

        /// <summary>
        /// These lists stay null until their loader succeeds; the matching is...Initialized flags
        /// record that.
        /// </summary>
        private static List<HighScoreData> highScoreData;
        private static List<GUI.Image> guiImages;
        private static List<NinjaSerial> ninjaData;
        private static List<CarSerial> carData;
        private static List<ProjectileSerial> projectileData;
        private static List<UpgradeSerial> upgradeData;
        private static List<ComicSerial> comicData;
        private static List<CalendarItemSerial> calendarData;
        private static List<DataSerial> settingsData;
        /// <summary>
        /// Set only by LoadGeneralSettings when a connected device exists; without one,
        /// LoadPlayerSettings and SaveSettings call LoadGeneralSettings again each time.
        /// </summary>
        private static bool isSettingDataInitialized = false;
        /// <summary>
        /// Ensures the defaults file is applied to the static setting fields, and seeds
        /// settingsData when there is no saved file, only on the first LoadGeneralSettings call.
        /// </summary>
        private static bool isDefaultSettingDataInitialized = false;

        public static GameData CurrentGameData = new GameData();

        private static StorageDevice storageDevice;
        /// <summary>
        /// -1 means no player selected: CurrentPlayer then returns a fresh PlayerData and its
        /// setter does nothing.
        /// </summary>
        private static int currentPlayer = -1;
        /// <summary>
        /// Starts as an empty list so SetPlayer and CurrentPlayer work before any load;
        /// LoadPlayerData replaces the whole list.
        /// </summary>
        private static List<PlayerData> playerData = new List<PlayerData>();
        #endregion

        #region Save Data Members
        private static bool isSaveDataInitialized = false;
        /// <summary>
        /// A file name inside the storage container, unlike the Content\XML paths, which are opened
        /// through TitleContainer.
        /// </summary>
        private static string saveDataFilename = "PlayerData.sav";
        #endregion
        #region HighScore Data Members
        private static string highScoresFilename = "HighScores.sav";
        private static bool isScoreDataInitialized = false;
        #endregion
        #region GUIData Members
        private static string guiFilename = "Content\\XML\\GUI.xml";
        private static bool isGUIDataInitialized = false;
        
        #endregion
        #region NinjaData Members
        private static bool isNinjaDataInitialized = false;
        private static string ninjasFilename = "Content\\XML\\Ninjas.xml";
        #endregion
        #region Car Data Members
        private static bool isCarDataInitialized = false;
        private static string carsFilename = "Content\\XML\\Cars.xml";
        #endregion
        #region Projectile Data Members
        private static bool isProjectileDataInitialized = false;
        private static string projectilesFilename = "Content\\XML\\Projectiles.xml";
        #endregion
        #region Upgrade Data Members
        private static bool isUpgradeDataInitialized = false;
        private static string upgradesFilename = "Content\\XML\\Upgrades.xml";
        #endregion
        #region Comic Data Members
        private static bool isComicDataInitialized = false;
        private static string comicsFileName = "Content\\XML\\ComicStrips.xml";
        #endregion
        #region Calendar Data Members
        private static bool isCalendarDataInitialized = false;
        private static string calendarFileName = "Content\\XML\\CalendarItems.xml";
        #endregion

        #region Player Positions
        /// <summary>
        /// Public static fields, not readonly, so any caller can change these positions for the
        /// whole game.
        /// </summary>
        public static Vector2 NorthPlayerPosition = new Vector2(590, 232);
        public static Vector2 SouthPlayerPosition = new Vector2(540, 325);
        public static Vector2 EastPlayerPosition = new Vector2(600, 285);
        public static Vector2 WestPlayerPosition = new Vector2(525, 270);
        #endregion

        /// <summary>
        /// Only records that the selector callback has run; whether a usable device came back is
        /// what CanSaveData checks.
        /// </summary>
        public static bool StorageDeviceSelected
        {
            get { return deviceSelected; }
        }

        public static bool CanSaveData
        {
            get { return storageDevice != null && storageDevice.IsConnected; }
        }


        #region Public Static Properties
        #region High Score Properties
        /// <summary>
        /// Loads high scores on first access; after that the same list instance is returned and
        /// callers share it.
        /// </summary>
        public static List<HighScoreData> HighScoreData
        {
            get
            {
                if (!isScoreDataInitialized)
                {
                    LoadHighScoreData();
                }
                return highScoreData;
            }
        }
        #endregion
        #region SaveData Properties
        /// <summary>
        /// LoadPlayerData sets its flag only when a save file is read, so with no device or no file
        /// every access retries the load and returns the current, possibly empty, list.
        /// </summary>
        public static List<PlayerData> PlayerData
        {
            get
            {
                if (!isSaveDataInitialized)
                {
                    LoadPlayerData();
                }
                return playerData;
            }
        }

        /// <summary>
        /// Getter indexes playerData with the index SetPlayer chose; the setter replaces that slot
        /// and writes all players to storage right away.
        /// </summary>
        public static PlayerData CurrentPlayer
        {
            get
            {
                if (!isSaveDataInitialized)
                {
                    LoadPlayerData();
                }
                if (currentPlayer >= 0)
                {
                    return playerData[currentPlayer];
                }
                else
                {
                    // A new object on each call, so changes made to it while no player is selected
                    // are kept nowhere.
                    return new PlayerData();
                }
            }
            set
            {
                if (!isSaveDataInitialized)
                {
                    LoadPlayerData();
                }
                if (currentPlayer >= 0)
                {
                    playerData[currentPlayer] = value;
                    SaveData();
                }
            }
        }
        #endregion
        #region Settings Properties
        #region Private Properties
        private static string settingsFilename = "Settings.sav";
        private static string defaultSettingsFilename = "Content\\XML\\SettingsDefault.xml";
        private static string toolsFilename = "Content\\XML\\Tools.xml";

        /// <summary>
        /// Guards the general settings getters; LoadGeneralSettings sets it before reading
        /// anything, so if that load throws partway, later getters do not retry.
        /// </summary>
        private static bool initialized = false;
        private static int screenWidth = 0;
        private static int screenHeight = 0;
        private static bool isFullScreen = false;
        /// <summary>
        /// Public field read and written directly by LoadSettings and SavePlayerSettings, with no
        /// lazy load.
        /// </summary>
        public static bool vSync = true;
        /// <summary>
        /// Kept between 0 and 2 by the property setters below.
        /// </summary>
        private static float sfxVolume = 0f, musicVolume = 0f;
        private static bool toolSwapAudioCue = true;

        #endregion
        #region Public Accessors

        /// <summary>
        /// The first read of either screen size triggers LoadGeneralSettings; until then the fields
        /// hold 0.
        /// </summary>
        public static int ScreenHeight
        {
            get
            {
                if (!initialized)
                {
                    LoadGeneralSettings();
                }
                return screenHeight;
            }
        }
        public static int ScreenWidth
        {
            get
            {
                if (!initialized)
                {
                    LoadGeneralSettings();
                }
                return screenWidth;
            }
        }

        /// <summary>
        /// Runs the settings load on first access, but the value returned is the constant true;
        /// isFullScreen is not read. SavePlayerSettings stores this value, so saved entries get
        /// true.
        /// </summary>
        public static bool IsFullscreen
        {
            get
            {
                if (!initialized)
                {
                    LoadGeneralSettings();
                }
                return true;
            }
        }

        /// <summary>
        /// Compares the viewport's width-to-height ratio with 4:3 and needs the graphics device to
        /// exist. For 1280x720, 1.78 &gt; 1.33 gives true; for 800x600 the ratio equals 4:3, so the
        /// strict test gives false.
        /// </summary>
        public static bool IsWidescreen
        {
            get
            {
                Microsoft.Xna.Framework.Graphics.Viewport viewport = Globals.game.GraphicsDevice.Viewport;
                if (((float)viewport.Width / (float)Globals.game.GraphicsDevice.Viewport.Height) > (4f / 3f))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Setter clamps to 0..2 (-0.5 becomes 0, 3 becomes 2) and then passes the clamped value to
        /// SoundManager. The getter applies no clamp because only the setter writes the field.
        /// </summary>
        public static float SfxVolume
        {
            set
            {
                if (value < 0)
                {
                    sfxVolume = 0;
                }
                else if (value > 2f)
                {
                    sfxVolume = 2f;
                }
                else
                {
                    sfxVolume = value;
                }
                SoundManager.SetSoundFXVolume(sfxVolume);
            }
            get
            {
                if (!initialized)
                {
                    LoadGeneralSettings();
                }
                return sfxVolume;
            }
        }

        /// <summary>
        /// Same rules as SfxVolume: clamped to 0..2 in the setter and sent to
        /// SoundManager.SetMusicVolume.
        /// </summary>
        public static float MusicVolume
        {
            set
            {
                if (value < 0)
                {
                    musicVolume = 0;
                }
                else if (value > 2f)
                {
                    musicVolume = 2f;
                }
                else
                {
                    musicVolume = value;
                }
                SoundManager.SetMusicVolume(musicVolume);
            }
            get
            {
                if (!initialized)
                {
                    LoadGeneralSettings();
                }
                return musicVolume;
            }
        }

        /// <summary>
        /// The setter only stores the flag; nothing is sent to the sound system here.
        /// </summary>
        public static bool PlayCueForToolSwap
        {
            get
            {
                if (!initialized)
                {
                    LoadGeneralSettings();
                }
                return toolSwapAudioCue;
            }
            set
            {
                toolSwapAudioCue = value;
            }
        }
        #endregion
        #endregion
        #endregion

        #region Public Static Methods

        #region HighScore Methods
        /// <summary>
        /// Returns silently without a connected device; FileMode.Create replaces the whole file
        /// with the current in-memory list.
        /// </summary>
        public static void SaveHighScores()
        {
            if (storageDevice == null || !storageDevice.IsConnected)
            {
                return;
            }
            using (StorageContainer container = OpenContainer(storageDevice, GameName))
            {
                using (Stream stream = container.OpenFile(highScoresFilename, FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<HighScoreData>));
                    serializer.Serialize(stream, highScoreData);
                }
            }
        }

        /// <summary>
        /// Returns as soon as a stored file is read; any other path falls through to the empty-list
        /// fallback below.
        /// </summary>
        public static void LoadHighScoreData()
        {
            if (storageDevice != null && storageDevice.IsConnected)
            {
                using (StorageContainer container = OpenContainer(storageDevice, GameName))
                {
                    if (container.FileExists(highScoresFilename))
                    {
                        using (Stream stream = container.OpenFile(highScoresFilename, FileMode.Open))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(List<HighScoreData>));
                            highScoreData = (List<HighScoreData>)serializer.Deserialize(stream);
                            isScoreDataInitialized = true;
                            return;
                        }
                    }

                }

                
            }
            // Reached when there is no connected device or no saved file: the list starts empty and
            // counts as loaded, so scores added meanwhile are kept.
            highScoreData = new List<HighScoreData>();
            isScoreDataInitialized = true;
        }

        /// <summary>
        /// Returns the stored Scores list itself, not a copy, so changes by the caller change the
        /// cached scores. The loop has no break, so if two entries share a game type the last one
        /// wins; with no match an empty new list comes back.
        /// </summary>
        public static void GetHighScoreData(StateManagement.CWState gameType, out List<Score> highScores)
        {
            if (!isScoreDataInitialized)
            {
                LoadHighScoreData();
            }

            List<Score> result = new List<Score>();
            for (int i = 0; i < highScoreData.Count; i++)
			{
                if (highScoreData[i].GameType == gameType)
                {
                    result = highScoreData[i].Scores;
                }
			}
            highScores = result;
        }

        /// <summary>
        /// Keeps each game type's list in descending Money order, at most five entries. The player
        /// name comes from CurrentPlayer, which may load player data. The first entry with a
        /// matching game type is used, or a new one is created.
        /// </summary>
        public static void SaveNewHighScore(Score newScore)
        {
            if (!isScoreDataInitialized)
            {
                LoadHighScoreData();
            }

            newScore.PlayerName = CurrentPlayer.Name;

            int match = -1;
            for (int i = 0; i < highScoreData.Count && match == -1; i++)
            {
                if (highScoreData[i].GameType == newScore.GameType)
                {
                    match = i;
                }
            }
            if (match == -1)
            {
                HighScoreData newHighScoreData = new HighScoreData();
                newHighScoreData.GameType = newScore.GameType;
                newHighScoreData.Scores = new List<Score>();
                newHighScoreData.Scores.Add(newScore);
                highScoreData.Add(newHighScoreData);
            }
            else
            {
                // Finds the first slot whose Money the new score strictly beats, so an equal score
                // goes after existing ones.
                int updatePosition = -1;
                for (int j = 0; j < highScoreData[match].Scores.Count && updatePosition == -1; j++)
                {
                    if (newScore.Money > highScoreData[match].Scores[j].Money)
                    {
                        updatePosition = j;
                    }
                }
                // Four cases. No better slot with fewer than 5 entries appends. A better slot with
                // 5 or more inserts and drops the last; for example, 250 into [500,300,200,100,50]
                // gives [500,300,250,200,100]. A better slot with fewer than 5 inserts. No better
                // slot with a full list discards the score.
                if (updatePosition == -1 && highScoreData[match].Scores.Count < 5)
                {
                    highScoreData[match].Scores.Add(newScore);
                }
                else if (updatePosition != -1 && highScoreData[match].Scores.Count >= 5)
                {
                    highScoreData[match].Scores.Insert(updatePosition, newScore);
                    highScoreData[match].Scores.RemoveAt(highScoreData[match].Scores.Count-1);
                }
                else if (updatePosition != -1)
                {
                    highScoreData[match].Scores.Insert(updatePosition, newScore);
                }
            }
            // Saves even when the score was discarded, which rewrites the same data.
            SaveHighScores();
        }
        #endregion
        #region SaveData Methods
        /// <summary>
        /// Only sets the flag after a file is read; with no device or no file, playerData and the
        /// flag are left as they were.
        /// </summary>
        public static void LoadPlayerData()
        {
            if (storageDevice != null && storageDevice.IsConnected)
            {
                using (StorageContainer container = OpenContainer(storageDevice, GameName))
                {
                    if (container.FileExists(saveDataFilename))
                    {
                        using (Stream stream = container.OpenFile(saveDataFilename, FileMode.Open))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(List<PlayerData>));
                            playerData = (List<PlayerData>)serializer.Deserialize(stream);
                            isSaveDataInitialized = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches playerData directly, without the lazy load, so player data must be loaded
        /// first. The match is the first exact, case-sensitive name; an unknown name leaves
        /// currentPlayer unchanged and loads no settings.
        /// </summary>
        public static void SetPlayer(string playerName)
        {
            for (int i = 0; i < playerData.Count; i++)
            {
                if (playerData[i].Name.Equals(playerName))
                {
                    currentPlayer = i;
                    LoadPlayerSettings(playerName);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes every player in one file, creating or replacing it; without a connected device
        /// nothing happens.
        /// </summary>
        public static void SaveData()
        {
            if (storageDevice == null || !storageDevice.IsConnected)
            {
                return;
            }
            using (StorageContainer container = OpenContainer(storageDevice, GameName))
            {
                using (Stream stream = container.CreateFile(saveDataFilename))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<PlayerData>));
                    serializer.Serialize(stream, playerData);
                }
            }
        }
        #endregion
        #region GUIData Methods
        /// <summary>
        /// Returns what Clone gives for the first image with this name rather than the cached
        /// element itself; an unknown name yields a new blank Image.
        /// </summary>
        public static GUI.Image GetGUIImage(string imageName)
        {
            if (!isGUIDataInitialized)
            {
                LoadGUIData();
            }

            GUI.Image result;
            foreach (GUI.Image elem in guiImages)
            {
                if (elem.Name.Equals(imageName))
                {
                    result = (GUI.Image)elem.Clone();
                    return result;
                }
            }
            result = new GUI.Image();
            return result;
        }

        /// <summary>
        /// Init runs on every image after deserializing and before the flag is set. On any failure
        /// the cache becomes null, the flag stays false and a plain Exception with only the
        /// original message is thrown, so the next GetGUIImage tries again.
        /// </summary>
        public static void LoadGUIData()
        {
            try
            {
                using (Stream stream = TitleContainer.OpenStream(guiFilename))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(List<GUI.Image>));
                    guiImages = (List<GUI.Image>)deserializer.Deserialize(stream);
                }

                for (int i = 0; i < guiImages.Count; i++)
                {
                    guiImages[i].Init();
                }
                isGUIDataInitialized = true;
            }
            catch (Exception e)
            {
                guiImages = null;
                throw new Exception(e.Message);
            }

        }
        #endregion

        #region Car Data Methods
        /// <summary>
        /// Reloads cars, ninjas and projectiles even if they are already cached, then applies the
        /// settings of CurrentPlayer. With no player selected, that name comes from a fresh
        /// PlayerData.
        /// </summary>
        public static void LoadAllData()
        {
            LoadCarData();
            LoadNinjaData();
            LoadProjectileData();
            LoadPlayerSettings(Data.CurrentPlayer.Name);
        }

        #region ProjectileData Methods

        /// <summary>
        /// Returns the cached instance itself for the first matching type, or a new
        /// ProjectileSerial when none matches.
        /// </summary>
        public static ProjectileSerial GetProjectileData(ProjectileType projectileType)
        {
            if (!isProjectileDataInitialized)
            {
                LoadProjectileData();
            }

            foreach (ProjectileSerial elem in projectileData)
            {
                if (elem.ProjectileType == projectileType)
                {
                    return elem;
                }
            }
            return new ProjectileSerial();
        }

        /// <summary>
        /// On failure the cache becomes an empty list, the flag stays false and the error is thrown
        /// again as a plain Exception with only the message.
        /// </summary>
        public static void LoadProjectileData()
        {

            try
            {
                using (Stream stream = TitleContainer.OpenStream(projectilesFilename))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(List<ProjectileSerial>));
                    projectileData = (List<ProjectileSerial>)deserializer.Deserialize(stream);
                }
                isProjectileDataInitialized = true;
            }
            catch (Exception e)
            {
                projectileData = new List<ProjectileSerial>();
                throw new Exception(e.Message);
            }

        }

        #endregion
        #region NinjaData Methods

        /// <summary>
        /// Returns the cached instance for the first matching ninja type, or a new NinjaSerial when
        /// none matches.
        /// </summary>
        public static NinjaSerial GetNinjaData(NinjaType ninjaType)
        {
            if (!isNinjaDataInitialized)
            {
                LoadNinjaData();
            }

            foreach (NinjaSerial elem in ninjaData)
            {
                if (elem.NinjaType == ninjaType)
                {
                    return elem;
                }
            }
            return new NinjaSerial();
        }

        /// <summary>
        /// Same failure handling as the projectile loader: empty list, flag left false, message
        /// thrown again.
        /// </summary>
        public static void LoadNinjaData()
        {
            try
            {
                using (Stream stream = TitleContainer.OpenStream(ninjasFilename))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(List<NinjaSerial>));
                    ninjaData = (List<NinjaSerial>)deserializer.Deserialize(stream);
                }
                isNinjaDataInitialized = true;
            }
            catch (Exception e)
            {
                ninjaData = new List<NinjaSerial>();
                throw new Exception(e.Message);
            }
        }
        #endregion
        #region Upgrade Data Methods

        /// <summary>
        /// First matching upgrade type from the cache, or a new UpgradeSerial when none matches.
        /// </summary>
        public static UpgradeSerial GetUpgradeData(UpgradeType upgradeType)
        {
            if (!isUpgradeDataInitialized)
            {
                LoadUpgradeData();
            }

            foreach (UpgradeSerial elem in upgradeData)
            {
                if (elem.UpgradeType == upgradeType)
                {
                    return elem;
                }
            }
            return new UpgradeSerial();
        }

        /// <summary>
        /// On failure the cache becomes an empty list and the load is retried on the next lookup.
        /// </summary>
        public static void LoadUpgradeData()
        {

            try
            {
                using (Stream stream = TitleContainer.OpenStream(upgradesFilename))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(List<UpgradeSerial>));
                    upgradeData = (List<UpgradeSerial>)deserializer.Deserialize(stream);
                }
                isUpgradeDataInitialized = true;
            }
            catch (Exception e)
            {
                upgradeData = new List<UpgradeSerial>();
                throw new Exception(e.Message);
            }

        }
        #endregion
        #region Tool Data Methods

        /// <summary>
        /// Not cached: each call deserializes the file again and gives every tool its own new
        /// Sprite made from the same texture path.
        /// </summary>
        public static List<Tool> LoadTools()
        {
            List<Tool> ret;
            try
            {
                using (Stream stream = TitleContainer.OpenStream(toolsFilename))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(List<Tool>));
                    ret = (List<Tool>)deserializer.Deserialize(stream);
                }
                foreach (Tool elem in ret)
                {
                    elem.Sprite = new Sprite(Globals.textureManager.LoadTexture("..\\Content\\Graphics\\MainCharacter"));
                }
            }
            catch (Exception e)
            {
                ret = new List<Tool>();
                throw new Exception(e.Message);
            }
            return ret;
        }
        #endregion
        #region CarData Methods

        /// <summary>
        /// Builds new CarType objects on each call, copying five fields from each cached CarSerial
        /// in file order.
        /// </summary>
        public static List<CarType> FillCarTypes()
        {
            if (!isCarDataInitialized)
            {
                LoadCarData();
            }

            List<CarType> carTypes = new List<CarType>();

            CarType ct;

            foreach (CarSerial elem in carData)
            {
                ct = new CarType();
                ct.Name = elem.Name;
                ct.StartingLevel = elem.StartingLevel;
                ct.MaxFilth = elem.MaxFilth;
                ct.MinFilth = elem.MinFilth;
                ct.SpawnChances = elem.SpawnChances;
                carTypes.Add(ct);

            }

            return carTypes;
        }

        /// <summary>
        /// Name match uses string ==, which is ordinal and case-sensitive; an unmatched name gives
        /// a new CarSerial.
        /// </summary>
        public static CarSerial GetCarData(string type)
        {
            if (!isCarDataInitialized)
            {
                LoadCarData();
            }

            foreach (CarSerial elem in carData)
            {
                if (elem.Name == type)
                {
                    return elem;
                }
            }
            return new CarSerial();
        }

        /// <summary>
        /// Unlike the other loaders, no fallback list is assigned on failure, so carData keeps its
        /// previous value.
        /// </summary>
        private static void LoadCarData()
        {
            try
            {
                using (Stream stream = TitleContainer.OpenStream(carsFilename))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(List<CarSerial>));
                    carData = (List<CarSerial>)deserializer.Deserialize(stream);
                }
                isCarDataInitialized = true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        #endregion
        #region ComicStrip Methods

        /// <summary>
        /// First comic with this exact name from the cache, or a new ComicSerial when none matches.
        /// </summary>
        public static ComicSerial GetComicStrip(string comicName)
        {
            if (!isComicDataInitialized)
            {
                LoadComicData();
            }

            foreach (ComicSerial elem in comicData)
            {
                if (elem.ComicName == comicName)
                {
                    return elem;
                }
            }
            return new ComicSerial();
        }

        /// <summary>
        /// On failure comicData keeps its previous value and the flag stays false.
        /// </summary>
        private static void LoadComicData()
        {

            try
            {
                using (Stream stream = TitleContainer.OpenStream(comicsFileName))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(List<ComicSerial>));
                    comicData = (List<ComicSerial>)deserializer.Deserialize(stream);
                }
                isComicDataInitialized = true;

            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        #endregion
        #region Calendar Methods

        /// <summary>
        /// Returns the cached list itself, so callers share and can change it.
        /// </summary>
        public static List<CalendarItemSerial> GetCalendarItems()
        {
            if (!isCalendarDataInitialized)
            {
                LoadCalendarItems();
            }
            return calendarData;
        }

        private static void LoadCalendarItems()
        {
            try
            {
                using (Stream stream = TitleContainer.OpenStream(calendarFileName))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(List<CalendarItemSerial>));
                    calendarData = (List<CalendarItemSerial>)deserializer.Deserialize(stream);
                }
                isCalendarDataInitialized = true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        #endregion
        #endregion
        #region GeneralSettings Methods
        /// <summary>
        /// Reads the saved settings list when a device is connected, then always reads the defaults
        /// file. Only on the first call does it seed settingsData with the defaults (when no saved
        /// file was read) and apply the defaults to the static fields. When a saved file exists,
        /// the static fields still get the defaults; saved values reach them only through
        /// LoadPlayerSettings.
        /// </summary>
        private static void LoadGeneralSettings()
        {
            initialized = true;
            bool empty = true;
            if (storageDevice != null && storageDevice.IsConnected)
            {
                using (StorageContainer container = OpenContainer(storageDevice, GameName))
                {
                    if (container.FileExists(settingsFilename))
                    {
                        using (Stream stream = container.OpenFile(settingsFilename, FileMode.Open))
                        {
                            XmlSerializer deserializer = new XmlSerializer(typeof(List<DataSerial>));
                            settingsData = (List<DataSerial>)deserializer.Deserialize(stream);
                            empty = false;
                        }
                    }
                }
                isSettingDataInitialized = true;
            }
            
            DataSerial defaultSettings;
            using (Stream stream = TitleContainer.OpenStream(defaultSettingsFilename))
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(List<DataSerial>));
                // Uses only the first entry of the defaults file; an empty list there makes the
                // indexer throw.
                defaultSettings = ((List<DataSerial>)deserializer.Deserialize(stream))[0];
            }
            if (!isDefaultSettingDataInitialized)
            {
                if (empty)
                {
                    settingsData = new List<DataSerial>();
                    settingsData.Add(defaultSettings);
                    isDefaultSettingDataInitialized = true;
                }
                LoadSettings(defaultSettings);
                
            }
        }

        /// <summary>
        /// Goes through the volume and cue setters, so the values are clamped and sent to
        /// SoundManager; Name and IsFullScreen are not copied.
        /// </summary>
        private static void LoadSettings(DataSerial data)
        {
            screenWidth = data.ScreenWidth;
            screenHeight = data.ScreenHeight;
            vSync = data.VSync;
            SfxVolume = data.SoundVolume;
            MusicVolume = data.MusicVolume;
            PlayCueForToolSwap = data.ToolSwapAudioCue;
        }

        /// <summary>
        /// Takes the first entry whose name matches. If the chosen entry has a null or empty Name,
        /// a default entry is appended and used, so every call with a null or empty name adds
        /// another entry.
        /// </summary>
        public static void LoadPlayerSettings(string name)
        {
            if (!isSettingDataInitialized)
            {
                LoadGeneralSettings();
            }
            DataSerial data = new DataSerial();
            foreach (DataSerial elem in settingsData)
            {
                if (elem.Name == name)
                {
                    data = elem;
                    break;
                }
            }
            if(String.IsNullOrEmpty(data.Name))
            {
                CreateNewPlayerSettings(name);
                data = settingsData.Last<DataSerial>();
            }
            Data.LoadSettings(data);
            initialized = true;
        }

        /// <summary>
        /// Copies the current static values into the matching entry in memory only; SaveSettings
        /// writes them. It does not load settings itself, and an unknown name changes nothing.
        /// </summary>
        public static void SavePlayerSettings(string name)
        {
            for (int i = 0; i < settingsData.Count; i++)
            {
                if (settingsData[i].Name == name)
                {
                    settingsData[i].ScreenWidth = Data.ScreenWidth;
                    settingsData[i].ScreenHeight = Data.ScreenHeight;
                    settingsData[i].IsFullScreen = Data.IsFullscreen;
                    settingsData[i].VSync = Data.vSync;
                    settingsData[i].SoundVolume = SfxVolume;
                    settingsData[i].MusicVolume = MusicVolume;
                    settingsData[i].ToolSwapAudioCue = PlayCueForToolSwap;
                    break;
                }
            }
        }

        /// <summary>
        /// Loads first so settingsData exists, then replaces the stored file with the whole list
        /// for all players; without a connected device it only loads.
        /// </summary>
        public static void SaveSettings()
        {
            if (!isSettingDataInitialized)
            {
                LoadGeneralSettings();
            }
            if (storageDevice == null || !storageDevice.IsConnected)
            {
                return;
            }
            using (StorageContainer container = OpenContainer(storageDevice, GameName))
            {
                using (Stream stream = container.OpenFile(settingsFilename, FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<DataSerial>));
                    serializer.Serialize(stream, settingsData);
                }
            }
        }

        /// <summary>
        /// Appends without checking for an existing entry of the same name; ToolSwapAudioCue keeps
        /// whatever DataSerial's constructor gives it.
        /// </summary>
        public static void CreateNewPlayerSettings(string name)
        {
            DataSerial data = new DataSerial();
            data.Name = name;
            data.ScreenWidth = 800;
            data.ScreenHeight = 600;
            data.IsFullScreen = false;
            data.VSync = true;
            data.SoundVolume = 1.5f;
            data.MusicVolume = 1f;
            settingsData.Add(data);
        }
        #endregion
        #endregion

        #region Private Static Methods
        /// <summary>
        /// Blocks the calling thread until the asynchronous open finishes, closes the wait handle,
        /// and returns null when the device is missing or disconnected.
        /// </summary>
        private static StorageContainer OpenContainer(StorageDevice device, string containerName)
        {
            if (device != null && device.IsConnected)
            {
                IAsyncResult result = device.BeginOpenContainer(containerName, null, null);
                result.AsyncWaitHandle.WaitOne();
                StorageContainer container = device.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();
                return container;
                
            }
            return null;
        }
        #endregion

        #region Storage Device Methods
        /// <summary>
        /// Written from the selector callback, which runs after SelectSaveDevice has returned.
        /// </summary>
        static bool deviceSelected = false;
        static AsyncCallback ae;
        /// <summary>
        /// Does nothing while the Guide is visible. BeginShowSelector returns at once and
        /// storageDevice is set later in the callback, so storage calls made right after this still
        /// see the old device; any exception from the call is swallowed.
        /// </summary>
        public static void SelectSaveDevice()
        {
            if (!Guide.IsVisible)
            {
                try
                {
                    StorageDevice.BeginShowSelector(
                    delegate(IAsyncResult result)
                    {
                        storageDevice = StorageDevice.EndShowSelector(result);
                        deviceSelected = true;
                    }, null);
                }
                catch
                {
                    
                }
            }
        }
        #endregion
    }
}
