/*
 * Computes hash codes from only the input's characters or bytes, so the same string or Guid gives
 * the same value in every run.
 */
using System;

namespace LormeNix.Foundation.Utilities
{
    public static class HashCodeHelper
    {
        /// <summary> 
        /// Works like the default .NET hashcode, but one where the string is the same each run for the same value.
        /// </summary> 
        public static int GetStableHashCode(string value)
        {
            int hash1 = 5381;
            int hash2 = hash1;


            // Even-index characters feed hash1 and odd-index ones hash2, each as hash*33 XOR char
            // from 5381; a '\0' at an even index ends the scan, so "ab\0c" hashes like "ab".
            for (int i = 0; i < value.Length && value[i] != '\0'; i += 2)
            {
                hash1 = ((hash1 << 5) + hash1) ^ value[i];
                if (i < value.Length - 1)
                {
                    if (value[i + 1] != '\0')
                    {
                        hash2 = ((hash2 << 5) + hash2) ^ value[i + 1];
                    }
                }
            }


            return hash1 + (hash2*1566083941);
        }


        public static int GetStableHashCode(Guid value)
        {
            byte[] guidarray = value.ToByteArray();
 
            int m = guidarray[0] | (guidarray[1] << 8) | (guidarray[2] << 16) | (guidarray[3] << 24);
            Int16 n = (Int16)(guidarray[4] | (guidarray[5] << 8));
            Int16 o = (Int16)(guidarray[6] | (guidarray[7] << 8));
            byte p = guidarray[10];
            byte q = guidarray[15];
 
            // Only bytes 0 to 7, 10 and 15 of the Guid's byte array affect the result.
            return m ^ ((n << 16) | (UInt16)o) ^ ((p << 24) | q);
        }
    }
}
