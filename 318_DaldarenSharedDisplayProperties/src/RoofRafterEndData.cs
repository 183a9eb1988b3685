using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;


namespace Daldaren.Shared.DisplayProperties
{
#region template

#region template derivatives
	
	[Serializable]
	public class RafterEndDetailProperties : CustomizableDetailProperties, IRoofTrussDetailProperty
	{
		#region Custom Properties
		private RafterEndDetailTypes endDetailType;
		public RafterEndDetailTypes EndDetailType
		{
			get { return endDetailType; }
			set { endDetailType = value; }
		}

		private float verticalOffset;
		public float VerticalOffset
		{
			get { return verticalOffset; }
			set { verticalOffset = value; }
		}

		private bool detailNeedsAngle;
		public bool DetailNeedsAngle
		{
			get { return detailNeedsAngle; }
		}

		private float angle;
		public float Angle
		{
			get { return angle; }
		}

		#endregion Custom Properties

		// these were asummed to have default values
		public override bool IsCustomDetail
		{
			get { return false; }
		}

		public override LormeNix.ModeledTruss.CustomDetailCondition DetailConditionType
		{
			get { return LormeNix.ModeledTruss.CustomDetailCondition.AlwaysCustomDetail; }
		}

		#region Constructors

		public override void InitializeDefaultValues()
		{
			endDetailType = RafterEndDetailTypes.Level;
			angle = 0;
			detailNeedsAngle = false;
		}

		public RafterEndDetailProperties()
		{
			InitializeDefaultValues();
		}

		public RafterEndDetailProperties(bool detailNeedsAngle, float angle)
		{
			endDetailType = detailNeedsAngle ? RafterEndDetailTypes.Angle : RafterEndDetailTypes.Level;
			this.detailNeedsAngle = detailNeedsAngle;
			this.angle = angle;
		}

		// copy constructor
		// for now I have the Copy() method use the copy constructor, and the clone calls the Copy() method.
		public RafterEndDetailProperties(RafterEndDetailProperties src)
			: base(src)
		{
			this.endDetailType = src.EndDetailType;
			this.verticalOffset = src.VerticalOffset;
			this.detailNeedsAngle = src.DetailNeedsAngle;
			this.angle = src.Angle;
		}


		// Constructor that takes a TrussSet detail to convert from
		public RafterEndDetailProperties(LormeNix.ModeledTruss.Details.IRoofRafterEndData detailData)
			: base(detailData as LormeNix.ModeledTruss.Details.IRoofEndDetailData)
		{
			this.endDetailType = (RafterEndDetailTypes)(int)detailData.RafterEndDetailType;
			this.verticalOffset = UnitsFactory.DefaultInstance.DistanceToInternal(detailData.VerticalOffset, Units.DistanceUnits);
			this.detailNeedsAngle = this.endDetailType == RafterEndDetailTypes.Angle;
			this.angle = UnitsFactory.DefaultInstance.AngleFromSuite(detailData.Angle);
		}
		#endregion Constructors

		#region IPersist Members

		public override IRoofTrussDetailProperty Copy()
		{
			// change this if validation is needed
			return new RafterEndDetailProperties(this);
		}

		// needed for Picker types that get cloned.
		public override object Clone()
		{
			return Copy();
		}

		#endregion
		#region Serialization

		// Deserialization constructor.
		protected RafterEndDetailProperties(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		#endregion Serialization
		#region Equals Override

		private protected override bool SameProperties(CustomizableDetailProperties other)
		{
			RafterEndDetailProperties rafterEndOther = other as RafterEndDetailProperties;
			return (rafterEndOther != null) &&
				base.SameProperties(other) &&
				EndDetailType == rafterEndOther.endDetailType &&
				Daldaren.Shared.Units.EqualWithinTolerance(verticalOffset, rafterEndOther.verticalOffset) &&
				detailNeedsAngle == rafterEndOther.detailNeedsAngle &&
				(!UsesAngleValue || Daldaren.Shared.Units.EqualWithinTolerance(angle, rafterEndOther.angle, Units.Type.Angle));
		}

		#endregion Equals Override

		public bool UsesAngleValue
		{
			get { return EndDetailType == RafterEndDetailTypes.Angle; }
		}
	}

