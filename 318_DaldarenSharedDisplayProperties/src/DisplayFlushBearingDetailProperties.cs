/*
 * Presents a flush-bearing roof truss detail in a property grid and feeds the same data to
 * modelling code. The abstract wrapper holds a FlushBearingDetailProperties object in
 * containedProperties. Its picker and distance properties read and write that object directly, and
 * its explicit interface members return converted values, with distances in suite units.
 * SetupCompositeProperties builds at most one child display object: an end-detail child under the
 * CompanyTruss configuration, or otherwise a box gutter child for low-end details. Each child's
 * change callback copies the child's contained object back into containedProperties. The file also
 * defines a high-end bottom-chord bearing model and its display wrapper, and each wrapper
 * constructor sets the contained object before calling SetupCompositeProperties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using LormeNix.Foundation.Units;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Abstract base for the flush-bearing display wrappers. Subclasses supply the category, sort
	/// hint and settings id, and must assign containedProperties before anything reads it.
	/// </summary>
	[System.Serializable()]
	public abstract class DisplayFlushBearingDetailProperties : CompositeDisplayProperties, IDisplayRoofTrussDetailProperty, IRoofPosiStrutFlushDetailData
	{
		/// <summary>
		/// Contained property class..
		/// </summary>
		protected FlushBearingDetailProperties containedProperties;
		private bool inEditMode = false;
		/// <summary>
		/// Stays null unless SetupCompositeProperties created a box gutter child, which needs a
		/// configuration other than CompanyTruss and a low-end detail. The DetailType setter and
		/// the BoxGutterProperties interface member both allow for the null.
		/// </summary>
		protected DisplayBoxGutterProperties displayBoxGutterProperties = null;

		/// <summary>
		/// Get the contained properties
		/// </summary>
		[Browsable(false)]
		public abstract IRoofTrussDetailProperty ContainedDetailProperties { get; }

		/// <summary>
		/// The DynamicCategorySortHint attributes below name this property and CategorySortHint as
		/// strings, so a rename must update those strings too.
		/// </summary>
		[Browsable(false)]
		public abstract Daldaren.LocalizedStrings.Strings.ID CategoryName { get; }

		[Browsable(false)]
		public abstract int CategorySortHint { get; }
		public abstract System.Guid SettingsID { get; }
		/// <summary>
		/// Rebuilds the child display objects from containedProperties. Clearing first lets
		/// repeated calls replace the children instead of adding duplicates. Under CompanyTruss a
		/// null containedProperties throws on EndDetailProps. In the other branch the type test is
		/// simply false on null and no child is added.
		/// </summary>
		protected void SetupCompositeProperties()
		{
			Daldaren.Shared.DisplayProperties.DisplayFlushEndDetailProperties endDetailProps;

			CompositeProperties.Clear();
			if ( Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.CompanyTruss ) )
			{
				endDetailProps = new Daldaren.Shared.DisplayProperties.DisplayFlushEndDetailProperties( containedProperties.EndDetailProps, false, false, 0 );
				// Limits this child's bottom-chord end detail picker to exactly these four end
				// detail types.
				endDetailProps.CustomDisplayBottomChordEndDetailPickerOptions = new List<Enum>
				{
					EndDetailProperties.EndDetailType.PlyToPly,
					EndDetailProperties.EndDetailType.FireCut,
					EndDetailProperties.EndDetailType.PlyToPlyFrameOutsideLedger,
					EndDetailProperties.EndDetailType.PlyToPlyFrameInsideLedger
				};
				// Delegate.Combine appends the handler to any delegate already set, as += would,
				// so existing listeners keep firing.
				endDetailProps.PropertyValueChanged = ( PropertyValueChangedDelegate )Delegate.Combine( endDetailProps.PropertyValueChanged, new PropertyValueChangedDelegate( this.EndDetailPropertiesChanged ) );
				CompositeProperties.Add( endDetailProps );
			}
			else
			{
				// Only a contained object of type LowEndFlushBearingDetailProperties gets a box
				// gutter child. The high-end wrapper in this document creates a
				// HighEndFlushBearingDetailProperties, so it gets none.
				if ( IsLowEndDetail )
				{
					displayBoxGutterProperties = new DisplayBoxGutterProperties( containedProperties.BoxGutterProps );
					// The parapet flag starts from the current detail type, and the
					// DisplayBottomChordEndDetailType setter keeps it in step afterwards.
					displayBoxGutterProperties.IsBoxGutterParapet = containedProperties.DetailType == PosiStrutRoofEndDetailTypes.BoxGutterParapet;
					displayBoxGutterProperties.PropertyValueChanged += (PropertyValueChangedDelegate)BoxGutterPropertiesChanged;
					CompositeProperties.Add( displayBoxGutterProperties );
				}
			}
		}

		/// <summary>
		/// Copies the edited box gutter data back into the contained object. A sender of any other
		/// type fails the as-cast and is ignored.
		/// </summary>
		private void BoxGutterPropertiesChanged( IDisplayProperties displayProps )
		{
			DisplayBoxGutterProperties boxGutterProps = displayProps as DisplayBoxGutterProperties;
			if ( boxGutterProps != null )
			{
				containedProperties.BoxGutterProps = boxGutterProps.ContainedProperties;
			}
		}

		/// <summary>
		/// Same write-back for the end-detail child: its contained end detail replaces
		/// containedProperties.EndDetailProps.
		/// </summary>
		private void EndDetailPropertiesChanged( IDisplayProperties container)
		{
			DisplayFlushEndDetailProperties endDetailProperties = container as DisplayFlushEndDetailProperties;
			if ( endDetailProperties != null )
			{
				containedProperties.EndDetailProps = endDetailProperties.ContainedProperties;
			}
		}

		/// <summary>
		/// Leaves containedProperties null. The derived constructors shown here assign it and then
		/// call SetupCompositeProperties.
		/// </summary>
		public DisplayFlushBearingDetailProperties()
		{
		}

		public DisplayFlushBearingDetailProperties( DisplayFlushBearingDetailProperties dispProps )
		{
		}

		public DisplayFlushBearingDetailProperties( FlushBearingDetailProperties props )
		{
		}

		/// <summary>
		/// Gets the contained properties
		/// </summary>
		[Browsable( false )]
		private FlushBearingDetailProperties ContainedProperties
		{
			get
			{
				return containedProperties;
			}
			set
			{
				containedProperties = value;
			}
		}

		/// <summary>
		/// Gets and sets whether the deatil properties are being edited
		/// </summary>
		[Browsable( false )]
		public bool InEditMode
		{
			get { return inEditMode; }
			set { inEditMode = value; }
		}

		/// <summary>
		/// Returns false if the detail is a Box Gutter Parapet detail
		/// </summary>
		[Browsable( false )]
		public bool BrowsableNotBoxGutterParapet
		{
			// Named by the DynamicBrowsable attributes on the plies, orientation and setback rows,
			// which hides those rows while the detail is a box gutter parapet.
			get { return IsBoxGutterParapet == false; }
		}

		/// <summary>
		/// Gets whether the Detail is a Low End Detail or not
		/// </summary>
		bool IsLowEndDetail
		{
			// A type test, so it is false when ContainedProperties is null.
			get { return ContainedProperties is LowEndFlushBearingDetailProperties; }
		}

		/// <summary>
		/// Gets whether the Detail Type is Box Gutter Parapet or not.
		/// </summary>
		[Browsable( false )]
		public bool IsBoxGutterParapet
		{
			get { return ContainedProperties.DetailType == PosiStrutRoofEndDetailTypes.BoxGutterParapet; }
		}

		/// <summary>
		/// RefreshProperties.All makes the grid re-read every row after a change. That is needed
		/// because switching to or from BoxGutterParapet changes which rows
		/// BrowsableNotBoxGutterParapet shows.
		/// </summary>
		[DynamicBrowsableConfig( LormeNix.Settings.Configuration.Professional )]
		[RefreshProperties( RefreshProperties.All )]
		[DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
		[SortHint( 0 )]
		[LocDisplayName( LocalizedStrings.Strings.ID.MSGPditemEndDetailType )]
		[LocDescription( LocalizedStrings.Strings.ID.MSGPDescription0Endtype )]
		public LormeNix.DisplayProperties.EnumPicker DisplayBottomChordEndDetailType
		{
			get
			{
				Enum[] endDetails = new Enum[] { PosiStrutRoofEndDetailTypes.NoRibbon, PosiStrutRoofEndDetailTypes.BoxGutterParapet };
				// Fire cut takes priority. If it is enabled the choices are NoRibbon and FireCut,
				// even for a low-end detail with parapets enabled. Otherwise a low-end detail with
				// parapets enabled gets NoRibbon and BoxGutterParapet. Every other case offers
				// only NoRibbon; for example, a high-end detail with fire cut off has a single
				// choice.
				Enum[] endDetailArray = RoofDetailUtil.IsFireCutOptionEnabled ? new Enum[] { PosiStrutRoofEndDetailTypes.NoRibbon, PosiStrutRoofEndDetailTypes.FireCut } :
					      RoofDetailUtil.IsBoxGutterParapetEnabled && IsLowEndDetail ? endDetails : new Enum[] { PosiStrutRoofEndDetailTypes.NoRibbon };
				return new EnumPicker( ContainedProperties.DetailType, endDetailArray );
			}
			set
			{
				// Stores the chosen type, then updates the box gutter child's parapet flag. The
				// null check covers wrappers that never created that child.
				ContainedProperties.DetailType = ( PosiStrutRoofEndDetailTypes ) ( ( ( StringPicker ) value ).CurrentData );
				if ( displayBoxGutterProperties != null )
				{
					displayBoxGutterProperties.IsBoxGutterParapet = containedProperties.DetailType == PosiStrutRoofEndDetailTypes.BoxGutterParapet;
				}
			}
		}

		[DynamicBrowsableConfig( LormeNix.Settings.Configuration.Professional )]
		[DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
		[SortHint( 10 )]
		[LocDisplayName( LocalizedStrings.Strings.ID.MSGPresEndverticalplies )]
		[LocDescription( LocalizedStrings.Strings.ID.MSGPresDescription0Endverticalplies )]
		[DynamicBrowsable( "BrowsableNotBoxGutterParapet" )]
		public LormeNix.DisplayProperties.EnumPicker DisplayEndVerticalPlies
		{
			// Offers ply counts One through Five, in that order.
			get { return new EnumPicker( ContainedProperties.EndVerticalPlies, new Enum[] { EndVerticalPlyCount.One, EndVerticalPlyCount.Two, EndVerticalPlyCount.Three, EndVerticalPlyCount.Four, EndVerticalPlyCount.Five } ); }
			set { ContainedProperties.EndVerticalPlies = ( EndVerticalPlyCount ) ( ( ( StringPicker ) value ).CurrentData ); }
		}

		[DynamicBrowsableConfig( LormeNix.Settings.Configuration.Professional )]
		[RefreshProperties( RefreshProperties.All )]
		[DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
		[SortHint( 20 )]
		[LocDisplayName( LocalizedStrings.Strings.ID.MSGPsdpEndverticalplymeberorientation )]
		[LocDescription( LocalizedStrings.Strings.ID.MSGPsdpDescription0Endverticalplymeberorientation )]
		[DynamicBrowsable( "BrowsableNotBoxGutterParapet" )]
		public LormeNix.DisplayProperties.EnumPicker DisplayVerticalMemberOrientation
		{
			get { return new EnumPicker( ContainedProperties.VerticalMemberOrientation ); }
			set { ContainedProperties.VerticalMemberOrientation = ( MemberOrientationType ) ( ( ( StringPicker ) value ).CurrentData ); }
		}

		[DynamicBrowsableConfig( LormeNix.Settings.Configuration.Professional )]
		[DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
		[SortHint( 30 )]
		[LocDisplayName( LocalizedStrings.Strings.ID.MSGN0EndverticalSetback )]
		[LocDescription( LocalizedStrings.Strings.ID.MSGN0Description0cmEndverticalsetback )]
		[DynamicBrowsable( "BrowsableNotBoxGutterParapet" )]
		public Distance DisplayEndVerticalSetback
		{
			// The stored setback is passed as it is, while the 45 cm figure is first converted
			// into internal distance units through UnitsFactory.
			get { return new Distance( ContainedProperties.EndVerticalSetback, 0f, UnitsFactory.DefaultInstance.DistanceToInternal( 45f, Daldaren.Shared.Units.LengthUnits.CM ) ); }
			set { ContainedProperties.EndVerticalSetback = value.Value; }
		}

		[Browsable( false )]
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		#region IRoofPosiStrutFlushDetailData Members

		int IRoofPosiStrutFlushDetailData.EndVerticalPlies
		{
			get { return ( int ) ContainedProperties.EndVerticalPlies; }
		}

		float IRoofPosiStrutFlushDetailData.GapDistance
		{
			// The interface members report distances in suite units, converted here from the
			// internally stored gap.
			get { return UnitsFactory.DefaultInstance.DistanceToSuite( ContainedProperties.GapDistance ); }
		}

		float IRoofPosiStrutFlushDetailData.LedgerOffsetDistance
		{
			get
			{
				// With a ledger placed, the offset is the selected ply count times the material's
				// actual width in suite units. For example, 2 plies of a width that converts to
				// 1.5 give 3.0. Without a ledger it is 0.
				if ( ContainedProperties.LedgerPlacement )
				{
					Daldaren.Materials.NonDesignMaterialSelection selMaterial = ContainedProperties.LedgerMaterialSelection;
					return ( ( Daldaren.Materials.MaterialSelectionBase )selMaterial ).SelectedMaterialPly * UnitsFactory.DefaultInstance.DistanceToSuite( ( ( Daldaren.Materials.MaterialSelectionBase )selMaterial ).SelectedInstanceMaterial.ActualWidth );
				}
				return 0.0f;
			}
		}

		bool IRoofPosiStrutFlushDetailData.LedgerPlacement
		{
			get { return ContainedProperties.LedgerPlacement; }
		}

		LormeNix.ModeledTruss.Details.MemberOrientationType IRoofPosiStrutFlushDetailData.VerticalMemberOrientation
		{
			get { return RoofDetailUtil.ConvertToCommonOrientationType( ContainedProperties.VerticalMemberOrientation ); }
		}

		#endregion

		#region IDetailTrussBottomChordEndData Members

		/// <summary>
		/// Under CompanyTruss the setback comes from the end-detail child's data. Otherwise it
		/// comes from this detail's own EndVerticalSetback; either value is converted to suite
		/// units.
		/// </summary>
		float LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.EndVerticalSetback
		{
			get
			{
				if ( Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.CompanyTruss ) )
				{
					return UnitsFactory.DefaultInstance.DistanceToSuite( this.containedProperties.EndDetailProps.EndVerticalSetback );
				}
				return UnitsFactory.DefaultInstance.DistanceToSuite( ContainedProperties.EndVerticalSetback );
			}
		}

		PosiStrutRoofBottomChordEndDetailTypes IRoofPosiStrutFlushDetailData.EndDetailType
		{
			get
			{
				if ( Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.CompanyTruss ) )
				{
					// Under CompanyTruss the end detail type comes from the end-detail data.
					// Otherwise it is converted from the contained DetailType.
					return RoofDetailUtil.ConvertToCommonEndDetailType( this.ContainedProperties.EndDetailProps.EndDetail );
				}
				return RoofDetailUtil.ConvertToCommonEndDetailType( ContainedProperties.DetailType );
			}
		}

		float IRoofPosiStrutFlushDetailData.FireCutOffset
		{
			get
			{
				if ( Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.CompanyTruss ) )
				{
					return UnitsFactory.DefaultInstance.DistanceToSuite( this.containedProperties.EndDetailProps.FireCutOffset );
				}
				// Outside CompanyTruss no stored offset is used; the default fire cut offset is
				// converted instead.
				return UnitsFactory.DefaultInstance.DistanceToSuite( RoofDetailUtil.DefaultPosiRoofDetailFireCutOffset );
			}
		}

		/// <summary>
		/// This and the following ribbon and vertical members read EndDetailProps in every
		/// configuration, not only under CompanyTruss.
		/// </summary>
		bool LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.HasTopRibbon
		{
			get { return containedProperties.EndDetailProps.HasTopRibbon; }
		}

		bool LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.HasBottomRibbon
		{
			get { return containedProperties.EndDetailProps.HasBottomRibbon; }
		}

		int LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.NumberRibbonNotches
		{
			get { return containedProperties.EndDetailProps.NumberRibbonNotches; }
		}

		IList<Single> LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.TopRibbonDepths
		{
			get
			{
				// Builds a new list on every call, converting each depth to suite units. An empty
				// source gives an empty list.
				List<float> depths = new List<float>();
				foreach ( var d in containedProperties.EndDetailProps.TopRibbonDepths )
				{
					depths.Add( UnitsFactory.DefaultInstance.DistanceToSuite( d ) );
				}
				return depths;
			}
		}

		float LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.TopRibbonDepth
		{
			// Reports only the first notch's top ribbon depth, converted to suite units.
			get { return UnitsFactory.DefaultInstance.DistanceToSuite( containedProperties.EndDetailProps.FirstNotchTopRibbonDepth ); }
		}

		float LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.BottomRibbonDepth
		{
			get { return UnitsFactory.DefaultInstance.DistanceToSuite( containedProperties.EndDetailProps.BottomRibbonDepth ); }
		}

		int LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.EndVerticals
		{
			get { return containedProperties.EndDetailProps.EndVerticals; }
		}

		float LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.EndVerticalsGap
		{
			get { return UnitsFactory.DefaultInstance.DistanceToSuite( containedProperties.EndDetailProps.EndVerticalsGap ); }
		}

		IList<Int32> LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.ShortEndVerticalCounts
		{
			// Counts pass through without unit conversion, unlike the depth members.
			get { return containedProperties.EndDetailProps.ShortEndVerticalCounts; }
		}

		int LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.ShortEndVerticals
		{
			get { return containedProperties.EndDetailProps.FirstNotchShortEndVerticals; }
		}

		LormeNix.MaterialManagement.BusinessInterfaces.IMaterial LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.ShortEndVerticalsMaterial
		{
			get { return containedProperties.EndDetailProps.ShortEndVerticalsMaterial; }
		}

		int LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.CutTopChordByVerticals
		{
			get { return containedProperties.EndDetailProps.CutTopChordByVerticals; }
		}

		int LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.CutBottomChordByVerticals
		{
			get { return containedProperties.EndDetailProps.CutBottomChordByVerticals; }
		}

		float LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.TrussExtension
		{
			get { return UnitsFactory.DefaultInstance.DistanceToSuite( containedProperties.EndDetailProps.TrussExtension ); }
		}

		bool LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.HasRibbon
		{
			get { return containedProperties.EndDetailProps.HasRibbon; }
		}

		bool LormeNix.ModeledTruss.Details.IDetailTrussBottomChordEndData.HasEndVerticalOffsets
		{
			get { return containedProperties.EndDetailProps.HasEndVerticalOffsets; }
		}
		#endregion

		#region IRoofTrussFlushDetailData Members


		IBoxGutterProperties IRoofPosiStrutFlushDetailData.BoxGutterProperties
		{
			// Returns the display child, not the model's BoxGutterProps, so it is null whenever no
			// box gutter child was created.
			get { return displayBoxGutterProperties; }
		}

		#endregion
	}

	/// <summary>
	/// High-end bottom-chord bearing model. Its own members only add type-specific copying,
	/// comparison and deserialization on top of the base data.
	/// </summary>
	[System.Serializable()]
	public class HighEndBottomChordBearingDetailProperties : BottomChordBearingDetailProperties
	{
		public HighEndBottomChordBearingDetailProperties()
		{
			InitializeDefaultValues();
		}

		/// <summary>
		/// This constructor does not call InitializeDefaultValues itself. It creates a blank end
		/// detail and then replaces it with one built from the given data and ribbon block
		/// material.
		/// </summary>
		public HighEndBottomChordBearingDetailProperties( IRoofPosiStrutBottomChordBearingData data, Daldaren.Materials.NonDesignMaterialSelection ribbonBlockMaterial )
		{
			EndDetailProps = EndDetailProperties.New();
			EndDetailProps = EndDetailProperties.New_FromBottomChordEndInterface( EndDetailProps, data, ribbonBlockMaterial );
		}

		public HighEndBottomChordBearingDetailProperties( HighEndBottomChordBearingDetailProperties src )
			: base( src )
		{
		}

		public override IRoofTrussDetailProperty Copy()
		{
			return new HighEndBottomChordBearingDetailProperties( this );
		}

		/// <summary>
		/// The type check runs first, so an object of another subclass with equal base values still
		/// compares as different.
		/// </summary>
		private protected override bool SameProperties( BottomChordBearingDetailProperties other )
		{
			return other is HighEndBottomChordBearingDetailProperties && base.SameProperties( other );
		}

		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();
		}

		/// <summary>
		/// Deserialization constructor; all stored state is restored by the base.
		/// </summary>
		protected HighEndBottomChordBearingDetailProperties( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}
	}

	/// <summary>
	/// Display wrapper for the high-end bottom-chord bearing model. It fixes the names, category,
	/// sort hint and settings id that the base leaves abstract.
	/// </summary>
	[System.Serializable()]
	public class DisplayHighEndBottomChordBearingDetailProperties : DisplayBottomChordBearingDetailProperties
	{
		[Browsable( false )]
		public HighEndBottomChordBearingDetailProperties ContainedProperties
		{
			// The as-cast yields null when containedProperties holds some other detail type.
			get { return containedProperties as HighEndBottomChordBearingDetailProperties; }
			set { containedProperties = value; }
		}

		/// <summary>
		/// Each constructor assigns containedProperties before SetupCompositeProperties, because
		/// that method reads it to build the child objects.
		/// </summary>
		public DisplayHighEndBottomChordBearingDetailProperties()
		{
			containedProperties = new HighEndBottomChordBearingDetailProperties();
			SetupCompositeProperties();
		}
		public DisplayHighEndBottomChordBearingDetailProperties( DisplayHighEndBottomChordBearingDetailProperties dispProps )
			: base( dispProps )
		{
			// Wraps a new copy of the source's contained object, so edits here do not reach the
			// source wrapper.
			containedProperties = new HighEndBottomChordBearingDetailProperties( dispProps.ContainedProperties );
			SetupCompositeProperties();
		}
		public DisplayHighEndBottomChordBearingDetailProperties( HighEndBottomChordBearingDetailProperties props )
		{
			containedProperties = new HighEndBottomChordBearingDetailProperties( props );
			SetupCompositeProperties();
		}

		[Browsable(false)]
		public override IRoofTrussDetailProperty ContainedDetailProperties
		{
			get { return this.ContainedProperties; }
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Daldaren.LocalizedStrings.Strings.Text( Daldaren.LocalizedStrings.Strings.ID.MSGPsdhPossitrussbottomchordbearingdetailproperties );
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				// ViewedAsProperties selects between the properties text and the detail text.
				return this.ViewedAsProperties ? Daldaren.LocalizedStrings.Strings.Text( Daldaren.LocalizedStrings.Strings.ID.MSGPsdhPossitrussbottomchordbearingdetailproperties ) : Daldaren.LocalizedStrings.Strings.Text( Daldaren.LocalizedStrings.Strings.ID.MSGPsdhPossitrussbottomchordbearingdetaildetail );
			}
		}

		[Browsable( false )]
		public override Daldaren.LocalizedStrings.Strings.ID CategoryName
		{
			get { return Daldaren.LocalizedStrings.Strings.ID.MSGPsdhPossitrussbottomchordbearingdetailproperties; }
		}

		[Browsable( false )]
		public override int CategorySortHint
		{
			get { return 1; }
		}

		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.PosiStrutHighEndDetail; }
		}

		[Browsable( false )]
		public override Guid SettingsID
		{
			// Builds a new Guid from the same constant string on every call, so all instances
			// report one id.
			get { return new Guid( "EBE34C9D-EF3F-45eb-9FAC-99D07467243C" ); }
		}
	}
}
