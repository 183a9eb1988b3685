/*
 * Wraps a BottomChordBearingDetailProperties model for a property grid, and supplies the detail
 * data interfaces from that same model. Grid-facing properties build EnumPicker, YesNo, Distance
 * or material wrappers from model values, and their setters write the edited values straight back.
 * The interface members read the model and convert stored distances with
 * UnitsFactory.DistanceToSuite. Most of them choose between the nested EndDetailProps and the flat
 * fields depending on whether the PosiStrut configuration is current. Derived classes must assign
 * containedProperties before SetupCompositeProperties runs or any property is read, because every
 * getter dereferences it.
 */
namespace Daldaren.Shared.DisplayProperties
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Linq;
   using LormeNix.ComponentModel.Designers;
   using LormeNix.DisplayProperties;
   using LormeNix.ModeledTruss;
   using LormeNix.ModeledTruss.Details;
   using LormeNix.ModeledTruss.Extensions;
   using LormeNix.Truss.Helper;
   using LormeNix.Utils.Serialization;
   using Daldaren.LocalizedStrings;
   using static Daldaren.Shared.Units;
   using Daldaren.Utilities;
   using UnitsFactory = Daldaren.Shared.UnitsFactory;

   [Serializable]
   public abstract class DisplayBottomChordBearingDetailProperties : CompositeDisplayProperties, IDisplayRoofTrussDetailProperty,
      IRoofPosiStrutBottomChordBearingData, IDetailTrussBottomChordEndData, IDisplayLegDownDetailProperty
   {
      /// <summary>
      /// The model every display property reads and writes. Derived classes assign it, and it stays
      /// null until they do. The code reaches it both through this field and through the private
      /// ContainedProperties wrapper, which refer to the same object.
      /// </summary>
      protected BottomChordBearingDetailProperties containedProperties;
      /// <summary>
      /// Stored in internal units by SetLegDownInfo. It is converted to suite units only when
      /// LegDownVerticalOffset is read while LegDown is true.
      /// </summary>
      private float legDownEntityOffset;
      /// <summary>
      /// Created only in the non-PosiStrut, low-end branch of SetupCompositeProperties and null in
      /// every other case. That is why the DetailType setter checks it for null and why
      /// BoxGutterProperties can return null.
      /// </summary>
      protected DisplayBoxGutterProperties displayBoxGutterProperties;
      private bool inEditMode = false;

      #region Properties

      #region Overrides
      /// <summary>
      /// Derived classes supply these. CategoryName and CategorySortHint are referred to by name in
      /// every DynamicCategorySortHint attribute below, so renaming them breaks those lookups.
      /// </summary>
      [Browsable( false )]
      public abstract IRoofTrussDetailProperty ContainedDetailProperties { get; }

      [Browsable( false )]
      public abstract Strings.ID CategoryName { get; }

      [Browsable( false )]
      public abstract int CategorySortHint { get; }

      public abstract Guid SettingsID { get; }
      #endregion


      [ Browsable( false ) ]
      private BottomChordBearingDetailProperties ContainedProperties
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

      [ Browsable( false ) ]
      public bool InEditMode
      {
         get
         {
            return inEditMode;
         }
         set
         {
            inEditMode = value;
         }
      }

      /// <summary>
      /// Named by the DynamicBrowsable attributes on end vertical plies, vertical member
      /// orientation and end vertical setback, so those rows go away once the detail type is
      /// BoxGutterParapet.
      /// </summary>
      [Browsable( false )]
      public bool BrowsableNotBoxGutterParapet
      {
         get
         {
            return !IsBoxGutterParapet;
         }
      }

      [Browsable(false)]
      public bool IsBoxGutterParapet
      {
         get
         {
            return ContainedProperties.DetailType == PosiStrutRoofEndDetailTypes.BoxGutterParapet;
         }
      }

      /// <summary>
      /// This is a runtime type test on the model, not a stored flag. It decides whether a box
      /// gutter child is built and whether the BoxGutterParapet option is offered.
      /// </summary>
      private bool IsLowEndDetail
      {
         get
         {
            return ContainedProperties is LowEndBottomChordBearingDetailProperties;
         }
      }
      #endregion Properties

      #region Constructor

      public DisplayBottomChordBearingDetailProperties()
      {
      }

      public DisplayBottomChordBearingDetailProperties( DisplayBottomChordBearingDetailProperties dispProps )
      {
      }

      /// <summary>
      /// Rebuilds the child display objects from the current model, and the Clear makes repeated
      /// calls replace the children rather than add more. In PosiStrut configuration it adds an
      /// end-detail child; otherwise it adds a box gutter child only for low-end details, so a
      /// non-PosiStrut high-end detail ends up with no children.
      /// </summary>
      protected void SetupCompositeProperties()
      {
         CompositeProperties.Clear();
         if ( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.PosiStrut ) )
         {
            // Setup the end detail
            DisplayBottomChordEndDetailProperties displayBottomChordEndDetailProperties
               = new DisplayBottomChordEndDetailProperties( containedProperties.EndDetailProps, false, false, 0 );
            // Limits the child's end-detail picker to the four ribbon variants.
            displayBottomChordEndDetailProperties.CustomDisplayBottomChordEndDetailPickerOptions = new List<Enum>() {
               EndDetailProperties.EndDetailType.NoRibbon,
               EndDetailProperties.EndDetailType.TopRibbon,
               EndDetailProperties.EndDetailType.BottomRibbon,
               EndDetailProperties.EndDetailType.TopAndBottomRibbon
            };
            // Two subscriptions are needed. Edits on the child itself raise PropertyValueChanged
            // with the child as sender. Edits inside its nested RibbonNotchProperties raise it on
            // that nested object, so they go through a handler that finds the child again.
            displayBottomChordEndDetailProperties.PropertyValueChanged += EndDetailPropertiesChanged;
            displayBottomChordEndDetailProperties.RibbonNotchProperties.PropertyValueChanged += DynamicEndDetailPropertiesChanged;

            CompositeProperties.Add( displayBottomChordEndDetailProperties );
         }
         else
         {
            // Setup the box gutter, if applicable
            if ( IsLowEndDetail )
            {
               // The parapet flag is seeded from the current DetailType here and re-synced by the
               // DisplayBottomChordEndDetailType setter whenever the type changes.
               displayBoxGutterProperties = new DisplayBoxGutterProperties( containedProperties.BoxGutterProps );
               displayBoxGutterProperties.IsBoxGutterParapet = containedProperties.DetailType == PosiStrutRoofEndDetailTypes.BoxGutterParapet;
               displayBoxGutterProperties.PropertyValueChanged += BoxGutterPropertiesChanged;

               CompositeProperties.Add( displayBoxGutterProperties );
            }
         }
      }

      /// <summary>
      /// Copies the box gutter child's model back into BoxGutterProps. Senders of any other type
      /// are ignored.
      /// </summary>
      private void BoxGutterPropertiesChanged( IDisplayProperties displayProps )
      {
         if ( displayProps is DisplayBoxGutterProperties )
         {
            containedProperties.BoxGutterProps = ( (DisplayBoxGutterProperties) displayProps ).ContainedProperties;
         }
      }

      /// <summary>
      /// A failed cast yields null, so senders that are not end-detail displays leave
      /// EndDetailProps unchanged.
      /// </summary>
      private void EndDetailPropertiesChanged( IDisplayProperties container )
      {
         DisplayBottomChordEndDetailProperties displayBCEndDetailProperties = container as DisplayBottomChordEndDetailProperties;
         if ( displayBCEndDetailProperties != null )
         {
            // Converts from display to contained properties
            containedProperties.EndDetailProps = displayBCEndDetailProperties.ContainedProperties;
         }
      }

      /// <summary>
      /// The sender here is the nested DynamicDisplayProperties, not the end-detail child. The
      /// handler therefore looks up the first DisplayBottomChordEndDetailProperties in
      /// CompositeProperties and copies its model back. A null or empty result, or a null model,
      /// leaves EndDetailProps unchanged.
      /// </summary>
      private void DynamicEndDetailPropertiesChanged( IDisplayProperties container )
      {
         if ( container is DynamicDisplayProperties )
         {
            IEnumerable<DisplayBottomChordEndDetailProperties> filteredProps = CompositeProperties.Filter<DisplayBottomChordEndDetailProperties>();
            if ( filteredProps != null && filteredProps.Any() )
            {
               var contained = filteredProps.First().ContainedProperties;
               if ( contained != null )
               {
                  containedProperties.EndDetailProps = contained;
               }
            }
         }
      }

      /// <summary>
      /// Of the parameters, only the offset is kept. It is read later by LegDownVerticalOffset.
      /// </summary>
      public void SetLegDownInfo( LormeNix.DisplayProperties.StringPickerNodeCollection potentialLegDownLinkedEntities,
         float legDownEntityOffset, bool trimBottomChordToEndVertical, LormeNix.ModeledTruss.ITrussMemberMaterial designMaterial )
      {
         this.legDownEntityOffset = legDownEntityOffset;
      }

      #endregion Constructor

      #region Public Properties
      [DynamicBrowsableConfig(
         LormeNix.Settings.Configuration.PosiRoof |
         LormeNix.Settings.Configuration.PosiJoist
         )]
      [RefreshProperties( System.ComponentModel.RefreshProperties.All )]
      [DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
      [SortHint( 0 )]
      [LocDisplayName( Strings.ID.PosiRoof_BODetail_EndDetailType_DisplayName )]
      [LocDescription( Strings.ID.PosiRoof_BODetail_EndDetailType_Description )]
      public EnumPicker DisplayBottomChordEndDetailType
      {
         // The option list is chosen in a fixed order. If fire cut is enabled, the options are
         // NoRibbon and FireCut, whatever the detail end. Otherwise, if box gutter parapet is
         // enabled and this is a low-end detail, they are NoRibbon and BoxGutterParapet. In every
         // other case only NoRibbon is offered.
         get
         {
            const PosiStrutRoofEndDetailTypes posiStrutFireCutEnabled = PosiStrutRoofEndDetailTypes.FireCut;
            const PosiStrutRoofEndDetailTypes posiStrutBoxGutterParapetEnabled = PosiStrutRoofEndDetailTypes.BoxGutterParapet;

            var options = new Enum[]
            {
               PosiStrutRoofEndDetailTypes.NoRibbon,
               posiStrutBoxGutterParapetEnabled,
            };

            var optionsFireCutBoxGutter = new Enum[]
            {
               PosiStrutRoofEndDetailTypes.NoRibbon,
               posiStrutFireCutEnabled,
            };

            Enum[] validOptions;

            if ( RoofDetailUtil.IsFireCutOptionEnabled )
            {
               validOptions = optionsFireCutBoxGutter;
            }
            else if ( RoofDetailUtil.IsBoxGutterParapetEnabled && IsLowEndDetail )
            {
               validOptions = options;
            }
            else
            {
               validOptions = new Enum[]
               {
                  PosiStrutRoofEndDetailTypes.NoRibbon,
               };
            }
            // The stored DetailType is passed as the current value even if it is not among
            // validOptions.
            return new EnumPicker( ContainedProperties.DetailType, validOptions );
         }
         set
         {
            // Writes the new type, then keeps the box gutter child's parapet flag in step.
            // RefreshProperties.All makes the grid re-query the Browsable properties that depend
            // on DetailType.
            ContainedProperties.DetailType = value.CurrentData.As<PosiStrutRoofEndDetailTypes>();
            if ( displayBoxGutterProperties != null )
            {
               displayBoxGutterProperties.IsBoxGutterParapet = containedProperties.DetailType == PosiStrutRoofEndDetailTypes.BoxGutterParapet;
            }
         }
      }

      [DynamicBrowsableConfig(
         LormeNix.Settings.Configuration.PosiRoof |
         LormeNix.Settings.Configuration.PosiJoist
         )]
      [RefreshProperties( System.ComponentModel.RefreshProperties.All )]
      [DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
      [SortHint( 10 )]
      [LocDisplayName( Strings.ID.PosiRoof_BODetail_RibbonPlacement_DisplayName )]
      [LocDescription( Strings.ID.PosiRoof_BODetail_RibbonPlacement_Description )]
      [DynamicBrowsable( "BrowsableRibbonPlacementType" )]
      public EnumPicker DisplayRibbonPlacementType
      {
         get
         {
            // Unlike most pickers here, no option list is passed, only the current value.
            return new EnumPicker( ContainedProperties.RibbonPlacementType );
         }
         set
         {
            ContainedProperties.RibbonPlacementType = value.CurrentData.As<RibbonPlacementTypes>();
         }
      }

      [DynamicBrowsableConfig(
         LormeNix.Settings.Configuration.PosiRoof |
         LormeNix.Settings.Configuration.PosiJoist
         )]
      [DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
      [SortHint( 20 )]
      [LocDisplayName( Strings.ID.PosiRoof_BODetail_TopRibbonMaterial_DisplayName )]
      [LocDescription( Strings.ID.PosiRoof_BODetail_TopRibbonMaterial_Description )]
      [DynamicBrowsable( "BrowsableTopRibbonMaterial" )]
      public DisplayNonDesignMaterial DisplayTopRibbonMaterialSelection
      {
         get
         {
            // A new wrapper is built on every read using the base class's FacilityAccessor. The
            // setter keeps only the wrapper's MaterialSelection.
            return new DisplayNonDesignMaterial( ContainedProperties.TopRibbonMaterialSelection, this.FacilityAccessor );
         }
         set
         {
            ContainedProperties.TopRibbonMaterialSelection = value.MaterialSelection;
         }
      }

      [DynamicBrowsableConfig(
         LormeNix.Settings.Configuration.PosiRoof |
         LormeNix.Settings.Configuration.PosiJoist
         )]
      [DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
      [SortHint( 30 )]
      [LocDisplayName( Strings.ID.PosiRoof_BODetail_BottomRibbonMaterial_DisplayName )]
      [LocDescription( Strings.ID.PosiRoof_BODetail_BottomRibbonMaterial_Description )]
      [DynamicBrowsable( "BrowsableBottomRibbonMaterial" )]
      public DisplayNonDesignMaterial DisplayBottomRibbonMaterialSelection
      {
         get
         {
            return new DisplayNonDesignMaterial( ContainedProperties.BottomRibbonMaterialSelection, this.FacilityAccessor );
         }
         set
         {
            ContainedProperties.BottomRibbonMaterialSelection = value.MaterialSelection;
         }
      }

      /// <summary>
      /// Shares its visibility rule with ribbon placement, so it shows only when a ribbon exists.
      /// The refresh is needed because BrowsableAdditionalEndVerticalPlies depends on LegDown.
      /// </summary>
      [DynamicBrowsableConfig(
         LormeNix.Settings.Configuration.PosiRoof |
         LormeNix.Settings.Configuration.PosiJoist
         )]
      [RefreshProperties( System.ComponentModel.RefreshProperties.All )]
      [DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
      [DynamicBrowsable( "BrowsableRibbonPlacementType" )]
      [SortHint( 40 )]
      [LocDisplayName( Strings.ID.PosiRoof_BODetail_LegDown_DisplayName )]
      [LocDescription( Strings.ID.PosiRoof_BODetail_LegDown_Description )]
      public YesNo DisplayLegDown
      {
         get
         {
            return new YesNo( ContainedProperties.LegDown );
         }
         set
         {
            ContainedProperties.LegDown = value.Value;
         }
      }

      [DynamicBrowsableConfig(
         LormeNix.Settings.Configuration.PosiRoof |
         LormeNix.Settings.Configuration.PosiJoist
         )]
      [DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
      [SortHint( 50 )]
      [LocDisplayName( Strings.ID.PosiRoof_BODetail_EndVerticalPlies_DisplayName )]
      [LocDescription( Strings.ID.PosiRoof_BODetail_EndVerticalPlies_Description )]
      [DynamicBrowsable( "BrowsableNotBoxGutterParapet" )]
      public EnumPicker DisplayEndVerticalPlies
      {
         // This getter also changes the model. With a top ribbon, only Two or Three are allowed,
         // and a stored One is raised to Two when the grid reads it. For example, adding a top
         // ribbon to a detail with One ply stores Two on the next refresh. Without a top ribbon,
         // One through Five are offered.
         get
         {
            Enum[] options;
            if ( ContainedProperties.HasTopRibbon )
            {
               // Minimum of two end verticals when top ribbon exists
               options = new Enum[]{ EndVerticalPlyCount.Two, EndVerticalPlyCount.Three };
               if ( ContainedProperties.EndVerticalPlies == EndVerticalPlyCount.One )
               {
                  ContainedProperties.EndVerticalPlies = EndVerticalPlyCount.Two;
               }
            }
            else
            {
               { options = new Enum[]{EndVerticalPlyCount.One, EndVerticalPlyCount.Two, EndVerticalPlyCount.Three, EndVerticalPlyCount.Four, EndVerticalPlyCount.Five}; }
            }
            return new EnumPicker( ContainedProperties.EndVerticalPlies, options );
         }
         set
         {
            ContainedProperties.EndVerticalPlies = value.CurrentData.As<EndVerticalPlyCount>();
         }
      }

      [DynamicBrowsableConfig(
         LormeNix.Settings.Configuration.PosiRoof |
         LormeNix.Settings.Configuration.PosiJoist
         )]
      [DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
      [SortHint( 60 )]
      [LocDisplayName( Strings.ID.PosiRoof_BODetail_AdditionalEndVerticalPlies_DisplayName )]
      [LocDescription( Strings.ID.PosiRoof_BODetail_AdditionalEndVerticalPlies_Description )]
      [DynamicBrowsable( "BrowsableAdditionalEndVerticalPlies" )]
      public EnumPicker DisplayAdditionalEndVerticalPlies
      {
         get
         {
            // Offers Zero to Two. This row is visible only while LegDown is true, and the
            // interface member reports 0 otherwise.
            return new EnumPicker( ContainedProperties.AdditionalEndVerticalPlies, new Enum[]
                                                                                   {
                                                                                      AdditionalEndVerticalPlyCount.Zero,
                                                                                      AdditionalEndVerticalPlyCount.One,
                                                                                      AdditionalEndVerticalPlyCount.Two,
                                                                                   } );
         }
         set
         {
            ContainedProperties.AdditionalEndVerticalPlies = value.CurrentData.As<AdditionalEndVerticalPlyCount>();
         }
      }

      [DynamicBrowsableConfig(
         LormeNix.Settings.Configuration.PosiRoof |
         LormeNix.Settings.Configuration.PosiJoist
         )]
      [RefreshProperties( System.ComponentModel.RefreshProperties.All )]
      [DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
      [SortHint( 70 )]
      [LocDisplayName( Strings.ID.PosiRoof_BODetail_VerticalMemberOrientation_DisplayName )]
      [LocDescription( Strings.ID.PosiRoof_BODetail_VerticalMemberOrientation_Description )]
      [DynamicBrowsable( "BrowsableNotBoxGutterParapet" )]
      public EnumPicker DisplayVerticalMemberOrientation
      {
         get
         {
            return new EnumPicker( ContainedProperties.VerticalMemberOrientation );
         }
         set
         {
            // RefreshProperties.All on this property matters because BrowsableExtendVertical
            // depends on the orientation.
            ContainedProperties.VerticalMemberOrientation = value.CurrentData.As<MemberOrientationType>();
         }
      }

      [DynamicBrowsableConfig(
         LormeNix.Settings.Configuration.PosiRoof |
         LormeNix.Settings.Configuration.PosiJoist
         )]
      [DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
      [SortHint( 80 )]
      [LocDisplayName( Strings.ID.PosiRoof_BODetail_EndVerticalSetback_DisplayName )]
      [LocDescription( Strings.ID.PosiRoof_BODetail_EndVerticalSetback_Description )]
      [DynamicBrowsable( "BrowsableNotBoxGutterParapet" )]
      public Distance DisplayEndVerticalSetback
      {
         get
         {
            // Besides the stored value, the wrapper receives 0 and 135 mm, the latter converted to
            // internal units first. The setter stores only the edited value.
            return new Distance( ContainedProperties.EndVerticalSetback, 0, UnitsFactory.DefaultInstance.DistanceToInternal( 135, LengthUnits.MM ) );
         }
         set
         {
            ContainedProperties.EndVerticalSetback = value.Value;
         }
      }

      [DynamicBrowsableConfig(
         LormeNix.Settings.Configuration.PosiRoof |
         LormeNix.Settings.Configuration.PosiJoist
         )]
      [RefreshProperties( System.ComponentModel.RefreshProperties.All )]
      [DynamicCategorySortHint( "CategoryName", "CategorySortHint" )]
      [SortHint( 85 )]
      [LocDisplayName( Strings.ID.PosiRoof_BODetail_ExtendVertical_DisplayName )]
      [LocDescription( Strings.ID.PosiRoof_BODetail_ExtendVertical_Description )]
      [DynamicBrowsable( "BrowsableExtendVertical" )]
      public YesNo DisplayExtendVertical
      {
         get
         {
            return new YesNo( ContainedProperties.ExtendVertical );
         }
         set
         {
            ContainedProperties.ExtendVertical = value.Value;
         }
      }

      #endregion Public Properties

      #region Browsable Properties

      /// <summary>
      /// Named by the DynamicBrowsable attribute on DisplayAdditionalEndVerticalPlies, so those
      /// plies are editable only with leg down.
      /// </summary>
      [Browsable( false )]
      public bool BrowsableAdditionalEndVerticalPlies
      {
         get
         {
            return ContainedProperties.LegDown;
         }
      }

      [Browsable( false )]
      public bool BrowsableExtendVertical
      {
         // Returns false when the vertical is oriented HorizontalBottomChordEnd or the detail is a
         // box gutter parapet. Both inputs have RefreshProperties.All on their setters, so the row
         // updates right after either edit.
         get
         {
            // Always disabled for the following options
            return ContainedProperties.VerticalMemberOrientation != MemberOrientationType.HorizontalBottomChordEnd &&
                   ContainedProperties.DetailType != PosiStrutRoofEndDetailTypes.BoxGutterParapet; // Box gutter does it internally
         }
      }

      /// <summary>
      /// These three flags drive the ribbon rows and hide each one when the matching ribbon is
      /// absent.
      /// </summary>
      [Browsable( false )]
      public bool BrowsableRibbonPlacementType
      {
         get
         {
            return ContainedProperties.HasRibbon;
         }
      }

      [Browsable( false )]
      public bool BrowsableTopRibbonMaterial
      {
         get
         {
            return ContainedProperties.HasTopRibbon;
         }
      }

      [Browsable( false )]
      public bool BrowsableBottomRibbonMaterial
      {
         get
         {
            return ContainedProperties.HasBottomRibbon;
         }
      }

      /// <summary>
      /// True only for the NoRibbon detail type.
      /// </summary>
      [Browsable( false )]
      public bool BrowsableMemberEndOrientation
      {
         get
         {
            return ContainedProperties.DetailType == PosiStrutRoofEndDetailTypes.NoRibbon;
         }
      }

      #endregion

      /// <summary>
      /// Hands the grid infrastructure the model itself, not a copy made here.
      /// </summary>
      [Browsable( false )]
      public override PropertiesBase GetBaseProperties()
      {
         return ContainedProperties;
      }

      #region IDisplayJoistBottomChordEndDetailProperties

      /// <summary>
      /// Reports 0 whenever LegDown is false, even if plies are stored. For example, LegDown false
      /// with Two stored gives 0, while LegDown true gives 2.
      /// </summary>
      int IRoofPosiStrutBottomChordBearingData.AdditionalEndVerticalPlies
      {
         get
         {
            return BrowsableAdditionalEndVerticalPlies ? (int) ContainedProperties.AdditionalEndVerticalPlies : 0;
         }
      }
      int IRoofPosiStrutBottomChordBearingData.EndVerticalPlies { get { return (int) ContainedProperties.EndVerticalPlies; } }
      /// <summary>
      /// In PosiStrut configuration the ribbon flags come from the nested end-detail model, which
      /// the child display edits. Otherwise they come from the flat fields edited by this class.
      /// </summary>
      bool IDetailTrussBottomChordEndData.HasTopRibbon
      {
         get
         {
            if ( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.PosiStrut ) )
            {
               return containedProperties.EndDetailProps.HasTopRibbon;
            }
            else
            {
               return ContainedProperties.HasTopRibbon;
            }
         }
      }
      bool IDetailTrussBottomChordEndData.HasBottomRibbon
      {
         get
         {
            if ( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.PosiStrut ) )
            {
               return containedProperties.EndDetailProps.HasBottomRibbon;
            }
            else
            {
               return ContainedProperties.HasBottomRibbon;
            }
         }
      }
      bool IRoofPosiStrutBottomChordBearingData.LegDown { get { return ContainedProperties.LegDown; } }
      bool IRoofPosiStrutBottomChordBearingData.ExtendVertical { get { return ContainedProperties.ExtendVertical; } }
      /// <summary>
      /// Gives 0 unless LegDown is true. Otherwise it converts the offset stored by SetLegDownInfo
      /// to suite units.
      /// </summary>
      float IRoofPosiStrutBottomChordBearingData.LegDownVerticalOffset
      {
         get
         {
            return ContainedProperties.LegDown ? UnitsFactory.DefaultInstance.DistanceToSuite( legDownEntityOffset ) : 0;
         }
      }
      /// <summary>
      /// Translates the stored orientation into the shared MemberOrientationType through an
      /// extension method.
      /// </summary>
      LormeNix.ModeledTruss.Details.MemberOrientationType IRoofPosiStrutBottomChordBearingData.VerticalMemberOrientation { get { return this.ContainedProperties.VerticalMemberOrientation.ConvertToCommonOrientationType(); } }
      /// <summary>
      /// The same configuration split as the ribbon flags, with either setback converted to suite
      /// units.
      /// </summary>
      float IDetailTrussBottomChordEndData.EndVerticalSetback
      {
         get
         {
            if ( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.PosiStrut ) )
            {
               return UnitsFactory.DefaultInstance.DistanceToSuite( containedProperties.EndDetailProps.EndVerticalSetback );
            }
            else
            {
               return UnitsFactory.DefaultInstance.DistanceToSuite( ContainedProperties.EndVerticalSetback );
            }
         }
      }
      /// <summary>
      /// Either source type is mapped to PosiStrutRoofBottomChordEndDetailTypes through
      /// ConvertToCommonEndDetailType.
      /// </summary>
      PosiStrutRoofBottomChordEndDetailTypes IRoofPosiStrutBottomChordBearingData.EndDetailType
      {
         get
         {
            if ( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.PosiStrut ) )
            {
               return ContainedProperties.EndDetailProps.EndDetail.ConvertToCommonEndDetailType();
            }
            else
            {
               return this.ContainedProperties.DetailType.ConvertToCommonEndDetailType();
            }
         }
      }
      /// <summary>
      /// Outside PosiStrut, no stored offset is used. The RoofDetailUtil default is converted
      /// instead.
      /// </summary>
      float IRoofPosiStrutBottomChordBearingData.FireCutOffset
      {
         get
         {
            if ( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.PosiStrut ) )
            {
               return UnitsFactory.DefaultInstance.DistanceToSuite( containedProperties.EndDetailProps.FireCutOffset );
            }
            else
            {
               return UnitsFactory.DefaultInstance.DistanceToSuite( RoofDetailUtil.DefaultPosiRoofDetailFireCutOffset );
            }
         }
      }

      /// <summary>
      /// From here on, members read EndDetailProps in every configuration, with no PosiStrut check.
      /// </summary>
      int IDetailTrussBottomChordEndData.NumberRibbonNotches
      {
         get
         {
            return containedProperties.EndDetailProps.NumberRibbonNotches;
         }
      }

      /// <summary>
      /// Builds a new list on each read, holding every stored depth converted to suite units in the
      /// same order. An empty source gives an empty list.
      /// </summary>
      IList<float> IDetailTrussBottomChordEndData.TopRibbonDepths
      {
         get
         {
            List<float> ribbonDepths = new List<float>();
            foreach ( float f in containedProperties.EndDetailProps.TopRibbonDepths )
            {
               ribbonDepths.Add( UnitsFactory.DefaultInstance.DistanceToSuite( f ) );
            }
            return ribbonDepths;
         }
      }

      /// <summary>
      /// Uses the first notch's top ribbon depth, while TopRibbonDepths exposes all of them.
      /// </summary>
      float IDetailTrussBottomChordEndData.TopRibbonDepth
      {
         get
         {
            return UnitsFactory.DefaultInstance.DistanceToSuite( containedProperties.EndDetailProps.FirstNotchTopRibbonDepth );
         }
      }
      float IDetailTrussBottomChordEndData.BottomRibbonDepth
      {
         get
         {
            return UnitsFactory.DefaultInstance.DistanceToSuite( containedProperties.EndDetailProps.BottomRibbonDepth );
         }
      }
      int IDetailTrussBottomChordEndData.EndVerticals { get { return containedProperties.EndDetailProps.EndVerticals; } }
      float IDetailTrussBottomChordEndData.EndVerticalsGap { get { return UnitsFactory.DefaultInstance.DistanceToSuite( containedProperties.EndDetailProps.EndVerticalsGap ); } }
      /// <summary>
      /// The counts list is returned as is, not converted or copied here.
      /// </summary>
      IList<int> IDetailTrussBottomChordEndData.ShortEndVerticalCounts { get { return containedProperties.EndDetailProps.ShortEndVerticalCounts; } }
      int IDetailTrussBottomChordEndData.ShortEndVerticals { get { return containedProperties.EndDetailProps.FirstNotchShortEndVerticals; } }
      LormeNix.MaterialManagement.BusinessInterfaces.IMaterial IDetailTrussBottomChordEndData.ShortEndVerticalsMaterial { get { return containedProperties.EndDetailProps.ShortEndVerticalsMaterial; } }
      int IDetailTrussBottomChordEndData.CutTopChordByVerticals { get { return containedProperties.EndDetailProps.CutTopChordByVerticals; } }
      int IDetailTrussBottomChordEndData.CutBottomChordByVerticals { get { return containedProperties.EndDetailProps.CutBottomChordByVerticals; } }
      float IDetailTrussBottomChordEndData.TrussExtension { get { return UnitsFactory.DefaultInstance.DistanceToSuite( containedProperties.EndDetailProps.TrussExtension ); } }
      bool IDetailTrussBottomChordEndData.HasRibbon { get { return containedProperties.EndDetailProps.HasRibbon; } }
      bool IDetailTrussBottomChordEndData.HasEndVerticalOffsets { get { return containedProperties.EndDetailProps.HasEndVerticalOffsets; } }

      /// <summary>
      /// Returns the box gutter display object, which is null whenever SetupCompositeProperties did
      /// not build one.
      /// </summary>
      IBoxGutterProperties IRoofPosiStrutBottomChordBearingData.BoxGutterProperties { get { return displayBoxGutterProperties; } }
      #endregion

   }
}