	[Serializable]
	public class DisplayRafterEndDetailProperties : DisplayCustomizableDetailProperties, IDisplayRoofTrussDetailProperty, LormeNix.ModeledTruss.Details.IRoofRafterEndData, LormeNix.ModeledTruss.Details.IRoofEndDetailData
	{
		// casting could not be changed - mainly due to need to keep deserialization working.
		[Browsable(false)]
		public virtual RafterEndDetailProperties ContainedProperties
		{
			get { return containedProperties as RafterEndDetailProperties; }
			set { containedProperties = value; }
		}

		#region Constructors
		/// <summary>
		///  STANDARD constructor - do not edit
		/// </summary>
		public DisplayRafterEndDetailProperties()
			: base(new RafterEndDetailProperties())
		{
		}

		/// <summary>
		/// STANDARD - do not edit - copy constructor
		/// </summary>
		/// <param name="dispProps"></param>
		public DisplayRafterEndDetailProperties(DisplayRafterEndDetailProperties dispProps)
			: base(new RafterEndDetailProperties(dispProps.ContainedProperties))
		{
		}

		/// <summary>
		/// STANDARD - do not edit
		/// </summary>
		/// <param name="props"></param>
		public DisplayRafterEndDetailProperties(RafterEndDetailProperties props)
			: base(new RafterEndDetailProperties(props))
		{
		}
		#endregion Constructors

		#region Constructors for Variables

		public DisplayRafterEndDetailProperties(RafterEndDetailProperties props, Strings.ID categoryName, int categorySortHint)
			: base(new RafterEndDetailProperties(props))
		{
			this.categoryName = categoryName;
			this.categorySortHint = categorySortHint;
		}

		public DisplayRafterEndDetailProperties(RafterEndDetailProperties props, int categorySortHint, Strings.ID variablesCategoryName, int variablesSortHint)
			: base(new RafterEndDetailProperties(props), variablesCategoryName, variablesSortHint)
		{
			this.categorySortHint = categorySortHint;
		}

		#endregion Constructors for Variables

		#region Settings
		/// <summary>
		///  STANDARD - do not edit
		/// </summary>
		[Browsable(false)]
		public virtual IRoofTrussDetailProperty ContainedDetailProperties
		{
			get { return GetBaseProperties() as IRoofTrussDetailProperty; }
		}

		/// <summary>
		/// STANDARD - do not edit
		/// </summary>
		[Browsable(false)]
		public virtual Guid SettingsID
		{
			get { return RuntimeSettingTypeIDs.RoofTrussRafterEndDetailPropertiesID; }
		}
		#endregion Settings
		#region Custom Grouping

		// change the constructor with parameters to support different category
		// This should be changed per detail type.
		// change these if there is a category for your subdetail - SPECIAL

		Strings.ID categoryName = Strings.ID.IDS_RafterEndDetail; // This ends up as the Property Name
		int categorySortHint = 1; // This ends up as the property sort order

		[Browsable(false)]
		public override Strings.ID CategoryName
		{
			get { return categoryName; }
		}

		public override int CategorySortHint
		{
			get { return categorySortHint; }
			set { } // we never set this.
		}
		#endregion Custom Grouping
		#region Custom Properties

		[Browsable(false)]
		public bool DisplayAngleValue
		{
			get { return ContainedProperties.UsesAngleValue; }
		}

