/*
 * A list of Member with a clamping indexer and a constructor that makes a given number of null
 * slots. Copy and Clone delegate to ShallowCopy and ShallowClone.
 */
using System;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities;
using LormeNix.Geometry;
using System.Security.Permissions;

namespace LormeNix.Pieces
{
    [Serializable]
    public class MemberCollection : ExtendedList<Member>
    {
        public MemberCollection() { }

        public MemberCollection(Member mp)
        {
            Add(mp);
        }

        public MemberCollection(int size)
        {
            Initialize(size);
        }

        /// <summary>
        /// Clears the list and then adds size null entries, so slots exist before any member is
        /// set.
        /// </summary>
        void Initialize(int size)
        {
            this.Clear();
            for (int i = 0; i < size; i++)
            {
                this.Add(null);
            }
        }
          
        public new Member this[int index]
        {
            get
            {
                // Indices are clamped to the valid range; with a count of 3, index 7 reads item 2
                // and -4 reads item 0. On an empty list the clamped index 0 fails the range check,
                // so the getter returns null.
                index = boundIndex(index);
                if (index >= 0 && index < this.Count)
                    return base[index];
                return null;
            }

            set
            {
                index = boundIndex(index);
                // On an empty list the clamped index fails this check, so the value is silently
                // dropped.
                if (index >= 0 && index < this.Count)
                    base[index] = value;                
            }
        }
                
        int boundIndex(int index)
        {
            if (index <= 0)
                return 0;
            if (index >= this.Count)
                return this.Count - 1;
            return index;
        }
        
        public override void Copy(ExtendedList<Member> from)
        {
            // Delegates to ShallowCopy rather than calling Member.Copy on each element.
            ShallowCopy(from);
        }
        
        public override object Clone()
        {
            return ShallowClone();
        }    
    }
}
