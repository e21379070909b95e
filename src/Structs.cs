/*
 * Plain data holders with public fields and no behavior, covering calendar entries, car
 * definitions, comics, saved game and player progress, sprite data for ninjas, projectiles and
 * upgrades, and spawn points. As structs they are copied on assignment, but their List and array
 * fields are references, so copies share the same contents.
 */
using System;
using System.Collections.Generic;
using CarWasher.Graphics;
using CarWasher.StateManagement.States;
using CarWasher.StateManagement;
using Microsoft.Xna.Framework;
using CarWasher.GUI;

namespace CarWasher
{
    public struct CalendarItemSerial
    {
        public Image Image;
        public Vector2 Position;
        public int LevelDisplayable;
        public String MonthDisplayable;
        public bool Selectable;
    }
    
    public struct CarSerial
    {
        public String Name;
        public int StartingLevel;
        public int MaxFilth;
        public int MinFilth;
        public int CleanPay;
        public int ReallyCleanPay;
        public int SparklingCleanPay;
        public int DestructionCost;
        public String SpriteFile;
        public List<AnimationFrame> SpriteFrames;
        public float AcceptableTimeModifier;
        public int NumAnimFrames;
        public int NumDirections;
        public int NumCleanliness;
        public List<SpawnChance> SpawnChances;
    }

    public struct CarType
    {
        public String Name;
        public int StartingLevel;
        public int MaxFilth;
        public int MinFilth;
        public List<SpawnChance> SpawnChances;
    }

    public struct ComicSerial
    {
        public String ComicName;
        public List<Panel> Panels;
    }

    /// <summary>
    /// TipsShown is an array, so two copies of one GameData value read and write the same flags.
    /// </summary>
    public struct GameData
    {
        public CWState GameType;
        public int ID;
        public int Day;
        public int Money;
        public int MoneyEarned;
        public int ScrubberLevel;
        public int SprayerLevel;
        public int PolisherLevel;
        public int WaxerLevel;
        public int NumCarsDestroyed;
        public bool[] TipsShown;
        public List<UpgradeType> Upgrades;
    }

    public struct NinjaSerial
    {
        public NinjaType NinjaType;
        public List<SpawnPoint> SpawnPoints;
        public String SpriteFile;
        public List<AnimationFrame> SpriteFrames;
    }

    public struct PlayerData
    {
        public String Name;
        public List<GameData> GameData;
        public int StoryLevel;
        public bool FirstCarTakeTooLong;
        public bool FirstCarLeftNoPay;
        public bool FirstCarDestroyed;
        public bool ExtraModeOneUnlocked;
        public bool ExtraModeTwoUnlocked;
        public bool ExtraModeThreeUnlocked;
        public bool GuideUnlocked;
        public List<String> UnlockedNinjaGuides;
    }
    
    public struct ProjectileSerial
    {
        public ProjectileType ProjectileType;
        public String SpriteFile;
        public List<AnimationFrame> SpriteFrames;
    }

    /// <summary>
    /// Both ninja constructors place the sprite center at Position and start the Appear animation
    /// facing Direction.
    /// </summary>
    public struct SpawnPoint
    {
        public Vector2 Position;
        public Direction Direction;
    }

    public struct UpgradeSerial
    {
        public UpgradeType UpgradeType;
        public String SpriteFile;
        public List<AnimationFrame> SpriteFrames;
    }
}
