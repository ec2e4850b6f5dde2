/*
 * Checks a half-open range: min counts as inside and max does not, so InRange(5, 0, 5) is false.
 */
using UnityEngine;

namespace Utilities
{
    public static class MathUtilities
    {
        public static bool InRange(float number, float min, float max)
        {
            return number >= min && number < max;
        }
    }
}
