/*
 * Keeps the vertical end detail settings for each truss-usage subgroup of one selected entity type
 * group, along with identifiers for every defined group. InitializeDetailSettings rebuilds both
 * lists from the groups that EntityTypingUtility reports. After deserialization, CheckForUpdates
 * reconciles the stored containers with the groups now defined: it refreshes names, adds entries
 * for new truss subgroups and drops entries whose subgroup has disappeared. If the stored group
 * itself no longer exists, CheckForUpdates resets everything to defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using LormeNix.EntityTypes;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
	#region RoofTrussVerticalEndDetailSettings

	/// <summary>
	/// Contains the final assigned display settings used for roof hip or gable trusses.  When no
	/// customer setting is assigned to a truss, this repository provides a source for those display settings.
	/// This will be serilaized with a roof file and must live as long as the files that are serilaized
	/// with the settings.  When you need to modify the settings in any way, you should create a display
	/// settings class that wraps and provides visibility to the settings.
	/// </summary>
	[Serializable]
	public class RoofTrussVerticalEndDetailSettings : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
	{
		private List<TrussTypeVerticalEndDetailSettings> _containers;
		/// <summary>
		/// CheckForUpdates rebuilds this list on both of its paths, so a freshly deserialized
		/// instance always gets a populated list.
		/// </summary>
		[NonSerialized]
		private ArrayList _entityTypeGroupsList;
		/// <summary>
		/// Matched against the defined groups by ID in CheckForUpdates, and by name in
		/// InitializeDetailSettings.
		/// </summary>
		EntityTypeIdentifier _currentEntityTypeGroup;
		
		public List<TrussTypeVerticalEndDetailSettings> Containers
		{
			get
			{
				return _containers;
			}
			set
			{
				_containers = value;
			}
		}

		public ArrayList EntityTypeGroupsList
		{
			get
			{
				return _entityTypeGroupsList;
			}
			set
			{
				_entityTypeGroupsList = value;
			}
		}

		public EntityTypeIdentifier CurrentEntityTypeGroup
		{
			get
			{
				return _currentEntityTypeGroup;
			}
			set
			{
				_currentEntityTypeGroup = value;
			}
		}

		/// <summary>
		/// RoofTrussVerticalEndDetailSettings constructor
		/// </summary>
		public RoofTrussVerticalEndDetailSettings()
		{
			// Passing null makes InitializeDetailSettings choose the default group instead of a
			// given one.
			InitializeDetailSettings(null);
		}

		/// <summary>
		/// props must not be null, because its lists and current group are read directly.
		/// </summary>
		public RoofTrussVerticalEndDetailSettings(RoofTrussVerticalEndDetailSettings props)
		{
			_containers = new List<TrussTypeVerticalEndDetailSettings>();

			_entityTypeGroupsList = new ArrayList();
			foreach (EntityTypeIdentifier entityType in props.EntityTypeGroupsList)
			{
				new EntityTypeIdentifier(entityType.EntityTypeName,	entityType.EntityTypeID, entityType.TypeUsageCategory);
				_entityTypeGroupsList.Add(entityType);
			}
						
			// Each container goes through its own copy constructor, so later edits here do not
			// touch the entries in props.
			foreach (TrussTypeVerticalEndDetailSettings item in props.Containers)
			{
				TrussTypeVerticalEndDetailSettings container = new TrussTypeVerticalEndDetailSettings(item);
				Containers.Add(container);
			}
			// A new identifier is built, so renaming the current group in CheckForUpdates on this
			// copy leaves props unchanged.
			_currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName,
				props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);

		}
		
		/// <summary>
		/// Initializes default settings for the properties
		/// </summary>
		public override void InitializeDefaultValues()
		{
			InitializeDetailSettings(null);
		}

		#region Private Methods

		private void CheckForUpdates()
		{
			// The lookup is by ID, so a group that was renamed is still found. If the group was
			// deleted, all stored containers are discarded and the defaults are rebuilt.
			EntityTypeGroup group = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(CurrentEntityTypeGroup.EntityTypeID);
			if(group == null)
			{
				InitializeDetailSettings(null);
				return;
			}

			_entityTypeGroupsList = new ArrayList();
			foreach(EntityTypeGroup definedGroup in EntityTypingUtility.GetDefinedEntityTypeGroups())
				_entityTypeGroupsList.Add(new EntityTypeIdentifier(definedGroup.Name, definedGroup.ID, EntityTypeUsageCategory.Unknown));

			bool typeFound = false;

			int count = 0;
			// Refreshes the stored name from the defined group, because the ID can stay the same
			// while the name changes.
			CurrentEntityTypeGroup.EntityTypeName = group.Name;

			EntityTypeSubGroupCollection subGroups = group.SubGroups;
			// count ends up as the number of truss-usage subgroups, and every one of them gets a
			// container through a match or an added default.
			foreach(EntityTypeSubGroup subGroup in subGroups)
			{
				if(subGroup.Usage == EntityTypeUsageCategory.Truss)
				{
					count++;
					typeFound = false;
					EntityTypeIdentifier entityType = new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage);
					for(int i = 0; i < Containers.Count; i++)
					{
						TrussTypeVerticalEndDetailSettings container = Containers[i];
						if(container.TrussTypeEndDetailIdentifier.EntityTypeID == entityType.EntityTypeID)
						{
							typeFound = true;
							container.TrussTypeEndDetailIdentifier.EntityTypeName = entityType.EntityTypeName;
							break;
						}
					}
					if(!typeFound)
					{
						TrussTypeVerticalEndDetailSettings newProp = new TrussTypeVerticalEndDetailSettings(entityType);
						InitializeDefaultDetailValues(newProp);
						Containers.Add(newProp);
					}
				}
			}

			// Removal runs only when there are more containers than truss subgroups. Example:
			// stored A and C against subgroups A and B gives A, C, B after adding, so 3 > 2 and C
			// is removed.
			if(Containers.Count > count)
			{
				for(int i = 0; i < Containers.Count; i++)
				{
					TrussTypeVerticalEndDetailSettings container = Containers[i];
					typeFound = false;
					foreach(EntityTypeSubGroup subGroup in subGroups)
					{
						if(subGroup.Usage == EntityTypeUsageCategory.Truss &&
							subGroup.ID == container.TrussTypeEndDetailIdentifier.EntityTypeID)
						{
							typeFound = true;
							break;
						}
					}
					if(!typeFound)
					{
						Containers.RemoveAt(i);
						// Stepping i back rechecks the element that RemoveAt shifted into slot i.
						i--;
					}
				}
			}
		}

		/// <summary>
		/// Replaces both lists outright, so any existing per-type settings are lost. A null
		/// argument selects the default group.
		/// </summary>
		public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
		{
			_entityTypeGroupsList = new ArrayList();
			_containers = new List<TrussTypeVerticalEndDetailSettings>();
			EntityTypeGroupCollection collection = EntityTypingUtility.GetDefinedEntityTypeGroups();
			if(entTypeG != null)
			{
				_currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
			}
			else
			{
				// The labeling group is only a fallback: a group named "Truss End Details" takes
				// precedence when one is defined.
				EntityTypeGroup systemGroup = collection.FindLabelingGroup();
				foreach(EntityTypeGroup search in collection)
				{
					if(search.Name == "Truss End Details")
					{
						systemGroup = search;
						break;
					}
				}
				_currentEntityTypeGroup = new EntityTypeIdentifier(systemGroup.Name, systemGroup.ID, EntityTypeUsageCategory.Unknown);
			}
			foreach(EntityTypeGroup group in collection)
			{
				EntityTypeIdentifier groupIdentifier = new EntityTypeIdentifier(group.Name, group.ID, EntityTypeUsageCategory.Unknown);
				_entityTypeGroupsList.Add(groupIdentifier);
				// The current group is matched by name here. Containers are created for its
				// Truss-usage subgroups only, while every group is added to the group list.
				if(group.Name == CurrentEntityTypeGroup.EntityTypeName)
				{
					foreach(EntityTypeSubGroup subGroup in group.SubGroups)
					{
						if(subGroup.Usage == EntityTypeUsageCategory.Truss)
						{
							TrussTypeVerticalEndDetailSettings prop = new TrussTypeVerticalEndDetailSettings(new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage));
							InitializeDefaultDetailValues(prop);
							_containers.Add(prop);
						}
					}
				}
			}

		}
	
		private void InitializeDefaultDetailValues(TrussTypeVerticalEndDetailSettings props)
		{
		}


		#region Serialization

		/// <summary>
		/// The deserialization constructor hands all field restoring to SerializeHelper.
		/// </summary>
		private RoofTrussVerticalEndDetailSettings(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// Runs once deserialization finishes and brings the restored settings in line with the
		/// entity type groups defined now.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			CheckForUpdates();
		}
		#endregion // Serialization

		#endregion // Private Methods
	}
	#endregion

}
