/*
 * Presents roof truss end-cut settings for editing as a composite node, with one child node per
 * truss type. Each constructor builds its own settings object, then InitializeChildDisplaySettings
 * creates a DisplayTrussTypeEndCutSettings for each container and ResetCompositeProperties copies
 * that list into CompositeProperties. Choosing a different entity type group through
 * EntityTypeGroups reinitializes the settings for that group and then rebuilds all children.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

using LormeNix.DisplayProperties;

using Daldaren.LocalizedStrings;
using Daldaren.Shared;
namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayRoofTrussEndCutSettings : CompositeDisplayProperties, IRoofTrussEndCutSettings
	{
		RoofTrussEndCutSettings containedProperties;

		[Browsable(false)]
		public RoofTrussEndCutSettings ContainedProperties
		{
			get
			{
				return containedProperties;
			}
		}

		private ArrayList dispTrussEndCutTypes;
		[Browsable(false)]
		public ArrayList DisplayTrussEndCutTypes
		{
			get { return dispTrussEndCutTypes; }
			set
			{
				// Takes a new list holding the given items, then refreshes CompositeProperties so
				// the composite shows exactly the new children.
				dispTrussEndCutTypes = new ArrayList(value);
				ResetCompositeProperties();
			}
		}

		public DisplayRoofTrussEndCutSettings()
		{
			containedProperties = new RoofTrussEndCutSettings();
			InitializeChildDisplaySettings(containedProperties);
		}

		/// <summary>
		/// dispProps must not be null, because its ContainedProperties is read before the chained
		/// constructor runs.
		/// </summary>
		public DisplayRoofTrussEndCutSettings(DisplayRoofTrussEndCutSettings dispProps)
		: this(dispProps.ContainedProperties)
		{
		}

		public DisplayRoofTrussEndCutSettings(RoofTrussEndCutSettings props)
		{
			if (props == null)
				containedProperties = new RoofTrussEndCutSettings();
			else
			{
				// Builds a new settings object from props rather than keeping the caller's
				// instance.
				containedProperties = new RoofTrussEndCutSettings(props);
			}
			InitializeChildDisplaySettings(containedProperties);
		}

		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		[Browsable(false)]
		public override string DisplayPropertyName => Strings.Text((Strings.ID)(5485));

		[Browsable(false)]
		public override string DisplayPropertyTypeName => Strings.Text((Strings.ID)(14576));

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("toolsNavigator.trussToolbar.ico");
		}

		#region Internal methods

		/// <summary>
		/// Discards the previous children and builds one per container in container order; each
		/// child is given this object as its parent.
		/// </summary>
		private void InitializeChildDisplaySettings(RoofTrussEndCutSettings props)
		{
			dispTrussEndCutTypes = new ArrayList();
			foreach (TrussTypeEndCutSettings trussType in props.Containers)
			{
				DisplayTrussTypeEndCutSettings typeToDisp = new DisplayTrussTypeEndCutSettings(trussType, this);
				if (typeToDisp != null)
					dispTrussEndCutTypes.Add(typeToDisp);
			}

			ResetCompositeProperties();
		}

		/// <summary>
		/// Clears first so children from an earlier group never stay next to the new ones.
		/// </summary>
		private void ResetCompositeProperties()
		{
			CompositeProperties.Clear();
			if (dispTrussEndCutTypes.Count > 0)
			{
				for (int i = 0; i < dispTrussEndCutTypes.Count; ++i)
					CompositeProperties.Add(dispTrussEndCutTypes[i] as DisplayTrussTypeEndCutSettings);
			}
		}
		#endregion Internal methods

		/// <summary>
		/// The ID is first mapped to a subgroup of the current entity type group; Guid.Empty means
		/// no match, and null is returned.
		/// </summary>
		public DisplayTrussTypeEndCutSettings DisplayEndCutType(Guid ID)
		{
			string derivedTypeName;
			Guid foundID = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out derivedTypeName);
			if (foundID != Guid.Empty)
			{
				foreach (DisplayTrussTypeEndCutSettings dtt in CompositeProperties)
				{
					// Returns the first child whose identifier has the mapped ID; null if none
					// does.
					if (dtt.Properties.TrussTypeEndCutIdentifier.EntityTypeID == foundID)
						return dtt;
				}
			}
			return null;
		}

		/// <summary>
		/// Every container whose type name equals typeName is replaced by a new one with the same
		/// identifier and the given props; with no match nothing changes. The display children are
		/// not rebuilt here.
		/// </summary>
		public void UpdateDisplayRoofTrussEndCutSettings(string typeName, EndCutSettingsBase props)
		{
			for (int i = 0; i < ContainedProperties.Containers.Count; ++i)
			{
				TrussTypeEndCutSettings container = ContainedProperties.Containers[i];
				if (container.TrussTypeEndCutIdentifier.EntityTypeName == typeName)
				{
					container = new TrussTypeEndCutSettings(container.TrussTypeEndCutIdentifier,props);
					ContainedProperties.Containers[i] = container;
				}
			}
		}

		[CategorySortHint((Strings.ID)(17233), 10)]
		[LocDisplayName((Strings.ID)(17234)),
		 LocDescription((Strings.ID)(1914)),
		 SortHint(1),
		 RefreshProperties(RefreshProperties.All)]
        public StringPicker EntityTypeGroups
        {
	        // Lists the names of all groups in list order, with the current group's name as the
	        // selected entry.
	        get {
		        ArrayList strList = new ArrayList();
		        for (int i=0; i<ContainedProperties.EntityTypeGroupsList.Count; ++i)
		        {
			        EntityTypeIdentifier eti = (EntityTypeIdentifier)ContainedProperties.EntityTypeGroupsList[i]; 
			        strList.Add(eti.EntityTypeName);
		        }
				return new StringPicker(strList, ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
	        }
	        set {
				string newTypeName = value.CurrentData as string;
				// Picking the group that is already current does nothing, so the children are not
				// rebuilt; a name not in the list also leaves everything unchanged.
				if (ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != newTypeName)
				{
					// Go find the entity type, and set the associated entity type group
					foreach(EntityTypeIdentifier eti in ContainedProperties.EntityTypeGroupsList)
					{
						if (eti.EntityTypeName == newTypeName)
						{
							// The settings must be reinitialized for the new group before the
							// children are rebuilt, because the children are made from its
							// containers.
							ContainedProperties.InitializeEndCutsSettings(eti);
							InitializeChildDisplaySettings(containedProperties);
							return;
						}
					}
				}
			}
        }
    }
}
