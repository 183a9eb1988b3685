/*
 * Keeps an ordered list of DragLoadCondition entries with whole-list copying and comparison. Clone
 * makes a shallow list and then replaces each entry with its own Clone, while Copy and ShallowCopy
 * refill this list in place with cloned or shared entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Defaults
{
    [Serializable]
    #region DragLoadCondArray Class
    public class DragLoadCondArray : List<DragLoadCondition>, ICloneable
    {
        public DragLoadCondArray() { }
        #region ICloneable Members

        public virtual object Clone()
        {
            // Perform a shallow copy first which will copy any simple variables
            List<DragLoadCondition> clone = (List<DragLoadCondition>)ShallowClone();

            // loop through the simple variables and complete a deep copy
            for (int i = (Count-1); i >= 0; --i)
            {
                ICloneable item = this[i];
                // Null entries stay null in the clone.
                clone[i] = item == null ? this[i] : (DragLoadCondition)item.Clone();
            }
            return clone;
        }

        public virtual object ShallowClone() 
        { 
            // MemberwiseClone leaves the copy sharing this list's backing array; growing Capacity
            // by one and shrinking it back reallocates twice, giving the clone its own array.
            List<DragLoadCondition> clone = (List<DragLoadCondition>)this.MemberwiseClone();
            clone.Capacity++;
            clone.Capacity--;
            return clone;

        }
        #endregion
        public virtual void Copy(List<DragLoadCondition> from)
        {
            if (from == null || this == from)
            {
                return;
            }
            this.Clear();
            for (int i = 0; i < from.Count; ++i)
            {
                ICloneable item = from[i];
                this.Add(item == null ? from[i] : (DragLoadCondition)item.Clone());
            }

        }

        public virtual void ShallowCopy(List<DragLoadCondition> from)
        {
            if (from == null || this == from)
            {
                return;
            }

            this.Clear();
            this.AddRange(from);

        }

        public override bool Equals(Object obj)
        {
            return obj is DragLoadCondArray && ((IEnumerable<DragLoadCondition>)this).SequenceEqual((DragLoadCondArray)obj);
        }

        public override int GetHashCode()
        {
            // Equal arrays have equal Count, so this stays consistent with the sequence-based
            // Equals.
            return Count;
        }
    }
    #endregion
}
