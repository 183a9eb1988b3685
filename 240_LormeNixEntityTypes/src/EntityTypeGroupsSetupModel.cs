using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EntityTypes;

/// <summary>
/// Model object used to store information for the groups related setups screen.
/// </summary>
internal sealed class EntityTypeGroupsSetupModel
{
    #region Private Variables

    /// <summary>
    /// Holds a reference to what the active entitytype datacontext is
    /// </summary>
    private readonly IDataContext _context;

    /// <summary>
    /// Holds a reference to the setup model for the EntityType Types setup page.  This will be where we save our final changes.
    /// </summary>
    private EntityTypeTypesSetupModel _typesModel;
    /// <summary>
    /// Holds the list of EntityType groups that hold all the groups and usages
    /// </summary>
    private EntityTypeGroupCollection _currentETGroups = new();
    /// <summary>
    /// Holds the list of usages that the user can put in a group
    /// </summary>
    private List<EntityTypeUsageCategory> _usages = new();
    /// <summary>
    /// Holds the settings gathered from the entityTypes.xml files.
    /// </summary>
    private EntityTypeEditorSettings _editorSettings;

    /// <summary>
    /// Flag to say whether our local master groups list has changed from our final passed in groups list.
    /// This is tracked to limit unnecessary saves down the road.
    /// </summary>
    private bool _areGroupsDirty;
    /// <summary>
    /// Holds the diagnostic reason name validation failed from IsGroupNameValid()
    /// </summary>
    private string _invalidGroupNameReason;
    /// <summary>
    /// Holds the diagnostic reason name validation failed from IsSubGroupNameValid()
    /// </summary>
    private string _invalidSubGroupNameReason;
    /// <summary>
    /// Holds the position of the currently selected group.
    /// -1 means no group has been selected yet.
    /// </summary>
    private int _currentGroup = -1;
    /// <summary>
    /// Holds the position of the currently selected sub group in the currently selected group.
    /// -1 means no sub group has been selected yet.
    /// </summary>
    private int _currentSubGroup = -1;

    #endregion

    #region Internal Properties

    /// <summary>
    /// Gets whether the groups model has made any changes since the last save within our structure.
    /// </summary>
    internal bool AreGroupsDirty => _areGroupsDirty;
    /// <summary>
    /// Gets the number usages that exist in the system
    /// </summary>
    internal int NumberOfUsages => _usages.Count;
    /// <summary>
    /// Gets the number of Entity type groups that exist in the group
    /// </summary>
    internal int NumberOfGroups => _currentETGroups.Count;
    /// <summary>
    /// Get/Set the currently selected group.
    /// -1 is returned when there is no group selected. (Invalid Index)
    /// </summary>
    internal int CurrentGroup
    {

        get => _currentGroup;
        set => _currentGroup = value;
    }
    /// <summary>
    /// Gets or sets the current group name that is in a string format. 
    /// </summary>
    internal string CurrentGroupName
    {

        // Indexes by the selected group with no range check, so CurrentGroup must point at an
        // existing group before this is read or set.
        get => _currentETGroups[_currentGroup].Name;

        set
        {
            // The dirty flag is set only when the name actually changes, so assigning the same
            // name does not force a save.
            if (_currentETGroups[_currentGroup].Name != value)
            {
                _currentETGroups[_currentGroup].Name = value;
                _areGroupsDirty = true;
            }
        }
    }
    /// <summary>
    /// Gets the reason the currently attempted group name is invalid when 
    /// IsGroupNameValid() fails.  The reason gets reset after each call to 
    /// IsGroupNameValid()
    /// </summary>
    internal string InvalidGroupNameReason => _invalidGroupNameReason;
    /// <summary>
    /// Get/Set the currently selected sub group.
    /// -1 is returned when there is no sub group selected. (Invalid Index)
    /// </summary>
    internal int CurrentSubGroup
    {
        get => _currentSubGroup;
        set => _currentSubGroup = value;
    }
    /// <summary>
    /// Gets the current sub group name that is in a string format. 
    /// </summary>
    internal string CurrentSubGroupName => _currentETGroups[_currentGroup].SubGroups[_currentSubGroup].Name;
    /// <summary>
    /// Gets the reason the currently attempted sub group name is invalid when 
    /// IsSubGroupNameValid() fails.  The reason gets reset after each call to 
    /// IsSubGroupNameValid()
    /// </summary>
    internal string InvalidSubGroupNameReason => _invalidSubGroupNameReason;

    #endregion

    #region Constructor

