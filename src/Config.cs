/*
 * Holds the game's tuning numbers and display text as constants, grouped into nested static
 * classes by subject: the extra game modes, the ninja guide, ninja behaviour, cars, projectiles,
 * upgrades, general gameplay and story levels. Nothing here runs or holds changing state. Every
 * member is a compile-time const except the Vector2 positions and the description string arrays,
 * which C# cannot declare const, so they are static readonly and set once before first use.
 * Callers read a value by its full path, such as Config.Projectiles.C4.ExplosionDelay. Several
 * numbers also appear as words inside nearby strings, so changing a number can leave its message
 * out of step.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

/// <summary>
/// Static and made only of nested static classes, so it is never instantiated. Const values are
/// copied into each calling assembly when it is compiled, so another assembly sees a changed const
/// only after it is rebuilt.
/// </summary>
public static class Config
{
	#region Game Config Objects
	/// <summary>
	/// Holds the title and description text of the three extra modes, plus the two numbers that set
	/// their goals. The descriptions are arrays of three, two and four strings. The Endless Summer
	/// array breaks one sentence across two elements, so each element reads as one line of text
	/// rather than one sentence.
	/// </summary>
	public static class ExtraGameModes
	{
		#region - A Week To Remember -
		public const string WeekToRemember_Title = "A Week To Remember";
		/// <summary>
		/// static readonly protects only the array reference. Any code can still overwrite an
		/// element, and that changes the text for every later reader.
		/// </summary>
		public static readonly string[] WeekToRemember_Description = new string[] {"It's seven days of fun!",
																					"Earn as much money as you can without dying!",
                                                                      "The ninja start out slowly so just have fun."};
		#endregion
        #region - Race to $5,000 -
        public const string Race_Title = "Race To $5,000";
        /// <summary>
        /// Race_Title and the first Race_Description string spell out 5,000 separately from this
        /// number, so changing the goal means editing both strings as well.
        /// </summary>
        public const int Race_GoalAmount = 5000;
		public static readonly string[] Race_Description = new string[] {"Save up $5,000 as fast as you can!",
																			"The ninja are fairly aggressive, so be careful."};
		#endregion
        #region - Endless Summer -
        public const string EndlessSummer_Title = "Endless Summer";
        public static readonly string[] EndlessSummer_Description = new string[] {"The summer never ends!",
																					"Survive as long as you can without dying",
																					"or letting five cars be destroyed.",
																					"The ninja are ruthless.  Good luck!" };
        /// <summary>
        /// The second and third Endless Summer description strings say "five cars" in words, so
        /// they need editing by hand whenever this number changes.
        /// </summary>
        public const int EndlessSummer_MaximumDestroyedCars = 5;
		#endregion
	}
	#endregion
    #region Ninja Configs
    /// <summary>
    /// Holds each ninja's guide entry: a name, a description, a Vector2 position and, for all but
    /// the thief and the assassin, a draw scale. A few entries also have a timing value. The fields
    /// of one ninja share a prefix, and each prefix group is independent of the others.
    /// </summary>
    public static class NinjaIndex
    {
        #region - General -
		public const string NinjaGuideMenuPageTitle = "The Pocket Guide to Ninja Car Washers";
		public const string NinjaGuideMenuItemName = "Ninja Pocket Guide";
        /// <summary>
        /// The unlock message repeats the guide page title with an exclamation mark added, as a
        /// separate literal, so renaming the guide means editing both strings.
        /// </summary>
        public const string PocketGuideUnlocked_Title = "Ninja Pocket Guide Unlocked!";
        public const string PocketGuideUnlocked_Message = "The Pocket Guide to Ninja Car Washers!";
		#endregion
		#region - Water Balloon Ninja -
		public const string WaterBalloonNinja_Name = "Water Balloon Thrower";
		/// <summary>
		/// Each long description is one string joined with + from literals. Because every piece is
		/// a literal, the joined result is still a compile-time constant, which is why const is
		/// allowed here. Sentences inside are separated by two spaces, as elsewhere in this class.
		/// </summary>
		public const string WaterBalloonNinja_Description = "Water balloons are the perfect tool for washing and dirtying cars!  " +
															 "Or so the Water Balloon Thrower likes to say.  The truth is that " +
														     "the other ninja don't trust him with sharp objects.";
		/// <summary>
		/// Written as 2 with no f suffix. The int literal converts to float, so it equals the 2f
		/// used by the other entries.
		/// </summary>
		public const float WaterBalloonNinja_Scale = 2;
		/// <summary>
		/// Vector2 is a struct, so it cannot be const. static readonly stops the field being
		/// reassigned, and reading it yields a copy, so a caller cannot change the stored position
		/// through it.
		/// </summary>
		public static readonly Vector2 WaterBalloonNinja_Position = new Vector2(325, 200);
		#endregion
		#region - Mud Slinger -
		public const string MudSlinger_Name = "Mud-Slinging Car";
		public const string MudSlinger_Description = "Ninja Car Washing Corp's official driver loves to speed through " +
													 "every single muddy puddle and ditch he can find.  But, being " +
													 "a ninja car washer, he his vehicle always remains sparkling clean.";
		public const float MudSlinger_Scale = 1.5f;
		public static readonly Vector2 MudSlinger_Position = new Vector2(375, 200);
		/// <summary>
		/// Same value as ExtremeMudSlinger_SoundDelay and KiteBomber_SoundDelay. The three are
		/// separate constants, so each can be tuned alone.
		/// </summary>
		public const double MudSlinger_SoundDelay = 5;
		#endregion
        #region SmokeBombNinja
        public const string SmokeBombNinja_Name = "Smoke Bomb Thrower";
        public const string SmokeBombNinja_Description = "Ninja brand smoke bombs are specially formulated to completely " +
                                                         "obscure visibility.  Unfortunately, Ninja brand smoke resistant " +
                                                         "goggles have yet to be perfected, which makes things difficult.";
        public const float SmokeBombNinja_Scale = 2f;
        public static readonly Vector2 SmokeBombNinja_Position = new Vector2(325, 200);
        /// <summary>
        /// Compare Projectiles.SmokeBomb.LifeSpan, which holds 30000 as an int in milliseconds.
        /// This entry is a double holding 5, so the two values are not in the same form and cannot
        /// be swapped without converting.
        /// </summary>
        public const double SmokeBombNinja_SmokeBombDisplay = 5; // Normal smoke bomb display time
        #endregion
		#region - Shuriken Ninja -
		public const string Shuriken_Name = "Explosive Shuriken Thrower";
		public const string Shuriken_Description = "What makes a metal knife explode on contact?  Is it a special coating?  " +
													"Perhaps the paper attached to the end?  Not even the ninja know " +
													"the truth, but it works so they don't complain.";
		public const float Shuriken_Scale = 2f;
		public static readonly Vector2 Shuriken_Position = new Vector2(325, 200);
		#endregion
        #region - Extreme Mud Slinger -
        public const string ExtremeMudSlinger_Name = "Extreme Mud-Slinging Car";
        public const string ExtremeMudSlinger_Description = "What's cooler than a ninja riding in a convertible?  A ninja riding in a " +
													 "convertible with a mud shooting bazooka!  It also ensures that Ninja Car " +
													 "Washing Corp is never short on customers.";
        public const float ExtremeMudSlinger_Scale = 1.5f; // The scale of the car's truck portion
        public static readonly Vector2 ExtremeMudSlinger_Position = new Vector2(375, 200);
        public const double ExtremeMudSlinger_SoundDelay = 5;
        #endregion
        #region - Flame Ninja -
        public const string FlameNinja_Name = "Flaming Ninja";
        public const string FlameNinja_Description = "Learning to harness the elemental energy of fire was one of the smartest " +
													 "things this ninja ever did.  Getting a cheap uniform without fireproofing " +
													 "to save money, not so much.";
        public const float FlameNinja_Scale = 2f;
		public static readonly Vector2 FlameNinja_Position = new Vector2(375, 200);
        public const double FlameNinja_FireTime = 3; // Normal flame animation time
        #endregion
        #region - Brawler Ninja -
        public const string Brawler_Name = "Brawler Ninja";
        public const string Brawler_Description = "Many ninja like to work in secret, moving from shadow to shadow in dead silence " +
													"and striking without ever being seen.  Other would rather run up and punch " +
													"people.";
        public const float Brawler_Scale = 2f;
        public static readonly Vector2 Brawler_Position = new Vector2(375, 200);
        public const double Brawler_RunTime = 3; // Normal attack time
        #endregion
        #region - Ninja Dogs -
        public const string NinjaDogs_Name = "Ninja Dogs";
        public const string NinjaDogs_Description = "These brilliant canines are taught the ninja arts and how to deliver explosives " +
													"to even the most secure locations.  Trying to train them to fetch, however, " +
													"proved disastrous.";
        public const float NinjaDogs_Scale = 2f;
        public static readonly Vector2 NinjaDogs_Position = new Vector2(375, 200);
        /// <summary>
        /// Equal to Brawler_RunTime, FlameNinja_FireTime and several move times, all of which are
        /// 3. Each is declared on its own, so one ninja can be retimed without touching the others.
        /// </summary>
        public const double NinjaDogs_RunTime = 3; // Normal attack time
        #endregion
        #region - Trained Pigeon Squad -
        public const string TrainedPigeons_Name = "Trained Pigeon Attack Squad";
        public const string TrainedPigeons_Description = "The fear of every freshly washed car and statue, a squad of ninja " +
													   "pigeons can reduce a sparkly clean car to a disgusting mess in a " +
													   "matter of seconds; a reel boon for the car washing business.";
        public const float TrainedPigeons_Scale = 2f;
        public static readonly Vector2 TrainedPigeons_Position = new Vector2(375, 200);
        public const double TrainedPigeons_MoveTime = 3; // The cycle time between movements
        #endregion
        #region - Glue Bomb Ninja -
        public const string GlueBombNinja_Name = "Glue Bomb Ninja";
        public const string GlueBombNinja_Description = "Even the best ninja can have trouble hitting a moving target.  For them, " + 
													  "Ninja brand glue bombs are the way to go.  They may be messy, but a " +
													  "glued target is an easy target.";
        public const float GlueBombNinja_Scale = 2f;
        public static readonly Vector2 GlueBombNinja_Position = new Vector2(325, 200);
        #endregion
        #region - Blow Dart Ninja -
        public const string BlowDartNinja_Name = "Blow Dart Ninja";
        public const string BlowDartNinja_Description = "Fast, silent, and deadly, the blow dart represents everything " +
													    "a good ninja should ascribe to be.  Being able to fit inside a " +
													    "small tube, however, isn't a very important ninja skill.";
        public const float BlowDartNinja_Scale = 2f;
        public static readonly Vector2 BlowDartNinja_Position = new Vector2(325, 200);
        #endregion
        #region - Thief Ninja -
        public const string Thief_Name = "Ninja Thief";
        public const string Thief_Description = "Being a car washing ninja is a rewarding career with free job " +
													"training and excellent benefits.  The salary, however, is a bit " +
													"low so some seek additional sources of income.";
        /// <summary>
        /// The thief has a position but no scale field, and so does the assassin below. Both sit at
        /// (420, 250), further right and lower than the Y of 200 used by most entries.
        /// </summary>
        public static readonly Vector2 Thief_Position = new Vector2(420, 250);
        #endregion
        #region - C4 Ninja -
        public const string C4Ninja_Name = "C4 Ninja";
        public const string C4Ninja_Description = "Many believe that the C4 ninja thinks about nothing but explosives.  But on " +
													"weekends he loves to photograph famous landmarks and museums. . . and then " +
													"blow them up.";
        public const float C4Ninja_Scale = 2f;
        public static readonly Vector2 C4Ninja_Position = new Vector2(325, 200);
        #endregion
        #region - Electric Ninja -
        public const string ElectricNinja_Name = "Electric Ninja";
        public const string ElectricNinja_Description = "Mastery of electricity, as cool as it may sound, isn't a very useful " +
													"skill at a ninja car wash.  They mostly keep the electric ninja " +
													"around to charge their cellphones.";
        public const float ElectricNinja_Scale = 2f;
        public static readonly Vector2 ElectricNinja_Position = new Vector2(325, 200);
        #endregion
        #region - Assassin Ninja -
        public const string Assassin_Name = "Ninja Assassin";
        public const string Assassin_Description = "Silent, patient, and deadly, the assassin is in many ways the perfect " +
													"example of what a ninja should be.  He has three PR agents " +
													"working around the clock to maintain that image.";
        public static readonly Vector2 Assassin_Position = new Vector2(420, 250);
        #endregion
        #region - Poison Blow Dart Ninja -
        public const string PoisonDartNinja_Name = "Poison Blow Dart Ninja";
        public const string PoisonDartNinja_Description = "Regular blow darts are all well and good but poison adds an " +
													    "extra flair.  But handling the darts with care is important; no " +
													    "one wants to be around a poisoned ninja with a blow gun.";
        public const float PoisonDartNinja_Scale = 2f;
        public static readonly Vector2 PoisonDartNinja_Position = new Vector2(325, 200);
        #endregion
        #region - Kite Bomb Ninja -
        public const string KiteBomber_Name = "Kite Bomber";
        public const string KiteBomber_Description = "Ninja long ago mastered the art of flight and even today their " +
													"kite gliding bomb deployment skills are unmatched.  Though that " +
													"may be because everyone else just uses airplanes.";
        /// <summary>
        /// KiteBomber appears under this prefix here and in Ninjas, and as KiteBomb in Projectiles.
        /// Each group holds different values, so tuning this ninja can mean editing all three.
        /// </summary>
        public const float KiteBomber_Scale = 1.5f;
        public static readonly Vector2 KiteBomber_Position = new Vector2(375, 200);
        public const double KiteBomber_SoundDelay = 5;
        #endregion
        #region - Throwing Star Ninja -
        public const string ThrowingStarNinja_Name = "Throwing Star Ninja";
        public const string ThrowingStarNinja_Description = "Only the most skilled and dedicated ninja master the use of the " +
													"throwing star.  The training is brutal and often deadly, primarily " +
													"due to the poor aim of the other trainees.";
        public const float ThrowingStarNinja_Scale = 2;
        public static readonly Vector2 ThrowingStarNinja_Position = new Vector2(400, 200);
        #endregion
        #region - Sword Ninja -
        public const string SwordNinja_Name = "Sword Ninja";
        public const string SwordNinja_Description = "While many ninja seek to gather intelligence or sabotage others, " +
													"the sword ninja knows only how to kill.  Or so he says.  He keeps " +
													"his ballet skills a closely guarded secret.";
        public const float SwordNinja_Scale = 2;
        public static readonly Vector2 SwordNinja_Position = new Vector2(375, 200);
        public const double SwordNinja_MoveTime = 3; // The cycle time between movements for the ninja
        #endregion
        #region - Clone Ninja -
        public const string CloneNinja_Name = "Clone Ninja";
        public const string CloneNinja_Description = "With so many clones running around, stealth becomes nearly impossible.  " +
													"This has led ninja who master the ancient art of cloning " +
													"to develop a taste for colorful clothes.";
        public const float CloneNinja_Scale = 2;
        public static readonly Vector2 CloneNinja_Position = new Vector2(375, 200);
        /// <summary>
        /// The two clone positions sit 50 either side of CloneNinja_Position on the same Y: 375 -
        /// 50 = 325 and 375 + 50 = 425. Moving the main ninja means moving both clones as well to
        /// keep that spacing.
        /// </summary>
        public static readonly Vector2 CloneNinja_Clone1Position = new Vector2(325, 200);
        public static readonly Vector2 CloneNinja_Clone2Position = new Vector2(425, 200);
        /// <summary>
        /// At 1.5, this is half the 3 used by SwordNinja_MoveTime and the other move times in this
        /// class.
        /// </summary>
        public const double CloneNInja_MoveTime = 1.5; // The cycle time between movements for the ninja
        #endregion
		#region - Frog Summoner Ninja -
		public const string FrogSummoner_Name = "Frog Summoner Ninja";
		public const string FrogSummoner_Description = "There are legends that the greatest ninja are able to form pacts with " +
														"giant beasts and summon them into battle.  Why they chose the " +
													    "frog instead of lions or tigers is anyone's guess.";
		public const float FrogSummoner_Scale = 1.5f;
		/// <summary>
		/// Y is 227 rather than the 200 most entries use, and the scale is 1.5f. The snake summoner
		/// below is set apart too, at (350, 240) with a scale of 1.2f.
		/// </summary>
		public static readonly Vector2 FrogSummoner_Position = new Vector2(375, 227);
		#endregion
		#region - Snake Charmer Ninja -
		public const string SnakeSummoner_Name = "Snake Summoning Ninja";
		public const string SnakeSummoner_Description = "A terrifying sight to behold, the snake summoning ninja is kept on reserve for " +
													"only the most important jobs.  He spends the rest of his time hunting for " +
													"giant rats to feed his pet.";
		public const float SnakeSummoner_Scale = 1.2f;
		public static readonly Vector2 SnakeSummoner_Position = new Vector2(350, 240);
		#endregion
    }

    /// <summary>
    /// Holds behaviour tuning for the ninja. The prefixes here do not always match NinjaIndex: Dogs
    /// against NinjaDogs, PigeonSquad against TrainedPigeons, Clone against CloneNinja. Search by
    /// the ninja rather than by an exact prefix.
    /// </summary>
    public static class Ninjas
    {
        #region - Brawler Ninja -
        /// <summary>
        /// This and the four other ninja movement speeds in this class are 150.
        /// FrogSummoner_PlayerSpitMovementSpeed is 180, matching the projectile speeds.
        /// </summary>
        public const float Brawler_MovementSpeed = 150; // Normal movement speed
        #endregion
        #region - Ninja Dogs -
        public const float Dogs_MovementSpeed = 150; // Normal movement speed
        /// <summary>
        /// The dogs, at 300, contribute twice the 150 of Clone_CleanlinessModifier.
        /// </summary>
        public const float Dogs_CleanlinessModifier = 300; // Contribution towards determining the player's score
        /// <summary>
        /// An int, like Clone_SpawnDelay, while the other timings in this class are doubles.
        /// Neither has a unit written beside it. The int timings in this file that do state a unit
        /// use milliseconds, so check the reading code before changing either value.
        /// </summary>
        public const int Dogs_DogTwoStartDelay = 250;
        #endregion
        #region - Clone Ninja -
        public const float Clone_MovementSpeed = 150; // Normal movement speed
        public const float Clone_CleanlinessModifier = 150; // Contribution towards determining the player's score
        public const int Clone_SpawnDelay = 750; // The amount of time before each clone appears
        #endregion
        #region - Throwing Star Ninja -
        public const double ThrowingStar_ThrowDelay = 0.5;
        /// <summary>
        /// Keep each Min at or below its Max so the pair still describes a range, here 2 to 5. The
        /// thief, assassin, snake and frog pairs follow the same Min and Max pattern.
        /// </summary>
        public const int ThrowingStar_MinNumberOfThrows = 2;
        public const int ThrowingStar_MaxNumberOfThrows = 5;
        #endregion
        #region - Electric Ninja -
        public const double ElectricNinja_DestructionTime = 3; // The amount of time before he blows up
        #endregion
        #region - Kite Bomb Ninja -
        public const float KiteBomber_MovementSpeed = 150; // Normal movement speed
        #endregion
        #region - Trained Pigeon Squad -
        public const float PigeonSquad_MovementSpeed = 150; // Normal movement speed
        public const double PigeonSquad_AttackDelay = 1; // The amount of time before any pigeon starts attacking
        #endregion
        #region - Thief Ninja -
        public const double Thief_SlideOutTime = 1; // When the ninja shows up
        /// <summary>
        /// The thief and assassin timings are identical (1, .5 and 1.5), and both attempt ranges
        /// run from 3 to 7. Each ninja still has its own constants, so changing one leaves the
        /// other untouched.
        /// </summary>
        public const double Thief_StealDealy = .5; // The delay before the ninja starts sneaking
        public const double Thief_HideTime = 1.5; // The amount of time before he slides away
        public const int Thief_MinNumberOfAttempts = 3; // The thief can attach between 3 and 7 times
        public const int Thief_MaxNumberOfAttempts = 7;
        /// <summary>
        /// Stored as a fraction, not a percent. With 200 coins, 200 × .15 = 30. Writing 15 here
        /// instead would take fifteen times the player's coins.
        /// </summary>
        public const double Thief_StealPercentageOfTotalMoney = .15; // The thief steals 15% of the player's coins
        #endregion
        #region - Assassin Ninja -
        public const double Assassin_SlideOutTime = 1; // When the ninja shows up
        public const double Assassin_KillDealy = .5; // The delay before the ninja starts sneaking
        public const double Assassin_HideTime = 1.5; // The amount of time before he slides away
        public const int Assassin_MinNumberOfAttempts = 3; // The assassin can attach between 3 and 7 times
        public const int Assassin_MaxNumberOfAttempts = 7;
        #endregion
		#region - Snake Charmer Ninja -
		public const double SnakeSummoner_TimeBetweenShots = 2; // The amount of time between any one of the snake spits
		public const int SnakeSummoner_MinPoisonShots = 1; // The snake summoner can attach between 1 and 3 times
		public const int SnakeSummoner_MaxPoisonShots = 3;
		#endregion
		#region - Frog Summoner Ninja -
		public const double FrogSummoner_TimBetweenShots = 1.5; // The amount of time between any one of the frog tongue hits
		public const double FrogSummoner_TimeToHoldPlayer = 2; // The amount of time before the tongue gives in
		public const double FrogSummoner_AttackTime = .5; // The amount of time after being freed before spit comes out
		public const float FrogSummoner_PlayerSpitMovementSpeed = 180; // The movement speed of the player's spit
		public const int FrogSummoner_MinAttempts = 2; // The frog summoner can attach between 2 and 5 times
		public const int FrogSummoner_MaxAttempts = 5;
		/// <summary>
		/// At 30, this is twice Projectiles.PoisonDart.PoisonTime of 15, which is declared as a
		/// float rather than a double.
		/// </summary>
		public const double FrogSummoner_PoisonTime = 30; // The amount of time that the player is affected by the frog's poison spit
		#endregion
    }
	#endregion
    #region Car Configs
	public static class Cars
	{
		#region - General -		
		/// <summary>
		/// Shorter than the fade of 1 used by both Projectiles.C4 and Projectiles.KiteBomb, and
		/// declared apart from them.
		/// </summary>
		public const double ExplosionFadeOutTime = .5;
		#endregion
		#region - Turn In Rate -
		/// <summary>
		/// The rates rise with each tier: 10, 15, 25, 33, 40. The giant sign, cheerleaders and
		/// bikini cheerleaders that raise them cost 250, 750 and 1300 in Items.Upgrades. The sign
		/// guy has no cost entry in this file.
		/// </summary>
		public const int TurnInRate_Default = 10; // Default turn in rate
		public const int TurnInRate_WithSignGuy = 15; // Turn in rate when the sign guy is active
		public const int TurnInRate_WithGiantSign = 25; // Turn in rate when the giant sign is active
		public const int TurnInRate_WithCheerleaders = 33; // Turn in rate when the cheerleaders are active
		public const int TurnInRate_WithBikiniCheerleaders = 40; // Turn in rate when the bikini cheerleaders are active
		#endregion
	}
    #endregion
    #region Projectile Configs
    /// <summary>
    /// One nested static class per projectile, read as Config.Projectiles.Name.Value. Every
    /// MovementSpeed given in these classes is 180.
    /// </summary>
    public static class Projectiles
    {
		#region Water Balloons
		public static class WaterBalloon
		{
			public const float MovementSpeed = 180;
			/// <summary>
			/// Water balloons carry 100 dirtiness, half the 200 given to both mud and shuriken.
			/// </summary>
			public const float Dirtiness = 100;
		}
		#endregion
		#region - Mud Bazooka -
		public static class Mud
		{
			public const float MovementSpeed = 180;
			public const float Dirtiness = 200;
		}
		#endregion
		#region - Shuriken -
		public static class Shuriken
		{
			public const float MovementSpeed = 180;
			public const float Dirtiness = 200;
		}
		#endregion
        #region - Smoke Bombs -
        /// <summary>
        /// Ints in milliseconds, unlike most timings in this file. Converting a seconds value into
        /// this form means multiplying by 1000, so 5 seconds becomes 5000.
        /// </summary>
        public static class SmokeBomb
        {
            public const int LifeSpan = 30000; // In milliseconds (default is 30 seconds)
            public const int FadeOutTime = 10000; // In milliseconds (default is 10 seconds)
        }
        #endregion
		#region - Blow Dart -
		public static class BlowDart
		{
			/// <summary>
			/// StunTime is a float, while HitDelay and GlueBomb.PlayerStunTime are doubles. A
			/// double cannot be assigned to a float without a cast, so keep each field's type when
			/// moving values between them.
			/// </summary>
			public const float StunTime = 8;
			public const double HitDelay = 1.25; // Delay before the dart hits
		}
		#endregion
        #region - C4 -
        public static class C4
        {
            public const float MovementSpeed = 180;
            public const double BeepSoundDelay = .25;
            /// <summary>
            /// The kite bomb below explodes after .75, well under the C4's 2, while both fade out
            /// over 1.
            /// </summary>
            public const double ExplosionDelay = 2;
            public const double FadeOutTime = 1;
        }
        #endregion
		#region - Kite Bomb -
		public static class KiteBomb
		{
			public const double ExplosionDelay = .75;
			public const double FadeOutTime = 1;
		}
		#endregion
        #region - Glue Bomb -
        public static class GlueBomb
        {
            public const float MovementSpeed = 180;
			public const double PlayerStunTime = 10;
        }
        #endregion
		#region - Poison Blow Dart -
		public static class PoisonDart
		{
			public const float PoisonTime = 15;
			/// <summary>
			/// Matches BlowDart.HitDelay at 1.25, as a separate constant, so the two darts can be
			/// timed apart.
			/// </summary>
			public const double HitDelay = 1.25; // Delay before the dart hits
			public const double InputDelayTime = .3; // The poison and stuns the player, so he can't move
		}
		#endregion
		#region - Thrown Stars -
		public static class ThrowingStar
		{
			public const float MovementSpeed = 180;
		}
		#endregion
		#region - Snake Spit -
		public static class SnakeSpit
		{
			public const float MovementSpeed = 180;
		}
		#endregion
    }
    #endregion
    #region Item Configs
    /// <summary>
    /// Each upgrade has a description and an int cost. From cheapest to dearest: sprinkler 150,
    /// giant sign 250, vending machine 500, auto sprayer 700, cheerleaders 750, bikini cheerleaders
    /// 1300, bleachers 1500, bikini carwashers 2000 and ninja defense 2500.
    /// </summary>
    public static class Items
    {
		#region - Upgrades -
		public static class Upgrades
		{
			#region - Giant Sign -
			public const string GiantSign_Description = "Nothing like a huge sign to attract attention.  It's totally " +
														"not compensating for anything.";
			public const int GiantSign_Cost = 250;
			#endregion
			#region - Cheerleaders -
			public const string Cheerleaders_Description = "Signs are all well and good, but hiring some girls from school is " +
																	"a lot more effective.";
			public const int Cheerleaders_Cost = 750;
			/// <summary>
			/// Same 10000 to 50000 span as the bleachers' cheering delays. No unit is stated for
			/// either pair. Keep Min at or below Max.
			/// </summary>
			public const int Cheerleaders_CheeringSoundDelayMin = 10000;
			public const int Cheerleaders_CheeringSoundDelayMax = 50000;
			#endregion
			#region - Bikini Cheerleaders -
			public const string BikiniCheerleaders_Description = "What's better than cheerleaders?  Cheerleaders in bikinis!  Of " +
																 "course, the girls will want a raise...";
			public const int BikiniCheerleaders_Cost = 1300;
			#endregion
			#region - Bikini Carwashers -
			public const string BikiniCarwashers_Description = "Standing around in bikinis is one thing, but to get the girls to " +
																"work, you'll need to really pay up.";
			public const int BikiniCarwashers_Cost = 2000;
			public const int BikiniCarwashers_CarFocusTime = 10000; // Default focus on each car of 10 seconds
			/// <summary>
			/// The carwashers, sprinkler and auto sprayer each pair a cleaning power with a
			/// MaxCleanlinessEffective value: 25 and 300, 10 and 400, and 20 and 400. The
			/// carwashers have the highest power but the lowest of the three maxima.
			/// </summary>
			public const float BikiniCarwashers_CleaningPower = 25;
			public const float BikiniCarwashers_MaxCleanlinessEffective = 300;
			#endregion
			#region - Sprinkler -
			public const string Sprinkler_Description = "A little garden sprinkler may not seem all that useful, " +
														 "but it can help wash the cars a little.";
			public const int Sprinkler_Cost = 150;
			public const float Sprinkler_CleaningPower = 10;
			/// <summary>
			/// Equal to AutoSprayer_AutoCleanAmount at 100, with each declared separately.
			/// </summary>
			public const float Sprinkler_MaxCleaningAmount = 100;
			public const float Sprinkler_MaxCleanlinessEffective = 400;
			#endregion
			#region - Vending Machine -
			public const string VendingMachine_Description = "A cool drink can hit the spot on a summer day, especially " +
															"when you're in line at the car wash.";
			public const int VendingMachine_Cost = 500;
			/// <summary>
			/// Whole-number percents, 50 and 10, unlike Thief_StealPercentageOfTotalMoney, which is
			/// a fraction. Treating one form as the other gives results off by a factor of 100.
			/// </summary>
			public const int VendingMachine_UsagePercentage = 50;
			public const int VendingMachine_BigSpenderPercentage = 10;
			public const int VendingMachine_RegularSpenderAmount = 2;
			public const int VendingMachine_BigSpenderAmount = 5;
			#endregion
			#region - AutoSprayer -
			public const string AutoSprayer_Description = "It sprays, it cleans cars, it sprays some more!  And, " +
															"well, that's about it.  Still useful though.";
			public const int AutoSprayer_Cost = 700;
			public const float AutoSprayer_CleaningPower = 20;
			public const float AutoSprayer_AutoCleanAmount = 100;
			public const float AutoSprayer_MaxCleanlinessEffective = 400;
			#endregion
			#region - Bleachers -
			public const string Bleachers_Description = "Attacking ninja isn't something you see everyday.  " +
															"Maybe you could charge admission...";
			public const int Bleachers_Cost = 1500;
			public const int Bleachers_CheeringSoundDelayMin = 10000;
			public const int Bleachers_CheeringSoundDelayMax = 50000;
			/// <summary>
			/// The low and mid chances add to 75 + 20 = 95, and there is no high-range chance
			/// field. The income bands run 10–50, 50–70 and 70–100, so 50 and 70 each end one band
			/// and start the next.
			/// </summary>
			public const int Bleachers_LowRangeIncomeChance = 75;
			public const int Bleachers_MidRangeIncomeChance = 20;
			public const int Bleachers_LowRangeIncomeMin = 10;
			public const int Bleachers_LowRangeIncomeMax = 50;
			public const int Bleachers_MidRangeIncomeMin = 50;
			public const int Bleachers_MidRangeIncomeMax = 70;
			public const int Bleachers_HighRangeIncomeMin = 70;
			public const int Bleachers_HighRangeIncomeMax = 100;
			#endregion
			#region - NinjaDefense -
			public const string NinjaDefense_Description = "Those ninja just keep getting tougher.  Maybe there's " +
															"someone you could hire to help you out...";
			public const int NinjaDefense_Cost = 2500;
			/// <summary>
			/// Whole-number chances, like the bleachers' ones. The killer chance, at 20, is double
			/// the normal chance of 10.
			/// </summary>
			public const int NinjaDefense_NormalNinjaChance = 10;  // Annoying
			public const int NingaDefense_KillerNinjaChance = 20;  // Deadly
			#endregion
		}
		#endregion
    }
    #endregion
	#region Gameplay Configs
	public static class GameplaySettings
	{
		/// <summary>
		/// Shares the 2 used by Projectiles.C4.ExplosionDelay and the frog's hold time, but is
		/// unrelated to them.
		/// </summary>
		public const double LevelEndToGameOverDelay = 2;
		/// <summary>
		/// XNA reports each thumbstick axis from -1 to 1, so .5 is half deflection in either
		/// direction.
		/// </summary>
		public const double GamepadThumbstickThreshold = .5; // The thumbstick needs to move at least this amount before it's considered as moving
		/// <summary>
		/// As a byte alpha it runs from 0 to 255, so 100 gives about 100 / 255 ≈ 39% opacity. A
		/// value above 255 would not compile for a byte const.
		/// </summary>
		public const byte EndOfDayDarkness = 100; // The alpha of the screen when the game over screen comes up
	}
	#endregion
    #region Story Mode Configs
    /// <summary>
    /// Levels 1 to 30 each pair a goal message with a MoneyToEarn value. Levels 5, 7, 10, 13, 21
    /// and 23 add a car count. Each message repeats its numbers as text, so the number and the
    /// message have to change together. Money goals never fall, rising from 8 to 600, and levels 29
    /// and 30 both sit at 600.
    /// </summary>
    public static class StoryMode
    {
        #region - Title -
        public const string LvlGoalsTitleDisplay = "Today's Goals";
        public const string LvlNewItemsTitleDisplay = "New Gear!";
        public const string LvlFailedDisplay = "The ninja have won...";
        public const string LvlFailedMessage = "Do you want to try again?";
        public const string LvlCompletedDisplay = "Great job!";
        public const string LvlCompletedMessage = "Today's Goals: Complete!";
        /// <summary>
        /// The three unlock names restate the ExtraGameModes titles as separate literals. The race
        /// one reads "Race to" while Race_Title reads "Race To", so comparing them as strings would
        /// not match.
        /// </summary>
        public const string GameModeUnlocked_Tile = "New game mode unlocked!!!";
        public const string GameModeUnlocked_Message = "You have unlocked:";
        public const string GameModeUnlocked_WeekToRemember = "A Week To Remember";
        public const string GameModeUnlocked_Race = "Race to $5,000";
        public const string GameModeUnlocked_EndlessSummer = "Endless Summer";
        #endregion
        #region - Lvl 1 -
        public const string Lvl1_GoalsMessage = "Earn $8!";
        /// <summary>
        /// The message shows $8 and this holds 8. Raising the value to 10 would leave the message
        /// saying $8 unless it is edited too.
        /// </summary>
        public const int Lvl1_MoneyToEarn = 8;
        #endregion
        #region - Lvl 2 -
        public const string Lvl2_GoalsMessage = "Earn $50 or more!";
        public const int Lvl2_MoneyToEarn = 50;
        #endregion
        #region - Lvl 3 -
        public const string Lvl3_GoalsMessage = "Earn $65 or more!";
        public const int Lvl3_MoneyToEarn = 65;
        #endregion
        #region - Lvl 4 -
        public const string Lvl4_GoalsMessage = "Earn $80 or more!";
        public const int Lvl4_MoneyToEarn = 80;
        #endregion
        #region - Lvl 5 -
        /// <summary>
        /// Polish and wax goals come in pairs at the same counts: polish 5 at level 5 then wax 5 at
        /// level 7, polish 7 at 10 then wax 7 at 13, and polish 8 at 21 then wax 8 at 23.
        /// </summary>
        public const string Lvl5_GoalsMessage = "Polish at least 5 cars and earn $90 or more!";
        public const int Lvl5_MoneyToEarn = 90;
        public const int Lvl5_CarsToPolish = 5;
        #endregion
        #region - Lvl 6 -
        public const string Lvl6_GoalsMessage = "Earn $100 or more!";
        public const int Lvl6_MoneyToEarn = 100;
        #endregion
        #region - Lvl 7 -
        public const string Lvl7_GoalsMessage = "Wax at least 5 cars and earn $110 or more!";
        public const int Lvl7_MoneyToEarn = 110;
        public const int Lvl7_CarsToWax = 5;
        #endregion
        #region - Lvl 8 -
        public const string Lvl8_GoalsMessage = "Earn $120 or more!";
        public const int Lvl8_MoneyToEarn = 120;
        #endregion
        #region - Lvl 9 -
        public const string Lvl9_GoalsMessage = "Earn $130 or more!";
        public const int Lvl9_MoneyToEarn = 130;
        #endregion
        #region - Lvl 10 -
        public const string Lvl10_GoalsMessage = "Polish at least 7 cars and earn $150 or more!";
        public const int Lvl10_MoneyToEarn = 150;
        public const int Lvl10_CarsToPolish = 7;
        #endregion
        #region - Lvl 11 -
        public const string Lvl11_GoalsMessage = "Earn $160 or more!";
        public const int Lvl11_MoneyToEarn = 160;
        #endregion
        #region - Lvl 12 -
        public const string Lvl12_GoalsMessage = "Earn $175 or more!";
        public const int Lvl12_MoneyToEarn = 175;
        #endregion
        #region - Lvl 13 -
        public const string Lvl13_GoalsMessage = "Wax at least 7 cars and earn $200 or more!";
        public const int Lvl13_MoneyToEarn = 200;
        public const int Lvl13_CarsToWax = 7;
        #endregion
        #region - Lvl 14 -
        public const string Lvl14_GoalsMessage = "Earn $215 or more!";
        public const int Lvl14_MoneyToEarn = 215;
        #endregion
        #region - Lvl 15 -
        public const string Lvl15_GoalsMessage = "Earn $230 or more!";
        public const int Lvl15_MoneyToEarn = 230;
        #endregion
        #region - Lvl 16 -
        /// <summary>
        /// From here most messages add "Survive", but no constant holds a survival value; only the
        /// money figure is stored.
        /// </summary>
        public const string Lvl16_GoalsMessage = "Survive and earn $250 or more!";
        public const int Lvl16_MoneyToEarn = 250;
        #endregion
        #region - Lvl 17 -
        public const string Lvl17_GoalsMessage = "Survive and earn $275 or more!";
        public const int Lvl17_MoneyToEarn = 275;
        #endregion
        #region - Lvl 18 -
        public const string Lvl18_GoalsMessage = "Survive and earn $300 or more!";
        public const int Lvl18_MoneyToEarn = 300;
        #endregion
        #region - Lvl 19 -
        public const string Lvl19_GoalsMessage = "Survive and earn $400 or more!";
        public const int Lvl19_MoneyToEarn = 400;
        #endregion
        #region - Lvl 20 -
        public const string Lvl20_GoalsMessage = "Survive and earn $425 or more!";
        public const int Lvl20_MoneyToEarn = 425;
        #endregion
        #region - Lvl 21 -
        public const string Lvl21_GoalsMessage = "Polish at least 8 cars and earn $450 or more!";
        public const int Lvl21_MoneyToEarn = 450;
        public const int Lvl21_CarsToPolish = 8;
        #endregion
        #region - Lvl 22 -
        public const string Lvl22_GoalsMessage = "Survive and earn $475 or more!";
        public const int Lvl22_MoneyToEarn = 475;
        #endregion
        #region - Lvl 23 -
        public const string Lvl23_GoalsMessage = "Wax at least 8 cars and earn $500 or more!";
        public const int Lvl23_MoneyToEarn = 500;
        public const int Lvl23_CarsToWax = 8;
        #endregion
        #region - Lvl 24 -
        public const string Lvl24_GoalsMessage = "Survive and earn $525 or more!";
        public const int Lvl24_MoneyToEarn = 525;
        #endregion
        #region - Lvl 25 -
        public const string Lvl25_GoalsMessage = "Survive and earn $540 or more!";
        public const int Lvl25_MoneyToEarn = 540;
        #endregion
        #region - Lvl 26 -
        public const string Lvl26_GoalsMessage = "Survive and earn $550 or more!";
        public const int Lvl26_MoneyToEarn = 550;
        #endregion
        #region - Lvl 27 -
        public const string Lvl27_GoalsMessage = "Survive and earn $570 or more!";
        public const int Lvl27_MoneyToEarn = 570;
        #endregion
        #region - Lvl 28 -
        public const string Lvl28_GoalsMessage = "Survive and earn $585 or more!";
        public const int Lvl28_MoneyToEarn = 585;
        #endregion
        #region - Lvl 29 -
        public const string Lvl29_GoalsMessage = "Survive and earn $600 or more!";
        public const int Lvl29_MoneyToEarn = 600;
        #endregion
        #region - Lvl 30 -
        /// <summary>
        /// Level 30 keeps level 29's goal of 600; only the message differs.
        /// </summary>
        public const string Lvl30_GoalsMessage = "Earn $600 or more and defeat the ninja once and for all!";
        public const int Lvl30_MoneyToEarn = 600;
        #endregion
    }
    #endregion
}
