using System;
using LormeNix.ConnectionDesign.Interfaces;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Defines a loading condition collection
    /// </summary>
    [Serializable]
    public class LoadingConditionCollection : List<LoadingCondition>, ILoadingConditionCollection
    {
        #region Constructors

        /// <summary>
        /// LoadingConditionCollection constructor
        /// </summary>
        public LoadingConditionCollection()
            : base()
        {
        }
        #endregion

        #region ILoadingConditionCollection Members

        ILoadingCondition ILoadingConditionCollection.this[int index]
        {
            get
            {
                return (base[index]);
            }
        }

        /// <summary>
        /// Returns the enumerator (IEnumerable interface).
        /// </summary>
        /// <returns>The enumerator for this object.</returns>
        IEnumerator<ILoadingCondition> IEnumerable<ILoadingCondition>.GetEnumerator()
        {
            for (int index = 0; index < Count; index++)
            {
                yield return this[index];
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the requested LoadingCondition
        /// </summary>
        /// <param name="index">Designates the specific member of the list to return</param>
        public LoadingCondition this[int index]
        {
            get
            {
                if (0 <= index && index < this.Count)
                    return (base[index]);

                return (null);
            }
            set
            {
                if (0 <= index && index < this.Count)
                    base[index] = value;
                else
                    throw (new IndexOutOfRangeException("LoadingConditionCollection index is out of range."));
            }
        }

        /// <summary>
        /// Gets or sets the requested LoadingCondition
        /// </summary>
        /// <param name="guid">ID of the loading condition</param>
        public LoadingCondition this[Guid guid]
        {
            get
            {
                // Unlike the other collections, an unknown ID is handled here and gives null
                // directly.
                int index = GetIndex(guid);
                if (0 <= index && index < this.Count)
                    return (base[index]);

                return (null);
            }

            set
            {
                int index = GetIndex(guid);
                // Setting by an unknown ID throws; it never adds.
                if (0 <= index && index < this.Count)
                    base[index] = value;
                else
                    throw (new IndexOutOfRangeException("LoadingConditionCollection index is out of range."));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the instance of a specified LoadingCondition
        /// </summary>
        /// <param name="guid">the id of the LoadingCondition to get</param>
        /// <returns>loadingcondition</returns>
        private int GetIndex(Guid guid)
        {
            int index = -1;
            for (int i = 0; i < this.Count; i++)
            {
                // Reading this[i] goes through the bounds-checked indexer; i is always in range
                // here.
                if (this[i].ID == guid)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Copies a LoadingConditionCollection to another
        /// </summary>
        /// <param name="from">the LoadingConditionCollection to copy</param>
        public virtual void Copy(LoadingConditionCollection from)
        {
            if (from == null || this == from)
                return;

            this.Clear();

            int size = from.Count;
            for (int i = 0; i < size; i++)
            {
                LoadingCondition loadingCondition = new LoadingCondition();
                loadingCondition.Copy(from[i]);
                // base.Add is the same List.Add, since this class has no Add of its own.
                base.Add(loadingCondition);
            }
        }

        /// <summary>
        /// Create a new instance of this object with different memory references
        /// </summary>
        /// <returns>a LoadingConditionCollection copy of this object</returns>
        public virtual object Clone()
        {
            LoadingConditionCollection loadingConditions = (LoadingConditionCollection)this.MemberwiseClone();
            // A new backing array, so the loop below does not write into this list's array.
            loadingConditions.Capacity++;
            loadingConditions.Capacity--;
            for (int i = 0; i < loadingConditions.Count; i++)
            {
                // Each item is copied by its own Clone, and with only value fields the result is a
                // full copy.
                loadingConditions[i] = (LoadingCondition)this[i].Clone();
            }
            return loadingConditions;
        }

        #endregion
    }
}
