/*
 * Spawns cars on a randomized timer, walks each car through a fixed route of waypoints by
 * switching its CarState, and removes cars once they are Done and stopped. Update drives one frame
 * in this order: pick the queue-entry chance from the owned upgrades, maybe spawn a car, update
 * every car, advance stopped cars to their next state in MoveCars, then remove finished cars in
 * ClearCars. The cars list is the shared state that both the state machine and the intersection
 * checks scan. carsInQueue gates spawning against CarLimit and changes only inside MoveCars and
 * EmptyQueue. The per-type lists are indexed in step with carTypes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CarWasher
{
    /// <summary>
    /// Container Class for the Car list. Also holds logic for
    /// spawning cars and moving cars.
    /// </summary>
    public class CarQueue
    {
        /// <summary>
        /// Hard cap on the queue size; it is also the default and the upper bound for carLimit.
        /// </summary>
        const int maxCars = 7;

        /// <summary>
        /// Percent chance (rolled against Rand.Next(100)) that a spawned car heads into the wash;
        /// recomputed at the start of every Update.
        /// </summary>
        int m_enterChance;

        /// <summary>
        /// Counts cars from the moment they switch to InQueue until they switch to Exiting, so cars
        /// still Spawned or Entering are not included when it is compared with CarLimit.
        /// </summary>
        int carsInQueue;

        /// <summary>
        /// Spawn interval in milliseconds; SpawnRandomCar compares m_elapsedMS against it.
        /// </summary>
        int m_spawnTime = 10000;
        /// <summary>
        /// Milliseconds accumulated toward the next spawn; it can start negative after a spawn
        /// because of the random jitter added in SpawnRandomCar.
        /// </summary>
        int m_elapsedMS;

        bool m_isQueueOpen = true;

        /// <summary>
        /// Every live car in spawn order, whether passing by, queued, washing or leaving.
        /// </summary>
        List<Car> cars = new List<Car>();

        int carLimit = maxCars;

        /// <summary>
        /// Holds InQueue cars from moving into the washer; read through PauseQueueMovement.
        /// </summary>
        bool pauseQueueMovement;
        /// <summary>
        /// Holds the Finished car at the washer, and through PauseQueueMovement also the queue
        /// behind it.
        /// </summary>
        bool pauseLeadCarMovement;

        /// <summary>
        /// Car list property.
        /// </summary>
        public List<Car> Cars
        {
            get { return cars; }
        }

        /// <summary>
        /// Disables and enables spawning of new Cars.
        /// </summary>
        public bool IsQueueOpen
        {
            get { return m_isQueueOpen; }
            set { m_isQueueOpen = value; }
        }

        /// <summary>
        /// Returns the Car that is actively being washed.
        /// </summary>
        /// <returns>Car that is actively being washed.</returns>
        public Car LeadCar
        {
            // Returns the first car in list order whose state is Washing, or null when no car is
            // being washed.
            get
            {
                Car leadCar = null;
                foreach (Car car in cars)
                {
                    if (car.State == CarState.Washing)
                    {
                        leadCar = car; 
                        break;
                    }
                }
                return leadCar;
            }
        }

        public int SpawnTime 
        { 
            get { return m_spawnTime; } 
            // The setter takes whole seconds and stores milliseconds, the unit the getter returns;
            // SpawnTime = 8 stores 8000.
            set { m_spawnTime = value * 1000; } 
        }

        /// <summary>
        /// Sets the max amount of cars in queue.
        /// </summary>
        public int CarLimit
        {
            get { return carLimit; }
            // Clamped to 1..maxCars, so setting 0 gives 1 and setting 10 gives 7.
            set { carLimit = MathHelper.Clamp(value, 1, maxCars); }
        }

        public bool PauseQueueMovement
        {
            // Pausing the lead car also pauses the queue, but the setter only writes the queue
            // flag, so setting this to false leaves the queue held while pauseLeadCarMovement is
            // true.
            get { return pauseQueueMovement || pauseLeadCarMovement; }
            set { pauseQueueMovement = value; }
        }

        public bool PauseLeadCarMovement
        {
            get { return pauseLeadCarMovement; }
            set { pauseLeadCarMovement = value; }
        }

        /// <summary>
        /// Car type definitions; the two lists below hold one entry per type at the same index, and
        /// VehicleType values are cast to these indexes.
        /// </summary>
        List<CarType> carTypes = new List<CarType>();
        /// <summary>
        /// Per-type switch that excludes a type from the weighted pick of cars that will enter the
        /// wash.
        /// </summary>
        List<bool> allowCarTypeInQueue = new List<bool>();
        /// <summary>
        /// Per-type weight that, when not null, replaces the level-based SpawnChances value in the
        /// weighted pick.
        /// </summary>
        List<int?> customEnterQueueChance = new List<int?>();

        /// <summary>
        /// Initializes a new instance of Queue.
        /// </summary>
        public CarQueue()
        {
            // The parallel lists are sized from this result, so they must be built after it.
            carTypes = Data.FillCarTypes();

            allowCarTypeInQueue = new List<bool>(carTypes.Count);
            customEnterQueueChance = new List<int?>(carTypes.Count);

            for (int i = 0; i < carTypes.Count; i++)
            {
                allowCarTypeInQueue.Add(true);
                customEnterQueueChance.Add(null);
            }

            // Starting at 8000 ms means that with the default 10000 ms interval the first car
            // spawns after about 2 seconds instead of a full interval.
            m_elapsedMS = 8000;
        }

        /// <summary>
        /// Returns the Car at the specified location in the queue.
        /// If there is no car at the specified location, returns null.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public Car GetCarInQueue(int position)
        {
            // Positions count only InQueue and Washing cars in list order; with states Spawned,
            // InQueue, Washing, InQueue, position 0 returns the second car, position 2 the fourth,
            // and position 3 returns null.
            int currPosition = 0;

            for (int i = 0; i < cars.Count; i++)
            {
                if (cars[i].State == CarState.InQueue || cars[i].State == CarState.Washing)
                {
                    if (position == currPosition)
                        return cars[i];
                    currPosition++;
                }
            }
            return null;
        }

        /// <summary>
        /// Draws the car meshes.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Car car in cars)
            {
                car.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Updates cars.
        /// </summary>
        public void Update(GameTime gameTime, int gameLevel)
        {
            // Each later upgrade check overrides the earlier one, so the last owned upgrade in
            // this order sets the chance regardless of which others are owned.
            m_enterChance = Config.Cars.TurnInRate_Default;
            if (Globals.upgradeManager.HasUpgrade(UpgradeType.Sign))
                m_enterChance = Config.Cars.TurnInRate_WithSignGuy;
            if (Globals.upgradeManager.HasUpgrade(UpgradeType.GiantSign))
                m_enterChance = Config.Cars.TurnInRate_WithGiantSign;
            if (Globals.upgradeManager.HasUpgrade(UpgradeType.Cheerleaders))
                m_enterChance = Config.Cars.TurnInRate_WithCheerleaders;
            if (Globals.upgradeManager.HasUpgrade(UpgradeType.BikiniCheerleaders))
                m_enterChance = Config.Cars.TurnInRate_WithBikiniCheerleaders;
            
	     // Spawn random car.
            SpawnRandomCar(gameTime, gameLevel);

            // Update all the cars.
            foreach (Car car in cars)
            {
                car.Update(gameTime);
            }

            // Move the cars if they need to be moved.
            MoveCars();

            // Clear out the dead cars.
            ClearCars();
        }

        public void DisableCarTypeFromEenteringQueue(VehicleType type)
        {
            // The enum value is used directly as an index, so VehicleType order must match the
            // order of carTypes.
            allowCarTypeInQueue[(int)type] = false;
        }

        public void EnableCarTypeToEnterQueue(VehicleType type)
        {
            allowCarTypeInQueue[(int)type] = true;
        }

        public void SetCustomSpawnChance(VehicleType type, int spawnChance)
        {
            // The value is a relative weight in SpawnRandomCar's pick among entering cars, not the
            // percent chance that a car enters at all; ResetCarQueue sets it back to null.
            customEnterQueueChance[(int)type] = spawnChance;
        }

        public void EmptyQueue()
        {
            // Each car is marked dead before the list is cleared, the same way ClearCars removes a
            // car; SpawnCar also registered each car with the collision manager.
            for (int i = 0; i < cars.Count; i++)
                cars[i].IsAlive = false;

            cars.Clear();

            carsInQueue = 0;
        }

        public void ResetCarQueue()
        {
            EmptyQueue();

            // Returns every type to allowed with no custom weight, undoing the Disable and
            // SetCustomSpawnChance calls.
            for (int i = 0; i < carTypes.Count; i++)
            {
                allowCarTypeInQueue[i] = true;
                customEnterQueueChance[i] = null;
            }

            carLimit = maxCars;
            pauseLeadCarMovement = false;
            pauseQueueMovement = false;
            m_isQueueOpen = true;

            // Same head start as the constructor, so a reset level again sees its first car after
            // about 2 seconds at the default interval.
            m_elapsedMS = 8000;
        }

        void MoveCars()
        {
            // Only stopped cars change state, so each waypoint list runs to its end before the
            // next transition. Routes: Spawned, then MovingEast or MovingWest1, then
            // EastIntersection, then Done or MovingWest2, then WestIntersection then Done, or
            // Entering, InQueue, Washing, Finished, Exiting, Done.
            foreach (Car car in cars)
            {
                // Move the cars.
                if (!car.IsMoving)
                {
                    // A continue inside this switch skips to the next car, leaving this car in its
                    // current state to retry on the next Update.
                    switch (car.State)
                    {
                        case CarState.Entering:
                            // The car waits on its entrance point until no car is in the west
                            // intersection and, for an east-facing car, none is in MovingWest2.
                            if (!isWestIntersectionClear(car))
                                continue;

                            Queue<Vector2> enteringCarLocation = new Queue<Vector2>();
                            enteringCarLocation.Enqueue(Waypoints.CarwashPoint4);   // Give it one middle point to hit before going to the end point
                            enteringCarLocation.Enqueue(Waypoints.CarwashPoint7); // Give it the end point.
                            car.MoveTo(enteringCarLocation, 2);
                            car.State = CarState.InQueue;
                            // Counted only here, so a car starts to count against CarLimit when it
                            // starts the two-waypoint drive into the line.
                            carsInQueue++;
                            break;

                        case CarState.Exiting:
                            if (!isEastIntersectionClear())
                                continue;

                            Queue<Vector2> exitingCarLocation = new Queue<Vector2>();
                            exitingCarLocation.Enqueue(Waypoints.ExitPoint2);
                            exitingCarLocation.Enqueue(Waypoints.EndPointEast);
                            car.MoveTo(exitingCarLocation, 4);
                            // Done cars are removed by ClearCars only after they stop at
                            // EndPointEast.
                            car.State = CarState.Done;
                            break;

                        case CarState.Finished:
                            // Don't allow cars to leave if queues are paused
                            if (pauseLeadCarMovement)
                                continue;

                            Queue<Vector2> finishedCarLocation = new Queue<Vector2>();
                            finishedCarLocation.Enqueue(Waypoints.ExitPoint1);
                            car.MoveTo(finishedCarLocation, 2);
                            car.State = CarState.Exiting;
                            // The car stops counting against CarLimit as soon as it starts to pull
                            // away from the washer.
                            carsInQueue--;
                            break;

                        case CarState.InQueue:
                            // This is true when some car is already in the Washing state; only one
                            // car is washed at a time.
                            bool isWasherBusy = false;

                            foreach (Car checkCar in cars)
                            {
                                if (checkCar.State == CarState.Washing)
                                {
                                    isWasherBusy = true;
                                    break;
                                }
                            }
                            
                            // Cars are visited in list order, so the earliest-spawned stopped
                            // InQueue car is the first to reach the washer.
                            if (isWasherBusy || PauseQueueMovement)
                                continue;

                            // The state is set before the loop moves to the next car, so a later
                            // InQueue car in the same pass sees the washer as busy and waits.
                            car.State = CarState.Washing;
                            Queue<Vector2> washingCarLocation = new Queue<Vector2>();
                            washingCarLocation.Enqueue(Waypoints.WashingStation);
                            car.MoveTo(washingCarLocation, 2);
                            break;

                        case CarState.Spawned:
                            // A 50/50 pick of the spawn side; SpawnCar placed the car at
                            // SpawnPointWest and this relocates it.
                            if (RandomNumbers.Rand.Next(0, 100) < 50)
                            {
                                // Only west-side spawns use WillEnterQueue here; east-side spawns
                                // decide at MovingWest2 after crossing the east intersection.
                                car.SetLocation(Waypoints.SpawnPointWest);
                                
                                Queue<Vector2> spawnedCarLocation = new Queue<Vector2>();

                                if (car.WillEnterQueue)
                                {
                                    spawnedCarLocation.Enqueue(Waypoints.CarwashEntranceEast); // Give it the end point.
                                    car.State = CarState.Entering;
                                }
                                else
                                {
                                    spawnedCarLocation.Enqueue(Waypoints.EastIntersection_EastEntrance);
                                    car.State = CarState.MovingEast;

                                    Sound.SoundManager.PlayCue("CarDrivingBy");
                                }

                                car.MoveTo(spawnedCarLocation, 4);
                            }
                            else
                            {
                                // East-side spawns always head west first, whether or not they
                                // will enter the wash.
                                car.SetLocation(Waypoints.SpawnPointEast);

                                Queue<Vector2> spawnedCarLocation = new Queue<Vector2>();
                                spawnedCarLocation.Enqueue(Waypoints.EastIntersection_WestEntrance);
                                car.MoveTo(spawnedCarLocation, 4);
                                car.State = CarState.MovingWest1;

                                Sound.SoundManager.PlayCue("CarDrivingBy");
                            }
                            break;

                        case CarState.MovingEast:
                            Queue<Vector2> movingEast = new Queue<Vector2>();
                            movingEast.Enqueue(Waypoints.EastIntersection_EastExit);
                            car.MoveTo(movingEast, 4);
                            // Both MovingEast and MovingWest1 lead into EastIntersection, where
                            // the car's Direction picks the branch.
                            car.State = CarState.EastIntersection;
                            break;

                        case CarState.MovingWest1:
                            Queue<Vector2> movingWest = new Queue<Vector2>();
                            movingWest.Enqueue(Waypoints.EastIntersection_WestExit);
                            car.MoveTo(movingWest, 4);
                            car.State = CarState.EastIntersection;
                            break;

                        case CarState.MovingWest2:
                            Queue<Vector2> movingWest2 = new Queue<Vector2>();

                            // Cars from the east side that will be washed turn in here through
                            // CarwashEntranceWest; the others continue west past the wash.
                            if (car.WillEnterQueue)
                            {
                                movingWest2.Enqueue(Waypoints.CarwashEntranceWest);
                                car.State = CarState.Entering;
                            }
                            else
                            {
                                movingWest2.Enqueue(Waypoints.WestIntersection_WestExit);
                                car.State = CarState.WestIntersection;
                            }
                            car.MoveTo(movingWest2, 4);
                            break;

                        case CarState.EastIntersection:
                            Queue<Vector2> eastIntersection = new Queue<Vector2>();

                            if (car.Direction == Direction.East)
                            {
                                // If the car is facing east and on the east branch then that means it is moving east and will leave the car wash
                                eastIntersection.Enqueue(Waypoints.EndPointEast);
                                car.State = CarState.Done;
                            }
                            else
                            {
                                // Otherwise it is moving west and will go into the car wash queue or continue to the west branch
                                eastIntersection.Enqueue(Waypoints.WestIntersection_WestEntrance);
                                car.State = CarState.MovingWest2;
                            }
                            car.MoveTo(eastIntersection, 4);
                            break;

                        case CarState.WestIntersection:
                            Queue<Vector2> westIntersection = new Queue<Vector2>();
                            westIntersection.Enqueue(Waypoints.EndPointWest);
                            car.MoveTo(westIntersection, 4);
                            // Both WestIntersection and EastIntersection end at a map edge point,
                            // after which ClearCars removes the car.
                            car.State = CarState.Done;
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Checks if the inner east intersection right is clear.
        /// </summary>
        /// <returns>True if clear; False if not.</returns>
        private bool isEastIntersectionClear()
        {
            // Check the move cars
            for (int i = 0; i < cars.Count; i++)
            {
                // Any car crossing or heading into the east intersection blocks an Exiting car
                // from pulling onto the road.
                if (cars[i].State == CarState.EastIntersection || cars[i].State == CarState.MovingEast || cars[i].State == CarState.MovingWest1)
                    return false;
            }

            // check the ninjas
            foreach (Ninjas.BaseCarNinja ninja in Globals.ninjaManager.GetNinjas<Ninjas.BaseCarNinja>())
            {
                // A car ninja blocks only when it is within 500 units of both exit points at once.
                if (Vector2.Distance(ninja.Position, Waypoints.ExitPoint1) <= 500 && Vector2.Distance(ninja.Position, Waypoints.ExitPoint2) <= 500)
                    return false;
            }
        
            return true;
        }

        /// <summary>
        /// Checks if the west intersection right is clear.
        /// </summary>
        /// <returns>True if clear; False if not.</returns>
        private bool isWestIntersectionClear(Car car)
        {
            for (int i = 0; i < cars.Count; i++)
            {
                // Any car in the west intersection blocks; a car in MovingWest2 blocks only when
                // the entering car faces east.
                if (cars[i].State == CarState.WestIntersection || (cars[i].State == CarState.MovingWest2 && car.Direction == Direction.East))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Clears out cars that have finished washing.
        /// </summary>
        private void ClearCars()
        {
            int i = 0;

            // The index advances only when nothing was removed, so after RemoveAt the car that
            // shifted into slot i is checked instead of skipped.
            while (i < cars.Count)
            {
                if (!cars[i].IsMoving && cars[i].State == CarState.Done)
                {
                    cars[i].IsAlive = false;
                    cars.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Spawns cars at a steady rate.
        /// </summary>
        private void SpawnRandomCar(GameTime gameTime, int gameLevel)
        {
            // At level 0 an extra 20 ms is added per call, so spawns come sooner than the game
            // time alone would give.
            m_elapsedMS += gameTime.ElapsedGameTime.Milliseconds;
            
            if (gameLevel == 0)
                m_elapsedMS += 20;

            bool willEnter = false;

            // After a spawn the counter restarts at a random offset in [-spawnTime/2,
            // spawnTime/2), so with 10000 ms the next car comes 5000 to 15000 ms later.
            if (m_elapsedMS >= m_spawnTime)
            {
                m_elapsedMS = 0;
                m_elapsedMS += RandomNumbers.Rand.Next((int)(m_spawnTime * -0.5f), (int)(m_spawnTime * 0.5f));

                List<CarType> usableCars = new List<CarType>();

                CarType theCar = carTypes[0];

                // Negative levels match neither branch and spawn carTypes[0] as a passing car.
                if (gameLevel > 0)
                {
                    if (m_isQueueOpen && carsInQueue < CarLimit)
                    {
                        // An empty queue forces the car to enter, so an open wash with room never
                        // stays empty after a spawn.
                        if (RandomNumbers.Rand.Next(100) < m_enterChance || carsInQueue == 0)
                        {
                            willEnter = true;
                            List<int> totalSpawnChances = new List<int>();

                            for (int i = 0; i < carTypes.Count; i++)
                            {
                                // car type is unlocked and is allowed to enter queue (leftover from tutorial)
                                if (carTypes[i].StartingLevel <= gameLevel && allowCarTypeInQueue[i])
                                {
                                    usableCars.Add(carTypes[i]);

                                    // The level picks a weight from SpawnChances, clamped to its
                                    // last entry; with three entries, level 5 uses index 2.
                                    int index = gameLevel < usableCars[usableCars.Count - 1].SpawnChances.Count ? gameLevel : usableCars[usableCars.Count - 1].SpawnChances.Count - 1;
                                    // account for custome spawn chance
                                    if (customEnterQueueChance[i] != null)
                                        totalSpawnChances.Add((int)customEnterQueueChance[i]);
                                    else
                                        totalSpawnChances.Add((int)usableCars[usableCars.Count - 1].SpawnChances[index]);
                                }
                            }

                            float total = 0;
                            for (int i = 0; i < totalSpawnChances.Count; i++)
                                total += totalSpawnChances[i];

                            // Makes running percentages; integer truncation can leave the last
                            // total below 100. With weights 1,1,1 the totals are 33, 66, 99, so a
                            // roll of 99 still hits the last, and a roll above the final total
                            // takes the last usable car too.
                            totalSpawnChances[0] = (int)((totalSpawnChances[0] / total) * 100);
                            // Weights 50, 30, 20 give running totals 50, 80, 100, so rolls 0 to 50
                            // pick the first type, 51 to 80 the second and 81 to 99 the third.
                            for (int i = 1; i < totalSpawnChances.Count; i++)
                                totalSpawnChances[i] = (int)((totalSpawnChances[i] / total) * 100) + totalSpawnChances[i - 1];

                            int randomNum = RandomNumbers.Rand.Next(100);
                            for (int i = 0; i < totalSpawnChances.Count; i++)
                            {
                                // The extra i == last test picks the last usable type when a roll
                                // lands above a total that truncation left below 99.
                                if (randomNum <= totalSpawnChances[i] || i == totalSpawnChances.Count - 1)
                                {
                                    theCar = usableCars[i];
                                    break;
                                }
                            }
                        }                       
                    }
                    
                    // Cars that will not enter are chosen uniformly from all types, ignoring
                    // StartingLevel and the allow list.
                    if (!willEnter)
                    {
                        foreach(CarType car in carTypes)
                        {
                            usableCars.Add(car);
                        }
                        theCar = usableCars[RandomNumbers.Rand.Next(0, usableCars.Count)];
                    }
                }
                else if (gameLevel == 0)
                {
                    willEnter = false;

                    foreach (CarType car in carTypes)
                    {
                        usableCars.Add(car);
                    }
                    theCar = usableCars[RandomNumbers.Rand.Next(0, usableCars.Count)];
                }

                // Exactly one car is spawned per elapsed interval, whichever branch chose it.
                SpawnCar(theCar, willEnter);
            }
        }

        /// <summary>
        /// Sub-Routine for spawning cars.
        /// </summary>
        /// <param name="carType"></param>
        private void SpawnCar(CarType carType, bool willEnterQueue)
        {
            // Add increments to the cars array.
            cars.Add(new Car(carType.Name, RandomNumbers.Rand.Next(carType.MinFilth, carType.MaxFilth)));

            // Set the state of the created car.
            cars[cars.Count - 1].WillEnterQueue = willEnterQueue;
            // Spawned is the state MoveCars picks up on the next Update to choose a side and a
            // route.
            cars[cars.Count - 1].State = CarState.Spawned;
            cars[cars.Count - 1].SetLocation(Waypoints.SpawnPointWest);

            Entity e = cars[cars.Count - 1];
            // The car is passed to the collision manager as an Entity through a local, because a
            // ref argument must be a variable of the parameter's exact type.
            Globals.collisionManager.addEntity(ref e);
        }

        public void SpawnCar(VehicleType type)
        {
            // Bypasses the timer and always makes an entering car, but obeys the open flag,
            // CarLimit and the type range; a rejected call does nothing.
            if (m_isQueueOpen && carsInQueue < CarLimit && (int)type < carTypes.Count)
                SpawnCar(carTypes[(int)type], true);
        }
    }
}
