/*
 * Holds fixed screen positions that make up the cars' routes: spawn and end points at the east and
 * west edges, the carwash entrance points, the washing station, the exit points and the road
 * intersection points. The fields are private, and each is exposed only through a getter with no
 * setter. Vector2 is a struct, so each getter returns a copy, and a caller changing that copy
 * leaves the stored point unchanged.
 */
using Microsoft.Xna.Framework;

namespace CarWasher
{
    public static class Waypoints
    {
        /// <summary>
        /// The east spawn point and the east end point share x = 864 and sit 55 pixels apart
        /// vertically (571 and 626).
        /// </summary>
        private static Vector2 spawnPointEast = new Vector2(864, 571);

        public static Vector2 SpawnPointEast
        {
            get { return spawnPointEast; }
        }

        /// <summary>
        /// The west end point and the west spawn point share x = -53, left of the zero x
        /// coordinate, and sit 55 pixels apart (405 and 460).
        /// </summary>
        private static Vector2 endPointWest = new Vector2(-53, 405);

        private static Vector2 spawnPointWest = new Vector2(-53, 460);

        private static Vector2 endPointEast = new Vector2(864, 626);

        public static Vector2 EndPointWest
        {
            get { return endPointWest; }
        }

        public static Vector2 SpawnPointWest
        {
            get { return spawnPointWest; }
        }

        public static Vector2 EndPointEast
        {
            get { return endPointEast; }
        }

        /// <summary>
        /// These are points along the carwash route: the east and west entrance points, the final
        /// passthrough point, the destroy point, the washing station and two exit points.
        /// </summary>
        private static Vector2 carwashEntranceEast = new Vector2(140, 490);
        private static Vector2 carwashEntranceWest = new Vector2(165, 444);
        private static Vector2 carwashPoint4 = new Vector2(270, 140); //last passthrough
        private static Vector2 carwashPoint7 = new Vector2(620, 214); //Destroy point
        private static Vector2 washingStation = new Vector2(598, 309);
        private static Vector2 exitPoint1 = new Vector2(565, 445);
        private static Vector2 exitPoint2 = new Vector2(528, 560);

        public static Vector2 CarwashEntranceEast
        {
            get { return carwashEntranceEast; }
        }

        public static Vector2 CarwashEntranceWest
        {
            get { return carwashEntranceWest; }
        }

        public static Vector2 CarwashPoint4
        {
            get { return carwashPoint4; }
        }

        public static Vector2 CarwashPoint7
        {
            get { return carwashPoint7; }
        }

        public static Vector2 WashingStation
        {
            get { return washingStation; }
        }

        public static Vector2 ExitPoint1
        {
            get { return exitPoint1; }
        }

        public static Vector2 ExitPoint2
        {
            get { return exitPoint2; }
        }


        /// <summary>
        /// These are entrance and exit points at the east intersection for traffic in each
        /// direction.
        /// </summary>
        private static Vector2 eastIntersection_eastEntrance = new Vector2(455, 552);
        private static Vector2 eastIntersection_eastExit = new Vector2(605, 580);
        private static Vector2 eastIntersection_westEntrance = new Vector2(615, 526);
        private static Vector2 eastIntersection_westExit = new Vector2(475, 500);

        /// <summary>
        /// The west intersection has only an entrance point and an exit point for westbound use.
        /// </summary>
        private static Vector2 westIntersection_westEntrance = new Vector2(240, 458);
        private static Vector2 westIntersection_westExit = new Vector2(90, 430);

        public static Vector2 EastIntersection_EastEntrance
        {
            get { return eastIntersection_eastEntrance; }
        }

        public static Vector2 EastIntersection_EastExit
        {
            get { return eastIntersection_eastExit; }
        }

        public static Vector2 EastIntersection_WestEntrance
        {
            get { return eastIntersection_westEntrance; }
        }

        public static Vector2 EastIntersection_WestExit
        {
            get { return eastIntersection_westExit; }
        }

        public static Vector2 WestIntersection_WestEntrance
        {
            get { return westIntersection_westEntrance; }
        }

        public static Vector2 WestIntersection_WestExit
        {
            get { return westIntersection_westExit; }
        }
    }
}
