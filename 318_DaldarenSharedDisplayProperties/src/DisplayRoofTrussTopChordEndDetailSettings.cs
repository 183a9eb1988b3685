/*
 * Presents roof truss top chord end detail settings as a property grid, with one child entry per
 * truss type in the chosen entity type group. The contained model holds one container per truss
 * type. InitializeChildDisplaySettings turns each container into a
 * DisplayTrussTypeTopChordEndDetailSettings with this object as parent and numbers them, and
 * ResetCompositeProperties mirrors that list into CompositeProperties. Choosing another group
 * through EntityTypeGroups reinitializes the model and rebuilds the children. Lookups by ID go
 * through the composite collection, and UpdateDisplayRoofTrussDetailSettings replaces the matching
 * container in the model.
 */
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayRoofTrussTopChordEndDetailSettings : CompositeDisplayProperties, IRoofTrussDetailSettings, ILibrarySettingsAccessorConsumer
	{
		private RoofTrussTopChordEndDetailSettings _containedProperties;

		private ArrayList _dispTrussDetailTypes;

		private ILibrarySettingsAccessor _librarySettingsAccessor;

		[Browsable(false)]
		public RoofTrussTopChordEndDetailSettings ContainedProperties => _containedProperties;

		[Browsable(false)]
		public ArrayList DisplayTrussDetailTypes
		{
			get
			{
				return _dispTrussDetailTypes;
			}
			set
			{
				// Stores a copy of the given list, then refreshes CompositeProperties so the grid
				// shows the new children.
				_dispTrussDetailTypes = new ArrayList(value);
				ResetCompositeProperties();
			}
		}

		public DisplayRoofTrussTopChordEndDetailSettings()
		{
			_containedProperties = new RoofTrussTopChordEndDetailSettings();
			InitializeChildDisplaySettings(_containedProperties);
		}

		public DisplayRoofTrussTopChordEndDetailSettings(DisplayRoofTrussTopChordEndDetailSettings dispProps)
			: this(dispProps.ContainedProperties)
		{
			RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
		}

		public DisplayRoofTrussTopChordEndDetailSettings(RoofTrussTopChordEndDetailSettings props)
		{
			if (props == null)
			{
				_containedProperties = new RoofTrussTopChordEndDetailSettings();
			}
			else
			{
				_containedProperties = new RoofTrussTopChordEndDetailSettings(props);
			}
			InitializeChildDisplaySettings(_containedProperties);
		}

		[Browsable(false)]
		public ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get
			{
				return _librarySettingsAccessor;
			}
			set
			{
				_librarySettingsAccessor = value;
				// Rebuilds the child displays only when no child list exists yet.
				if (DisplayTrussDetailTypes == null)
				{
					InitializeChildDisplaySettings(_containedProperties);
				}
			}
		}

		protected override void OnFacilitySet()
		{
			base.OnFacilitySet();
			// Passes the facility accessor to each child through RecursivelySetFacilityAccessor;
			// with no children there is nothing to pass on.
			if (DisplayTrussDetailTypes == null || DisplayTrussDetailTypes.Count <= 0)
			{
				return;
			}
			foreach (DisplayTrussTypeTopChordEndDetailSettings displayTrussDetailType in DisplayTrussDetailTypes)
			{
				displayTrussDetailType.RecursivelySetFacilityAccessor(FacilityAccessor);
			}
		}

		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		[Browsable(false)]
		public override string DisplayPropertyName => Strings.Text(Strings.ID.IDS_DisplayPropertyRoofTrussDetailSettings);

		[Browsable(false)]
		public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.IDS_DisplayPropertyRoofTrussDetailSettings);

		private void InitializeChildDisplaySettings(RoofTrussTopChordEndDetailSettings props)
		{
			_dispTrussDetailTypes = new ArrayList();
			// Sort hints start at 1 and follow container order, so three containers get hints 1, 2
			// and 3.
			int num = 1;
			foreach (TrussTypeTopChordEndDetailSettings container in props.Containers)
			{
				DisplayTrussTypeTopChordEndDetailSettings displayTrussTypeTopChordEndDetailSettings = new DisplayTrussTypeTopChordEndDetailSettings(container, this);
				if (displayTrussTypeTopChordEndDetailSettings != null)
				{
					displayTrussTypeTopChordEndDetailSettings.CategorySortHint = num;
					_dispTrussDetailTypes.Add(displayTrussTypeTopChordEndDetailSettings);
					num++;
				}
			}
			// The composite collection must be refreshed after the list is replaced, or the grid
			// would keep showing the old children.
			ResetCompositeProperties();
		}

		/// <summary>
		/// Empties CompositeProperties and re-adds each entry of DisplayTrussDetailTypes in order,
		/// so repeated calls leave no duplicates.
		/// </summary>
		private void ResetCompositeProperties()
		{
			((DisplayPropertiesCollection)base.CompositeProperties).Clear();
			if (DisplayTrussDetailTypes.Count > 0)
			{
				for (int i = 0; i < DisplayTrussDetailTypes.Count; i++)
				{
					((DisplayPropertiesCollection)base.CompositeProperties).Add(DisplayTrussDetailTypes[i] as DisplayTrussTypeTopChordEndDetailSettings);
				}
			}
		}

		public DisplayTrussTypeTopChordEndDetailSettings DisplayDetailType(Guid ID)
		{
			string detailName = string.Empty;
			// Resolves the ID to a subgroup of the current entity type group; the subgroup name it
			// returns is not used.
			Guid guid = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out detailName);
			if (guid != Guid.Empty)
			{
				foreach (DisplayTrussTypeTopChordEndDetailSettings compositeProperty in (DisplayPropertiesCollection)base.CompositeProperties)
				{
					if (compositeProperty.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == guid)
					{
						return compositeProperty;
					}
				}
			}
			// Reached when the ID resolves to nothing or no child has that subgroup ID; returns
			// the first browsable child, or null when there is none.
			return ((DisplayPropertiesCollection)base.CompositeProperties).Filter<DisplayTrussTypeTopChordEndDetailSettings>(onlyShowBrowsable: true).FirstOrDefault();
		}

		/// <summary>
		/// Returns a new RoofTopChordEndDetailProperties built from the matching child's settings
		/// with its three detail fields copied, or null when DisplayDetailType finds no child.
		/// </summary>
		public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
		{
			DisplayTrussTypeTopChordEndDetailSettings displayTrussTypeTopChordEndDetailSettings = DisplayDetailType(entityTypeID);
			if (displayTrussTypeTopChordEndDetailSettings != null)
			{
				TrussTypeTopChordEndDetailSettings properties = displayTrussTypeTopChordEndDetailSettings.Properties;
				return new RoofTopChordEndDetailProperties(properties)
				{
					BottomChordEndDetailType = properties.BottomChordEndDetailType,
					TopChordEndDetailType = properties.TopChordEndDetailType,
					EndVerticalOffset = properties.EndVerticalOffset
				};
			}
			return null;
		}

		public void UpdateDisplayRoofTrussDetailSettings(string typeName, EndDetailSettingsBase props)
		{
			for (int i = 0; i < ContainedProperties.Containers.Count; i++)
			{
				TrussTypeTopChordEndDetailSettings trussTypeTopChordEndDetailSettings = ContainedProperties.Containers[i];
				// Matches on entity type name rather than ID, and only the first match is
				// replaced.
				if (trussTypeTopChordEndDetailSettings.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
				{
					// Builds a new container around the existing identifier; props is cast with
					// as, so a props of another type is passed in as null.
					trussTypeTopChordEndDetailSettings = new TrussTypeTopChordEndDetailSettings(trussTypeTopChordEndDetailSettings.TrussTypeEndDetailIdentifier, props as TopChordEndDetailSettings);
					ContainedProperties.Containers[i] = trussTypeTopChordEndDetailSettings;
					break;
				}
			}
		}

		[LocDisplayName(Strings.ID.IDS_DisplayPropRoofEntityTypeGroupLayout)]
		[CategorySortHint(Strings.ID.IDS_DisplayCategoryMain, 0)]
		[LocDescription(Strings.ID.IDS_DisplayPropProfilesProfileSettingsPrimaryEntityType)]
		[SortHint(1)]
		[RefreshProperties(RefreshProperties.All)]
		public StringPicker EntityTypeGroups
		{
			get
			{
				// Offers every group name, with the current group's name selected.
				ArrayList arrayList = new ArrayList();
				for (int i = 0; i < ContainedProperties.EntityTypeGroupsList.Count; i++)
				{
					EntityTypeIdentifier entityTypeIdentifier = (EntityTypeIdentifier)ContainedProperties.EntityTypeGroupsList[i];
					arrayList.Add(entityTypeIdentifier.EntityTypeName);
				}
				return new StringPicker(arrayList, ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
			}
			set
			{
				string text = value.CurrentData as string;
				// Picking the name that is already selected does nothing, so the model and
				// children are not rebuilt needlessly.
				if (ContainedProperties.CurrentEntityTypeGroup.EntityTypeName == text)
				{
					return;
				}
				// A name not in the list leaves everything unchanged; a match reloads the model
				// for that group and rebuilds the child displays, and RefreshProperties.All makes
				// the grid re-read all properties.
				foreach (EntityTypeIdentifier entityTypeGroups in ContainedProperties.EntityTypeGroupsList)
				{
					if (entityTypeGroups.EntityTypeName == text)
					{
						ContainedProperties.InitializeDetailSettings(entityTypeGroups);
						InitializeChildDisplaySettings(ContainedProperties);
						break;
					}
				}
			}
		}
	}
}
