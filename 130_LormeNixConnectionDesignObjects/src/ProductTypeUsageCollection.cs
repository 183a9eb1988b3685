using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.EntityTypes;
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// List of product type usages, looked up by position or by ProductTypeID; the first match wins
    /// when several share an ID.
    /// </summary>
    [Serializable]
    public class ProductTypeUsageCollection : List<ProductTypeUsage>, IProductTypeUsageCollection
    {
        #region Constructors

        /// <summary>
        /// ProductTypeUsageCollection constructor
        /// </summary>
        public ProductTypeUsageCollection()
            : base()
        {
        }

        #endregion

        #region IProductTypeUsageCollection Members

        /// <summary>
        /// Associate a specific ProductTypeUsageCollection at the specified index.
        /// </summary>
        IProductTypeUsage IProductTypeUsageCollection.this[int index]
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
        IEnumerator<IProductTypeUsage> IEnumerable<IProductTypeUsage>.GetEnumerator()
        {
            for (int index = 0; index < this.Count; index++)
            {
                yield return this[index];
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the requested ProductTypeUsage
        /// </summary>
        /// <param name="index">Designates the specific member of the list to return</param>
        public ProductTypeUsage this[int index]
        {
            get
            {
                // An index outside 0..Count-1 returns null rather than throwing, so callers must
                // check the result.
                if (0 <= index && index < this.Count)
                    return (base[index]);

                return (null);
            }
            set
            {
                // The setter is stricter than the getter, so an out-of-range index throws
                // IndexOutOfRangeException instead of appending.
                if (0 <= index && index < this.Count)
                    base[index] = value;
                else
                    throw (new IndexOutOfRangeException("ProductTypeUsageCollection index is out of range."));
            }
        }

        public ProductTypeUsage this[Guid productTypeID]
        {
            get
            {
                // An unknown ID gives index -1, which the int indexer turns into null.
                return (this[GetIndex(productTypeID)]);
            }
            set
            {
                // Setting by an unknown ID passes -1 to the int setter, which throws; it never
                // adds a new entry.
                this[GetIndex(productTypeID)] = value;
            }
        }

        #endregion

        #region Methods

        private int GetIndex(Guid productTypeID)
        {
            int index = -1;
            // Linear scan, so each lookup by ID costs O(Count).
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ProductTypeID == productTypeID)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        public bool Contains(Guid productTypeID)
        {
            return GetIndex(productTypeID) >= 0;
        }


        /// <summary>
        /// copies one ProductTypeUsageCollection to another
        /// </summary>
        /// <param name="from">the ProductTypeUsageCollection to copy</param>
        public virtual void Copy(ProductTypeUsageCollection from)
        {
            if (from == null || this == from)
                return;

            // Clearing first makes this a full replacement rather than a merge.
            this.Clear();

            int size = from.Count;
            for (int i = 0; i < size; i++)
            {
                // Each entry is copied into a fresh object, so later edits to the source entries
                // do not reach this list.
                ProductTypeUsage material = new ProductTypeUsage();
                material.Copy(from[i]);
                this.Add(material);
            }
        }

        /// <summary>
        /// Create a new instance of this object with different memory references
        /// </summary>
        /// <returns>a ProductTypeUsageCollection copy of this object</returns>
        public virtual object Clone()
        {
            // MemberwiseClone gives a new list object whose items are still shared with this one;
            // the loop below replaces each with its own clone.
            ProductTypeUsageCollection productTypeUsages = (ProductTypeUsageCollection)this.MemberwiseClone();
            // A new backing array, so the loop below does not write into this list's array.
            productTypeUsages.Capacity++;
            productTypeUsages.Capacity--;
            for (int i = 0; i < productTypeUsages.Count; i++)
            {
                productTypeUsages[i] = (ProductTypeUsage)this[i].Clone();
            }
            return productTypeUsages;
        }

        #endregion
    }
}
