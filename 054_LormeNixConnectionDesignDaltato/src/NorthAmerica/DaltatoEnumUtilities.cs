/*
 * Compares two enum values, checking the exact runtime type first because Enum.CompareTo throws
 * when the types differ.
 */
using System;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    public static class DaltatoEnumUtilities
    {
        public static bool IsEqual(this Enum e, Enum other)
        {
            if( e.GetType() != other.GetType() )
                return false;

            return e.CompareTo( other ) == 0;
        }
    }
}
