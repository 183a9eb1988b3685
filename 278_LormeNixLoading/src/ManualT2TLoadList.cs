/*
 * Holds a list of ManualT2TLoad entries with value equality. Two lists are equal only when they
 * have the exact same runtime type and the same count, and each position matches by
 * ManualT2TLoad.Equals in order. The == and != operators route through Equals after handling
 * references and nulls, and GetHashCode follows the same order.
 */
using System;
using LormeNix.Defaults;
using System.Xml.Serialization;

namespace LormeNix.Loading
{
    [Serializable]
    public class ManualT2TLoadList : ExtendedList<ManualT2TLoad>
    {
        /// <summary>
        /// Returns whatever IndexOf returns for the given load.
        /// </summary>
        public int Find(ManualT2TLoad m)
        {
            return IndexOf(m);
        }

        public static bool operator ==(ManualT2TLoadList s1, ManualT2TLoadList s2)
        {
            bool status = true;

            // Two nulls or the same instance are equal. The object casts keep the null tests from
            // calling this operator again.
            if (System.Object.ReferenceEquals(s1, s2))
            {
                status = true;
            }
            else if (((object)s1 == null) || ((object)s2 == null))
            {
                status = false;
            }
            else if (s1.Equals((object)s2) == false)
            {
                status = false;
            }
            return status;
        }

        public static bool operator !=(ManualT2TLoadList s1, ManualT2TLoadList s2)
        {
            return (!(s1 == s2));
        }

        public override bool Equals(object obj)
        {
            if (obj == null || base.GetType() != obj.GetType())
            {
                return false;
            }

            ManualT2TLoadList compareList = (ManualT2TLoadList)obj;

            // Lists of different lengths are never equal, so the loop can index both lists safely.
            if (Count != compareList.Count)
            {
                return false;
            }

            for (int i = 0; i < compareList.Count; i++)
            {
                ManualT2TLoad manualLoad1 = this[i];
                ManualT2TLoad manualLoad2 = compareList[i];

                // A null entry in this list only matches a null entry at the same
                // position in the other list.
                if ((manualLoad1 == null) ? (manualLoad2 != null) : !(manualLoad1.Equals(manualLoad2)))
                {
                    return false;
                }
            }

            return true;
        }
        public override int GetHashCode()
        {
            // The hash combines the load hashes in order, so lists that are equal by Equals hash
            // alike.
            int hash = 17;
            foreach (ManualT2TLoad manualLoad in this)
            {
                hash = unchecked(hash * 31 + (manualLoad == null ? 0 : manualLoad.GetHashCode()));
            }
            return hash;
        }
    }
}
