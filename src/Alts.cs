/*
 * Pairs an integer index with a float altitude and orders instances by altitude alone.
 */
using System;

namespace SquawkBox
{
    public class Alts : IComparable<Alts>
    {
        private int iIndex;
        private float iAltitude;

        public Alts(int index, float alt)
        {
            iIndex = index;
            iAltitude = alt;
        }

        public float Altitude
        {
            get { return iAltitude; }
        }

        public int Index
        {
            get { return iIndex; }
        }

        public int CompareTo(Alts obj)
        {
            // Index plays no part, so equal altitudes compare as 0, and float.CompareTo places NaN
            // below every other value.
            return iAltitude.CompareTo(obj.Altitude);
        }
    }
}
