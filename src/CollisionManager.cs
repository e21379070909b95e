/*
 * Detects contacts between registered entities and the global player, then applies a gameplay
 * response to each contact found. addEntity registers entities. TestForCollisions first drops
 * entities whose IsAlive is false. It then queues player-versus-entity pairs that pass the type,
 * facing and tool rules, and every entity pair whose sprites overlap, as Collision objects.
 * ResolveCollisions must run afterwards: it drains that queue and dispatches on the two entity
 * types to a response method that pushes an entity back, dirties or destroys a car, or triggers a
 * projectile or ninja. The queue is only emptied by ResolveCollisions, so testing twice without
 * resolving queues the same pairs twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using CarWasher.Graphics;
using CarWasher.Ninjas;

namespace CarWasher
{
    public class CollisionManager
    {
        #region delegates/events
        public EventHandler CollisionEvent;
        #endregion

        #region member variables
        /// <summary>
        /// Entities tested each frame. It holds the objects passed to addEntity and is pruned of
        /// dead entities at the start of every TestForCollisions.
        /// </summary>
        private List<Entity> m_entities;
        /// <summary>
        /// Pairs waiting for a response. Slot 0 and slot 1 of each Collision's entities array keep
        /// detection order, and ResolveCollisions uses that order to pick which index arguments it
        /// passes.
        /// </summary>
        private List<Collision> m_collisions;
        #endregion

        #region constructors
        public CollisionManager()
        {
            m_entities = new List<Entity>();
            m_collisions = new List<Collision>();
        }
        #endregion

        #region main methods
        /// <summary>
        /// ref only passes the caller's variable; the list keeps the object itself. No duplicate
        /// check is made, so an entity added twice sits at two indices and is paired with itself.
        /// </summary>
        public void addEntity(ref Entity entity)
        {
            m_entities.Add(entity);
        }

        /// <summary>
        /// Only tracked entities are cleared; collisions already queued stay until the next
        /// ResolveCollisions.
        /// </summary>
        public void Clear()
        {
            m_entities.Clear();
        }

        /// <summary>
        /// Runs in three passes: prune, player checks, pair checks. The pair loop starts k at j +
        /// 1, so each unordered pair is tested once. For example, 4 entities give 6 pair tests.
        /// </summary>
        public void TestForCollisions()
        {
            bool testCarCollision = false;
            int i = 0;
            // i advances only when the entity is kept, because RemoveAt slides the next entity
            // into slot i and it still needs checking. For example, [alive, dead, dead, alive]
            // removes both dead entries.
            while (i < m_entities.Count)
            {
                if (!m_entities[i].IsAlive)
                    m_entities.RemoveAt(i);
                else
                    ++i;
            }

            for (int j = 0; j < m_entities.Count; j++)
            {
                if (testPlayerCollision(j))
                {
                    // The player goes in slot 0 and the entity in slot 1, so ResolveCollisions
                    // takes its Player-first branch for these pairs.
                    Collision playerCollision = new Collision();
                    playerCollision.entities[0] = Globals.player;
                    playerCollision.entities[1] = m_entities[j];
                    m_collisions.Add(playerCollision);
                }
            }

            for (int j = 0; j < m_entities.Count; j++)
            {

                for (int k = j + 1; k < m_entities.Count; k++)
                {
                    testCarCollision = false;
                    //Everything else is checked with a complete perpixel check.
                    if (m_entities[j].Type == EntityType.Car && m_entities[k].Type == EntityType.Car)
                        testCarCollision = CheckCollisionAABB(m_entities[j].Sprite, m_entities[k].Sprite);
                    else
                    {
                        // Mixed pairs and pairs with no cars get the exact pixel test. Car-car
                        // pairs never reach this branch, so at most one of the two widened retests
                        // below runs for a pair.
                        testCarCollision = CheckCollisionPerPixel(m_entities[j].Sprite, m_entities[k].Sprite);
							
						// Fudge the pixel checking by adding a little bit of width.
						if (!testCarCollision && m_entities[k].Type == EntityType.Car) {
							Car collider = (Car)m_entities[k];

							// TempMove(5) before the retest is paired with TempMove(-5) after it;
							// keep the two calls together so the car is left where it was.
							collider.TempMove(5);
							testCarCollision = CheckCollisionPerPixel(m_entities[j].Sprite, m_entities[k].Sprite);
							collider.TempMove(-5);
						}

						// Again, in the other direction (in case it's a projectile that needs it.)
						if (!testCarCollision && m_entities[j].Type == EntityType.Car) {
							// This runs when slot j holds the car and slot k holds the projectile
							// or other entity, the mirror of the block above.
							Car collider = (Car)m_entities[j];

							collider.TempMove(5);
							testCarCollision = CheckCollisionPerPixel(m_entities[j].Sprite, m_entities[k].Sprite);
							collider.TempMove(-5);
						}
                    }

                    // A hit from any of the tests queues the pair in list order, j first.
                    if (testCarCollision)
                    {
                        Collision collision = new Collision();
                        collision.entities[0] = m_entities[j];
                        collision.entities[1] = m_entities[k];
                        m_collisions.Add(collision);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false as soon as a type rule fails. Only an entity that passes every rule gets
        /// the pixel tests: first against the player's sprite, then against the current tool's
        /// washing sprite. Entity types not listed below skip the rules and go straight to the
        /// pixel tests.
        /// </summary>
        private bool testPlayerCollision(int otherIndex)
        {
            if (m_entities[otherIndex].Type == EntityType.Car)
            {
                // A car can touch the player only while it is Washing or Exiting.
                if (((Car)m_entities[otherIndex]).State != CarState.Washing &&
                    ((Car)m_entities[otherIndex]).State != CarState.Exiting)
                    return false;
            }
            else if (m_entities[otherIndex].Type == EntityType.Projectile)
            {
                CarWasher.Projectiles.Projectile projectile = (CarWasher.Projectiles.Projectile)m_entities[otherIndex];
                Direction pDirection = projectile.Direction;

                // A projectile counts only if it heads toward the way the player faces: North
                // needs facing South, East needs facing West, West needs facing East. South-moving
                // projectiles have no facing rule. All projectiles are ignored while washing. For
                // example, an East projectile with the player facing North returns false.
                if ((pDirection == Direction.North && Globals.player.Facing != Direction.South) ||
                    (pDirection == Direction.East && Globals.player.Facing != Direction.West) ||
                    (pDirection == Direction.West && Globals.player.Facing != Direction.East) ||
                    Globals.player.IsWashing())
                    return false;

                // A projectile that has already hit or finished cannot be struck again.
                if (projectile.Action == ProjectileAction.Hit || projectile.Action == ProjectileAction.Done)
                    return false;

                // The player's current tool must be able to handle this projectile type.
                if (!CheckPlayerTool(projectile.ProjectileType))
                    return false;
            }
            else if (m_entities[otherIndex].Type == EntityType.Ninja)
            {
                Ninja ninja = (Ninja)m_entities[otherIndex];
                Direction nDirection = ninja.Direction;

                // Ninjas in these actions are inactive and cannot touch the player.
                if (ninja.Action == NinjaAction.Done || ninja.Action == NinjaAction.None || ninja.Action == NinjaAction.Disappear 
					|| ninja.Action == NinjaAction.Death)
                    return false;

                if (ninja.Action == NinjaAction.Attack && ninja.NinjaType == NinjaType.Sword)
                    return false;

                // While the player is washing, only trained pigeons can reach them.
                if (Globals.player.IsWashing() && ninja.NinjaType != NinjaType.TrainedPigeons)
                    return false;
                // A sword ninja counts only in Prepare with the player facing South. The attacking
                // case was already rejected above.
                if (ninja.NinjaType == NinjaType.Sword)
                {
                    if (ninja.Action != NinjaAction.Prepare || Globals.player.Facing != Direction.South)
                        return false;
                }

                // Dog and clone ninjas count only while moving.
                if (ninja.NinjaType == NinjaType.Dogs)
                    if (ninja.Action != NinjaAction.Move) 
                        return false;

				if (ninja.NinjaType == NinjaType.Clone) {
					if(ninja.Action != NinjaAction.Move)
						return false;
				}

                // Electric ninjas count only while attacking, with the player facing South.
                if (ninja.NinjaType == NinjaType.Electric) 
                {
                    if (ninja.Action != NinjaAction.Attack || Globals.player.Facing != Direction.South) 
                        return false;
                }

                // Moving pigeons need the player facing North, and attacking pigeons need the
                // player washing. Any other action passes this rule.
                if (ninja.NinjaType == NinjaType.TrainedPigeons)
                {
                    if ((ninja.Action == NinjaAction.Move && Globals.player.Facing != Direction.North) || 
                        (ninja.Action == NinjaAction.Attack && !Globals.player.IsWashing()))
                        return false;
                }

                // Ninja types with no case in CheckPlayerTool get false here, so they never reach
                // the pixel test.
                if (!CheckPlayerTool(ninja.NinjaType))
                    return false;
            }

            // The pixel test gives the same result whichever sprite is passed first.
            if (CheckCollisionPerPixel(Globals.player.Sprite, m_entities[otherIndex].Sprite))
                return true;

            //Test if Player's Tool Sprite Collides
            if (Globals.player.CurrentTool.HasWashingSprite && 
                CheckCollisionPerPixel(m_entities[otherIndex].Sprite, Globals.player.CurrentTool.WashingSprite))
                return true;

            return false;
        }

        /// <summary>
        /// Always handles index 0 and then removes it, so every response method is passed
        /// collisionIndex 0 and the loop ends when the queue is empty. The index arguments say
        /// which slot holds which type. For example, Car-then-Projectile calls
        /// ResolveProjectileToCar(0, 1, 0): projectile in slot 1, car in slot 0. Combinations with
        /// no case, such as Projectile-Projectile or Projectile-Ninja, are removed with no
        /// response.
        /// </summary>
        public void ResolveCollisions()
        {
            while (m_collisions.Count > 0)
            {
                switch (m_collisions[0].entities[0].Type)
                {
                    case EntityType.Car:
                        switch (m_collisions[0].entities[1].Type)
                        {
                            case EntityType.Car:
                                ResolveCarToCar(0);
                                break;
                            case EntityType.Projectile:
                                ResolveProjectileToCar(0, 1, 0);
                                break;
                            case EntityType.Player:
                                ResolvePlayerToCar(0, 1, 0);
                                break;
                            case EntityType.Ninja:
                                // The argument order here is (collision, car slot, ninja slot),
                                // unlike the projectile and player methods, which take the other
                                // entity's slot first.
                                ResolveCarToNinja(0, 0, 1);
                                break;
                        }
                        break;
                    case EntityType.Projectile:
                        switch (m_collisions[0].entities[1].Type)
                        {
                            case EntityType.Car:
                                ResolveProjectileToCar(0, 0, 1);
                                break;
                            case EntityType.Player:
                                ResolveProjectileToPlayer(0, 0, 1);
                                break;
                        }
                        break;
                    case EntityType.Player:
                        switch (m_collisions[0].entities[1].Type)
                        {
                            case EntityType.Car:
                                ResolvePlayerToCar(0, 0, 1);
                                break;
                            case EntityType.Projectile:
                                ResolveProjectileToPlayer(0, 1, 0);
                                break;
                            case EntityType.Ninja:
                                ResolveNinjaToPlayer(0, 1, 0);
                                break;
                        }
                        break;
                    case EntityType.Ninja:
                        switch (m_collisions[0].entities[1].Type)
                        {
                            case EntityType.Car:
                                ResolveCarToNinja(0, 1, 0);
                                break;
                            case EntityType.Ninja:
                                ResolveNinjaToNinja(0);
                                break;
                            case EntityType.Player:
                                ResolveNinjaToPlayer(0, 0, 1);
                                break;
                        }
                        break;
                }
                m_collisions.RemoveAt(0);
            }
        }
        #endregion

        #region collision response methods
        /// <summary>
        /// Moves back the car that is behind in the shared direction. For example, both heading
        /// East with A.X = 100 and B.X = 140 moves A back. Equal coordinates move B. A North car
        /// meeting an East car always yields. Any other direction pair, such as North against
        /// South, gets no response.
        /// </summary>
        private void ResolveCarToCar(int collisionIndex)
        {
            Car carA = (Car)m_collisions[collisionIndex].entities[0];
            Car carB = (Car)m_collisions[collisionIndex].entities[1];
            if (carA.Direction == Direction.North && carB.Direction == Direction.East)
                carA.MoveBack();
            else if (carA.Direction == Direction.East && carB.Direction == Direction.North)
                carB.MoveBack();
            else if (carA.Direction == Direction.East && carB.Direction == Direction.East)
            { 
                if (carA.Position.X < carB.Position.X)
                    carA.MoveBack();
                else
                    carB.MoveBack();
            }
            else if (carA.Direction == Direction.West && carB.Direction == Direction.West)
            {
                if (carA.Position.X > carB.Position.X)
                    carA.MoveBack();
                else
                    carB.MoveBack();
            }
            else if (carA.Direction == Direction.South && carB.Direction == Direction.South)
            {
                if (carA.Position.Y < carB.Position.Y)
                    carA.MoveBack();
                else
                    carB.MoveBack();
            }
            else if (carA.Direction == Direction.North && carB.Direction == Direction.North)
            {
                if (carA.Position.Y > carB.Position.Y)
                    carA.MoveBack();
                else
                    carB.MoveBack();
            }
        }

        /// <summary>
        /// Glue bombs never affect cars here. Other projectiles act only if not yet Hit or Done:
        /// Collide is called, then the car takes the projectile's Dirtiness.
        /// </summary>
        private void ResolveProjectileToCar(int collisionIndex, int projectileIndex, int carIndex)
        {
            Car collisionCar = (Car)m_collisions[collisionIndex].entities[carIndex];
            CarWasher.Projectiles.Projectile projectile = (CarWasher.Projectiles.Projectile)m_collisions[collisionIndex].entities[projectileIndex];
            if(projectile is CarWasher.Projectiles.GlueBomb) return;
            if(projectile.Action != ProjectileAction.Hit && projectile.Action != ProjectileAction.Done)
            {
                projectile.Collide();
                collisionCar.ModifyCleanliness(projectile.Dirtiness);

                // Snake acid also destroys the car unless its cleanliness is already Destroyed.
                if(projectile is CarWasher.Projectiles.SnakeAcid)
                    if(collisionCar.Cleanliness != Cleanliness.Destroyed)
                        collisionCar.DestroyCar();
            }

        }

        private void ResolveProjectileToPlayer(int collisionIndex, int projectileIndex, int playerIndex)
        {
            ((CarWasher.Projectiles.Projectile)m_collisions[collisionIndex].entities[projectileIndex]).Collide();
        }

        private void ResolveNinjaToPlayer(int collisionIndex, int ninjaIndex, int playerIndex)
        {
            ((Ninja)m_collisions[collisionIndex].entities[ninjaIndex]).Kill();
        }

        private void ResolvePlayerToCar(int collisionIndex, int playerIndex, int carIndex)
        {
            Player player = (Player)m_collisions[collisionIndex].entities[playerIndex];
            Car   car     = (Car)m_collisions[collisionIndex].entities[carIndex];
            //allow the player to be at the washing station until the car goes back out
            if (car.Center == Waypoints.WashingStation) return;
            //allow the player to move into cars in horizontal positions
            if (player.Position == Data.EastPlayerPosition || player.Position == Data.WestPlayerPosition) return;
            //allow the player to be in the washing position even if the car is being washed
            if (car.State == CarState.Washing && player.Position == Data.SouthPlayerPosition) return;
            // Any case not allowed above pushes the player back.
            player.MoveBack();
        }

        /// <summary>
        /// Mud cars are separated like cars in the same lane. Flame, dog and clone ninjas act only
        /// while moving: they switch to the Attack animation and dirty the car. Other ninja types
        /// get no response.
        /// </summary>
        private void ResolveCarToNinja(int collisionIndex, int carIndex, int ninjaIndex)
        {
            NinjaType nType = ((Ninja)m_collisions[collisionIndex].entities[ninjaIndex]).NinjaType;

            if (nType == NinjaType.MudCar || nType == NinjaType.ExtremeMudCar)
            {
                Car carA = (Car)m_collisions[collisionIndex].entities[carIndex];
                Ninja ninja = (Ninja)m_collisions[collisionIndex].entities[ninjaIndex];

                // The rear entity backs off. For example, both heading East with the car at X = 50
                // and the ninja at X = 90 moves the car back.
                if (carA.Direction == Direction.East && ninja.Direction == Direction.East)
                {
                    if (carA.Position.X < ninja.Position.X)
                        carA.MoveBack();
                    else
                        ninja.MoveBack();
                }
                else if (carA.Direction == Direction.West && ninja.Direction == Direction.West)
                {
                    if (carA.Position.X > ninja.Position.X)
                        carA.MoveBack();
                    else
                        ninja.MoveBack();
                }
            }
            else if (nType == NinjaType.Flame)
            {
                CarWasher.Ninjas.FlameNinja ninja = (CarWasher.Ninjas.FlameNinja)m_collisions[collisionIndex].entities[ninjaIndex];

                if (ninja.Action == NinjaAction.Move)
                {
                    ninja.SetAnimation(ninja.Direction, NinjaAction.Attack);
                    ((Car)m_collisions[collisionIndex].entities[carIndex]).ModifyCleanliness(ninja.Dirtiness);
                }
            }
            else if (nType == NinjaType.Dogs)
            {
                CarWasher.Ninjas.DogNinja ninja = (CarWasher.Ninjas.DogNinja)m_collisions[collisionIndex].entities[ninjaIndex];

                if (ninja.Action == NinjaAction.Move)
                {
                    ninja.SetAnimation(ninja.Direction, NinjaAction.Attack);
                    ((Car)m_collisions[collisionIndex].entities[carIndex]).ModifyCleanliness(ninja.Dirtiness);
                    Sound.SoundManager.PlayCue("SmallExplosion");
                }
            }
            else if (nType == NinjaType.Clone)
            {
                CarWasher.Ninjas.CloneNinja ninja = (CarWasher.Ninjas.CloneNinja)m_collisions[collisionIndex].entities[ninjaIndex];
                
                if(ninja.Action == NinjaAction.Move)
                {
                    // The clone's attack animation always uses East, whatever its direction.
                    ninja.SetAnimation(Direction.East, NinjaAction.Attack);
                    Sound.SoundManager.PlayCue("SmallExplosion");

                    // A car at or above 990 cleanliness is destroyed instead of dirtied. For
                    // example, 995 destroys the car, while 500 receives
                    // ModifyCleanliness(Dirtiness).
                    if(((Car)m_collisions[collisionIndex].entities[carIndex]).CleanlinessValue >= 990.0f)
                        ((Car)m_collisions[collisionIndex].entities[carIndex]).DestroyCar();
                    else
                        ((Car)m_collisions[collisionIndex].entities[carIndex]).ModifyCleanliness(ninja.Dirtiness);
                }
            }
        }

        /// <summary>
        /// Same rear-yields rule as cars, for ninjas sharing East or West. Any other direction pair
        /// gets no response.
        /// </summary>
        private void ResolveNinjaToNinja(int collisionIndex)
        {
            Ninja ninjaA = (Ninja)m_collisions[collisionIndex].entities[0];
            Ninja ninjaB = (Ninja)m_collisions[collisionIndex].entities[1];

            if (ninjaA.Direction == Direction.East && ninjaB.Direction == Direction.East)
            {
                if (ninjaA.Position.X < ninjaB.Position.X)
                    ninjaA.MoveBack();
                else
                    ninjaB.MoveBack();
            }
            else if (ninjaA.Direction == Direction.West && ninjaB.Direction == Direction.West)
            {
                if (ninjaA.Position.X > ninjaB.Position.X)
                    ninjaA.MoveBack();
                else
                    ninjaB.MoveBack();
            }
        }
        #endregion

        #region helper methods
        /// <summary>
        /// Decides whether the current tool can deflect a projectile type. Sprayer covers mud,
        /// water balloon, glue bomb and both snake types, and covers shuriken only from level 3.
        /// Scrubber covers water balloon and shuriken. For example, a shuriken against a level 2
        /// sprayer returns false. Unlisted types return false.
        /// </summary>
        private bool CheckPlayerTool(ProjectileType projectileType)
        {
            ToolType tool = Globals.player.CurrentTool.Type;
            int level = Globals.player.CurrentTool.Level;

            switch (projectileType)
            {
                case ProjectileType.Mud:
                    if (tool == ToolType.Sprayer)
                        return true;
                    break;
                case ProjectileType.WaterBalloon:
                    if (tool == ToolType.Sprayer || tool == ToolType.Scrubber)
                        return true;
                    break;
                case ProjectileType.Shuriken:
                    if (tool == ToolType.Scrubber || (tool == ToolType.Sprayer && level >= 3))
                        return true;
                    break;
                case ProjectileType.GlueBomb:
                    if (tool == ToolType.Sprayer)
                        return true;
                    break;
                case ProjectileType.SnakeAcid:
                    if (tool == ToolType.Sprayer)
                        return true;
                    break;
                case ProjectileType.SnakePoison:
                    if (tool == ToolType.Sprayer)
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Sprayer counters most ninja types. Sword needs a Waxer of level 2 or higher, and Brawler
        /// needs the Scrubber. Types with no case, such as the mud cars, return false.
        /// </summary>
        private bool CheckPlayerTool(NinjaType ninjaType)
        {
            ToolType tool = Globals.player.CurrentTool.Type;

            switch (ninjaType)
            {
                case NinjaType.SmokeBomb:
                    if (tool == ToolType.Sprayer)
                        return true;
                    break;
                case NinjaType.Flame:
                    if (tool == ToolType.Sprayer)
                        return true;
                    break;
                case NinjaType.Sword:
                    if (tool == ToolType.Waxer && Globals.player.CurrentTool.Level >= 2)
                        return true;
                    break;
                case NinjaType.Brawler:
                    if (tool == ToolType.Scrubber)
                        return true;
                    break;
                case NinjaType.Dogs:
                    if (tool == ToolType.Sprayer)
                        return true;
                    break;
                case NinjaType.Clone:
                    if (tool == ToolType.Sprayer)
                        return true;
                    break;
                case NinjaType.Electric:
                    if (tool == ToolType.Sprayer)
                        return true;
                    break;
                case NinjaType.TrainedPigeons:
                    if (tool == ToolType.Sprayer)
                        return true;
                    break;
            }

            return false;
        }

        /// <summary>
        /// Rectangle overlap only; this is used just for car-car pairs.
        /// </summary>
        private bool CheckCollisionAABB(Sprite spriteA, Sprite spriteB)
        {
            return spriteA.Bounds.Intersects(spriteB.Bounds);
        }

        /// <summary>
        /// Rejects on bounding boxes first. Otherwise it copies the overlapping region from each
        /// texture's current frame and reports a hit at the first pixel where both alphas are
        /// non-zero.
        /// </summary>
        private bool CheckCollisionPerPixel(Sprite spriteA, Sprite spriteB)
        {
            if (!spriteA.Bounds.Intersects(spriteB.Bounds))
                return false;

            Rectangle collisionBox = Rectangle.Intersect(spriteA.Bounds, spriteB.Bounds);
            int size = collisionBox.Width * collisionBox.Height;
            // Maps the overlap into texture space: frame origin plus the overlap's offset inside
            // the sprite's bounds. For example, bounds at (100,50), an overlap at (120,60) of 10x5
            // and a frame at (64,0) give source (84,10,10,5), which is 50 colors.
            Rectangle spriteARect = new Rectangle(spriteA.CurrentFrame.X + (collisionBox.X - spriteA.Bounds.X), 
                                                  spriteA.CurrentFrame.Y + (collisionBox.Y - spriteA.Bounds.Y), 
                                                  collisionBox.Width, collisionBox.Height);
            Color[] spriteAData = new Color[size];
            spriteA.Texture.GetData<Color>(0, spriteARect, spriteAData, 0, size);

            Rectangle spriteBRect = new Rectangle(spriteB.CurrentFrame.X + (collisionBox.X - spriteB.Bounds.X),
                                                  spriteB.CurrentFrame.Y + (collisionBox.Y - spriteB.Bounds.Y),
                                                  collisionBox.Width, collisionBox.Height);
            Color[] spriteBData = new Color[size];
            spriteB.Texture.GetData<Color>(0, spriteBRect, spriteBData, 0, size);

            for (int Y = 0; Y < collisionBox.Height; Y++)
            {
                for (int X = 0; X < collisionBox.Width; X++)
                {
                    // Both arrays are row-major over the overlap's width, so pixel (X, Y) is at X
                    // + Y * Width in each.
                    Color pixelA = spriteAData[X + (Y * collisionBox.Width)];
                    Color pixelB = spriteBData[X + (Y * collisionBox.Width)];

                    if (pixelA.A != 0 && pixelB.A != 0)
                        return true;
                }
            }
            return false;
        }
        #endregion
    }
}