    /// <summary>
    /// Main constructor.  Sets up the class with the master list of options we can use, 
    /// and does a deep clone of the list of groups into a local copy.
    /// </summary>
    /// <param name="typesSetupModel">Setup model that will be used to save our changes at the end or switching tabs.</param>
    /// <param name="context">The data context to use when loading the editor settings</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    internal EntityTypeGroupsSetupModel(EntityTypeTypesSetupModel typesSetupModel, IDataContext context)
    {
        if (typesSetupModel is null)
        {
            throw new ArgumentNullException(nameof(typesSetupModel));
        }

        if (context is null)
        {
            throw new ArgumentNullException(nameof(context), "The Data Context cannot be null.  Use DataContextBuilder.DefaultContext if the context is not known.");
        }

        _typesModel = typesSetupModel;
        _context = context;

        // Obsolete usage categories are left out, so positions in _usages are not the enum's
        // numeric values. Every usage index in this class refers to this filtered list.
        foreach (EntityTypeUsageCategory usage in Enum.GetValues(typeof(EntityTypeUsageCategory)))
        {
            if (!Utility.AttributeHelper.IsObjectObsolete(usage))
            {
                _usages.Add(usage);
            }
        }

        // Edits go to a clone, so the types model only sees them when SaveGroups hands the list
        // over.
        _currentETGroups = EntityTypeManager.CloneEntityTypeGroups(_typesModel.EntityTypeGroups);
        _editorSettings = EntityTypeManager.GetInstance(_context).GetEditorSettings();

        // The reasons start out as the passed text, so reading them before any validation gives no
        // failure message.
        _invalidGroupNameReason = Utility.ResourceHelper.GetString("UI_InvalidGroupNameReason_Passed");
        _invalidSubGroupNameReason = Utility.ResourceHelper.GetString("UI_InvalidSubGroupNameReason_Passed");
        // A freshly cloned list matches the types model, so nothing is pending yet.
        _areGroupsDirty = false;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the image that represents the currently selected page.  This is so we can 
    /// display the image in the "Select Types" form to maintain consistency with the different 
    /// places it will be seen.
    /// </summary>
    /// <param name="usageIndex">Which usage to pull the image for.</param>
    /// <returns>A MemoryStream that contains the image when able to be found.</returns>
    internal MemoryStream GetUsageCategoryImage(int usageIndex)
    {
        // An out of range usage gives an empty stream instead of an exception.
        if (usageIndex < 0 || usageIndex >= _usages.Count)
        {
            return new MemoryStream();
        }

        return EntityTypeManager.GetUsageCategoryImage(_usages[usageIndex]);
    }
    /// <summary>
    /// Gets the image that represents the currently selected page.  This is so we can 
    /// display the image in the "Select Types" form to maintain consistency with the different 
    /// places it will be seen.  This is a sub group pull, so it will work slightly differently.  
    /// Pass back the default image if no sub group icon has been found.
    /// </summary>
    /// <param name="usageIndex">Which usage to pull the image for.</param>
    /// <returns>A MemoryStream that contains the image when able to be found.</returns>
    internal MemoryStream GetSubGroupUsageCategoryImage(int usageIndex)
    {
        if (usageIndex < 0 || usageIndex >= _usages.Count)
        {
            return new MemoryStream();
        }

        return EntityTypeManager.GetSubGroupUsageCategoryImage(_usages[usageIndex]);
    }
    /// <summary>
    /// Get the name of the group at the passed in index.
    /// An empty string is returned when the index is invalid.
    /// </summary>
    /// <param name="groupIndex">The index of the group to get the name of</param>
    /// <returns>The name of the group</returns>
    internal string GetGroupName(int groupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return string.Empty;
        }

        return _currentETGroups[groupIndex].Name;
    }
    /// <summary>
    /// Get the number of sub groups that are in the currently selected group.
    /// 0 will be returned if the active group doesn't have any sub groups or no group is currently selected.
    /// </summary>
    /// <param name="groupIndex">The index to check for the number of subgroups in</param>
    /// <returns>The number of subgroups for the group</returns>
    internal int GetNumberOfSubGroupsInGroup(int groupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return 0;
        }

