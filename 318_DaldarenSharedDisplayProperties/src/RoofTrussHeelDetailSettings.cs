/*
 * Holds heel detail settings for each truss subgroup of one entity type group. Containers has one
 * TrussTypeHeelDetailSettings per Truss-usage subgroup of CurrentEntityTypeGroup, and
 * EntityTypeGroupsList names every defined group. InitializeDetailSettings rebuilds both lists
 * from the defined groups. When called with null, it picks the group named "Truss End Details", or
 * else the labeling group. After deserialization, CheckForUpdates reconciles the stored containers
 * with the current definitions. It renames entries, adds subgroups that are missing and drops ones
 * that no longer exist, or reinitialises everything if the group itself is gone.
 * UpdateRoofDetailProperties applies one non-end vertical heel type to every container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Shared;
using LormeNix.EntityTypes;
using LormeNix.Defaults;
using LormeNix.ModeledTruss.Interface.Details;
using LormeNix.ModeledTruss.Interface.Details.Custom;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class RoofTrussHeelDetailSettings : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.Properties.IRoofDetailProperties, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IDeserializationCallback
	{
		#region Private instance variables

		/// <summary>
		/// One entry per Truss subgroup of the current group, in subgroup order at initialisation.
		/// Subgroups found later are appended.
		/// </summary>
		private List<TrussTypeHeelDetailSettings> _containers = null;
		/// <summary>
		/// Not serialized; it is rebuilt when InitializeDetailSettings or CheckForUpdates runs.
		/// </summary>
		[NonSerialized]
		private ArrayList _entityTypeGroupsList = null;
		/// <summary>
		/// Its ID is what CheckForUpdates uses to find the group again after deserialization.
		/// </summary>
		private EntityTypeIdentifier _currentEntityTypeGroup = null;

		#endregion

		public List<TrussTypeHeelDetailSettings> Containers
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

		//Entity Type ID will be set to the EntityTypeGroup ID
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


		#region PropertiesBase overrides
		public RoofTrussHeelDetailSettings()
		{
			InitializeDetailSettings(null);
		}

		public RoofTrussHeelDetailSettings(RoofTrussHeelDetailSettings props)
		{
			// New lists are built. The group identifiers are added as the same objects, while
			// containers and the current group are copied. props and its lists must not be null.
			this._containers = new List<TrussTypeHeelDetailSettings>();
			this._entityTypeGroupsList = new ArrayList();

			foreach (EntityTypeIdentifier id in props.EntityTypeGroupsList)
			{
				this._entityTypeGroupsList.Add(id);
			}

			foreach (TrussTypeHeelDetailSettings tsettings in props.Containers)
			{
				TrussTypeHeelDetailSettings tSettings = new TrussTypeHeelDetailSettings(tsettings);
				this._containers.Add(tSettings);
			}
			_currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName, props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);
		}

		public override void InitializeDefaultValues()
		{
			this.InitializeDetailSettings(null);
		}

		private void CheckForUpdates()
		{
			// This will only get called when deserializing
			// checks for new truss end detail entity types added
			// since serialized info
			LormeNix.EntityTypes.EntityTypeGroup eg = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(this.CurrentEntityTypeGroup.EntityTypeID);
			// Currently serialized group must be removed
			if (null == eg)
			{
				this.InitializeDetailSettings(null);
				return;
			}

			// Rebuilt here because the group list is not serialized.
			this.EntityTypeGroupsList = new ArrayList();
			foreach(LormeNix.EntityTypes.EntityTypeGroup g in EntityTypingUtility.GetDefinedEntityTypeGroups())
			{
				this.EntityTypeGroupsList.Add(new EntityTypeIdentifier(g.Name, g.ID, LormeNix.EntityTypes.EntityTypeUsageCategory.Unknown));
			}
			bool exists = false;
			int count = 0;
			// Refreshes the group name from the definition, so a renamed group shows its new name.
			this.CurrentEntityTypeGroup.EntityTypeName = eg.Name;
			EntityTypeSubGroupCollection eSubCol = eg.SubGroups;
			foreach(LormeNix.EntityTypes.EntityTypeSubGroup sg in eSubCol)
			{
				// For each Truss subgroup: count it, then either refresh the matching container's
				// name by ID or append a new default container.
				if (sg.Usage == LormeNix.EntityTypes.EntityTypeUsageCategory.Truss)
				{
					count++;
					exists = false;
					EntityTypeIdentifier eType = new EntityTypeIdentifier(sg.Name, sg.ID, sg.Usage);
					for (int i=0; i< Containers.Count; i++)
					{
						TrussTypeHeelDetailSettings trussDetails = Containers[i];
						if (trussDetails.TrussTypeEndDetailIdentifier.EntityTypeID == eType.EntityTypeID)
						{
							exists = true;
							trussDetails.TrussTypeEndDetailIdentifier.EntityTypeName = eType.EntityTypeName;
							break;
						}
					}
					if (!exists)
					{
						TrussTypeHeelDetailSettings trussDetails = new TrussTypeHeelDetailSettings(eType);
						this.InitializeDefaultDetailValues(trussDetails);
						Containers.Add(trussDetails);
					}
				}
			}
			// Example: stored A, B, C, D and defined A, B, E. E is appended, giving 5 containers
			// against a count of 3, so C and D are removed, leaving A, B, E.
			if (Containers.Count > count)
			{ // this means one of the truss types previously serialized no longer exists and needs to be removed from the collection...
				for (int i=0; i < Containers.Count; i++)
				{
					TrussTypeHeelDetailSettings trussDetails = Containers[i];
					exists = false;
					foreach(LormeNix.EntityTypes.EntityTypeSubGroup sg in eSubCol)				
					{
						if (sg.Usage == LormeNix.EntityTypes.EntityTypeUsageCategory.Truss && sg.ID == trussDetails.TrussTypeEndDetailIdentifier.EntityTypeID)
						{
							exists = true;
							break;
						}
					}
					if (!exists)
					{
						Containers.RemoveAt(i);
						// Steps back so the element shifted into slot i is checked next.
						i--;
					}
				}
			}
		}

		public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
		{
			this.EntityTypeGroupsList = new ArrayList();
			this.Containers = new List<TrussTypeHeelDetailSettings>();
			LormeNix.EntityTypes.EntityTypeGroupCollection groupCol = EntityTypingUtility.GetDefinedEntityTypeGroups();
			if (entTypeG != null)
			{
				// A given group is copied into a new identifier rather than kept by reference.
				this.CurrentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
			}
			else
			{
				LormeNix.EntityTypes.EntityTypeGroup labelGroup = groupCol.FindLabelingGroup();
				foreach(LormeNix.EntityTypes.EntityTypeGroup g in groupCol)
				{
					if (g.Name == "Truss End Details")
					{
						labelGroup = g;
						break;
					}
				}
				this.CurrentEntityTypeGroup = new EntityTypeIdentifier(labelGroup.Name, labelGroup.ID, LormeNix.EntityTypes.EntityTypeUsageCategory.Unknown);
			}
			foreach(LormeNix.EntityTypes.EntityTypeGroup g in groupCol)
			{
				EntityTypeIdentifier eType = new EntityTypeIdentifier(g.Name,g.ID,LormeNix.EntityTypes.EntityTypeUsageCategory.Unknown);
				this.EntityTypeGroupsList.Add(eType);
				// Groups are matched by name, not ID. If no group matches, Containers stays empty.
				if (g.Name == this.CurrentEntityTypeGroup.EntityTypeName)
				{
					foreach(LormeNix.EntityTypes.EntityTypeSubGroup sg in g.SubGroups)
					{
						if (sg.Usage == LormeNix.EntityTypes.EntityTypeUsageCategory.Truss)
						{
							TrussTypeHeelDetailSettings trussDetails = new TrussTypeHeelDetailSettings(new EntityTypeIdentifier(sg.Name, sg.ID, sg.Usage));
							InitializeDefaultDetailValues(trussDetails);
							Containers.Add(trussDetails);
						}
					}
				}

			}
		}

		#endregion

		/// <summary>
		/// Empty, so new containers keep their constructor defaults.
		/// </summary>
		private void InitializeDefaultDetailValues(TrussTypeHeelDetailSettings props)
		{
		}

		public void UpdateRoofDetailProperties(LormeNix.Defaults.OverhangTypes overhangType, float verticalOffset, LormeNix.Defaults.HeelReductionMethod heelType)
		{
			// Mapping: Birdsmouth, ButterflyCut and TaperCut map to the types of the same name.
			// RakeCheek, None and any other value map to Standard.
			NonEndVerticalHeelTypes nonEndVerticalHeelType = NonEndVerticalHeelTypes.Standard;
			if (HeelReductionMethod.Birdsmouth == heelType)
			{
				nonEndVerticalHeelType = NonEndVerticalHeelTypes.Birdsmouth;
			}
			else if (HeelReductionMethod.ButterflyCut == heelType)
			{
				nonEndVerticalHeelType = NonEndVerticalHeelTypes.ButterflyCut;
			}
			else if (HeelReductionMethod.RakeCheek == heelType ||  HeelReductionMethod.None == heelType)
			{
				nonEndVerticalHeelType = NonEndVerticalHeelTypes.Standard;
			}
			else if (HeelReductionMethod.TaperCut == heelType)
			{
				nonEndVerticalHeelType = NonEndVerticalHeelTypes.TaperCut;
			}

			if (null != this._containers)
			{
				// The same type is applied to every container. A null container list is ignored.
				foreach (TrussTypeHeelDetailSettings settings in this._containers)
				{
					settings.NonEndVerticalHeelType = nonEndVerticalHeelType;
				}
			}
		}

		#region Serialization

		private RoofTrussHeelDetailSettings(SerializationInfo info, StreamingContext context)
		{
			// Containers and the current group come from DataIn. The group list stays null until
			// OnDeserialization rebuilds it.
			SerializeHelper.DataIn(this, info, context);
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		// This is a callback method. It runs when the
		// deserialization is finished
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			// Runs only after the whole object graph is deserialized, so the containers and their
			// identifiers are usable here.
			this.CheckForUpdates();
		}

		#endregion Serialization
	}
}
