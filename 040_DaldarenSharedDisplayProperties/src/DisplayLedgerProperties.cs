/*
 * Presents a ledger's settings in an attribute-driven properties editor by wrapping its own
 * `LedgerProperties` instance and exposing its values as pickers, bounded distances and strings.
 * Each visible property reads from and writes straight back to the wrapped instance. Rows are
 * shown, hidden or locked through `DynamicBrowsable` and `DynamicReadOnly` attributes that name
 * the boolean properties in this class. Those booleans combine the material kind, the current
 * program configuration and flags the caller sets, such as `Linked`, `IsLinkedToTruss`,
 * `InEditMode` and the reference text arrays. Child displays live in `CompositeProperties`. The
 * constructor builds the wrapped instance first and then rebuilds those children. Some pickers
 * mirror values between what is shown and what is stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using Lormenix.Design;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.SecureLicense;
using Daldaren.Security;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.Shared.DisplayProperties.ObjectJustification;
using Daldaren.Shared.SchemesTemplates;
using Daldaren.Utilities;
using Justification = Daldaren.Shared.DisplayProperties.ObjectJustification.Justification;

namespace Daldaren.Shared.DisplayProperties
{
	using Configuration = LormeNix.Settings.Configuration;

    /// <summary>
    /// Display properties for a ledger.
    /// </summary>
	[Serializable]
	[LicensedReadOnlyProperty( LicenseCategory.CategoryLeftAppShellAdvanced )]
	public class DisplayLedgerProperties: CompositeDisplayProperties, BribeLioSettings, IPropertiesRequiresUpgrade, IPropertiesUsedInSchemedCommands, IJobApplicationStyleDisplayConsumer
	{
		/// <summary>
		/// Only read by `HideElevationReferenceStyle`, so turning edit mode on hides the elevation
		/// reference style row.
		/// </summary>
		private bool inEditMode = false;

		/// <summary>
		/// Bounds for both default support spacing rows, converted once from 300 mm and 1000 mm
		/// into internal units when the type loads.
		/// </summary>
		private static readonly float _supportMinSpacing = UnitsFactory.DefaultInstance.DistanceToInternal( 300f, Units.LengthUnits.MM );
		private static readonly float _supportMaxSpacing = UnitsFactory.DefaultInstance.DistanceToInternal( 1000f, Units.LengthUnits.MM );

		[Browsable( false )]
		public bool InEditMode
		{
			get { return inEditMode; }
			set { inEditMode = value; }
		}

		[Browsable( false )]
		public bool HideElevationReferenceStyle
		{
			// Drives `DynamicBrowsable("!HideElevationReferenceStyle")`. The row is hidden when
			// elevations are hidden or edit mode is on. For example, `ElevationsVisible` true with
			// `InEditMode` true still hides it.
			get { return (!ElevationsVisible || InEditMode); }
		}

		[Browsable( false )]
		public bool BrowsableLabel
		{
			// The generic label row needs all three: a generic material, no hide-label flag on the
			// material, and the object being viewed as properties.
			get { return ((ContainedProperties.IsGenericMaterial && !ContainedProperties.HideGenericLabel) && ViewedAsProperties); }
		}

		[Browsable( false )]
		public bool IsGenericMaterial
		{
			get { return ContainedProperties.IsGenericMaterial; }
		}

		[Browsable( false )]
		public bool IsPlyBrowsable
		{
			get
			{
				// Under the GarveMex configuration the ply is never shown, whatever the material or
				// view settings.
				if (ProgramConfiguration.IsCurrentConfiguration( Configuration.GarveMex ))
				{
					return false;
				}

				// Outside GarveMex, ply is shown for any generic material. For a non-generic
				// material it is shown only when the view settings turn on individual material
				// properties.
				return (IsGenericMaterial || ProgramSettings.ViewProperties.DisplayIndividualMaterialProperties);
			}
		}

		[Browsable( false )]
		public bool IsSimpleMaterialBrowsable
		{
			// The complement of the generic case for the simple material picker. A generic
			// material never shows it, and a non-generic one shows it only when the view setting
			// is on.
			get { return !IsGenericMaterial && ProgramSettings.ViewProperties.DisplayIndividualMaterialProperties; }
		}

		[Browsable( false )]
		public bool ShowLevelName
		{
			// Passes `ViewedAsProperties` through unchanged.
			get { return ViewedAsProperties; }
		}

		/// <summary>
		/// A caller-set flag. Nothing in this class reads it.
		/// </summary>
		private bool editingExistingLedgerProperties = false;
        private DisplaySetForDesignProperties setForDesignProperties = null;
        /// <summary>
        /// Must be assigned before `DisplayLedgerSchemes` is read, because that getter copies the
        /// list with the `List&lt;string&gt;` constructor, which throws on null.
        /// </summary>
        private List<string> possibleSchemes = null;

		[Browsable(false)]
		public float ActualLength { get; set; }

		#region Public Variables

		[Browsable( false )]
		public bool EditingExistingLedgerProperties
		{
			get { return editingExistingLedgerProperties; }
			set { editingExistingLedgerProperties = value; }
		}

		[Browsable( false )]
		public DisplaySetForDesignProperties SetForDesignProperties
		{
			get { return setForDesignProperties; }
			// Goes through `SetCompositeProperties`, so the old set-for-design child is removed
			// from `CompositeProperties` and the new one is added. This keeps the field and the
			// composite list in step.
			set { setForDesignProperties = SetCompositeProperties( setForDesignProperties, value ); }
		}

		[Browsable( false )]
		public List<string> PossibleSchemes
		{
			get { return possibleSchemes; }
			set { possibleSchemes = value; }
		}

		#endregion Public Variables

	    private LedgerProperties containedProperties;
		/// <summary>
		/// Kept only to be handed to `DisplayDesignMaterialSelection` in `Material2Display`.
		/// </summary>
		private IDesignStatusResults results;      // Display deflection/reaction results.
		/// <summary>
		/// Feeds `IsMaterialEditable`. Desktop by default, so truss-linked desktop jobs follow
		/// `NewJobsUseTrussIntegration` unless the caller changes it.
		/// </summary>
		private JobApplicationStyle jobApplicationStyle = JobApplicationStyle.DesktopApplication;

		#region Construction

		/// <summary>
		/// Both shorter constructors chain to the full one, passing null for the missing arguments.
		/// </summary>
		public DisplayLedgerProperties() : this( null, null ) { }
		public DisplayLedgerProperties( LedgerProperties props ) : this( props, null ) { }
		public DisplayLedgerProperties( LedgerProperties props, IDesignStatusResults results )
		{
			// With no source properties a fresh default `LedgerProperties` is used. Otherwise a
			// new instance is built from `props`, so the field never holds the reference the
			// caller passed in.
			if (props == null)
			{
				containedProperties = new LedgerProperties();
			}
			else
			{
				containedProperties = new LedgerProperties( props );
			}

		    // Must run after `containedProperties` is assigned, because it reads
		    // `AdditionalProducts` from it to build the first composite child.
		    InitializeCommonCompositeDisplay();

			// Stored last. `InitializeCommonCompositeDisplay` does not use it.
			this.results = results;
		}

		[Browsable( false )]
		public LedgerProperties ContainedProperties
		{
			// Reads through the overridable `GetBaseProperties`, while the setter writes the field
			// directly. Setting it does not rebuild the composite children.
			get { return GetBaseProperties() as LedgerProperties; }
			set { containedProperties = value; }
		}

		[Browsable( false )]
		public JobApplicationStyle JobApplicationStyle
		{
			get { return jobApplicationStyle; }
			set { jobApplicationStyle = value; }
		}

		/// <summary>
		/// Sets the specified Display Properties within the CompositeProperty
		/// collection.  Removes the existing display properties of the 
		/// specified type first.
		/// </summary>
		/// <typeparam name="T">Type of display properties object.</typeparam>
		/// <param name="currentDisplayProperties">Current display properties.</param>
		/// <param name="newDisplayProperties">New display properties.</param>
		/// <returns>The new display properties object.</returns>
		private T SetCompositeProperties<T>( T currentDisplayProperties, T newDisplayProperties ) where T : IDisplayProperties
		{
			// A null current value skips removal, so the first assignment only adds.
			if (currentDisplayProperties != null)
			{
				// Matching is by `DisplayPropertyTypeName`, so every child sharing that type name
				// is removed, not just the instance passed in. The matches are copied into a list
				// first, so removal does not change the sequence being enumerated.
				List<IDisplayProperties> toRemoveProperties = new List<IDisplayProperties>( CompositeProperties.Where( properties => properties.DisplayPropertyTypeName == currentDisplayProperties.DisplayPropertyTypeName ) );
				foreach (IDisplayProperties removeProperties in toRemoveProperties)
				{
					CompositeProperties.Remove( removeProperties );
				}
			}

			// A null new value leaves the type removed and returns null. Assigning null therefore
			// just clears that child.
			if (newDisplayProperties != null)
			{
				CompositeProperties.Add( newDisplayProperties );
			}

			// The caller stores this return value in its backing field, so the field always equals
			// what was added.
			return newDisplayProperties;
		}

		#endregion Construction

		#region Public Methods

		/// <summary>
		/// Initialize all the common properties including those that must appear in the top part of the 
		/// properties editor display.
		/// </summary>
		public void InitializeCommonCompositeDisplay()
		{
			// - must remove all existing children before initializing (also removes the label)
			CompositeProperties.Clear();

			// Set up (specialized) properties for those that can be displayed for TrussAdvanced builds.
			DisplayAdditionalProducts.ProductSpecificationsModifiedHandler updateSelectedAdditionalProductsHandler =
				updatedProductSelection => { containedProperties.AdditionalProducts = updatedProductSelection; };

			// When the user changes the product selection, the handler writes it back into the
			// wrapped properties. The lambda reads `containedProperties` when it runs, not when it
			// is created.
			var displayAdditionalProducts = new DisplayAdditionalProducts( containedProperties.AdditionalProducts,
																			updateSelectedAdditionalProductsHandler,
																			Strings.Text( Strings.ID.Ledger_scheduleStr ),
																			200,
																			100 );
			// After this call the additional products display is the only composite child.
			CompositeProperties.Add( displayAdditionalProducts );
		}
		/// <summary>
		/// Gets the underlying ledger properties.
		/// </summary>
		public override PropertiesBase GetBaseProperties()
		{
		    // Every `ContainedProperties` read in this class goes through here.
		    return containedProperties;
		}

	    [Browsable(false)]
		public override string DisplayPropertyName
		{
            // The same localized ledger name serves as both display name and type name.
            get { return Strings.Text( Strings.ID.Ledger_displayName ); }
		}

		[Browsable( false )]
		public override string DisplayPropertyTypeName
		{
            // `SetCompositeProperties` in any parent composite matches children on this value, so
            // all ledger displays share one type name.
            get { return Strings.Text( Strings.ID.Ledger_displayName ); }
		}

		/// <summary>
		/// Gets the image for the property
		/// </summary>
		/// <returns></returns>
		public override System.Drawing.Image GetDisplayImage()
		{
		    // Loaded from the common image archive by resource name on every call.
		    return ImageArchiveCustom.GetCommonImage( "ledger.inputLedger.ico" ); 
		}

        /// <summary>
/// Represents the current state of the properties being displayed.
/// Useful for validation purposes for extra validation constraints
/// that Actual classes may not be doing.
/// </summary>
[Browsable( false )]
public override DisplayPropertiesState PropertyState
{
	get { return base.PropertyState; }
	set
	{
		// The base state is set first. Then every assignment of `New` or `Modified` gives the
		// wrapped properties a fresh `SchemeID`, even when the state was already `Modified`.
		base.PropertyState = value;
		if (value == DisplayPropertiesState.New || value == DisplayPropertiesState.Modified)
		{
		    ContainedProperties.SchemeID = Guid.NewGuid();
		}
	}
}

        [Browsable( false )]
        public Guid SettingsID { get { return new Guid( "AC4ABDB9-6CE0-46c9-A18C-60D015E15707" ); } }

        [RefreshProperties( RefreshProperties.All )]
        [CategorySortHint( Strings.ID.General_Schemes_Possible_ID, 0 )]
        [SortHint( 0 )]
        [LocDisplayName( Strings.ID.Field_Framing_SchemeUsed_DisplayName )]
        [LocDescription( Strings.ID.Field_Framing_SchemeUsed_Description )]
        [DynamicBrowsable( "ViewedAsProperties" )]
        public StringPicker DisplayLedgerSchemes
        {
            get
            {
                // Works on a copy so the inserted entry never changes `possibleSchemes` itself.
                List<string> possibleSchemeNames = new List<string>( possibleSchemes );
                // Keeps the current scheme selectable even when it is not in the list. For
                // example, possible ["A","B"] with current "C" gives ["C","A","B"] with "C"
                // selected.
                if (!possibleSchemeNames.Contains( containedProperties.SchemeUsed ))
                {
                    possibleSchemeNames.Insert( 0, containedProperties.SchemeUsed );
                }

                return new StringPicker( possibleSchemeNames, containedProperties.SchemeUsed );
            }
            set
            {
                // `as string` turns any non-string data into null, which is then stored as the
                // scheme name.
                containedProperties.SchemeUsed = value.CurrentData as string;
            }
        }

		#endregion Public Methods

		#region New properties

		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Ledger_ledgerCatStr, 1 )]
		[SortHint( 1 )]
		[LocDisplayName( Strings.ID.Ledger_ledgerTypeStr )]
		[LocDescription( Strings.ID.Field_ledger_ledgerType_description )]
		public EnumPicker DisplayLedgerType
		{
			get
			{
				// Only two choices are shown: Generic when the material is generic, otherwise
				// Material.
				return new EnumPicker( IsGenericMaterial ? EntityMaterialType.Generic : EntityMaterialType.Material );
			}
			set
			{
				// Any choice other than Generic stores a non-generic material.
				// `RefreshProperties.All` makes the editor re-read the rows whose visibility
				// depends on this.
				ContainedProperties.IsGenericMaterial = ((EntityMaterialType)((StringPicker)value).CurrentData == EntityMaterialType.Generic);
			}
		}

		/// <summary>
		/// The type of ledger attachment.
		/// </summary>
		[DynamicReadOnly( "!IsAttachmentTypeEditable" )]
		[DynamicBrowsable( "IsAttachmentTypeVisible" )]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Ledger_ledgerCatStr, 1 )]
		[SortHint( 2 )]
		[LocDisplayName( Strings.ID.Ledger_attachmentTypeStr )]
		[LocDescription( Strings.ID.Field_ledger_attachmentType_description )]
		public EnumPicker DisplayAttachmentType
		{
			get
			{
				// Only Interior and Exterior are offered, whatever other values `Attachment` has.
				Enum[] validAttachments = new Enum[ 2 ];
				validAttachments[ 0 ] = Attachment.Interior;
				validAttachments[ 1 ] = Attachment.Exterior;
				return new EnumPicker( ContainedProperties.AttachmentType, validAttachments );
			}
			set
			{
				// Like the other enum setters, it reads the choice through a `StringPicker` cast
				// of the picker value.
				ContainedProperties.AttachmentType = (Attachment)((StringPicker)value).CurrentData;
			}
		}

		/// <summary>
		/// The input method to select for a ledger.
		/// </summary>
		[CategorySortHint( Strings.ID.Ledger_ledgerCatStr, 1 )]
		[SortHint( 3 )]
		[LocDisplayName( Strings.ID.Ledger_inputMethodStr )]
		[LocDescription( Strings.ID.Ledger_inputMethodDescriptionStr )]
		public EnumPicker DisplayInputMethod
		{
			get
			{
				return new EnumPicker( ContainedProperties.SelectedInputMethod );
			}
			set
			{
				// Stores the chosen `LedgerInputType` directly. This row has no visibility or
				// read-only condition.
				ContainedProperties.SelectedInputMethod = (LedgerInputType)((StringPicker)value).CurrentData;
			}
		}


		/// <summary>
		/// True by default. Callers clear it through `IsAttachmentTypeVisible` to hide the
		/// attachment row.
		/// </summary>
		private bool _isAttachmentTypeVisible = true;

		[Browsable( false )]
		public bool IsAttachmentTypeEditable
		{
			get
			{
				// The attachment type is editable only for linked ledgers. Under GarveMex, a
				// ledger linked to a truss is also locked.
				if (ProgramConfiguration.IsCurrentConfiguration( Configuration.GarveMex ))
				{
					return Linked && !IsLinkedToTruss;
				}
				return Linked; 
			}
		}

		[Browsable( false )]
		public bool IsAttachmentTypeVisible
		{
			get { return _isAttachmentTypeVisible; }
			set { _isAttachmentTypeVisible = value; }
		}

		private bool isLinkedToTruss;
		/// <summary>
		/// Determines if this ledger is linked to a truss.
		/// </summary>
		[Browsable(false)]
		public bool IsLinkedToTruss
		{
			// Set by the caller. It is read by both `IsAttachmentTypeEditable` and
			// `IsMaterialEditable`.
			get { return isLinkedToTruss; }
			set { isLinkedToTruss = value; }
		}

		/// <summary>
		/// Specifies whether the dh material is able to be edited based on truss linkages.
		/// </summary>
		[Browsable( false )]
		public bool IsMaterialEditable
		{
			get
			{
				// managed truss linkages
				if (Linked && IsLinkedToTruss &&
					ContainedProperties.AttachmentType != Attachment.Exterior &&
					ApplicationSettings.ApplicationSupportsTrussIntegration)
				{
					// `HasFlag` treats the style as flags, so any style that includes
					// `WebLitePublish` locks the material, whatever else is set. A desktop style
					// locks it only when new jobs use truss integration.
					if (( JobApplicationStyle == JobApplicationStyle.DesktopApplication &&
						  ApplicationSettings.NewJobsUseTrussIntegration ) ||
						 JobApplicationStyle.HasFlag( JobApplicationStyle.WebLitePublish ))
					{
						return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// The member width and depth to display.  Clipboarded when changed.
		/// </summary>
		/// <value>The Design Material Selections to show.</value>
		[DynamicBrowsable( "IsSimpleMaterialBrowsable" )]
		[DynamicReadOnly( "!IsMaterialEditable" )]
		[RefreshProperties( RefreshProperties.Repaint )]
		[CategorySortHint( Strings.ID.Generic, 2 )]
		[SortHint( 2 )]
		[LocDisplayName( Strings.ID.SimpleMaterialSelect )]
		[LocDescription( Strings.ID.SimpleMaterialSelect_Desc )]
		public MaterialPicker Material
		{
			// A new picker is built on every read from the current material and the facility
			// accessor.
			get { return new MaterialPicker( ContainedProperties.Material, FacilityAccessor ); }
			// Rebuilds the selection from the picked material but keeps the current `Plies`, so
			// changing the material does not reset the ply count.
			set { ContainedProperties.Material = DesignMaterialSelection.NewInstance( value.DesignMaterialSelection.ApplicationCategory, value.DesignMaterialSelection, ContainedProperties.Plies ); }
		}

		/// <summary>
		/// The label of the generic material.
		/// </summary>
		[DynamicBrowsable( "BrowsableLabel" )]
		[RefreshProperties( RefreshProperties.Repaint )]
		[CategorySortHint( Strings.ID.Generic, 2 )]
		[SortHint( 2 )]
		[LocDisplayName( Strings.ID.GenericMaterialSelectLabel )]
		[LocDescription( Strings.ID.GenericMaterialSelectLabel_Desc )]
		public string Label
		{
			set
			{
			    // Truncates to `DisplayLabelProperties.MaxLabelTextLength`. A value of that length
			    // or shorter is stored as is. A null value throws on `Length`.
			    if (value.Length > DisplayLabelProperties.MaxLabelTextLength)
			    {
			        label = value.Substring( 0, DisplayLabelProperties.MaxLabelTextLength );
			    }
			    else
			    {
			        label = value;
			    }
				// Set on every assignment, even if the text did not change.
				labelModified = true;
			}
		    get { return label; }
		}
        private string label;

        [Browsable( false )]
		public bool LabelModified
		{
			get { return labelModified; }
			set { labelModified = value; }
		}
		private bool labelModified;
        
		/// <summary>
		/// The dh material width to display.  Clipboarded when changed.
		/// </summary>
		/// <value>The width in internal to floats the members will be displayed in.</value>
		[DynamicBrowsable( "IsGenericMaterial" )]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Generic, 2 )]
		[SortHint( 3 )]
		[LocDisplayName( Strings.ID.ActualWidth )]
		[LocDescription( Strings.ID.ActualWidth_Desc )]
		public Distance Width
		{
			set
			{
				// Ignored unless the material is generic. A new generic instance is then built
				// with the new width and the current depth, weight and ply.
				if (IsGenericMaterial)
				{
					// The cast assumes a generic material's selected instance implements
					// `IUserDefinedMaterial`. If it does not, this throws.
					ContainedProperties.Material = DesignMaterialSelection.NewGenericInstance( MaterialApplicationCategory.Ledgers, value.Value, ContainedProperties.Material.SelectedInstanceMaterial.ActualDepth, ((IUserDefinedMaterial)ContainedProperties.Material.SelectedInstanceMaterial).ProductWeight, ContainedProperties.Material.SelectedMaterialPly );
				}
			}
			// Bounded below by `TolSixteenthInchToInternal` and above by 100 times
			// `TolTwelveInchToInternal`.
			get { return new Distance( ContainedProperties.Material.SelectedInstanceMaterial.ActualWidth, Units.TolSixteenthInchToInternal, Units.TolTwelveInchToInternal * 100 ); }
		}

		/// <summary>
		/// The dh material depth to display.  Clipboarded when changed.
		/// </summary>
		/// <value>The depth in internal to floats the members will be displayed in.</value>
		[DynamicBrowsable( "IsGenericMaterial" )]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Generic, 2 )]
		[SortHint( 4 )]
		[LocDisplayName( Strings.ID.ActualDepth )]
		[LocDescription( Strings.ID.ActualDepth_Desc )]
		public Distance Depth
		{
			set
			{
				if (IsGenericMaterial)
				{
					// Same rebuild as `Width`, but it keeps the current width and replaces the
					// depth.
					ContainedProperties.Material = DesignMaterialSelection.NewGenericInstance( MaterialApplicationCategory.Ledgers, ContainedProperties.Material.SelectedInstanceMaterial.ActualWidth, value.Value, ((IUserDefinedMaterial)ContainedProperties.Material.SelectedInstanceMaterial).ProductWeight, ContainedProperties.Material.SelectedMaterialPly );
				}
			}
			// Uses the same bounds as `Width`.
			get { return new Distance( ContainedProperties.Material.SelectedInstanceMaterial.ActualDepth, Units.TolSixteenthInchToInternal, Units.TolTwelveInchToInternal * 100 ); }
		}

		/// <summary>
		/// The generic dh material ply to display.  Clipboarded when changed.
		/// </summary>
		[DynamicBrowsable( "IsPlyBrowsable" )]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Generic, 2 )]
		[SortHint( 5 )]
		[LocDisplayName( Strings.ID.Ply )]
		[LocDescription( Strings.ID.Ply_Desc )]
		public PlyPicker Ply
		{
			// Keeps the current material and category and takes only the selected ply from the
			// picker.
			set { ContainedProperties.Material = DesignMaterialSelection.NewInstance( containedProperties.Material.ApplicationCategory, containedProperties.Material, value.DesignMaterialSelection.SelectedMaterialPly ); }
			get { return new PlyPicker( ContainedProperties.Material, 3 ); }
		}

		/// <summary>
		/// The dh material to display.  Clipboarded when changed.
		/// </summary>
		[DynamicBrowsable( "!IsGenericMaterial" )]
		[DynamicReadOnly( "!IsMaterialEditable" )]
		[RefreshProperties( RefreshProperties.Repaint )]
		[CategorySortHint( Strings.ID.Generic, 2 )]
		[SortHint( 1 )]
		[LocDisplayName( Strings.ID.AdvancedMaterialSelect )]
		[LocDescription( Strings.ID.AdvancedMaterialSelect_Desc )]
		public DisplayDesignMaterialSelection Material2Display
		{
			// Replaces the whole selection with the one held by the display object.
			set { ContainedProperties.Material = value.ContainedSelection; }
			get
			{
				// GarveMex uses the narrow selection layout. All other configurations use the wide
				// one.
				if (ProgramConfiguration.IsCurrentConfiguration( Configuration.GarveMex ))
				{
					return new DisplayDesignMaterialSelection( ContainedProperties.Material, results, DisplayDesignMaterialSelection.MaterialSelectionDisplayType.NarrowMaterialSelection, FacilityAccessor );
				}
				
				return new DisplayDesignMaterialSelection( ContainedProperties.Material, results, DisplayDesignMaterialSelection.MaterialSelectionDisplayType.WideMaterialSelection, FacilityAccessor );

			}
		}

		/// <summary>
		/// The weight of a generic ledger to display.
		/// </summary>
		[DynamicBrowsable( "IsGenericMaterial" )]
		[RefreshProperties( RefreshProperties.Repaint )]
		[CategorySortHint( Strings.ID.Generic, 2 )]
		[SortHint( 8 )]
		[LocDisplayName( Strings.ID.ActualWeight )]
		[LocDescription( Strings.ID.ActualWeight_Desc )]
		public ForcePerUnitLength Weight
		{
			set
			{
				if (IsGenericMaterial)
				{
					// Keeps width, depth and ply and replaces only the product weight. The set is
					// skipped for non-generic materials.
					ContainedProperties.Material = DesignMaterialSelection.NewGenericInstance( MaterialApplicationCategory.Ledgers, ContainedProperties.Material.SelectedInstanceMaterial.ActualWidth, ContainedProperties.Material.SelectedInstanceMaterial.ActualDepth, value.Value, ContainedProperties.Material.SelectedMaterialPly );
				}
			}
			get
			{
				if (IsGenericMaterial)
				{
					// The `as` cast makes a selected material that is not user-defined fall
					// through to zero instead of throwing.
					IUserDefinedMaterial userDefinedMaterial = ContainedProperties.Material.SelectedInstanceMaterial as IUserDefinedMaterial;
					if (userDefinedMaterial != null)
					{
						// The weight is shown with bounds from 0 to 100 lb/ft, converted to
						// internal units.
						return new ForcePerUnitLength( userDefinedMaterial.ProductWeight, 0f, UnitsFactory.DefaultInstance.ForcePerUnitLengthToInternal( 100f, Units.ForcePerUnitLengthUnits.lb_ft ) );
					}
				}
				// Non-generic materials always show zero weight.
				return new ForcePerUnitLength( 0.0f );
			}
		}

		#region Ledger Wall Spacing
		#region Support Wall Ledger Spacing
		/// <summary>
		/// The default support spacing below the ledger.
		/// </summary>
		[CategorySortHint( Strings.ID.Ledger_defaultSupportSpacingCatStr, 3 )]
		[SortHint( 1 )]
		[LocDisplayName( Strings.ID.Ledger_defaultSupportSpacingWallLabel )]
		[LocDescription( Strings.ID.Ledger_defaultSupportSpacingWallDescription )]
		public Distance DisplayWallDefaultSupportSpacing
		{
			set
			{
				// Stores the raw value. The 300–1000 mm bounds come only from the `Distance` built
				// by the getter.
				containedProperties.WallDefaultSupportSpacing = value.Value;
			}
			get
			{
				// Shares its bounds with the beam spacing row.
				return new Distance( containedProperties.WallDefaultSupportSpacing,
									 _supportMinSpacing,
									 _supportMaxSpacing );
			}
		}
		#endregion Support Wall Ledger Spacing

		#region Support Beam Ledger Spacing
		/// <summary>
		/// The default support spacing below the ledger.
		/// </summary>
		[CategorySortHint( Strings.ID.Ledger_defaultSupportSpacingCatStr, 3 )]
		[SortHint( 5 )]
		[LocDisplayName( Strings.ID.Ledger_defaultSupportSpacingBeamLabel )]
		[LocDescription( Strings.ID.Ledger_defaultSupportSpacingBeamDescription )]
		public Distance DisplayBeamDefaultSupportSpacing
		{
			set
			{
				// Stored separately from the wall spacing, though both use the same bounds.
				containedProperties.BeamDefaultSupportSpacing = value.Value;
			}
			get
			{
				return new Distance( containedProperties.BeamDefaultSupportSpacing,
									 _supportMinSpacing,
									 _supportMaxSpacing );
			}
		}
		#endregion Support Beam Ledger Spacing
		#endregion Ledger Wall Spacing


		[SortHint( 2 )]
		[CategorySortHint( Strings.ID.title_ledger_sloped_ledger_cut, 11 )]
		[LocDisplayName( Strings.ID.label_ledger_start_location_end_cut )]
		[LocDescription( Strings.ID.description_ledger_start_location_end_cut )]
		[DynamicBrowsable( "IsSlopedLedger" )]
		public EnumPicker DisplayStartLocationEndCut
		{
			set
			{
				// The end-cut rows are browsable only while `IsSlopedLedger` is true.
				containedProperties.StartLocationEndCut = (LedgerProperties.EndCut)((StringPicker)value).CurrentData;
			}
			get
			{
				// The Custom choice is offered only when the caller has marked this end as
				// customized.
				return GetEndCutPicker( ContainedProperties.StartLocationEndCut, IsStartLocationEndCutCustomized );
			}
		}
		/// <summary>
		/// Caller-set. It decides whether `GetEndCutPicker` keeps the Custom option for the start
		/// end.
		/// </summary>
		private bool isStartLocationEndCutCustomized;
        [Browsable( false )]
		public bool IsStartLocationEndCutCustomized
		{
			get { return isStartLocationEndCutCustomized; }
			set { isStartLocationEndCutCustomized = value; }
		}

		[SortHint( 4 )]
		[CategorySortHint( Strings.ID.title_ledger_sloped_ledger_cut, 11 )]
		[LocDisplayName( Strings.ID.label_ledger_end_location_end_cut )]
		[LocDescription( Strings.ID.description_ledger_end_location_end_cut )]
		[DynamicBrowsable( "IsSlopedLedger" )]
		public EnumPicker DisplayEndLocationEndCut
		{
			set
			{
				containedProperties.EndLocationEndCut = (LedgerProperties.EndCut)((StringPicker)value).CurrentData;
			}
			get
			{
				return GetEndCutPicker( ContainedProperties.EndLocationEndCut, IsEndLocationEndCutCustomized );
			}
		}

		private bool isEndLocationEndCutCustomized;
		[Browsable( false )]
		public bool IsEndLocationEndCutCustomized
		{
			get { return isEndLocationEndCutCustomized; }
			set { isEndLocationEndCutCustomized = value; }
		}

		[Browsable( false )]
		private EnumPicker GetEndCutPicker( LedgerProperties.EndCut endCut, bool isEndCutCustomized )
		{
			// Starts with every `EndCut` value selected on `endCut`, then prunes the list.
			EnumPicker endPickerValues = new EnumPicker( endCut );

			if (!isEndCutCustomized)
			{
				// Walks backwards so each `RemoveAt` only shifts entries already visited. For
				// example, removing Custom at index 2 of 4 leaves indices 0 and 1 untouched for
				// the rest of the loop.
				for (int i = endPickerValues.Contents.Count - 1; i >= 0; i--)
				{
					if (endPickerValues.Contents[i].data.Equals( LedgerProperties.EndCut.Custom ))
					{
						endPickerValues.RemoveAt( i );
					}
				}
			}

			return endPickerValues;
		}

		[Browsable( false )]
		public bool IsSlopedLedger
		{
			// Drives the `DynamicBrowsable` of both end-cut rows.
			get { return ContainedProperties.SlopedLedger; }
		}


		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Ledger_ledgerJustification, 4 )]
		[SortHint( 1 )]
		[LocDisplayName( Strings.ID.justificationLayoutString )]
		[LocDescription( Strings.ID.ledgerJustificationDescription )]
		public RefSidesJustification LedgerJustification
		{
			get
			{
				// A new justification object is built on every read, using this instance's
				// `alignmentFigure` points.
				RefSidesJustification newJustification = new RefSidesJustification( Locations.ledger, alignmentFigure, "woodLam.jpg", "Daldaren.Shared.Properties.Justification.Images", true, true, true );
				LateralPosition newLedgerLateralPosition = default( LateralPosition );
				// The shown horizontal side is the mirror of the stored one. A stored Left shows
				// as Right, and a stored Right shows as Left.
				if (ContainedProperties.LedgerEdgeJustification == LateralPosition.Left)
				{
					newLedgerLateralPosition = LateralPosition.Right;
				}
				else if (ContainedProperties.LedgerEdgeJustification == LateralPosition.Right)
				{
					newLedgerLateralPosition = LateralPosition.Left;
				}

				MedialPosition newLedgerMedialPosition = default( MedialPosition );
				// Vertical works the same way. A stored InFaceUp shows as OutFaceUp, and the
				// reverse.
				if (ContainedProperties.LedgerType == MedialPosition.InFaceUp)
				{
					newLedgerMedialPosition = MedialPosition.OutFaceUp;
				}
				else if (ContainedProperties.LedgerType == MedialPosition.OutFaceUp)
				{
					newLedgerMedialPosition = MedialPosition.InFaceUp;
				}

				newJustification.horizontalJustification.Position = newLedgerLateralPosition;
				newJustification.verticalJustification.Position = newLedgerMedialPosition;
				return newJustification;
			}
			set
			{
				// Stores the picked positions and then swaps them back, undoing the mirroring in
				// the getter. For example, picking Right stores Left, and reading again shows
				// Right.
				ContainedProperties.LedgerEdgeJustification = value.horizontalJustification.Position;
				ContainedProperties.LedgerType = value.verticalJustification.Position;
				if (ContainedProperties.LedgerEdgeJustification == LateralPosition.Right)
				{
					ContainedProperties.LedgerEdgeJustification = LateralPosition.Left;
				}
				else if (ContainedProperties.LedgerEdgeJustification == LateralPosition.Left)
				{
					ContainedProperties.LedgerEdgeJustification = LateralPosition.Right;
				}

				// The same swap for the vertical position, so InFaceUp and OutFaceUp round-trip
				// through the getter.
				if (ContainedProperties.LedgerType == MedialPosition.InFaceUp)
				{
					ContainedProperties.LedgerType = MedialPosition.OutFaceUp;
				}
				else if (ContainedProperties.LedgerType == MedialPosition.OutFaceUp)
				{
					ContainedProperties.LedgerType = MedialPosition.InFaceUp;
				}
			}
		}

		/// <summary>
		/// Determines whether the ElevationReferenceStyle combo should be editable
		/// </summary>
		private bool isElevationReferenceStyleEditable = true;

		[RefreshProperties( RefreshProperties.All )]
		[DynamicReadOnly( "!IsElevationReferenceStyleEditable" )]
		[DynamicBrowsable( "!HideElevationReferenceStyle" )]
		[CategorySortHint( Strings.ID.Ledger_ledgerElevationsCatStr, 4 )]
		[SortHint( 2 )]
		[LocDisplayName( Strings.ID.Ledger_elevationReferenceStyleDisplayNameStr )]
		[LocDescription( Strings.ID.Ledger_elevationReferenceStyleDescriptionStr )]
		public EnumPicker DisplayElevationReferenceStyle
		{
			get
			{
				// Locked by `IsElevationReferenceStyleEditable` and hidden by
				// `HideElevationReferenceStyle`.
				return new EnumPicker( ContainedProperties.ElevationReferenceStyle );
			}
			set
			{
				ContainedProperties.ElevationReferenceStyle = (ElevationReferenceStyles)((StringPicker)value).CurrentData;
			}
		}

		[Browsable( false )]
		public bool IsElevationReferenceStyleEditable
		{
			// Defaults to true. The caller clears it to make the style row read-only.
			get { return isElevationReferenceStyleEditable; }
			set { isElevationReferenceStyleEditable = value; }
		}

		[Browsable( false )]
		public bool IsElevationReferenceObjectTextSet
		{
			// Controls whether the two level elevation rows are shown.
			get { return ElevationReferenceObjectTextStrings != null; }
		}

		[Browsable( false )]
		public bool IsDisplayElevationReferenceObjectTextEditable
		{
			// Always false, so both text rows that use
			// `!IsDisplayElevationReferenceObjectTextEditable` are always read-only.
			get { return false; }
		}

		[DynamicBrowsable( "ViewedAsProperties" )]
		[DynamicReadOnly( "!IsDisplayElevationReferenceObjectTextEditable" )]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Ledger_ledgerElevationsCatStr, 4 )]
		[SortHint( 3 )]
		[LocDisplayName( Strings.ID.Ledger_elevationReferenceTextStrDisplayNameStr )]
		[LocDescription( Strings.ID.Ledger_elevationReferenceTextStrDescriptionStr )]
		public StringPicker DisplayElevationReferenceObjectText
		{
			get
			{
				// No strings means no picker. Otherwise the first entry is selected.
				if (ElevationReferenceObjectTextStrings == null)
				{
					return null;
				}
				return new StringPicker( ElevationReferenceObjectTextStrings, 0 );
			}
			set
			{
				// Only picking index 1 has an effect. The array shrinks to that one entry and the
				// changed flag is set. For example, ["a","b"] with index 1 picked becomes ["b"].
				// Any other index is ignored.
				if (value.CurrentIndex == 1)
				{
					ElevationReferenceObjectTextStrings = new string[] { ElevationReferenceObjectTextStrings[ 1 ] };
					ElevationReferenceObjectTextStringsChanged = true;
				}
			}
		}

		private string[] elevationReferenceObjectTextStrings = null;
		[Browsable( false )]
		public string[] ElevationReferenceObjectTextStrings
		{
			get { return elevationReferenceObjectTextStrings; }
			set { elevationReferenceObjectTextStrings = value; }
		}

		private bool elevationReferenceObjectTextStringsChanged = false;
		[Browsable( false )]
		public bool ElevationReferenceObjectTextStringsChanged
		{
			// Set only by the setter above, and never cleared in this class. The caller reads and
			// resets it.
			get { return elevationReferenceObjectTextStringsChanged; }
			set { elevationReferenceObjectTextStringsChanged = value; }
		}

		/// <summary>
		/// This is the linked object's text string.  Shown after the Elevation Reference Object Text.
		/// </summary>
		[DynamicBrowsable( "ViewedAsProperties" )]
		[DynamicReadOnly( "!IsDisplayElevationReferenceObjectTextEditable" )]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Ledger_ledgerElevationsCatStr, 4 )]
		[SortHint( 7 )]
		[LocDisplayName( Strings.ID.labelLinkedObjectText )]
		[LocDescription( Strings.ID.descriptionLinkedObjectText )]
		public StringPicker DisplayLinkedObjectText
		{
			get
			{
				// Same pattern as the elevation reference text: null when unset, first entry
				// selected otherwise.
				if (LinkingObjectTextStrings == null)
				{
					return null;
				}
				return new StringPicker( LinkingObjectTextStrings, 0 );
			}
			set
			{
				// Picking index 1 collapses `LinkingObjectTextStrings` to that entry and sets
				// `LinkingObjectTextStringsChanged`. This requires the array to have at least two
				// entries.
				if (value.CurrentIndex == 1)
				{
					LinkingObjectTextStrings = new string[] { LinkingObjectTextStrings[ 1 ] };
					LinkingObjectTextStringsChanged = true;
				}
			}
		}

		private string[] linkingObjectTextStrings = null;
		[Browsable( false )]
		public string[] LinkingObjectTextStrings
		{
			get { return linkingObjectTextStrings; }
			set { linkingObjectTextStrings = value; }
		}

		private bool linkingObjectTextStringsChanged = false;
		[Browsable( false )]
		public bool LinkingObjectTextStringsChanged
		{
			get { return linkingObjectTextStringsChanged; }
			set { linkingObjectTextStringsChanged = value; }
		}

		/// <summary>
		/// Left out of serialization. The `true` initializer runs only when the object is
		/// constructed, so a formatter that skips constructors restores it as false.
		/// </summary>
		[NonSerialized]
		private bool elevationsVisible = true;
		[Browsable( false )]
		public bool ElevationsVisible
		{
			get { return elevationsVisible; }
			set { elevationsVisible = value; }
		}

		[DynamicBrowsable( "ElevationsVisible" )]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Ledger_ledgerElevationsCatStr, 5 )]
		[SortHint( 1 )]
		[LocDisplayName( Strings.ID.startElev )]
		[LocDescription( Strings.ID.description_design_data_start_elev )]
		public Distance DisplayStartElevation
		{
			set
			{
				ContainedProperties.StartElevation = value.Value;
			}
			get
			{
				// Start elevation is bounded to ±100 ft in internal units.
				return new Distance( ContainedProperties.StartElevation, UnitsFactory.DefaultInstance.DistanceToInternal( -100f, Units.LengthUnits.Feet ), UnitsFactory.DefaultInstance.DistanceToInternal( 100f, Units.LengthUnits.Feet ) );
			}
		}

		[DynamicBrowsable( "ElevationsVisible" )]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Ledger_ledgerElevationsCatStr, 5 )]
		[SortHint( 2 )]
		[LocDisplayName( Strings.ID.endElev )]
		[LocDescription( Strings.ID.description_design_data_end_elev )]
		public Distance DisplayEndElevation
		{
			set
			{
				ContainedProperties.EndElevation = value.Value;
			}
			get
			{
				// End elevation has the same ±100 ft bounds as the start.
				return new Distance( ContainedProperties.EndElevation, UnitsFactory.DefaultInstance.DistanceToInternal( -100f, Units.LengthUnits.Feet ), UnitsFactory.DefaultInstance.DistanceToInternal( 100f, Units.LengthUnits.Feet ) );
			}
		}

		/// <summary>
		/// The offset distance setting to use when manipulating this ledger
		/// </summary>
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Ledger_ledgerElevationsCatStr, 5 )]
		[SortHint( 3 )]
		[LocDisplayName( Strings.ID.Ledger_offsetDistanceDisplayNameStr )]
		[LocDescription( Strings.ID.Ledger_offsetDistanceDescriptionStr )]
		public Distance DisplayOffsetDistance
		{
			set
			{
				ContainedProperties.OffsetDistance = value.Value;
			}
			get
			{
				// Offset distance also uses ±100 ft bounds, and it is always browsable.
				return new Distance( ContainedProperties.OffsetDistance, UnitsFactory.DefaultInstance.DistanceToInternal( -100f, Units.LengthUnits.Feet ), UnitsFactory.DefaultInstance.DistanceToInternal( 100f, Units.LengthUnits.Feet ) );
			}
		}

		/// <summary>
		/// The offset method to use to offset this ledger
		/// </summary>
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.Ledger_ledgerElevationsCatStr, 5 )]
		[SortHint( 4 )]
		[LocDisplayName( Strings.ID.Ledger_offsetMethodDisplayNameStr )]
		[LocDescription( Strings.ID.Ledger_offsetMethodDescriptionStr )]
		public EnumPicker DisplayOffsetMethod
		{
			set
			{
				ContainedProperties.OffsetMethod = (OffsetMethods)((StringPicker)value).CurrentData;
			}
			get
			{
				return new EnumPicker( ContainedProperties.OffsetMethod );
			}
		}

		/// <summary>
		/// Set by the caller. It is shown read-only through `DisplayLevelStartElevation`, which has
		/// no setter.
		/// </summary>
		private float levelStartElevation = 0f;
		[Browsable( false )]
		public float LevelStartElevation
		{
			get { return levelStartElevation; }
			set { levelStartElevation = value; }
		}

		[DynamicBrowsable( "IsElevationReferenceObjectTextSet" )]
		[CategorySortHint( Strings.ID.Ledger_ledgerElevationsCatStr, 6 )]
		[SortHint( 1 )]
		[LocDisplayName( Strings.ID.levelStartElev )]
		[LocDescription( Strings.ID.description_levelStartElev )]
		public Distance DisplayLevelStartElevation
		{
			get
			{
				// Built without bounds because the row only displays the value.
				return new Distance( LevelStartElevation );
			}
		}

		/// <summary>
		/// Like the start level elevation, this is supplied by the caller and has no editable
		/// counterpart.
		/// </summary>
		private float levelEndElevation = 0f;
		[Browsable( false )]
		public float LevelEndElevation
		{
			get { return levelEndElevation; }
			set { levelEndElevation = value; }
		}

		[DynamicBrowsable( "IsElevationReferenceObjectTextSet" )]
		[CategorySortHint( Strings.ID.Ledger_ledgerElevationsCatStr, 6 )]
		[SortHint( 2 )]
		[LocDisplayName( Strings.ID.levelEndElev )]
		[LocDescription( Strings.ID.description_design_data_end_level_elev )]
		public Distance DisplayLevelEndElevation
		{
			get
			{
				return new Distance( LevelEndElevation );
			}
		}
		#endregion New properties

        #region IService Properties
        [Browsable(false)]
        public string ServiceLevelDisplayName
        {
            get { return Strings.Text(Strings.ID.Ledger_ServiceLevelDisplayName); }
        }

        [Browsable(false)]
        public string ServiceLevelDescription
        {
            get { return Strings.Text(Strings.ID.Ledger_ServiceLevelDescription); }
        }

        /// <summary>
        /// `DynamicDisplayName` and `DynamicDescription` take their text from the two localized
        /// properties above.
        /// </summary>
        [CategorySortHint(Strings.ID.CategoryServices, 7)]
        [SortHint(1)]
        [DynamicDisplayName("ServiceLevelDisplayName")]
        [DynamicDescription("ServiceLevelDescription")]
        public EnumPicker ServiceLevel
        {
            get
            {
                return new EnumPicker(ContainedProperties.ServiceLevel);
            }
            set
            {
                // The cast to `ServiceLevel` uses the `Lormenix.Design` type written in full.
                ContainedProperties.ServiceLevel = (Lormenix.Design.ServiceLevel)((StringPicker)value).CurrentData;
            }
        }
        #endregion IService Properties

		#region Using outside Source Control

		/// <summary>
		/// Also left out of serialization. Because it starts as true, newly constructed ledgers
		/// count as linked for attachment and material editing.
		/// </summary>
		[NonSerialized]
		private bool linked = true;
		[Browsable( false )]
		public bool Linked
		{
			get { return linked; }
			set { linked = value; }
		}

		[Browsable( false )]
		Guid IPropertiesUsedInSchemedCommands.ID
		{
			// Returns the `SchemeID` that the `PropertyState` setter replaces whenever the state
			// becomes New or Modified.
			get { return containedProperties.SchemeID; }
		}

		[Browsable(false)]
		string IPropertiesUsedInSchemedCommands.SchemeName
		{
			// The same value that `DisplayLedgerSchemes` reads and writes.
			get { return containedProperties.SchemeUsed; }
			set { containedProperties.SchemeUsed = value; }
		}

		#endregion //Using outside Source Control

		/// <summary>
		/// Represents points that will be drawn along the alignment splitter.
		/// </summary>
		private System.Drawing.Point[] alignmentFigure = 
			new System.Drawing.Point[] { new System.Drawing.Point( 0, 0 ),  
				new System.Drawing.Point( 12, 0 ), 
				new System.Drawing.Point( 12, 50 ), 
				new System.Drawing.Point( 12, 0 ), 
				new System.Drawing.Point( 24, 0 ), 
				new System.Drawing.Point( 24, 50 ), 
				new System.Drawing.Point( 0, 50 ) };

	}
}
