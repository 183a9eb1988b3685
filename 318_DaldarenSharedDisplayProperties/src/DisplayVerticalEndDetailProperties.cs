/*
 * Exposes a vertical-end truss detail's settings to a property grid and to the truss model. The
 * base class holds a VerticalEndDetailProperties instance. Each Display property reads or writes
 * that object, wrapping the value in a Distance, EnumPicker, YesNo or DetailPicker. Boolean flags
 * named in the DynamicBrowsable attributes decide which fields are shown; they depend on the
 * chosen end detail type, whether an offset distance is used, whether a ledger is connected, and
 * whether the APC configuration is current. The explicit IRoofVerticalEndData members convert
 * values to suite units and report zero or false for the fields those same flags hide, so what the
 * model receives follows what the grid shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Daldaren.LocalizedStrings;
using Daldaren.Shared.Utilities;
using Daldaren.Utilities;

using LormeNix.DisplayProperties;
using LormeNix.Geometry.Objects;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;


namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Serializable state is the contained properties object held by the base, plus the jack-truss
	/// flag and the category sort hint fields below.
	/// </summary>
	[Serializable]
	public class DisplayVerticalEndDetailProperties : DisplayEndDetailPropertiesBase, IRoofVerticalEndData
	{
		[Browsable(false)]
		public VerticalEndDetailProperties ContainedProperties
		{
			// The as cast yields null if the base holds some other type; every constructor here
			// stores a VerticalEndDetailProperties.
			get { return containedProperties as VerticalEndDetailProperties; }
			set { containedProperties = value; }
		}

		/// <summary>
		/// Defaults to true, so the offset-from picker appears whenever an offset distance is used
		/// until a caller clears this flag.
		/// </summary>
		private bool isJackTypeTruss = true;
		[Browsable(false)]
		public bool IsJackTypeTruss
		{
			get { return isJackTypeTruss; }
			set { isJackTypeTruss = value; }
		}

		public DisplayVerticalEndDetailProperties()
			: base(new VerticalEndDetailProperties())
		{
		}

		/// <summary>
		/// The base receives a new VerticalEndDetailProperties built from the source's contained
		/// properties, so it never holds the source object itself. IsJackTypeTruss and
		/// CategorySortHint are not taken from the source and start at their defaults.
		/// </summary>
		public DisplayVerticalEndDetailProperties(DisplayVerticalEndDetailProperties dispProps)
			: base(new VerticalEndDetailProperties(dispProps.ContainedProperties))
		{
		}

		public DisplayVerticalEndDetailProperties(VerticalEndDetailProperties props)
			: base(new VerticalEndDetailProperties(props))
		{
		}

		[Browsable(false)]
		public override IRoofTrussDetailProperty ContainedDetailProperties
		{
			get
			{
				// GetBaseProperties returns ContainedProperties, so this is the same object seen
				// through the detail-property interface.
				return GetBaseProperties() as IRoofTrussDetailProperty;
			}
		}

		[Browsable(false)]
		public override bool DisplayLegDownProps
		{
			get
			{
				return ContainedProperties.EndDetailType == VerticalEndDetailTypes.LegDown;
			}
		}

		[Browsable(false)]
		public bool DisplayOffsetDist
		{
			get
			{
				return ContainedProperties.UsesOffsetDist;
			}
		}

		[Browsable(false)]
		public bool DisplayEndVerticalOffsetAdjustments
		{
			get
			{
				// The top and bottom chord adjustments show only outside APC, while the ledger
				// offset shows only inside APC. The two groups are therefore never visible
				// together.
				return ContainedProperties.UsesOffsetDist && !IsAsiaPacific;
			}
		}

		[Browsable(false)]
		public bool DisplayLedgerOffset
		{
			get
			{
				return ContainedProperties.UsesOffsetDist &&
						ContainedProperties.HasLedgerConnected &&
						IsAsiaPacific;
			}
		}

		[Browsable(false)]
		public bool DisplayBoxGutterWithWebProperties
		{
			get
			{
				return ContainedProperties.EndDetailType == VerticalEndDetailTypes.BoxGutterWithWeb;
			}
		}

		[Browsable(false)]
		public bool ShouldDisplayOffsetFrom
		{
			get
			{
				// Requires the offset distance to be in use and the truss to be jack type;
				// clearing IsJackTypeTruss hides only this picker, not the distance.
				return DisplayOffsetDist && isJackTypeTruss;
			}
		}

		[Browsable(false)]
		public bool IsAsiaPacific
		{
			get { return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.APC); }
		}

		[Browsable(false)]
		public override Strings.ID CategoryName
		{
			get { return Strings.ID.PetEndDetailCategoryName; }
		}

		/// <summary>
		/// Defaults to 1; the DynamicCategorySortHint attributes read it through the
		/// CategorySortHint name.
		/// </summary>
		private int categorySortHint = 1;
		[Browsable(false)]
		public override int CategorySortHint
		{
			get { return categorySortHint; }
			set { categorySortHint = value; }
		}

		/// <summary>
		/// RefreshProperties.All makes the grid re-query every property after a new detail is
		/// picked, so the DynamicBrowsable flags are re-evaluated at once.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)0)]
		[LocDisplayName(Strings.ID.PetEndDetailTypeDispName)]
		[LocDescription(Strings.ID.PetEndDetailTypeDispDesc)]
		public DetailPicker DisplayVerticalEndDetail
		{
			get
			{
				return CreateDetailPicker();
			}

			set
			{
				// A standard identifier sets its own detail type. Any other identifier is treated
				// as a custom template.
				DetailIdentifier detail = value.Detail;
				if (detail is StandardVerticalEndDetailIdentifier)
				{
					ContainedProperties.EndDetailType = (detail as StandardVerticalEndDetailIdentifier).DetailType;
					// Any type other than leg-down clears the leg-down values. Choosing leg-down
					// resets the defaults instead, so the leg-down fields start fresh. For
					// example, picking LegDown sets EndDetailType to LegDown, calls
					// InitializeDefaultValues, and DisplayLegDownProps then returns true.
					if (ContainedProperties.EndDetailType != VerticalEndDetailTypes.LegDown)
						ClearLegDown();
					else
						ContainedProperties.InitializeDefaultValues();
				}
				else
				{
					// Custom templates also reset to defaults. The template's name is then handed
					// to OnIsCustomDetailChange along with every other choice.
					ContainedProperties.EndDetailType = VerticalEndDetailTypes.Custom;
					ContainedProperties.InitializeDefaultValues();
				}
				OnIsCustomDetailChange(value.Detail.DetailName);
			}
		}

		List<DetailIdentifier> CreateDetailIdentifierList()
		{
			// Offered order is EndVertical, LegDown, BoxGutterWithWeb (only under APC), None, then
			// the custom templates appended by the base. CutOut is not offered here, though
			// CreateDetailPicker can still show it as the current selection.
			List<DetailIdentifier> result = new List<DetailIdentifier>();
			result.Add(StandardVerticalEndDetailIdentifier.EndVertical);
			result.Add(StandardVerticalEndDetailIdentifier.LegDown);
			if(IsAsiaPacific)
				result.Add(StandardVerticalEndDetailIdentifier.BoxGutterWithWeb);
			result.Add(StandardVerticalEndDetailIdentifier.None);

			AddCustomDetailTemplates(result);

			return result;
		}

		internal override DetailPicker CreateDetailPicker()
		{
			// Rebuilds the full choice list on every read and then picks the current entry from
			// the stored detail type.
			List<DetailIdentifier> result = CreateDetailIdentifierList();

			VerticalEndDetailTypes currentDetailType = ContainedProperties.EndDetailType;
			switch (currentDetailType)
			{
				// OffsetEndVertical has no identifier of its own and is shown as EndVertical.
				case VerticalEndDetailTypes.OffsetEndVertical:
					return new DetailPicker(StandardVerticalEndDetailIdentifier.EndVertical, result);
				case VerticalEndDetailTypes.LegDown:
					return new DetailPicker(StandardVerticalEndDetailIdentifier.LegDown, result);
				case VerticalEndDetailTypes.CutOut:
					return new DetailPicker(StandardVerticalEndDetailIdentifier.CutOut, result);
				case VerticalEndDetailTypes.BoxGutterWithWeb:
					return new DetailPicker(StandardVerticalEndDetailIdentifier.BoxGutterWithWeb, result);
				case VerticalEndDetailTypes.Custom:
					// A custom detail is matched to a template by name; a null CustomDetailData
					// gives an empty name. If no template has that name, FirstOrDefault yields
					// null as the selection.
					string detailName = (containedProperties.CustomDetailData == null) ? string.Empty : containedProperties.CustomDetailData.DetailName;
					return new DetailPicker((result.Where(identifier => (identifier.DetailName == detailName))).FirstOrDefault(), result);
				case VerticalEndDetailTypes.None:
					return new DetailPicker(StandardVerticalEndDetailIdentifier.None, result);
				default:
					// Any type not listed above is shown as None.
					return new DetailPicker(StandardVerticalEndDetailIdentifier.None, result);
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)1)]
		[LocDisplayName(Strings.ID.PetOffsetDistDispName)]
		[LocDescription(Strings.ID.PetOffsetDistDispDesc)]
		[DynamicBrowsable("DisplayOffsetDist")]
		public Distance DisplayOffsetDistance
		{
			get
			{
				// The extra arguments are 0 and 10 inches converted to internal units, which serve
				// as the allowed range. The ledger distance uses the same range.
				return new Distance(ContainedProperties.OffsetDistance,
									0.0f,
									UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, Units.LengthUnits.Inches));
			}

			set
			{
				ContainedProperties.OffsetDistance = value.Value;
				// Marks the offset as user-entered. The ledger distance setter sets this same
				// flag.
				ContainedProperties.UserSetOffsetDistance = true;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)2)]
		[LocDisplayName(Strings.ID.PetOffsetFromDispName)]
		[LocDescription(Strings.ID.PetOffsetFromDispDesc)]
		[DynamicBrowsable("ShouldDisplayOffsetFrom")]
		public EnumPicker DisplayOffsetFrom
		{
			get
			{
				EnumPicker enumPicker = new EnumPicker(ContainedProperties.OffsetFrom);
				// The Ledger option is removed from the picker when no ledger is connected, so it
				// can only be chosen once a ledger exists.
				if (!ContainedProperties.HasLedgerConnected)
					enumPicker.Contents.RemoveAt(enumPicker.IndexOf(OffsetFromDetailTypes.Ledger));
				return enumPicker;
			}

			set
			{
				// CurrentData is cast straight to OffsetFromDetailTypes, so the picker must hold
				// values of that enum.
				ContainedProperties.OffsetFrom = (OffsetFromDetailTypes)value.CurrentData;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)3)]
		[LocDisplayName(Strings.ID.PetOffsetFromLedgerDispName)]
		[LocDescription(Strings.ID.PetOffsetFromLedgerDispDesc)]
		[DynamicBrowsable("DisplayLedgerOffset")]
		public Distance DisplayOffsetFromLedgerDistance
		{
			get
			{
				return new Distance(ContainedProperties.OffsetFromLedgerDistance,
									0.0f,
									UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, Units.LengthUnits.Inches));
			}

			set
			{
				ContainedProperties.OffsetFromLedgerDistance = value.Value;
				ContainedProperties.UserSetOffsetDistance = true;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)4)]
		[LocDisplayName(Strings.ID.PetOffsetFromLedgerMeasuredFromDispName)]
		[LocDescription(Strings.ID.PetOffsetFromLedgerMeasuredFromDispDesc)]
		[DynamicBrowsable("DisplayLedgerOffset")]
		public EnumPicker DisplayOffsetFromLedger
		{
			get
			{
				// Unlike DisplayOffsetFrom, this picker keeps every value. It is shown only when a
				// ledger is connected anyway.
				return new EnumPicker(ContainedProperties.OffsetFromLedgerMeasuredFrom);
			}

			set
			{
				ContainedProperties.OffsetFromLedgerMeasuredFrom = (OffsetFromDetailTypes)value.CurrentData;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)5)]
		[LocDisplayName(Strings.ID.PetEndBCOffsetAdjustmentDispName)]
		[LocDescription(Strings.ID.PetEndBCOffsetAdjustmentDispDesc)]
		[DynamicBrowsable("DisplayEndVerticalOffsetAdjustments")]
		public Distance DisplayEndVerticalBCAdjustment
		{
			get
			{
				// Adjustments may be negative: the range runs from -10 to 10 inches in internal
				// units. The top chord adjustment uses the same range.
				return new Distance(ContainedProperties.EndVerticalBCAdjustment,
									UnitsFactory.DefaultInstance.DistanceToInternal(-10.0f, Units.LengthUnits.Inches),
									UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, Units.LengthUnits.Inches));
			}

			set
			{
				ContainedProperties.EndVerticalBCAdjustment = value.Value;
			}
		}
		
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)6)]
		[LocDisplayName(Strings.ID.PetEndTCOffsetAdjustmentDispName)]
		[LocDescription(Strings.ID.PetEndTCOffsetAdjustmentDispDesc)]
		[DynamicBrowsable("DisplayEndVerticalOffsetAdjustments")]
		public Distance DisplayEndVerticalTCAdjustment
		{
			get
			{
				return new Distance(ContainedProperties.EndVerticalTCAdjustment,
									UnitsFactory.DefaultInstance.DistanceToInternal(-10.0f, Units.LengthUnits.Inches),
									UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, Units.LengthUnits.Inches));
			}

			set
			{
				ContainedProperties.EndVerticalTCAdjustment = value.Value;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)10)]
		[LocDisplayName(Strings.ID.PetBoxGutterWidthDispName)]
		[LocDescription(Strings.ID.PetBoxGutterWidthDispDesc)]
		[DynamicBrowsable("DisplayBoxGutterWithWebProperties")]
		public Distance DisplayBoxGutterWidth
		{
			get
			{
				// Width is limited to 1000 feet in internal units. Depth and parapet height take
				// their upper limits from RoofDetailUtil instead.
				return new Distance(ContainedProperties.BoxGutterWidth,
									0.0f,
									UnitsFactory.DefaultInstance.DistanceToInternal(1000.0f, Units.LengthUnits.Feet));
			}

			set
			{
				ContainedProperties.BoxGutterWidth = value.Value;
				// Each box gutter setter raises its own UserSet flag alongside the value.
				ContainedProperties.UserSetBoxGutterWidth = true;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)20)]
		[LocDisplayName(Strings.ID.PetBoxGutterDepthDispName)]
		[LocDescription(Strings.ID.PetBoxGutterDepthDispDesc)]
		[DynamicBrowsable("DisplayBoxGutterWithWebProperties")]
		public Distance DisplayBoxGutterDepth
		{
			get
			{
				return new Distance(ContainedProperties.BoxGutterDepth,
									0.0f,
									RoofDetailUtil.BoxGutterDepthMax);
			}

			set
			{
				ContainedProperties.BoxGutterDepth = value.Value;
				ContainedProperties.UserSetBoxGutterDepth = true;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)30)]
		[LocDisplayName(Strings.ID.PetParapetHeightDispName)]
		[LocDescription(Strings.ID.PetParapetHeightDispDesc)]
		[DynamicBrowsable("DisplayBoxGutterWithWebProperties")]
		public Distance DisplayParapetHeight
		{
			get
			{
				return new Distance(ContainedProperties.ParapetHeight,
									0.0f,
									RoofDetailUtil.ParapetHeightMax);
			}

			set
			{
				ContainedProperties.ParapetHeight = value.Value;
				ContainedProperties.UserSetParapetHeight = true;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)35)]
		[LocDisplayName(Strings.ID.PetRunDiagonalWebThroughDispName)]
		[LocDescription(Strings.ID.PetRunDiagonalWebThroughDispDesc)]
		[DynamicBrowsable("DisplayBoxGutterWithWebProperties")]
		public YesNo DisplayRunDiagonalWebThrough
		{
			get
			{
				return new YesNo(ContainedProperties.RunDiagonalWebThrough);
			}

			set
			{
				ContainedProperties.RunDiagonalWebThrough = value.Value;
				ContainedProperties.UserSetRunDiagonalWebThrough = true;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint((UInt16)40)]
		[LocDisplayName(Strings.ID.PetPlaceBoxGutterFillerWebDispName)]
		[LocDescription(Strings.ID.PetPlaceBoxGutterFillerWebDispDesc)]
		[DynamicBrowsable("DisplayBoxGutterWithWebProperties")]
		public YesNo DisplayPlaceFillerWeb
		{
			get
			{
				return new YesNo(ContainedProperties.PlaceBoxGutterFillerWeb);
			}

			set
			{
				ContainedProperties.PlaceBoxGutterFillerWeb = value.Value;
				ContainedProperties.UserSetPlaceBoxGutterFillerWeb = true;
			}
		}

		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.PetEndDetailCategoryName); }
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.PetEndDetailCategoryName); }
		}

		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.RoofTrussDetail; }
		}

		[Browsable(false)]
		public override System.Guid SettingsID
		{
			// A new Guid is built on each read, but it always carries the same fixed value.
			get { return new System.Guid("E2478121-E774-4661-BAB4-B96AC6F1BFCF"); }
		}

		#region Contained Detail Properties Interface Implementation
		/// <summary>
		/// OffsetEndVertical is reported as Offset. Custom and any unlisted type are reported as
		/// None.
		/// </summary>
		RoofVerticalEndDetailTypes IRoofVerticalEndData.EndDetailType
		{
			get
			{
				switch (ContainedProperties.EndDetailType)
				{
					case VerticalEndDetailTypes.CutOut:
						return RoofVerticalEndDetailTypes.CutOut;
					case VerticalEndDetailTypes.LegDown:
						return RoofVerticalEndDetailTypes.LegDown;
					case VerticalEndDetailTypes.OffsetEndVertical:
						return RoofVerticalEndDetailTypes.Offset;
					case VerticalEndDetailTypes.BoxGutterWithWeb:
						return RoofVerticalEndDetailTypes.BoxGutterWithWeb;
					case VerticalEndDetailTypes.None:
						return RoofVerticalEndDetailTypes.None;
					default:
						return RoofVerticalEndDetailTypes.None;
				}
			}
		}

		float IRoofVerticalEndData.EndOffsetDistance
		{
			get
			{
				// Values for fields not currently shown are reported as zero, so hidden stale
				// values do not reach the truss model. The ledger distance is gated on the ledger
				// offset flag.
				if (!DisplayOffsetDist)
					return 0.0f;

				// DistanceToSuite converts the stored internal distance to suite units for the
				// model.
				return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.OffsetDistance);
			}
		}

		float IRoofVerticalEndData.OffsetFromLedgerDistance
		{
			get
			{
				// The ledger distance is non-zero only under APC, with a ledger connected and an
				// offset distance in use.
				if (!DisplayLedgerOffset)
					return 0.0f;

				return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.OffsetFromLedgerDistance);
			}
		}

		float IRoofVerticalEndData.BoxGutterWidth
		{
			get
			{
				// Box gutter width, depth, parapet height and both web flags are zero or false
				// unless the detail type is BoxGutterWithWeb.
				if (!DisplayBoxGutterWithWebProperties)
					return 0.0f;

				return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.BoxGutterWidth);
			}
		}

		float IRoofVerticalEndData.BoxGutterDepth
		{
			get
			{
				if (!DisplayBoxGutterWithWebProperties)
					return 0.0f;

				return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.BoxGutterDepth);
			}
		}

		float IRoofVerticalEndData.ParapetHeight
		{
			get
			{
				if (!DisplayBoxGutterWithWebProperties)
					return 0.0f;

				return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.ParapetHeight);
			}
		}

		bool IRoofVerticalEndData.RunDiagonalWebThrough
		{
			get
			{
				if (!DisplayBoxGutterWithWebProperties)
					return false;

				return ContainedProperties.RunDiagonalWebThrough;
			}
		}

		bool IRoofVerticalEndData.PlaceBoxGutterFillerWeb
		{
			get
			{
				if (!DisplayBoxGutterWithWebProperties)
					return false;

				return ContainedProperties.PlaceBoxGutterFillerWeb;
			}
		}

		OffsetFromBevel IRoofVerticalEndData.OffsetMeasuredFrom
		{
			get
			{
				// The measured-from choice is reported even when the offset is hidden, unlike the
				// distances. An unlisted value falls back to BevelStart.
				switch (ContainedProperties.OffsetFrom)
				{
					case OffsetFromDetailTypes.BevelEnd:
						return OffsetFromBevel.BevelEnd;
					case OffsetFromDetailTypes.BevelStart:
						return OffsetFromBevel.BevelStart;
					case OffsetFromDetailTypes.Ledger:
						return OffsetFromBevel.Ledger;
					default:
						return OffsetFromBevel.BevelStart;
				}
			}
		}

		OffsetFromBevel IRoofVerticalEndData.OffsetFromLedgerMeasuredFrom
		{
			get
			{
				// Uses the same mapping and BevelStart fallback as OffsetMeasuredFrom, applied to
				// the ledger's measured-from setting.
				switch (ContainedProperties.OffsetFromLedgerMeasuredFrom)
				{
					case OffsetFromDetailTypes.BevelEnd:
						return OffsetFromBevel.BevelEnd;
					case OffsetFromDetailTypes.BevelStart:
						return OffsetFromBevel.BevelStart;
					case OffsetFromDetailTypes.Ledger:
						return OffsetFromBevel.Ledger;
					default:
						return OffsetFromBevel.BevelStart;
				}
			}
		}

		float IRoofVerticalEndData.EndVerticalBCAdjustment
		{
			get
			{
				// Both chord adjustments are zero under APC or when no offset distance is used,
				// matching DisplayEndVerticalOffsetAdjustments.
				if (!DisplayEndVerticalOffsetAdjustments)
					return 0.0f;

				return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.EndVerticalBCAdjustment);
			}
		}

		float IRoofVerticalEndData.EndVerticalTCAdjustment
		{
			get
			{
				if (!DisplayEndVerticalOffsetAdjustments)
					return 0.0f;

				return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.EndVerticalTCAdjustment);
			}
		}

		bool IRoofVerticalEndData.TrimBottomChordToEndVertical
		{
			// Passed through from the base value with no visibility gating.
			get { return TrimBCToEVForLegdown; }
		}


		bool IRoofVerticalEndData.HasLedgerConnected
		{
			// Reported directly, whatever the detail type or configuration.
			get	{ return ContainedProperties.HasLedgerConnected; }
		}
		#endregion
	}
}
