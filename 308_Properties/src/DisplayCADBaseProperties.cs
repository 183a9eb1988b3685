/*
 * Wraps a CADBaseProperties for a property grid, exposing reference side, Z elevation, elevation
 * mode and color and line style as display values sorted by category and sort hints. Edits to
 * reference side and style replace the wrapped object with one from NewReferenceSide or
 * NewColorLineStyle. Elevation and mode are written into the wrapped object in place and recorded
 * in BaseZElevationUpdated and ElevationModeUpdated. Additional products are shown through a
 * DisplayAdditionalProducts child whose callback writes selections back. GetBaseProperties returns
 * whichever wrapped instance is current after these edits.
 */
using System;
using System.ComponentModel;
using DisplayPropertiesStrings = LormeNix.DisplayProperties.Strings;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Commands;
using Daldaren.Shared.DisplayProperties.ElementLibrary;
using Daldaren.Shared.DisplayProperties.LibraryItems;
using Daldaren.Shared.DisplayProperties.Toolbox;
using Daldaren.Shared.Utility;
using static Daldaren.Shared.Units;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.Components;
using Daldaren.Shared.Components.Panels.PanelOptions;
using Daldaren.Shared.Licensing;
using Daldaren.Shared.Properties.CADTools;
using Daldaren.Shared.Services;
using Daldaren.Shared.Services.OSGrip;
using Daldaren.Shared.Services.OSGrip.WebRequestFramework;
using Daldaren.Shared.Services.GetSpanServices;
using Daldaren.Shared.Services.Logging.ServiceLoggers;

namespace Properties
{
	public abstract class DisplayCADBaseProperties : CompositeDisplayProperties, ICadDisplayElementProperties, ICadDisplayProperties
	{
		/// <summary>
		/// Replaced rather than mutated on reference-side and style edits, and returned by
		/// GetBaseProperties.
		/// </summary>
		private CADBaseProperties _containedBaseProperties;
		private ProductSpecificationCollection _additionalProducts;

		private ILibrarySettingsAccessor _librarySettingsAccessor;

		/// <summary>
		/// Set only by the Z elevation and mode setters below; nothing in this class resets them.
		/// </summary>
		private bool baseZElevationUpdated;
		private bool elevationModeUpdated;

	    private readonly bool _isEditing;

		public abstract Daldaren.Shared.DisplayProperties.ElementLibrary.ElementObjectType ElementType { get; }
		public abstract DisplayCADBaseProperties Copy();

		[Browsable(false)]
		public CADBaseProperties ContainedBaseProperties
		{
			get { return _containedBaseProperties; }
			set { _containedBaseProperties = value; }
		}

		[Browsable(false)]
		public ProductSpecificationCollection AdditionalProducts
		{
			get { return _additionalProducts; }
			// Every assignment, including the one from the products panel callback, goes through
			// ProductSpecificationCollection.New.
			set { _additionalProducts = ProductSpecificationCollection.New(value); }
		}

		/// <summary>
		/// Both flags default to true and are named as strings in the DynamicBrowsable and
		/// DynamicReadOnly attributes of DisplayReferenceSide, so those strings must match these
		/// property names.
		/// </summary>
		private bool _allowElevationRefPropBrowsable = true;
		[Browsable(false)]
		public bool AllowElevationRefPropBrowsable
		{
			get { return _allowElevationRefPropBrowsable; }
			set { _allowElevationRefPropBrowsable = value; }
		}

		private bool _allowElevationRefPropReadOnly = true;
		[Browsable(false)]
		public bool AllowElevationRefPropReadOnly
		{
			get { return _allowElevationRefPropReadOnly; }
			set { _allowElevationRefPropReadOnly = value; }
		}

		[Browsable(false)]
		public virtual ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get { return _librarySettingsAccessor; }
			set { _librarySettingsAccessor = value; }
		}

		[Browsable(false)]
		public bool BaseZElevationUpdated
		{
			get { return baseZElevationUpdated; }
			set { baseZElevationUpdated = value; }
		}

		[Browsable(false)]
		public bool ElevationModeUpdated
		{
			get { return elevationModeUpdated; }
			set { elevationModeUpdated = value; }
		}

		[Browsable(false)]
		public bool IsEditing
		{
			get { return _isEditing; }
		}

		/// <summary>
		/// Intitialize from existing properties.
		/// </summary>
		/// <param name="otherProps"></param>
		public DisplayCADBaseProperties(DisplayCADBaseProperties otherProps)
			: this(otherProps.ContainedBaseProperties, otherProps.AdditionalProducts, otherProps.IsEditing)
		{
			// The two Updated flags are not copied, so a copy starts with both false.
			_allowElevationRefPropBrowsable = otherProps._allowElevationRefPropBrowsable;
			_allowElevationRefPropReadOnly = otherProps._allowElevationRefPropReadOnly;
			LibrarySettingsAccessor = otherProps.LibrarySettingsAccessor;
		}

