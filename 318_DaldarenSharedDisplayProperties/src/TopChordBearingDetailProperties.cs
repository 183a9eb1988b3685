/*
 * Abstract base for the settings of a top-chord bearing detail: detail type, plies, vertical
 * orientation, block, ledger, gap and end detail settings. New instances get their values from
 * InitializeDefaultValues, and copies duplicate every field through a copy constructor.
 * Serialization goes through SerializeHelper, after which OnDeserialization upgrades older data
 * and swaps in interned shared objects. SameDetailProperties first requires the exact same runtime
 * type and then compares fields in SameProperties, which subclasses narrow further.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Daldaren;
using Daldaren.SuiteHelpers;
using LormeNix.ModeledTruss.Details;
using Daldaren.Serialization;
using LormeNix.Defaults;
using Daldaren.Materials;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public abstract class TopChordBearingDetailProperties : LormeNix.DisplayProperties.PropertiesBase, IRoofTrussDetailProperty, Daldaren.Interfaces.IPersist, ISerializable, IDeserializationCallback, Daldaren.Shared.ISettingDependency
    {
        #region Fields
        /// <summary>
        /// Written only through the DetailType property or the defaults; defaults to NoRibbon.
        /// </summary>
        private PosiStrutRoofEndDetailTypes detailType;
        private AnalyticalDesignMethodEndChoice analyticalDesignMethodEnd;
        private EndVerticalPlyCount endVerticalPlies;
        private bool includeBlock;
        private MemberOrientationType verticalMemberOrientation;
        /// <summary>
        /// When false, LedgerOffsetDistance ignores the ledger width and SameProperties ignores the
        /// ledger material.
        /// </summary>
        private bool ledgerPlacement;
        private NonDesignMaterialSelection ledgerMaterialSelection;
        /// <summary>
        /// Stored in internal units; the default is 10 inches converted through UnitsFactory.
        /// </summary>
        private float gapDistance;
        private TopChordEndDetailProperties _endDetailProps;
        /// <summary>
        /// Compared in SameProperties and reset to Current by each constructor and by
        /// OnDeserialization; InitializeDefaultValues leaves it alone.
        /// </summary>
        private SerializedVersion _serializedVersion;
        #endregion // Fields

        public abstract IRoofTrussDetailProperty Copy();
        #region Constructors
        /// <summary>
        /// InitializeDefaultValues is virtual, so a subclass override runs here before the
        /// subclass's own constructor body.
        /// </summary>
        public TopChordBearingDetailProperties()
        {
            InitializeDefaultValues();
            _serializedVersion = SerializedVersion.Current;
        }
        /// <summary>
        /// The copy takes its own ledger material through NewInstance and its own end detail
        /// settings through TopChordEndDetailProperties.New(src). A null src throws
        /// NullReferenceException.
        /// </summary>
        public TopChordBearingDetailProperties(TopChordBearingDetailProperties src)
            : base(src)
        {
            this.analyticalDesignMethodEnd = src.analyticalDesignMethodEnd;
            this.endVerticalPlies = src.endVerticalPlies;
            this.DetailType = src.DetailType;
            this.VerticalMemberOrientation = src.VerticalMemberOrientation;
            this.IncludeBlock = src.IncludeBlock;
            this.ledgerPlacement = src.ledgerPlacement;
            this.ledgerMaterialSelection = NonDesignMaterialSelection.NewInstance(src.ledgerMaterialSelection);
            this.gapDistance = src.gapDistance;
            this.EndDetailProps = TopChordEndDetailProperties.New(src.EndDetailProps);
            _serializedVersion = SerializedVersion.Current;
        }



        #endregion  // Constructors

        #region Access
        /// <summary>
        /// The setters are internal, so code outside this assembly can read these values but not
        /// change them.
        /// </summary>
        public PosiStrutRoofEndDetailTypes DetailType
        {
            get { return detailType; }
            internal set { detailType = value; }
        }
        public AnalyticalDesignMethodEndChoice AnalyticalDesignMethodEnd
        {
            get { return analyticalDesignMethodEnd; }
            internal set { analyticalDesignMethodEnd = value; }
        }
        public EndVerticalPlyCount EndVerticalPlies
        {
            get { return endVerticalPlies; }
            internal set { endVerticalPlies = value; }
        }
        public bool IncludeBlock
        {
            get { return includeBlock; }
            internal set { includeBlock = value; }
        }
        public MemberOrientationType VerticalMemberOrientation
        {
            get { return verticalMemberOrientation; }
            internal set { verticalMemberOrientation = value; }
        }
        public bool LedgerPlacement
        {
            get { return ledgerPlacement; }
            internal set { ledgerPlacement = value; }
        }
        public NonDesignMaterialSelection LedgerMaterialSelection
        {
            get { return ledgerMaterialSelection; }
            internal set { ledgerMaterialSelection = value; }
        }
        public float GapDistance
        {
            get
            {
                return this.gapDistance;
            }
            internal set
            {
                this.gapDistance = value;
            }
        }
        /// <summary>
        /// Adds the ledger's actual width when a ledger is placed, and the gap only when it is
        /// positive. For example, ledger width 3 with gap 2 gives 5, no ledger with gap 2 gives 2,
        /// and a ledger of width 3 with gap 0 or -1 gives 3.
        /// </summary>
        public float LedgerOffsetDistance
        {
            get
            {
                var width = 0f;
                if (LedgerPlacement)
                {
                    width += ((MaterialSelectionBase)this.LedgerMaterialSelection).SelectedInstanceMaterial.ActualWidth;
                }
                if (GapDistance > 0)
                {
                    width += GapDistance;
                }

                return width;
            }
        }
        /// <summary>
        /// Unlike the other properties, the setter is public. Subclass constructors use it to
        /// replace the default end settings.
        /// </summary>
        public TopChordEndDetailProperties EndDetailProps
        {
            get { return _endDetailProps; }
            set { _endDetailProps = value; }
        }
        
        #endregion // Access

        #region Comparisons
        /// <summary>
        /// Requires the exact same runtime type, so a base-typed or sibling-subclass object is
        /// never equal even when its fields match. Null gives false.
        /// </summary>
        public virtual bool SameDetailProperties(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            return SameProperties((TopChordBearingDetailProperties)obj);
        }

        /// <summary>
        /// Each test must pass before the next is reached; the first mismatch falls through to
        /// false. AnalyticalDesignMethodEnd is not among the fields checked.
        /// </summary>
        private protected virtual bool SameProperties(TopChordBearingDetailProperties other)
        {
            if (endVerticalPlies == other.endVerticalPlies)
            {
                if (this.DetailType == other.DetailType)
                {
                    if (this.VerticalMemberOrientation == other.VerticalMemberOrientation)
                    {
                        if (this.IncludeBlock == other.IncludeBlock)
                        {
                            if (this.ledgerPlacement == other.ledgerPlacement)
                            {
                                // The ledger material matters only when a ledger is placed, and
                                // then it must be the very same object, not merely an equal one.
                                if (!LedgerPlacement || ReferenceEquals(this.ledgerMaterialSelection, other.ledgerMaterialSelection))
                                {
                                    // The gap is compared within a tolerance rather than exactly,
                                    // so tiny float differences still match.
                                    if (Daldaren.Shared.Units.EqualWithinTolerance(this.gapDistance, other.gapDistance))
                                    {
                                        // End detail settings also match only by reference
                                        // identity.
                                        if (ReferenceEquals(EndDetailProps, other.EndDetailProps))
                                        {
                                            // Both sides are normally Current after construction
                                            // or deserialization.
                                            return _serializedVersion == other._serializedVersion;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }

            return false;
        }
        #endregion // Comparisons

        #region Initialization

        /// <summary>
        /// Resets every field except the serialized version. Subclass overrides call this first.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            analyticalDesignMethodEnd = AnalyticalDesignMethodEndChoice.ASD;
            endVerticalPlies = EndVerticalPlyCount.Two;
            DetailType = PosiStrutRoofEndDetailTypes.NoRibbon;
            this.VerticalMemberOrientation = MemberOrientationType.Plumb;
            this.IncludeBlock = false;
            ledgerPlacement = false;
            // A new ledger material selection for the Ledgers category, bound to the root
            // organization's Id.
            ledgerMaterialSelection = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Ledgers, Daldaren.SuiteHelpers.Facilities.RootOrganization.Id);
            // The 10 inches is converted to internal units by the default units factory, so the
            // stored float depends on that factory's internal unit.
            gapDistance = UnitsFactory.DefaultInstance.DistanceToInternal(10,Daldaren.Shared.Units.LengthUnits.Inches);
            EndDetailProps = TopChordEndDetailProperties.New();
        }

        #endregion // Initialization

        #region Serialization
        /// <summary>
        /// Order matters: the comparison in OnDeserialization relies on AddedCommonDetailProps (0)
        /// being less than Current (1). A field never set keeps the default 0 and so counts as
        /// older data.
        /// </summary>
        private enum SerializedVersion
        {
            AddedCommonDetailProps,
            Current
        }

        /// <summary>
        /// Called by the runtime for ISerializable deserialization. Fields are filled by
        /// SerializeHelper.DataIn and then fixed up in OnDeserialization.
        /// </summary>
        protected TopChordBearingDetailProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Virtual, so subclasses can add data; writing is done by SerializeHelper.DataOut.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Explicit implementation, reachable only through IDeserializationCallback; the runtime
        /// calls it once the object graph is deserialized.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // Data older than Current gets fresh default end detail settings instead of whatever
            // was read.
            if (_serializedVersion < SerializedVersion.Current)
            {
                EndDetailProps = TopChordEndDetailProperties.New();
            }
            // Both shared objects are passed through Intern after loading, and the reference
            // comparisons in SameProperties then apply to the results.
            ledgerMaterialSelection = NonDesignMaterialSelection.Intern(ledgerMaterialSelection);
            EndDetailProps = TopChordEndDetailProperties.Intern(EndDetailProps);
            // Marks the object as current so that it compares equal to newly built instances.
            _serializedVersion = SerializedVersion.Current;
        }
        #endregion // Serialization

        #region ISettingDependency
        /// <summary>
        /// Reports no setting dependencies; the result is an empty sequence, never null.
        /// </summary>
        public IEnumerable<Daldaren.Shared.SettingDependencyData> GetSettingDependencies()
        {
            return Enumerable.Empty<Daldaren.Shared.SettingDependencyData>();
        }

        /// <summary>
        /// Returns true regardless of the object's state.
        /// </summary>
        public bool ContainConsiderLists
        {
            get { return true; }
        }
        #endregion
    }
}
