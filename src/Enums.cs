/*
 * Named value sets shared across the game, spread over four namespaces: car progress and
 * cleanliness, ninja and projectile kinds and actions, spawn weights, input, tools, upgrades,
 * tips, screen states and shop items. None of them has behavior. The integer behind each member
 * matters wherever a value is cast to int, compared by order or saved. Most members take their
 * value from their position, so inserting a member in the middle shifts every later value.
 */
using CarWasher.Graphics;
using CarWasher.StateManagement.States;
using CarWasher.StateManagement;
using CarWasher.GUI;
using Microsoft.Xna.Framework;

namespace CarWasher
{
    /// <summary>
    /// Values run from Spawned (0) to WestIntersection (11). The movement and intersection members
    /// come after Done, so an order test such as state &gt;= Done also matches them.
    /// </summary>
    public enum CarState
    {
        Spawned,
        Entering,
        InQueue,
        Washing,
        Finished,
        Exiting,
        Done,
        MovingEast,
        MovingWest1,
        MovingWest2,
        EastIntersection,
        WestIntersection
    }

    /// <summary>
    /// Members run from dirtiest (0) to cleanest (7), so cleanliness can be compared or stepped as
    /// an integer. Invalid (-1) lies below that range and Destroyed (8) and All (9) above it, so
    /// adding one to SparklingClean gives Destroyed.
    /// </summary>
    public enum Cleanliness
    {
        Invalid           = -1,
        RidiculouslyDirty =  0,
        ExtremelyDirty    =  1,
        VeryDirty         =  2,
        ModeratelyDirty   =  3,
        SlightlyDirty     =  4,
        Clean             =  5,
        ReallyClean       =  6,
        SparklingClean    =  7,
        Destroyed         =  8,
        All               =  9
    }

    public enum CollisionType
    {
        CarToProjectile,
        Player_Projectile
    }

    /// <summary>
    /// North to West take 0 to 3. Left and Right share the values of West and East, so they compare
    /// equal to them and cannot be separate case labels in one switch.
    /// </summary>
    public enum Direction
    {
        Invalid = -1,
        North,
        South,
        East,
        West,
        Left = West,
        Right = East
    }

    public enum EntityType
    {
        Car,
        Player,
        Ninja,
        Projectile,
        Upgrade
    }

    public enum FontFace
    {
        Porkys
    }

    public enum MouseButtons
    {
        Right,
        Left,
        Middle,
        None
    }

    public enum NinjaAction
    {
        None = -1,
        Appear,
        Disappear,
        Prepare,
        Attack,
        Move,
        Death,
        Done
    }

    /// <summary>
    /// Members up to SnakeSummoner count up from 0, ending at 21. Summoner jumps to 100, and
    /// FrogTounge, which has no explicit value, follows it at 101.
    /// </summary>
    public enum NinjaType
    {
        WaterBalloon,
        MudCar,
        SmokeBomb,
        Shuriken,
        ExtremeMudCar,
        Flame,
        Brawler,
        Dogs,
        TrainedPigeons,
        GlueBomb,
        BlowDart,
        Thief,
        C4,
        Electric,
        PoisonBlowDart,
        KiteBomber,
        Assassin,
        ThrowingStar,
        Sword,
        Clone,
        FrogSummoner,
        SnakeSummoner,
        Summoner = 100,
        FrogTounge,
    }

    public enum ProjectileAction
    {
        None = -1,
        Move,
        Hit,
        Done
    }

    public enum ProjectileType
    {
        WaterBalloon,
        Mud,
        SmokeBomb,
        Shuriken,
        ExtremeMud,
        CarExplosion,
        GlueBomb,
        C4,
        NinjaStar,
        SnakeAcid,
        SnakePoison,
        BlowDart,
        PoisonBlowDart,
        Electricity,
        KiteBomb,
        PlayerParalyzed,
        PlayerPoisoned,
        PlayerCaught,
        PlayerSpit
    }

    /// <summary>
    /// The explicit integers fall from VeryCommon (70) through Common (55) and Uncommon (30) to
    /// Rare (15), with None at 0, so casting to int gives these numbers and not the declaration
    /// position.
    /// </summary>
    public enum SpawnChance
    {
        None       = 0,
        VeryCommon = 70,
        Common     = 55,
        Uncommon   = 30,
        Rare       = 15
    }
    
    public enum Thumbstick
    {
        Left,
        Right
    }

    public enum ThumbstickAxis
    {
        X,
        Y
    }

    public enum ToolState
    {
        Idle,
        Washing,
        Blocking,
        Attacking
    }

    public enum ToolType
    {
        Sprayer,
        Scrubber,
        Polisher,
        Waxer,
        Death,
        None,
        Stunned,
        Glued,
        Hidden
    }

    public enum UpgradeType
    {
        Sign,
        GiantSign,
        Cheerleaders,
        BikiniCheerleaders,
        BikiniCarwashers,
        Sprinkler,
        VendingMachine,
        AutoSprayer,
        Bleachers,
        NinjaDefense
    }

    public enum VehicleType
    {
        Basic,
        Convertible,
        Van,
        PickUp,
        SUV,
        Semi,
    }
}

