using LormeNix.Infrastructure.Entity;
using LormeNix.EntityTypes.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// Responsible for managing the data of the Entity Type Editor regarding the types themselves only as well as
	/// the persistence of that data.
	/// </summary>
	/// <remarks>
	/// The model object provides a more streamlined interface to the entity type system with the intent of providing a
	/// single class that an editor can use as the central manager of its data.  The model should assist in getting data
	/// from and saving it back to some kind of storage, currently that is the IApplicationSettingsRepository but as new
	/// repositories are introduced the model can potentially be repointed to the new storage with limited or no
	/// changes needed to the actual editor code.  This object relies upon the EntityTypeManager as the storage facility
	/// for its data.
	///
	/// This model object also provides an easier way to manage the data associated with the USER INTERFACE CODE of the
	/// editor including providing a layer to abstract the multi-level logic of type data to allow for simpler UI
	/// components to act upon it.  This allows for UI components to not maintain an abundance of temporary variables
	/// and instead rely on the model to provide certain bits of information that the UI needs to update.
	///
	/// This model object also provides a place where some functionality can be housed that is required by the editor.
	/// The object provides this functionality only in terms of performing tasks decided on by the editor.  The editor
	/// itself does not need to have in depth knowledge of the underlying entity type system to perform what needs to be
	/// executed.  The systems used by this model to perform tasks are provided through injection to keep the object
	/// maintainable and more streamlined in interactions with the editor.
	///
	/// This model object does not make any assumptions about how the editor will use it.  This object provides a simplified
	/// way of performing activities by the editor.  It is up to the editor to perform any operations in a specific order.
	/// </remarks>
	internal sealed class EntityTypeTypesSetupModel
	{
		/// <summary>
		/// Initializes an instance of the EntityTypeTypesSetupModel class.
		/// </summary>
		/// <param name="context">
		/// The context that all entity types should be retrieved from/saved to.
		/// </param>
		/// <remarks>
		/// The context passed in is important especially in that the model is suppossed to provide high level access to
		/// the actual types in the system and not just a set of abstracted groups and types.  This means that the model
		/// is responsible for holding the connection to the actual types used by the system in terms of modified (but
		/// unsaved) types.  Through this connection, the model has the responsibilty of saving all types and groups that
		/// are in a modified but unsaved state.
		/// </remarks>
		internal EntityTypeTypesSetupModel(IDataContext context)
		{
			// The context is kept for the whole life of the model because each save asks
			// EntityTypeManager.GetInstance for the manager of this same context, so loading and
			// saving always go to the same storage.
			if (null == context)
			{
				throw new ArgumentNullException("context", "The Data Context cannot be null.  Use DataContextBuilder.DefaultContext if the context is not known.");
			}
            // Later saves call EntityTypeManager.GetInstance with this stored context rather than
            // keeping the manager found here.
            _context = context;
            EntityTypeManager entityTypeManager = EntityTypeManager.GetInstance(_context);
			// Every usage that passes the filter below adds one entry to _currentETypes, _usages
			// and _usagePropertyNames, in the same order. A usage index is therefore valid in all
			// three lists, and the index-based members rely on that. Any new per-usage list must
			// be filled in this same loop.
			foreach (EntityTypeUsageCategory entityTypeUsage in Enum.GetValues(typeof(EntityTypeUsageCategory)))
			{
				// skip the none type and obsolete usages
				if (entityTypeUsage == EntityTypeUsageCategory.Unknown || AttributeHelper.IsObjectObsolete(entityTypeUsage))
				{
					// Skipped usages get no entry in any per-usage list. Usage indexes count only
					// the usages that are kept, so they do not match the enum's underlying values.
					continue;
				}

				// get all entity types that are associated with the usage
				_currentETypes.Add(EntityTypeManager.CloneEntityTypes(entityTypeManager.GetDefinedEntityTypes(entityTypeUsage)));
				// Each usage is added to _usages in the same step as its type collection, so
				// _usages[i] is always the category of _currentETypes[i].
				_usages.Add(entityTypeUsage);

				// initialize the list of property names for each usage
				List<string> propertyNamesForUsage = new List<string>();

				// The loop goes over every property, not only the visible ones. The name lookups
				// below are filled for all properties, and only the per-usage display list is
				// filtered.
				foreach (EntityTypeProperty property in Enum.GetValues(typeof(EntityTypeProperty)))
				{
					// The display name is the key of every name lookup in this class. If two
					// properties shared a display name, the later one would replace the earlier
					// one in those lookups.
					var propertyName = AttributeHelper.GetPropertyDisplayName(property);
					var propertyDescription = AttributeHelper.GetPropertyDescription(property);
					// add the property to the list (property names, types, descriptions) for the current usage
					if (EntityTypeHelper.IsEntityTypePropertyVisible(property) && EntityTypeHelper.IsEntityTypePropertyValidForUsage(property, entityTypeUsage))
					{
						// Only properties that are visible and valid for this usage appear in the
						// usage's list. That list is what GetUsageCategoryPropertyNames hands back
						// for display.
						propertyNamesForUsage.Add(propertyName);
					}

					// These lookups are filled again for each usage with the same values, so the
					// last write wins and nothing depends on the usage. SetPropertySetting and
					// GetPropertyDescription can therefore find a property even if it is hidden
					// for the current usage.
					_propertyNameTypes[propertyName] = property;
					_propertyNameDescriptions[propertyName] = propertyDescription;
					_propertyGroups[propertyName] = EntityTypeHelper.GetPropertyGroupName(property);
				}	// end foreach property to check for validity with the current usage
				// This is added once per kept usage, which keeps _usagePropertyNames at the same
				// index as _usages.
				_usagePropertyNames.Add(propertyNamesForUsage);
			}	// end foreach EntityTypeUsageCategory

			// This assignment replaces the empty list the field was initialised with. It is
			// allowed on a readonly field because it happens inside the constructor.
			_propertyGroupNames = EntityTypeHelper.GetPropertyGroupNames();

			// get the entity type groups
			_currentETGroups = EntityTypeManager.CloneEntityTypeGroups(entityTypeManager.GetDefinedEntityTypeGroups());

			// ensure all types are represented (new types or deletions can cause this issue).
			foreach (EntityTypeCollection types in _currentETypes)
			{
				// The groups must be brought in line with the types before editing starts, so that
				// types added or removed since the groups were stored are represented. The result
				// is ignored here, so the groups are not marked dirty by loading.
				_currentETGroups.RefreshEntityTypeReferences(types);
			}	// end foreach types to ensure they are represented in the groups

			// get the obsolete entity types
			_currentObsoleteETypes = EntityTypeManager.CloneEntityTypes(entityTypeManager.GetObsoleteEntityTypes());
			// Obsolete types and their ID links are kept next to the live types because deletes
			// and ID-changing renames add to them. They are written out together with the types in
			// SaveEntityTypes.
			_currentObsoleteETypeIDs = EntityTypeManager.CloneIDMapping(entityTypeManager.GetObsoleteIDMap());

            // Get EntityType Editor limits.
			_editorSettings = entityTypeManager.GetEditorSettings();

			// The reason starts in the 'passed' state, so reading InvalidTypeNameReason before any
			// validation gives the passed message.
			_invalidTypeNameReason = ResourceHelper.GetString("UI_InvalidTypeNameReason_Passed");

			// Loading is not an edit. Both flags start clear, so a save made right after
			// construction writes nothing.
			_areTypesDirty = false;
			_areGroupsDirty = false;
		}

		#region Public Properties

		/// <summary>
		/// A value indicating that the entity types have been modified and are not yet saved.
		/// </summary>
		internal bool AreTypesDirty
		{
			// This is set by every mutating member that touches a type and cleared only by a
			// successful SaveEntityTypes.
			get { return _areTypesDirty; }
		}

		/// <summary>
		/// A value indicating that the entity groups have been modified and are not yet saved.
		/// </summary>
		internal bool AreGroupsDirty
		{
			// This is set by group edits, and by type edits that change group membership. It is
			// cleared only by a successful SaveGroups.
			get { return _areGroupsDirty; }
		}

		/// <summary>
		/// Gets the number of usages this model represents. (used to bind to ui from outside)
		/// </summary>
		internal int NumberOfUsages
		{
			// This count is also the number of entries in _currentETypes and _usagePropertyNames,
			// because the constructor fills all three lists in step.
			get { return _usages.Count; }
		}

		/// <summary>
		/// Gets and sets the current usage.
		/// </summary>
		internal int CurrentUsage
		{
			get { return _currentUsage; }
			// There is no range check. The value starts at -1, so CurrentUsage must be set to a
			// valid index before any member that reads the current type or the current usage
			// category is used.
			set
			{
				_currentUsage = value;
			}
		}

		internal EntityTypeUsageCategory CurrentUsageCategory
		{
			// This throws while CurrentUsage is still -1 or out of range. CreateNewEntityType and
			// the image list methods read it.
			get { return this._usages[this._currentUsage]; }
		}

		/// <summary>
		/// Gets and sets the current entity type (of the current usage).
		/// </summary>
		internal int CurrentEntityType
		{
			get { return _currentEntityType; }
			// There is no range check. The members that act on the current type index
			// _currentETypes[CurrentUsage] with this value. After a delete or an insert, the
			// caller must set it again.
			set
			{
				_currentEntityType = value;
			}
		}

		/// <summary>
		/// Gets the index of the special type of the current usage, searching from the end; 0 if none is found.
		/// </summary>
		internal int IndexOfSpecialType
		{
			get
			{
				// The search runs from the end, so when several types are special, the last one is
				// reported.
				for (int index = this._currentETypes[this.CurrentUsage].Count - 1; index >= 0; --index)
				{
					if (this._currentETypes[this.CurrentUsage][index].IsSpecialEntity)
					{
						return index;
					}
				}
                // If no type is special, this returns 0, which cannot be told apart from a special
                // type at index 0.
                return 0;
			}
		}

		/// <summary>
		/// Gets and sets the image type of the current type.
		/// </summary>
		internal EntityTypeImageType CurrentTypeImageType
		{
			get
			{
				return this._currentETypes[this._currentUsage][this._currentEntityType].ImageType;
			}
			set
			{
				// The type is only marked dirty when the value actually changes, so setting the
				// same image again does not cause a save.
				if (this._currentETypes[this._currentUsage][this._currentEntityType].ImageType != value)
				{
					this._currentETypes[this._currentUsage][this._currentEntityType].ImageType = value;
					this._areTypesDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets and sets the properties of the current type.
		/// </summary>
		internal EntityTypePropertyUsageCollection CurrentTypeProperties
		{
			get
			{
				return this._currentETypes[this._currentUsage][this._currentEntityType].Properties;
			}
			set
			{
				// Equality is decided by ArePropertiesEqual, so assigning an equal collection
				// leaves the dirty flag and the stored collection as they were.
				if (!this._currentETypes[this._currentUsage][this._currentEntityType].ArePropertiesEqual(value))
				{
					// The stored collection becomes the one passed in. Later changes the caller
					// makes to that collection reach the type.
					this._currentETypes[this._currentUsage][this._currentEntityType].Properties = value;
					this._areTypesDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets and sets the entity type groups.
		/// </summary>
		internal EntityTypeGroupCollection EntityTypeGroups
		{
			get
			{
				return this._currentETGroups;
			}
			set
			{
				// The groups may not be null, because deletes, creates, renames and saves all use
				// this collection directly.
				if (value == null) { throw new ArgumentNullException("EntityTypeGroups"); }
				// The groups are marked dirty on every assignment, even when the same collection
				// is assigned again.
				this._currentETGroups = value;
				this._areGroupsDirty = true;
			}
		}

		/// <summary>
		/// Gets a string describing why the type name is invalid. (set after a call to IsTypeNameValid())
		/// </summary>
		internal string InvalidTypeNameReason
		{
			get { return _invalidTypeNameReason; }
		}

		/// <summary>
		/// Gets the IDTracker instance corresponding to the current obsolete EntityType objects.
		/// </summary>
		internal IDTracker CurrentObsoleteETypeIDs
		{
			get { return _currentObsoleteETypeIDs; }
		}

		#endregion Public Properties

		#region UsageCategory Mapped Members

		/// <summary>
		/// Gets the name of the usage category at the corresponding index.
		/// </summary>
		/// <param name="usageIndex">
		/// The index of the usage to get the name of.
		/// </param>
		/// <returns>
		/// The name of the usage.
		/// </returns>
		internal string GetUsageCategoryName(int usageIndex)
		{
			// If the index is out of range, an empty name is returned instead of an exception, so
			// UI loops can probe freely.
			if (usageIndex < 0 || usageIndex >= this._usages.Count)
			{
				return string.Empty;
			}

			return AttributeHelper.GetUsageCategoryDisplayName(this._usages[usageIndex]);
		}	// end GetUsageCategoryName

		/// <summary>
		/// Gets a list of type names that exist for the corresponding usage.
		/// </summary>
		/// <param name="usageIndex">
		/// The index of the usage to get the type names of.
		/// </param>
		/// <returns>
		/// The type names of the usage.
		/// </returns>
		internal List<string> GetUsageCategoryTypeNames(int usageIndex)
		{
			// The range is checked against _currentETypes. This is the same range as _usages
			// because the two lists are filled together.
			if (usageIndex < 0 || usageIndex >= this._currentETypes.Count)
			{
				// A new empty list is returned for a bad index. Callers cannot tell this from a
				// usage that has no types.
				return new List<string>();
			}

			var typeNames = new List<string>();
			foreach (EntityType entityType in this._currentETypes[usageIndex])
			{
				typeNames.Add(entityType.Name);
			}
			return typeNames;
		}	// end GetUsageCategoryTypeNames

		/// <summary>
		/// Gets the collection of types for the corresponding usage.
		/// </summary>
		/// <param name="usageIndex">
		/// The index of the usage to get the types of.
		/// </param>
		/// <returns>
		/// The type collection of the usage.
		/// </returns>
		internal EntityTypeCollection GetUsageCategoryTypes(int usageIndex)
		{
			if (usageIndex < 0 || usageIndex >= this._currentETypes.Count)
			{
				// For a bad index, a new empty collection is returned that is not stored. Changes
				// made to it are lost and do not mark anything dirty.
				return new EntityTypeCollection();
			}

			// The live collection is returned, not a copy. Changes made through it do not set
			// AreTypesDirty.
			return this._currentETypes[usageIndex];
		}	// end GetUsageCategoryTypes

		/// <summary>
		/// Sets the collection of types for the corresponding usage.
		/// </summary>
		/// <param name="usageIndex">
		/// The index of the usage to set the type collection of.
		/// </param>
		/// <param name="coll">
		/// The collection of types to use instead.
		/// </param>
		internal void SetUsageCategoryTypes(int usageIndex, EntityTypeCollection coll)
		{
			// An index that is out of range is ignored without any error. Nothing changes and no
			// flag is set.
			if (usageIndex >= 0 && usageIndex < this._currentETypes.Count)
			{
				this._currentETypes[usageIndex] = coll;
				this._areTypesDirty = true;

				// The groups are brought in line with the new collection, so that added or removed
				// types are represented.
				bool groupsModified = this._currentETGroups.RefreshEntityTypeReferences(coll);

				// make sure the booleans don't get lost.
				this._areGroupsDirty |= groupsModified;
			}
		}	// end SetUsageCategoryTypes

		/// <summary>
		/// Gets the image of the usage at the given index.
		/// </summary>
		/// <param name="usageIndex">
		/// The index of the usage to get the image of.
		/// </param>
		/// <returns>
		/// A MemoryStream contianing the image.
		/// </returns>
		internal MemoryStream GetUsageCategoryImage(int usageIndex)
		{
			if (usageIndex < 0 || usageIndex >= this._usages.Count)
			{
				// For a bad index, an empty stream is returned instead of an image. The caller
				// must handle a stream of zero length.
				return new MemoryStream();
			}

            return EntityTypeManager.GetUsageCategoryImage(this._usages[usageIndex]);
		}	// end GetUsageCategoryImage

		/// <summary>
		/// Gets the property names of the specified usage.
		/// </summary>
		/// <param name="usageIndex">
		/// The index of the usage to get the property names of.
		/// </param>
		/// <returns>
		/// A list of property names.
		/// </returns>
		internal List<string> GetUsageCategoryPropertyNames(int usageIndex)
		{
			if (usageIndex < 0 || usageIndex >= this._usagePropertyNames.Count)
			{
				return new List<string>();
			}
			// The stored list itself is returned, so a caller that changes it changes what later
			// calls see.
			return this._usagePropertyNames[usageIndex];
		}	// end GetUsageCategoryProperyNames

		internal List<string> GetPropertyGroupNames()
		{
			// The stored list itself is returned, not a copy.
			return this._propertyGroupNames;
		}	// end GetPropertyGroupNames

		internal string GetPropertyGroupName(string propertyName)
		{
			string groupName;
			// An unknown property name gives an empty group name rather than an exception.
			if (!this._propertyGroups.TryGetValue(propertyName, out groupName))
			{
				groupName = string.Empty;
			}
			return groupName;
		}	// end GetPropertyGroupName

		#endregion UsageCategory Mapped Members

		#region Property Mapped Members

		/// <summary>
		/// Sets the setting of the specified property in the current type of the current usage.
		/// </summary>
		/// <param name="propertyName">
		/// The name of the property to change the setting on.
		/// </param>
		/// <param name="setting">
		/// The setting (Include, Exclude, Ignore) to use for the specified property.
		/// </param>
		internal void SetPropertySetting(string propertyName, PropertySetting setting)
		{
			// An unknown name, or a property the current type does not carry, is a silent no-op.
			// The dirty flag is only set when a setting is actually written.
			if (this._propertyNameTypes.ContainsKey(propertyName))
			{
				// The display name is translated to its property enum through the lookup built in
				// the constructor, because the type's collection is keyed by the enum.
				EntityTypePropertyUsage currentSetting = this._currentETypes[this._currentUsage][this._currentEntityType].Properties.Find(this._propertyNameTypes[propertyName]);
				if (currentSetting != null)
				{
					this._currentETypes[this._currentUsage][this._currentEntityType].Properties.SetEntityPropertyUsage(currentSetting.PropertyType, setting);
					this._areTypesDirty = true;
				}
			}
		}	// end SetPropertySetting

		#endregion Property Mapped Members

		#region Methods not mapped to simpler members

		/// <summary>
		/// Saves the Entity Type Groups.
		/// </summary>
		/// <returns>
		/// true if the save succeeds; false otherwise.
		/// </returns>
		private bool SaveGroups()
		{
			// If nothing is dirty, the result is true, so a save with no group changes counts as a
			// success.
			bool retVal = true;

			if (this._areGroupsDirty)
			{
				// The groups are saved through the manager of the same context that loaded them.
				if (EntityTypeManager.GetInstance(this._context).SaveEntityTypeGroups(this._currentETGroups))
				{
					// The dirty flag is cleared only when the save succeeds. After a failure the
					// groups stay dirty and a later save tries again.
					this._areGroupsDirty = false;
					retVal = true;
				}
				else
				{
					retVal = false;
				}
			}
			return retVal;
		}	// end SaveGroups

		/// <summary>
		/// Tests the group structures; a group that still holds entity types makes them invalid.
		/// </summary>
		/// <returns>
		/// True if the structures are 'ok'; false otherwise.
		/// </returns>
		internal bool GroupStructuresAreValid()
		{
			// The structure counts as valid only when every group is empty of entity types. A
			// single group that still holds types makes the result false.
			bool retVal = true;

			// With no groups at all, the result is true.
			foreach (EntityTypeGroup group in this._currentETGroups)
			{
				if (group.NumberOfEntityTypes > 0)
				{
					retVal = false;
					break;
				}
			}	// end foreach group

			return retVal;
		}	// end GroupStructuresAreValid

		/// <summary>
		/// Determines if the current type is a girder as distinguished by entity type properties.
		/// </summary>
		/// <returns>
		/// True if the current type is a girder; false otherwise.
		/// </returns>
		internal bool IsCurrentTypeGirder()
		{
			// A type counts as a girder only when Girder_IsGirder is set to Include. Exclude and
			// Ignore both count as not a girder.
			return (PropertySetting.Include == this._currentETypes[this._currentUsage][this._currentEntityType].GetEntityPropertySetting(EntityTypeProperty.Girder_IsGirder));
		}	// end IsCurrentTypeGirder

		/// <summary>
		/// Determines if the current type is a gable as distinguished by entity type properties.
		/// </summary>
		/// <returns>
		/// True if the current type is a gable; false otherwise.
		/// </returns>
		internal bool IsCurrentTypeGable()
		{
			// At least one of the following property flags must be true to imply a gable type.
			bool isGableStud = PropertySetting.Include == this._currentETypes[this._currentUsage][this._currentEntityType].GetEntityPropertySetting(EntityTypeProperty.Gable_IsGableStud);
			// Each flag counts only when its setting is Include.
			bool isVerticalGableBracing = PropertySetting.Include == this._currentETypes[this._currentUsage][this._currentEntityType].GetEntityPropertySetting(EntityTypeProperty.Gable_IsVerticalGableBracing);
            bool isTopChord = PropertySetting.Include == this._currentETypes[this._currentUsage][this._currentEntityType].GetEntityPropertySetting(EntityTypeProperty.TruncatedGable_IsCommonChord);
            bool isBottomChord = PropertySetting.Include == this._currentETypes[this._currentUsage][this._currentEntityType].GetEntityPropertySetting(EntityTypeProperty.TruncatedGable_IsBottomChord);

            // Any one of the four enabled flags is enough to treat the type as a gable.
            return isGableStud || isVerticalGableBracing || isTopChord || isBottomChord;
		}	// end IsCurrentTypeGable

		/// <summary>
		/// Determines if the current type is "The Default Type" for the current usage.
		/// </summary>
		/// <returns>
		/// True if the current type is "The Default" for the current usage; false otherwise.
		/// </returns>
		internal bool IsCurrentTypeTheDefaultType()
		{
			// The current usage and the current type must be valid indexes. There is no range
			// check here.
			return this._currentETypes[this._currentUsage][this._currentEntityType].IsDefaultEntity;
		}	// end IsCurrentTypeTheDefaultType

		/// <summary>
		/// Swaps the types in the Entity Type Collection for the current usage at the specified indexes.
		/// </summary>
		/// <param name="index1">
		/// The first index to swap, must be within the bounds of the collection being swapped.
		/// </param>
		/// <param name="index2">
		/// The second index to swap, must be within the bounds of the collection being swapped.
		/// </param>
		/// <remarks>
		/// This method does not check for out-of-bounds indexes so you must ensure that you never call this method with indexes that are not valid.
		/// No other processing occurs by this method.  No other collections are affected by this method.
		/// This method does not account for the bottom type needing to be on the bottom of the list, that is
		///     expected to be handled by the calling code (only the calling code can determine the desired result).
		/// </remarks>
		internal void SwapEntityTypePositions(int index1, int index2)
		{
			// Only the current usage's collection is reordered. The groups and the default flags
			// are not touched.
			EntityType temp = this._currentETypes[this._currentUsage][index1];
			this._currentETypes[this._currentUsage][index1] = this._currentETypes[this._currentUsage][index2];
			this._currentETypes[this._currentUsage][index2] = temp;
			// A swap is always treated as a change, even when both indexes are the same.
			this._areTypesDirty = true;
		}	// end SwapEntityTypePositions

		/// <summary>
		/// Deletes the entity type at the current usage.
		/// </summary>
		/// <param name="indexToDelete">
		/// The index of the item to delete from the current usage.
		/// </param>
		internal void DeleteEntityType(int indexToDelete)
		{
			// The index is not checked. An index out of range throws before anything is changed.
			EntityType deleteType = this._currentETypes[this._currentUsage][indexToDelete];

			// mark the type as obsolete
			this._currentObsoleteETypes.AddEntityType(deleteType);
			// A link to Guid.Empty records that the deleted ID has no replacement. Compare the
			// rename path, which links the old ID to the new type's ID.
			this._currentObsoleteETypeIDs.AddLinkedID(deleteType.ID, Guid.Empty);

			// A new default is chosen before the type is removed, so the collection still holds
			// the deleted type while the search runs.
			if (deleteType.IsDefaultEntity)
			{
				// determine the new default here
				var newDefaultType = this._currentETypes[this._currentUsage].FindSpecialType();
				// The special type is preferred as the new default. Only when there is none, or it
				// is the type being deleted, does the first other type in the list take over.
				if (newDefaultType == deleteType)
				{
					newDefaultType = null;
				}
				if (newDefaultType == null)
				{
					newDefaultType = this._currentETypes[this._currentUsage].FirstOrDefault(t => t != deleteType);
				}
				// A usage whose only type is being deleted ends up with no type marked as default.
				if (newDefaultType != null)
				{
					newDefaultType.IsDefaultEntity = true;
				}
			}

			// The type is removed from the groups before it leaves the collection, and the groups
			// are always marked dirty here.
			this._currentETGroups.RemoveEntityType(deleteType);
			this._areGroupsDirty = true;

			this._currentETypes[this._currentUsage].RemoveEntityType(deleteType);
			this._areTypesDirty = true;
		}	// end DeleteEntityType

		/// <summary>
		/// Persists all entity types to disk if modifications have been made.
		/// </summary>
		/// <returns>
		/// True if the save is successful or no modifications were made; false otherwise.
		/// </returns>
		/// <remarks>
		/// All types are flattened out for this operation.  The types that are saved are specific to the mapping
		/// of types to usages, etc.
		/// </remarks>
		internal bool SaveEntityTypes()
		{
			// The result starts as true, so with no type changes the method goes straight on to
			// the group save.
			bool retVal = true;
			if (this._areTypesDirty)
			{
				// All usages are flattened into one collection, because the manager saves every
				// live type together with the obsolete list and the ID links in one call.
				EntityTypeCollection saveMe = new EntityTypeCollection();
				foreach (EntityTypeCollection coll in this._currentETypes)
				{
					saveMe.AddRange(coll);
				}
				// Any type without member options is given the defaults for its properties before
				// saving. This changes the in-memory types, and the change stays even when the
				// save fails.
				foreach(EntityType et in saveMe)
				{
					if(!et.MemberOptions.Any())
					{
						et.MemberOptions.AddRange(EntityTypeManager.CreateDefaultMemberOptions(et.Properties));
					}
				}
				// The obsolete types and the ID links go with the live types, so that deletes and
				// ID-changing renames are written in the same call.
				if (EntityTypeManager.GetInstance(this._context).SaveEntityTypes(saveMe, this._currentObsoleteETypes, this._currentObsoleteETypeIDs))
				{
					// The types stay dirty after a failed save, so a later call tries again.
					this._areTypesDirty = false;
					retVal = true;
				}
				else
				{
					retVal = false;
				}
			}

			// save the entity type groups
			if (retVal)
			{
				// The groups are saved only when the type save succeeded or was not needed. After
				// a failed type save, the group changes are kept for a later attempt.
				retVal = this.SaveGroups();
			}

			return retVal;
		}	// end SaveEntityTypes

		/// <summary>
		/// Creates a new entity type and adds it to the current usage.
		/// </summary>
		/// <param name="indexToCopy">
		/// The index of the type to copy into the new type, -1 means create new and do not copy.
		/// </param>
		/// <param name="indexToInsertAt">
		/// The index to insert the new type into the current usage collection at.
		/// </param>
		/// <returns>
		/// The name of the new type created.
		/// </returns>
		internal string CreateNewEntityType(int indexToCopy, int indexToInsertAt)
		{
			// determine a unique name for the current usage
			string newTypeName = CollectionHelper.NewEntityTypeName(this._currentETypes[this._currentUsage]);

			EntityTypeImageType newTypeImageType;
			EntityTypePropertyUsageCollection newTypeProperties;
			EntityTypeMemberOptionCollection newMemberOptions;

			// An indexToCopy of -1 builds the new type from the defaults for the current usage
			// category. Any other value must be a valid index into the current usage.
			if (indexToCopy == -1)
			{
				newTypeProperties = EntityTypeManager.CreateDefaultEntityTypePropertyUsages(this.CurrentUsageCategory);
				// A new type made from scratch starts with no member options. SaveEntityTypes
				// fills in default options for it at save time.
				newMemberOptions = new EntityTypeMemberOptionCollection();
				newTypeImageType = EntityTypeManager.GetDefaultImageTypeForUsage(this.CurrentUsageCategory);
			}
			else
			{
				// When copying, the source's property and member option collections are copied
				// rather than shared, so editing the new type does not change the source.
				newTypeProperties = this._currentETypes[this._currentUsage][indexToCopy].Properties.Copy();
				newMemberOptions = this._currentETypes[this._currentUsage][indexToCopy].MemberOptions.Copy();
				newTypeImageType = this._currentETypes[this._currentUsage][indexToCopy].ImageType;
			}
            
			// create the actual new type and add it to the collection
            EntityType newEntityType = new EntityType(newTypeName, this.CurrentUsageCategory, newTypeImageType, newTypeProperties, newMemberOptions);
			// indexToInsertAt is not checked here. It is handed straight to the collection.
			this._currentETypes[this._currentUsage].InsertEntityType(indexToInsertAt, newEntityType);
			this._areTypesDirty = true;

			// add the type to the default group
			this._currentETGroups.AddEntityType(newEntityType);
			this._areGroupsDirty = true;

			// The generated name is returned so that the caller can show it or select it. The
			// caller is also responsible for setting CurrentEntityType to the new position.
			return newTypeName;
		}	// end CreateNewEntityType

		/// <summary>
		/// Determines if the specified type name follows the naming rules for a Entity Type.
		/// </summary>
		/// <param name="name">
		/// The type name to evaluate.
		/// </param>
		/// <returns>
		/// True if the name is considered valid; false otherwise.
		/// </returns>
		/// <remarks>
		/// This method also sets the InvalidTypeNameReason property to be 'Passed' if the name is valid or a detailed message if it is invalid.
		/// </remarks>
		internal bool IsTypeNameValid(string name)
		{
			// trim the incoming name just in case it wasn't cleaned up
			name = name.Trim();

			// determine if the name matches the naming standards
			bool retVal = Regex.IsMatch(name, ResourceHelper.GetString("UI_ValidTypeNameRegex"));
			// The first failing check sets the reason. The later checks run only while retVal is
			// still true, so the first failure message is kept.
			if (!retVal)
			{
				this._invalidTypeNameReason = ResourceHelper.GetString("UI_InvalidTypeNameReason_FailedRegex");
			}

			// The length is checked on the trimmed name against the editor setting. For example,
			// with a limit of 30, a 31-character name fails and the limit is put into the message.
			if (retVal && name.Length > this._editorSettings.EntityTypeNameLengthLimit)
			{
				retVal = false;
				this._invalidTypeNameReason = string.Format(ResourceHelper.GetString("UI_InvalidTypeNameReason_FailedLength"), this._editorSettings.EntityTypeNameLengthLimit);
			}

			// determine if the name is unique
			EntityType foundType = this._currentETypes[this._currentUsage].FindByEffectiveName(name);
			// A match on the current type itself is allowed, so checking the name the current type
			// already has passes the uniqueness check. The lookup uses the effective name rather
			// than the raw name.
			if (retVal && foundType != null && foundType != this._currentETypes[this._currentUsage][this._currentEntityType])
			{
				retVal = false;
				this._invalidTypeNameReason = ResourceHelper.GetString("UI_InvalidTypeNameReason_FailedUnique");
			}

			// set the reason string when the name is determined to be valid
			if (retVal)
			{
				// On success the reason is set back to 'passed', so a message left from an earlier
				// failed check is not reported again.
				this._invalidTypeNameReason = ResourceHelper.GetString("UI_InvalidTypeNameReason_Passed");
			}

			return retVal;
		}	// end IsTypeNameValid

		/// <summary>
		/// Determines if the specified type name is the default type name in the current usage.
		/// </summary>
		/// <param name="name">
		/// The name of the type to check to determine if it is the default type for the current usage.
		/// </param>
		/// <returns>
		/// True if the given type name is the default type of the current usage, false otherwise.
		/// </returns>
		public bool IsTypeNameTheDefaultType(string name)
		{
			// trim the incoming name just in case it wasn't cleaned up
			bool isDefaultType = false;
			// Unlike IsTypeNameValid, the lookup here uses Find with the name and the current
			// category, not FindByEffectiveName.
			name = name.Trim();

			var existingType = this._currentETypes[this._currentUsage].Find(name, this.CurrentUsageCategory);
			if(existingType != null)
			{
				// An unknown name gives false rather than an error.
				isDefaultType = existingType.IsDefaultEntity;
			}
			return isDefaultType;
		}

		/// <summary>
		/// Sets the name of the current entity type (of the current usage), replacing the type when the new name creates a different ID.
		/// </summary>
		internal void SetCurrentTypeName(string name, bool inCreateNewTypeProcessing)
		{
			// ensure the incoming name is trimmed for whitespace
			name = name.Trim();

			// A name that is empty or only whitespace is ignored without any error. The type keeps
			// its old name and nothing is marked dirty.
			if (string.IsNullOrEmpty(name))
			{
				return;
			}

			EntityType currentType = this._currentETypes[this._currentUsage][this._currentEntityType];
			// If the trimmed name is the same as the current name, nothing happens and no flag is
			// set.
			if (currentType.Name != name)
			{
				// determine if the business rules will create a new type for the new name
				if (inCreateNewTypeProcessing)
				{
					// due to the way additions are processed, we know that we can modify the type (add process does the copy of data not us).
					this._currentETGroups.RemoveEntityType(currentType);
					// During creation the type is renamed in place and its ID rebuilt. It is
					// removed from the groups first and added back afterwards, because its ID
					// changes while it is a member.
					currentType.Name = name;
					// The ID is rebuilt after the name is set, because the ID depends on the name.
					currentType.RebuildID();
					this._currentETGroups.AddEntityType(currentType);
					this._areGroupsDirty = true;
				}
				else if (currentType.NameCreatesDifferentID(name))
				{
					// make a copy of the type
					var renamedType = currentType.Copy();

					// set the new name and make sure the IDs are attached correctly
					renamedType.Name = name;
					// The copy gets a fresh ID based on the new name. The old type keeps its ID,
					// so the link recorded below maps the old ID to the new one.
					renamedType.RebuildID();

					// add a type to the obsolete list
					this._currentObsoleteETypes.AddEntityType(currentType);
					// Linking the old ID to the new ID lets the save carry references from the old
					// type over to the renamed type.
					this._currentObsoleteETypeIDs.AddLinkedID(currentType.ID, renamedType.ID);

					// remove the type from the current type collection
					this._currentETypes[this._currentUsage].RemoveAt(this._currentEntityType);

					// put the new type where the old type was.
					this._currentETypes[this._currentUsage].InsertEntityType(this._currentEntityType, renamedType);

					// rename the type in the groups collection
					this._currentETGroups.ReplaceEntityType(currentType, renamedType);
					// The groups hold the type itself, so the replacement keeps the group
					// membership when the type object changes.
					this._areGroupsDirty = true;
				}
				else
				{
					// A rename that leaves the ID as it is keeps the same type object in place.
					// The groups need no change in this case.
					currentType.Name = name;
				}
				// Every path that changes the name marks the types dirty.
				this._areTypesDirty = true;
			}
		}	// end SetCurrentTypeName

		/// <summary>
		/// Sets the current entity type as the default type of the current entity type usage .
		/// </summary>
		internal void SetCurrentTypeAsDefaultType()
		{
			// The current usage and the current type must be valid indexes. There is no range
			// check here.
			EntityType currentEntityType = this._currentETypes[this._currentUsage][this._currentEntityType];

			// only do something if not already set to avoid modifying the data when no change is actually necessary.
			if (!currentEntityType.IsDefaultEntity)
			{
				// clear the existing default type in the current usage
				this._currentETypes[this._currentUsage].FindDefaultType().IsDefaultEntity = false;

				// set the current type as the default for the current usage
				currentEntityType.IsDefaultEntity = true;
				// The old default is cleared before the new one is set, so the usage has exactly
				// one default when this finishes.
				this._areTypesDirty = true;
			}
		}	// end SetCurrentTypeAsDefaultType

		internal string GetPropertyDescription(string propName)
		{
			string descriptionString;
			// An unknown property name gives an empty description rather than an exception.
			if (!this._propertyNameDescriptions.TryGetValue(propName, out descriptionString))
			{
				return string.Empty;
			}
			return descriptionString;
		}	// end GetPropertyDescription

		internal List<EntityTypeImageType> GetNormalImagesForCurrentUsage()
		{
			List<EntityTypeImageType> retVal = new List<EntityTypeImageType>();

			// For a usage not named in the switch, the start and end bounds keep these initial
			// values.
			EntityTypeImageType startNormalIndex = EntityTypeImageType.StandardSolidWall, endNormalIndex = EntityTypeImageType.StandardTruss;
			EntityTypeImageType startHorizontalNormalIndex = EntityTypeImageType.StandardSolidWall, endHorizontalNormalIndex = EntityTypeImageType.StandardTruss;
			// The Girder and Gable cases do not set the horizontal bounds, so for them the second
			// AddImages call uses the initial _Default and UNKNOWN values.
			switch (this.CurrentUsageCategory)
			{
				case EntityTypeUsageCategory.Roof:
					startNormalIndex = EntityTypeImageType.StandardTruss;
					// Each range takes every enum value from its start to its end, both included.
					// It therefore depends on the order of the EntityTypeImageType declarations.
					// Adding a value inside a range adds it to this list.
					endNormalIndex = EntityTypeImageType.TruncatedTrayTruss;
					startHorizontalNormalIndex = EntityTypeImageType.StandardAttic;
					endHorizontalNormalIndex = EntityTypeImageType.GambrelAtticTruss;
					break;
				case EntityTypeUsageCategory.Floor:
					startNormalIndex = EntityTypeImageType.FloorTruss;
					endNormalIndex = EntityTypeImageType.FloorJoist;
					break;
				case EntityTypeUsageCategory.Wall:
					// Gable usage uses the same Gable range in the normal, girder and gable image
					// lists.
					startNormalIndex = EntityTypeImageType.StandardWoodWall;
					endNormalIndex = EntityTypeImageType.StandardSolidWall;
					break;
			};
			this.AddImages(retVal, startNormalIndex, endNormalIndex);
			this.AddImages(retVal, startHorizontalNormalIndex, endHorizontalNormalIndex);
			return retVal;
		}	// end GetNormalImagesForCurrentUsage

		internal List<EntityTypeImageType> GetGirderImagesForCurrentUsage()
		{
			List<EntityTypeImageType> retVal = new List<EntityTypeImageType>();

			EntityTypeImageType startGirderIndex = EntityTypeImageType.StandardSolidWall, endGirderIndex = EntityTypeImageType.StandardTruss;
			EntityTypeImageType startHorizontalGirderIndex = EntityTypeImageType.StandardSolidWall, endHorizontalGirderIndex = EntityTypeImageType.StandardTruss;
			switch (this.CurrentUsageCategory)
			{
				case EntityTypeUsageCategory.Roof:
					// The girder list uses the girder-variant range of each family. Its bounds
					// must stay in step with the declaration order of the enum, just as in
					// GetNormalImagesForCurrentUsage.
					startGirderIndex = EntityTypeImageType.GirderStandardTruss;
					endGirderIndex = EntityTypeImageType.GirderTruncatedTrayTruss;
					startHorizontalGirderIndex = EntityTypeImageType.GirderStandardAttic;
					endHorizontalGirderIndex = EntityTypeImageType.GirderGambrelAtticTruss;
					break;
				case EntityTypeUsageCategory.Floor:
					startGirderIndex = EntityTypeImageType.GirderFloorTruss;
					endGirderIndex = EntityTypeImageType.GirderFloorJoist;
					break;
				case EntityTypeUsageCategory.Wall:
					startGirderIndex = EntityTypeImageType.StandardWoodWall;
					endGirderIndex = EntityTypeImageType.StandardSolidWall;
					break;
			};
			this.AddImages(retVal, startGirderIndex, endGirderIndex);
			this.AddImages(retVal, startHorizontalGirderIndex, endHorizontalGirderIndex);

			return retVal;
		}	// end GetGirderImagesForCurrentUsage

		internal List<EntityTypeImageType> GetGableImagesForCurrentUsage()
		{
			List<EntityTypeImageType> retVal = new List<EntityTypeImageType>();

			EntityTypeImageType startGableIndex = EntityTypeImageType.StandardSolidWall, endGableIndex = EntityTypeImageType.StandardTruss;
			EntityTypeImageType startHorizontalGableIndex = EntityTypeImageType.StandardSolidWall, endHorizontalGableIndex = EntityTypeImageType.StandardTruss;
			switch (this.CurrentUsageCategory)
			{
				case EntityTypeUsageCategory.Roof:
					// The gable list uses the gable-variant range of each family. The Gable usage
					// case uses the same range as the other two lists.
					startGableIndex = EntityTypeImageType.DetailOnlyStandardTruss;
					endGableIndex = EntityTypeImageType.DetailOnlyTruncatedTrayTruss;
					startHorizontalGableIndex = EntityTypeImageType.DetailOnlyStandardAttic;
					endHorizontalGableIndex = EntityTypeImageType.DetailOnlyGambrelAtticTruss;
					break;
				case EntityTypeUsageCategory.Floor:
					startGableIndex = EntityTypeImageType.DetailOnlyFloorTruss;
					endGableIndex = EntityTypeImageType.DetailOnlyFloorJoist;
					break;
				case EntityTypeUsageCategory.Wall:
					startGableIndex = EntityTypeImageType.StandardWoodWall;
					endGableIndex = EntityTypeImageType.StandardSolidWall;
					break;
			};
			this.AddImages(retVal, startGableIndex, endGableIndex);
			this.AddImages(retVal, startHorizontalGableIndex, endHorizontalGableIndex);

			return retVal;
		}	// end GetGableImagesForCurrentUsage

		private void AddImages(List<EntityTypeImageType> imageList, EntityTypeImageType startIndex, EntityTypeImageType endIndex)
		{
			// The loop steps through the underlying enum values, so it also includes any value
			// declared between the two bounds. If the start comes after the end, nothing is added.
			for (EntityTypeImageType index = startIndex; index <= endIndex; index++)
			{
				imageList.Add(index);
			}
		}	// end AddImages

		/// <summary>
		/// Any girder or gable image is mapped to its plain counterpart. Values that are already
		/// plain, and any values not listed, are returned unchanged, so the call is safe to repeat.
		/// </summary>
		internal EntityTypeImageType MapImageTypeToNormalImageType(EntityTypeImageType imageType)
		{
			EntityTypeImageType returnImageType;
			switch (imageType)
			{
				#region Panel, Gable and System(Roof) Images

				case EntityTypeImageType.StandardTruss:
				case EntityTypeImageType.HalfTruss:
				case EntityTypeImageType.TruncatedTruss:
				case EntityTypeImageType.HalfTruncatedTruss:
				case EntityTypeImageType.RoofRafter:
				case EntityTypeImageType.OpenJack:
				case EntityTypeImageType.PartialJack:
				case EntityTypeImageType.ClosedJack:
				case EntityTypeImageType.CeilingJoist:
				case EntityTypeImageType.Outlooker:
				case EntityTypeImageType.VergeSprocket:
				case EntityTypeImageType.Valley:
				case EntityTypeImageType.HalfValley:
				case EntityTypeImageType.TruncatedValley:
				case EntityTypeImageType.HalfTruncatedValley:
				case EntityTypeImageType.ParallelChordTruss:
				case EntityTypeImageType.PitchedParallelChordTruss:
				case EntityTypeImageType.ScissorTruss:
				case EntityTypeImageType.HalfScissorTruss:
				case EntityTypeImageType.TruncatedScissorTruss:
				case EntityTypeImageType.HalfTruncatedScissorTruss:
				case EntityTypeImageType.LayinGable:
				case EntityTypeImageType.HalfLayinGable:
				case EntityTypeImageType.GableLadder:
				case EntityTypeImageType.BarrelTruss:
				case EntityTypeImageType.BowstringTruss:
				case EntityTypeImageType.BowstringBarrelTruss:
				case EntityTypeImageType.CathedralTrayTruss:
				case EntityTypeImageType.CathedralTruss:
				case EntityTypeImageType.GambrelTruss:
				case EntityTypeImageType.HalfCathedralTruss:
				case EntityTypeImageType.InvertedTruss:
				case EntityTypeImageType.ParallelChordScissorTruss:
				case EntityTypeImageType.ParapetTruss:
				case EntityTypeImageType.PolynesianTruss:
				case EntityTypeImageType.PorchTruss:
				case EntityTypeImageType.SlopingFlatTruss:
				case EntityTypeImageType.SlopingParapetTruss:
				case EntityTypeImageType.StandardCapTruss:
				case EntityTypeImageType.TailBearingCathedralTruss:
				case EntityTypeImageType.TailBearingTruss:
				case EntityTypeImageType.TrayTruss:
				case EntityTypeImageType.TruncatedCathedralTruss:
				case EntityTypeImageType.TruncatedTrayTruss:
				case EntityTypeImageType.FloorTruss:
				case EntityTypeImageType.PosiStrutFloor:
				case EntityTypeImageType.PosiStrutRafter:
				case EntityTypeImageType.FloorJoist:
				case EntityTypeImageType.StandardAttic:
				case EntityTypeImageType.HalfAttic:
				case EntityTypeImageType.TruncatedAttic:
				case EntityTypeImageType.HalfTruncatedAttic:
				case EntityTypeImageType.GambrelAtticTruss:
					// Values that are already plain map to themselves.
					returnImageType = imageType;
					break;
				// Only the girder variants listed below have a plain counterpart here. Any other
				// girder value falls to the default case and is returned unchanged.
				case EntityTypeImageType.GirderStandardTruss:
					returnImageType = EntityTypeImageType.StandardTruss;
					break;
				case EntityTypeImageType.GirderHalfTruss:
					returnImageType = EntityTypeImageType.HalfTruss;
					break;
				case EntityTypeImageType.GirderTruncatedTruss:
					returnImageType = EntityTypeImageType.TruncatedTruss;
					break;
				case EntityTypeImageType.GirderHalfTruncatedTruss:
					returnImageType = EntityTypeImageType.HalfTruncatedTruss;
					break;
				case EntityTypeImageType.GirderRoofRafter:
					returnImageType = EntityTypeImageType.RoofRafter;
					break;
				case EntityTypeImageType.GirderOpenJack:
					returnImageType = EntityTypeImageType.OpenJack;
					break;
				case EntityTypeImageType.GirderPartialJack:
					returnImageType = EntityTypeImageType.PartialJack;
					break;
				case EntityTypeImageType.GirderClosedJack:
					returnImageType = EntityTypeImageType.ClosedJack;
					break;
				case EntityTypeImageType.GirderCeilingJoist:
					returnImageType = EntityTypeImageType.CeilingJoist;
					break;
				case EntityTypeImageType.GirderOutlooker:
					returnImageType = EntityTypeImageType.Outlooker;
					break;
				case EntityTypeImageType.GirderVergeSprocket:
					returnImageType = EntityTypeImageType.VergeSprocket;
					break;
				case EntityTypeImageType.GirderParallelChordTruss:
					returnImageType = EntityTypeImageType.ParallelChordTruss;
					break;
				case EntityTypeImageType.GirderPitchedParallelChordTruss:
					returnImageType = EntityTypeImageType.PitchedParallelChordTruss;
					break;
				case EntityTypeImageType.GirderScissorTruss:
					returnImageType = EntityTypeImageType.ScissorTruss;
					break;
				case EntityTypeImageType.GirderHalfScissorTruss:
					returnImageType = EntityTypeImageType.HalfScissorTruss;
					break;
				case EntityTypeImageType.GirderTruncatedScissorTruss:
					returnImageType = EntityTypeImageType.TruncatedScissorTruss;
					break;
				case EntityTypeImageType.GirderHalfTruncatedScissorTruss:
					returnImageType = EntityTypeImageType.HalfTruncatedScissorTruss;
					break;
				case EntityTypeImageType.GirderBarrelTruss:
					returnImageType = EntityTypeImageType.BarrelTruss;
					break;
				case EntityTypeImageType.GirderBowstringTruss:
					returnImageType = EntityTypeImageType.BowstringTruss;
					break;
				case EntityTypeImageType.GirderBowstringBarrelTruss:
					returnImageType = EntityTypeImageType.BowstringBarrelTruss;
					break;
				case EntityTypeImageType.GirderCathedralTrayTruss:
					returnImageType = EntityTypeImageType.CathedralTrayTruss;
					break;
				case EntityTypeImageType.GirderCathedralTruss:
					returnImageType = EntityTypeImageType.CathedralTruss;
					break;
				case EntityTypeImageType.GirderGambrelTruss:
					returnImageType = EntityTypeImageType.GambrelTruss;
					break;
				case EntityTypeImageType.GirderHalfCathedralTruss:
					returnImageType = EntityTypeImageType.HalfCathedralTruss;
					break;
				case EntityTypeImageType.GirderInvertedTruss:
					returnImageType = EntityTypeImageType.InvertedTruss;
					break;
				case EntityTypeImageType.GirderParallelChordScissorTruss:
					returnImageType = EntityTypeImageType.ParallelChordScissorTruss;
					break;
				case EntityTypeImageType.GirderParapetTruss:
					returnImageType = EntityTypeImageType.ParapetTruss;
					break;
				case EntityTypeImageType.GirderPolynesianTruss:
					returnImageType = EntityTypeImageType.PolynesianTruss;
					break;
				case EntityTypeImageType.GirderPorchTruss:
					returnImageType = EntityTypeImageType.PorchTruss;
					break;
				case EntityTypeImageType.GirderSlopingFlatTruss:
					returnImageType = EntityTypeImageType.SlopingFlatTruss;
					break;
				case EntityTypeImageType.GirderSlopingParapetTruss:
					returnImageType = EntityTypeImageType.SlopingParapetTruss;
					break;
				case EntityTypeImageType.GirderStandardCapTruss:
					returnImageType = EntityTypeImageType.StandardCapTruss;
					break;
				case EntityTypeImageType.GirderTailBearingCathedralTruss:
					returnImageType = EntityTypeImageType.TailBearingCathedralTruss;
					break;
				case EntityTypeImageType.GirderTailBearingTruss:
					returnImageType = EntityTypeImageType.TailBearingTruss;
					break;
				case EntityTypeImageType.GirderTrayTruss:
					returnImageType = EntityTypeImageType.TrayTruss;
					break;
				case EntityTypeImageType.GirderTruncatedCathedralTruss:
					returnImageType = EntityTypeImageType.TruncatedCathedralTruss;
					break;
				case EntityTypeImageType.GirderTruncatedTrayTruss:
					returnImageType = EntityTypeImageType.TruncatedTrayTruss;
					break;
				case EntityTypeImageType.GirderFloorTruss:
					returnImageType = EntityTypeImageType.FloorTruss;
					break;
				case EntityTypeImageType.GirderPosiStrutFloor:
					returnImageType = EntityTypeImageType.PosiStrutFloor;
					break;
				case EntityTypeImageType.GirderPosiStrutRafter:
					returnImageType = EntityTypeImageType.PosiStrutRafter;
					break;
				case EntityTypeImageType.GirderFloorJoist:
					returnImageType = EntityTypeImageType.FloorJoist;
					break;
				case EntityTypeImageType.GirderStandardAttic:
					returnImageType = EntityTypeImageType.StandardAttic;
					break;
				case EntityTypeImageType.GirderHalfAttic:
					returnImageType = EntityTypeImageType.HalfAttic;
					break;
				case EntityTypeImageType.GirderTruncatedAttic:
					returnImageType = EntityTypeImageType.TruncatedAttic;
					break;
				case EntityTypeImageType.GirderHalfTruncatedAttic:
					returnImageType = EntityTypeImageType.HalfTruncatedAttic;
					break;
				case EntityTypeImageType.GirderGambrelAtticTruss:
					returnImageType = EntityTypeImageType.GambrelAtticTruss;
					break;
				// The gable variants map to the same plain images as the girder variants, so the
				// normal form is the same whichever variant it came from.
				case EntityTypeImageType.DetailOnlyStandardTruss:
					returnImageType = EntityTypeImageType.StandardTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfTruss:
					returnImageType = EntityTypeImageType.HalfTruss;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedTruss:
					returnImageType = EntityTypeImageType.TruncatedTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfTruncatedTruss:
					returnImageType = EntityTypeImageType.HalfTruncatedTruss;
					break;
				case EntityTypeImageType.DetailOnlyRoofRafter:
					returnImageType = EntityTypeImageType.RoofRafter;
					break;
				case EntityTypeImageType.DetailOnlyOpenJack:
					returnImageType = EntityTypeImageType.OpenJack;
					break;
				case EntityTypeImageType.DetailOnlyPartialJack:
					returnImageType = EntityTypeImageType.PartialJack;
					break;
				case EntityTypeImageType.DetailOnlyClosedJack:
					returnImageType = EntityTypeImageType.ClosedJack;
					break;
				case EntityTypeImageType.DetailOnlyCeilingJoist:
					returnImageType = EntityTypeImageType.CeilingJoist;
					break;
				case EntityTypeImageType.DetailOnlyOutlooker:
					returnImageType = EntityTypeImageType.Outlooker;
					break;
				case EntityTypeImageType.DetailOnlyVergeSprocket:
					returnImageType = EntityTypeImageType.VergeSprocket;
					break;
				case EntityTypeImageType.DetailOnlyValley:
					returnImageType = EntityTypeImageType.Valley;
					break;
				case EntityTypeImageType.DetailOnlyHalfValley:
					returnImageType = EntityTypeImageType.HalfValley;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedValley:
					returnImageType = EntityTypeImageType.TruncatedValley;
					break;
				case EntityTypeImageType.DetailOnlyHalfTruncatedValley:
					returnImageType = EntityTypeImageType.HalfTruncatedValley;
					break;
				case EntityTypeImageType.DetailOnlyParallelChordTruss:
					returnImageType = EntityTypeImageType.ParallelChordTruss;
					break;
				case EntityTypeImageType.DetailOnlyPitchedParallelChordTruss:
					returnImageType = EntityTypeImageType.PitchedParallelChordTruss;
					break;
				case EntityTypeImageType.DetailOnlyScissorTruss:
					returnImageType = EntityTypeImageType.ScissorTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfScissorTruss:
					returnImageType = EntityTypeImageType.HalfScissorTruss;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedScissorTruss:
					returnImageType = EntityTypeImageType.TruncatedScissorTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfTruncatedScissorTruss:
					returnImageType = EntityTypeImageType.HalfTruncatedScissorTruss;
					break;
				case EntityTypeImageType.DetailOnlyLayinGable:
					returnImageType = EntityTypeImageType.LayinGable;
					break;
				case EntityTypeImageType.DetailOnlyHalfLayinGable:
					returnImageType = EntityTypeImageType.HalfLayinGable;
					break;
				case EntityTypeImageType.DetailOnlyGableLadder:
					returnImageType = EntityTypeImageType.GableLadder;
					break;
				case EntityTypeImageType.DetailOnlyBarrelTruss:
					returnImageType = EntityTypeImageType.BarrelTruss;
					break;
				case EntityTypeImageType.DetailOnlyBowstringTruss:
					returnImageType = EntityTypeImageType.BowstringTruss;
					break;
				case EntityTypeImageType.DetailOnlyBowstringBarrelTruss:
					returnImageType = EntityTypeImageType.BowstringBarrelTruss;
					break;
				case EntityTypeImageType.DetailOnlyCathedralTrayTruss:
					returnImageType = EntityTypeImageType.CathedralTrayTruss;
					break;
				case EntityTypeImageType.DetailOnlyCathedralTruss:
					returnImageType = EntityTypeImageType.CathedralTruss;
					break;
				case EntityTypeImageType.DetailOnlyGambrelTruss:
					returnImageType = EntityTypeImageType.GambrelTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfCathedralTruss:
					returnImageType = EntityTypeImageType.HalfCathedralTruss;
					break;
				case EntityTypeImageType.DetailOnlyInvertedTruss:
					returnImageType = EntityTypeImageType.InvertedTruss;
					break;
				case EntityTypeImageType.DetailOnlyParallelChordScissorTruss:
					returnImageType = EntityTypeImageType.ParallelChordScissorTruss;
					break;
				case EntityTypeImageType.DetailOnlyParapetTruss:
					returnImageType = EntityTypeImageType.ParapetTruss;
					break;
				case EntityTypeImageType.DetailOnlyPolynesianTruss:
					returnImageType = EntityTypeImageType.PolynesianTruss;
					break;
				case EntityTypeImageType.DetailOnlyPorchTruss:
					returnImageType = EntityTypeImageType.PorchTruss;
					break;
				case EntityTypeImageType.DetailOnlySlopingFlatTruss:
					returnImageType = EntityTypeImageType.SlopingFlatTruss;
					break;
				case EntityTypeImageType.DetailOnlySlopingParapetTruss:
					returnImageType = EntityTypeImageType.SlopingParapetTruss;
					break;
				case EntityTypeImageType.DetailOnlyStandardCapTruss:
					returnImageType = EntityTypeImageType.StandardCapTruss;
					break;
				case EntityTypeImageType.DetailOnlyTailBearingCathedralTruss:
					returnImageType = EntityTypeImageType.TailBearingCathedralTruss;
					break;
				case EntityTypeImageType.DetailOnlyTailBearingTruss:
					returnImageType = EntityTypeImageType.TailBearingTruss;
					break;
				case EntityTypeImageType.DetailOnlyTrayTruss:
					returnImageType = EntityTypeImageType.TrayTruss;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedCathedralTruss:
					returnImageType = EntityTypeImageType.TruncatedCathedralTruss;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedTrayTruss:
					returnImageType = EntityTypeImageType.TruncatedTrayTruss;
					break;
				case EntityTypeImageType.DetailOnlyFloorTruss:
					returnImageType = EntityTypeImageType.FloorTruss;
					break;
				case EntityTypeImageType.DetailOnlyPosiStrutFloor:
					returnImageType = EntityTypeImageType.PosiStrutFloor;
					break;
				case EntityTypeImageType.DetailOnlyPosiStrutRafter:
					returnImageType = EntityTypeImageType.PosiStrutRafter;
					break;
				case EntityTypeImageType.DetailOnlyFloorJoist:
					returnImageType = EntityTypeImageType.FloorJoist;
					break;
				case EntityTypeImageType.DetailOnlyStandardAttic:
					returnImageType = EntityTypeImageType.StandardAttic;
					break;
				case EntityTypeImageType.DetailOnlyHalfAttic:
					returnImageType = EntityTypeImageType.HalfAttic;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedAttic:
					returnImageType = EntityTypeImageType.TruncatedAttic;
					break;
				case EntityTypeImageType.DetailOnlyHalfTruncatedAttic:
					returnImageType = EntityTypeImageType.HalfTruncatedAttic;
					break;
				case EntityTypeImageType.DetailOnlyGambrelAtticTruss:
					returnImageType = EntityTypeImageType.GambrelAtticTruss;
					break;
				// The Gable images have no plain variant and are kept unchanged.
				case EntityTypeImageType.StandardWoodWall:
				case EntityTypeImageType.StandardSolidWall:
					returnImageType = imageType;
					break;

				#endregion Panel, Gable and System(Roof) Images

				// Any value not listed is passed through unchanged instead of causing an error.
				default:
					returnImageType = imageType;
					break;
			}
			return returnImageType;
		}	// end MapImageTypeToNormalImageType

		/// <summary>
		/// Any image is mapped to its girder variant. Where a plain image has no girder variant,
		/// the result is Panel_Girder__Default.
		/// </summary>
		internal EntityTypeImageType MapImageTypeToGirdersImageType(EntityTypeImageType imageType)
		{
			EntityTypeImageType returnImageType;
			switch (imageType)
			{
				#region Panel, Gable and System(Roof) Images

				case EntityTypeImageType.StandardTruss:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.HalfTruss:
					returnImageType = EntityTypeImageType.GirderHalfTruss;
					break;
				case EntityTypeImageType.TruncatedTruss:
					returnImageType = EntityTypeImageType.GirderTruncatedTruss;
					break;
				case EntityTypeImageType.HalfTruncatedTruss:
					returnImageType = EntityTypeImageType.GirderHalfTruncatedTruss;
					break;
				case EntityTypeImageType.RoofRafter:
					returnImageType = EntityTypeImageType.GirderRoofRafter;
					break;
				case EntityTypeImageType.OpenJack:
					returnImageType = EntityTypeImageType.GirderOpenJack;
					break;
				case EntityTypeImageType.PartialJack:
					returnImageType = EntityTypeImageType.GirderPartialJack;
					break;
				case EntityTypeImageType.ClosedJack:
					returnImageType = EntityTypeImageType.GirderClosedJack;
					break;
				case EntityTypeImageType.CeilingJoist:
					returnImageType = EntityTypeImageType.GirderCeilingJoist;
					break;
				case EntityTypeImageType.Outlooker:
					returnImageType = EntityTypeImageType.GirderOutlooker;
					break;
				case EntityTypeImageType.VergeSprocket:
					returnImageType = EntityTypeImageType.GirderVergeSprocket;
					break;
				case EntityTypeImageType.Valley:
					// This plain image has no girder variant in this mapping, so it falls back to
					// the girder default image. The same applies to the other cases that map to
					// Panel_Girder__Default.
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.HalfValley:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.TruncatedValley:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.HalfTruncatedValley:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.ParallelChordTruss:
					returnImageType = EntityTypeImageType.GirderParallelChordTruss;
					break;
				case EntityTypeImageType.PitchedParallelChordTruss:
					returnImageType = EntityTypeImageType.GirderPitchedParallelChordTruss;
					break;
				case EntityTypeImageType.ScissorTruss:
					returnImageType = EntityTypeImageType.GirderScissorTruss;
					break;
				case EntityTypeImageType.HalfScissorTruss:
					returnImageType = EntityTypeImageType.GirderHalfScissorTruss;
					break;
				case EntityTypeImageType.TruncatedScissorTruss:
					returnImageType = EntityTypeImageType.GirderTruncatedScissorTruss;
					break;
				case EntityTypeImageType.HalfTruncatedScissorTruss:
					returnImageType = EntityTypeImageType.GirderHalfTruncatedScissorTruss;
					break;
				case EntityTypeImageType.LayinGable:
					// This plain image has no girder variant in this mapping either, so it falls
					// back to the girder default.
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.HalfLayinGable:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.GableLadder:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.BarrelTruss:
					returnImageType = EntityTypeImageType.GirderBarrelTruss;
					break;
				case EntityTypeImageType.BowstringTruss:
					returnImageType = EntityTypeImageType.GirderBowstringTruss;
					break;
				case EntityTypeImageType.BowstringBarrelTruss:
					returnImageType = EntityTypeImageType.GirderBowstringBarrelTruss;
					break;
				case EntityTypeImageType.CathedralTrayTruss:
					returnImageType = EntityTypeImageType.GirderCathedralTrayTruss;
					break;
				case EntityTypeImageType.CathedralTruss:
					returnImageType = EntityTypeImageType.GirderCathedralTruss;
					break;
				case EntityTypeImageType.GambrelTruss:
					returnImageType = EntityTypeImageType.GirderGambrelTruss;
					break;
				case EntityTypeImageType.HalfCathedralTruss:
					returnImageType = EntityTypeImageType.GirderHalfCathedralTruss;
					break;
				case EntityTypeImageType.InvertedTruss:
					returnImageType = EntityTypeImageType.GirderInvertedTruss;
					break;
				case EntityTypeImageType.ParallelChordScissorTruss:
					returnImageType = EntityTypeImageType.GirderParallelChordScissorTruss;
					break;
				case EntityTypeImageType.ParapetTruss:
					returnImageType = EntityTypeImageType.GirderParapetTruss;
					break;
				case EntityTypeImageType.PolynesianTruss:
					returnImageType = EntityTypeImageType.GirderPolynesianTruss;
					break;
				case EntityTypeImageType.PorchTruss:
					returnImageType = EntityTypeImageType.GirderPorchTruss;
					break;
				case EntityTypeImageType.SlopingFlatTruss:
					returnImageType = EntityTypeImageType.GirderSlopingFlatTruss;
					break;
				case EntityTypeImageType.SlopingParapetTruss:
					returnImageType = EntityTypeImageType.GirderSlopingParapetTruss;
					break;
				case EntityTypeImageType.StandardCapTruss:
					returnImageType = EntityTypeImageType.GirderStandardCapTruss;
					break;
				case EntityTypeImageType.TailBearingCathedralTruss:
					returnImageType = EntityTypeImageType.GirderTailBearingCathedralTruss;
					break;
				case EntityTypeImageType.TailBearingTruss:
					returnImageType = EntityTypeImageType.GirderTailBearingTruss;
					break;
				case EntityTypeImageType.TrayTruss:
					returnImageType = EntityTypeImageType.GirderTrayTruss;
					break;
				case EntityTypeImageType.TruncatedCathedralTruss:
					returnImageType = EntityTypeImageType.GirderTruncatedCathedralTruss;
					break;
				case EntityTypeImageType.TruncatedTrayTruss:
					returnImageType = EntityTypeImageType.GirderTruncatedTrayTruss;
					break;
				case EntityTypeImageType.FloorTruss:
					returnImageType = EntityTypeImageType.GirderFloorTruss;
					break;
				case EntityTypeImageType.PosiStrutFloor:
					returnImageType = EntityTypeImageType.GirderPosiStrutFloor;
					break;
				case EntityTypeImageType.PosiStrutRafter:
					returnImageType = EntityTypeImageType.GirderPosiStrutRafter;
					break;
				case EntityTypeImageType.FloorJoist:
					returnImageType = EntityTypeImageType.GirderFloorJoist;
					break;
				case EntityTypeImageType.StandardAttic:
					returnImageType = EntityTypeImageType.GirderStandardAttic;
					break;
				case EntityTypeImageType.HalfAttic:
					returnImageType = EntityTypeImageType.GirderHalfAttic;
					break;
				case EntityTypeImageType.TruncatedAttic:
					returnImageType = EntityTypeImageType.GirderTruncatedAttic;
					break;
				case EntityTypeImageType.HalfTruncatedAttic:
					returnImageType = EntityTypeImageType.GirderHalfTruncatedAttic;
					break;
				case EntityTypeImageType.GambrelAtticTruss:
					returnImageType = EntityTypeImageType.GirderGambrelAtticTruss;
					break;
				// Girder images are already in the target form and map to themselves.
				case EntityTypeImageType.GirderStandardTruss:
				case EntityTypeImageType.GirderHalfTruss:
				case EntityTypeImageType.GirderTruncatedTruss:
				case EntityTypeImageType.GirderHalfTruncatedTruss:
				case EntityTypeImageType.GirderRoofRafter:
				case EntityTypeImageType.GirderOpenJack:
				case EntityTypeImageType.GirderPartialJack:
				case EntityTypeImageType.GirderClosedJack:
				case EntityTypeImageType.GirderCeilingJoist:
				case EntityTypeImageType.GirderOutlooker:
				case EntityTypeImageType.GirderVergeSprocket:
				case EntityTypeImageType.GirderParallelChordTruss:
				case EntityTypeImageType.GirderPitchedParallelChordTruss:
				case EntityTypeImageType.GirderScissorTruss:
				case EntityTypeImageType.GirderHalfScissorTruss:
				case EntityTypeImageType.GirderTruncatedScissorTruss:
				case EntityTypeImageType.GirderHalfTruncatedScissorTruss:
				case EntityTypeImageType.GirderBarrelTruss:
				case EntityTypeImageType.GirderBowstringTruss:
				case EntityTypeImageType.GirderBowstringBarrelTruss:
				case EntityTypeImageType.GirderCathedralTrayTruss:
				case EntityTypeImageType.GirderCathedralTruss:
				case EntityTypeImageType.GirderGambrelTruss:
				case EntityTypeImageType.GirderHalfCathedralTruss:
				case EntityTypeImageType.GirderInvertedTruss:
				case EntityTypeImageType.GirderParallelChordScissorTruss:
				case EntityTypeImageType.GirderParapetTruss:
				case EntityTypeImageType.GirderPolynesianTruss:
				case EntityTypeImageType.GirderPorchTruss:
				case EntityTypeImageType.GirderSlopingFlatTruss:
				case EntityTypeImageType.GirderSlopingParapetTruss:
				case EntityTypeImageType.GirderStandardCapTruss:
				case EntityTypeImageType.GirderTailBearingCathedralTruss:
				case EntityTypeImageType.GirderTailBearingTruss:
				case EntityTypeImageType.GirderTrayTruss:
				case EntityTypeImageType.GirderTruncatedCathedralTruss:
				case EntityTypeImageType.GirderTruncatedTrayTruss:
				case EntityTypeImageType.GirderFloorTruss:
				case EntityTypeImageType.GirderPosiStrutFloor:
				case EntityTypeImageType.GirderPosiStrutRafter:
				case EntityTypeImageType.GirderFloorJoist:
				case EntityTypeImageType.GirderStandardAttic:
				case EntityTypeImageType.GirderHalfAttic:
				case EntityTypeImageType.GirderTruncatedAttic:
				case EntityTypeImageType.GirderHalfTruncatedAttic:
				case EntityTypeImageType.GirderGambrelAtticTruss:
					returnImageType = imageType;
					break;
				// Gable variants are mapped to the girder variant of the same plain image, with
				// the same fallbacks to Panel_Girder__Default as the plain images.
				case EntityTypeImageType.DetailOnlyStandardTruss:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfTruss:
					returnImageType = EntityTypeImageType.GirderHalfTruss;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedTruss:
					returnImageType = EntityTypeImageType.GirderTruncatedTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfTruncatedTruss:
					returnImageType = EntityTypeImageType.GirderHalfTruncatedTruss;
					break;
				case EntityTypeImageType.DetailOnlyRoofRafter:
					returnImageType = EntityTypeImageType.GirderRoofRafter;
					break;
				case EntityTypeImageType.DetailOnlyOpenJack:
					returnImageType = EntityTypeImageType.GirderOpenJack;
					break;
				case EntityTypeImageType.DetailOnlyPartialJack:
					returnImageType = EntityTypeImageType.GirderPartialJack;
					break;
				case EntityTypeImageType.DetailOnlyClosedJack:
					returnImageType = EntityTypeImageType.GirderClosedJack;
					break;
				case EntityTypeImageType.DetailOnlyCeilingJoist:
					returnImageType = EntityTypeImageType.GirderCeilingJoist;
					break;
				case EntityTypeImageType.DetailOnlyOutlooker:
					returnImageType = EntityTypeImageType.GirderOutlooker;
					break;
				case EntityTypeImageType.DetailOnlyVergeSprocket:
					returnImageType = EntityTypeImageType.GirderVergeSprocket;
					break;
				case EntityTypeImageType.DetailOnlyValley:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfValley:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedValley:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfTruncatedValley:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.DetailOnlyParallelChordTruss:
					returnImageType = EntityTypeImageType.GirderParallelChordTruss;
					break;
				case EntityTypeImageType.DetailOnlyPitchedParallelChordTruss:
					returnImageType = EntityTypeImageType.GirderPitchedParallelChordTruss;
					break;
				case EntityTypeImageType.DetailOnlyScissorTruss:
					returnImageType = EntityTypeImageType.GirderScissorTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfScissorTruss:
					returnImageType = EntityTypeImageType.GirderHalfScissorTruss;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedScissorTruss:
					returnImageType = EntityTypeImageType.GirderTruncatedScissorTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfTruncatedScissorTruss:
					returnImageType = EntityTypeImageType.GirderHalfTruncatedScissorTruss;
					break;
				case EntityTypeImageType.DetailOnlyLayinGable:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfLayinGable:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.DetailOnlyGableLadder:
					returnImageType = EntityTypeImageType.GirderStandardTruss;
					break;
				case EntityTypeImageType.DetailOnlyBarrelTruss:
					returnImageType = EntityTypeImageType.GirderBarrelTruss;
					break;
				case EntityTypeImageType.DetailOnlyBowstringTruss:
					returnImageType = EntityTypeImageType.GirderBowstringTruss;
					break;
				case EntityTypeImageType.DetailOnlyBowstringBarrelTruss:
					returnImageType = EntityTypeImageType.GirderBowstringBarrelTruss;
					break;
				case EntityTypeImageType.DetailOnlyCathedralTrayTruss:
					returnImageType = EntityTypeImageType.GirderCathedralTrayTruss;
					break;
				case EntityTypeImageType.DetailOnlyCathedralTruss:
					returnImageType = EntityTypeImageType.GirderCathedralTruss;
					break;
				case EntityTypeImageType.DetailOnlyGambrelTruss:
					returnImageType = EntityTypeImageType.GirderGambrelTruss;
					break;
				case EntityTypeImageType.DetailOnlyHalfCathedralTruss:
					returnImageType = EntityTypeImageType.GirderHalfCathedralTruss;
					break;
				case EntityTypeImageType.DetailOnlyInvertedTruss:
					returnImageType = EntityTypeImageType.GirderInvertedTruss;
					break;
				case EntityTypeImageType.DetailOnlyParallelChordScissorTruss:
					returnImageType = EntityTypeImageType.GirderParallelChordScissorTruss;
					break;
				case EntityTypeImageType.DetailOnlyParapetTruss:
					returnImageType = EntityTypeImageType.GirderParapetTruss;
					break;
				case EntityTypeImageType.DetailOnlyPolynesianTruss:
					returnImageType = EntityTypeImageType.GirderPolynesianTruss;
					break;
				case EntityTypeImageType.DetailOnlyPorchTruss:
					returnImageType = EntityTypeImageType.GirderPorchTruss;
					break;
				case EntityTypeImageType.DetailOnlySlopingFlatTruss:
					returnImageType = EntityTypeImageType.GirderSlopingFlatTruss;
					break;
				case EntityTypeImageType.DetailOnlySlopingParapetTruss:
					returnImageType = EntityTypeImageType.GirderSlopingParapetTruss;
					break;
				case EntityTypeImageType.DetailOnlyStandardCapTruss:
					returnImageType = EntityTypeImageType.GirderStandardCapTruss;
					break;
				case EntityTypeImageType.DetailOnlyTailBearingCathedralTruss:
					returnImageType = EntityTypeImageType.GirderTailBearingCathedralTruss;
					break;
				case EntityTypeImageType.DetailOnlyTailBearingTruss:
					returnImageType = EntityTypeImageType.GirderTailBearingTruss;
					break;
				case EntityTypeImageType.DetailOnlyTrayTruss:
					returnImageType = EntityTypeImageType.GirderTrayTruss;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedCathedralTruss:
					returnImageType = EntityTypeImageType.GirderTruncatedCathedralTruss;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedTrayTruss:
					returnImageType = EntityTypeImageType.GirderTruncatedTrayTruss;
					break;
				case EntityTypeImageType.DetailOnlyFloorTruss:
					returnImageType = EntityTypeImageType.GirderFloorTruss;
					break;
				case EntityTypeImageType.DetailOnlyPosiStrutFloor:
					returnImageType = EntityTypeImageType.GirderPosiStrutFloor;
					break;
				case EntityTypeImageType.DetailOnlyPosiStrutRafter:
					returnImageType = EntityTypeImageType.GirderPosiStrutRafter;
					break;
				case EntityTypeImageType.DetailOnlyFloorJoist:
					returnImageType = EntityTypeImageType.GirderFloorJoist;
					break;
				case EntityTypeImageType.DetailOnlyStandardAttic:
					returnImageType = EntityTypeImageType.GirderStandardAttic;
					break;
				case EntityTypeImageType.DetailOnlyHalfAttic:
					returnImageType = EntityTypeImageType.GirderHalfAttic;
					break;
				case EntityTypeImageType.DetailOnlyTruncatedAttic:
					returnImageType = EntityTypeImageType.GirderTruncatedAttic;
					break;
				case EntityTypeImageType.DetailOnlyHalfTruncatedAttic:
					returnImageType = EntityTypeImageType.GirderHalfTruncatedAttic;
					break;
				case EntityTypeImageType.DetailOnlyGambrelAtticTruss:
					returnImageType = EntityTypeImageType.GirderGambrelAtticTruss;
					break;
				// The Gable images have no girder variant and are kept unchanged.
				case EntityTypeImageType.StandardWoodWall:
				case EntityTypeImageType.StandardSolidWall:
					returnImageType = imageType;
					break;

				#endregion Panel, Gable and System(Roof) Images

				default:
					returnImageType = imageType;
					break;
			}
			return returnImageType;
		}	// end MapImageTypeToGirdersImageType

		/// <summary>
		/// Any image is mapped to its gable variant. Every plain panel image has a gable variant
		/// here, so none of them falls back to a default.
		/// </summary>
		internal EntityTypeImageType MapImageTypeToGablesImageType(EntityTypeImageType imageType)
		{
			EntityTypeImageType returnImageType;
			switch (imageType)
			{
				#region Panel, Gable and System(Roof) Images

				case EntityTypeImageType.StandardTruss:
					returnImageType = EntityTypeImageType.DetailOnlyStandardTruss;
					break;
				case EntityTypeImageType.HalfTruss:
					returnImageType = EntityTypeImageType.DetailOnlyHalfTruss;
					break;
				case EntityTypeImageType.TruncatedTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedTruss;
					break;
				case EntityTypeImageType.HalfTruncatedTruss:
					returnImageType = EntityTypeImageType.DetailOnlyHalfTruncatedTruss;
					break;
				case EntityTypeImageType.RoofRafter:
					returnImageType = EntityTypeImageType.DetailOnlyRoofRafter;
					break;
				case EntityTypeImageType.OpenJack:
					returnImageType = EntityTypeImageType.DetailOnlyOpenJack;
					break;
				case EntityTypeImageType.PartialJack:
					returnImageType = EntityTypeImageType.DetailOnlyPartialJack;
					break;
				case EntityTypeImageType.ClosedJack:
					returnImageType = EntityTypeImageType.DetailOnlyClosedJack;
					break;
				case EntityTypeImageType.CeilingJoist:
					returnImageType = EntityTypeImageType.DetailOnlyCeilingJoist;
					break;
				case EntityTypeImageType.Outlooker:
					returnImageType = EntityTypeImageType.DetailOnlyOutlooker;
					break;
				case EntityTypeImageType.VergeSprocket:
					returnImageType = EntityTypeImageType.DetailOnlyVergeSprocket;
					break;
				case EntityTypeImageType.Valley:
					returnImageType = EntityTypeImageType.DetailOnlyValley;
					break;
				case EntityTypeImageType.HalfValley:
					returnImageType = EntityTypeImageType.DetailOnlyHalfValley;
					break;
				case EntityTypeImageType.TruncatedValley:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedValley;
					break;
				case EntityTypeImageType.HalfTruncatedValley:
					returnImageType = EntityTypeImageType.DetailOnlyHalfTruncatedValley;
					break;
				case EntityTypeImageType.ParallelChordTruss:
					returnImageType = EntityTypeImageType.DetailOnlyParallelChordTruss;
					break;
				case EntityTypeImageType.PitchedParallelChordTruss:
					returnImageType = EntityTypeImageType.DetailOnlyPitchedParallelChordTruss;
					break;
				case EntityTypeImageType.ScissorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyScissorTruss;
					break;
				case EntityTypeImageType.HalfScissorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyHalfScissorTruss;
					break;
				case EntityTypeImageType.TruncatedScissorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedScissorTruss;
					break;
				case EntityTypeImageType.HalfTruncatedScissorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyHalfTruncatedScissorTruss;
					break;
				case EntityTypeImageType.LayinGable:
					returnImageType = EntityTypeImageType.DetailOnlyLayinGable;
					break;
				case EntityTypeImageType.HalfLayinGable:
					returnImageType = EntityTypeImageType.DetailOnlyHalfLayinGable;
					break;
				case EntityTypeImageType.GableLadder:
					returnImageType = EntityTypeImageType.DetailOnlyGableLadder;
					break;
				case EntityTypeImageType.BarrelTruss:
					returnImageType = EntityTypeImageType.DetailOnlyBarrelTruss;
					break;
				case EntityTypeImageType.BowstringTruss:
					returnImageType = EntityTypeImageType.DetailOnlyBowstringTruss;
					break;
				case EntityTypeImageType.BowstringBarrelTruss:
					returnImageType = EntityTypeImageType.DetailOnlyBowstringBarrelTruss;
					break;
				case EntityTypeImageType.CathedralTrayTruss:
					returnImageType = EntityTypeImageType.DetailOnlyCathedralTrayTruss;
					break;
				case EntityTypeImageType.CathedralTruss:
					returnImageType = EntityTypeImageType.DetailOnlyCathedralTruss;
					break;
				case EntityTypeImageType.GambrelTruss:
					returnImageType = EntityTypeImageType.DetailOnlyGambrelTruss;
					break;
				case EntityTypeImageType.HalfCathedralTruss:
					returnImageType = EntityTypeImageType.DetailOnlyHalfCathedralTruss;
					break;
				case EntityTypeImageType.InvertedTruss:
					returnImageType = EntityTypeImageType.DetailOnlyInvertedTruss;
					break;
				case EntityTypeImageType.ParallelChordScissorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyParallelChordScissorTruss;
					break;
				case EntityTypeImageType.ParapetTruss:
					returnImageType = EntityTypeImageType.DetailOnlyParapetTruss;
					break;
				case EntityTypeImageType.PolynesianTruss:
					returnImageType = EntityTypeImageType.DetailOnlyPolynesianTruss;
					break;
				case EntityTypeImageType.PorchTruss:
					returnImageType = EntityTypeImageType.DetailOnlyPorchTruss;
					break;
				case EntityTypeImageType.SlopingFlatTruss:
					returnImageType = EntityTypeImageType.DetailOnlySlopingFlatTruss;
					break;
				case EntityTypeImageType.SlopingParapetTruss:
					returnImageType = EntityTypeImageType.DetailOnlySlopingParapetTruss;
					break;
				case EntityTypeImageType.StandardCapTruss:
					returnImageType = EntityTypeImageType.DetailOnlyStandardCapTruss;
					break;
				case EntityTypeImageType.TailBearingCathedralTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTailBearingCathedralTruss;
					break;
				case EntityTypeImageType.TailBearingTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTailBearingTruss;
					break;
				case EntityTypeImageType.TrayTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTrayTruss;
					break;
				case EntityTypeImageType.TruncatedCathedralTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedCathedralTruss;
					break;
				case EntityTypeImageType.TruncatedTrayTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedTrayTruss;
					break;
				case EntityTypeImageType.FloorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyFloorTruss;
					break;
				case EntityTypeImageType.PosiStrutFloor:
					returnImageType = EntityTypeImageType.DetailOnlyPosiStrutFloor;
					break;
				case EntityTypeImageType.PosiStrutRafter:
					returnImageType = EntityTypeImageType.DetailOnlyPosiStrutRafter;
					break;
				case EntityTypeImageType.FloorJoist:
					returnImageType = EntityTypeImageType.DetailOnlyFloorJoist;
					break;
				case EntityTypeImageType.StandardAttic:
					returnImageType = EntityTypeImageType.DetailOnlyStandardAttic;
					break;
				case EntityTypeImageType.HalfAttic:
					returnImageType = EntityTypeImageType.DetailOnlyHalfAttic;
					break;
				case EntityTypeImageType.TruncatedAttic:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedAttic;
					break;
				case EntityTypeImageType.HalfTruncatedAttic:
					returnImageType = EntityTypeImageType.DetailOnlyHalfTruncatedAttic;
					break;
				case EntityTypeImageType.GambrelAtticTruss:
					returnImageType = EntityTypeImageType.DetailOnlyGambrelAtticTruss;
					break;
				// Girder variants are mapped to the gable variant of the same plain image.
				case EntityTypeImageType.GirderStandardTruss:
					returnImageType = EntityTypeImageType.DetailOnlyStandardTruss;
					break;
				case EntityTypeImageType.GirderHalfTruss:
					returnImageType = EntityTypeImageType.DetailOnlyHalfTruss;
					break;
				case EntityTypeImageType.GirderTruncatedTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedTruss;
					break;
				case EntityTypeImageType.GirderHalfTruncatedTruss:
					returnImageType = EntityTypeImageType.DetailOnlyHalfTruncatedTruss;
					break;
				case EntityTypeImageType.GirderRoofRafter:
					returnImageType = EntityTypeImageType.DetailOnlyRoofRafter;
					break;
				case EntityTypeImageType.GirderOpenJack:
					returnImageType = EntityTypeImageType.DetailOnlyOpenJack;
					break;
				case EntityTypeImageType.GirderPartialJack:
					returnImageType = EntityTypeImageType.DetailOnlyPartialJack;
					break;
				case EntityTypeImageType.GirderClosedJack:
					returnImageType = EntityTypeImageType.DetailOnlyClosedJack;
					break;
				case EntityTypeImageType.GirderCeilingJoist:
					returnImageType = EntityTypeImageType.DetailOnlyCeilingJoist;
					break;
				case EntityTypeImageType.GirderOutlooker:
					returnImageType = EntityTypeImageType.DetailOnlyOutlooker;
					break;
				case EntityTypeImageType.GirderVergeSprocket:
					returnImageType = EntityTypeImageType.DetailOnlyVergeSprocket;
					break;
				case EntityTypeImageType.GirderParallelChordTruss:
					returnImageType = EntityTypeImageType.DetailOnlyParallelChordTruss;
					break;
				case EntityTypeImageType.GirderPitchedParallelChordTruss:
					returnImageType = EntityTypeImageType.DetailOnlyPitchedParallelChordTruss;
					break;
				case EntityTypeImageType.GirderScissorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyScissorTruss;
					break;
				case EntityTypeImageType.GirderHalfScissorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyHalfScissorTruss;
					break;
				case EntityTypeImageType.GirderTruncatedScissorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedScissorTruss;
					break;
				case EntityTypeImageType.GirderHalfTruncatedScissorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyHalfTruncatedScissorTruss;
					break;
				case EntityTypeImageType.GirderBarrelTruss:
					returnImageType = EntityTypeImageType.DetailOnlyBarrelTruss;
					break;
				case EntityTypeImageType.GirderBowstringTruss:
					returnImageType = EntityTypeImageType.DetailOnlyBowstringTruss;
					break;
				case EntityTypeImageType.GirderBowstringBarrelTruss:
					returnImageType = EntityTypeImageType.DetailOnlyBowstringBarrelTruss;
					break;
				case EntityTypeImageType.GirderCathedralTrayTruss:
					returnImageType = EntityTypeImageType.DetailOnlyCathedralTrayTruss;
					break;
				case EntityTypeImageType.GirderCathedralTruss:
					returnImageType = EntityTypeImageType.DetailOnlyCathedralTruss;
					break;
				case EntityTypeImageType.GirderGambrelTruss:
					returnImageType = EntityTypeImageType.DetailOnlyGambrelTruss;
					break;
				case EntityTypeImageType.GirderHalfCathedralTruss:
					returnImageType = EntityTypeImageType.DetailOnlyHalfCathedralTruss;
					break;
				case EntityTypeImageType.GirderInvertedTruss:
					returnImageType = EntityTypeImageType.DetailOnlyInvertedTruss;
					break;
				case EntityTypeImageType.GirderParallelChordScissorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyParallelChordScissorTruss;
					break;
				case EntityTypeImageType.GirderParapetTruss:
					returnImageType = EntityTypeImageType.DetailOnlyParapetTruss;
					break;
				case EntityTypeImageType.GirderPolynesianTruss:
					returnImageType = EntityTypeImageType.DetailOnlyPolynesianTruss;
					break;
				case EntityTypeImageType.GirderPorchTruss:
					returnImageType = EntityTypeImageType.DetailOnlyPorchTruss;
					break;
				case EntityTypeImageType.GirderSlopingFlatTruss:
					returnImageType = EntityTypeImageType.DetailOnlySlopingFlatTruss;
					break;
				case EntityTypeImageType.GirderSlopingParapetTruss:
					returnImageType = EntityTypeImageType.DetailOnlySlopingParapetTruss;
					break;
				case EntityTypeImageType.GirderStandardCapTruss:
					returnImageType = EntityTypeImageType.DetailOnlyStandardCapTruss;
					break;
				case EntityTypeImageType.GirderTailBearingCathedralTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTailBearingCathedralTruss;
					break;
				case EntityTypeImageType.GirderTailBearingTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTailBearingTruss;
					break;
				case EntityTypeImageType.GirderTrayTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTrayTruss;
					break;
				case EntityTypeImageType.GirderTruncatedCathedralTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedCathedralTruss;
					break;
				case EntityTypeImageType.GirderTruncatedTrayTruss:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedTrayTruss;
					break;
				case EntityTypeImageType.GirderFloorTruss:
					returnImageType = EntityTypeImageType.DetailOnlyFloorTruss;
					break;
				case EntityTypeImageType.GirderPosiStrutFloor:
					returnImageType = EntityTypeImageType.DetailOnlyPosiStrutFloor;
					break;
				case EntityTypeImageType.GirderPosiStrutRafter:
					returnImageType = EntityTypeImageType.DetailOnlyPosiStrutRafter;
					break;
				case EntityTypeImageType.GirderFloorJoist:
					returnImageType = EntityTypeImageType.DetailOnlyFloorJoist;
					break;
				case EntityTypeImageType.GirderStandardAttic:
					returnImageType = EntityTypeImageType.DetailOnlyStandardAttic;
					break;
				case EntityTypeImageType.GirderHalfAttic:
					returnImageType = EntityTypeImageType.DetailOnlyHalfAttic;
					break;
				case EntityTypeImageType.GirderTruncatedAttic:
					returnImageType = EntityTypeImageType.DetailOnlyTruncatedAttic;
					break;
				case EntityTypeImageType.GirderHalfTruncatedAttic:
					returnImageType = EntityTypeImageType.DetailOnlyHalfTruncatedAttic;
					break;
				case EntityTypeImageType.GirderGambrelAtticTruss:
					returnImageType = EntityTypeImageType.DetailOnlyGambrelAtticTruss;
					break;
				// Gable images are already in the target form and map to themselves.
				case EntityTypeImageType.DetailOnlyStandardTruss:
				case EntityTypeImageType.DetailOnlyHalfTruss:
				case EntityTypeImageType.DetailOnlyTruncatedTruss:
				case EntityTypeImageType.DetailOnlyHalfTruncatedTruss:
				case EntityTypeImageType.DetailOnlyRoofRafter:
				case EntityTypeImageType.DetailOnlyOpenJack:
				case EntityTypeImageType.DetailOnlyPartialJack:
				case EntityTypeImageType.DetailOnlyClosedJack:
				case EntityTypeImageType.DetailOnlyCeilingJoist:
				case EntityTypeImageType.DetailOnlyOutlooker:
				case EntityTypeImageType.DetailOnlyVergeSprocket:
				case EntityTypeImageType.DetailOnlyValley:
				case EntityTypeImageType.DetailOnlyHalfValley:
				case EntityTypeImageType.DetailOnlyTruncatedValley:
				case EntityTypeImageType.DetailOnlyHalfTruncatedValley:
				case EntityTypeImageType.DetailOnlyParallelChordTruss:
				case EntityTypeImageType.DetailOnlyPitchedParallelChordTruss:
				case EntityTypeImageType.DetailOnlyScissorTruss:
				case EntityTypeImageType.DetailOnlyHalfScissorTruss:
				case EntityTypeImageType.DetailOnlyTruncatedScissorTruss:
				case EntityTypeImageType.DetailOnlyHalfTruncatedScissorTruss:
				case EntityTypeImageType.DetailOnlyLayinGable:
				case EntityTypeImageType.DetailOnlyHalfLayinGable:
				case EntityTypeImageType.DetailOnlyGableLadder:
				case EntityTypeImageType.DetailOnlyBarrelTruss:
				case EntityTypeImageType.DetailOnlyBowstringTruss:
				case EntityTypeImageType.DetailOnlyBowstringBarrelTruss:
				case EntityTypeImageType.DetailOnlyCathedralTrayTruss:
				case EntityTypeImageType.DetailOnlyCathedralTruss:
				case EntityTypeImageType.DetailOnlyGambrelTruss:
				case EntityTypeImageType.DetailOnlyHalfCathedralTruss:
				case EntityTypeImageType.DetailOnlyInvertedTruss:
				case EntityTypeImageType.DetailOnlyParallelChordScissorTruss:
				case EntityTypeImageType.DetailOnlyParapetTruss:
				case EntityTypeImageType.DetailOnlyPolynesianTruss:
				case EntityTypeImageType.DetailOnlyPorchTruss:
				case EntityTypeImageType.DetailOnlySlopingFlatTruss:
				case EntityTypeImageType.DetailOnlySlopingParapetTruss:
				case EntityTypeImageType.DetailOnlyStandardCapTruss:
				case EntityTypeImageType.DetailOnlyTailBearingCathedralTruss:
				case EntityTypeImageType.DetailOnlyTailBearingTruss:
				case EntityTypeImageType.DetailOnlyTrayTruss:
				case EntityTypeImageType.DetailOnlyTruncatedCathedralTruss:
				case EntityTypeImageType.DetailOnlyTruncatedTrayTruss:
				case EntityTypeImageType.DetailOnlyFloorTruss:
				case EntityTypeImageType.DetailOnlyPosiStrutFloor:
				case EntityTypeImageType.DetailOnlyPosiStrutRafter:
				case EntityTypeImageType.DetailOnlyFloorJoist:
				case EntityTypeImageType.DetailOnlyStandardAttic:
				case EntityTypeImageType.DetailOnlyHalfAttic:
				case EntityTypeImageType.DetailOnlyTruncatedAttic:
				case EntityTypeImageType.DetailOnlyHalfTruncatedAttic:
				case EntityTypeImageType.DetailOnlyGambrelAtticTruss:
					returnImageType = imageType;
					break;
				case EntityTypeImageType.StandardWoodWall:
				case EntityTypeImageType.StandardSolidWall:
					returnImageType = imageType;
					break;

				#endregion Panel, Gable and System(Roof) Images

				default:
					returnImageType = imageType;
					break;
			}
			return returnImageType;
		}	// end MapImageTypeToGablesImageType

		#endregion Methods not mapped to simpler members

		#region Fields

		private readonly IDataContext _context;				// a copy of the context given to the constructor

		/// <summary>
		/// There is one collection per kept usage, with the same index as _usages and
		/// _usagePropertyNames.
		/// </summary>
		private readonly List<EntityTypeCollection> _currentETypes = new List<EntityTypeCollection>();	// the entity type collections
		private EntityTypeGroupCollection _currentETGroups = new EntityTypeGroupCollection();			// the entity type groups
		private readonly EntityTypeCollection _currentObsoleteETypes = new EntityTypeCollection();		// the obsolete entity types
		/// <summary>
		/// This maps obsolete type IDs to the IDs that replace them. Deleted types map to
		/// Guid.Empty.
		/// </summary>
		private readonly IDTracker _currentObsoleteETypeIDs = new IDTracker();

	
		/// <summary>
		/// The index in this list is the usage index used by CurrentUsage and by every usageIndex
		/// parameter.
		/// </summary>
		private readonly List<EntityTypeUsageCategory> _usages = new List<EntityTypeUsageCategory>();	// a list of entity type usages mapped to where they should belong in type collections
		private readonly List<List<string>> _usagePropertyNames = new List<List<string>>();			// a list of property names associated with each usage in the editor
		private readonly List<string> _propertyGroupNames = new List<string>();
		/// <summary>
		/// This maps a property's display name to its group name. It is filled for every property,
		/// whatever the usage.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<string, string> _propertyGroups= new System.Collections.Generic.Dictionary<string, string>();
		private readonly Dictionary<string, EntityTypeProperty> _propertyNameTypes = new Dictionary<string, EntityTypeProperty>();		// a dictionary of property names to property types
		private readonly Dictionary<string, string> _propertyNameDescriptions = new Dictionary<string, string>();					// a dictionary of property names to property descriptions

		/// <summary>
		/// The value -1 means nothing is selected yet. Members that read the current type throw
		/// until this is set.
		/// </summary>
		private int _currentUsage = -1;			// the current usage
		private int _currentEntityType = -1;	// the current entity type (of current usage)

		// booleans used for managing saving the collections
		private bool _areTypesDirty;
		/// <summary>
		/// This is kept apart from the types flag because saves write types and groups in separate
		/// calls.
		/// </summary>
		private bool _areGroupsDirty;

        /// <summary>
        /// This holds the outcome of the most recent IsTypeNameValid call, or the 'passed' message
        /// set in the constructor.
        /// </summary>
        private string _invalidTypeNameReason;

		// a reference to the limitations used by this editor.
		private readonly EntityTypeEditorSettings _editorSettings;

        
		#endregion Fields
	}
}
