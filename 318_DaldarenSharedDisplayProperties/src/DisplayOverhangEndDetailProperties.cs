using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;


namespace Daldaren.Shared.DisplayProperties
{
#region template

#region template derivatives

	[Serializable]
	public class DisplayOverhangEndDetailProperties : DisplayCustomizableDetailProperties, IDisplayRoofTrussDetailProperty, LormeNix.ModeledTruss.Details.IRoofOverhangEndData, LormeNix.ModeledTruss.Details.IRoofEndDetailData
	{
		// casting could not be changed - mainly due to need to keep deserialization working.
		[Browsable(false)]
		public virtual OverhangEndDetailProperties ContainedProperties
		{
			get { return containedProperties as OverhangEndDetailProperties; }
			set { containedProperties = value; }
		}

		#region Constructors
		/// <summary>
		///  STANDARD constructor - do not edit
		/// </summary>
		public DisplayOverhangEndDetailProperties()
			: base(new OverhangEndDetailProperties())
		{
		}

		/// <summary>
		/// STANDARD - do not edit - copy constructor
		/// </summary>
		/// <param name="dispProps"></param>
		public DisplayOverhangEndDetailProperties(DisplayOverhangEndDetailProperties dispProps)
			: base(new OverhangEndDetailProperties(dispProps.ContainedProperties))
		{
		}

		/// <summary>
		/// STANDARD - do not edit
		/// </summary>
		/// <param name="props"></param>
		public DisplayOverhangEndDetailProperties(OverhangEndDetailProperties props)
			: base(new OverhangEndDetailProperties(props))
		{
		}
		#endregion Constructors

		#region Constructors for Variables

		public DisplayOverhangEndDetailProperties(OverhangEndDetailProperties props, Strings.ID categoryName, int categorySortHint)
			: base(new OverhangEndDetailProperties(props))
		{
			this.categoryName = categoryName;
			this.categorySortHint = categorySortHint;
		}

		public DisplayOverhangEndDetailProperties(OverhangEndDetailProperties props, int categorySortHint, Strings.ID variablesCategoryName, int variablesSortHint)
			: base(new OverhangEndDetailProperties(props), variablesCategoryName, variablesSortHint)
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
			get { return RuntimeSettingTypeIDs.RoofTrussOverhangEndDetailPropertiesID; }
		}
		#endregion Settings
		#region Custom Grouping

		// change the constructor with parameters to support different category
		// This should be changed per detail type.
		// change these if there is a category for your subdetail - SPECIAL

		Strings.ID categoryName = Strings.ID.IDS_OverhangEndDetail; // This ends up as the Property Name
		int categorySortHint = 1; // This ends up as the property sort order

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
		public bool ShouldDisplayVerticalOffset
		{
			get { return ContainedProperties.EndDetailType == OverhangEndDetailTypes.DoubleCut || ContainedProperties.EndDetailType == OverhangEndDetailTypes.SquareIn; }
		}

		// must define something that calls the list picker.
		[RefreshProperties(RefreshProperties.All)]
		[DynamicCategorySortHint(@"CategoryName", @"CategorySortHint")]
		[SortHint(0)]
		[LocDisplayName(Strings.ID.IDS_OverhangEndDetail)]
		[LocDescription(Strings.ID.IDS_OverhangEndDetailDesc)]
		public DetailPicker DisplayOverhangEndDetailForm
		{
			get
			{
				return CreateDetailPicker();
			}

			set
			{
				DetailIdentifier detailIdentifier = value.Detail;

				if (detailIdentifier is StandardOverhangDetailIdentifier)
				{
					ContainedProperties.EndDetailType = ((StandardOverhangDetailIdentifier)detailIdentifier).DetailType;
				}
				else
				{
					ContainedProperties.EndDetailType = OverhangEndDetailTypes.Custom;
				}

				OnIsCustomDetailChange(value.Detail.DetailName);
			}
		}

		private List<DetailIdentifier> CreateDetailIdentifierList()
		{
			List<DetailIdentifier> detailIdentifiers = new List<DetailIdentifier>();

			// The order here dictates the order in the detail list
			detailIdentifiers.Add(StandardOverhangDetailIdentifier.Plumb);
			detailIdentifiers.Add(StandardOverhangDetailIdentifier.Square);
			detailIdentifiers.Add(StandardOverhangDetailIdentifier.Level);
			detailIdentifiers.Add(StandardOverhangDetailIdentifier.DoubleCut);

			AddCustomDetailTemplates(detailIdentifiers);

			return detailIdentifiers;
		}

