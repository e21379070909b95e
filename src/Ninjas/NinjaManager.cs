using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Projectiles;

namespace CarWasher.Ninjas
{
    /// <summary>
    /// Owns the ninjas on the field and spawns new ones on the level's timer. At each spawn one
    /// ninja type is drawn at random, weighted by the type's spawn chance for the game level or by
    /// the custom rate a level set for it.
    /// </summary>
    public class NinjaManager
    {
        #region members

        /// <summary>
        /// Speed, in pixels per update, of the mud-slinging cars; the car queue drives its leaving
        /// cars at the same speed.
        /// </summary>
        const float m_carNinjaSpeed = 4f;

        /// <summary>
        /// The list of the managed ninjas
        /// </summary>
        List<Ninja> m_ninjas;
        /// <summary>
        /// Rates set by a level, used in place of the type's own spawn chance
        /// </summary>
        Dictionary<NinjaType, int> m_customSpawnRates;
        /// <summary>
        /// Types a level has switched off
        /// </summary>
        List<NinjaType> m_disabledNinjas;

        int[] m_spawnTimes;
        int m_elapsedMS;

        bool m_spawnNinjas = true;
        bool m_blockRandomNinjaSpawn;
        Ninja m_lastNinjaSpawn;

        #endregion

        #region properties

        /// <summary>
        /// Seconds between ninja spawns, one entry per game level starting at level 1; levels past
        /// the end use the last entry. A time of 0 means no ninjas spawn at that level.
        /// </summary>
        public int[] SpawnTimes
        {
            get { return m_spawnTimes; }
            set { m_spawnTimes = value; }
        }

        /// <summary>
        /// Turns the spawn timer on and off; ninjas already out keep going.
        /// </summary>
        public bool SpawnNinjas
        {
            get { return m_spawnNinjas; }
            set { m_spawnNinjas = value; }
        }

        /// <summary>
        /// Set by a ninja that wants the field to itself (summoner, clone) until it is done.
        /// spawnNinja still works while this is set.
        /// </summary>
        public bool BlockRandomNinjaSpawn
        {
            get { return m_blockRandomNinjaSpawn; }
            set { m_blockRandomNinjaSpawn = value; }
        }

        /// <summary>
        /// The ninja most recently made by spawnNinja, or null.
        /// </summary>
        public Ninja LastNinjaSpawn
        {
            get { return m_lastNinjaSpawn; }
        }

        #endregion

        #region methods

        /// <summary>
        /// C'tor
        /// </summary>
        public NinjaManager()
        {
            m_ninjas = new List<Ninja>();
            m_customSpawnRates = new Dictionary<NinjaType, int>();
            m_disabledNinjas = new List<NinjaType>();
        }

        /// <summary>
        /// Updates the ninjas, drops the finished ones and spawns a new one when the timer for the
        /// game level runs out.
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        /// <param name="gameLevel">The current game level, from 1</param>
        public void Update(GameTime gameTime, int gameLevel)
        {
            // The index only advances when nothing is removed. A ninja spawned during an update
            // is appended and updated in the same pass.
            for (int i = 0; i < m_ninjas.Count; )
            {
                if (!m_ninjas[i].IsAlive || m_ninjas[i].Action == NinjaAction.Done)
                {
                    // Flagged dead so the collision manager drops it too.
                    m_ninjas[i].IsAlive = false;
                    m_ninjas.RemoveAt(i);
                }
                else
                {
                    m_ninjas[i].Update(gameTime);
                    ++i;
                }
            }

            SpawnRandomNinja(gameTime, gameLevel);
        }

        /// <summary>
        /// Draws what must sit under the player's tool, such as the thief.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch</param>
        public void EarlyDraw(SpriteBatch spriteBatch)
        {
            foreach (Ninja n in m_ninjas)
            {
                n.EarlyDraw(spriteBatch);
            }
        }

