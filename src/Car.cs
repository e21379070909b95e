/*
 * Models one car at the wash: it follows a queue of waypoints, turns to face the way it moves, and
 * shows a sprite frame chosen by facing, cleanliness band and frame order. It also tracks a dirt
 * score that tools lower. Each frame, Update times the wait while washing and lets the band follow
 * the score only once every side has had enough cleaning. It then advances movement, and Draw
 * advances the animation. CleanCar applies tools, FinishCar pays once, and DestroyCar makes the
 * band permanently Destroyed. The per-type numbers come from the car data loaded in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Graphics;
using CarWasher.Projectiles;
using CarWasher.Sound;
using CarWasher.StateManagement;

namespace CarWasher
{
    public class Car : Entity
    {
        //Levels at which car spawns
        protected int m_startingLevel;

        //Used to track if the car will need to enter the washing area, or just "warp in"
        //The case that it doesn't need to enter queue will be in when the car is selected
        //to appear from another spot
        protected bool m_willEnterQueue;

        /// <summary>
        /// Frame rectangles laid out by facing, then cleanliness band, then frame order; slots the
        /// data did not fill keep the default Rectangle.Empty. Example with 4 bands and 3 frames:
        /// facing 2, band 1, frame 0 is index 2*12 + 1*3 + 0 = 27.
        /// </summary>
        protected Rectangle[] m_animation;
        protected int m_currentFrameIndex;
        protected int m_numAnimFrames;
        protected int m_numDirections;
        /// <summary>
        /// Position within the current facing and band's frames, from 0 to m_numAnimFrames - 1,
        /// moved up and down by animate.
        /// </summary>
        protected int m_animSequence;
        /// <summary>
        /// Frames advance only once m_frameTimeMS reaches this delay, set to 200 ms in the
        /// constructor.
        /// </summary>
        protected int m_frameDelayMS;
        protected int m_frameTimeMS;
        private int m_numCleanliness;
        private bool m_hasPayed;

        /// <summary>
        /// Returns true if the car was too clean before the player could leave.
        /// Player only recieves half pay for this car.
        /// </summary>
        public bool IsHalfPay { get { return m_halfPay; } }
        public int StartingLevel { get { return m_startingLevel; } }
        public bool WillEnterQueue { get { return m_willEnterQueue; } set { m_willEnterQueue = value; } }

        public CarState State { get { return state; } set { state = value; } }
        public bool HasPayed { get { return m_hasPayed; } set { m_hasPayed = value; } }

        private Cleanliness startingCleanliness = Cleanliness.Clean;
        private Cleanliness currentCleanliness = Cleanliness.Clean;
        /// <summary>
        /// Cleaning power received on each side since the last band change, filled by CleanSide: 0
        /// north, 1 south, 2 east, 3 west.
        /// </summary>
        private float[] sideScores = new float[4];
        /// <summary>
        /// Set by Update when the washing wait reaches acceptableTime; FinishCar then halves the
        /// pay.
        /// </summary>
        private bool m_halfPay;
        public Cleanliness Cleanliness { get { return currentCleanliness; } }
        public float CleanlinessValue { get { return currentCleanlinessScore; } }
        /// <summary>
        /// Dirt score, where 0 is cleanest, mapped to a band by SetCleanliness. ModifyCleanliness
        /// keeps it within 0 to 1000, while CleanCar lowers it with no bound.
        /// </summary>
        private float currentCleanlinessScore;
        private float startingCleanlinessScore;
        /// <summary>
        /// Pay for Clean, ReallyClean and SparklingClean in that order, read by FinishCar.
        /// </summary>
        private int[] worth = new int[3];
        /// <summary>
        /// Seconds of standing still while Washing before half pay; at 1.5 times this the wash
        /// ends.
        /// </summary>
        private float acceptableTime;
        private float elapsedTime;
        private int destructionCost;
        public Direction Direction { get { return direction; } }
        /// <summary>
        /// Per-update movement vector of length moveSpeed, aimed at endLocation.
        /// </summary>
        Vector2 step = Vector2.Zero;
        Vector2 endLocation = Vector2.Zero;
        int moveSpeed;
        bool isMoving = false;
        bool isIdling;
        public Vector2 Center { get { return m_sprite.Center; } }
        Direction direction = Direction.Invalid;
        /// <summary>
        /// Holds the caller's own queue; move dequeues from it, so the caller sees it shrink.
        /// </summary>
        Queue<Vector2> waypoints;
        private CarState state;
        /// <summary>
        /// Ping-pong direction of m_animSequence in animate.
        /// </summary>
        bool sequenceForward = true;

        public Car(string type, int StartingCleanlinessScore)
            : base(EntityType.Car)
        {
            m_hasPayed = false;
            m_frameDelayMS = 200;
            startingCleanlinessScore = StartingCleanlinessScore;
            currentCleanlinessScore = startingCleanlinessScore;
            // SetCleanliness reads currentCleanliness, still the default Clean here, so it maps
            // the score rather than returning Destroyed.
            startingCleanliness = SetCleanliness();
            currentCleanliness = startingCleanliness;
            // acceptableTime is derived from startingCleanlinessScore, so the score must be set
            // before this call.
            InitializeData(type);
        }

        public bool IsMoving
        {
            get
            {
                // Queued waypoints count as moving. Between reaching one waypoint and starting the
                // next, isMoving is briefly false, but the car still reports moving.
                if (!isMoving)
                {
                    if (waypoints != null && waypoints.Count > 0)
                        return true;
                    return false;
                }
                return true;
            }
        }

        public bool IsIdling
        {
            get
            {
                // True whenever the car is not stepping. A stepping car reports idle only after
                // MoveBack sets isIdling.
                return !isMoving || isIdling;
            }
        }

        public void Face(Direction newDirection)
        {
            // Restarts the sequence at the first frame of the new facing in the current band.
            m_animSequence = 0;
            this.direction = newDirection;
            m_sprite.CurrentFrame = m_animation[(int)(this.direction) * m_numCleanliness * m_numAnimFrames + ((int)currentCleanliness *
                m_numAnimFrames) + m_animSequence];
        }

        /// <summary>
        /// Walks the car to different waypoints
        /// </summary>
        /// <param name="waypoints">The points to reach.</param>
        public void MoveTo(Queue<Vector2> waypoints, int speed)
        {
            // An empty queue is ignored, leaving any earlier route in place.
            if (waypoints.Count > 0)
            {
                this.waypoints = waypoints;
                // Heads for the first point now; move takes the rest one at a time as each is
                // reached.
                MoveTo(waypoints.Dequeue(), speed);
            }
        }

        public void SetLocation(Vector2 location)
        {
            // Sets the last position to the sprite's new top-left, so the jump reads as no
            // movement to animate's distance check.
            m_lastPosition = location - (m_sprite.Center - m_sprite.Position);
            m_sprite.Center = location;
        }

        public override void Update(GameTime gameTime)
        {
            // Recorded before move, so animate can compare it with the position after this
            // update's step.
            m_lastPosition = m_sprite.Position;
            m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

            if (State == CarState.Washing && !IsMoving)
            {
                // Milliseconds converted to seconds; the wait counts only while washing and fully
                // stopped.
                elapsedTime += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                // The first crossing of acceptableTime honks and sets half pay; later updates
                // reach the else branch, which ends the wash at 1.5 times. Example: acceptableTime
                // 20 gives a horn at 20 s, then Finished and a second horn at 30 s.
                if (elapsedTime >= acceptableTime && !m_halfPay)
                {
                    SoundManager.PlayCue("CarHorn");
                    m_halfPay = true;
                }
                else if (elapsedTime >= acceptableTime * 1.5f)
                {
                    State = CarState.Finished;
                    SoundManager.PlayCue("CarHorn");
                }
            }

            // The score may have moved into another band. Until each of the four sides has 10
            // cleaning power, the score is pushed back to the lower bound of the current band.
            // Example: Clean at 105, cleaned by 10 to 95 with the west side at 4, resets to 100.
            // Once every side has 10, the new band is taken and the side tallies restart.
            if (currentCleanliness != SetCleanliness())
            {
                if (sideScores[0] < 10 || sideScores[1] < 10 || sideScores[2] < 10 || sideScores[3] < 10)
                {
                    SetCleanlinessScore(currentCleanliness);
                }
                else
                {
                    currentCleanliness = SetCleanliness();
                    sideScores[0] = 0;
                    sideScores[1] = 0;
                    sideScores[2] = 0;
                    sideScores[3] = 0;
                }
            }

            // Movement runs after m_lastPosition was taken and after the cleanliness check.
            move();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Animation advances at draw time, using the frame time Update accumulated.
            animate();
            base.Draw(spriteBatch);
        }

        public ToolType GetRequiredTool()
        {
            // The numeric test runs first, so it decides for every band valued 3 or less; each
            // named band after it maps to one tool, and any other band gets ToolType.None.
            if ((int)currentCleanliness <= 3)
            {
                return ToolType.Sprayer;
            }
            else if (currentCleanliness == Cleanliness.SlightlyDirty)
            {
                return ToolType.Scrubber;
            }
            else if (currentCleanliness == Cleanliness.Clean)
            {
                return ToolType.Polisher;
            }
            else if (currentCleanliness == Cleanliness.ReallyClean)
            {
                return ToolType.Waxer;
            }
            else
                return ToolType.None;
        }

        public bool CleanCar(ToolType type, float cleaningPower, Vector2 playerPosition)
        {
            // A wrong tool changes nothing and returns false.
            if (GetRequiredTool() == type)
            {
                CleanSide(cleaningPower, playerPosition);
                // Example: score 150 with power 10 becomes 140; Update then decides whether the
                // band may change.
                currentCleanlinessScore -= cleaningPower;
                return true;
            }
            return false;
        }

        private void CleanSide(float cleaningPower, Vector2 playerPosition)
        {
            // Positions must match one of the four exactly; any other position still lowers the
            // score in CleanCar but credits no side.
            if (playerPosition == Data.NorthPlayerPosition)
            {
                sideScores[0] += cleaningPower;
            }
            else if (playerPosition == Data.SouthPlayerPosition)
            {
                sideScores[1] += cleaningPower;
            }
            else if (playerPosition == Data.EastPlayerPosition)
            {
                sideScores[2] += cleaningPower;
            }
            else if (playerPosition == Data.WestPlayerPosition)
            {
                sideScores[3] += cleaningPower;
            }
            return;
        }

        public bool FinishCar()
        {
            // Pays only once, only for a band valued 5 or more, and never for a destroyed car;
            // otherwise returns false and leaves the state alone.
            if ((int)currentCleanliness >= 5 && currentCleanliness != CarWasher.Cleanliness.Destroyed && !m_hasPayed)
            {
                State = CarState.Finished;

                // The Clean rate is the default; ReallyClean and SparklingClean replace it.
                int moneyGiven = worth[0];

                if (currentCleanliness == CarWasher.Cleanliness.ReallyClean)
                    moneyGiven = worth[1];
                else if (currentCleanliness == CarWasher.Cleanliness.SparklingClean)
                    moneyGiven = worth[2];

                // Integer halving rounds down, so 75 becomes 37.
                if (m_halfPay)
                    moneyGiven /= 2;

                Globals.player.Money += moneyGiven;
                SoundManager.PlayCue("GetCash");

                m_hasPayed = true;
                return true;
            }

            return false;
        }

        public void TempMove(int steps)
        {
            // Shifts by whole steps of the current movement vector without checking endLocation,
            // so it can pass the target.
            m_sprite.Position += (step * steps);
        }

        public void ModifyCleanliness(float cleanliness)
        {
            // A positive value dirties and a negative one cleans. The band is set at once,
            // skipping Update's per-side hold. Destroyed stays Destroyed, since SetCleanliness
            // returns it unchanged.
            currentCleanlinessScore = MathHelper.Clamp(currentCleanlinessScore + cleanliness, 0.0f, 1000.0f);
            currentCleanliness = SetCleanliness();
        }

        public void DestroyCar()
        {
            // The explosion is placed at the sprite's center and keeps a reference to this car.
            Projectile explosion = new CarExplosion(Sprite.Center, this);
            Globals.projectileManager.AddProjectile(ref explosion);
            SoundManager.PlayCue("SmallExplosion");
            SoundManager.PlayCue("Pickpocket");
            Globals.player.Money -= destructionCost;
            // Destroyed persists: SetCleanliness keeps returning it, and FinishCar refuses to pay.
            currentCleanliness = Cleanliness.Destroyed;
        }

        private void animate()
        {
            // Frame time keeps building until the delay is reached; the sequence then steps only
            // if the car moved more than one pixel since the last update.
            if (m_frameTimeMS < m_frameDelayMS)
                return;

            // Ping-pongs the sequence, for example 0,1,2,1,0. It turns at numAnimFrames or at an
            // empty rectangle, meaning a frame the data did not supply. m_currentFrameIndex is first
            // set to the current frame of this facing and band, so ±1 is the slot being stepped to.
            if (isMoving && Vector2.Distance(m_lastPosition, m_sprite.Position) > 1)
            {
                m_currentFrameIndex = (int)(this.direction) * m_numCleanliness * m_numAnimFrames + ((int)currentCleanliness *
                    m_numAnimFrames) + m_animSequence;

                if (sequenceForward)
                {
                    m_animSequence++;
                    if (m_animSequence >= m_numAnimFrames || m_animation[m_currentFrameIndex + 1].IsEmpty)
                    {
                        m_animSequence--;
                        sequenceForward = false;
                    }
                }

                if (!sequenceForward)
                {
                    m_animSequence--;
                    if (m_animSequence < 0 || m_animation[m_currentFrameIndex - 1].IsEmpty)
                    {
                        m_animSequence++;
                        sequenceForward = true;
                    }
                }
            }

            // Rebuilt with the updated m_animSequence. When the car did not move, this redraws the
            // same slot for the current facing and band, so a band change shows at once.
            m_currentFrameIndex = (int)(this.direction) * m_numCleanliness * m_numAnimFrames + ((int)currentCleanliness *
                m_numAnimFrames) + m_animSequence;
            m_sprite.CurrentFrame = m_animation[m_currentFrameIndex];
            // Zeroed rather than reduced by the delay, so any excess time is dropped.
            m_frameTimeMS = 0;
        }

        private void move()
        {
            if (isMoving)
            {
                // Steps are moveSpeed long, so stopping once within moveSpeed avoids overshooting.
                // Example: 25 pixels away at speed 10 steps to 15, then to 5, then snaps to the
                // end.
                if (Vector2.Distance(m_sprite.Center, endLocation) > moveSpeed)
                {
                    m_sprite.Position += step;
                }
                else
                {
                    // Snaps onto the waypoint; the next waypoint is only taken on the following
                    // update.
                    SetLocation(endLocation);
                    isMoving = false;
                    isIdling = true;
                }
            }
            else if (waypoints != null && waypoints.Count > 0)
            {
                // Reuses the previous speed for the rest of the route.
                MoveTo(waypoints.Dequeue(), moveSpeed);
            }
            else
            {
                isMoving = false;
                isIdling = true;
            }
        }

        private void MoveTo(Vector2 location, int speed)
        {
            // Speed is clamped to 1 to 10 pixels per update: 15 becomes 10, and 0 or less becomes
            // 1.
            if (speed > 10)
                speed = 10;
            else if (speed <= 0)
                speed = 1;

            Vector2 dir = location - m_sprite.Center;

            moveSpeed = speed;
            // Normalizing makes the step exactly moveSpeed long whatever the distance.
            step = Vector2.Normalize(dir) * moveSpeed;
            isMoving = true;
            isIdling = false;
            endLocation = location;

            // TurnCar reads the new step, so it must come after the assignment.
            TurnCar();
        }

        public override void MoveBack()
        {
            base.MoveBack();
            // Marks the car idle, so IsIdling reports true even while isMoving stays set.
            isIdling = true;
        }

        /// <summary>
        /// Takes the current movement step of the car and turns it in a direction
        /// </summary>
        private void TurnCar()
        {
            // Angle of the step from 0 to 2π, with positive Y as south to match the direction
            // constants below.
            double angle = 0;

            double offAngle = Math.Atan(0.17751479289940827);
            double stepY = step.Y;
            double stepX = step.X;
            double south = Math.PI / 2;
            double north = 3 * Math.PI / 2;
            double east = 0;
            double west = Math.PI;
            double eigth = Math.PI / 4;

            //quad1
            if (stepX > 0 && stepY >= 0)
            {
                angle = Math.Atan(stepY / stepX);
            }
            //quad4

            else if (stepX > 0 && stepY < 0)
            {
                angle = (2 * Math.PI) + Math.Atan(stepY / stepX);
            }
            //quad2quad3
            else if (stepX < 0)
            {
                // Negative X covers both left quadrants; adding π puts them between π/2 and 3π/2.
                angle = Math.PI + Math.Atan(stepY / stepX);
            }
            //vertical positive
            else if (stepX == 0 && stepY > 0)
            {
                // A step with both parts zero matches no branch and leaves angle at 0.
                angle = Math.PI / 2;
            }
            //vertical negative
            else if (stepX == 0 && stepY < 0)
            {
                angle = (3 * Math.PI / 2);
            }
            // Skews every angle by the same small offset before bucketing; angles that end up near
            // two pi wrap round to the east bucket near zero.
            angle += offAngle;
            // Each facing owns ±π/4 around its axis. The limits are strict, so an angle exactly on
            // a boundary matches no facing and the old one stays.
            if (angle > (2 * Math.PI) - eigth)
                angle -= 2 * Math.PI;

            //north
            if ((north - eigth) < angle && angle < (north + eigth))
            {
                Face(Direction.North);
            }
            else if ((east - eigth) < angle && angle < (east + eigth))
            {
                Face(Direction.East);
            }
            else if ((south - eigth) < angle && angle < (south + eigth))
            {
                Face(Direction.South);
            }
            else if ((west - eigth) < angle && angle < (west + eigth))
            {
                Face(Direction.West);
            }
        }

        /// <summary>
        /// Returns a band without assigning it: below 1 SparklingClean, 1 ReallyClean, 100 Clean,
        /// 200 SlightlyDirty, 400 ModeratelyDirty, 500 VeryDirty, 650 ExtremelyDirty, and 800 and
        /// up RidiculouslyDirty, each lower bound inclusive.
        /// </summary>
        private Cleanliness SetCleanliness()
        {
            if (currentCleanliness == Cleanliness.Destroyed)
            {
                return Cleanliness.Destroyed;
            }

            if (currentCleanlinessScore < 1)
            {
                return Cleanliness.SparklingClean;
            }
            else if (1 <= currentCleanlinessScore && currentCleanlinessScore < 100)
            {
                return Cleanliness.ReallyClean;
            }
            else if (100 <= currentCleanlinessScore && currentCleanlinessScore < 200)
            {
                return Cleanliness.Clean;
            }
            else if (200 <= currentCleanlinessScore && currentCleanlinessScore < 400)
            {
                return Cleanliness.SlightlyDirty;
            }
            else if (400 <= currentCleanlinessScore && currentCleanlinessScore < 500)
            {
                return Cleanliness.ModeratelyDirty;
            }
            else if (500 <= currentCleanlinessScore && currentCleanlinessScore < 650)
            {
                return Cleanliness.VeryDirty;
            }
            else if (650 <= currentCleanlinessScore && currentCleanlinessScore < 800)
            {
                return Cleanliness.ExtremelyDirty;
            }
            else
            {
                return Cleanliness.RidiculouslyDirty;
            }
        }

        private void SetCleanlinessScore(Cleanliness cleanliness)
        {
            // Sets the score to the lower bound of the given band, the inverse of SetCleanliness;
            // Destroyed or any other band falls to the default of 1000.
            switch (cleanliness)
            {
                case Cleanliness.SparklingClean:
                    currentCleanlinessScore = 0;
                    break;
                case Cleanliness.ReallyClean:
                    currentCleanlinessScore = 1;
                    break;
                case Cleanliness.Clean:
                    currentCleanlinessScore = 100;
                    break;
                case Cleanliness.SlightlyDirty:
                    currentCleanlinessScore = 200;
                    break;
                case Cleanliness.ModeratelyDirty:
                    currentCleanlinessScore = 400;
                    break;
                case Cleanliness.VeryDirty:
                    currentCleanlinessScore = 500;
                    break;
                case Cleanliness.ExtremelyDirty:
                    currentCleanlinessScore = 650;
                    break;
                case Cleanliness.RidiculouslyDirty:
                    currentCleanlinessScore = 800;
                    break;
                default:
                    currentCleanlinessScore = 1000;
                    break;
            }
        }

        private void InitializeData(string type)
        {
            CarSerial data = Data.GetCarData(type);
            m_spriteFile = data.SpriteFile;
            worth[0] = data.CleanPay;
            worth[1] = data.ReallyCleanPay;
            worth[2] = data.SparklingCleanPay;
            destructionCost = data.DestructionCost;
            m_startingLevel = data.StartingLevel;

            m_numAnimFrames = data.NumAnimFrames;
            m_numCleanliness = data.NumCleanliness;
            m_numDirections = data.NumDirections;
            m_animation = new Rectangle[m_numDirections * m_numCleanliness * m_numAnimFrames];
            foreach (AnimationFrame frame in data.SpriteFrames)
            {
                // Frame Order is 1-based, hence the minus one; a later frame for the same slot
                // replaces an earlier one.
                m_animation[(int)frame.Facing * m_numCleanliness * m_numAnimFrames + ((int)frame.Cleanliness * m_numAnimFrames) + (frame.Order - 1)]
                    = frame.Frame;
            }

            // The wait scales with the starting dirt: a score of 600 with a modifier of 30 gives
            // 20 seconds.
            acceptableTime = startingCleanlinessScore / data.AcceptableTimeModifier;

            m_sprite = new Sprite(Globals.textureManager.LoadTexture(m_spritePath + m_spriteFile));
            // Shows slot 0 (facing 0, band 0, frame 0) until Face or animate picks another.
            m_sprite.CurrentFrame = m_animation[0];
        }

        public override object Clone()
        {
            // Shallow copy, so objects share m_sprite.
            return this.MemberwiseClone();
        }
    }
}
