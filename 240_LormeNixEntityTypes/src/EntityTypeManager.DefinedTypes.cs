using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Common;
using SystemConfiguration = LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.EntityTypes.Editors;
using LormeNix.EntityTypes.Utility;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EntityTypes
{
   public partial class EntityTypeManager : IEntityTypeManager
   {
      /// <summary>
      /// Gets the name for the specified Entity Type Member.
      /// </summary>
      /// <param name="entityTypeId">ID of the Entity Type to query.</param>
      /// <param name="memberType">The type of member to get the name for.</param>
      /// <returns>Returns the name for the specified Entity Type Member.</returns>
      public string GetMemberTypeName(Guid entityTypeId, EntityTypeMember memberType)
      {
         // None short-circuits before any lookup, so no entity type is loaded.
         if (memberType == EntityTypeMember.None)
         {
            return string.Empty;
         }
         EntityType entityType = GetEntityType(entityTypeId);
         if (entityType != null)
         {
            // The fallback looks up the member's default type in this same entity type. If neither
            // the member nor its default is present, the result is an empty string.
            EntityTypeMemberOption memberOption = entityType.MemberOptions.Find(memberType);
            // Is this Member in the Entity Type?
            if (memberOption == null)
            {
               // No, it is not.
               // Get the Default for it.
               EntityTypeMember defaultMemberType = GetDefaultMemberTypeForMember(entityTypeId, memberType);
               // Take the Default type and see if it exists in the Entity Type
               memberOption = entityType.MemberOptions.Find(defaultMemberType);
            }
            if (memberOption != null)
            {
               return memberOption.TypeName;
            }
            return string.Empty;
         }
         // No Entity Type.
         return EnumToDisplayConverter.ToDisplayString(memberType);
      }
      /// <summary>
      /// Gets the Settings type to use for the specified Entity Type Member.
      /// </summary>
      /// <param name="entityTypeId">ID of the Entity Type to query.</param>
      /// <param name="memberType">The type of member to get the name for.</param>
      /// <returns>Returns the Settings type to use for the specified Entity Type Member.</returns>
      public EntityTypeMember GetMemberTypeToUse(Guid entityTypeId, EntityTypeMember memberType)
      {
         // Returns the input unchanged for None, for an unknown entity type, or when neither the
         // member nor its default is present.
         if (memberType == EntityTypeMember.None)
         {
            return memberType;
         }
         EntityType entityType = GetEntityType(entityTypeId);
         if (entityType != null)
         {
            EntityTypeMemberOption memberOption = entityType.MemberOptions.Find(memberType);
            // Is this Member in the Entity Type?
            if (memberOption == null)
            {
               // No, it is not.
               // Get the Default for it.
               EntityTypeMember defaultMemberType = GetDefaultMemberTypeForMember(entityTypeId, memberType);
               // Take the Default type and see if it exists in the Entity Type
               memberOption = entityType.MemberOptions.Find(defaultMemberType);
            }
            if (memberOption != null)
            {
               return memberOption.SettingsType;
            }
            return memberType;
         }
         // No Entity Type.
         return memberType;
      }
      /// <summary>
      /// Gets the Default Entity Type Member Type for the specified Member Type.
      /// </summary>
      /// <param name="entityTypeId">ID of the Entity Type to query.</param>
      /// <param name="memberType">The type of member to get the default for.</param>
      /// <returns>Returns the default for the specified Member Type.</returns>
      public EntityTypeMember GetDefaultMemberTypeForMember(Guid entityTypeId, EntityTypeMember memberType)
      {
         EntityType entityType = GetEntityType(entityTypeId);
         if (entityType == null)
         {
            // An unknown entity type returns the member unchanged rather than throwing. The usage
            // overload below would throw in that case.
            return memberType;
         }
         return GetDefaultMemberTypeForMember(entityType.Usage, entityTypeId, memberType);
      }
      /// <summary>
      /// Gets the Default Entity Type Member Type for the specified Usage Category and Member Type.
      /// </summary>
      /// <param name="usage">Usage Category to get the default for.</param>
      /// <param name="entityTypeId">ID of the Entity Type to query.</param>
      /// <param name="memberType">The type of member to get the default for.</param>
      /// <returns>Returns the default for the specified Usage Category and Member Type.</returns>
      public EntityTypeMember GetDefaultMemberTypeForMember(EntityTypeUsageCategory usage, Guid entityTypeId, EntityTypeMember memberType)
      {
         if (!EntityTypePropertyData.IsValidEntityTypeUsageCategory(usage))
         {
            throw new ArgumentOutOfRangeException("usage", usage, "The Usage Category is not valid.");
         }
         // An unknown ID falls back to the usage category's default type. The method throws if
         // that is missing too.
         EntityType entityType = GetEntityType(entityTypeId);
         if (entityType == null)
         {
            entityType = GetDefaultEntityTypeForUsage(usage);
         }
         if (entityType == null)
         {
            throw new InvalidOperationException(string.Format("There is no default Entity Type for the {0} Usage Category.", AttributeHelper.GetUsageCategoryDisplayName(usage)));
         }
         // Lookup order is the requested member, then the master default member, then the first
         // member option. It throws only when the type has no member options at all.
         EntityTypeMemberOption memberOption = entityType.MemberOptions.Find(memberType);
         // Is this Member in the Entity Type?
         if (memberOption == null)
         {
            // No, it is not.
            // Get the Default for it.
            memberOption = entityType.MemberOptions.FindMasterDefaultMember();
            if (memberOption == null)
            {
               memberOption = entityType.MemberOptions.FirstOrDefault();
            }
         }
         if (memberOption == null)
         {
            throw new InvalidOperationException(string.Format("There are no Member Types defined for the {0} Entity Type in the '{1}' Usage Category.", entityType.Name, AttributeHelper.GetUsageCategoryDisplayName(usage)));
         }

         return memberOption.DefaultType;
      }

      /// <summary>
      /// Gets the Included Entity Type Properties.
      /// </summary>
      /// <param name="entityTypeId">ID of the Entity Type to query.</param>
      /// <returns>Returns the Included Entity Type Properties for the specified Entity Type.</returns>
      public List<EntityTypeProperty> GetEntityTypeIncludedProperties(Guid entityTypeId)
      {
         List<EntityTypeProperty> results = new List<EntityTypeProperty>();
         // An unknown ID gives an empty list. Properties that are neither included nor excluded
         // appear in neither this list nor the excluded one.
         EntityType entityType = GetDefinedEntityTypes().Find(entityTypeId);
         if (entityType != null)
         {
            foreach (EntityTypePropertyUsage property in entityType.Properties)
            {
               if (property.PropertySetting == PropertySetting.Include)
               {
                  results.Add(property.PropertyType);
               }
            }
         }
         return results;
      }
      /// <summary>
      /// Gets the Excluded Entity Type Properties.
      /// </summary>
      /// <param name="entityTypeId">ID of the Entity Type to query.</param>
      /// <returns>Returns the Excluded Entity Type Properties for the specified Entity Type.</returns>
      public List<EntityTypeProperty> GetEntityTypeExcludedProperties(Guid entityTypeId)
      {
         List<EntityTypeProperty> results = new List<EntityTypeProperty>();
         EntityType entityType = GetDefinedEntityTypes().Find(entityTypeId);
         if (entityType != null)
         {
            foreach (EntityTypePropertyUsage property in entityType.Properties)
            {
               if (property.PropertySetting == PropertySetting.Exclude)
               {
                  results.Add(property.PropertyType);
               }
            }
         }
         return results;
      }
      /// <summary>
      /// Gets the IDs of the Entity Types of the specified Usage Category that have the specified Property Included
      /// and have that Property as Included for the specified Usage Category.
      /// </summary>
      /// <param name="propertyToFind">The Property to check for Inclusion.</param>
      /// <param name="usage">The Usage Category to query.</param>
      /// <returns>Returns the IDs of the Entity Types of the specified Usage Category that have the specified Property Included and have that Property as Included for the specified Usage Category.</returns>
      public List<Guid> GetEntityTypeIDsWithIncludedProperty(EntityTypeProperty propertyToFind, EntityTypeUsageCategory usage)
      {
         if (!EntityTypePropertyData.IsValidEntityTypeProperty(propertyToFind))
         {
            throw new ArgumentOutOfRangeException("propertyToFind", propertyToFind, "The Entity Type Property is not valid.");
         }
         if (!EntityTypePropertyData.IsValidEntityTypeUsageCategory(usage))
         {
            throw new ArgumentOutOfRangeException("usage", usage, "The Usage Category is not valid.");
         }
         List<Guid> results = new List<Guid>();
         EntityTypeCollection entityTypes = GetDefinedEntityTypes(usage);
         if (entityTypes != null)
         {
            foreach (EntityType entityType in entityTypes)
            {
               if (entityType.Properties.IsPropertyIncluded(propertyToFind))
               {
                  results.Add(entityType.ID);
               }
            }
         }
         return results;
      }
      /// <summary>
      /// Gets the IDs of all Entity Types that have the specified Property Included.
      /// </summary>
      /// <param name="propertyToFind">The Property to check for Inclusion.</param>
      /// <returns>Returns the IDs of all Entity Types that have the specified Property Included.</returns>
      public List<Guid> GetEntityTypeIDsWithIncludedProperty(EntityTypeProperty propertyToFind)
      {
         List<Guid> results = new List<Guid>();
         // Each category call re-validates propertyToFind, so an invalid property throws on the
         // first category.
         foreach (EntityTypeUsageCategory usage in EntityTypePropertyData.CurrentEntityTypeUsageCategories)
         {
            results.AddRange(this.GetEntityTypeIDsWithIncludedProperty(propertyToFind, usage));
         }
         return results;
      }

      /// <summary>
      /// Displays the Entity Types Editor.
      /// </summary>
      /// <returns>True if the editor was started, false otherwise.</returns>
      public bool EditDefinedEntityTypes()
      {
         Form waitForm = CreateAndDisplayEditorWaitingMessageForm();
         // The wait form is carried in the timer's Tag for the Tick handler. This is a Windows
         // Forms timer, so Tick runs on the UI thread every 7.5 seconds until it is stopped below.
         var waitFormTimer = new Timer
         {
            Interval = 7500,
            Tag = waitForm
         };
         waitFormTimer.Tick += WaitFormTimer_Tick;
         waitFormTimer.Start();
         bool results;
         // All four editor kinds must have at least one registration; one missing kind is enough
         // to refuse to open the editor. The wait form is hidden first so it does not cover the
         // message box.
         if (!EntityTypeHelper.EntityTypeTypeEditors.Any() || !EntityTypeHelper.EntityTypeMemberEditors.Any() || !EntityTypeHelper.EntityTypeGroupEditors.Any() || !EntityTypeHelper.EntityTypeEditorSettingsEditors.Any())
         {
            waitForm.Hide();
            MessageBox.Show(ResourceHelper.GetString("UI_NoSuitableTypeEditors"), "Error");
            results = false;
         }
         else
         {
            IEntityTypeTypesSetupView typesSetupView = EntityTypeHelper.EntityTypeTypeEditors.First();
            IEntityTypeMembersSetupView membersSetupView = EntityTypeHelper.EntityTypeMemberEditors.First();
            IEntityTypeGroupsSetupView groupsSetupView = EntityTypeHelper.EntityTypeGroupEditors.First();
            IEntityTypeEditorSettingsSetupView editorSettingsSetupView = EntityTypeHelper.EntityTypeEditorSettingsEditors.First();
            results = this.EditDefinedEntityTypes(typesSetupView, membersSetupView, groupsSetupView, editorSettingsSetupView);
         }
         // The timer is stopped before the form is closed, so no Tick can reach a closed form.
         waitFormTimer.Stop();
         waitForm.Close();
         return results;
      }
      /// <summary>
      /// Displays the Entity Types Editor.
      /// </summary>
      /// <param name="typesSetupView">The Editor for the Entity Type Definitions.</param>
      /// <param name="membersSetupView">The Editor for the Entity Type Type Definitions.</param>
      /// <param name="groupsSetupView">The Editor for the Entity Type Group Definitions.</param>
      /// <param name="editorSettingsSetupView">The Editor for the Entity Type Editor Settings.</param>
      /// <returns>True if the editor was started, false otherwise.</returns>
      public bool EditDefinedEntityTypes(IEntityTypeTypesSetupView typesSetupView, IEntityTypeMembersSetupView membersSetupView, IEntityTypeGroupsSetupView groupsSetupView, IEntityTypeEditorSettingsSetupView editorSettingsSetupView)
      {
         if (typesSetupView == null || membersSetupView == null || groupsSetupView == null || editorSettingsSetupView == null)
         {
            MessageBox.Show(ResourceHelper.GetString("UI_NoSuitableTypeEditors"), "Error");
            return false;
         }
         EntityTypeTypesSetupPresenter presenter = new EntityTypeTypesSetupPresenter(typesSetupView, membersSetupView, groupsSetupView, editorSettingsSetupView, this._context);
         // Returns true once the presenter has started. This does not indicate that anything was
         // saved.
         presenter.Start();
         return true;
      }

      /// <summary>
      /// Gets the Entity Type data saved out.
      /// Used when running Under Revise Mode.
      /// </summary>
      /// <param name="definedEntityTypesData">The Defined Entity Types as XML.</param>
      /// <param name="definedEntityTypeGroupsData">The Defined Entity Type Groups as XML.</param>
      /// <param name="obsoleteEntityTypesData">The Obsolete Entity Types as XML.</param>
      /// <param name="obsoleteEntityTypeIDMapData">The Obsolete Entity Type ID Map as XML.</param>
      public void GetDefinedEntityTypeData(out string definedEntityTypesData, out string definedEntityTypeGroupsData, out string obsoleteEntityTypesData, out string obsoleteEntityTypeIDMapData)
      {
         // The flag pairs passed to ToXML here must match those SetDefinedEntityTypeData passes to
         // FromXML, or data saved in Revise Mode will not read back the same way.
         definedEntityTypesData = EntityTypeCollection.ToXML(this.GetDefinedEntityTypes(), false, true);
         definedEntityTypeGroupsData = EntityTypeGroupCollection.ToXML(this.GetDefinedEntityTypeGroups());
         obsoleteEntityTypesData = EntityTypeCollection.ToXML(this.GetObsoleteEntityTypes(), false, false);
         obsoleteEntityTypeIDMapData = IDTracker.ToXML(this.GetObsoleteIDMap(), false);
      }

      /// <summary>
      /// Sets the Entity Type data.
      /// Used when running Under Revise Mode.
      /// </summary>
      /// <param name="definedEntityTypesData">The Defined Entity Types as XML.</param>
      /// <param name="definedEntityTypeGroupsData">The Defined Entity Type Groups as XML.</param>
      /// <param name="obsoleteEntityTypesData">The Obsolete Entity Types as XML.</param>
      /// <param name="obsoleteEntityTypeIDMapData">The Obsolete Entity Type ID Map as XML.</param>
      public void SetDefinedEntityTypeData(string definedEntityTypesData, string definedEntityTypeGroupsData, string obsoleteEntityTypesData, string obsoleteEntityTypeIDMapData)
      {
         // Types are parsed before groups because the group XML is resolved against the new
         // defined types. Loading groups first would bind them to the old set.
         this._definedEntityTypes = EntityTypeCollection.FromXML(definedEntityTypesData, false, true, null);
         this._definedEntityTypeGroups = EntityTypeGroupCollection.FromXML(definedEntityTypeGroupsData, this._definedEntityTypes);
         // Null, empty or whitespace-only obsolete data gives an empty collection rather than a
         // parse. The defined types and groups strings get no such check.
         if (string.IsNullOrWhiteSpace(obsoleteEntityTypesData))
         {
            this._obsoleteEntityTypes = new EntityTypeCollection();
         }
         else
         {
            this._obsoleteEntityTypes = EntityTypeCollection.FromXML(obsoleteEntityTypesData, false, false, null);
         }
         if (string.IsNullOrWhiteSpace(obsoleteEntityTypeIDMapData))
         {
            this._obsoleteEntityTypeIDMap = new IDTracker();
         }
         else
         {
            this._obsoleteEntityTypeIDMap = IDTracker.FromXML(obsoleteEntityTypeIDMapData, false);
         }
      }

      /// <summary>
      /// Gets the collection of Defined Entity Types.
      /// </summary>
      /// <returns>The collection of Defined Entity Types.</returns>
      public EntityTypeCollection GetDefinedEntityTypes()
      {
         if (this._definedEntityTypes == null)
         {
            try
            {
               // Loaded lazily on the first call and cached in the field. Later calls return the
               // cache until a save or SetDefinedEntityTypeData replaces it.
               string xmlString = SystemConfiguration.OrgSettingsManagerBC.Get<string>(_context, Constants.EntityTypes_DBID, null);
               this._definedEntityTypes = EntityTypeCollection.FromXML(xmlString, false, true, null);
               SynchronizeWithCurrentEntityTypeProperties(this._definedEntityTypes);
               // Point hidden Member Types that use their own Settings at the first visible Member Type.
               if (this._definedEntityTypes != null)
               {
                  // A hidden Member Type whose SettingsType is itself is redirected to the first
                  // visible Member Type. For example, if Option B is hidden with SettingsType B
                  // and A is the first visible option, B ends up with SettingsType A. A hidden
                  // option that already points elsewhere is left alone.
                  foreach (EntityType entityType in this._definedEntityTypes)
                  {
                     EntityTypeMember firstVisible = entityType.MemberOptions.FirstVisibleMemberType();
                     // When no option is visible, FirstVisibleMemberType yields None, and the
                     // hidden options keep their own SettingsType.
                     if (firstVisible != EntityTypeMember.None)
                     {
                        foreach (EntityTypeMemberOption memberOption in entityType.MemberOptions)
                        {
                           if (!memberOption.Visible && (memberOption.SettingsType == memberOption.Type))
                           {
                              memberOption.SettingsType = firstVisible;
                           }
                        }
                     }
                  }
               }
            }
            catch (System.Xml.XmlException)
            {
               // Malformed XML is treated the same as no saved data, so the default set below is
               // used instead of throwing.
               this._definedEntityTypes = null;
            }

            // An empty saved collection also falls back to the defaults. The groups, obsolete
            // types and ID map are then all reset together, so they stay consistent with the
            // default types. Any saved groups or obsolete data are ignored on this path.
            if (this._definedEntityTypes == null || this._definedEntityTypes.Count <= 0)
            {
               // If there are no saved Entity Types yet, just use the default set.
               this._definedEntityTypes = CreateDefaultEntityTypes();
               // Groups are built from the default types just created, so this must come after
               // CreateDefaultEntityTypes.
               this._definedEntityTypeGroups = CreateDefaultEntityTypeGroups(true, this._definedEntityTypes);
               this._obsoleteEntityTypes = CreateDefaultObsoleteEntityTypes();
               this._obsoleteEntityTypeIDMap = CreateDefaultObsoleteEntityTypeIDMap();
            }
            // Makes sure the obsolete types and the ID map are loaded alongside the defined types.
            // If the defaults were just assigned above, these calls return them without reading
            // storage.
            this.GetObsoleteEntityTypes();
            this.GetObsoleteIDMap();
         }

         return _definedEntityTypes;
      }
      /// <summary>
      /// Gets the collection of Defined Entity Types of the specified Usage Category.
      /// </summary>
      /// <param name="usage">Usage Category to use for filtering.</param>
      /// <returns>The collection of Defined Entity Types of the specified Usage Category.</returns>
      public EntityTypeCollection GetDefinedEntityTypes(EntityTypeUsageCategory usage)
      {
         if (!EntityTypePropertyData.IsValidEntityTypeUsageCategory(usage))
         {
            throw new ArgumentOutOfRangeException("usage", usage, "The Usage Category is not valid.");
         }
         EntityTypeCollection results = new EntityTypeCollection();
         foreach (EntityType entityType in GetDefinedEntityTypes())
         {
            if (entityType.Usage == usage)
            {
               results.Add(entityType);
            }
         }
         return results;
      }
      /// <summary>
      /// Gets the collection of Defined Entity Types Names.
      /// </summary>
      /// <returns>The collection of Defined Entity Types Names.</returns>
      public List<string> GetDefinedEntityTypeNames()
      {
         return GetDefinedEntityTypes().Names;
      }
      /// <summary>
      /// Gets the collection of Defined Entity Types Names of the specified Usage Category.
      /// </summary>
      /// <param name="usage">Usage Category to use for filtering.</param>
      /// <returns>The collection of Defined Entity Types Names of the specified Usage Category.</returns>
      public List<string> GetDefinedEntityTypeNames(EntityTypeUsageCategory usage)
      {
         if (!EntityTypePropertyData.IsValidEntityTypeUsageCategory(usage))
         {
            throw new ArgumentOutOfRangeException("usage", usage, "The Usage Category is not valid.");
         }
         return GetDefinedEntityTypes(usage).Names;
      }


      /// <summary>
      /// Gets the collection of Defined Entity Type Groups.
      /// </summary>
      /// <returns>The collection of Defined Entity Type Groups.</returns>
      public EntityTypeGroupCollection GetDefinedEntityTypeGroups()
      {
         if (this._definedEntityTypeGroups == null)
         {
            EntityTypeGroupCollection results = null;
            try
            {
               // Calling GetDefinedEntityTypes here can itself fill _definedEntityTypeGroups with
               // defaults, when no types were saved. A non-null parse result below still replaces
               // that.
               results = EntityTypeGroupCollection.FromXML(SystemConfiguration.OrgSettingsManagerBC.Get<string>(_context, Constants.EntityTypeGroups_DBID, null), GetDefinedEntityTypes());
            }
            catch (System.Xml.XmlException)
            {
               results = null;
            }

            if (results != null)
            {
               this._definedEntityTypeGroups = results;
            }

            // Same fallback rule as the types: missing, malformed or empty saved groups give the
            // default set. These are built against the cached defined types.
            if (this._definedEntityTypeGroups == null || this._definedEntityTypeGroups.Count <= 0)
            {
               // If there are no saved Entity Type Groups yet, just use the default set.
               this._definedEntityTypeGroups = CreateDefaultEntityTypeGroups(false, this._definedEntityTypes);
            }
         }

         return this._definedEntityTypeGroups;
      }

      /// <summary>
      /// Gets the List of Defined Entity Type Group Names.
      /// </summary>
      /// <returns>The List of Defined Entity Type Group Names.</returns>
      public List<string> GetDefinedEntityTypeGroupNames()
      {
         List<string> results = new List<string>();
         foreach (EntityTypeGroup group in this.GetDefinedEntityTypeGroups())
         {
            results.Add(group.Name);
         }
         return results;
      }

      /// <summary>
      /// Gets specified EntityTypeGroup based on its ID.
      /// </summary>
      /// <param name="entityTypeGroupId">ID of the EntityTypeGroup.</param>
      /// <returns>
      /// The EntityTypeGroup if the EntityTypeGroup was found.
      /// null if the EntityTypeGroup was not found.
      /// </returns>
      public EntityTypeGroup GetEntityTypeGroup(Guid entityTypeGroupId)
      {
         return this.GetDefinedEntityTypeGroups().Find(entityTypeGroupId);
      }

      /// <summary>
      /// Gets specified EntityTypeGroup name based on its ID.
      /// </summary>
      /// <param name="entityTypeGroupId">ID of the EntityTypeGroup.</param>
      /// <returns>
      /// The name of the EntityTypeGroup if the group was found.
      /// String.Empty if the group was not found.
      /// </returns>
      public string GetEntityTypeGroupName(Guid entityTypeGroupId)
      {
         EntityTypeGroup group = this.GetEntityTypeGroup(entityTypeGroupId);
         if (group != null)
         {
            return group.Name;
         }
         return string.Empty;
      }

      /// <summary>
      /// Gets the System's Materials Entity Type Group.
      /// </summary>
      /// <returns>The System's Materials Entity Type Group.</returns>
      public EntityTypeGroup GetMaterialsGroup()
      {
         return this.GetDefinedEntityTypeGroups().FindMaterialsGroup();
      }

      /// <summary>
      /// Gets the System's Labeling Entity Type Group.
      /// </summary>
      /// <returns>The System's Labeling Entity Type Group.</returns>
      public EntityTypeGroup GetLabelingGroup()
      {
         return this.GetDefinedEntityTypeGroups().FindLabelingGroup();
      }

      /// <summary>
      /// Gets the System's Rounding &amp; Wastage Entity Type Group.
      /// </summary>
      /// <returns>The System's Rounding &amp; Wastage Entity Type Group.</returns>
      public EntityTypeGroup GetRoundingWastageGroup()
      {
         return GetDefinedEntityTypeGroups().FindRoundingWastageGroup();
      }

      /// <summary>
      /// Gets the ID of the SubGroup of the specified Entity Type Group that holds the specified Entity Type.
      /// </summary>
      /// <param name="entityTypeID"> ID of the entity type</param>
      /// <param name="group"> Entity Type Group that the entity were looking up will reside in</param>
      /// <returns>The ID of the SubGroup, or null if none was found.</returns>
      public Guid? GetSubGroupIDByEntityTypeID(Guid entityTypeID, EntityTypeGroup group)
      {
         if (group == null)
         {
            return null;
         }
         // Returns the first subgroup containing the ID, in subgroup order. Later subgroups that
         // also list the ID are ignored.
         EntityTypeSubGroup subGroup = group.SubGroups.FirstOrDefault(sg => sg.EntityTypeIDs.Contains(entityTypeID));
         if (subGroup == null)
         {
            return null;
         }
         return subGroup.ID;
      }

      /// <summary>
      /// Gets the ID of the SubGroup of the specified Entity Type Group that holds the specified Entity Type.
      /// </summary>
      /// <param name="entityTypeID"> ID of the entity type</param>
      /// <param name="entityTypeGroupID"> ID of the entity type group</param>
      /// <returns>The ID of the SubGroup, or null if none was found.</returns>
      public Guid? GetSubGroupIDByEntityTypeID(Guid entityTypeID, Guid entityTypeGroupID)
      {
         EntityTypeGroup entityGroup = this.GetEntityTypeGroup(entityTypeGroupID);

         return this.GetSubGroupIDByEntityTypeID(entityTypeID, entityGroup);
      }

      /// <summary>
      /// Gets the names of the Entity Types in the EntityTypeSubGroup with the specified ID.
      /// </summary>
      /// <param name="subGroupId">ID of the EntityTypeSubGroup.</param>
      /// <returns>
      /// The names of the Entity Types in the EntityTypeSubGroup if it was found.
      /// An empty collection if it was not found.
      /// </returns>
      public IEnumerable<string> GetEntityTypeNamesInSubGroup(Guid subGroupId)
      {
         List<string> results = new List<string>();

         // Turns out there may be Entity Types that are no longer in use associated with the SubGroup.
         // In that case, we need to check if they exist and add their name to the results.
         foreach (EntityTypeGroup group in GetDefinedEntityTypeGroups())
         {
            EntityTypeSubGroup subGroup = group.SubGroups.Find(subGroupId);
            if (subGroup == null)
            {
               continue;
            }
            foreach (EntityType entityType in subGroup.EntityTypes)
            {
               results.Add(entityType.Name);
            }
            // Stops at the first group that has a subgroup with this ID. An unmatched ID returns
            // an empty list.
            break;
         }

         return results;
      }

      /// <summary>
      /// Determines if the specified Entity Type ID is for an Obsoleted Entity Type.
      /// </summary>
      /// <param name="entityTypeId">The Entity Type ID to check.</param>
      /// <returns>True of the Entity Type ID is an Obsoleted Entity Type ID, or false otherwise.</returns>
      public bool IsEntityTypeIDObsolete(Guid entityTypeId)
      {
         // True only for IDs present in the map. An ID that is simply unknown is not reported as
         // obsolete.
         return this.GetObsoleteIDMap().Contains(entityTypeId);
      }
      /// <summary>
      /// Gets the ID for the Entity Type that replaced the one with the specified ID.
      /// </summary>
      /// <param name="entityTypeId">The ID of the Entity Type to query.</param>
      /// <returns>A new Entity Type ID, otherwise the same one if it exists, or Guid.Empty if an ID could not be found.</returns>
      public Guid FindCurrentEntityTypeID(Guid entityTypeId)
      {
         // An ID that is neither defined nor in the obsolete map yields Guid.Empty.
         Guid result = Guid.Empty;
         if (this.GetDefinedEntityTypes().Contains(entityTypeId))
         {
            result = entityTypeId;
         }
         else if (this.GetObsoleteIDMap().Contains(entityTypeId))
         {
            // The map can chain, for example A replaced by B and B replaced by C, so A resolves to
            // C. The end of the chain must still be a defined type; otherwise the result is
            // Guid.Empty.
            result = this.GetObsoleteIDMap().FollowLinksUntilEnd(entityTypeId);
            // It is possible there is a chain of them here.
            // If the result is not found in the collection, then there must have been a break in the chain.
            // Set result to Guid.Empty in that case.
            if (!result.Equals(Guid.Empty) && !this.GetDefinedEntityTypes().Contains(result))
            {
               result = Guid.Empty;
            }
         }
         return result;
      }
      /// <summary>
      /// Returns a Boolean indicating whether the specified Entity Type is a Special Entity Type.
      /// </summary>
      /// <param name="entityTypeId">The Entity Type ID to query.</param>
      /// <returns>Returns true if the Entity Type is a Special Entity Type; otherwise it returns false.</returns>
      public bool IsEntityTypeIDaSpecial(Guid entityTypeId)
      {
         EntityType entityType = GetDefinedEntityTypes().Find(entityTypeId);
         // Unknown IDs return false rather than throwing.
         return (entityType != null && entityType.IsSpecialEntity);
      }
      /// <summary>
      /// Gets the Special Entity Type ID for the collection with the specified Usage Category.
      /// </summary>
      /// <param name="usage">The type of Usage to query.</param>
      /// <returns>The Special Entity Type ID for the collection with the specified Usage Category.</returns>
      public Guid GetSpecialEntityTypeID(EntityTypeUsageCategory usage)
      {
         // Guid.Empty means the category has no special type.
         Guid results = Guid.Empty;
         EntityTypeCollection entityTypeCollection = GetDefinedEntityTypes(usage);
         if (entityTypeCollection != null)
         {
            EntityType specialEntityType = entityTypeCollection.FindSpecialType();
            if (specialEntityType != null)
            {
               results = specialEntityType.ID;
            }
         }
         return results;
      }
      /// <summary>
      /// Gets the Default Entity Type ID for the collection with the specified Usage Category.
      /// </summary>
      /// <param name="usage">The type of Usage to query.</param>
      /// <returns>The Default Entity Type ID for the collection with the specified Usage Category.</returns>
      public Guid GetDefaultEntityTypeID(EntityTypeUsageCategory usage)
      {
         Guid results = Guid.Empty;
         EntityType entityType = this.GetDefaultEntityTypeForUsage(usage);
         if (entityType != null)
         {
            results = entityType.ID;
         }
         return results;
      }
      /// <summary>
      /// Gets the IDs of the Entity Types of the specified Usage Category that have the specified properties as specified.
      /// </summary>
      /// <param name="propertySettings">The Properties to check for Inclusion/Exclusion.  These will be KeyValuePairs with the Property and a Boolean indicating whether it should be included.</param>
      /// <param name="usage">The Usage Category to query.</param>
      /// <returns>Returns the IDs of the Entity Types of the specified Usage Category that have the specified properties as specified.</returns>
      public IList<Guid> GetEntityTypeIDsWithPropertySettings(IEnumerable<KeyValuePair<EntityTypeProperty, bool>> propertySettings, EntityTypeUsageCategory usage)
      {
         if (!EntityTypePropertyData.IsValidEntityTypeUsageCategory(usage))
         {
            throw new ArgumentOutOfRangeException("usage", usage, "The Usage Category is not valid.");
         }
         // Every key is validated before any matching, so one invalid property throws even if no
         // types match. The sequence is enumerated again for each entity type, so it must be
         // re-enumerable.
         foreach (KeyValuePair<EntityTypeProperty, bool> property in propertySettings)
         {
            EntityTypeProperty type = property.Key;
            if (!EntityTypePropertyData.IsValidEntityTypeProperty(type))
            {
               throw new ArgumentOutOfRangeException("propertySettings element", type, "The Entity Type Property is not valid.");
            }
         }
         List<Guid> matchingEntityTypeIDs = new List<Guid>();

         EntityTypeCollection entityTypes = GetDefinedEntityTypes(usage);
         if (entityTypes == null)
         {
            return matchingEntityTypeIDs;
         }
         foreach (EntityType entityType in entityTypes)
         {
            // An empty propertySettings matches every type of the usage category.
            bool typeMatches = true;
            foreach (KeyValuePair<EntityTypeProperty, bool> property in propertySettings)
            {
               EntityTypeProperty type = property.Key;
               // True means the type must not explicitly exclude the property; false means it must
               // not explicitly include it. A property that is neither included nor excluded
               // passes either way. For example, with {P: true}, a type that does not mention P
               // matches.
               if (property.Value)
               {
                  // Expected Included Property.
                  if (entityType.Properties.IsPropertyExcluded(type))
                  {
                     // Excluded Property Found.  No match.
                     typeMatches = false;
                     break;
                  }
               }
               else
               {
                  // Expected Excluded Property.
                  if (entityType.Properties.IsPropertyIncluded(type))
                  {
                     typeMatches = false;
                     break;
                  }
               }
            }
            if (typeMatches)
            {
               matchingEntityTypeIDs.Add(entityType.ID);
            }
         }
         return matchingEntityTypeIDs;
      }
      /// <summary>
      /// Gets the IDs of the Entity Types that have the specified properties as specified.
      /// </summary>
      /// <param name="propertySettings">The Properties to check for Inclusion/Exclusion.  These will be KeyValuePairs with the Property and a Boolean indicating whether it should be included.</param>
      /// <returns>Returns the IDs of the Entity Types that have the specified properties as specified.</returns>
      public IList<Guid> GetEntityTypeIDsWithPropertySettings(IEnumerable<KeyValuePair<EntityTypeProperty, bool>> propertySettings)
      {
         List<Guid> matchingEntityTypeIDs = new List<Guid>();
         // Results are concatenated in the order of CurrentEntityTypeUsageCategories. Each type
         // has a single Usage, so no ID is added twice.
         foreach (EntityTypeUsageCategory usage in EntityTypePropertyData.CurrentEntityTypeUsageCategories)
         {
            matchingEntityTypeIDs.AddRange(this.GetEntityTypeIDsWithPropertySettings(propertySettings, usage));
         }
         return matchingEntityTypeIDs;
      }

      /// <summary>
      /// Gets the EntityID to use for a legacy name.
      /// </summary>
      /// <param name="usage">The Usage Category to query.</param>
      /// <param name="oldName">The old Entity Type Name to translate.</param>
      /// <param name="newResults">The EntityResults to set CanEditEntityType on.</param>
      /// <returns>The EntityID to use for a legacy name.</returns>
      public Guid FindIdForLegacyTrussName(EntityTypeUsageCategory usage, string oldName, out EntityTypeResults newResults)
      {
         if (!EntityTypePropertyData.IsValidEntityTypeUsageCategory(usage))
         {
            throw new ArgumentOutOfRangeException("usage", usage, "The Usage Category is not valid.");
         }
         if (string.IsNullOrWhiteSpace(oldName))
         {
            // Whitespace-only names are rejected as well, although the message mentions only null.
            throw new ArgumentNullException("oldName", "The Entity Type Name cannot be null.");
         }
         // translate old (i.e. MPS 9.x) Truss Type names
         //  to new (i.e. MPS 10.0)
         if (string.Compare(oldName, "Common Truss", true) == 0)
         {
            oldName = ResourceHelper.GetString("DefinedTrussType_Common");
         }
         else if (string.Compare(oldName, "Valley Truss", true) == 0)
         {
            oldName = ResourceHelper.GetString("DefinedTrussType_Valley");
         }
         else if (
            string.Compare(oldName, "Jack-Closed Truss", true) == 0 ||
            string.Compare(oldName, "Jack-Partial Truss", true) == 0 ||
            string.Compare(oldName, "Jack-Open Truss", true) == 0)
         {
            oldName = ResourceHelper.GetString("DefinedTrussType_Jack");
         }
         else if (string.Compare(oldName, "Hip Truss", true) == 0)
         {
            oldName = ResourceHelper.GetString("DefinedTrussType_California");
         }
         else if (string.Compare(oldName, "Special Truss", true) == 0)
         {
            oldName = ResourceHelper.GetString("DefinedTrussType_RoofSpecial");
         }
         else if (string.Compare(oldName, "Floor Truss", true) == 0)
         {
            // MPS 9.x and MPS 10.0 used the same Guid for "Floor" and "Special" so don't
            // need this translation.
            oldName = ResourceHelper.GetString("DefinedTrussType_Floor");
         }

         newResults = new EntityTypeResults();

         Guid results;
         EntityType entityType = this.GetEntityType(usage, oldName);
         if (entityType != null)
         {
            results = entityType.ID;
            // A name that resolved to an existing type is marked not editable. The special-type
            // fallback below is marked editable, and it yields Guid.Empty when the category has no
            // special type.
            newResults.CanEditEntityType = false;
         }
         else
         {
            // we couldn't find the old type in the new collection so we need to set it to
            // "special"
            results = this.GetSpecialEntityTypeID(usage);
            newResults.CanEditEntityType = true;
         }
         return results;
      }
      /// <summary>
      /// Gets the Member Types for the specified Entity Type that should be displayed.
      /// </summary>
      /// <param name="entityTypeId">ID of the Entity Type to query.</param>
      /// <returns>A List of Member Types for the specified Entity Type that should be displayed.</returns>
      public List<EntityTypeMember> GetVisibleMemberTypesForEntityType(Guid entityTypeId)
      {
         List<EntityTypeMember> results = new List<EntityTypeMember>();
         EntityType entityType = GetDefinedEntityTypes().Find(entityTypeId);
         if (entityType != null)
         {
            foreach (EntityTypeMemberOption memberOption in entityType.MemberOptions)
            {
               if (memberOption.Visible)
               {
                  results.Add(memberOption.Type);
               }
            }
         }
         return results;
      }

      /// <summary>
      /// Gets the collection of Obsoletes Entity Types.
      /// </summary>
      /// <returns>The collection of Obsoletes Entity Types.</returns>
      internal EntityTypeCollection GetObsoleteEntityTypes()
      {
         if (this._obsoleteEntityTypes == null)
         {
            try
            {
               string xmlString = SystemConfiguration.OrgSettingsManagerBC.Get<string>(_context, Constants.ObsoleteEntityTypes_DBID, null);
               this._obsoleteEntityTypes = EntityTypeCollection.FromXML(xmlString, false, false, null);
               SynchronizeWithCurrentEntityTypeProperties(this._obsoleteEntityTypes);
            }
            catch (System.Xml.XmlException)
            {
               this._obsoleteEntityTypes = null;
            }

            // A missing or malformed stored value leaves an empty collection, so callers never
            // receive null.
            if (this._obsoleteEntityTypes == null)
            {
               this._obsoleteEntityTypes = new EntityTypeCollection();
            }
         }

         return _obsoleteEntityTypes;
      }

      /// <summary>
      /// Gets the Obsolete Entity Type ID to Current Entity Type ID Map.
      /// </summary>
      /// <returns>The Obsolete Entity Type ID to Current Entity Type ID Map.</returns>
      internal IDTracker GetObsoleteIDMap()
      {
         if (this._obsoleteEntityTypeIDMap == null)
         {
            try
            {
               string xmlString = SystemConfiguration.OrgSettingsManagerBC.Get<string>(_context, Constants.ObsoleteEntityTypeIDMap_DBID, null);
               this._obsoleteEntityTypeIDMap = IDTracker.FromXML(xmlString, false);
            }
            catch (System.Xml.XmlException)
            {
               this._obsoleteEntityTypeIDMap = null;
            }

            // A missing or malformed stored map leaves an empty map, so callers never receive
            // null.
            if (this._obsoleteEntityTypeIDMap == null)
            {
               this._obsoleteEntityTypeIDMap = new IDTracker();
            }
         }

         return _obsoleteEntityTypeIDMap;
      }

      /// <summary>
      /// Saves the specified data.
      /// </summary>
      /// <param name="newEntityTypes">The new set of Entity Types to save.</param>
      /// <param name="newObsoleteEntityTypes">The new set of Obsolete Entity Types to save.</param>
      /// <param name="newObsoleteEntityTypeIDMap">The new set of Obsolete Entity Types ID Map to save.</param>
      /// <returns>True if the data was saved, false otherwise.</returns>
      internal bool SaveEntityTypes(EntityTypeCollection newEntityTypes, EntityTypeCollection newObsoleteEntityTypes, IDTracker newObsoleteEntityTypeIDMap)
      {
         // A null or empty collection is not written, and nothing else is saved either: the
         // obsolete data and the ID map are skipped as well.
         if (newEntityTypes == null || newEntityTypes.Count <= 0)
         {
            return false;
         }
         string xmlString = EntityTypeCollection.ToXML(newEntityTypes, false, true);
         SystemConfiguration.OrgSettingsManagerBC.Update(_context, Constants.EntityTypes_DBID, null, xmlString);
         // The cache is set to the result of CloneEntityTypes after the write, not to the caller's
         // instance.
         this._definedEntityTypes = CloneEntityTypes(newEntityTypes);
         // Each of these calls writes only when its argument is non-empty. An empty or null set
         // leaves the previously stored obsolete data in place.
         this.SaveObsoleteEntityTypes(newObsoleteEntityTypes);
         this.SaveObsoleteIDMap(newObsoleteEntityTypeIDMap);
         return true;
      }
      /// <summary>
      /// Saves the specified data.
      /// </summary>
      /// <param name="newEntityTypeGroups">The new set of Entity Type Groups to save.</param>
      /// <returns>True if the data was saved, false otherwise.</returns>
      internal bool SaveEntityTypeGroups(EntityTypeGroupCollection newEntityTypeGroups)
      {
         // An empty or null group set is not written, and the cache keeps its current groups.
         if (newEntityTypeGroups == null || newEntityTypeGroups.Count <= 0)
         {
            return false;
         }
         string xmlString = EntityTypeGroupCollection.ToXML(newEntityTypeGroups);
         SystemConfiguration.OrgSettingsManagerBC.Update(_context, Constants.EntityTypeGroups_DBID, null, xmlString);
         this._definedEntityTypeGroups = CloneEntityTypeGroups(newEntityTypeGroups);
         return true;
      }
      /// <summary>
      /// Saves the specified data.
      /// </summary>
      /// <param name="newObsoleteEntityTypes">The new set of Entity Types to save.</param>
      /// <returns>True if the data was saved, false otherwise.</returns>
      internal bool SaveObsoleteEntityTypes(EntityTypeCollection newObsoleteEntityTypes)
      {
         if (newObsoleteEntityTypes == null || newObsoleteEntityTypes.Count <= 0)
         {
            return false;
         }
         string xmlString = EntityTypeCollection.ToXML(newObsoleteEntityTypes, false, false);
         SystemConfiguration.OrgSettingsManagerBC.Update(_context, Constants.ObsoleteEntityTypes_DBID, null, xmlString);
         // The old cached collection is emptied before being replaced. Code still holding a
         // reference from GetObsoleteEntityTypes will see it empty.
         this._obsoleteEntityTypes.Clear();
         this._obsoleteEntityTypes = CloneEntityTypes(newObsoleteEntityTypes);
         return true;
      }
      /// <summary>
      /// Saves the specified data.
      /// </summary>
      /// <param name="newObsoleteEntityTypeIDMap">The new set of Obsolete Entity Types ID Map to save.</param>
      /// <returns>True if the data was saved, false otherwise.</returns>
      internal bool SaveObsoleteIDMap(IDTracker newObsoleteEntityTypeIDMap)
      {
         if (newObsoleteEntityTypeIDMap == null || newObsoleteEntityTypeIDMap.Count <= 0)
         {
            return false;
         }
         string xmlString = IDTracker.ToXML(newObsoleteEntityTypeIDMap, false);
         SystemConfiguration.OrgSettingsManagerBC.Update(_context, Constants.ObsoleteEntityTypeIDMap_DBID, null, xmlString);
         // The old cached map is emptied before being replaced. References obtained earlier from
         // GetObsoleteIDMap will see an empty map.
         this._obsoleteEntityTypeIDMap.Clear();
         this._obsoleteEntityTypeIDMap = CloneIDMapping(newObsoleteEntityTypeIDMap);
         return true;
      }

      /// <summary>
      /// Returns null when the usage category has no type marked as default.
      /// </summary>
      internal EntityType GetDefaultEntityTypeForUsage(EntityTypeUsageCategory usage)
      {
         EntityType results = null;
         EntityTypeCollection entityTypeCollection = GetDefinedEntityTypes(usage);
         if (entityTypeCollection != null)
         {
            results = entityTypeCollection.FindDefaultType();
         }
         return results;
      }
   }
}