		internal override DetailPicker CreateDetailPicker()
		{
			List<DetailIdentifier> detailIdentifiers = CreateDetailIdentifierList();
			DetailIdentifier currentDetail;

			switch( ContainedProperties.EndDetailType )
			{
				case OverhangEndDetailTypes.Square:
					currentDetail = StandardOverhangDetailIdentifier.Square;
					break;
				case OverhangEndDetailTypes.Level:
					currentDetail = StandardOverhangDetailIdentifier.Level;
					break;
				case OverhangEndDetailTypes.DoubleCut:
					currentDetail = StandardOverhangDetailIdentifier.DoubleCut;
					break;
				case OverhangEndDetailTypes.Custom:
					string detailName = containedProperties.CustomDetailData == null ? string.Empty : containedProperties.CustomDetailData.DetailName;
					currentDetail = detailIdentifiers.Where(identifier => identifier.DetailName == detailName).FirstOrDefault();
					break;
				case OverhangEndDetailTypes.Plumb:
				default:	// default to plumb
					currentDetail = StandardOverhangDetailIdentifier.Plumb;
					break;
			}

			return  new DetailPicker(currentDetail, detailIdentifiers);
		}

		[DynamicCategorySortHint(@"CategoryName", @"CategorySortHint")]
		[SortHint(5)]
		[LocDisplayName(Strings.ID.IDS_OverhangEndDetailVerticalOffset)]
		[LocDescription(Strings.ID.IDS_OverhangEndDetailVerticalOffsetDesc)]
		[DynamicBrowsable(@"ShouldDisplayVerticalOffset")]
		public Distance DisplayVerticalOffset
		{
			get
			{
				return new Distance(ContainedProperties.VerticalOffset, 0, UnitsFactory.DefaultInstance.DistanceToInternal(999));
			}

			set
			{
				ContainedProperties.VerticalOffset = value.Value;
			}
		}

		#endregion Custom Properties

		#region ITrussDetail Members

		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			HandleVariableValueChange();
			return ContainedProperties;
		}

		#endregion ITrussDetail Members
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.IDS_OverhangEndDetail); }
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.IDS_OverhangEndDetail); }
		}

		public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
		{
			get
			{
				return DefaultSettingCategories.RoofTrussDetail;
			}
		}

		#region IRoofOverhangEndData Members

		LormeNix.ModeledTruss.Details.RoofOverhangEndDetailType LormeNix.ModeledTruss.Details.IRoofOverhangEndData.OverhangEndDetailType
		{
			get
			{
				// has to map it properly.
				switch (this.ContainedProperties.EndDetailType)
				{
					case OverhangEndDetailTypes.Square:
						return LormeNix.ModeledTruss.Details.RoofOverhangEndDetailType.Square;
					case OverhangEndDetailTypes.Plumb:
						return LormeNix.ModeledTruss.Details.RoofOverhangEndDetailType.Plumb;
					case OverhangEndDetailTypes.Level:
						return LormeNix.ModeledTruss.Details.RoofOverhangEndDetailType.Level;
					case OverhangEndDetailTypes.SquareIn:
					case OverhangEndDetailTypes.DoubleCut:
						return LormeNix.ModeledTruss.Details.RoofOverhangEndDetailType.SquareIn;
					default:						
						return LormeNix.ModeledTruss.Details.RoofOverhangEndDetailType.Square;
				}
			}
		}

		float LormeNix.ModeledTruss.Details.IRoofOverhangEndData.VerticalOffset { get { return UnitsFactory.DefaultInstance.DistanceToSuite(this.ContainedProperties.VerticalOffset); } }

		#endregion IRoofOverhangEndData Members

		#region IRoofEndDetailData Members

		int LormeNix.ModeledTruss.Details.IRoofEndDetailData.AdditionalLegDownEndVerticalPlies { get { return 0; } }

		float LormeNix.ModeledTruss.Details.IRoofEndDetailData.LegDownBCAdjustment { get { return 0; } }

		float LormeNix.ModeledTruss.Details.IRoofEndDetailData.OverlapDistance { get { return 0; } }

		LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType LormeNix.ModeledTruss.Details.IRoofEndDetailData.AdditionalVerticalStyle { get { return LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType.OverlapNone; } }

		bool LormeNix.ModeledTruss.Details.IRoofEndDetailData.IsLegDown { get { return false; } }

		float LormeNix.ModeledTruss.Details.IRoofEndDetailData.LegDownAdditionalVerticalOffset { get { return 0; } }

		int LormeNix.ModeledTruss.Details.IRoofEndDetailData.LegDownEndVerticalPlies { get { return 0; } }

		float LormeNix.ModeledTruss.Details.IRoofEndDetailData.LegDownVerticalOffset { get { return 0; } }

		#endregion IRoofEndDetailData Members
	}

	#endregion template derivatives
	#endregion template

}
