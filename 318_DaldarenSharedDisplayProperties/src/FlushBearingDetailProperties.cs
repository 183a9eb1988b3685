/*
 * Stores the model values for a flush-bearing roof truss end detail: detail type, end vertical
 * plies, orientation and setback, the ledger choice and gap, and nested end-detail and box gutter
 * objects. Values change only through internal setters or InitializeDefaultValues, and
 * SameDetailProperties compares two instances field by field. Serialization goes through
 * SerializeHelper. After loading, OnDeserialization upgrades older data, interns shared instances
 * and marks the object as Current. Derived classes supply Copy.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.SuiteHelpers;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public abstract class FlushBearingDetailProperties : PropertiesBase
        , IRoofTrussDetailProperty
        , ISerializable
        , IDeserializationCallback
        , ISettingDependency
    {
        #region Fields
        private PosiStrutRoofEndDetailTypes detailType;
        private EndVerticalPlyCount endVerticalPlies;
        private MemberOrientationType verticalMemberOrientation;
        /// <summary>
        /// InitializeDefaultValues never assigns this field, so on a new instance it keeps the
        /// float default of 0.
        /// </summary>
        private float endVerticalSetback;
        private bool ledgerPlacement;
        private NonDesignMaterialSelection ledgerMaterialSelection;
        private float gapDistance;

        /// <summary>
        /// Replaced on deserialization when the saved data is the oldest version, then interned.
        /// </summary>
        private EndDetailProperties _endDetailProps;
        private BoxGutterProperties _boxGutterProps;

        #endregion

        #region Constructor(s)
        public abstract IRoofTrussDetailProperty Copy();

        /// <summary>
        /// Initializes a new instance of the <see cref="T:FlushBearingDetailProperties"/> class.
        /// </summary>
        public FlushBearingDetailProperties()
            : base()
        {
            InitializeDefaultValues();

            // Marks new instances with the current layout so OnDeserialization applies no upgrade
            // after a save and reload.
            _serializedVersion = SerializedVersion.Current;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:FlushBearingDetailProperties"/> class.
        /// </summary>
        public FlushBearingDetailProperties(FlushBearingDetailProperties src)
            : base(src)
        {
            endVerticalPlies = src.endVerticalPlies;
            ledgerPlacement = src.ledgerPlacement;
            // The nested ledger selection, end detail and box gutter objects are passed through
            // NewInstance, New and a constructor rather than assigned from src.
            ledgerMaterialSelection = NonDesignMaterialSelection.NewInstance(src.ledgerMaterialSelection);
            gapDistance = src.gapDistance;
            DetailType = src.DetailType;
            VerticalMemberOrientation = src.VerticalMemberOrientation;
            EndVerticalSetback = src.EndVerticalSetback;
            EndDetailProps = EndDetailProperties.New(src.EndDetailProps);
            BoxGutterProps = new BoxGutterProperties(src.BoxGutterProps);

            // Set to Current rather than copied from src, so a copy of upgraded data also reports
            // the current layout.
            _serializedVersion = SerializedVersion.Current;
        }
        #endregion Constructor(s)

        #region Properties


        /// <summary>
        /// Gets/Sets the detail type.
        /// </summary>
        public PosiStrutRoofEndDetailTypes DetailType
        {
            get { return detailType; }
            internal set { detailType = value; }
        }

        /// <summary>
        /// Gets/Sets the end vertical member count.
        /// </summary>
        public EndVerticalPlyCount EndVerticalPlies
        {
            get { return endVerticalPlies; }
            internal set { endVerticalPlies = value; }
        }

        /// <summary>
        /// Gets/Sets the end vertical member orientation.
        /// </summary>
        public MemberOrientationType VerticalMemberOrientation
        {
            get { return verticalMemberOrientation; }
            internal set { verticalMemberOrientation = value; }
        }

        /// <summary>
        /// Gets/Sets the end vertical member setback.
        /// </summary>
        public float EndVerticalSetback
        {
            get { return endVerticalSetback; }
            internal set { endVerticalSetback = value; }
        }


        /// <summary>
        /// Get the value to be displayed on the UI for the ledger flag.
        /// </summary>
        public bool LedgerPlacement
        {
            get { return ledgerPlacement; }
            internal set { ledgerPlacement = value; }
        }


        /// <summary>
        /// Get the value to be displayed on the UI for the ledge item.
        /// </summary>
        public NonDesignMaterialSelection LedgerMaterialSelection
        {
            get { return ledgerMaterialSelection; }
            internal set { ledgerMaterialSelection = value; }
        }

        /// <summary>
        /// Get the value to be displayed on the UI for the gap distance.
        /// </summary>
        public float GapDistance
        {
            get { return gapDistance; }
            internal set { gapDistance = value; }
        }

        /// <summary>
        /// Adds the selected ledger material's ActualWidth when a ledger is placed, then adds the
        /// gap only when it is positive. For example, a placed ledger of width 38 with gap 10 gives
        /// 48, and no ledger with gap -5 gives 0.
        /// </summary>
        public float LedgerOffsetDistance
        {
            get 
            {
                float dim = 0f;
                if (LedgerPlacement == true)
                {
                    dim += ledgerMaterialSelection.SelectedInstanceMaterial.ActualWidth;
                }

                if (GapDistance > 0)
                {
                    dim += GapDistance;
                }

                return dim;
            }
        }

        public EndDetailProperties EndDetailProps
        {
            get { return _endDetailProps; }
            set { _endDetailProps = value; }
        }

        public BoxGutterProperties BoxGutterProps
        {
            get { return _boxGutterProps; }
            set { _boxGutterProps = value; }
        }

        #endregion


        #region Public methods

        public virtual bool SameDetailProperties(object obj)
        {
            // Requires exactly the same runtime type, so an instance of one derived class never
            // matches another derived class, even with equal fields.
            bool same = (obj != null && this.GetType() == obj.GetType());
            if (same)
            {
                same = this.SameProperties((FlushBearingDetailProperties)obj);
            }
            return same;
        }

        #endregion

        #region Private methods
        private protected virtual bool SameProperties(FlushBearingDetailProperties other)
        {
            // Floats are compared within Units tolerance. The ledger selection and nested objects
            // use whatever == those types define, and two objects saved at different serialized
            // versions never match.
            return (endVerticalPlies == other.endVerticalPlies) &&
                   (ledgerPlacement == other.ledgerPlacement) &&
                   (ledgerMaterialSelection == other.ledgerMaterialSelection) &&
                   (Units.EqualWithinTolerance(gapDistance, other.gapDistance)) &&
                   (DetailType == other.DetailType) &&
                   (VerticalMemberOrientation == other.VerticalMemberOrientation) &&
                   (Units.EqualWithinTolerance(EndVerticalSetback, other.EndVerticalSetback)) &&
                   (EndDetailProps == other.EndDetailProps) &&
                   (BoxGutterProps == other.BoxGutterProps) &&
                   (_serializedVersion == other._serializedVersion);
        }
        #endregion

        #region Defaults and Missing Values

        public override void InitializeDefaultValues()
        {
            // Defaults are two plies, no ledger, a ledger selection from the Ledgers category
            // under the root organization, a zero gap, NoRibbon, plumb orientation and fresh
            // nested objects.
            endVerticalPlies = EndVerticalPlyCount.Two;
            ledgerPlacement = false;
            ledgerMaterialSelection = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Ledgers, Facilities.RootOrganization.Id);
            gapDistance = 0;
            DetailType = PosiStrutRoofEndDetailTypes.NoRibbon;
            BoxGutterProps = new BoxGutterProperties();
            VerticalMemberOrientation = MemberOrientationType.Plumb;
            EndDetailProps = EndDetailProperties.New();
        }

        #endregion Defaults and Missing Values

        #region Serialization
        /// <summary>
        /// Initializes a new instance from the Serialization info.
        /// </summary>
        protected FlushBearingDetailProperties(SerializationInfo info, StreamingContext context)
        {
            // InitializeDefaultValues does not run here. Field values come only from
            // SerializeHelper, and OnDeserialization fixes up the object afterwards.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Serialize the object.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // AddedCommonDetailProps is 0 and Current is 1, so only data saved at version 0 gets a
            // fresh EndDetailProps here.
            if (_serializedVersion <= SerializedVersion.AddedCommonDetailProps)
            {
                EndDetailProps = EndDetailProperties.New();
            }

            // Ensure interned instances in this object model
            ledgerMaterialSelection = NonDesignMaterialSelection.Intern(ledgerMaterialSelection);
            EndDetailProps = EndDetailProperties.Intern(EndDetailProps);

            // Marking the object as Current after the upgrade stops the step above from running
            // again on later saves and reloads.
            _serializedVersion = SerializedVersion.Current;
        }
        #endregion Serialization

        #region ISettingDependency Members

        public IEnumerable<SettingDependencyData> GetSettingDependencies()
        {
            // Reports no setting dependencies.
            return Enumerable.Empty<SettingDependencyData>();
        }

        public bool ContainConsiderLists
        {
            get { return true; }
        }
        #endregion
        #region Serialized version information
        /// <summary>
        /// The upgrade check compares versions with &lt;=, so Current must stay the highest value
        /// when a new version is added.
        /// </summary>
        private enum SerializedVersion
        {
            AddedCommonDetailProps = 0,

            Current = 1,
        }

        private SerializedVersion _serializedVersion;
        #endregion Serialized version information
    }
}
