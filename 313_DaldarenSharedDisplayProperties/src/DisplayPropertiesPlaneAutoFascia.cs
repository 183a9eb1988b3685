/*
 * Exposes one IAutoFasciaProperties object to a property grid as localized, editable rows. Each
 * Display getter wraps the current value in a new EnumPicker, YesNo, Distance or
 * DisplayDesignMaterialSelection on every read. Each setter unwraps the edited value and writes it
 * straight back into the shared properties object. Row visibility is set by DynamicBrowsable,
 * which names a boolean property of this class. Those gates chain from BrowsableAutoFascia through
 * the two generation-type pickers to the width, depth, material, offset and supply rows. Pickers
 * marked RefreshProperties.All make the grid re-read these gates after an edit.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.SecureLicense;
using static Daldaren.Shared.Units;


namespace Daldaren.Shared.DisplayProperties
{
      /// <summary>
      /// Wraps fascia generation settings for display. The Display members read and write through
      /// the properties field without a null check, so they rely on the visibility gates having
      /// hidden them when it is null.
      /// </summary>
      [Serializable]
      [LicensedReadOnlyProperty( new LicenseCategory[] { LicenseCategory.PropertiesLock } )]
      public class DisplayPropertiesPlaneAutoFascia : DisplayPropertiesBase
      {
              // Shared reference to the underlying settings. Both copy constructors assign the
              // same reference, so edits made through either wrapper land on the same object.
              private IAutoFasciaProperties properties = null;
 
                  public DisplayPropertiesPlaneAutoFascia()
          			: base()
                  {
                          // The default starts with a Gable-type settings object, and HasFascia
                          // keeps its initializer value of true.
                          properties = new PropertiesPlaneAutoFascia( FasciaType.Gable );
                  }
 
                  public DisplayPropertiesPlaneAutoFascia( IAutoFasciaProperties copy )
                  	: base()
                  {
                          properties = copy;
         				  // With a null copy, HasFascia becomes false, so BrowsableAutoFascia
         				  // returns false and the dependent rows are hidden.
         				  HasFascia = properties != null ? true : false;
                  }


				  // Copies only the properties reference. The flags and category fields of the new
				  // wrapper keep their field initializers rather than taking copy's values.
				  public DisplayPropertiesPlaneAutoFascia( DisplayPropertiesPlaneAutoFascia copy ) : base( copy )
				  {
                          properties = copy.properties;
                  }
                  
                  // Replacing the object here leaves HasFascia unchanged, so a null assigned later
                  // is caught only by the null tests in the gates.
                  [BrowsableAttribute( false )]
                  public IAutoFasciaProperties Properties
                  {
                  	get { return properties;}
                  	set { properties = value;}
                  }

                  // Both name properties return the same localized title.
                  [BrowsableAttribute( false )]
                  public override string DisplayPropertyName
                  {
                      get { return Strings.Text( Strings.ID.AutoFasciaHelpTitleAutoFascia ); }
                  }

                  [BrowsableAttribute( false )]
                  public override string DisplayPropertyTypeName
                  {
                      get { return Strings.Text( Strings.ID.AutoFasciaHelpTitleAutoFascia ); }
                  }


				// When true, BrowsableAutoFascia defers to the base class's ViewedAsProperties
				// instead of returning true.
				[BrowsableAttribute( false )]
				public bool endDefProperties = false;
				// When true, the rake row gates below return false regardless of the other
				// settings.
				[BrowsableAttribute( false )]
				public bool OnNorthlight = false;
			
				[BrowsableAttribute( false )]
				public bool HasFascia = true;
				
				[BrowsableAttribute( false )]
				public bool BrowsableAutoFascia
				{
					// Returns false if there is no settings object or HasFascia is false.
					// Otherwise it returns ViewedAsProperties when endDefProperties is set, and
					// true in every other case.
					get
					{
						if( properties == null || !HasFascia )
							return false;
						else 
						{
							if(endDefProperties == true )
								return ViewedAsProperties == true ? true : false;
							
							return true;
						}               
					}
				}

				[BrowsableAttribute( false )]
				public bool BrowsableDisplayGenerateSupportingFascia
				{
					get
					{
						// Reads the type back through the DisplayAutoFasciaGenerationType getter,
						// which builds a fresh EnumPicker and casts it to StringPicker. The &&
						// short-circuits first, so a null properties object is never dereferenced
						// here.
						return BrowsableAutoFascia && ( AutoFasciaGeneration ) ( ( StringPicker ) DisplayAutoFasciaGenerationType ).CurrentData != AutoFasciaGeneration.NoFascia;
					}
				}
				
				[BrowsableAttribute( false )]
				public bool BrowsableDisplayGenerateSupportingFasciaAtRake 
				{
					get
					{
						return BrowsableAutoFascia && ( AutoFasciaGeneration ) ( ( StringPicker ) DisplayFasciaAtRakeGenerationType ).CurrentData != AutoFasciaGeneration.NoFascia;
					}
				}
				
				[BrowsableAttribute( false )]
				public bool IsMaterialFascia
				{
					get
					{
						// True only when the fascia rows are visible and the type is Material.
						// This gates the material and supply rows.
						return BrowsableDisplayGenerateSupportingFascia && properties.AutoFasciaGenerationType == AutoFasciaGeneration.Material;
					}
				}
				
				[BrowsableAttribute( false )]
				public bool IsGenericFascia
				{
					get
					{
						return BrowsableDisplayGenerateSupportingFascia && properties.AutoFasciaGenerationType == AutoFasciaGeneration.Generic;
					}
				}
				
				// categoryHint and categoryName are found by name through
				// DynamicCategorySortHint("CategoryName", "CategoryHint") on every Display row.
				// Renaming those properties would detach the rows from their category.
				private ushort categoryHint = 1;
				[BrowsableAttribute( false )]
				public ushort CategoryHint
				{
					get{ return categoryHint; }
					set{ categoryHint = value; }
				}
	
				private Strings.ID categoryName = Strings.ID.CategoryFasciaGeneration;
				[BrowsableAttribute( false )]
				public Strings.ID CategoryName
				{
					get{ return categoryName; }
					set{ categoryName = value; }
				}

				
				[BrowsableAttribute( false )]
				public bool BrowsableTrimMembers
				{
					get
					{
						// For example, a Generic type with Justification None gives true. Any
						// other justification, or the type NoFascia, hides the trim row.
						return BrowsableAutoFascia && properties.AutoFasciaGenerationType != AutoFasciaGeneration.NoFascia && properties.Justification == FasciaJustification.None;
					}
				}

				[BrowsableAttribute( false )]
				public bool BrowsableDisplayFasciaAtRakeGenerationType
				{
					get
					{
						// Unlike the other gates, this one ignores HasFascia and endDefProperties.
						// It needs only a non-null settings object and OnNorthlight false.
						return OnNorthlight == true || properties == null ? false : true;
					}
				}
				
				[BrowsableAttribute( false )]
				public bool IsGenericFasciaAtRake
				{
					get
					{
						// Needs not OnNorthlight, BrowsableAutoFascia, a separate rake material
						// and the rake type Generic. Any one failing returns false and hides the
						// rake width and depth rows.
						return OnNorthlight == true ? false :  BrowsableAutoFascia && IsFasciaAtRakeASeparateMaterial && properties.FasciaAtRakeGenerationType == FasciaAtRakeGeneration.Generic;
					}
				}
				
				[BrowsableAttribute( false )]
				public bool IsMaterialFasciaAtRake
				{
					get
					{
						return OnNorthlight == true ? false :  BrowsableAutoFascia && IsFasciaAtRakeASeparateMaterial && properties.FasciaAtRakeGenerationType == FasciaAtRakeGeneration.Material;
					}
				}

				[BrowsableAttribute( false )]
				public bool IsFasciaAtRakeASeparateMaterial
				{
					get
					{
						// Built from the rake picker's value through
						// BrowsableDisplayGenerateSupportingFasciaAtRake. It excludes
						// FasciaAsRakeAndRakeMaterial, the only rake type this check rules out
						// directly.
						return BrowsableDisplayGenerateSupportingFasciaAtRake && properties.FasciaAtRakeGenerationType != FasciaAtRakeGeneration.FasciaAsRakeAndRakeMaterial;
					}
				}

				[BrowsableAttribute( false )]
				public bool IsBrowsableFasciaAtRakeVerticalOffSet
				{
					get
					{
						// Repeats the separate-material test and also needs the rake type to be
						// Material or Generic. BrowsableAutoFascia enters only through
						// IsFasciaAtRakeASeparateMaterial.
						return OnNorthlight == true ? false :  IsFasciaAtRakeASeparateMaterial && ( properties.FasciaAtRakeGenerationType == FasciaAtRakeGeneration.Material || properties.FasciaAtRakeGenerationType == FasciaAtRakeGeneration.Generic );
					}
				}
				
                // SortHint orders the rows within the category, from 10 here up to 120 at the end.
                // RefreshProperties.All makes the grid re-evaluate every gate that reads this
                // type.
                [LocDisplayNameAttribute(Strings.ID.DbFasciaType)]
                [LocDescriptionAttribute(Strings.ID.DbFasciaTypeDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[SortHint( 10 )]
				[RefreshPropertiesAttribute( RefreshProperties.All )]
				[DynamicBrowsableAttribute("BrowsableAutoFascia")]
				public EnumPicker DisplayAutoFasciaGenerationType
				{
					get{ return new EnumPicker( properties.AutoFasciaGenerationType ); }
					// The setter casts the picker to StringPicker and takes its CurrentData as the
					// enum value.
					set{ properties.AutoFasciaGenerationType = ( AutoFasciaGeneration ) ( ( StringPicker ) value ).CurrentData; }
				}

                [LocDisplayNameAttribute(Strings.ID.DbPlaceAtShiftClicks)]
                [LocDescriptionAttribute(Strings.ID.DbPlaceAtShiftClicksDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[SortHint( 11 )]
				[DynamicBrowsableAttribute("BrowsableDisplayGenerateSupportingFascia")]
				public YesNo DisplayPlaceAtShiftClicks
				{
					get{ return new YesNo( properties.PlaceAtShiftClicks ); }
					set{ properties.PlaceAtShiftClicks = value.Value; }
				}
                
				// The width row appears only for a Generic fascia type. The refresh lets the grid
				// show the material that results from a new width.
				[DynamicBrowsableAttribute("IsGenericFascia")]
                [RefreshPropertiesAttribute( RefreshProperties.All )]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
                [LocDisplayNameAttribute(Strings.ID.EntityWidth)]
                [LocDescriptionAttribute(Strings.ID.EntityWidthDesc)]
				[SortHint( 12 )]
				public Distance GenericFasciaMaterialWidth
				{
					// The getter reports the selected instance material's actual width. The setter
					// replaces the whole fascia material only while IsGenericFascia holds, so a
					// write made while the row is hidden is ignored.
					get{ return GenericEntityPropertiesHelper.GetGenericPropertyWidth( properties.FasciaMaterial.SelectedInstanceMaterial.ActualWidth ); }
					set
					{ 
						if( IsGenericFascia == true )
							properties.FasciaMaterial = GenericEntityPropertiesHelper.GetGenericMaterialAtWidth( properties.FasciaMaterial, value.Value, GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.Fascia) ); 
					}
				}
				
				// Same pattern as the width row, sorted at 14, and applied to depth.
				[DynamicBrowsableAttribute("IsGenericFascia")]
                [RefreshPropertiesAttribute( RefreshProperties.All )]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
                [LocDisplayNameAttribute(Strings.ID.EntityDepth)]
                [LocDescriptionAttribute(Strings.ID.EntityDepthDesc)]
				[SortHint( 14 )]
				public Distance GenericFasciaMaterialDepth
				{
					get{ return GenericEntityPropertiesHelper.GetGenericPropertyDepth( properties.FasciaMaterial.SelectedInstanceMaterial.ActualDepth ); }
					set
					{ 
						if( IsGenericFascia == true )
							properties.FasciaMaterial = GenericEntityPropertiesHelper.GetGenericMaterialAtDepth( properties.FasciaMaterial, value.Value, GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.Fascia) ); 
					}
				}
				
				// Refreshes the grid because BrowsableTrimMembers shows the trim row only when
				// Justification is None.
				[LocDisplayNameAttribute(Strings.ID.DbFasciaJustification)]
                [LocDescriptionAttribute(Strings.ID.DbFasciaJustificationDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[SortHint( 20 )]
				[DynamicBrowsableAttribute("BrowsableDisplayGenerateSupportingFascia")]
				[RefreshPropertiesAttribute( RefreshProperties.All )]
				public EnumPicker DisplayJustification
				{
					get{ return new EnumPicker( properties.Justification ); }
					set{ properties.Justification = ( FasciaJustification ) ( ( StringPicker ) value ).CurrentData; }
				}
				
                [LocDisplayNameAttribute(Strings.ID.FasciaTrimMembers)]
                [LocDescriptionAttribute(Strings.ID.FasciaTrimMembersDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[SortHint( 30 )]
				[DynamicBrowsableAttribute("BrowsableTrimMembers")]
				public YesNo DisplayTrimMembers
				{
					get{ return new YesNo( properties.TrimMembers ); }
					set{ properties.TrimMembers = value.Value; }
				}
				
                [LocDisplayNameAttribute(Strings.ID.EntityMaterial)]
                [LocDescriptionAttribute(Strings.ID.FasciaMaterialDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[SortHint( 40 )]
 				[DynamicBrowsableAttribute("IsMaterialFascia")]
				public DisplayDesignMaterialSelection DisplayFasciaMaterial
				{
					// Builds a new selection wrapper on each read, passing TypeAndSize and the
					// base FacilityAccessor. The setter stores only the contained selection.
					get{ return new DisplayDesignMaterialSelection( properties.FasciaMaterial, DisplayDesignMaterialSelection.MaterialSelectionDisplayType.TypeAndSize, FacilityAccessor, null ); }
					set{ properties.FasciaMaterial = value.ContainedSelection; }
				}

                [LocDisplayNameAttribute(Strings.ID.FasciaVertOffset)]
                [LocDescriptionAttribute(Strings.ID.FasciaVertOffsetDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[SortHint( 60 )]
				[DynamicBrowsableAttribute("BrowsableDisplayGenerateSupportingFascia")]
				public Distance DisplayFasciaVerticalOffset
				{
					// Presents the offset as a Distance bounded to -2000 mm and +2000 mm,
					// converted to internal units. The setter writes value.Value as given, with no
					// range check of its own.
					get{ return new Distance( properties.VerticalOffset, UnitsFactory.DefaultInstance.DistanceToInternal( -2000.0f, LengthUnits.MM ), UnitsFactory.DefaultInstance.DistanceToInternal( +2000.0f, LengthUnits.MM ) ); }
					set{ properties.VerticalOffset = value.Value; }
				}

                [LocDisplayNameAttribute(Strings.ID.SupplyFascia)]
                [LocDescriptionAttribute(Strings.ID.SupplyFasciaDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[SortHint( 70 )]
				[DynamicBrowsableAttribute("IsMaterialFascia")]
				public YesNo DisplaySupplied
				{
					get{ return new YesNo( properties.Supplied ); }
					set{ properties.Supplied = value.Value; }
				}

				// Visibility here follows BrowsableDisplayFasciaAtRakeGenerationType alone, not
				// BrowsableAutoFascia. The refresh re-evaluates the rake gates after the type
				// changes.
				[DynamicBrowsableAttribute("BrowsableDisplayFasciaAtRakeGenerationType")]
                [LocDisplayNameAttribute(Strings.ID.DbFasciaAtRakeType)]
                [LocDescriptionAttribute(Strings.ID.DbFasciaAtRakeTypeDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[SortHint( 80 )]
				[RefreshPropertiesAttribute( RefreshProperties.All )]
				public EnumPicker DisplayFasciaAtRakeGenerationType
				{
					get{ return new EnumPicker( properties.FasciaAtRakeGenerationType ); }
					set{ properties.FasciaAtRakeGenerationType = ( FasciaAtRakeGeneration ) ( ( StringPicker ) value ).CurrentData; }
				}
				
				[DynamicBrowsableAttribute("IsGenericFasciaAtRake")]
                [RefreshPropertiesAttribute( RefreshProperties.All )]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
                [LocDisplayNameAttribute(Strings.ID.EntityWidth)]
                [LocDescriptionAttribute(Strings.ID.EntityWidthDesc)]
				[SortHint( 82 )]
				public Distance GenericRakeMaterialWidth
				{
					// Mirrors the fascia width row for RakeMaterial and guards with
					// IsGenericFasciaAtRake. It still asks for the Fascia application category.
					get{ return GenericEntityPropertiesHelper.GetGenericPropertyWidth( properties.RakeMaterial.SelectedInstanceMaterial.ActualWidth ); }
					set
					{ 
						if( IsGenericFasciaAtRake == true )
							properties.RakeMaterial = GenericEntityPropertiesHelper.GetGenericMaterialAtWidth( properties.RakeMaterial, value.Value, GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.Fascia) ); 
					}
				}
				
				[DynamicBrowsableAttribute("IsGenericFasciaAtRake")]
                [RefreshPropertiesAttribute( RefreshProperties.All )]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
                [LocDisplayNameAttribute(Strings.ID.EntityDepth)]
                [LocDescriptionAttribute(Strings.ID.EntityDepthDesc)]
				[SortHint( 84 )]
				public Distance GenericRakeMaterialDepth
				{
					// Depth counterpart of the rake width row. The write happens only while
					// IsGenericFasciaAtRake is true.
					get{ return GenericEntityPropertiesHelper.GetGenericPropertyDepth( properties.RakeMaterial.SelectedInstanceMaterial.ActualDepth ); }
					set
					{ 
						if( IsGenericFasciaAtRake == true )
							properties.RakeMaterial = GenericEntityPropertiesHelper.GetGenericMaterialAtDepth( properties.RakeMaterial, value.Value, GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.Fascia) ); 
					}
				}
				
                [LocDisplayNameAttribute(Strings.ID.AutoFasciaRakeMaterial)]
                [LocDescriptionAttribute(Strings.ID.AutoFasciaRakeMaterialDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[SortHint( 90 )]
				[DynamicBrowsableAttribute("IsMaterialFasciaAtRake")]
				public DisplayDesignMaterialSelection DisplayRakeMaterial
				{
					// Same wrapping as DisplayFasciaMaterial, but for RakeMaterial and gated by
					// IsMaterialFasciaAtRake.
					get{ return new DisplayDesignMaterialSelection( properties.RakeMaterial, DisplayDesignMaterialSelection.MaterialSelectionDisplayType.TypeAndSize, FacilityAccessor, null ); }
					set{ properties.RakeMaterial = value.ContainedSelection; }
				}
				
                [LocDisplayNameAttribute(Strings.ID.RakeVertOffset)]
                [LocDescriptionAttribute(Strings.ID.RakeVertOffsetDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[DynamicBrowsableAttribute("IsBrowsableFasciaAtRakeVerticalOffSet")]
				[SortHint( 110 )]
				public Distance DisplayRakeVerticalOffset
				{
					// Uses the same ±2000 mm bounds as the fascia vertical offset and writes
					// RakeVerticalOffset directly.
					get{ return new Distance( properties.RakeVerticalOffset, UnitsFactory.DefaultInstance.DistanceToInternal( -2000.0f, LengthUnits.MM ), UnitsFactory.DefaultInstance.DistanceToInternal( +2000.0f, LengthUnits.MM ) ); }
					set{ properties.RakeVerticalOffset = value.Value; }
				}
				
                [LocDisplayNameAttribute(Strings.ID.SupplyAutoFasciaRake)]
                [LocDescriptionAttribute(Strings.ID.SupplyAutoFasciaRakeDesc)]
				[DynamicCategorySortHint("CategoryName", "CategoryHint")]
				[SortHint( 120 )]
				[DynamicBrowsableAttribute("IsMaterialFasciaAtRake")]
				public YesNo DisplayRakeSupplied
				{
					// Shown only for a separate Material rake, like DisplaySupplied for the fascia
					// itself.
					get{ return new YesNo( properties.RakeSupplied ); }
					set{ properties.RakeSupplied = value.Value; }
				}
      }
}