		// must define something that calls the list picker.
		[RefreshProperties(RefreshProperties.All)]
		[DynamicCategorySortHint(@"CategoryName", @"CategorySortHint")]
		[SortHint(0)]
		[LocDisplayName(Strings.ID.IDS_RafterEndDetail)]
		[LocDescription(Strings.ID.IDS_RafterEndDetailDesc)]
		public EnumPicker DisplayRafterEndDetail
		{
			get
			{
				EnumPicker thePicker = DetailTypePicker(ContainedProperties.EndDetailType , null);
				if (ContainedProperties.DetailNeedsAngle)
				{
					// should not be usable for selection
					int indexToRemove = thePicker.IndexOf(RafterEndDetailTypes.Level);
					thePicker.RemoveAt(indexToRemove);
				}
				else
				{
					// Angle should not be used
					int indexToRemove = thePicker.IndexOf(RafterEndDetailTypes.Angle);
					thePicker.RemoveAt(indexToRemove);
				}

				return thePicker;
			}

			set
			{
				ContainedProperties.EndDetailType = (RafterEndDetailTypes)value.CurrentData;
				OnIsCustomDetailChange(null);
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[DynamicCategorySortHint(@"CategoryName", @"CategorySortHint")]
		[SortHint(10)]
		[LocDisplayName(Strings.ID.IDS_RafterEndDetailAngle)]
		[LocDescription(Strings.ID.IDS_RafterEndDetailAngleDesc)]
		[DynamicBrowsable(@"DisplayAngleValue")]
		public string DisplayRafterEndDetailAngle
		{
			get
			{
				return UnitsFactory.DefaultInstance.InternalToDisplayString(ContainedProperties.Angle, Units.Type.Angle, true);
			}
		}

		#endregion Custom Properties

		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			HandleVariableValueChange();
			return ContainedProperties;
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.IDS_RafterEndDetail); }
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.IDS_RafterEndDetail); }
		}

		public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
		{
			get
			{
				return DefaultSettingCategories.RoofTrussDetail;
			}
		}

		#region IDisplayRoofTrussDetailProperty Members

		LormeNix.ModeledTruss.Details.RoofRafterEndDetailType LormeNix.ModeledTruss.Details.IRoofRafterEndData.RafterEndDetailType
		{ 
			get
			{ 
				// has to map it properly.
				switch (this.ContainedProperties.EndDetailType)
				{
					case RafterEndDetailTypes.Plumb:
						return LormeNix.ModeledTruss.Details.RoofRafterEndDetailType.Plumb;
					case RafterEndDetailTypes.Level:
						return LormeNix.ModeledTruss.Details.RoofRafterEndDetailType.Level;
					case RafterEndDetailTypes.Angle:
						return LormeNix.ModeledTruss.Details.RoofRafterEndDetailType.Angle;
					default:						
						return LormeNix.ModeledTruss.Details.RoofRafterEndDetailType.Level;
				}
			}
		}

		float LormeNix.ModeledTruss.Details.IRoofRafterEndData.VerticalOffset { get { return UnitsFactory.DefaultInstance.DistanceToSuite(this.ContainedProperties.VerticalOffset); } }

		float LormeNix.ModeledTruss.Details.IRoofRafterEndData.Angle { get { return UnitsFactory.DefaultInstance.AngleToSuite(this.ContainedProperties.Angle); } }

		#endregion IDisplayRoofTrussDetailProperty
		#region IRoofEndDetailData Members

		int LormeNix.ModeledTruss.Details.IRoofEndDetailData.AdditionalLegDownEndVerticalPlies { get { return 0; } }

		float LormeNix.ModeledTruss.Details.IRoofEndDetailData.LegDownBCAdjustment { get { return 0; } }

		float LormeNix.ModeledTruss.Details.IRoofEndDetailData.OverlapDistance { get { return 0; } }

		LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType LormeNix.ModeledTruss.Details.IRoofEndDetailData.AdditionalVerticalStyle { get { return LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType.OverlapNone; } }

		bool LormeNix.ModeledTruss.Details.IRoofEndDetailData.IsLegDown { get { return false; } }

		float LormeNix.ModeledTruss.Details.IRoofEndDetailData.LegDownAdditionalVerticalOffset { get { return 0; } }

		int LormeNix.ModeledTruss.Details.IRoofEndDetailData.LegDownEndVerticalPlies { get { return 0; } }

		float LormeNix.ModeledTruss.Details.IRoofEndDetailData.LegDownVerticalOffset { get { return 0; } }

		#endregion IRoofEndDetailData
	}

	#endregion template derivatives
	#endregion template

}
