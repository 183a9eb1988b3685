using LormeNix.Defaults;
using System;
using System.Xml.Serialization;

namespace LormeNix.Loading
{
    [Serializable]
    public class ManualT2TTransferBeamLoadList : ExtendedList<ManualT2TTransferBeamLoad>
    {

        public int Find(ManualT2TTransferBeamLoad m)
        {
            return IndexOf(m);
        }

        public static bool operator ==(ManualT2TTransferBeamLoadList s1, ManualT2TTransferBeamLoadList s2)
        {
            bool status = true;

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

        public static bool operator !=(ManualT2TTransferBeamLoadList s1, ManualT2TTransferBeamLoadList s2)
        {
            return (!(s1 == s2));
        }

        /// <summary>
        /// Only a list of exactly the same type can be equal, and order matters. A null entry in
        /// this list only matches a null entry at the same position in the other list.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || base.GetType() != obj.GetType())
            {
                return false;
            }

            ManualT2TTransferBeamLoadList compareList = (ManualT2TTransferBeamLoadList)obj;

            if (this.Count != compareList.Count)
            {
                return false;
            }

            for (int i = 0; i < compareList.Count; i++)
            {
                ManualT2TTransferBeamLoad manualLoad1 = this[i];
                ManualT2TTransferBeamLoad manualLoad2 = compareList[i];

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
            foreach (ManualT2TTransferBeamLoad manualLoad in this)
            {
                hash = unchecked(hash * 31 + (manualLoad == null ? 0 : manualLoad.GetHashCode()));
            }
            return hash;
        }
    }
}
