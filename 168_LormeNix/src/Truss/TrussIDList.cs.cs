/*
 * Keeps a list of `Guid` identifiers behind `IList<Guid>` by forwarding each member to an inner
 * `ExtendedList<Guid>`. `Clone` gives the new list its own inner list, and `Copy` fills the
 * existing inner list from another instance.
 */
using System;
using System.Collections.Generic;
using LormeNix.Defaults;

namespace LormeNix.Truss
{
    /// <summary>
    /// This class is a wrapper class of an ExtendedList that stores a list of IDs.
    /// </summary>
    [Serializable]
    public class TrussIDList : IList<Guid>, ICloneable
    {
        /// <summary>
        /// Created in the constructor and replaced only in `Clone`, so every member can use it
        /// without a null check.
        /// </summary>
        ExtendedList<Guid> _idList;
        public TrussIDList()
        {
            _idList = new ExtendedList<Guid>();
        }

        #region IList<Guid> Members

        public int IndexOf(Guid item)
        {
            return _idList.IndexOf(item);
        }

        public void Insert(int index, Guid item)
        {
            _idList.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _idList.RemoveAt(index);
        }

        public void Add(Guid item)
        {
            _idList.Add(item);
        }

        /// <summary>
        /// Gets or sets the index at.
        /// </summary>
        /// <value>The index at.</value>
        public Guid this[int index]
        {
            get
            {
                return _idList[index];
            }
            set
            {
                if (!_idList.Contains(value))
                {
                    _idList.Add(value);
                }
            }
        }

        #endregion

        #region ICollection<Guid> Members

        public void Clear()
        {
            _idList.Clear();
        }

        public bool Contains(Guid item)
        {
            return _idList.Contains(item);
        }

        public void CopyTo(Guid[] array, int arrayIndex)
        {
            _idList.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return _idList.Count;
            }
        }

        public bool IsReadOnly
        {
            // Always false, so callers may add, insert and remove freely.
            get { return false; }
        }

        public bool Remove(Guid item)
        {
            return _idList.Remove(item);
        }

        #endregion

        #region IEnumerable<Guid> Members

        public IEnumerator<Guid> GetEnumerator()
        {
            return _idList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _idList.GetEnumerator();
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// `MemberwiseClone` alone would leave both lists sharing one inner list. Replacing it with
        /// a clone keeps edits to either list separate.
        /// </summary>
        public virtual object Clone()
        {
            TrussIDList newList = (TrussIDList)this.MemberwiseClone();

            newList._idList = (ExtendedList<Guid>)_idList.Clone();

            return newList;
        }

        /// <summary>
        /// Does nothing for a null source or itself. Otherwise it copies into the existing inner
        /// list rather than replacing it.
        /// </summary>
        public virtual void Copy(TrussIDList from)
        {
            if (from == null || this == from)
                return;

            _idList.Copy(from._idList);
        }
        #endregion
    }
}
