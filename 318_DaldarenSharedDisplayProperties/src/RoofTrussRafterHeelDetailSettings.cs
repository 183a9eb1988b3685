/*
 * Stores rafter heel detail settings for each truss type: one TrussTypeRafterHeelDetailSettings
 * for each truss-usage subgroup of the selected entity type group, plus identifiers of all defined
 * groups for choosing another group. InitializeDetailSettings rebuilds everything from the defined
 * groups and discards existing containers. CheckForUpdates runs after deserialization, keeps the
 * stored containers and reconciles them with the groups as they are currently defined. The copy
 * constructor copies every identifier and container into new objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
  [Serializable]
  public class RoofTrussRafterHeelDetailSettings : 
    PropertiesBase,
    IPersist,
    ISerializable,
    IDeserializationCallback
  {
    /// <summary>
    /// One entry for each truss subgroup, in subgroup order when built. CheckForUpdates appends new
    /// subgroups at the end.
    /// </summary>
    private List<TrussTypeRafterHeelDetailSettings> _containers;
    /// <summary>
    /// The groups list is not serialized; after loading CheckForUpdates or
    /// InitializeDetailSettings rebuilds it.
    /// </summary>
    [NonSerialized]
    private ArrayList entityTypeGroupsList;
    /// <summary>
    /// Looked up by ID when reconciling after loading, but matched by name when containers are
    /// built.
    /// </summary>
    private EntityTypeIdentifier _currentEntityTypeGroup;

    public List<TrussTypeRafterHeelDetailSettings> Containers
    {
      get => this._containers;
      set => this._containers = value;
    }

    public ArrayList EntityTypeGroupsList
    {
      get => this.entityTypeGroupsList;
      set => this.entityTypeGroupsList = value;
    }

    public EntityTypeIdentifier CurrentEntityTypeGroup
    {
      get => this._currentEntityTypeGroup;
      set => this._currentEntityTypeGroup = value;
    }

    public RoofTrussRafterHeelDetailSettings() => this.InitializeDetailSettings((EntityTypeIdentifier) null);

    /// <summary>
    /// props, its two lists and its current group must all be non-null.
    /// </summary>
    public RoofTrussRafterHeelDetailSettings(RoofTrussRafterHeelDetailSettings props)
    {
      this._containers = new List<TrussTypeRafterHeelDetailSettings>();
      this.entityTypeGroupsList = new ArrayList();
      // Each source identifier is copied as a new identifier, so the copies do not share them.
      foreach (EntityTypeIdentifier entityTypeGroups in props.EntityTypeGroupsList)
      {
        this.entityTypeGroupsList.Add((object) new EntityTypeIdentifier(entityTypeGroups.EntityTypeName, entityTypeGroups.EntityTypeID, entityTypeGroups.TypeUsageCategory));
      }
      foreach (TrussTypeRafterHeelDetailSettings container in props.Containers)
      {
        TrussTypeRafterHeelDetailSettings heelDetailSettings = new TrussTypeRafterHeelDetailSettings(container);
        this._containers.Add(heelDetailSettings);
      }
      this._currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName, props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);
    }

    public override void InitializeDefaultValues()
    {
      this.InitializeDetailSettings((EntityTypeIdentifier) null);
    }

    private void CheckForUpdates()
    {
      // The stored group is looked up by ID. If it no longer exists, everything is reset to the
      // default group and the stored containers are discarded.
      EntityTypeGroup definedEntityTypeGroup = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(this.CurrentEntityTypeGroup.EntityTypeID);
      if (definedEntityTypeGroup == null)
      {
        this.InitializeDetailSettings((EntityTypeIdentifier) null);
      }
      else
      {
        this.entityTypeGroupsList = new ArrayList();
        foreach (EntityTypeGroup entityTypeGroup in (Collection<EntityTypeGroup>) EntityTypingUtility.GetDefinedEntityTypeGroups())
          this.entityTypeGroupsList.Add((object) new EntityTypeIdentifier(entityTypeGroup.Name, entityTypeGroup.ID, EntityTypeUsageCategory.Unknown));
        bool flag = false;
        int num = 0;
        // Names are refreshed from the current definitions, so a renamed group or subgroup keeps
        // its settings under the new name.
        this.CurrentEntityTypeGroup.EntityTypeName = definedEntityTypeGroup.Name;
        EntityTypeSubGroupCollection subGroups = definedEntityTypeGroup.SubGroups;
        // num counts the truss subgroups. Each one either renames the container with the same ID
        // or has a new container appended.
        foreach (EntityTypeSubGroup entityTypeSubGroup in (Collection<EntityTypeSubGroup>) subGroups)
        {
          if (entityTypeSubGroup.Usage == EntityTypeUsageCategory.Truss)
          {
            ++num;
            flag = false;
            EntityTypeIdentifier entityTypeIdentifier = new EntityTypeIdentifier(entityTypeSubGroup.Name, entityTypeSubGroup.ID, entityTypeSubGroup.Usage);
            for (int index = 0; index < this.Containers.Count; ++index)
            {
              TrussTypeRafterHeelDetailSettings container = this.Containers[index];
              if (container.TrussTypeEndDetailIdentifier.EntityTypeID == entityTypeIdentifier.EntityTypeID)
              {
                flag = true;
                container.TrussTypeEndDetailIdentifier.EntityTypeName = entityTypeIdentifier.EntityTypeName;
                break;
              }
            }
            if (!flag)
            {
              TrussTypeRafterHeelDetailSettings rafterHeelDetailSettings = new TrussTypeRafterHeelDetailSettings(entityTypeIdentifier);
              this.InitializeDefaultDetailValues(rafterHeelDetailSettings);
              this.Containers.Add(rafterHeelDetailSettings);
            }
          }
        }
        // Stale containers are removed only when there are more containers than truss subgroups.
        // Example: with stored A, B, C and current truss subgroups A, C, D, the first pass gives
        // A, B, C, D. Since 4 exceeds 3, B is removed, leaving A, C, D.
        if (this.Containers.Count > num)
        {
          for (int index1 = 0; index1 < this.Containers.Count; ++index1)
          {
            TrussTypeRafterHeelDetailSettings container = this.Containers[index1];
            flag = false;
            foreach (EntityTypeSubGroup entityTypeSubGroup in (Collection<EntityTypeSubGroup>) subGroups)
            {
              if (entityTypeSubGroup.Usage == EntityTypeUsageCategory.Truss && entityTypeSubGroup.ID == container.TrussTypeEndDetailIdentifier.EntityTypeID)
              {
                flag = true;
                break;
              }
            }
            if (!flag)
            {
              this.Containers.RemoveAt(index1);
              // Stepping back keeps the element that moved into the removed slot from being
              // skipped.
              --index1;
            }
          }
        }
      }
    }

    /// <summary>
    /// Passing null selects the default group. In both cases the existing containers are discarded
    /// and new ones are built.
    /// </summary>
    public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
    {
      this.entityTypeGroupsList = new ArrayList();
      this._containers = new List<TrussTypeRafterHeelDetailSettings>();
      EntityTypeGroupCollection podefinedEntityTypeGroups = EntityTypingUtility.GetDefinedEntityTypeGroups();
      if (entTypeG != null)
      {
        this._currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
      }
      else
      {
        // The labeling group is the fallback. A group named exactly "Truss End Details" takes
        // precedence when there is one.
        EntityTypeGroup entityTypeGroup = podefinedEntityTypeGroups.FindLabelingGroup();
        foreach (EntityTypeGroup entityTypeGroup1 in (Collection<EntityTypeGroup>) podefinedEntityTypeGroups)
        {
          if (entityTypeGroup1.Name == "Truss End Details")
          {
            entityTypeGroup = entityTypeGroup1;
            break;
          }
        }
        this._currentEntityTypeGroup = new EntityTypeIdentifier(entityTypeGroup.Name, entityTypeGroup.ID, EntityTypeUsageCategory.Unknown);
      }
      foreach (EntityTypeGroup entityTypeGroup in (Collection<EntityTypeGroup>) podefinedEntityTypeGroups)
      {
        EntityTypeIdentifier entityTypeIdentifier = new EntityTypeIdentifier(entityTypeGroup.Name, entityTypeGroup.ID, EntityTypeUsageCategory.Unknown);
        this.entityTypeGroupsList.Add((object) entityTypeIdentifier);
        // Groups are matched by name, not ID. If no defined group has the current name, no
        // containers are made, and every group with that name adds its truss subgroups.
        if (entityTypeGroup.Name == this.CurrentEntityTypeGroup.EntityTypeName)
        {
          foreach (EntityTypeSubGroup subGroup in (Collection<EntityTypeSubGroup>) entityTypeGroup.SubGroups)
          {
            if (subGroup.Usage == EntityTypeUsageCategory.Truss)
            {
              TrussTypeRafterHeelDetailSettings rafterHeelDetailSettings = new TrussTypeRafterHeelDetailSettings(new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage));
              this.InitializeDefaultDetailValues(rafterHeelDetailSettings);
              this._containers.Add(rafterHeelDetailSettings);
            }
          }
        }
      }
    }

    private void InitializeDefaultDetailValues(TrussTypeRafterHeelDetailSettings props)
    {
    }

    private RoofTrussRafterHeelDetailSettings(SerializationInfo info, StreamingContext context)
    {
      // Fields are read by SerializeHelper, and InitializeDetailSettings is not called on this
      // path.
      SerializeHelper.DataIn((object) this, info, context);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataOut((object) this, info, context);
    }

    /// <summary>
    /// Reconciles the loaded settings with the current group definitions once the object graph has
    /// been deserialized.
    /// </summary>
    void IDeserializationCallback.OnDeserialization(object sender) => this.CheckForUpdates();
  }
}
