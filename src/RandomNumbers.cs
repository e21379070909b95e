/*
 * Holds one shared Random instance for the game to draw numbers from.
 */
using System;
using Microsoft.Xna.Framework;

namespace CarWasher
{
    public static class RandomNumbers
    {
        public static Random Rand = new Random();
    }
}
