/*
 * Shows a RoofTrussHeelDetailSettings in a property grid as one child display object per
 * truss-type container, and gives the core per-type heel detail properties. Construction copies
 * the settings and calls InitializeChildDisplaySettings. That method wraps each container in a
 * DisplayTrussTypeHeelDetailSettings linked back to this object, numbers their category sort hints
 * from 1, and rebuilds CompositeProperties from the list. Choosing a different EntityTypeGroups
 * value reinitialises the contained settings for that group and then rebuilds the children.
 * Children write edits back through UpdateDisplayRoofTrussDetailSettings. DetailPropertiesType
 * maps an entity type ID to a child and copies its settings into a new HeelDetailProperties.
 */
using System;
using System.Collections;
using System.Linq;
using System.ComponentModel;
using Daldaren;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;
using LormeNix.EntityTypes;
using LormeNix.Defaults;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.ModeledTruss.Details.Custom;
using LormeNix.ModeledTruss.Interface.Details;
using LormeNix.ModeledTruss.Interface.Details.Custom;
using LormeNix.Settings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayRoofTrussHeelDetailSettings : LormeNix.DisplayProperties.CompositeDisplayProperties, IRoofTrussDetailSettings, LormeNix.Settings.ILibrarySettingsAccessorConsumer
	{
		#region Constructors
		/// <summary>
		/// Builds default settings, then one child per default container.
		/// </summary>
		public DisplayRoofTrussHeelDetailSettings()
		{
			this._containedProperties = new RoofTrussHeelDetailSettings();
			this.InitializeChildDisplaySettings(this.ContainedProperties);
		}

		/// <summary>
		/// The chained constructor copies the source's contained settings. This one then takes over
		/// the source's facility accessor.
		/// </summary>
		public DisplayRoofTrussHeelDetailSettings(DisplayRoofTrussHeelDetailSettings dispProps)
			: this(dispProps.ContainedProperties)
		{
			this.RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
		}

		public DisplayRoofTrussHeelDetailSettings(RoofTrussHeelDetailSettings props)
		{
			// A null props gives default settings. Otherwise the settings are copied, so edits
			// here never reach the caller's object.
			if (null == props)
			{
				this._containedProperties = new RoofTrussHeelDetailSettings();
			}
			else
			{
				this._containedProperties = new RoofTrussHeelDetailSettings(props);
			}
			this.InitializeChildDisplaySettings(this._containedProperties);
		}
		#endregion

		#region Fields
		private RoofTrussHeelDetailSettings _containedProperties = null;
		/// <summary>
		/// Child display objects in the same order as ContainedProperties.Containers.
		/// ResetCompositeProperties mirrors this list into CompositeProperties.
		/// </summary>
		private ArrayList _dispTrussDetailTypes = null;
		/// <summary>
		/// Read by each child's constructor, which copies it only when that child ended up with a
		/// facility accessor.
		/// </summary>
		private ILibrarySettingsAccessor librarySettingsAccessor;
		#endregion

		#region IRoofTrussDetailSettings implementation
		[System.ComponentModel.Browsable(false)]
		public RoofTrussHeelDetailSettings ContainedProperties
		{
			get
			{
				return _containedProperties;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public System.Collections.ArrayList DisplayTrussDetailTypes
		{
			get
			{
				return this._dispTrussDetailTypes;
			}
			set
			{
				// Copies the given list into a new ArrayList, so value must not be null, then
				// rebuilds the composite list from it.
				this._dispTrussDetailTypes = new ArrayList(value);
				this.ResetCompositeProperties();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get
			{
				return this.librarySettingsAccessor;
			}
			set
			{
				this.librarySettingsAccessor = value;
				// Rebuilds the children only when no child list exists yet. Existing children keep
				// whatever library accessor they received when created.
				if (null == this.DisplayTrussDetailTypes)
				{
					this.InitializeChildDisplaySettings(this._containedProperties);
				}
			}
		}
		#endregion

		#region FacilityDependentBase overrides
		protected override void OnFacilitySet()
		{
			base.OnFacilitySet();
			// Passes the new facility accessor on to each child. Every entry must be a
			// DisplayTrussTypeHeelDetailSettings, or the foreach cast throws.
			if (null != this.DisplayTrussDetailTypes && this.DisplayTrussDetailTypes.Count > 0)
			{
				foreach(DisplayTrussTypeHeelDetailSettings dprops in this.DisplayTrussDetailTypes)
				{
					dprops.RecursivelySetFacilityAccessor(this.FacilityAccessor);
				}
			}
		}
		#endregion

		#region IDisplayProperties implementation
		public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
		{
			return this.ContainedProperties;
		}

		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text(Strings.ID.TruststyleHeel);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.TruststyleHeel);
			}
		}
		#endregion

		#region DisplayRoofTrussDetailSettings - static definitions/methods
		/// <summary>
		/// Creates the display settings for all configured truss types of the given properties
		/// and makes them the composite properties of this instance.
		/// </summary>
		private void InitializeChildDisplaySettings(RoofTrussHeelDetailSettings props)
		{
			// Replaces the child list on every call, so the previous children are dropped.
			_dispTrussDetailTypes = new ArrayList();
			// Sort hints follow container order starting at 1. For example, three containers get
			// hints 1, 2 and 3.
			int iSortHint = 1; // for our TrussType for L&R Heel groups
			foreach (TrussTypeHeelDetailSettings settings in props.Containers)
			{
				DisplayTrussTypeHeelDetailSettings dSettings = new DisplayTrussTypeHeelDetailSettings(settings, this);
				if (null != dSettings)
				{
					dSettings.CategorySortHint = iSortHint;
					// The child rebuilds its own composite list only after its sort hint is set.
					dSettings.ResetCompositeProperties();
					this._dispTrussDetailTypes.Add(dSettings);
					iSortHint++;
				}
			}
			// Rebuilds this object's composite list once the child list is complete.
			ResetCompositeProperties();
		}
		private void ResetCompositeProperties()
		{
			// Clears the list first, then adds the children in order. The as cast yields null for
			// any entry of another type.
			this.CompositeProperties.Clear();
			if (this.DisplayTrussDetailTypes.Count > 0)
			{
				for (int i=0; i < DisplayTrussDetailTypes.Count; i++)
				{
					this.CompositeProperties.Add(this.DisplayTrussDetailTypes[i] as DisplayTrussTypeHeelDetailSettings);
				}
			}

		}
		#endregion

		public DisplayTrussTypeHeelDetailSettings DisplayDetailType(Guid ID)
		{
			string dontCare;
			// Looks for ID as a subgroup of the current entity type group. Only a non-empty result
			// is matched against the children's identifiers.
			Guid subID = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out dontCare);
			if (subID != Guid.Empty)
			{
				// First see if specified ID is a Subgroup ID
				foreach (DisplayTrussTypeHeelDetailSettings settings in this.CompositeProperties)
				{
					if (settings.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == subID)
					{
						return settings;
					}
				}
			}
			// Falls back to the first child of that type when ID is not a subgroup or no child
			// matches. For example, an ID from another group returns the first truss type's
			// settings. The result is null only when there are no children.
			return this.CompositeProperties.Filter<DisplayTrussTypeHeelDetailSettings>(true).FirstOrDefault();
		}

		// This is the function called by the core to get the current truss detail properties during calculation of the truss
		public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
		{
			// Called by the core during truss calculation. It returns a new HeelDetailProperties
			// each time, or null when no child exists.
			DisplayTrussTypeHeelDetailSettings dispDetailProps = this.DisplayDetailType(entityTypeID);

			if (null != dispDetailProps)
			{
				TrussTypeHeelDetailSettings settings = dispDetailProps.Properties;
				HeelDetailProperties props = new HeelDetailProperties(settings);
				props.EndDetailType = settings.EndDetailType;
				// Custom detail data is rebuilt only for the Custom type, and only when both the
				// data and its info are present. Otherwise it is left as the constructor set it.
				if (props.EndDetailType == HeelDetailTypes.Custom)
				{
					if (null != settings.CustomDetailData && null != settings.CustomDetailData.CustomDetailInfo)
					{
						props.CustomDetailData = CustomTrussDetailData.NewInstance(settings.CustomDetailData.DetailName, settings.CustomDetailData.CustomDetailInfo);
					}
				}
				props.OffsetDistance = settings.OffsetDistance;
				props.OffsetFrom = settings.OffsetFrom;
				props.ExtendVertical = settings.ExtendVertical;
				props.IncludeWeb = settings.IncludeWeb;
				props.NonEndVerticalHeelType = settings.NonEndVerticalHeelType;
				props.SliderLength = settings.SliderLength;
				props.ReductionDistance = settings.ReductionDistance;
				// Each material goes through NewInstance, and a null material stays null.
				props.SliderMaterial = (null == settings.SliderMaterial ? null : Daldaren.Materials.NonDesignMaterialSelection.NewInstance(settings.SliderMaterial));
				props.WedgeMaterial = (null == settings.WedgeMaterial ? null : Daldaren.Materials.NonDesignMaterialSelection.NewInstance(settings.WedgeMaterial));
				props.EndMemberMaterial = (null == settings.EndMemberMaterial ? null : Daldaren.Materials.NonDesignMaterialSelection.NewInstance(settings.EndMemberMaterial));
				props.LegMethod = settings.LegMethod;
				props.UseFourSidedWedge = settings.UseFourSidedWedge;
				props.BoxGutterDepth = settings.BoxGutterDepth;
				props.BoxGutterWidth = settings.BoxGutterWidth;
				props.ParapetHeight = settings.ParapetHeight;
				props.RunDiagonalWebThrough = settings.RunDiagonalWebThrough;
				props.PlaceBoxGutterFillerWeb = settings.PlaceBoxGutterFillerWeb;

				return props;
			}
			return null;
		}

		public void UpdateDisplayRoofTrussDetailSettings(string typeName, EndDetailSettingsBase props)
		{
			// Finds the first container whose entity type name equals typeName and replaces it
			// with a new container built from its identifier and props. If props is not a
			// HeelDetailSettings, the cast yields null. If no name matches, nothing changes.
			for (int i=0; i < this.ContainedProperties.Containers.Count; i++)
			{
				TrussTypeHeelDetailSettings settings = this.ContainedProperties.Containers[i];
				if (settings.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
				{
					settings = new TrussTypeHeelDetailSettings(settings.TrussTypeEndDetailIdentifier, props as HeelDetailSettings);
					this.ContainedProperties.Containers[i] = settings;
					return;
				}
			}

		}

		#region Display properties
		/// <summary>
		/// Gets or sets the selected entity type group.
		/// </summary>
		[LocDisplayName(Strings.ID.EntityTypingGroupDispName)]
		[CategorySortHint(Strings.ID.CsTrussDetailSettingsName, 0)]
		[LocDescription(Strings.ID.EntityTypingGroupDispDescription)]
		[SortHint(1)]
		[RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		public LormeNix.DisplayProperties.StringPicker EntityTypeGroups
		{
			get
			{
				// The options are the group names in EntityTypeGroupsList order, and the current
				// group's name is preselected.
				ArrayList tType = new ArrayList();
				for(int i=0; i < this.ContainedProperties.EntityTypeGroupsList.Count; i++)
				{
					EntityTypeIdentifier eType = (EntityTypeIdentifier)this.ContainedProperties.EntityTypeGroupsList[i];
					tType.Add(eType.EntityTypeName);
				}

				return new LormeNix.DisplayProperties.StringPicker(tType, this.ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
			}
			set
			{
				// A CurrentData that is not a string gives null. Picking the current group's name
				// again does nothing.
				string val = value.CurrentData as string;
				if (this.ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != val)
				{
					foreach(EntityTypeIdentifier eType in this.ContainedProperties.EntityTypeGroupsList)
					{
						if (eType.EntityTypeName == val)
						{
							// Rebuilds every container with defaults for the chosen group, then
							// replaces all children. The first group with that name wins, and an
							// unknown name changes nothing.
							this.ContainedProperties.InitializeDetailSettings(eType);
							this.InitializeChildDisplaySettings(this.ContainedProperties);
							return;
						}
					}
				}
			}
		}
		#endregion
	}
}