        return _currentETGroups[groupIndex].NumberOfSubGroups;
    }
    /// <summary>
    /// Delete the group at the passed in index.
    /// This Will also get rid of the sub groups held in this group as well and all the references to the 
    /// Entity types
    /// </summary>
    /// <param name="indexToDelete">The index to remove from our local copy of EntityTypeGroups</param>
    internal void DeleteGroup(int indexToDelete)
    {
        if (indexToDelete >= 0 && indexToDelete < _currentETGroups.Count)
        {
            _currentETGroups.RemoveAt(indexToDelete);
            _areGroupsDirty = true;
        }
    }
    /// <summary>
    /// Attempts to save our group structures to the main model.
    /// Save can be skipped if nothing was changed in the structures.
    /// </summary>
    /// <returns>Whether a save was performed</returns>
    internal bool SaveGroups()
    {
        // The result is true on both paths, so it does not tell a caller whether a save happened.
        bool returnValue = true;

        if (_areGroupsDirty)
        {
            // The working list itself is handed over, not a copy, so later edits in this model
            // also reach the types model's groups.
            _typesModel.EntityTypeGroups = _currentETGroups;

            _areGroupsDirty = false;
            returnValue = true;
        }

        return returnValue;
    }
    /// <summary>
    /// Returns whether the currently stored group structure is valid.
    /// The structure is invalid when any group holds entity types directly.
    /// </summary>
    /// <returns>true when no group holds entity types directly</returns>
    internal bool GroupStructuresAreValid()
    {
        bool returnValue = true;
        foreach (EntityTypeGroup group in _currentETGroups)
        {
            // Only types held directly by a group count here; a group is valid when all its types
            // sit in sub groups.
            if (group.NumberOfEntityTypes > 0)
            {
                returnValue = false;
                break;
            }
        }
        return returnValue;
    }
    /// <summary>
    /// Whether we have assigned a group to be the default labeling, and a group to be the default materials group.
    /// </summary>
    /// <returns>True when both default groups have been assigned</returns>
    internal bool HaveAllDefaultGroupsBeenSelected()
    {
        bool haveLabelGroup = false;
        bool haveMaterialGroup = false;
        foreach (EntityTypeGroup group in _currentETGroups)
        {
            if (group.IsLabelingGroup)
            {
                haveLabelGroup = true;
            }
            if (group.IsMaterialsGroup)
            {
                haveMaterialGroup = true;
            }
        }
        return (haveLabelGroup && haveMaterialGroup);
    }
    /// <summary>
    /// Create a new group.  The group will either be created full of basic Usage Categories, with 
    /// no sub groups, or it will be a copy of the passed in index.  This index can be one fo the preset 
    /// values, or one that is already extsing in the groups we have stored.
    /// </summary>
    /// <param name="indexToCopy">What to copy when creating the new group.  If -1, then the new group will be created fresh.</param>
    /// <returns>The new group's index.</returns>
    internal int CreateNewGroup(int indexToCopy)
    {
        string name = Utility.CollectionHelper.NewEntityTypeGroupName(_currentETGroups);

        EntityTypeSubGroupCollection subGroup;
        EntityTypeCollection entityTypes;

        // Any index outside the current groups, including -1, builds a fresh group holding the
        // types of every usage category in _usages order with no sub groups.
        if (indexToCopy == -1 || indexToCopy < -1 || indexToCopy >= _currentETGroups.Count)
        {
            subGroup = new EntityTypeSubGroupCollection();
            entityTypes = new EntityTypeCollection();
            for (int i = 0; i < _usages.Count; i++)
            {
                entityTypes.AddRange(_typesModel.GetUsageCategoryTypes(i));
            }
        }
        else
        {
            // Copying an existing group takes its sub groups and its direct types, but not its
            // labeling, materials or rounding/wastage marks.
            subGroup = _currentETGroups[indexToCopy].SubGroups.Copy();
            entityTypes = _currentETGroups[indexToCopy].EntityTypes.Copy();
        }

        var group = new EntityTypeGroup(name, subGroup, entityTypes);
        _currentETGroups.Add(group);

        _areGroupsDirty = true;
        // New groups are always appended, so the new index is the last one.
        return _currentETGroups.Count - 1;
    }
    /// <summary>
    /// Tests whether the passed in name will be a valid group name.  Rules include 
    /// matching the correct regex, being under the character limit, and nto being a duplicate 
    /// of a group name that already exists in the group collection.
    /// If it fails, notate the reason.
    /// </summary>
    /// <param name="name">The requested name to validate.</param>
    /// <returns>Whether the name is valid.</returns>
    internal bool IsGroupNameValid(string name)
    {
        // Trimming happens before every check, so leading or trailing spaces never count toward
        // the length limit or against uniqueness.
        name = name.Trim();

        bool result = Regex.IsMatch(name, Utility.ResourceHelper.GetString("UI_ValidGroupNameRegex"));
        if (!result)
        {
            _invalidGroupNameReason = Utility.ResourceHelper.GetString("UI_InvalidGroupNameReason_FailedRegex");
        }

        if (result && name.Length > _editorSettings.GroupNameLengthLimit)
        {
            result = false;
            _invalidGroupNameReason = string.Format(Utility.ResourceHelper.GetString("UI_InvalidGroupNameReason_FailedLength"), _editorSettings.GroupNameLengthLimit);
        }

        // Reading CurrentGroupName indexes by the selected group, so a group must be selected once
        // a name passes the regex and length checks. Keeping the selected group's own name counts
        // as unique.
        if (result && _currentETGroups.Contains(name) && name != CurrentGroupName)
        {
            result = false;
            _invalidGroupNameReason = Utility.ResourceHelper.GetString("UI_InvalidGroupNameReason_FailedUnique");
        }

        // The reason resets to the passed text only on success; a failure leaves the reason from
        // the first check that failed.
        if (result)
        {
            _invalidGroupNameReason = Utility.ResourceHelper.GetString("UI_InvalidGroupNameReason_Passed");
        }

        return result;
    }
    /// <summary>
    /// Get whether the group at the passed in index is marked as the labeling group.
    /// If an invalid index is passed in, it will return false.
    /// </summary>
    /// <param name="groupIndex">The index to pull the setting.  This is the group index, not the sub group index.</param>
    /// <returns>Whether the group is the labeling group</returns>
    internal bool IsGroupTheDefaultLabelingGroup(int groupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return false;
        }

        return _currentETGroups[groupIndex].IsLabelingGroup;
    }
    /// <summary>
    /// Get whether the group at the passed in index is marked as the materials group.
    /// If an invalid index is passed in, it will return false.
    /// </summary>
    /// <param name="groupIndex">The index to pull the setting.  This is the group index, not the sub group index.</param>
    /// <returns>Whether the group is the materials group</returns>
    internal bool IsGroupTheDefaultMaterialsGroup(int groupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return false;
        }

        return _currentETGroups[groupIndex].IsMaterialsGroup;
    }
    /// <summary>
    /// Get whether the group at the passed in index is marked as the RoundingWastage group.
    /// If an invalid index is passed in, it will return false.
    /// </summary>
    /// <param name="groupIndex">The index to pull the setting.  This is the group index, not the sub group index.</param>
    /// <returns>Whether the group is the roundingWastage group</returns>
    internal bool IsGroupTheRoundingWastageGroup(int groupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return false;
        }

        return _currentETGroups[groupIndex].IsRoundingWastageGroup;
    }
    /// <summary>
    /// Sets whether the group at the passed in index is the default labeling group.
    /// Removing the current position as default labeling group is acceptable.  There must 
    /// always be 1 of these groups selected for saves to be allowed to be made.
    /// </summary>
    /// <param name="indexToChange">The index to set as the new choice for the labeling group</param>
    /// <param name="isNowSelected">Whether the selection is to be set or removed</param>
    /// <returns>Whether another group lost its labeling group setting</returns>
    internal bool SetDefaultLabelingGroup(int indexToChange, bool isNowSelected)
    {
        bool otherGroupChanged = false;
        if (indexToChange >= 0 && indexToChange < _currentETGroups.Count)
        {
            _currentETGroups[indexToChange].IsLabelingGroup = isNowSelected;
            // The dirty flag is set even when the value did not change.
            _areGroupsDirty = true;

            // Setting a group clears the flag on every other group, so at most one group holds it;
            // clearing a flag never picks another group.
            if (isNowSelected)
            {
                for (int i = 0; i < _currentETGroups.Count; i++)
                {
                    if (i != indexToChange && _currentETGroups[i].IsLabelingGroup)
                    {
                        _currentETGroups[i].IsLabelingGroup = false;
                        otherGroupChanged = true;
                    }
                }
            }
        }

        return otherGroupChanged;
    }
    /// <summary>
    /// Sets whether the group at the passed in index is the default materials group.
    /// Removing the current position as default materials group is acceptable.  There must 
    /// always be 1 of these groups selected for saves to be allowed to be made.
    /// </summary>
    /// <param name="indexToChange">The index to set as the new choice for the materials group</param>
    /// <param name="isNowSelected">Whether the selection is to be set or removed</param>
    /// <returns>Whether another group lost its materials group setting</returns>
    internal bool SetDefaultMaterialsGroup(int indexToChange, bool isNowSelected)
    {
        bool otherGroupChanged = false;
        if (indexToChange >= 0 && indexToChange < _currentETGroups.Count)
        {
            _currentETGroups[indexToChange].IsMaterialsGroup = isNowSelected;
            _areGroupsDirty = true;

            if (isNowSelected)
            {
                for (int i = 0; i < _currentETGroups.Count; i++)
                {
                    if (i != indexToChange && _currentETGroups[i].IsMaterialsGroup)
                    {
                        _currentETGroups[i].IsMaterialsGroup = false;
                        otherGroupChanged = true;
                    }
                }
            }
        }

        return otherGroupChanged;
    }
    /// <summary>
    /// Sets whether the group at the passed in index is the RoundingWastage group.
    /// Removing the current position as RoundingWastage group is acceptable.
    /// </summary>
    /// <param name="indexToChange">The index to set as the new choice for the roundingWastage group</param>
    /// <param name="isNowSelected">Whether the selection is to be set or removed</param>
    /// <returns>Whether another group lost its roundingWastage group setting</returns>
    internal bool SetRoundingWastageGroup(int indexToChange, bool isNowSelected)
    {
        bool otherGroupChanged = false;
        if (indexToChange >= 0 && indexToChange < _currentETGroups.Count)
        {
            _currentETGroups[indexToChange].IsRoundingWastageGroup = isNowSelected;
            _areGroupsDirty = true;

            if (isNowSelected)
            {
                for (int i = 0; i < _currentETGroups.Count; i++)
                {
                    if (i != indexToChange && _currentETGroups[i].IsRoundingWastageGroup)
                    {
                        _currentETGroups[i].IsRoundingWastageGroup = false;
                        otherGroupChanged = true;
                    }
                }
            }
        }

        return otherGroupChanged;
    }
    /// <summary>
    /// Get the name of the desired sub group index in the desired group.
    /// If the group or sub group is invalid, we will return an empty string.
    /// </summary>
    /// <param name="groupIndex">The group where the sub group resides in</param>
    /// <param name="subGroupIndex">Index of the sub group</param>
    /// <returns>The name of the sub group</returns>
    internal string GetSubGroupName(int groupIndex, int subGroupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return string.Empty;
        }

        if (subGroupIndex < 0 || subGroupIndex >= GetNumberOfSubGroupsInGroup(groupIndex))
        {
            return string.Empty;
        }

        return _currentETGroups[groupIndex].SubGroups[subGroupIndex].Name;
    }
    /// <summary>
    /// Sets the display name of the targeted sub group.
    /// Does nothing if an invalid group or sub group index is targeted, or 
    /// if the name is the same as what we already have
    /// </summary>
    /// <param name="groupIndex">The group index that the subgroup lives inside of</param>
    /// <param name="subGroupIndex">The index of the sub group</param>
    /// <param name="newName">the name to set to</param>
    internal void SetSubGroupName(int groupIndex, int subGroupIndex, string newName)
    {
        if (groupIndex >= 0 && groupIndex < _currentETGroups.Count)
        {
            if (subGroupIndex >= 0 && subGroupIndex < GetNumberOfSubGroupsInGroup(groupIndex))
            {
                if (_currentETGroups[groupIndex].SubGroups[subGroupIndex].Name != newName)
                {
                    _currentETGroups[groupIndex].SubGroups[subGroupIndex].Name = newName;
                    _areGroupsDirty = true;
                }
            }
        }
    }
    /// <summary>
    /// Get the usage category index that the desired sub group's representative types belongs to.
    /// Will default to 0 if the group and/or the sub group index is invalid.
    /// </summary>
    /// <param name="groupIndex">Which group the sub group resides in</param>
    /// <param name="subGroupIndex">The sub group index</param>
    /// <returns>Which usage category the sub group belongs to</returns>
    internal int GetSubGroupUsageCatIndex(int groupIndex, int subGroupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return 0;
        }

        if (subGroupIndex < 0 || subGroupIndex >= GetNumberOfSubGroupsInGroup(groupIndex))
        {
            return 0;
        }

        // Gives -1 when the sub group's usage is not in the filtered _usages list.
        return _usages.IndexOf( _currentETGroups[groupIndex].SubGroups[subGroupIndex].Usage );
    }
    /// <summary>
    /// Get the number of Entity Types that exist inside the sub group.
    /// Passing -1 to the subGroupIndex will get the number of direct child types that 
    /// are sitting in the group without a subgroup.
    /// This will also be 0 when we are passed an invalid group or sub group.
    /// </summary>
    /// <param name="groupIndex">The group the sub group resides in</param>
    /// <param name="subGroupIndex">The index to get the count for, or -1 for no subgroup</param>
    /// <returns>The number of Entity Types a desired sub group has</returns>
    internal int GetNumberOfTypesInSubGroup(int groupIndex, int subGroupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return 0;
        }

        // -1 is allowed here and means the types held directly by the group rather than a sub
        // group.
        if (subGroupIndex < -1 || subGroupIndex >= GetNumberOfSubGroupsInGroup(groupIndex))
        {
            return 0;
        }

        int numberOfEntityTypes;
        if (subGroupIndex == -1)
        {
            numberOfEntityTypes = _currentETGroups[groupIndex].NumberOfEntityTypes;
        }
        else
        {
            numberOfEntityTypes = _currentETGroups[groupIndex].SubGroups[subGroupIndex].NumberOfEntityTypes;
        }
        
        return numberOfEntityTypes;
    }
    /// <summary>
    /// Get the names of each of the types that exist in the desired subgroup.
    /// We will pass back an empty list if the group index and/or the subgroup index is invalid.
    /// Passing -1 to the subGroupIndex will get the names of the direct child types that 
    /// are sitting in the group without a subgroup.
    /// </summary>
    /// <param name="groupIndex">The index of the group that the sub group resides in</param>
    /// <param name="subGroupIndex">The sub group to pull these from</param>
    /// <returns>The names of the entity types that belong to this sub group.</returns>
    internal List<string> GetSubGroupTypesNames(int groupIndex, int subGroupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return new List<string>();
        }

        if (subGroupIndex < -1 || subGroupIndex >= GetNumberOfSubGroupsInGroup(groupIndex))
        {
            return new List<string>();
        }

        List<string> types = new List<string>();
        if (subGroupIndex == -1)
        {
            types.AddRange(_currentETGroups[groupIndex].EntityTypes.Names);
        }
        else
        {
            types.AddRange(_currentETGroups[groupIndex].SubGroups[subGroupIndex].EntityTypes.Names);
        }

        return types;
    }
    /// <summary>
    /// Get the index of the usage category for the entity types that are in the desired subGroup.
    /// We will pass back an empty list if the group index and/or the subgroup index is invalid, 
    /// or no types exist in the sub group
    /// Passing -1 to the subGroupIndex will get the names of the direct child types that 
    /// are sitting in the group without a subgroup.
    /// </summary>
    /// <param name="groupIndex">The index of the group that the sub group resides in</param>
    /// <param name="subGroupIndex">The sub group to pull these from</param>
    /// <returns>The usage indexes of the entity types that belong to this sub group.</returns>
    internal List<int> GetSubGroupTypesUsageCatIndexes(int groupIndex, int subGroupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return new List<int>();
        }

        if (subGroupIndex < -1 || subGroupIndex >= GetNumberOfSubGroupsInGroup(groupIndex))
        {
            return new List<int>();
        }

        List<int> types = new List<int>();

        EntityTypeCollection entityTypes;

        if (subGroupIndex == -1)
        {
            entityTypes = _currentETGroups[groupIndex].EntityTypes;
        }
        else
        {
            entityTypes = _currentETGroups[groupIndex].SubGroups[subGroupIndex].EntityTypes;
        }

        foreach (EntityType type in entityTypes)
        {
            // Each entry lines up with the type at the same position; a usage missing from _usages
            // gives -1.
            types.Add( _usages.IndexOf(type.Usage) );
        }

        return types;
    }
    /// <summary>
    /// Gets the tool tip that should display when hovering over the subgroup.
    /// This is the list of names of all the visible child types names. (Sub group child types)
    /// </summary>
    /// <param name="groupIndex">The index of the group that this sub group resides in.</param>
    /// <param name="subGroupIndex">The index of the sub group to get the tool tip from</param>
    /// <returns>The string to be used as the tool tip.</returns>
    internal string GetSubGroupToolTip(int groupIndex, int subGroupIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return string.Empty;
        }

        if (subGroupIndex < -1 || subGroupIndex >= GetNumberOfSubGroupsInGroup(groupIndex))
        {
            return string.Empty;
        }

        // Types held directly by the group have no sub group tooltip, so -1 gives an empty string.
        if (subGroupIndex == -1)
        {
            return string.Empty;
        }

        IEnumerable<string> memberTypes = _currentETGroups[groupIndex].SubGroups[subGroupIndex].GetUniqueNamesFromVisibleMemberTypes();

        StringBuilder toolTip = new StringBuilder();
        toolTip.AppendFormat(Utility.ResourceHelper.GetString("UI_SubGroupToolTip_MemberNames"), _currentETGroups[groupIndex].SubGroups[subGroupIndex].Name);
        foreach (string member in memberTypes)
        {
            // AppendLine follows each name, but the header from AppendFormat has no line break of
            // its own.
            toolTip.AppendLine("  " + member);
        }

        return toolTip.ToString();
    }
    /// <summary>
    /// Delete the sub group at the passed in index.
    /// The types that are sitting in this sub group are moved to the group itself.
    /// </summary>
    /// <param name="groupIndex">The index of the group that the subgroup resides in</param>
    /// <param name="indexToDelete">The index to remove from our local copy of EntityTypeGroups</param>
    internal void DeleteSubGroup(int groupIndex, int indexToDelete)
    {
        if (groupIndex >= 0 && groupIndex < _currentETGroups.Count)
        {
            if (indexToDelete >= 0 && indexToDelete < GetNumberOfSubGroupsInGroup(groupIndex))
            {
                // Types are moved up into the group before the sub group is removed, so no type is
                // lost.
                _currentETGroups[groupIndex].EntityTypes.AddRange(_currentETGroups[groupIndex].SubGroups[indexToDelete].EntityTypes);
                _currentETGroups[groupIndex].SubGroups.RemoveAt(indexToDelete);
                _areGroupsDirty = true;
            }

        }
    }
    /// <summary>
    /// Create the basic sub group structure within a group, based off of the direct child Entity Types.
    /// This will take the child types and stick each of them into their own subgroup.  All direct child 
    /// types will be removed from being children of the group, and they will become direct children of the 
    /// subgroups (Groups do not save types if ther are subgroups).
    /// </summary>
    /// <param name="groupIndex">The group index to create sub groups in based off their direct children.</param>
    internal void CreateBasicSubGroupStructure(int groupIndex)
    {
        if (groupIndex >= 0 && groupIndex < _currentETGroups.Count)
        {
            // Don't create any if we already have some
            if (GetNumberOfSubGroupsInGroup(groupIndex) == 0)
            {
                foreach (EntityType type in _currentETGroups[groupIndex].EntityTypes)
                {
                    EntityTypeCollection childTypes = new EntityTypeCollection();
                    childTypes.Add(type);

                    EntityTypeSubGroup subGroup = new EntityTypeSubGroup(type.Name, childTypes);
                    _currentETGroups[groupIndex].AddSubGroup(subGroup);
                }
                // The direct types are cleared after the loop, never inside it, so the collection
                // is not changed while it is being enumerated.
                _currentETGroups[groupIndex].EntityTypes.Clear();

                _areGroupsDirty = true;
            }
        }
    }
    /// <summary>
    /// Create a new sub group in the currently selected group.  
    /// The sub group will be created with no entity types.
    /// </summary>
    /// <returns>The new sub group's index.</returns>
    internal int CreateNewSubGroupInCurrentGroup()
    {
        // Needs a selected group; there is no range check on CurrentGroup.
        string name = Utility.CollectionHelper.NewEntityTypeSubGroupName(_currentETGroups[_currentGroup].SubGroups);

        EntityTypeCollection entityTypes = new EntityTypeCollection();
        EntityTypeSubGroup subGroup = new EntityTypeSubGroup(name, entityTypes);
        _currentETGroups[_currentGroup].AddSubGroup(subGroup);

        _areGroupsDirty = true;
        return _currentETGroups[_currentGroup].NumberOfSubGroups - 1;
    }
    /// <summary>
    /// Tests whether the passed in name will be a valid sub group name.  Rules include 
    /// matching the correct regex, being under the character limit, and nto being a duplicate 
    /// of a sub group name that already exists in the currently selected group.
    /// If it fails, notate the reason.
    /// </summary>
    /// <param name="name">The requested name to validate.</param>
    /// <returns>Whether the name is valid.</returns>
    internal bool IsSubGroupNameValid(string name)
    {
        name = name.Trim();

        bool result = Regex.IsMatch(name, Utility.ResourceHelper.GetString("UI_ValidSubGroupNameRegex"));
        if (!result)
        {
            _invalidSubGroupNameReason = Utility.ResourceHelper.GetString("UI_InvalidSubGroupNameReason_FailedRegex");
        }

        if (result && name.Length > _editorSettings.SubGroupNameLengthLimit)
        {
            result = false;
            _invalidSubGroupNameReason = string.Format(Utility.ResourceHelper.GetString("UI_InvalidSubGroupNameReason_FailedLength"), _editorSettings.SubGroupNameLengthLimit);
        }

        // Uniqueness is checked only against sub groups of the selected group, so the same name
        // may appear in different groups. Both a group and a sub group must be selected for this
        // line.
        if (result && _currentETGroups[_currentGroup].SubGroups.Contains(name) && name != CurrentSubGroupName)
        {
            result = false;
            _invalidSubGroupNameReason = Utility.ResourceHelper.GetString("UI_InvalidSubGroupNameReason_FailedUnique");
        }

        if (result)
        {
            _invalidSubGroupNameReason = Utility.ResourceHelper.GetString("UI_InvalidSubGroupNameReason_Passed");
        }

        return result;
    }
    /// <summary>
    /// Gets the tool tip that should display when hovering over an entity type.
    /// This is the list of type names of all the visible child type member type options.
    /// </summary>
    /// <param name="groupIndex">The index of the group that this Sub Group Resides in.</param>
    /// <param name="subGroupIndex">The index of the group/sub group that the entity type resides in</param>
    /// <param name="typeIndex">The index of the entity type to get the tooltip from</param>
    /// <returns>The string to be used as the tool tip.</returns>
    internal string GetEntityTypeToolTip(int groupIndex, int subGroupIndex, int typeIndex)
    {
        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return string.Empty;
        }

        if (subGroupIndex < -1 || subGroupIndex >= GetNumberOfSubGroupsInGroup(groupIndex))
        {
            return string.Empty;
        }

        if (typeIndex < 0 || typeIndex >= GetNumberOfTypesInSubGroup(groupIndex, subGroupIndex))
        {
            return string.Empty;
        }

        EntityTypeMemberOptionCollection memberOptions;
        string entityTypeName;
        if (subGroupIndex == -1)
        {
            memberOptions = _currentETGroups[groupIndex].EntityTypes[typeIndex].MemberOptions;
            entityTypeName = _currentETGroups[groupIndex].EntityTypes[typeIndex].Name;
        }
        else
        {
            memberOptions = _currentETGroups[groupIndex].SubGroups[subGroupIndex].EntityTypes[typeIndex].MemberOptions;
            entityTypeName = _currentETGroups[groupIndex].SubGroups[subGroupIndex].EntityTypes[typeIndex].Name;
        }

        StringBuilder toolTip = new StringBuilder();
        toolTip.AppendFormat(Utility.ResourceHelper.GetString("UI_EntityTypeToolTip_MemberNames"), entityTypeName);
        foreach (EntityTypeMemberOption memberOption in memberOptions)
        {
            // Only visible member options go into the tooltip.
            if (memberOption.Visible)
            {
                toolTip.AppendLine("  " + memberOption.TypeName);
            }
        }

        return toolTip.ToString();
    }
    /// <summary>
    /// This is the main siwtching code for shifting 2 sub group related entity types in terms of 
    /// their selected usage order.  This is typically called when doing a move up or move down action on the entity type.
    /// </summary>
    /// <param name="groupIndex">Which group to perform the shift in; indexing starts at 0 as normal.</param>
    /// <param name="subGroupIndex">The sub group the entity types are in</param>
    /// <param name="index1">The first index target.</param>
    /// <param name="index2">The second index target.</param>
    internal void SwapSubGroupEntityTypePositions(int groupIndex, int subGroupIndex, int index1, int index2)
    {
        if (groupIndex >= 0 && groupIndex < _currentETGroups.Count)
        {
            if (subGroupIndex >= 0 && subGroupIndex < GetNumberOfSubGroupsInGroup(groupIndex))
            {
                // The dirty flag follows the swap's own result, so a swap that does nothing leaves
                // the model clean.
                if (_currentETGroups[groupIndex].SubGroups[subGroupIndex].SwapEntityTypePositions(index1, index2))
                {
                    _areGroupsDirty = true;
                }
            }
        }
    }
    /// <summary>
    /// This is the physical code that moves entity types around.  The passed in list of 
    /// entity type indexes is sorted before the types are moved.
    /// Passing -1 as a sub group index targets the types that sit directly in the group.
    /// The insert index must be a legitimate index within the destination.
    /// </summary>
    /// <param name="groupIndex">The group to move within</param>
    /// <param name="sourceSubGroupIndex">The source sub group to presumably remove the types from</param>
    /// <param name="destinationSubGroupIndex">The destination sub group to add types to</param>
    /// <param name="insertTypesAtIndex">Where in the subgroup to insert these types into</param>
    /// <param name="entityTypeIndexes">The types to move to the destination sub group</param>
    internal void MoveEntityTypes(int groupIndex, int sourceSubGroupIndex, int destinationSubGroupIndex, int insertTypesAtIndex, List<int> entityTypeIndexes)
    {
        int i;
        int tempInsertIndex;

        if (groupIndex < 0 || groupIndex >= _currentETGroups.Count)
        {
            return;
        }

        if (sourceSubGroupIndex < -1 || sourceSubGroupIndex >= GetNumberOfSubGroupsInGroup(groupIndex))
        {
            return;
        }

        if (destinationSubGroupIndex < -1 || destinationSubGroupIndex >= GetNumberOfSubGroupsInGroup(groupIndex))
        {
            return;
        }

        // The insert index may equal the destination count, which appends after the last type;
        // anything larger, or below 0, makes the whole move a no-op.
        if (insertTypesAtIndex < 0 || insertTypesAtIndex > GetNumberOfTypesInSubGroup(groupIndex, destinationSubGroupIndex))
        {
            return;
        }

        // Sorting ascending lets both branches below walk the indexes in order; the caller's list
        // is sorted in place, so the caller sees its own list reordered after this call.
        entityTypeIndexes.Sort();

        if (sourceSubGroupIndex == destinationSubGroupIndex)
        {
            // Reorder the types within the same sub group
            tempInsertIndex = insertTypesAtIndex;
            for (i = 0; i < entityTypeIndexes.Count; i++)
            {
                int indexToMove = entityTypeIndexes[i];
                // Out of range entries are skipped one by one and do not stop the rest of the
                // move.
                if (indexToMove >= 0 && indexToMove < GetNumberOfTypesInSubGroup(groupIndex, sourceSubGroupIndex))
                {
                    if (sourceSubGroupIndex == -1)
                    {
                        EntityType type = _currentETGroups[groupIndex].EntityTypes[indexToMove];
                        // The type is removed before it is reinserted so it never sits in the
                        // collection twice.
                        _currentETGroups[groupIndex].EntityTypes.RemoveEntityType(type);
                        _currentETGroups[groupIndex].InsertEntityType(tempInsertIndex, type);
                    }
                    else
                    {
                        EntityType type = _currentETGroups[groupIndex].SubGroups[sourceSubGroupIndex].EntityTypes[indexToMove];
                        // In this branch source and destination are the same sub group, so
                        // removing from the destination removes the type from where it was found.
                        _currentETGroups[groupIndex].SubGroups[destinationSubGroupIndex].EntityTypes.RemoveEntityType(type);
                        _currentETGroups[groupIndex].SubGroups[destinationSubGroupIndex].InsertEntityType(tempInsertIndex, type);
                    }

                    _areGroupsDirty = true;
                }

                // Removing a type shifts every later position down by one, and reinserting it at
                // the running insert point shifts positions from that point back up, so an index
                // still waiting to move drops by one only when it is at or below the insert point.
                // Example: moving [1, 4] to position 0 moves type 1 to 0, and type 4 stays at 4.
                for (int x = i + 1; x < entityTypeIndexes.Count; x++)
                {
                    if (entityTypeIndexes[x] <= tempInsertIndex)
                    {
                        entityTypeIndexes[x]--;
                    }
                }

                // Each moved type lands right after the previous one, so a multi-select keeps its
                // sorted order at the destination.
                tempInsertIndex++;
            }
        }
        else
        {
            // Between different containers all types are inserted first and only removed
            // afterwards. The source indexes stay valid through the whole insert pass because
            // nothing in the source has moved yet.
            int tempIndex = insertTypesAtIndex;
            // Add the types to the destination
            for (i = 0; i < entityTypeIndexes.Count; i++)
            {
                // This moves types from an external group, into this sub group.
                int indexToMove = entityTypeIndexes[i];

                if (indexToMove >= 0 && indexToMove < GetNumberOfTypesInSubGroup(groupIndex, sourceSubGroupIndex))
                {
                    if (sourceSubGroupIndex == -1)
                    {
                        // A source of -1 means the types sit directly in the group, so the
                        // destination here is always a real sub group.
                        _currentETGroups[groupIndex].SubGroups[destinationSubGroupIndex].InsertEntityType(tempIndex++, _currentETGroups[groupIndex].EntityTypes[indexToMove]);
                    }
                    else if (destinationSubGroupIndex == -1)
                    {
                        _currentETGroups[groupIndex].InsertEntityType(tempIndex++, _currentETGroups[groupIndex].SubGroups[sourceSubGroupIndex].EntityTypes[indexToMove]);
                    }
                    else
                    {
                        _currentETGroups[groupIndex].SubGroups[destinationSubGroupIndex].InsertEntityType(tempIndex++, _currentETGroups[groupIndex].SubGroups[sourceSubGroupIndex].EntityTypes[indexToMove]);
                    }

                    _areGroupsDirty = true;
                }
            }

            // Remove the types from the source
            for (i = entityTypeIndexes.Count - 1; i >= 0; i--)
            {
                int indexToMove = entityTypeIndexes[i];

                // This check uses the same bound as the insert pass, so the removal skips exactly
                // the indexes that were skipped on insert.
                if (indexToMove >= 0 && indexToMove < GetNumberOfTypesInSubGroup(groupIndex, sourceSubGroupIndex))
                {
                    if (sourceSubGroupIndex == -1)
                    {
                        // Each removal passes the type found at the index, not the index itself.
                        _currentETGroups[groupIndex].EntityTypes.RemoveEntityType(_currentETGroups[groupIndex].EntityTypes[indexToMove]);
                    }
                    else
                    {
                        _currentETGroups[groupIndex].SubGroups[sourceSubGroupIndex].EntityTypes.RemoveEntityType(_currentETGroups[groupIndex].SubGroups[sourceSubGroupIndex].EntityTypes[indexToMove]);
                    }

                    _areGroupsDirty = true;
                }
            }
        }
    }

    #endregion
}