        /// <summary>
        /// Paint the ninjas in a sprite batch
        /// </summary>
        /// <param name="spriteBatch">The sprite batch</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Ninja n in m_ninjas)
            {
                n.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Uses spawnRate as the weight of this type in every later spawn, in place of the type's
        /// own spawn chance. The SpawnChance values give the scale: 70 is very common, 15 rare.
        /// </summary>
        public void SetCustomSpawnRate(NinjaType type, int spawnRate)
        {
            m_customSpawnRates[type] = spawnRate;
        }

        /// <summary>
        /// Keeps this type from being picked by the spawn timer.
        /// </summary>
        public void DisableNinjaSpawn(NinjaType type)
        {
            if (!m_disabledNinjas.Contains(type))
                m_disabledNinjas.Add(type);
        }

        /// <summary>
        /// Makes a ninja of the given type now and registers it for collisions.
        /// The types with no ninja class of their own (water balloon, smoke bomb, shuriken, blow
        /// dart and poison blow dart) throw the projectile they are named after from one of their
        /// spawn points.
        /// </summary>
        public void spawnNinja(NinjaType type)
        {
            switch (type)
            {
                case NinjaType.MudCar:
                    AddNinja(new MudCarNinja(m_carNinjaSpeed));
                    break;
                case NinjaType.ExtremeMudCar:
                    AddNinja(new ExtremeMudCarNinja(m_carNinjaSpeed));
                    break;
                case NinjaType.Flame:
                    AddNinja(new FlameNinja());
                    break;
                case NinjaType.Brawler:
                    AddNinja(new BrawlerNinja());
                    break;
                case NinjaType.Dogs:
                    // The dogs come as a pair; the second sets off a quarter second after the
                    // first.
                    AddNinja(new DogNinja(0));
                    AddNinja(new DogNinja(Config.Ninjas.Dogs_DogTwoStartDelay));
                    break;
                case NinjaType.TrainedPigeons:
                    AddNinja(new TrainedPigeonSquad());
                    break;
                case NinjaType.GlueBomb:
                    AddNinja(new GlueBombNinja());
                    break;
                case NinjaType.Thief:
                    AddNinja(new ThiefNinja());
                    break;
                case NinjaType.C4:
                    AddNinja(new C4Ninja());
                    break;
                case NinjaType.Electric:
                    AddNinja(new ElectricNinja());
                    break;
                case NinjaType.KiteBomber:
                    AddNinja(new KiteBomberNinja());
                    break;
                case NinjaType.Assassin:
                    AddNinja(new AssassinNinja());
                    break;
                case NinjaType.ThrowingStar:
                    AddNinja(new ThrowingStarNinja());
                    break;
                case NinjaType.Sword:
                    AddNinja(new SwordNinja());
                    break;
                case NinjaType.Clone:
                    // Always made as an original; a clone spawning its copies clears the flag on
                    // the new one itself.
                    AddNinja(new CloneNinja(true));
                    break;
                case NinjaType.FrogSummoner:
                case NinjaType.SnakeSummoner:
                    AddNinja(new SummonerNinja(type));
                    break;
                case NinjaType.WaterBalloon:
                case NinjaType.SmokeBomb:
                case NinjaType.Shuriken:
                case NinjaType.BlowDart:
                case NinjaType.PoisonBlowDart:
                    ThrowProjectile(type);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// True while a ninja of this type is out. For the types that only throw a projectile,
        /// true while that projectile is in flight.
        /// </summary>
        public bool IsNinjaAlive(NinjaType type)
        {
            foreach (Ninja n in m_ninjas)
            {
                if (n.NinjaType == type && n.IsAlive)
                    return true;
            }

            switch (type)
            {
                case NinjaType.WaterBalloon:
                    return Globals.projectileManager.GetProjectile<WaterBalloon>() != null;
                case NinjaType.SmokeBomb:
                    return Globals.projectileManager.GetProjectile<SmokeBomb>() != null;
                case NinjaType.Shuriken:
                    return Globals.projectileManager.GetProjectile<Shuriken>() != null;
                case NinjaType.BlowDart:
                    return Globals.projectileManager.GetProjectile<BlowDart>() != null;
                case NinjaType.PoisonBlowDart:
                    return Globals.projectileManager.GetProjectile<PoisonDart>() != null;
            }

            return false;
        }

        /// <summary>
        /// Gets the first ninja of the specified type
        /// </summary>
        public T GetNinja<T>() where T : Ninja
        {
            //linear search
            foreach (Ninja n in m_ninjas)
            {
                // Returns the first match in list order, or null when no ninja of type T exists.
                if (n is T)
                    return n as T;
            }
            //wasn't found
            return default(T);
        }

        /// <summary>
        /// Gets all ninjas of the specified type
        /// </summary>
        public List<T> GetNinjas<T>() where T : Ninja
        {
            // Always returns a new list, empty when nothing matches, never null.
            List<T> l = new List<T>();
            //linear search
            foreach (Ninja n in m_ninjas)
            {
                if (n is T)
                    l.Add(n as T);
            }
            return l;
        }

        /// <summary>
        /// Removes every ninja and restarts the spawn timer with spawning on and unblocked. The
        /// rates a level set in its constructor are kept, since a game is cleared when it starts.
        /// </summary>
        public void Clear()
        {
            // Ninjas are flagged dead before the list is emptied, since the collision manager may
            // still refer to them.
            for (int i = 0; i < m_ninjas.Count; ++i)
            {
                m_ninjas[i].IsAlive = false;
            }
            m_ninjas.Clear();

            m_spawnNinjas = true;
            m_blockRandomNinjaSpawn = false;
            m_lastNinjaSpawn = null;
            m_elapsedMS = 0;
        }

        /// <summary>
        /// Drops the custom rates and re-enables every type, so each game starts from the types'
        /// own spawn chances. Levels set theirs in their constructors, so this has to run before
        /// that, never after.
        /// </summary>
        public void ResetSpawnRates()
        {
            m_customSpawnRates.Clear();
            m_disabledNinjas.Clear();
        }

        /// <summary>
        /// Runs the spawn timer and, when it is up, spawns one type drawn by weight.
        /// </summary>
        private void SpawnRandomNinja(GameTime gameTime, int gameLevel)
        {
            if (!m_spawnNinjas || m_blockRandomNinjaSpawn || m_spawnTimes == null || m_spawnTimes.Length == 0)
                return;

            // Level 1 reads entry 0; levels past the end of the table use its last entry.
            int spawnTime = m_spawnTimes[MathHelper.Clamp(gameLevel - 1, 0, m_spawnTimes.Length - 1)];
            if (spawnTime <= 0)
                return;

            m_elapsedMS += gameTime.ElapsedGameTime.Milliseconds;
            if (m_elapsedMS < spawnTime * 1000)
                return;

            m_elapsedMS = 0;

            List<NinjaType> types = new List<NinjaType>();
            List<int> rates = new List<int>();
            int total = 0;

            // The ordinary ninjas are numbered from WaterBalloon up to SnakeSummoner; Summoner
            // and FrogTounge only come out of other ninjas.
            for (NinjaType type = NinjaType.WaterBalloon; type <= NinjaType.SnakeSummoner; type++)
            {
                int rate = GetSpawnRate(type, gameLevel);
                if (rate > 0)
                {
                    types.Add(type);
                    rates.Add(rate);
                    total += rate;
                }
            }

            // Nothing can spawn at this level.
            if (total == 0)
                return;

            // For example, with rates 55 and 15 a roll of 0 to 54 picks the first type and 55 to
            // 69 the second.
            int roll = RandomNumbers.Rand.Next(total);
            for (int i = 0; i < types.Count; i++)
            {
                if (roll < rates[i])
                {
                    spawnNinja(types[i]);
                    return;
                }
                roll -= rates[i];
            }
        }

        /// <summary>
        /// The weight of a type for the next spawn: 0 when disabled, the custom rate when one is
        /// set, otherwise the type's own spawn chance.
        /// </summary>
        private int GetSpawnRate(NinjaType type, int gameLevel)
        {
            if (m_disabledNinjas.Contains(type))
                return 0;

            int customRate;
            if (m_customSpawnRates.TryGetValue(type, out customRate))
                return customRate;

            switch (type)
            {
                case NinjaType.MudCar:
                    return (int)MudCarNinja.GetSpawnChance(gameLevel);
                case NinjaType.ExtremeMudCar:
                    return (int)ExtremeMudCarNinja.GetSpawnChance(gameLevel);
                case NinjaType.Flame:
                    return (int)FlameNinja.GetSpawnChance(gameLevel);
                case NinjaType.Brawler:
                    return (int)BrawlerNinja.GetSpawnChance(gameLevel);
                case NinjaType.Dogs:
                    return (int)DogNinja.GetSpawnChance(gameLevel);
                case NinjaType.TrainedPigeons:
                    return (int)TrainedPigeonSquad.GetSpawnChance(gameLevel);
                case NinjaType.GlueBomb:
                    return (int)GlueBombNinja.GetSpawnChance(gameLevel);
                case NinjaType.Thief:
                    return (int)ThiefNinja.GetSpawnChance(gameLevel);
                case NinjaType.C4:
                    return (int)C4Ninja.GetSpawnChance(gameLevel);
                case NinjaType.Electric:
                    return (int)ElectricNinja.GetSpawnChance(gameLevel);
                case NinjaType.KiteBomber:
                    return (int)KiteBomberNinja.GetSpawnChance(gameLevel);
                case NinjaType.Assassin:
                    return (int)AssassinNinja.GetSpawnChance(gameLevel);
                case NinjaType.ThrowingStar:
                    return (int)ThrowingStarNinja.GetSpawnChance(gameLevel);
                case NinjaType.Sword:
                    return (int)SwordNinja.GetSpawnChance(gameLevel);
                case NinjaType.Clone:
                    return (int)CloneNinja.GetSpawnChance(gameLevel);
                case NinjaType.FrogSummoner:
                    return (int)FrogSummonerNinja.GetSpawnChance(gameLevel);
                case NinjaType.SnakeSummoner:
                    return (int)SummonerNinja.GetSpawnChance(gameLevel);
                default:
                    // The projectile-only types have no chance of their own; they come out only
                    // at a level's custom rate.
                    return (int)SpawnChance.None;
            }
        }

        /// <summary>
        /// Adds a ninja to the managed list and to the collision manager.
        /// </summary>
        private void AddNinja(Ninja ninja)
        {
            m_ninjas.Add(ninja);
            Entity e = ninja;
            Globals.collisionManager.addEntity(ref e);
            m_lastNinjaSpawn = ninja;
        }

        /// <summary>
        /// Throws the projectile a ninja type is named after, from one of the type's spawn points
        /// in Ninjas.xml; the balloon and the shuriken fly at the washing station, the smoke bomb
        /// bursts over it, the darts find the player themselves.
        /// </summary>
        private void ThrowProjectile(NinjaType type)
        {
            List<SpawnPoint> points = Data.GetNinjaData(type).SpawnPoints;
            Vector2 position = Vector2.Zero;
            if (points != null && points.Count > 0)
                position = points[RandomNumbers.Rand.Next(0, points.Count)].Position;

            Vector2 moveDirection = Vector2.Normalize(Waypoints.WashingStation - position);
            Projectile projectile = null;

            switch (type)
            {
                case NinjaType.WaterBalloon:
                    projectile = new WaterBalloon(position, moveDirection);
                    break;
                case NinjaType.SmokeBomb:
                    projectile = new SmokeBomb(position, Waypoints.WashingStation, Config.Projectiles.SmokeBomb.LifeSpan);
                    break;
                case NinjaType.Shuriken:
                    projectile = new Shuriken(position, moveDirection);
                    break;
                case NinjaType.BlowDart:
                    projectile = new BlowDart(position);
                    break;
                case NinjaType.PoisonBlowDart:
                    projectile = new PoisonDart(position);
                    break;
            }

            Globals.projectileManager.AddProjectile(ref projectile);
        }

        #endregion
    }
}
