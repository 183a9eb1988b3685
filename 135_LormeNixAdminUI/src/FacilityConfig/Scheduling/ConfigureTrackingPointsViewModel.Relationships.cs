/*
 * Backs the tracking point configuration page. It resets or reloads the facility and its cloned
 * groups, tracks which data warehouse mappings are in use, and edits relationships between
 * tracking point definitions picked in a tree grid. The selected tab index decides which
 * relationship one add or remove action edits: tab 0 parents, tab 1 children, tab 2 predecessors
 * and tab 3 dependents or the exception. Edits go through the manager onto the cloned groups, are
 * mirrored in the in-memory _parentChildRelationships list, and are then persisted by DoSave. The
 * _parent and _child fields are shared state: each flow sets them before PopulateRelationships or
 * the options dialog reads them.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Admin.UI.Interfaces;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UnitsOfWork;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Commands;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Management.Common;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Infrastructure.BusinessEntities.TrackableEntities;
using LormeNix.Foundation.UI.Behaviors;
using System.Linq.Expressions;
using System.Windows;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// Encapsulates the logic for the Configure Tracking Points page.
    /// </summary>
    public sealed partial class ConfigureTrackingPointsViewModel : AsyncSavableBaseViewModel, ISyncOnDemand, IAdminLockable, IViewAware<IConfigureTrackingPoints>
    {
        /// <summary>
        /// Discards the changes made by the user.
        /// </summary>
        public override void DiscardChanges()
        {
            // Resets the base state and then rebuilds the clones, so the selection reset and view
            // calls that follow work on the restored data and not on the discarded edits.
            base.DiscardChanges();
            CloneFacilitiesAndGroups();
            // Passing null clears the selected definition and facility entry, and refreshes
            // levels, the parents view and command states, so no panel still points at a discarded
            // clone.
            TreeGridViewSelectionChanged(null);
            View.SetSelectedItem(null);
            View.ExpandAllGroups();
            IsRelationshipEditVisible = false;
            EvaluateOptimization(null);
            // Rebuilds the selected mappings from the restored data; the three notifications below
            // make the bindings re-read every mapping list.
            PopulateSelectedDataWarehouseMappings();
            OnPropertyChanged(nameof(SelectedDWMappings));
            OnPropertyChanged(nameof(StructureLevelDWMappings));
            OnPropertyChanged(nameof(ItemLevelDWMappings));
        }

        /// <summary>
        /// Gets the model object that this view model instance and its persistence related IViewModelBC instances represent.
        /// </summary>
        /// <returns>
        /// The model data that this view model instance and its persistence related IViewModelBC instances represent.
        /// </returns>
        protected override object GetModel()
        {
            // The facility is the model root; Refresh wraps it as a BaseEntity next to the cloned
            // groups.
            return _facility;
        }

        /// <summary>
        /// Refreshes the data in the custom tracking points page.
        /// </summary>
        public void Refresh()
        {
            // The facility goes first and the cloned groups follow, so the controller refreshes
            // all of them in one RefreshModels call. If the model were not a BaseEntity, the `as`
            // cast would put null in the list.
            var baseEntities = new List<BaseEntity>{GetModel() as BaseEntity};
            foreach (var group in ClonedGroups)
            {
                baseEntities.Add(group);
            }
            _controller.RefreshModels(baseEntities, this);

            // Reloads the group items and then re-links each definition's parent id against the
            // application's current groups.
            _tpdgManagerBC.GetAllItems();

            _tpdgManagerBC.RefreshTrackingPointDefinitionsParentIds(ApplicationModel.TrackingPointDefinitionGroups);

            // Reset replaces the schedule list's contents with the freshly loaded schedules.
            AvailableWorkDaySchedules.Reset(_workDayScheduleManagerBC.GetAll());

            // Cloning runs after the reloads so that the clones reflect the refreshed data.
            CloneFacilitiesAndGroups();

            // Re-applies column visibility from the current Display flags, then clears the
            // selection and re-evaluates optimization with nothing selected.
            View.SetResubmitterColumn(DisplayResubmitterColumn);
            View.SetRestrictorColumn(DisplayRestrictorColumn);
            View.SetItemLevelDWMappingColumn(DisplayItemLevelDWMappingColumn);
            View.SetStructureLevelDWMappingColumn(DisplayStructureLevelDWMappingColumn);
            View.SetSelectedItem(null);
            EvaluateOptimization(null);
        }     

        /// <summary>
        /// Updates the available data warehouse mappings.
        /// </summary>
        /// <param name="addedMap">The added map value.</param>
        /// <param name="removedValue">The removed value.</param>
        public void UpdateAvailableDWMappings(string addedMap, string removedValue)
        {
            // Remove returns true only if the value was present, so an unknown or null
            // removedValue changes nothing. Example: with {A,B}, adding C and removing B gives
            // {A,C} and raises the notifications. Adding A and removing an absent value changes
            // nothing and raises none. Blank added values are ignored, and Contains keeps
            // duplicates out.
            bool hasChanged = _selectedDWMappings.Remove(removedValue);            
            if(!string.IsNullOrWhiteSpace(addedMap) && !_selectedDWMappings.Contains(addedMap))
            {
                _selectedDWMappings.Add(addedMap);
                hasChanged = true;
            }
            if (hasChanged)
            {
                OnPropertyChanged(nameof(SelectedDWMappings));
                OnPropertyChanged(nameof(StructureLevelDWMappings));
                OnPropertyChanged(nameof(ItemLevelDWMappings));
            }
        }

        /// <summary>
        /// Shows Parent and Child options by opening the slide out flyout.
        /// </summary>
        async Task ShowAddRelationship(bool showAddRelationship)
        {
            // Pending changes are saved first. The flyout only opens or closes when Item1 of the
            // result reports success; otherwise nothing changes.
            var saveResult = await SaveAsync();
            if (saveResult.Item1)
            {
                IsRelationshipEditVisible = showAddRelationship;
                
                // since we don't remember the position of the Advanced Rules flyout content, we need
                // to reset to the default position of 0.
                if (!showAddRelationship)
                {
                    AdvancedRulesIndex = 0;
                }
            }
        }

        /// <summary>
        /// Allows user to decide if tracking point should be just a child or a complete parent and child.
        /// </summary>
        /// <param name="relationshipDefinition">The relationship definition, or Child.</param>
        void ShowRelationshipOptions(TrackingPointDefinition relationshipDefinition)
        {
            // Tab 3 skips the parent/child options and opens the second Advanced Rules form
            // directly; relationshipDefinition is not used on that path.
            if (_selectedTabIndex == 3)
            {
                // Advanced Rules second form only needs to know if it is Visible.
                AdvancedRulesIndex = 1;
                IsRelationshipEditVisible = true;
            }
            else
            {
                // Tab 0 lists the parents of the selected point, so the clicked definition is the
                // parent; tab 1 lists children, so the roles swap. On tab 2 neither call runs, and
                // the flags below follow the current AddChildToCompleteParentType.
                if (_selectedTabIndex == 0)
                {
                    GetParentChildRelationshipValues(relationshipDefinition, SelectedTrackingPointDefinition);
                }
                else if (_selectedTabIndex == 1)
                {
                    GetParentChildRelationshipValues(SelectedTrackingPointDefinition, relationshipDefinition);
                }


                // Maps the enum onto one of three radio-button flags. Any value other than the two
                // named ones falls back to complete/complete.
                if (AddChildToCompleteParentType == AddChildToCompleteParentType.ChildIncompleteParentComplete)
                {
                    IsChildIncompleteParentComplete = true;
                }
                else if (AddChildToCompleteParentType == AddChildToCompleteParentType.ChildIncompleteParentIncomplete)
                {
                    IsChildIncompleteParentIncomplete = true;
                }
                else
                {
                    IsChildCompleteParentComplete = true;
                }

                // Runs after the flags are set, so a parent with more than one child can override
                // the choice with ChildCompleteParentComplete.
                CheckMultipleChildren();
                IsParentChildOptionsVisible = true;
            }
        }

        /// <summary>
        /// Initial set up for the Parent Child values.
        /// </summary>
        /// <param name="parent">The Parent.</param>
        /// <param name="child">The Child.</param>
        void GetParentChildRelationshipValues(TrackingPointDefinition parent, TrackingPointDefinition child)
        {
            // A null result means no relationship is stored for this pair. The same defaults that
            // PopulateRelationships uses for a new pair are then shown: OnAllChildrenSet,
            // EarliestDateOfChildren and ChildCompleteParentComplete.
            var relationship = _tpManagerBC.GetParentChildRelationshipValues(parent.Id, child.Id);
            // OkParentChildOptions later reads these fields to find which pair to update.
            _parent = parent;
            _child = child;
            ParentCompleteType = relationship == null ? ParentCompleteType.OnAllChildrenSet : relationship.ParentCompleteType;
            ParentDateType = relationship == null ? ParentDateType.EarliestDateOfChildren : relationship.ParentDateType;
            AddChildToCompleteParentType = relationship == null ? AddChildToCompleteParentType.ChildCompleteParentComplete : relationship.AddChildToCompleteParentType;
            // CheckMultipleChildren reads Item1 of this tuple as the parent on tab 0.
            _parentChildRelationship = Tuple.Create(parent, child);
        }

        /// <summary>
        /// Ok button event in Additional Options form for a child and parent component.
        /// </summary>
        void OkParentChildOptions()
        {
            // Update mode replaces only the entry matching _parent and _child with the current
            // option values. Nothing is saved here; HasChanges marks the page as dirty instead.
            _parentChildRelationships = PopulateRelationships(_parent, _child, false, true);
            IsParentChildOptionsVisible = false;
            HasChanges = true;
        }

        /// <summary>
        /// Cancels Configure Additional Options Form.
        /// </summary>
        void CancelParentChildOptions()
        {
            // Only hides the form. The option properties keep their edited values until the next
            // GetParentChildRelationshipValues call overwrites them.
            IsParentChildOptionsVisible = false;
        }

        /// <summary>
        /// Selects which type of Child to Complete Parent is being added.
        /// </summary>
        void UpdateAddChildToCompleteTrackingPoint()
        {
            // Reverses the mapping in ShowRelationshipOptions. The flags are checked in order and
            // the first true one wins; if none is true, the choice is complete/complete.
            if (IsChildIncompleteParentComplete)
            {
                AddChildToCompleteParentType = AddChildToCompleteParentType.ChildIncompleteParentComplete;
            }
            else if (IsChildIncompleteParentIncomplete)
            {
                AddChildToCompleteParentType = AddChildToCompleteParentType.ChildIncompleteParentIncomplete;
            }
            else
            {
                AddChildToCompleteParentType = AddChildToCompleteParentType.ChildCompleteParentComplete;
            }
        }

        /// <summary>
        /// Checks number of children for the parent.
        /// </summary>
        void CheckMultipleChildren()
        {
            // On tab 0 the parent is Item1 of the stored tuple; on tab 1 it is the selected point.
            // Example: a parent with two children that are not banding packs forces
            // ChildCompleteParentComplete and sets HasMultipleChildren; with one such child the
            // flag is cleared and the choice is kept. Other tabs leave the flag untouched.
            if (_selectedTabIndex == 0)
            {
                if (CountChildrenWithoutBandingPack(_parentChildRelationship.Item1) > 1)
                {
                    AddChildToCompleteParentType = AddChildToCompleteParentType.ChildCompleteParentComplete;
                    IsChildCompleteParentComplete = true;
                    HasMultipleChildren = true;
                }
                else
                {
                    HasMultipleChildren = false;
                }
            }
            else if (_selectedTabIndex == 1)
            {
                if (CountChildrenWithoutBandingPack(SelectedTrackingPointDefinition) > 1)
                {
                    AddChildToCompleteParentType = AddChildToCompleteParentType.ChildCompleteParentComplete;
                    IsChildCompleteParentComplete = true;
                    HasMultipleChildren = true;
                }
                else
                {
                    HasMultipleChildren = false;
                } 
            }
        }

        /// <summary>
        /// Updates the commands.
        /// </summary>
        void UpdateCommands()
        {
            // Makes the bound buttons re-query CanExecute after the selection, the level or
            // HasChanges has changed.
            _createNewSubGroupingCommand.RaiseCanExecuteChanged();
            _createNewTrackingPointDefinitionCommand.RaiseCanExecuteChanged();

            _deleteItemCommand.RaiseCanExecuteChanged();
            _moveUpItemCommand.RaiseCanExecuteChanged();
            _moveDownItemCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Executes the change business object level command.
        /// </summary>
        async Task ChangeBusinessLevel(BusinessObjectType? parameter)
        {
            // Choosing the current level does nothing. A true result from ExecuteCancelChanges
            // keeps the current level, and the else branch re-raises the notification so the bound
            // control snaps back to it.
            if(parameter.Value != SelectedBusinessObject)
            {
                var shouldCancel = await ExecuteCancelChanges();
                if (!shouldCancel)
                {
                    // The facility entry is cleared before the level switch so it cannot refer to
                    // a point from the previous level. The groups for the new level are loaded
                    // before the view selects the first of them.
                    SelectedTrackingPointFacility = null;
                    SelectedBusinessObject = parameter.Value;
                    GetGroupsForCurrentLevel();

                    View.SetResubmitterColumn(DisplayResubmitterColumn);
                    View.SetRestrictorColumn(DisplayRestrictorColumn);
                    View.SetItemLevelDWMappingColumn(DisplayItemLevelDWMappingColumn);
                    View.SetStructureLevelDWMappingColumn(DisplayStructureLevelDWMappingColumn);
                    View.SetSelectedItem(_trackingPointGroups.FirstOrDefault());
                    View.ExpandAllGroups();
                    UpdateCommands();
                    EvaluateOptimization(null);
                }
                else
                {
                    OnPropertyChanged(() => SelectedBusinessObject);
                }
            }
        }

        /// <summary>
        /// Syncs the selection-dependent state with the definition picked in the tree grid; null
        /// clears the selection.
        /// </summary>
        void TreeGridViewSelectionChanged(ITrackingDefinition trackingDefinition)
        {
            // Any selection change ends the adding-new-entity state.
            if (_isAddingNewEntity)
            {
                _isAddingNewEntity = false;
            }

            SelectedDefinition = trackingDefinition;

            SelectedTrackingPointDefinition = trackingDefinition as TrackingPointDefinition;

            // A definition with an empty name, such as one just created, gets focus on its name
            // box.
            if (trackingDefinition != null && string.IsNullOrEmpty(trackingDefinition.Name))
            {
                IsNameTextBoxFocused = true;
            }
            // First throws if the facility has no entry for the selected definition's id. Every
            // selectable tracking point therefore needs a matching TrackingPointFacilities entry.
            SelectedTrackingPointFacility = _selectedTrackingPointDefinition != null ?
                _facility.TrackingPointFacilities.First(tpf => tpf.TrackingPointDefinitionId == _selectedTrackingPointDefinition.Id) : null;

            // Levels, the parents view and command states all depend on the new selection, so they
            // are refreshed last.
            PopulateLevelsCollection();
            RefreshParentsView();
            UpdateCommands();
        }

        /// <summary>
        /// Populates the relationships.
        /// </summary>
        /// <param name="parent">The Parent.</param>
        /// <param name="child">The Child.</param>
        /// <param name="isAdd">Whether or not the relationship is being added.</param>
        /// <param name="isUpdate">Whether or not the relationship is being updated.</param>
        List<TrackingPointRelationships> PopulateRelationships(TrackingPointDefinition parent, TrackingPointDefinition child, bool isAdd, bool isUpdate)
        {
            // Three modes: isUpdate takes precedence over isAdd, and both false means remove.
            // Example with [(1,2),(1,3)]: removing parent 1 and child 3 gives a new list [(1,2)].
            // Updating (1,2) keeps the order and swaps in the current option values. Add mode
            // appends to _parentChildRelationships and returns that same instance.
            var newAddedList = new List<TrackingPointRelationships>();
            if (isUpdate)
            {
                foreach (var relationship in _parentChildRelationships) // Change ParentCompleteType on 1 relationship
                {
                    if (relationship.ParentId == parent.Id && relationship.ChildId == child.Id)
                    {
                        newAddedList.Add(new TrackingPointRelationships(parent.Id, child.Id, ParentCompleteType, 
                            ParentDateType, AddChildToCompleteParentType));
                    }
                    else
                    {
                        newAddedList.Add(relationship);
                    }
                }
            }
            else if (isAdd)
            {
                _parentChildRelationships.Add(new TrackingPointRelationships(parent.Id, child.Id, ParentCompleteType.OnAllChildrenSet,
                    ParentDateType.EarliestDateOfChildren, AddChildToCompleteParentType.ChildCompleteParentComplete)); // default on saving new parent child relationship
                newAddedList = _parentChildRelationships;
            }
            else
            {
                foreach (var relationship in _parentChildRelationships) // Remove 1 relationship.
                {
                    if (relationship.ParentId != parent.Id || relationship.ChildId != child.Id)
                    {
                        newAddedList.Add(relationship);
                    }
                }
            }
            return newAddedList;
        }

        /// <summary>
        /// Adds the tracking point relationship.
        /// </summary>
        async Task AddTrackingPointRelationship()
        {
            // The second Advanced Rules form keeps at most one exception, the first entry.
            // Clearing the pick removes it, a pick with no existing exception adds it, and a pick
            // with a different id replaces it. The form then closes, the change is saved, and the
            // general path below is skipped.
            if (_selectedTabIndex == 3 && _advancedRulesIndex == 1)
            {
                var firstException = SelectedTrackingPointDefinition.ExceptionalTrackingPointDefinitions.FirstOrDefault();
                if (_selectedRelationshipTrackingPoint == null && firstException != null)
                {
                    SelectedTrackingPointDefinition.ExceptionalTrackingPointDefinitions.Remove(firstException);
                }

                if (_selectedRelationshipTrackingPoint != null)
                {
                    if (firstException == null)
                        SelectedTrackingPointDefinition.ExceptionalTrackingPointDefinitions.Add(_selectedRelationshipTrackingPoint);
                    else if (firstException.Id != _selectedRelationshipTrackingPoint.Id)
                    {
                        SelectedTrackingPointDefinition.ExceptionalTrackingPointDefinitions.Remove(firstException);
                        SelectedTrackingPointDefinition.ExceptionalTrackingPointDefinitions.Add(
                            _selectedRelationshipTrackingPoint);
                    }
                }
                AdvancedRulesIndex = 0;
                IsRelationshipEditVisible = false;
                await DoSave();

                return;
            }

            // With nothing picked, nothing is changed and nothing is saved.
            if(_selectedRelationshipTrackingPoint != null)
            {
                var isLoopDetected = false;
                if (_selectedTabIndex == 0)
                {
                    // The manager returns false when the link would create a loop. On tab 0 the
                    // picked point becomes the parent of the selected point; on tab 1 the roles
                    // are reversed.
                    isLoopDetected = !_trackingPointDefinitionManagerBC.AddParentChildRelationship(_clonedGroups, _selectedRelationshipTrackingPoint, SelectedTrackingPointDefinition);
                    if (isLoopDetected)
                    {
                        MessageBoxEx.ShowErrorMessage(Resource.TrackingPointDefinition_TrackingPointDefinitionRelationship_AdvancedRuleLoopDetected);
                    }
                    else
                    {
                        _parent = _selectedRelationshipTrackingPoint;
                        _child = SelectedTrackingPointDefinition;
                        // Only tab 0 refreshes the parents view, because that tab lists parents.
                        RefreshParentsView();
                    }
                }
                else if (_selectedTabIndex == 1)
                {
                    isLoopDetected = !_trackingPointDefinitionManagerBC.AddParentChildRelationship(_clonedGroups, SelectedTrackingPointDefinition, _selectedRelationshipTrackingPoint);
                    if (isLoopDetected)
                    {
                        MessageBoxEx.ShowErrorMessage(Resource.TrackingPointDefinition_TrackingPointDefinitionRelationship_AdvancedRuleLoopDetected);
                    }
                    else
                    {
                        _parent = SelectedTrackingPointDefinition;
                        _child = _selectedRelationshipTrackingPoint;
                    }
                }
                else if (_selectedTabIndex == 2)
                {
                    // On tabs 2 and 3 isLoopDetected stays false. A failed dependent add on tab 3
                    // only shows the message, so the code below still runs.
                    _trackingPointDefinitionManagerBC.AddPredecessorRelationship(_clonedGroups, SelectedTrackingPointFacility, _selectedRelationshipTrackingPoint);
                }
                else if (_selectedTabIndex == 3)
                {
                    var isSuccessful = _trackingPointDefinitionManagerBC.AddDependentRelationship(_clonedGroups, SelectedTrackingPointFacility, _selectedRelationshipTrackingPoint);
                    if (!isSuccessful)
                    {
                        MessageBoxEx.ShowErrorMessage(Resource.TrackingPointDefinition_TrackingPointDefinitionRelationship_AdvancedRuleLoopDetected);
                    }
                }
                // The collection is rebuilt, the flyout closed and the save run whether or not a
                // loop was found.
                PopulateTrackingPointsCollection();
                IsRelationshipEditVisible = false;
                if (!isLoopDetected)
                {
                    if (_selectedTabIndex == 0 || _selectedTabIndex == 1)
                    {
                        // Only a successful parent/child add records the pair with default options
                        // and adds parent tracking point details. The business object type is
                        // taken from the parent's group.
                        _parentChildRelationships = PopulateRelationships(_parent, _child, true, false);

                        _trackingPointDefinitionManagerBC.AddParentTrackingPointDetailsWithConfigurationIds(_parent.Id, _child.Id, _tpdgManagerBC.Get(_parent.TrackingPointDefinitionGroupId).BusinessObjectType);
                    }
                }
                
                await DoSave();
            }
        }
        /// <summary>
        /// Remove the parent child relationship.
        /// </summary>
        /// <param name="relationshipDefinition">The relationship definition.</param>
        async Task RemoveRelationship(TrackingPointDefinition relationshipDefinition)
        {
            // Both the selection and the argument are required; otherwise nothing happens.
            if (SelectedTrackingPointDefinition != null && relationshipDefinition != null)
            {
                _parent = SelectedTrackingPointDefinition;
                // Maps the argument to its clone in the cloned groups, so the manager edits the
                // same objects that get saved.
                _child = GetCloneTrackingPoint(relationshipDefinition);
                if (_selectedTabIndex == 0)
                {
                    // On tab 0 the argument is a parent, so the roles swap and the selected point
                    // becomes the child.
                    var temp = _parent;
                    _parent = _child;
                    _child = temp;
                    _trackingPointDefinitionManagerBC.RemoveParentChildRelationship(_clonedGroups, _parent, _child);
                    RefreshParentsView();
                }
                else if (_selectedTabIndex == 1)
                {
                    _trackingPointDefinitionManagerBC.RemoveParentChildRelationship(_clonedGroups, _parent, _child);
                }
                else if (_selectedTabIndex == 2)
                {
                    if (SelectedTrackingPointDefinition.PredecessorTrackingPointDefinitions.Count > 0 && relationshipDefinition != null)
                    {
                        _trackingPointDefinitionManagerBC.RemovePredecessorRelationship(_clonedGroups, _parent, _child);
                    }
                }
                else if (_selectedTabIndex == 3)
                {
                    // Tab 3 removes the dependent, clears the single exception and resets
                    // OffsetDays.
                    SelectedTrackingPointDefinition.IndependentTrackingPointDefinitions.Remove(
                        relationshipDefinition);
                    var firstException = SelectedTrackingPointDefinition.ExceptionalTrackingPointDefinitions.FirstOrDefault();
                    if (firstException != null)
                    {
                        SelectedTrackingPointDefinition.ExceptionalTrackingPointDefinitions.Remove(firstException);
                    }

                    SelectedTrackingPointFacility.OffsetDays = null;
                }
                PopulateTrackingPointsCollection();

                // These steps run for every tab, using the current _parent and _child. Remove mode
                // only drops an exact pair match, so when no pair matches the list keeps the same
                // entries.
                _parentChildRelationships = PopulateRelationships(_parent, _child, false, false);
                _trackingPointDefinitionManagerBC.RemoveParentTrackingPointDetailsWithConfigurationIds(_parent.Id, _child.Id);
                await DoSave();
            }
        }
        /// <summary>
        /// Check or Uncheck a new checkbox to tracked products.
        /// </summary>
        /// <param name="parameter">The object parameter.</param>
        void ProductTrackedChecked(object parameter)
        {
            // The parameter must be an object[] of {TrackedProducts, bool}; any other shape is
            // ignored. ProductsTracked is kept as an integer sum of flag values. Example: 0 plus a
            // checked value of 2 gives 2, and unchecking it gives 0 again.
            if (SelectedTrackingPointDefinition != null && parameter != null)
            {
                var parameters = parameter as object[];
                if (parameters != null && parameters.Length == 2)
                {
                    var tracking = (TrackedProducts)parameters[0];
                    var isChecked = (bool)parameters[1];
                    if (isChecked)
                    {
                        SelectedTrackingPointDefinition.ProductsTracked += (int)tracking;
                    }
                    else
                    {
                        SelectedTrackingPointDefinition.ProductsTracked -= (int)tracking;
                    }
                }
            }
        }

        /// <summary>
        /// Executes the production custom tracking option changed command.
        /// </summary>
        /// <param name="parameter">The production custom tracking option.</param>
        void ProductionCustomTrackingOptionChecked(object parameter)
        {
            // Takes the same {option, bool} pair. Options are set with OR and cleared with AND
            // NOT, so repeating a check has no further effect. Example: A|B with B unchecked gives
            // A.
            if (SelectedTrackingPointFacility != null && parameter != null)
            {
                var parameters = parameter as object[];
                if (parameters != null && parameters.Length == 2)
                {
                    var customTrackingOption = (ProductionCustomTrackingOptions)parameters[0];
                    var isChecked = (bool)parameters[1];
                    if (isChecked)
                    {
                        SelectedTrackingPointFacility.ProductionCustomTrackingOptions |= customTrackingOption;
                    }
                    else
                    {
                        SelectedTrackingPointFacility.ProductionCustomTrackingOptions &= ~customTrackingOption;
                    }
                }
            }
        }

        /// <summary>
        /// Deleting needs a selection and no unsaved changes. UpdateCommands makes the button
        /// re-check this rule.
        /// </summary>
        bool CanDeleteItem(ITrackingDefinition trackingDefinition)
        {
            return trackingDefinition != null && !HasChanges;
        }
    }
}
