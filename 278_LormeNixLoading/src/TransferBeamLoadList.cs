namespace LormeNix.Loading
{
    using LormeNix.Defaults;
    using System;

    /// <summary>
    /// Description of TransferBeamLoadList.
    /// </summary>
    [Serializable]
    public class TransferBeamLoadList : ExtendedList<TransferBeamLoad>
    {
        /// <summary>
        /// Find returns the index of the item, or -1 when it is absent, using the default equality
        /// of TransferBeamLoad.
        /// </summary>
        public int Find(TransferBeamLoad m)
        {
            return IndexOf(m);
        }

        #region Equality Members 
        /// <summary>
        /// Implements the operator == for a TransferBeamLoadList object.
        /// </summary>
        /// <param name="s1">Member of TransferBeamLoadList</param>
        /// <param name="s2">Member of TransferBeamLoadList</param>
        /// <returns>
        /// Outputs: bool
        /// Assumptions: TransferBeamLoadList class
        /// </returns>
        public static bool operator ==(TransferBeamLoadList s1, TransferBeamLoadList s2)
        {
            if (ReferenceEquals(s1, s2))
            {
                return true;
            }

            // The cast to object avoids calling this operator again, and a null left side with a
            // non-null right gives false.
            if ((object)s1 == null || s1.Equals(s2) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Implements the operator !=
        /// </summary>
        /// <param name="s1">Member of TransferBeamLoadList</param>
        /// <param name="s2">Member of TransferBeamLoadList</param>
        /// <returns>
        /// Outputs: bool
        /// Assumptions: TransferBeamLoadList class
        /// </returns>
        public static bool operator !=(TransferBeamLoadList s1, TransferBeamLoadList s2)
        {
            if (ReferenceEquals(s1, s2))
            {
                return false;
            }

            if ((object)s1 == null || s1.Equals(s2) == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
        /// </returns>
        /// Outputs: bool
        /// Assumptions: TransferBeamLoadList class
        public override bool Equals(object obj)
        {
            // Exact type matching means a derived list never equals a plain TransferBeamLoadList.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            TransferBeamLoadList objAsList = (TransferBeamLoadList)obj;

            // Lists of different length are unequal, and two empty lists are equal.
            if (this.Count != objAsList.Count)
            {
                return false;
            }

            for (int index = 0; index < objAsList.Count; index++)
            {
                TransferBeamLoad thisItem = this[index];
                TransferBeamLoad thatItem = objAsList[index];

                // TransferBeamLoad does not override Equals, so items compare by reference, and a
                // null item on either side equals only a null item on the other.
                if (!object.Equals(thisItem, thatItem))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// GetHashCode() is suitable for use in hashing algorithms and data structures like a hash table.
        /// A hash code for the current TransferBeamLoadList.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash combines the item hashes in order, so lists that are equal under Equals
            // hash alike.
            int hash = 17;
            for (int index = 0; index < this.Count; index++)
            {
                TransferBeamLoad item = this[index];
                hash = unchecked(hash * 31 + (item == null ? 0 : item.GetHashCode()));
            }

            return hash;
        }

        #endregion
    }
}
