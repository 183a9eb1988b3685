/*
 * Abstract entities that expose their data as a row of cells, with value equality over that row.
 * Two entities are equal when their rows are the same length and each pair of cells is equal by
 * object.Equals, whatever their concrete types; the hash XORs the cell hashes, so equal rows hash
 * alike. Subclasses add display fields or a parent id.
 */
using System;

namespace LormeNix.Reporting.RawDataAccess.Objects
{
    public abstract class XmlEntity : ICloneable
    {
        public abstract object EntityId { get; }
        internal abstract object[] AsRow { get; }

        public abstract object Clone();

        public override bool Equals(object obj)
        {
            XmlEntity right = obj as XmlEntity;
            if (right == null)
                return false;

            object[] lhsRow = this.AsRow;
            object[] rhsRow = right.AsRow;
            if (lhsRow.Length == rhsRow.Length)
            {
                int size = lhsRow.Length;
                for (int i = 0; i < size; i++)
                {
                    if (!object.Equals(lhsRow[i], rhsRow[i]))
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// XOR ignores position, so rows holding the same values in swapped cells hash the same,
        /// and null cells add nothing.
        /// </summary>
        public override int GetHashCode()
        {
            object[] rows = this.AsRow;
            int returnValue = 0;
            foreach (object v in rows)
            {
                if (v != null)
                    returnValue ^= v.GetHashCode();
            }
            return returnValue;
        }
    }

    /// <summary>
    /// Provides just the display information to XmlEntities
    /// </summary>
    public abstract class TopXmlEntity : XmlEntity
    {
        public abstract string DisplayName { get; }
        public abstract string DisplayDescription { get; }
        public abstract bool IsUserDefined { get; set; }
    }

    /// <summary>
    /// Provides the direct parent relationship
    /// </summary>
    public abstract class ChildXmlEntity : XmlEntity
    {
        public abstract object ParentEntityId { get; }
    }
}
