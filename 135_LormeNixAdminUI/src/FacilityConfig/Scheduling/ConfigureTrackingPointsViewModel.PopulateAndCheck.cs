using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using LormeNix.Administration.BusinessEntities.Rules;
using LormeNix.Administration.BusinessEntities.SiteProperty;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessLogic.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.Violations;
using LormeNix.Administration.Resources;
using LormeNix.Common.UI.Constants;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Services.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Violations;
using LormeNix.Administration.BusinessManagers.Common;
using LormeNix.Common.BusinessModules;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using Resource = LormeNix.Administration.Resources.Resource;
using LormeNix.Infrastructure.UI.Views.Dialogs;
using LormeNix.Management.Common.UI.CustomTypedParameters;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
  public sealed partial class ConfigureTrackingPointsViewModel : AsyncSavableBaseViewModel, ISyncOnDemand, IAdminLockable, IViewAware<IConfigureTrackingPoints>
  {
    public override IList<LormeNix.Foundation.Validation.BrokenRule> Validate()
    {
      var brokenRules = base.Validate();

      //Project level site property defaults should be capped at 32 tracking points due to optimization bitmask
      var optimizedTPs = _trackingPointGroups
                          .SelectMany(sg => sg.SubGroups)
                          .SelectMany(x => x.TrackingPointDefinitions)
                          .Concat(_trackingPointGroups.SelectMany(sg => sg.TrackingPointDefinitions))
                          .Where(x => x.IsFlattened).Count();
      // Counts flattened definitions across top-level groups and all their subgroups together.
      // Going over the maximum only adds a broken rule; it never blocks the call or changes any
      // definition.
      if (optimizedTPs > MaxNumberOfOptimizedTrackingPoints)
      {
        brokenRules.Add(
          new LormeNix.Foundation.Validation.BrokenRule(
            Resource.TrackingPointDefinition_OptimizeLimitValidationMessage,
            new[] { MaxNumberOfOptimizedTrackingPoints.ToString() },
            null
          ));
      }

      return brokenRules;
    }
    private void CloneFacilitiesAndGroups()
    {
      _facilities.Clear();
      // The last argument asks for excluded and disabled facilities as well, so the current
      // facility can still be found by Id even when it is disabled.
      ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>()
                  .GetAllFacilities(ApplicationModel.OperatingCompany.Clone() as Business, _facilities, true); // get all including excluded/disabled

      Facility facility = _controller.CurrentOrganization as Facility;
      if (facility != null)
      {
        // _facility points into the fresh list, not at the controller's instance. It stays null
        // when the current organization is not a Facility, and the loop below then throws.
        _facility = _facilities.FirstOrDefault(f => f.Id == facility.Id);
      }

      _clonedGroups.Clear();
      CloningHelper.CopyListElements(ApplicationModel.TrackingPointDefinitionGroups, _clonedGroups);
      // Parent ids are refreshed on the copies, because the parent/child filters below read
      // ParentsIds from these groups.
      _tpdgManagerBC.RefreshTrackingPointDefinitionsParentIds(_clonedGroups);

      //We have to use clone tracking point for facility table
      foreach (var tpFacility in _facility.TrackingPointFacilities)
      {
        // Facility rows are repointed to the copied definitions so edits made through either one
        // affect the same objects.
        tpFacility.TrackingPointDefinition = GetCloneTrackingPoint(tpFacility.TrackingPointDefinition);
      }

      GetGroupsForCurrentLevel();
    }
    private void PopulateSelectedDataWarehouseMappings()
    {
      _selectedDWMappings = new List<string>();
      foreach (var tpfacility in _facility.TrackingPointFacilities)
      {
        StructureLevelDWMap dwMap;
        // Only links that parse as a StructureLevelDWMap name are collected. Blank or unknown
        // values are skipped.
        if (!string.IsNullOrWhiteSpace(tpfacility.TrackingPointDefinition.ReportingFieldLink) && Enum.TryParse(tpfacility.TrackingPointDefinition.ReportingFieldLink, out dwMap))
        {
          _selectedDWMappings.Add(tpfacility.TrackingPointDefinition.ReportingFieldLink);
        }
      }
    }

    private void PopulateLevelsCollection()
    {
      _levels.Clear();

      // Only the first exceptional definition is used. A null selection or null list yields null
      // here, and the selection is then handled as an ordinary one.
      TrackingPointDefinition selectedTrackingPointDefinitionException = _selectedTrackingPointDefinition?.ExceptionalTrackingPointDefinitions?.FirstOrDefault();
      // if selected TP is an exception TP then load from preference TP down
      if (_selectedTrackingPointDefinition != null && selectedTrackingPointDefinitionException != null && //if Selected TP or exception TP is null then treat as normal tp
          _selectedTabIndex == 3 && _advancedRulesIndex == 1)
      {
        // get levels from preference TPs down
        foreach (BusinessObjectType bot in _trackingPointDefinitionManagerBC.GetValidParentsFilteredForDisplay(_selectedBusinessObject, _controller.SuppressibleFeatures))
        {
          // For a Set, the Structure, LotPosition and NailingDefinition levels are left out of the
          // exception level list; every other selected type keeps all valid parents.
          if (_selectedBusinessObject != BusinessObjectType.Set || (_selectedBusinessObject == BusinessObjectType.Set && bot != BusinessObjectType.Structure && bot != BusinessObjectType.LotPosition && bot != BusinessObjectType.NailingDefinition))
          {
            _levels.Add(bot);
          }
        }
        // lastly add the preference TP level then disable user selection
        _levels.Add(_selectedBusinessObject);

      }
      // Same condition as the block above. When the exception's group is found, this branch fills
      // groups, subgroups and points itself and returns early, so _selectedLevel is not reset to
      // the first level below.
      if (_selectedTrackingPointDefinition != null && selectedTrackingPointDefinitionException != null &&
        _selectedTabIndex == 3 && _advancedRulesIndex == 1)
      {
        //For the exception criteria, set the selected level to be the same of the Preference
        (TrackingPointDefinitionGroup selectedGroup, TrackingPointDefinitionGroup selectedSubGroup) trackingPointDefinition = GetTrackingPointDefinitionGroup(selectedTrackingPointDefinitionException);
        TrackingPointDefinitionGroup selectedPreferenceGroup = trackingPointDefinition.selectedGroup;
        TrackingPointDefinitionGroup selectedPreferenceSubGroup = trackingPointDefinition.selectedSubGroup;

        if (selectedPreferenceGroup != null)
        {
          _selectedGroup = selectedPreferenceGroup;
          _selectedSubGroup = selectedPreferenceSubGroup;

          // The level comes from the exception's group rather than the first entry of _levels, so
          // the level, group and subgroup all agree with the exception definition.
          _selectedLevel = _selectedGroup.BusinessObjectType;

          PopulateGroupsCollection(false);
          PopulateSubGroupsCollection(false);
          PopulateTrackingPointsCollection();

          OnPropertyChanged(() => SelectedLevel);
          OnPropertyChanged(() => SelectedGroup);
          OnPropertyChanged(() => SelectedSubGroup);
          // Assigned last, because PopulateTrackingPointsCollection clears
          // SelectedRelationshipTrackingPoint.
          SelectedRelationshipTrackingPoint = GetCloneTrackingPoint(selectedTrackingPointDefinitionException);
          return;
        }
      }

      //We need validParents for tpf.Parents
      if (_selectedTrackingPointDefinition != null)
      {
        if (_selectedTabIndex == 0)
        {
          foreach (BusinessObjectType bot in _trackingPointDefinitionManagerBC.GetValidParentsFilteredForDisplay(_selectedBusinessObject, _controller.SuppressibleFeatures))
          {
            _levels.Add(bot);
          }
        }
        else if (_selectedTabIndex == 1)
        {
          foreach (BusinessObjectType bot in _trackingPointDefinitionManagerBC.GetValidChildrenFilteredForDisplay(_selectedBusinessObject, _controller.SuppressibleFeatures))
          {
            _levels.Add(bot);
          }
        }
        else if (_selectedTabIndex == 2)
        {
          _levels.Add(_selectedBusinessObject);
        }
      }

      // An empty list leaves no level selected, and PopulateGroupsCollection then yields no
      // groups.
      _selectedLevel = _levels.Any() ? _levels.First() : (BusinessObjectType?)null;
    }

    private void PopulateGroupsCollection(bool setDefault = true)
    {
      _groups.Clear();
      if (_selectedLevel != null) // just make sure for databinding
      {
        foreach (TrackingPointDefinitionGroup x in _clonedGroups.Where(x => x.BusinessObjectType == _selectedLevel.Value))
        {
          _groups.Add(x);
        }
      }

      if (setDefault)
      {
        SelectedGroup = _groups.FirstOrDefault();
      }
    }

    private void PopulateSubGroupsCollection(bool setDefault = true)
    {
      _subGroups.Clear();
      if (_selectedGroup != null)
      {
        foreach (TrackingPointDefinitionGroup x in _selectedGroup.SubGroups)
        {
          _subGroups.Add(x);
        }
      }

      if (setDefault)
      {
        SelectedSubGroup = null;
      }
    }
    private void PopulateTrackingPointsCollection()
    {
      _trackingPoints.Clear();
      if (_selectedTrackingPointDefinition != null)
      {
        IEnumerable<TrackingPointDefinition> trackingPointDefinitions = Enumerable.Empty<TrackingPointDefinition>();

        // A selected subgroup takes priority over its parent group as the source of candidates.
        TrackingPointDefinitionGroup group = _selectedSubGroup ?? _selectedGroup;
        if (group != null)
        {
          if (_selectedTabIndex == 0) //Parents
          {
            // Parents tab: drops definitions that already list the selection as a child, so the
            // same link is not offered twice.
            trackingPointDefinitions = group.TrackingPointDefinitions
                                            .Where(x => !x.Children.Any(y => y.Id == _selectedTrackingPointDefinition.Id))
                                            .OrderBy(x => x.ListOrder);
          }
          else if (_selectedTabIndex == 1) //Children
          {
            trackingPointDefinitions = group.TrackingPointDefinitions
                                            .Where(x => !x.ParentsIds.Contains(_selectedTrackingPointDefinition.Id))
                                            .OrderBy(x => x.ListOrder);
          }
          else if (_selectedTabIndex == 2 || _selectedTabIndex == 3)      //Used to have separate lists for dependencies and related dependencies, which could cause inconsistencies with members of both lists
          {                                                               //since potential options weren't filtered the same.  Now there is one combined list
            // The selection itself and its existing predecessors are excluded so they cannot be
            // picked. Connection rules also exclude independent definitions.
            var selectedTpWithDependencies = new List<TrackingPointDefinition>() { _selectedTrackingPointDefinition };
            //If we are looking at connection rules we want to add the independent TPs to our exclusion list
            if (_selectedTabIndex == 3 && _advancedRulesIndex == 1)
            {
              selectedTpWithDependencies.AddRange(_selectedTrackingPointDefinition.IndependentTrackingPointDefinitions);
            }
            selectedTpWithDependencies.AddRange(_selectedTrackingPointDefinition.PredecessorTrackingPointDefinitions);
            // Except relies on TrackingPointDefinition equality. The circle check keeps out any
            // candidate that would close a predecessor loop.
            trackingPointDefinitions = group.TrackingPointDefinitions
                                            .Except(selectedTpWithDependencies)
                                            .Where(x => !IsPredecessorCircle(_selectedTrackingPointDefinition, x, _selectedTabIndex == 2))
                                            .OrderBy(x => x.ListOrder);
          }

          foreach (TrackingPointDefinition x in trackingPointDefinitions)
          {
            // The list holds copies, so a selection refers to the same objects the facility rows
            // use.
            _trackingPoints.Add(GetCloneTrackingPoint(x));
          }
        }
      }

      // only available in advanced rule relationship tab
      SelectedRelationshipTrackingPoint = null;
    }

    private void SetTrackingPointActiveness(bool isChecked, TrackingPointFacility tpFacility, TrackingPointDefinition trackingPointDefinition, IEnumerable<TrackingPointFacility> trackingPointFacilities)
    {
      tpFacility.IsActive = isChecked;

      // We need this only in single facility mode.
      if (!IsMultiFacility)
      {
        // With several facilities, activeness belongs to each facility row only. The shared
        // definition flag changes only in single-facility mode.
        trackingPointDefinition.IsActive = isChecked;
      }

      //Setting children-tracking-point state
      ManagerBCMapper.Instance.GetManagerBC<TrackingPointFacilityManagerBC, TrackingPointFacility>()
        .SetParentChildDeliveryGroupState(tpFacility, trackingPointFacilities);
    }

    private void StoreActiveCheckState(Guid id, bool? checkedState)
    {
      // just store the cloned copy ids and checked states
      if (_trackingPointActiveStateDictionary.ContainsKey(id))
      {
        // Stores by definition id. An existing entry is overwritten, so repeated toggles never add
        // duplicates.
        TrackingPointActiveStateDictionary[id] = checkedState;
      }
      else
      {
        TrackingPointActiveStateDictionary.Add(id, checkedState);
      }
    }

    private bool? BuildCheckedGroupsList(TrackingPointDefinitionGroup parentGroup, Facility facility)
    {
      foreach (TrackingPointDefinition tpd in parentGroup.TrackingPointDefinitions)
      {
        // Single throws when the facility has no row for a definition, or has more than one.
        TrackingPointFacility tpFacility = facility.TrackingPointFacilities.Single(tpf => tpf.TrackingPointDefinitionId == tpd.Id);
        StoreActiveCheckState(tpFacility.TrackingPointDefinitionId, tpFacility.IsActive);
      }

      return GetParentGroupActiveCheckState(parentGroup);
    }

    private void UpdateTrackingPointActiveProperty(TrackingPointDefinition tpd, bool isActive)
    {
      // Nothing is stored or changed when the check reports the point is used by production
      // schedule delivery, so the check box keeps its previous state.
      if (!IsTrackingPointUsedForProductionScheduleTrackingPoint(tpd, isActive, true, Resource.ConfigureTrackingPoints_TPUsedInProductionFileDelivery_ActiveMsg, String.Empty))
      {
        StoreActiveCheckState(tpd.Id, isActive);
        //Get TrackingPointFacility for current TrackingPointDefinition
        TrackingPointFacility tpf = _facility.TrackingPointFacilities.FirstOrDefault(tfp => tfp.TrackingPointDefinitionId == tpd.Id);
        if (tpf != null)
        {
          SetTrackingPointActiveness(isActive, tpf, tpd, _facility.TrackingPointFacilities);
        }
      }
    }

    /// <summary>
    /// Calculates the nullable bool for a parent node (TrackingPointDefinitionGroup)
    /// </summary>
    /// <param name="parentGroup">Parent group to calculate state</param>
    private bool? GetParentGroupActiveCheckState(TrackingPointDefinitionGroup parentGroup)
    {
      //Set-level counts
      int trueCount = 0;  // number of definitions stored as true
      // Counts are used so the tri-state result holds for groups of any size.
      int enabledCount = parentGroup.TrackingPointDefinitions.Count;  // number of definitions in the group

      for (int i = 0; i < parentGroup.TrackingPointDefinitions.Count; i++)
      {
        TrackingPointDefinition tpd = parentGroup.TrackingPointDefinitions[i];
        //Check to make sure tpd is in the list.  It could be a newly added (and disabled) tpd from a refresh
        if (_trackingPointActiveStateDictionary.ContainsKey(tpd.Id))
        {
          //Get the state from the dictionary.
          bool? state = _trackingPointActiveStateDictionary[tpd.Id];
          if (state != null && (bool)state)
          {
            trueCount++;
          }
        }
      }

      //Get the state of the set
      bool? isTrue = null; //default value is null.
      // No definition stored as true gives false, all true gives true, and any mix gives null
      // (indeterminate). An empty group leaves both counts at 0 and reports false. A definition
      // missing from the dictionary counts as unchecked.
      if (trueCount == 0)
      {
        isTrue = false;
      }
      else if (trueCount == enabledCount)
      {
        isTrue = true; //true value means all are checked and there are no nulls.
      }

      return isTrue;
    }


    private void CheckBoxCheckChanged(object[] parameters)
    {
      bool isChecked;
      // parameters[0] is the clicked node and parameters[1] the new check value. Anything other
      // than a bool throws.
      if (parameters[1] is bool)
      {
        isChecked = (bool)parameters[1];

        //Check first to see if the current visible hierarchy is a group level or TrackingPointDefinition checkbox state
        TrackingPointDefinitionGroup parentGroup = parameters[0] as TrackingPointDefinitionGroup;
        if (parentGroup != null) //if visible hierarchy is a group we need to update all the children
        {
          foreach (var tpd in parentGroup.TrackingPointDefinitions)
          {
            UpdateTrackingPointActiveProperty(tpd, isChecked);
          }

          //Rather than explicitly adding this to the dictionary we can iterate through its children and they will be added - theoretically
          if (parentGroup.Parent == null)
          {
            foreach (var subGroup in parentGroup.SubGroups)
            {
              foreach (var subGroupTpsd in subGroup.TrackingPointDefinitions)
              {
                UpdateTrackingPointActiveProperty(subGroupTpsd, isChecked);
              }
            }
          }

          // Rebuilt after all updates so the group's tri-state reflects the final child values.
          RebuildCheckStateDictionary(parentGroup);
        }
        else //must be a TrackingPointDefinition - get its parent group and update the check box state in the master group dictionary
        {
          TrackingPointDefinition tpd = parameters[0] as TrackingPointDefinition;
          if (tpd != null)
          {
            UpdateTrackingPointActiveProperty(tpd, isChecked);

            //Need to get parent TrackingPointGroup for refresh of TPDG check state - cannot use GetParentGroup since it references _trackingPointGroups
            TrackingPointDefinitionGroup tpdGroup = _tpdgManagerBC.Get(tpd.TrackingPointDefinitionGroupId);
            RebuildCheckStateDictionary(tpdGroup);
          }
          else
          {
            throw new ArgumentException("parameters[0] must be either a TrackingPointDefinitionGroup or TrackingPointDefinition.");
          }
        }
      }
      else
      {
        throw new ArgumentException("parameters[1] must be a bool.");
      }

      // Raised on every successful change so the bindings reread all group check states.
      OnPropertyChanged(nameof(TrackingPointActiveStateDictionary));
    }
    private void DateCheckBoxChanged(object parameter)
    {
      TrackingPointDefinition tpd = parameter as TrackingPointDefinition;
      // The date flag is forced back to true only when the check reports the point is in use.
      // Otherwise the value set by the binding stays.
      if (tpd != null && IsTrackingPointUsedForProductionScheduleTrackingPoint(tpd, tpd.IsDateShown, false, Resource.ConfigureTrackingPoints_TPUsedInProductionFileDelivery_DateMsg, Resource.ConfigureTrackingPoints_TPUsedInProductionFileDelivery_MultiFacility_DateMsg))
      {
        tpd.IsDateShown = true;
      }
    }

  }
}