namespace CarWasher.GUI
{
    /// <summary>
    /// TipType and TipStateType declare the same names in the same order, so an integer cast from
    /// one to the other lands on the same name only while both lists stay aligned.
    /// </summary>
    public enum TipType
    {
        REQUIRED_TOOL,
        TOOL_HOSE,
        TOOL_SPONGE,
        TOOL_POLISH,
        TOOL_WAX,
        CAR_CLEAN,
        CAR_REALLYCLEAN,
        CAR_SPARKLINGCLEAN,
        CAR_HALFPAY,
        CAR_FAIL,
        NINJA_CAR,
        NINJA_BALLOON,
        NINJA_FAIL,
        NINJA_SMOKE,
        NINJA_SHURIKEN,
        NINJA_EXTREMECAR,
        NINJA_FLAME,
        NINJA_SWORD,
        DAY_END_1,
        DAY_END_2,
        NONE
    }
}

namespace CarWasher.StateManagement
{
    /// <summary>
    /// Values are implicit and run from Logo (0) to StoryModeLvl30 (60). The trailing numbers only
    /// record those positions. StoryModeLvl n has value 30 + n; for example, StoryModeLvl5 is 35.
    /// </summary>
    public enum CWState
    {
        Logo,               //  0
        TestLevel,          //  1
        Title,              //  2
        Login,              //  3
        CreatePlayer,       //  4
        MainMenu,           //  5
        NewGame,            //  6
        Tutorial,           //  7
        Tips,               //  8
        WeekToRemember,     //  9
        Race,               // 10
        EndlessSummer,      // 11
        LoadGame,           // 12
        SaveGame,           // 13
        Store,              // 14
        DayEnd,             // 15
        HighScore,          // 16
        Options,            // 17
        Win,                // 18
        Lose,               // 19
        Credits,            // 20
        Quit,               // 21
        ComicStrip,         // 22
        LargeMessageBox,    // 23
        NinjaIndexMenu,     // 24
        NinjaIndex,         // 25
        StoryModeMenu,      // 26
        StoryModeGoals,     // 27
        StoryModeNewItems,  // 28
        StoryModeLevelFailed, // 29
        StoryModeLevelCompleted, //30

        StoryModeLvl1,      // 31
        StoryModeLvl2,      // 32
        StoryModeLvl3,      // 33
        StoryModeLvl4,      // 34
        StoryModeLvl5,      // 35
        StoryModeLvl6,      // 36
        StoryModeLvl7,      // 37
        StoryModeLvl8,      // 38
        StoryModeLvl9,      // 39
        StoryModeLvl10,     // 40
        StoryModeLvl11,     // 41
        StoryModeLvl12,     // 42
        StoryModeLvl13,     // 43
        StoryModeLvl14,     // 44
        StoryModeLvl15,     // 45
        StoryModeLvl16,     // 46
        StoryModeLvl17,     // 47
        StoryModeLvl18,     // 48
        StoryModeLvl19,     // 49
        StoryModeLvl20,     // 50
        StoryModeLvl21,     // 51
        StoryModeLvl22,     // 52
        StoryModeLvl23,     // 53
        StoryModeLvl24,     // 54
        StoryModeLvl25,     // 55
        StoryModeLvl26,     // 56
        StoryModeLvl27,     // 57
        StoryModeLvl28,     // 58
        StoryModeLvl29,     // 59
        StoryModeLvl30      // 60
    }

    public enum StateEvent
    {
        Push,
        Pop
    }
}

namespace CarWasher.StateManagement.States
{
    /// <summary>
    /// Tool levels come first in fixed blocks: hose 0–4, sponge 5–9, polisher 10–12 and waxer
    /// 13–15. Ten upgrade items follow, from 16 to 25. Their order differs from UpgradeType, where
    /// Sprinkler comes before VendingMachine, so an integer offset between the two does not match
    /// names.
    /// </summary>
    public enum Item
    {
        Hose_Lvl1,
        Hose_Lvl2,
        Hose_Lvl3,
        Hose_Lvl4,
        Hose_Lvl5,
        Sponge_Lvl1,
        Sponge_Lvl2,
        Sponge_Lvl3,
        Sponge_Lvl4,
        Sponge_Lvl5,
        Polisher_Lvl1,
        Polisher_Lvl2,
        Polisher_Lvl3,
        Waxer_Lvl1,
        Waxer_Lvl2,
        Waxer_Lvl3,
        SignGuy,
        GiantSign,
        Cheerleaders,
        BikiniCheerleaders,
        BikiniCarwashers,
        VendingMachine,
        Sprinkler,
        AutoSprayer,
        Bleachers,
        NinjaDefense
    }

    public enum TipStateType
    {
        REQUIRED_TOOL,
        TOOL_HOSE,
        TOOL_SPONGE,
        TOOL_POLISH,
        TOOL_WAX,
        CAR_CLEAN,
        CAR_REALLYCLEAN,
        CAR_SPARKLINGCLEAN,
        CAR_HALFPAY,
        CAR_FAIL,
        NINJA_CAR,
        NINJA_BALLOON,
        NINJA_FAIL,
        NINJA_SMOKE,
        NINJA_SHURIKEN,
        NINJA_EXTREMECAR,
        NINJA_FLAME,
        NINJA_SWORD,
        DAY_END_1,
        DAY_END_2,
        NONE
    }
}
