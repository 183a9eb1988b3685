/*
 * Holds a list of per-truss-type top chord end detail containers for one chosen entity type group,
 * plus the list of all defined groups to choose from. InitializeDetailSettings builds both lists
 * from EntityTypingUtility's defined groups and creates one container for each Truss-usage
 * subgroup of the current group. After deserialization, CheckForUpdates reconciles the saved
 * containers with the current definitions: names are refreshed, new truss subgroups gain
 * containers, and containers whose subgroup is gone are removed. If the saved group no longer
 * exists, everything is rebuilt from the default group.
 */
using LormeNix.EntityTypes;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class RoofTrussTopChordEndDetailSettings : LormeNix.DisplayProperties.PropertiesBase, IPersist, ISerializable, IDeserializationCallback
	{
		private List<TrussTypeTopChordEndDetailSettings> _containers;

		/// <summary>
		/// Not serialized, so after loading it is rebuilt by CheckForUpdates or
		/// InitializeDetailSettings.
		/// </summary>
		[NonSerialized]
		private ArrayList _entityTypeGroupsList;

		private EntityTypeIdentifier _currentEntityTypeGroup;

		public List<TrussTypeTopChordEndDetailSettings> Containers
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

		public RoofTrussTopChordEndDetailSettings()
		{
			InitializeDetailSettings(null);
		}

		public RoofTrussTopChordEndDetailSettings(RoofTrussTopChordEndDetailSettings props)
		{
			// Containers and the current group are new copies, while the group list receives the
			// source's identifier objects themselves.
			_containers = new List<TrussTypeTopChordEndDetailSettings>();
			_entityTypeGroupsList = new ArrayList();
			foreach (EntityTypeIdentifier item in props.EntityTypeGroupsList)
			{
				new EntityTypeIdentifier(item.EntityTypeName, item.EntityTypeID, item.TypeUsageCategory);
				_entityTypeGroupsList.Add(item);
			}
			foreach (TrussTypeTopChordEndDetailSettings item2 in props.Containers)
			{
				TrussTypeTopChordEndDetailSettings item3 = new TrussTypeTopChordEndDetailSettings(item2);
				_containers.Add(item3);
			}
			_currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName, props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);
		}

		public override void InitializeDefaultValues()
		{
			InitializeDetailSettings(null);
		}

		private void CheckForUpdates()
		{
			// Looks up the saved group by ID, so a renamed group is still found.
			EntityTypeGroup entityTypeGroup = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(CurrentEntityTypeGroup.EntityTypeID);
			if (entityTypeGroup == null)
			{
				InitializeDetailSettings(null);
				return;
			}
			_entityTypeGroupsList = new ArrayList();
			// Repopulates the group list from the current definitions before the containers are
			// reconciled.
			foreach (EntityTypeGroup definedGroup in EntityTypingUtility.GetDefinedEntityTypeGroups())
				_entityTypeGroupsList.Add(new EntityTypeIdentifier(definedGroup.Name, definedGroup.ID, EntityTypeUsageCategory.Unknown));
			bool flag = false;
			int num = 0;
			// Copies the group's current name over the saved one.
			CurrentEntityTypeGroup.EntityTypeName = entityTypeGroup.Name;
			EntityTypeSubGroupCollection subGroups = entityTypeGroup.SubGroups;
			foreach (EntityTypeSubGroup item in subGroups)
			{
				if (item.Usage == EntityTypeUsageCategory.Truss)
				{
					// num counts the group's truss subgroups; after this loop each one has a
					// container, so more containers than num means some are stale.
					num++;
					flag = false;
					EntityTypeIdentifier entityTypeIdentifier = new EntityTypeIdentifier(item.Name, item.ID, item.Usage);
					for (int i = 0; i < Containers.Count; i++)
					{
						TrussTypeTopChordEndDetailSettings trussTypeTopChordEndDetailSettings = Containers[i];
						if (trussTypeTopChordEndDetailSettings.TrussTypeEndDetailIdentifier.EntityTypeID == entityTypeIdentifier.EntityTypeID)
						{
							flag = true;
							// Containers are matched by ID and take the subgroup's current name.
							trussTypeTopChordEndDetailSettings.TrussTypeEndDetailIdentifier.EntityTypeName = entityTypeIdentifier.EntityTypeName;
							break;
						}
					}
					if (!flag)
					{
						TrussTypeTopChordEndDetailSettings trussTypeTopChordEndDetailSettings2 = new TrussTypeTopChordEndDetailSettings(entityTypeIdentifier);
						InitializeDefaultDetailValues(trussTypeTopChordEndDetailSettings2);
						Containers.Add(trussTypeTopChordEndDetailSettings2);
					}
				}
			}
			// Example: with 3 truss subgroups and 4 containers, num is 3 and the pass below
			// removes the container whose ID matches none of them; with 3 containers or fewer,
			// nothing is removed.
			if (Containers.Count <= num)
			{
				return;
			}
			for (int j = 0; j < Containers.Count; j++)
			{
				TrussTypeTopChordEndDetailSettings trussTypeTopChordEndDetailSettings3 = Containers[j];
				flag = false;
				foreach (EntityTypeSubGroup item2 in subGroups)
				{
					if (item2.Usage == EntityTypeUsageCategory.Truss && item2.ID == trussTypeTopChordEndDetailSettings3.TrussTypeEndDetailIdentifier.EntityTypeID)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					Containers.RemoveAt(j);
					// Steps the index back so the element shifted into slot j is checked next.
					j--;
				}
			}
		}

		public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
		{
			// Discards any existing containers and group list before rebuilding.
			_entityTypeGroupsList = new ArrayList();
			_containers = new List<TrussTypeTopChordEndDetailSettings>();
			EntityTypeGroupCollection definedEntityTypeGroups = EntityTypingUtility.GetDefinedEntityTypeGroups();
			if (entTypeG != null)
			{
				_currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
			}
			else
			{
				// Without an explicit group, defaults to the group named Truss End Details, or to
				// the labeling group when no group has that name.
				EntityTypeGroup entityTypeGroup = definedEntityTypeGroups.FindLabelingGroup();
				foreach (EntityTypeGroup item in definedEntityTypeGroups)
				{
					if (item.Name == "Truss End Details")
					{
						entityTypeGroup = item;
						break;
					}
				}
				_currentEntityTypeGroup = new EntityTypeIdentifier(entityTypeGroup.Name, entityTypeGroup.ID, EntityTypeUsageCategory.Unknown);
			}
			foreach (EntityTypeGroup item2 in definedEntityTypeGroups)
			{
				EntityTypeIdentifier entityTypeIdentifier = new EntityTypeIdentifier(item2.Name, item2.ID, EntityTypeUsageCategory.Unknown);
				_entityTypeGroupsList.Add(entityTypeIdentifier);
				// Groups are matched to the current group by name here, and only the Truss-usage
				// subgroups of that group get containers.
				if (!(item2.Name == CurrentEntityTypeGroup.EntityTypeName))
				{
					continue;
				}
				foreach (EntityTypeSubGroup subGroup in item2.SubGroups)
				{
					if (subGroup.Usage == EntityTypeUsageCategory.Truss)
					{
						TrussTypeTopChordEndDetailSettings trussTypeTopChordEndDetailSettings = new TrussTypeTopChordEndDetailSettings(new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage));
						InitializeDefaultDetailValues(trussTypeTopChordEndDetailSettings);
						_containers.Add(trussTypeTopChordEndDetailSettings);
					}
				}
			}
		}

		/// <summary>
		/// Makes no changes, so new containers keep the values their constructor gives them.
		/// </summary>
		private void InitializeDefaultDetailValues(TrussTypeTopChordEndDetailSettings props)
		{
		}

		private RoofTrussTopChordEndDetailSettings(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Runs once the whole object graph has been deserialized, so the containers are
			// available to reconcile.
			CheckForUpdates();
		}
	}
}
