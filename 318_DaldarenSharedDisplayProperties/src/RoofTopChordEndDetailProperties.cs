/*
 * Holds the editable settings for a roof truss's top chord end detail and presents them for
 * editing in a property grid. RoofTopChordEndDetailProperties stores the top chord detail type,
 * the bottom chord detail type and an end vertical offset. DisplayRoofTopChordEndDetailProperties
 * wraps one of these as its contained properties, and the grid reads and writes through that
 * wrapper. The wrapper also implements IRoofTopChordEndData. Through it, the local detail types
 * are mapped onto the model's enums and distances are converted with DistanceToSuite. Ledger
 * pocket offsets are supplied separately through SetLedgerInfo and are reported only when the
 * matching chord uses a ledger pocket.
 */
namespace Daldaren.Shared.DisplayProperties
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using Daldaren.LocalizedStrings;
    using LormeNix.DisplayProperties;
    using LormeNix.ModeledTruss.Details;
    using LormeNix.Utilities;

	#region RoofTopChordEndDetailProperties

	/// <summary>
	/// Model-side settings for a top chord end detail: one detail type per chord plus a vertical
	/// offset, with copy, model-data, truss-type-settings and serialization constructors.
	/// </summary>
	[Serializable]
	public class RoofTopChordEndDetailProperties : EndDetailPropertiesBase
	{
		#region Constructors
		/// <summary>
		/// A fresh instance cuts out both chord ends and has no vertical offset.
		/// </summary>
		public RoofTopChordEndDetailProperties() : base()
		{
			topChordEndDetailType = TopChordEndDetailTypes.CutOut;
            bottomChordEndDetailType = BottomChordEndDetailTypes.CutOut;
			endVerticalOffset = 0;
		}

		public RoofTopChordEndDetailProperties(RoofTopChordEndDetailProperties src) : base(src)
		{
			topChordEndDetailType = src.TopChordEndDetailType;
			bottomChordEndDetailType = src.bottomChordEndDetailType;
            endVerticalOffset = src.EndVerticalOffset;
		}

        /// <summary>
        /// The model's detail types are cast straight to the local enums, so this relies on both
        /// enum sets sharing underlying values.
        /// </summary>
        public RoofTopChordEndDetailProperties(IRoofTopChordEndData detailData) : base(detailData)
		{
            bottomChordEndDetailType = (BottomChordEndDetailTypes)detailData.BottomChordEndDetailType;
            // The offset coming from the model data is converted to internal units, taking it to
            // be in the primary length units.
            endVerticalOffset = UnitsFactory.Instance.DistanceToInternal(detailData.EndVerticalOffset, UnitsFactory.Instance.PrimaryLengthUnits);
            topChordEndDetailType = (TopChordEndDetailTypes)detailData.TopChordEndDetailType;
		}

        /// <summary>
        /// Values from the truss type settings are copied as they are, with no unit conversion.
        /// </summary>
        public RoofTopChordEndDetailProperties(TrussTypeTopChordEndDetailSettings settings)
            : base(settings)
        {
            topChordEndDetailType = settings.TopChordEndDetailType;
            bottomChordEndDetailType = settings.BottomChordEndDetailType;
            endVerticalOffset = settings.EndVerticalOffset;
        }
		#endregion Constructors

		#region Properties
        private TopChordEndDetailTypes topChordEndDetailType;
        public TopChordEndDetailTypes TopChordEndDetailType
		{
			get {return topChordEndDetailType;}
			set
			{
				topChordEndDetailType = value;
			}
		}

        private BottomChordEndDetailTypes bottomChordEndDetailType;
        public BottomChordEndDetailTypes BottomChordEndDetailType
		{
			get {return bottomChordEndDetailType;}
			set
			{
				bottomChordEndDetailType = value;
			}
		}

		public override bool IsCustomDetail
		{
            // Only the top chord type decides this; the bottom chord type has no effect on it.
            get { return TopChordEndDetailType == TopChordEndDetailTypes.Custom; }
		}

		public override bool IsLegDown
		{
            get { return BottomChordEndDetailType == BottomChordEndDetailTypes.LegDown; }
		}

        public override bool AllowsAutoLegDown
        {
            get { return true; }
        }

        /// <summary>
        /// Always succeeds. It changes only the bottom chord end to LegDown and leaves the top
        /// chord type as it was.
        /// </summary>
        public override bool SetLegDown()
        {
            BottomChordEndDetailType = BottomChordEndDetailTypes.LegDown;
            return true;
        }

        private float endVerticalOffset;
		public float EndVerticalOffset
		{
			get {return endVerticalOffset;}
			set
			{
				endVerticalOffset = value;
			}
		}

			public override LormeNix.ModeledTruss.CustomDetailCondition DetailConditionType
			{
				get { return LormeNix.ModeledTruss.CustomDetailCondition.TopChord; }
			}
        #endregion Properties

        #region Base Overrides

        public override IRoofTrussDetailProperty Copy()
		{
			// Copying goes through the copy constructor, so the copy shares no state with this
			// instance.
			return new RoofTopChordEndDetailProperties(this);
		}
        #endregion

        #region Serialization

        // Deserializing constructor
        private RoofTopChordEndDetailProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // This runs after the base constructor. Any restored detail type that the current
            // configuration marks as not browsable is reset to None. For example, a stored
            // LedgerPocket that is hidden by configuration loads as None.
            if (!EnumDataExtractor.IsBrowsableByConfigAttribute(this.TopChordEndDetailType))
            {
                this.TopChordEndDetailType = TopChordEndDetailTypes.None;
            }

            if (!EnumDataExtractor.IsBrowsableByConfigAttribute(this.BottomChordEndDetailType))
            {
                this.BottomChordEndDetailType = BottomChordEndDetailTypes.None;
            }
        }

        // serializing method inherited from ISerializable
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        #endregion
    }
	#endregion
   
	#region Display properties classes

	/// <summary>
	/// Grid-facing wrapper around a RoofTopChordEndDetailProperties. It adds ledger entity offsets
	/// that are kept only here, and exposes the data to the model through IRoofTopChordEndData.
	/// </summary>
	[Serializable]
    public class DisplayRoofTopChordEndDetailProperties : DisplayEndDetailPropertiesBase, IRoofTopChordEndData, IDisplayLedgerDetailProperty
	{
		#region Constructors
		public DisplayRoofTopChordEndDetailProperties()
			:base()
		{
			containedProperties = new RoofTopChordEndDetailProperties();
        }

		/// <summary>
		/// Deep-copies the contained properties and carries the ledger offsets across as well.
		/// </summary>
		public DisplayRoofTopChordEndDetailProperties(DisplayRoofTopChordEndDetailProperties dispProps)
		{
			containedProperties = new RoofTopChordEndDetailProperties(dispProps.ContainedProperties);
            tcLedgerEntityOffset = dispProps.tcLedgerEntityOffset;
            bcLedgerEntityOffset = dispProps.bcLedgerEntityOffset;
        }

		public DisplayRoofTopChordEndDetailProperties(RoofTopChordEndDetailProperties props)
		{
			// Only the contained properties are copied here, so both ledger offsets stay at 0
			// until SetLedgerInfo is called.
			containedProperties = new RoofTopChordEndDetailProperties(props);
		}
		#endregion Constructors

		#region Properties
		[Browsable(false)]
		public RoofTopChordEndDetailProperties ContainedProperties
		{
            // The `as` cast yields null if containedProperties holds some other properties type,
            // and every accessor below would then fail.
            get { return containedProperties as RoofTopChordEndDetailProperties; }
			set
			{
				containedProperties = value;
			}
		}

        [Browsable(false)]
        public override IRoofTrussDetailProperty ContainedDetailProperties
		{
            get { return GetBaseProperties() as IRoofTrussDetailProperty; }
		}

        private float tcLedgerEntityOffset = 0;
        private float bcLedgerEntityOffset = 0;

        /// <summary>
        /// Stores the ledger offsets for each chord. They are reported through
        /// TopChordLedgerPocketOffset and BottomChordLedgerPocketOffset, converted with
        /// DistanceToSuite, but only while that chord's type is LedgerPocket.
        /// </summary>
        public void SetLedgerInfo(float tcLedgerEntityOffset, float bcLedgerEntityOffset)
        {
            this.tcLedgerEntityOffset = tcLedgerEntityOffset;
            this.bcLedgerEntityOffset = bcLedgerEntityOffset;
        }
        [Browsable(false)]
        public override bool DisplayLegDownProps
        {
            // Leg-down properties are shown only while the bottom chord end is LegDown.
            get { return ContainedProperties.BottomChordEndDetailType == BottomChordEndDetailTypes.LegDown; }
        }

        /// <summary>
        /// Starts at 2. The CategorySortHint setter lets callers reorder this category.
        /// </summary>
        private int categorySortHint = 2;

        [Browsable(false)]
        public override Strings.ID CategoryName
        {
            get { return Strings.ID.StrRoofTopChordDetailsCatName; }
        }

		[Browsable(false)]
        public override int CategorySortHint
        {
            get { return categorySortHint; }
            set { categorySortHint = value; }
        }

		[ RefreshProperties(RefreshProperties.All), CategorySortHint(Strings.ID.DetailTypesCategory, 1), SortHint(0), 
		LocDisplayName(Strings.ID.DisplayTopChordEndDetailTypeName),
        LocDescription(Strings.ID.DisplayTopChordEndDetailTypeDesc)]
        public EnumPicker DisplayTopChordEndDetail
		{
			get { return DetailTypePicker(ContainedProperties.TopChordEndDetailType, null); }
			set
			{
				// CurrentData is cast back to the local top chord enum. The change notification
				// follows because switching to or from Custom flips IsCustomDetail.
				ContainedProperties.TopChordEndDetailType = (TopChordEndDetailTypes)(value.CurrentData);
				OnIsCustomDetailChange(null);
			}
		}

        [RefreshProperties(RefreshProperties.All), DynamicCategorySortHint("CategoryName", "CategorySortHint"), SortHint(0),
        LocDisplayName(Strings.ID.DisplayBottomChordEndDetailTypeName),
        LocDescription(Strings.ID.DisplayTopChordEndDetailTypeDesc)]
        public EnumPicker DisplayBottomChordEndDetail
        {
            get { return new EnumPicker(this.ContainedProperties.BottomChordEndDetailType); }
            set
            {
                ContainedProperties.BottomChordEndDetailType = (BottomChordEndDetailTypes)(value.CurrentData);
                // The new type is stored first and then tested. Choosing anything other than
                // LegDown calls ClearLegDown, so a switch away from LegDown does not keep leg-down
                // settings.
                if (ContainedProperties.BottomChordEndDetailType != BottomChordEndDetailTypes.LegDown)
                {
                    ClearLegDown();
                }
            }
        }

		[ DynamicCategorySortHint("CategoryName", "CategorySortHint"), SortHint(20),
		LocDisplayName(Strings.ID.DisplayRoofTopChordEndDetailOffsetDistanceName),
		LocDescription(Strings.ID.DisplayRoofTopChordEndDetailOffsetDistanceDesc)]
        public Distance DisplayEndVerticalOffsetDistance
		{
			// The offset is wrapped together with 0 and ten feet converted to internal units.
			get { return new Distance(ContainedProperties.EndVerticalOffset, 0, 
				            UnitsFactory.DefaultInstance.DistanceToInternal(10, Units.LengthUnits.Feet)); }
			set 
			{
				// Only the numeric value is stored; the Distance wrapper is not kept.
				ContainedProperties.EndVerticalOffset = value.Value;
			}
		}
		#endregion properties

		#region abstract base overrides
        
		[Browsable(false)]
		public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		[Browsable(false)]
		public override String DisplayPropertyName
		{
			get{return Strings.Text(Strings.ID.DetailTypesCategory);}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.DetailTypesCategory); }
		}

		public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.RoofTrussDetail; }
		}

        [Browsable(false)]
		public override Guid SettingsID
		{
			get { return new Guid("379247F3-DE2D-4910-9005-3A80C3E79178"); }
		}
		#endregion abstract base overrides

		#region IRoofTopChordEndData
		LormeNix.ModeledTruss.Details.RoofTopChordEndDetailTypes LormeNix.ModeledTruss.Details.IRoofTopChordEndData.TopChordEndDetailType
        {
			get
			{
                // Maps the local top chord type onto the model's enum. Custom and any unlisted
                // value are reported as None. For example, a Custom top chord reaches the model as
                // None.
                switch (ContainedProperties.TopChordEndDetailType)
				{
                    case TopChordEndDetailTypes.None: return LormeNix.ModeledTruss.Details.RoofTopChordEndDetailTypes.None;
                    case TopChordEndDetailTypes.CutOut: return LormeNix.ModeledTruss.Details.RoofTopChordEndDetailTypes.CutOut;
                    case TopChordEndDetailTypes.LedgerPocket: return LormeNix.ModeledTruss.Details.RoofTopChordEndDetailTypes.LedgerPocket;
					default: return LormeNix.ModeledTruss.Details.RoofTopChordEndDetailTypes.None;
				}
			}
		}

        float LormeNix.ModeledTruss.Details.IRoofTopChordEndData.TopChordLedgerPocketOffset
        {
            get 
            { 
                // Yields 0 unless the top chord is a ledger pocket. With LedgerPocket and an
                // offset stored by SetLedgerInfo, the offset is converted with DistanceToSuite.
                if(ContainedProperties.TopChordEndDetailType == TopChordEndDetailTypes.LedgerPocket)
                    return UnitsFactory.DefaultInstance.DistanceToSuite(tcLedgerEntityOffset);
                else
                    return 0;
            }
        }

        LormeNix.ModeledTruss.Details.RoofBottomChordEndDetailTypes LormeNix.ModeledTruss.Details.IRoofTopChordEndData.BottomChordEndDetailType
		{
            get
            {
                // Same mapping for the bottom chord. LegDown has a model counterpart here, while
                // Custom and unlisted values become None.
                switch (ContainedProperties.BottomChordEndDetailType)
				{
                    case BottomChordEndDetailTypes.None: return LormeNix.ModeledTruss.Details.RoofBottomChordEndDetailTypes.None;
                    case BottomChordEndDetailTypes.CutOut: return LormeNix.ModeledTruss.Details.RoofBottomChordEndDetailTypes.CutOut;
                    case BottomChordEndDetailTypes.LedgerPocket: return LormeNix.ModeledTruss.Details.RoofBottomChordEndDetailTypes.LedgerPocket;
                    case BottomChordEndDetailTypes.LegDown: return LormeNix.ModeledTruss.Details.RoofBottomChordEndDetailTypes.LegDown;
                    default: return LormeNix.ModeledTruss.Details.RoofBottomChordEndDetailTypes.None;
				}
			}
		}

        float LormeNix.ModeledTruss.Details.IRoofTopChordEndData.BottomChordLedgerPocketOffset
        {
            get
            {
                // Like the top chord case: a non-zero value is returned only when the bottom chord
                // type is LedgerPocket.
                if (ContainedProperties.BottomChordEndDetailType == BottomChordEndDetailTypes.LedgerPocket)
                    return UnitsFactory.DefaultInstance.DistanceToSuite(bcLedgerEntityOffset);
                else
                    return 0;
            }
        }
		float LormeNix.ModeledTruss.Details.IRoofTopChordEndData.EndVerticalOffset
		{
            // The stored offset is converted with DistanceToSuite each time it is read; the stored
            // value itself is not changed.
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.EndVerticalOffset); }
		}
        #endregion IRoofTopChordEndData
    }
	#endregion Display properties classes
}
