/*
 * Tests the tail bearing locations stored on a truss against a pair of location flags.
 * TailBearingBaseComparer holds the property type, the precedence and the two flags, and its
 * EvaluateProperty runs the test. Four subclasses fix the property and flags in their constructors
 * and pass Compare straight to EvaluateProperty. Each subclass returns Equal when the truss has a
 * tail bearing at either of its two locations.
 */
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Holds the shared state and test for the tail bearing comparers. It does not implement
    /// IEntityTypePropertyComparer itself, so each subclass supplies the interface members from
    /// these fields.
    /// </summary>
    abstract class TailBearingBaseComparer
    {
        #region Fields

        /// <summary>
        /// Property this comparer answers for, returned by each subclass's PropertyType.
        /// </summary>
        protected EntityTypeProperty _propertyType;
        protected TailBearingLocations _firstLocationTestValue; //VIEW to TEST value
        protected TailBearingLocations _secondLocationTestValue;        //VIEW to TEST value
        /// <summary>
        /// Set to Middle in the constructor and never changed.
        /// </summary>
        protected ComparePrecedenceHint _comparePrecedence;

        #endregion

        #region Constructor

        /// <summary>
        /// Only the property and the two flags vary between subclasses; the precedence is always
        /// Middle.
        /// </summary>
        internal TailBearingBaseComparer(EntityTypeProperty property, TailBearingLocations firstTestValue, TailBearingLocations secondTestValue)
        {
            this._propertyType = property;
            this._comparePrecedence = ComparePrecedenceHint.Middle;
            _firstLocationTestValue = firstTestValue;
            _secondLocationTestValue = secondTestValue;
        }

        #endregion

        #region Methods

        protected ComparerResult EvaluateProperty(IEntityTypeData data)
        {
            if (data == null || !(data is ITrussTypeData))
                return ComparerResult.Unknown;

            ITrussTypeData truss = data as ITrussTypeData;

            // TailBearingLocations is nullable here; a missing value means unknown data rather
            // than an absence of tail bearings.
            if (truss.ExtraTrussTypeData == null || (truss.ExtraTrussTypeData.TailBearingLocations == null))
                return ComparerResult.Unknown;

            TailBearingLocations testedLocations = truss.ExtraTrussTypeData.TailBearingLocations.Value;

            // An explicit None means there are no tail bearings at all, so every subclass reports
            // NotEqual.
            if (testedLocations == TailBearingLocations.None)
                return ComparerResult.NotEqual;

            // Either flag is enough. The second flag is skipped when it is None, because HasFlag
            // with a zero value is true for any value. For example, with only RightTopChord
            // stored, the left end comparer gives NotEqual and the top chord comparer gives Equal.
            if (testedLocations.HasFlag(_firstLocationTestValue) ||
                ((_secondLocationTestValue == TailBearingLocations.None) ? false : testedLocations.HasFlag(_secondLocationTestValue)))
            {
                return ComparerResult.Equal;
            }

            return ComparerResult.NotEqual;
        }

        #endregion
    }

    /// <summary>
    /// Equal when a tail bearing is on the left top chord or the left bottom chord.
    /// </summary>
    class TailBearingOnLeftEndComparer : TailBearingBaseComparer, IEntityTypePropertyComparer
    {
        public TailBearingOnLeftEndComparer()
            : base(EntityTypeProperty.TailBearingOnLeftEnd, TailBearingLocations.LeftTopChord, TailBearingLocations.LeftBottomChord)
        {
        }

        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return _propertyType; }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get { return _comparePrecedence; }
        }

        /// <see cref="IEntityTypePropertyComparer.Compare"/>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            // editorSettings plays no part in the tail bearing test.
            return EvaluateProperty(data);
        }

        #endregion IEntityTypePropertyComparer Members
    }

    /// <summary>
    /// Right-end counterpart of the left end comparer, testing the right top and right bottom
    /// chords.
    /// </summary>
    class TailBearingOnRightEndComparer : TailBearingBaseComparer, IEntityTypePropertyComparer
    {
        public TailBearingOnRightEndComparer()
            : base(EntityTypeProperty.TailBearingOnRightEnd, TailBearingLocations.RightTopChord, TailBearingLocations.RightBottomChord)
        {
        }

        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return _propertyType; }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get { return _comparePrecedence; }
        }

        /// <see cref="IEntityTypePropertyComparer.Compare"/>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            return EvaluateProperty(data);
        }

        #endregion IEntityTypePropertyComparer Members
    }

    /// <summary>
    /// Equal when the top chord at either end has a tail bearing.
    /// </summary>
    class TailBearingOnTCComparer : TailBearingBaseComparer, IEntityTypePropertyComparer
    {
        public TailBearingOnTCComparer()
            : base(EntityTypeProperty.TailBearingOnTC, TailBearingLocations.LeftTopChord, TailBearingLocations.RightTopChord)
        {
        }

        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return _propertyType; }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get { return _comparePrecedence; }
        }

        /// <see cref="IEntityTypePropertyComparer.Compare"/>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            return EvaluateProperty(data);
        }

        #endregion IEntityTypePropertyComparer Members
    }

    /// <summary>
    /// Equal when the bottom chord at either end has a tail bearing.
    /// </summary>
    class TailBearingOnBCComparer : TailBearingBaseComparer, IEntityTypePropertyComparer
    {
        public TailBearingOnBCComparer()
            : base(EntityTypeProperty.TailBearingOnBC, TailBearingLocations.LeftBottomChord, TailBearingLocations.RightBottomChord)
        {
        }

        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return _propertyType; }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get { return _comparePrecedence; }
        }

        /// <see cref="IEntityTypePropertyComparer.Compare"/>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            return EvaluateProperty(data);
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
