/*
 * Abstract container that pairs a truss's creation record with its dimension collection, both of
 * subclass-chosen types. Clone duplicates both. Copy leaves the creation record alone and touches
 * only the dimension reference.
 */
using System;
using System.Xml.Serialization;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// Describes the information required to produce a truss.
    /// </summary>
    [Serializable]
    public abstract class AlmedexInformation<TCreationInfo, TDimensionCollection> : IAlmedexInformation
        where TCreationInfo : AlmedexCreationInfo
        where TDimensionCollection : AlmedexDimensionCollection
    {
        private TDimensionCollection _dimensions;
        private TCreationInfo _creationInfo;

        #region Properties

        public TCreationInfo CreationInfo
        {
            get { return _creationInfo; }
            set { _creationInfo = value; }
        }

        public TDimensionCollection Dimensions
        {
            get { return _dimensions; }
            // Null is ignored, so once a collection is assigned, this setter can never return the
            // property to null.
            set
            {
                if (value == null)
                    return;
                _dimensions = value;
            }
        }

        #endregion

        #region Constructors and Finalizers

        public AlmedexInformation()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            // Both defaults are null here; because the Dimensions setter ignores null, the field
            // keeps its current value, which is null on construction.
            Dimensions = default(TDimensionCollection);
            CreationInfo = default(TCreationInfo);
        }
        #endregion

        #region Public Members

        ICreationInfo IAlmedexInformation.CreationInfo => _creationInfo;

        public virtual object Clone()
        {
            AlmedexInformation<TCreationInfo, TDimensionCollection> clone = (AlmedexInformation<TCreationInfo, TDimensionCollection>)MemberwiseClone();
            // After MemberwiseClone the clone still refers to the same creation record, so that
            // record is cloned when present.
            if (clone.CreationInfo != null)
                clone.CreationInfo = (TCreationInfo)CreationInfo.Clone();
            // When Dimensions is null, the setter ignores the null and the clone keeps the null it
            // got from the memberwise copy.
            clone.Dimensions = Dimensions == null ? default(TDimensionCollection) : (TDimensionCollection)Dimensions.Clone();
            return clone;
        }
        public virtual void Copy(AlmedexInformation<TCreationInfo, TDimensionCollection> from)
        {
            // Apart from this guard, the only change Copy makes is to null the dimension field
            // when the source has none; it writes the field directly because the Dimensions setter
            // would discard null.
            if (from == null || ReferenceEquals(this, from))
                return;

            // CreationInfo is not copied so that the source information is retained from each designing process.

            if (from.Dimensions == null)
                _dimensions = default(TDimensionCollection);
        }
        #endregion
    }
}