		/// <summary>
		/// Full properties constructor.
		/// </summary>
		/// <param name="properties"></param>
		/// <param name="additionalProducts"></param>
		/// <param name="isEditing"></param>
		public DisplayCADBaseProperties(CADBaseProperties properties, ProductSpecificationCollection additionalProducts, bool isEditing)
		{
			// Stores the result of Copy() rather than the argument; what Copy returns depends on
			// the subclass.
			_containedBaseProperties = properties.Copy();
			_additionalProducts = ProductSpecificationCollection.New(additionalProducts);
			_isEditing = isEditing;

			// SetupCompositeDisplay is virtual and called from here, so an override runs before
			// any derived constructor body and sees that class's fields still unset.
			SetupCompositeDisplay();
		}

		protected virtual void SetupCompositeDisplay()
		{
			// Clearing first lets a repeated call rebuild the list without duplicating the
			// products panel.
			CompositeProperties.Clear();

			var updateProduct = new DisplayAdditionalProducts.ProductSpecificationsModifiedHandler(updatedProductSelections =>
			{
				AdditionalProducts = updatedProductSelections;
			});

			DisplayAdditionalProducts additionalProducts = new DisplayAdditionalProducts(AdditionalProducts, updateProduct, null, 100, 100);
			CompositeProperties.Add(additionalProducts);
		}

		#region Index: 0 - CommonAttributes

		[CategorySortHint(Strings.ID.CommonAttributes, 0)]
		[SortHint(10)]
		[LocDisplayName(Strings.ID.ContainingComponent_ReferenceSidePropDisplay)]
		[LocDescription(Strings.ID.ContainingComponent_ReferenceSidePropDescription)]
		[DynamicReadOnly("!AllowElevationRefPropReadOnly")]
		[DynamicBrowsable("AllowElevationRefPropBrowsable")]
		public EnumPicker DisplayReferenceSide
		{
			get
			{
				return new EnumPicker(_containedBaseProperties.ReferenceSide);
			}
			set
			{
				// ReferenceSide is readonly on the wrapped object, so a new object replaces the
				// stored one.
				_containedBaseProperties = _containedBaseProperties.NewReferenceSide((CadElevationReferenceSide)value.CurrentData);
			}
		}

		#endregion

		#region Index: 6 - PlacementSettings

		[Browsable(false)]
		public bool PlacementSettingsBrowsable
		{
			get
			{
                // True only for Product elements while editing; both placement properties below
                // use it.
                return ElementType == ElementObjectType.Product && IsEditing;
			}
		}

		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.PlacementSettings, 6)]
		[SortHint(10)]
		[DynamicBrowsable("PlacementSettingsBrowsable")]
		[LocDisplayName(Strings.ID.PlacementSettings_DisplayZElevation)]
		[LocDescription(Strings.ID.PlacementSettings_DisplayZElevation_Description)]
		public Distance DisplayZElevation
		{
			get
			{
				return new Distance(_containedBaseProperties.BaseZElevation);
			}
			set
			{
				// Written into the wrapped object in place, unlike side and style, then recorded
				// through BaseZElevationUpdated.
				_containedBaseProperties.BaseZElevation = value.Value;
				BaseZElevationUpdated = true;
			}
		}

		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.PlacementSettings, 6)]
		[SortHint(20)]
		[DynamicBrowsable("PlacementSettingsBrowsable")]
		[LocDisplayName(Strings.ID.PlacementSettings_DisplayZElevationMode)]
		[LocDescription(Strings.ID.PlacementSettings_DisplayZElevationMode_Description)]
		public EnumPicker DisplayZElevationMode
		{
			get
			{
				return new EnumPicker(_containedBaseProperties.ElevationMode);
			}
			set
			{
				_containedBaseProperties.ElevationMode = ((CADElevationMode)value.CurrentData);
				ElevationModeUpdated = true;
			}
		}

		#endregion

		#region Index: 20 - Appearance

		[CategorySortHint(Strings.ID.Appearance, 20)]
		[LocDisplayName(Strings.ID.DisplayColorLineStyle)]
		[LocDescription(Strings.ID.DisplayColorLineStyle_Description)]
		[SortHint(10)]
		public DisplayColorLineStyle DisplayColorLineStyle
		{
			get
			{
				return new DisplayColorLineStyle(_containedBaseProperties.ColorLineStyle);
			}
			set
			{
				// Takes value.InternalStyle and, like the reference-side setter, replaces the
				// wrapped object.
				_containedBaseProperties = _containedBaseProperties.NewColorLineStyle(value.InternalStyle);
			}
		}

		#endregion
		public override PropertiesBase GetBaseProperties()
		{
			return _containedBaseProperties;
		}
	}
}
