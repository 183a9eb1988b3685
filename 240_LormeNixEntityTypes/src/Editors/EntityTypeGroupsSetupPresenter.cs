using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LormeNix.EntityTypes.BusinessObjects;
using LormeNix.EntityTypes.UI.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.EntityTypes;



namespace LormeNix.EntityTypes.Editors
{
    internal class EntityTypeGroupsSetupPresenter : IEntityTypeGroupsSetupPresenter
    {
         #region Members

        private readonly IEntityTypeGroupsSetupView _groupsView; // interface to do all work
        private readonly EntityTypeGroupsSetupModel _model; // model for groups of entity types setup
        /// <summary>
        /// This is set by OnRenameSubGroupCommand and cleared only by AfterChangingSubGroupName.
        /// OnMoveTypesToASubGroup polls it to wait for the new subgroup's name edit to finish.
        /// </summary>
        private bool _insideEditSubGroupCommand; // flag to prevent re-entry to OnRenameSubGroupCommand while waiting

         #endregion
        #region Constructor

        // Constructor:
        //  - groupsSetupView: the IEntityTypeGroupsSetupView used for UI interaction
        //  - typesSetupModel: entity types setup model the groups model is built from
        //  - context: data context used by the groups model
        internal EntityTypeGroupsSetupPresenter(IEntityTypeGroupsSetupView groupsSetupView, EntityTypeTypesSetupModel typesSetupModel, IDataContext context)
        {
            if (groupsSetupView == null)
            {
                throw new ArgumentNullException("groupsSetupView");
            }
            if (typesSetupModel == null)
            {
                throw new ArgumentNullException("typesSetupModel");
            }
            if (context == null)
            {
                // A default context must be passed in rather than null.
                throw new ArgumentNullException("context", "The Data Context cannot be null.  Use DataContextBuilder.DefaultContext if the context is not known.");
            }


            _groupsView = groupsSetupView;

            _model = new EntityTypeGroupsSetupModel(typesSetupModel, context);
        }

        #endregion
         #region IEntityTypeGroupsSetupPresenter Implementation
        #region Interactions from View

         // called when user wants last act in interaction to be OK'ed
        public bool CanUserCloseForm()
        {
            var canServiceClose = true; // default action is to let form close
            // Permission is asked only when the model holds unsaved changes.
            if (_model.AreGroupsDirty)
            {
                canServiceClose = _groupsView.ConfirmOKToCancelChanges(); // ask view what to do
            }
            return canServiceClose;
        }

         // called when user interaction starts
        public void Start()
        {
            SetupGroupsView();
            _groupsView.Begin(); // start user interaction
        }

        public void AfterSelectingGroup() // after view has changed group selection
        {
            var selectedGroup = _groupsView.SelectedGroup; // get info from view
            _model.CurrentGroup = selectedGroup; // update pseudo-model

            _groupsView.ChangeSelectedGroup(selectedGroup); // update UI selected display

            // If a group is selected, the subgroup display resets to its first entry. Otherwise no
            // subgroup is shown (-1).
            if (selectedGroup >= 0 && selectedGroup < _model.NumberOfGroups)
            {
                _groupsView.CurrentSubGroupDisplayIndex = 0; // change back to display index of 0 for subgroup
            }
            else
            {
                _groupsView.CurrentSubGroupDisplayIndex = -1; // no subgroup selected if no group selected
            }

            UpdateControls(); // update UI availability
        }

        public void AfterSelectingSubGroup() // after view has changed subgroup selection
        {
            UpdateControls(); // update UI availability
        }

        // called when user Ok's changing a group name
        public void AfterChangingGroupName(string name)
        {
            _model.CurrentGroupName = name; // update pseudo-model
            _groupsView.RenameGroup(_groupsView.SelectedGroup, name); // update view
        }

        // called when user Ok's changing a sub-group name
        public void AfterChangingSubGroupName(string name)
        {
            // special case for new subgroup, may be zero-length name if user escapes or cancels (if no changes then empty name yields same result as before)
            if (!String.IsNullOrWhiteSpace(name))
            {
                name = name.Trim(); // use trimmed version of the name

                var subgroup = _groupsView.CurrentSubGroup; // get info from view and update pseudo-model
                _model.SetSubGroupName(_model.CurrentGroup, subgroup, name);
                _groupsView.RenameSubGroup(subgroup, name); // update view
                // Renaming can change the subgroup's position in the view, so the same subgroup
                // number is selected again. This keeps the displayed info pointing at the renamed
                // subgroup.
                _groupsView.CurrentSubGroup = subgroup; // subgroup index changes so back to good to display info
            }

            // This is cleared even when the name is empty or whitespace. Otherwise the DoEvents
            // wait in OnMoveTypesToASubGroup would never end after the user cancels the rename.
            _insideEditSubGroupCommand = false; // flag end of waiting
        }

        public bool IsGroupNameValid(string name) // call model to validate proposed group name
        {
            return _model.IsGroupNameValid(name);
        }

        public string InvalidGroupNameReason() // get reason for group name not being allowed
        {
            return _model.InvalidGroupNameReason;
        }

        public bool IsSubGroupNameValid(string name) // call model to validate proposed group name
        {
            return _model.IsSubGroupNameValid(name);
        }

        public string InvalidSubGroupNameReason() // get reason for group name not being allowed
        {
            return _model.InvalidSubGroupNameReason;
        }

        // determine if the current selection is a valid drag target, called when mouse enters or type member marked as drag target
        public bool IsSubGroupSelectionValid(int subGroupNumber)
        {
            // cannot be greater than the total number of subgroups and is subgroup OK?
            if (subGroupNumber < 0 || subGroupNumber >= _model.GetNumberOfSubGroupsInGroup(_model.CurrentGroup)) return false;

            var selection = _groupsView.EntityTypeSelection; // get current selection from view

            // bad if source is a subgroup but not our subgroup...
            if (selection.SourceSubGroup != -1 && selection.SourceSubGroup != subGroupNumber) return false;

            // either type or subgroup must be covered
            if (selection.EntityTypeIndexes.Any()) return false;

            return true;
        }

        // determine if the current selection is a valid drag target, called when mouse enters or type member marked as drag target
        public bool IsEntityTypeSelectionValid(int subGroupNumber, int typeNumber)
        {
            // cannot be more than subgroup count but could be -1 (not part of a subgroup), also must be same subgroup if both not -1
            if (subGroupNumber < -1 || subGroupNumber >= _model.GetNumberOfSubGroupsInGroup(_model.CurrentGroup)) return false;

            var selection = _groupsView.EntityTypeSelection; // get info from view

            // bad if source is a subgroup but not our subgroup...
            if (selection.SourceSubGroup == -1) // if source is not a subgroup...
            {
                // bad unless it is the same subgroup as our...
                if (selection.EntityTypeNumbers.Any() && selection.SourceSubGroup != subGroupNumber) return false;
            }
            else // both are subgroups...
            {
                if (selection.SourceSubGroup != subGroupNumber) return false; // bad unless same subgroup
            }

            if (selection.EntityTypeNumbers.Any()) // something is selected
            {
                var catIndexes = _model.GetSubGroupTypesUsageCatIndexes(_model.CurrentGroup, subGroupNumber);
                // The target type must have the same usage category as the first selected type,
                // taken from the same subgroup's category list.
                if (catIndexes[typeNumber] != catIndexes[selection.EntityTypeNumbers[0]]) return false;
            }

            return true; // same group so OK
        }

        public String GetSubGroupToolTip(int subGroupNumber) // get tool tip for subgroup
        {
            return _model.GetSubGroupToolTip(_model.CurrentGroup, subGroupNumber);
        }

        public String GetEntityTypeToolTip(int subGroupNumber, int typeNumber) // get tool tip for entity type
        {
            return _model.GetEntityTypeToolTip(_model.CurrentGroup, subGroupNumber, typeNumber);
        }

        public void OnNewGroupCommand() // fired when user clicks New in Group
        {
            CreateNewGroup(-1);
        }

        public void OnCopyGroupCommand()
        {
            CreateNewGroup(_groupsView.SelectedGroup);
        }

        public void OnRenameGroupCommand()
        {
            _groupsView.EditGroupName(_groupsView.SelectedGroup); // view tell us what they would like
        }

        public void OnDeleteGroupCommand() // fired when user wants to delete a group
        {
            var group = _groupsView.SelectedGroup; // get current group from view
            var groupDisplayIndex = _groupsView.SelectedGroupDisplayIndex; // get current group display index from view
            if (_groupsView.ConfirmOKToDeleteGroup(group)) // let view verify special case of last group being deleted
            {
                _model.DeleteGroup(group); // update pseudo-model

                // The whole structure is resent because indexes of groups after the deleted one
                // shift down. The view's per-group arrays must be rebuilt before any selection is
                // made by display index.
                TellViewAboutAllGroupsStructure(); // tell view about structure so its base arrays are set

                // set selection to member before deleted or to the first group if the first was removed
                var displayIndex = groupDisplayIndex;
                // Example: with 4 groups, deleting display index 3 leaves 3 groups. Index 3 now
                // equals the count, so selection steps back to index 2. If the only group was
                // deleted, the index becomes -1, which means no group is selected.
                if (displayIndex == _model.NumberOfGroups) displayIndex--;

                _groupsView.ChangeSelectedGroupByDisplayIndex(displayIndex);

                _groupsView.CurrentSubGroupDisplayIndex = 0;  // select first subgroup

                var selection = new SelectedEntityTypes(); // reset all selections
                selection.SourceSubGroup = _groupsView.CurrentSubGroup;
                _groupsView.EntityTypeSelection = selection;

                UpdateControls(); // reset availability of controls
            }
        }

        // fired when user wants a new (empty) sub-group (wait for new name from user, set by AfterChangingSubGroupName)
        public void OnNewSubGroupCommand()
        {
            CreateNewSubGroup(); // do a new subgroup add
        }

        public void OnRenameSubGroupCommand() // fired when user wants to rename the current subgroup
        {
            _insideEditSubGroupCommand = true; // flag start of waiting
            _groupsView.EditSubGroupName(_groupsView.CurrentSubGroup); // view tell us what they would like
        }

        public void OnDeleteSubGroupCommand() // fired when user wants to delete a sub-group
        {
            var subGroup = _groupsView.CurrentSubGroup; // get current subgroup from view
            var subGroupDisplayIndex = _groupsView.CurrentSubGroupDisplayIndex; // get current subgroup from view
            if (_groupsView.ConfirmOKToDeleteSubGroup(subGroup)) // let view verify deleting subgroup
            {
                _model.DeleteSubGroup(_groupsView.SelectedGroup, subGroup); // update pseudo-model

                TellViewAboutGroupStructure(_groupsView.SelectedGroup); // re-setup view to new model state

                // set selection to subgroup before deleted or to the first subgroup if we removed the first one
                var displayIndex = subGroupDisplayIndex;
                // Same rule as for groups. If the deleted subgroup was the last one, the selection
                // moves to the previous one. If none remain, it becomes -1.
                if (displayIndex == _model.GetNumberOfSubGroupsInGroup(_groupsView.SelectedGroup)) displayIndex--;

                _groupsView.CurrentSubGroupDisplayIndex = displayIndex; // change selection to new index

                var selection = new SelectedEntityTypes(); // reset all selections
                selection.SourceSubGroup = _groupsView.CurrentSubGroup;
                _groupsView.EntityTypeSelection = selection;

                UpdateControls(); // reset availability of controls
            }
        }

        // fired when user wants a new basic subgroup structure
        public void OnCreateBasicSubGroupStructureCommand()
        {
            _model.CreateBasicSubGroupStructure(_groupsView.SelectedGroup); // do a new basic subgroup setup

            TellViewAboutGroupStructure(_groupsView.SelectedGroup); // re-setup view to new model state

            _groupsView.CurrentSubGroupDisplayIndex = 0; // change selected subgroup back gto display index of 0

            var selection = new SelectedEntityTypes(); // reset all selections
            selection.SourceSubGroup = _groupsView.CurrentSubGroup;
            _groupsView.EntityTypeSelection = selection;

            UpdateControls(); // reset availability of controls
        }

        public void OnMoveTypesUpCommand() // called when user wants a type moved up one position
        {
            MoveEntityTypesUpOrDown(true);
            UpdateControls(); // update
        }

        public void OnMoveTypesDownCommand() // called when user wants a type moved down one position
        {
            MoveEntityTypesUpOrDown(false); // let helper do the work
            UpdateControls(); // update
        }

        public void OnMoveTypesToASubGroup(int destinationSubGroupNumber, bool createNewSubGroup, int insertTypesAt) // move types to a subgroup in current group
        {
            if (!createNewSubGroup) // if using existing sub-group...
            {
                // An existing destination must be a named subgroup in the current group.
                // Out-of-range values do nothing.
                if (destinationSubGroupNumber < 0 || destinationSubGroupNumber >= _model.GetNumberOfSubGroupsInGroup(_model.CurrentGroup)) return; // bad index
            }

            var selection = _groupsView.EntityTypeSelection;  // get selected items from view
            // The selection is copied before any subgroup is created. Creating and renaming a
            // subgroup runs UpdateControls and the view's own handlers, which can replace or reset
            // EntityTypeSelection. The copy keeps the original source subgroup and type numbers
            // for the move.
            var newSelection = new SelectedEntityTypes(); // form selection that shows what we've moved
            newSelection.SourceSubGroup = selection.SourceSubGroup;
            foreach (var i in selection.EntityTypeIndexes)
            {
                newSelection.EntityTypeIndexes.Add(i);
            }

            foreach (var t in selection.EntityTypeNumbers)
            {
                newSelection.EntityTypeNumbers.Add(t);
            }

            int destinationGroup;

            if (createNewSubGroup) // if new subgroup wanted...
            {
                OnNewSubGroupCommand(); // create a new subgroup

                // wait for new subgroup to be added before we can move types over
                while (_insideEditSubGroupCommand) Application.DoEvents();

                destinationGroup = _groupsView.CurrentSubGroup; // now is our subgroup to use
                // Types moved into a newly created subgroup always start at position 0, whatever
                // insert position was passed in.
                insertTypesAt = 0; // since this is a new group, we insert at start
            }
            else
            {
                destinationGroup = destinationSubGroupNumber;
            }

            // The source subgroup and type numbers come from the copy taken before the move. A new
            // subgroup created above does not change them.
            _model.MoveEntityTypes(_model.CurrentGroup, newSelection.SourceSubGroup, destinationGroup, insertTypesAt, newSelection.EntityTypeNumbers); // move types

            TellViewAboutGroupStructure(_model.CurrentGroup); // re-setup view to new model state

            // The selection object read from the view is reused. It is cleared and pointed at the
            // destination subgroup, so afterwards no types are selected and the destination
            // subgroup is the current one.
            selection.Clear(); // reset all selections, new location is same as last
            selection.SourceSubGroup = destinationGroup;
            _groupsView.EntityTypeSelection = selection;

            UpdateControls(); // update
        }

        public void OnSetDefaultLabelingGroupCommand(bool isNowSelected) // called when user wants current group's default labeling status changed
        {
            // The model reports whether the change affected other groups, for example when
            // clearing the previous default. If so, every group's flags are sent to the view.
            var changedAllOptions = _model.SetDefaultLabelingGroup(_groupsView.SelectedGroup, isNowSelected);

            OnSetLabelingMaterialsRoundingWastageGroup(changedAllOptions);
        }

        public void OnSetDefaultMaterialsGroupCommand(bool isNowSelected) // called when user wants current group's default materials status changed
        {
            var changedAllOptions = _model.SetDefaultMaterialsGroup(_groupsView.SelectedGroup, isNowSelected);

            OnSetLabelingMaterialsRoundingWastageGroup(changedAllOptions);
        }

        public void OnSetRoundingWastageGroupCommand(bool isNowSelected) // called when user wants current group's rounding and wastage status changed
        {
            var changedAllOptions = _model.SetRoundingWastageGroup(_groupsView.SelectedGroup, isNowSelected);

            OnSetLabelingMaterialsRoundingWastageGroup(changedAllOptions);
        }

        public void OnSaveCommand() // called when user wants to end interaction with changes saved
        {
            // make sure we have groups to save, all default groups have been assigned, and the structure is pretty much correct
            if (_model.NumberOfGroups == 0)
            {
                _groupsView.IndicateAtLeastOneGroupIsRequired();
                return;
            }
            if (!_model.HaveAllDefaultGroupsBeenSelected())
            {
                _groupsView.IndicateAllDefaultGroupsMustBeSelected();
                return;
            }
            if (!_model.GroupStructuresAreValid())
            {
                _groupsView.IndicateGroupStructureIsInvalid();
                return;
            }
            // try to save, advising the user that the save was not successful
            if (!_model.SaveGroups())
            {
                _groupsView.IndicateProblemSavingGroups();
                return;
            }

            _groupsView.Finish();
        }

        public void OnCancelCommand() // fired when user wants to end interaction without keeping any changes
        {
            var okToCancel = true; // default action is to let form close...

            // only ask view what user wants to do if there have been changes...
            if (_model.AreGroupsDirty)
            {
                okToCancel = _groupsView.ConfirmOKToCancelChanges(); // get view permission to end dropping changes
            }
            // When there are no unsaved changes, the dialog closes without asking.
            if (okToCancel) _groupsView.Finish();
        }



        // called when drag path is setup to see if we can even start a drag operation
        public bool CanDragDropSelectedItems()
        {
            var selection = _groupsView.EntityTypeSelection; // get the current selection

            if (selection.SourceSubGroup == -1) // initially no subgroup selected...
            {
                if (!selection.EntityTypeIndexes.Any()) return true; // so if nothing selected return true
            }

            // With no source subgroup and no types selected, dragging is allowed. Otherwise at
            // least one type must be selected.
            return selection.EntityTypeIndexes.Any(); // if looking for entity types, is anything are selected?
        }

        // called when drag enters a missing type area to see if we can drop
        public bool IsSubGroupAValidDropTarget(int destinationSubGroupNumber)
        {
            // cannot be greater than the total number of subgroups and is subgroup OK?
            if (destinationSubGroupNumber < 0 || destinationSubGroupNumber >= _model.GetNumberOfSubGroupsInGroup(_model.CurrentGroup)) return false;

            var selection = _groupsView.EntityTypeSelection; // get current selection from view

            // bad if there is no entity type selected, not allowed to move subgroups, duh!
            if (!selection.EntityTypeIndexes.Any()) return false;

            var groupCatIndex = _model.GetSubGroupUsageCatIndex(_model.CurrentGroup, destinationSubGroupNumber); // usage category of target sub-group
            // Usage category 0 on the destination subgroup accepts any type. Any other value must
            // equal the category of the first selected type. Only the first type is checked, so a
            // selection is assumed to share one category.
            if (groupCatIndex == 0) return true; // can always drag entity type to a sub-group with no usage category

            // do we have the right usage category? get the usage category for types in selection subgroup and compare the categories to make sure they match
            var catIndex = _model.GetSubGroupTypesUsageCatIndexes(_model.CurrentGroup, selection.SourceSubGroup)[selection.EntityTypeNumbers[0]];
            return groupCatIndex == catIndex;
        }

        // called when mouse goes down to see if we can even show the context menu
        public bool CanShowMoveToSubGroupsContextMenu()
        {
            var selection = _groupsView.EntityTypeSelection; // get the current selection

            if (!selection.EntityTypeIndexes.Any()) return false; // must have an entity type in from group selected

            // The move-to menu is offered only for types outside any named subgroup (source -1).
            return selection.SourceSubGroup == -1; // true if types, false if subgroup...
        }

        // called when contextmenu starts expanding to indicate valid target
        public bool IsSubGroupAValidMoveToTarget(int destinationSubGroupNumber)
        {
            // cannot be greater than the total number of subgroups and is subgroup OK?
            if (destinationSubGroupNumber < 0 || destinationSubGroupNumber >= _model.GetNumberOfSubGroupsInGroup(_model.CurrentGroup)) return false;

            var selection = _groupsView.EntityTypeSelection; // get current selection from view

            // bad if there is no entity type selected, not allowed to move subgroups, duh!
            if (!selection.EntityTypeIndexes.Any()) return false;

            // bad if source is a subgroup but not our subgroup...
            if (selection.SourceSubGroup != -1) return false; // no subgroup move allowed

            var groupCatIndex = _model.GetSubGroupUsageCatIndex(_model.CurrentGroup, destinationSubGroupNumber); // usage category of target sub-group
            if (groupCatIndex == 0) return true; // can always drag entity type to a sub-group with no usage category

            // do we have the right usage category? get the usage category for types in selection subgroup and compare the categories to make sure they match
            var catIndex = _model.GetSubGroupTypesUsageCatIndexes(_model.CurrentGroup, selection.SourceSubGroup)[selection.EntityTypeNumbers[0]];
            return groupCatIndex == catIndex;
        }



        #endregion
        #endregion


        #region Private methods

        // do initial setup of view
        private void SetupGroupsView()
        {
            // The presenter is registered and the usage-category images are set before any group
            // structure is sent, because the structure refers to categories by index.
            _groupsView.BeginInitialization();

            _groupsView.Presenter = this; // we are the presenter so use us
            _groupsView.NumberOfUsageCategories = _model.NumberOfUsages; // set usage categories

            // get info from model and update view
            for (var category = 0; category < _model.NumberOfUsages; category++)
            {
                _groupsView.SetUsageCategoryInfo(category, _model.GetUsageCategoryImage(category), _model.GetSubGroupUsageCategoryImage(category));
            }

            TellViewAboutAllGroupsStructure(); // update view before allowing user to change things

            _groupsView.FinishInitialization();

            // Selection by display index happens after FinishInitialization so that the view's
            // ordering is in place.
            _groupsView.ChangeSelectedGroupByDisplayIndex(0); // make sure group display index is updated, subgroup will be 0 with first group

            // The view may have already switched subgroup during construction without the model
            // knowing, so the display index is forced back to 0.
            _groupsView.CurrentSubGroupDisplayIndex = 0; // subgroup was already converted to 0 if forms was switched during construction because model does not know about those changes
            UpdateControls(); // get availability set

        }

        // keep view in synch with model, update buttons that communicate with the user
        private void UpdateControls()
        {
            var index = _groupsView.SelectedGroup; // get view's selection
            // Out-of-range selections are ignored, which leaves every button unchanged. A value of
            // -1 is accepted and disables the group-dependent buttons.
            if (index < -1 || index >= _model.NumberOfGroups) return;
            _model.CurrentGroup = index; // set pseudo-model's current group

            // work with the type first because we need to enable sub-group buttons based on the subgrsoups incoming state
            if (index == -1) // if no group selected...
            {
                _model.CurrentSubGroup = -1;
                _groupsView.AllowNewGroup = true;
                _groupsView.AllowCopyGroup = false;
                _groupsView.AllowRenameGroup = false;
                _groupsView.AllowDeleteGroup = false;
                    // no group so no sub-group (manual setup was done in initialization)
                _groupsView.AllowNewSubGroup = false;
                _groupsView.AllowCreateBasicSubGroupStructure = false;
                _groupsView.AllowMoveTypeUp = false; // no types to move anyway
                _groupsView.AllowMoveTypeDown = false;
                _groupsView.AllowRenameSubGroup = false;
                _groupsView.AllowDeleteSubGroup = false;
            }
            else // group selected...
            {
                var selection = _groupsView.EntityTypeSelection;

                var subGroup = selection.SourceSubGroup; // can cater to -1 (no subgroup)
                _model.CurrentSubGroup = subGroup;
            _groupsView.EnsureSubGroupIsVisible(subGroup); // make sure selected subgroup is visible

            _groupsView.AllowNewGroup = true; // always OK to create a new group from a selected group
            _groupsView.AllowCopyGroup = true;
            _groupsView.AllowRenameGroup = true;
            _groupsView.AllowDeleteGroup = true;
            _groupsView.AllowNewSubGroup = true; // always OK to create a new subgroup from a selected group 
            // Building a basic structure is offered only for a group that has no subgroups yet, so
            // existing subgroups are never overwritten.
            _groupsView.AllowCreateBasicSubGroupStructure = _model.GetNumberOfSubGroupsInGroup(index) == 0; // only allow in a group with no subgroup structure

                // see if we allow type move and if we allow subgroup rename/delete or not
                if (!selection.EntityTypeIndexes.Any()) // no type selected case...
                {
                    // turn off type moves...
                    _groupsView.AllowMoveTypeUp = false; // no single type selected in type mode
                _groupsView.AllowMoveTypeDown = false;

                // turn on subgroup buttons...
                    if (subGroup != -1) // if subgroup is selected...
                {
                    _groupsView.AllowRenameSubGroup = true;
                    _groupsView.AllowDeleteSubGroup = true;
                }
                    else // subgroup is not selected (-1)...
                {
                    _groupsView.AllowRenameSubGroup = false; // no single subgroup selected
                    _groupsView.AllowDeleteSubGroup = false;
                }
            }
            else // type selected case...
                {
                    // turn off subgroup buttons...
                    _groupsView.AllowRenameSubGroup = false; // no single subgroup selected
                _groupsView.AllowDeleteSubGroup = false;

                    // turn on type buttons...
                    if (subGroup != -1) // if subgroup is selected...
                {
                        // Up/down moves are enabled only for exactly one type inside a named
                        // subgroup. They are disabled at the list ends.
                        if (selection.EntityTypeIndexes.Count == 1) // if one type is selected...
                    {
                            var typeIndex = selection.EntityTypeIndexes[0];
                            if (typeIndex == 0) // where is type selected?
                        {
                                    _groupsView.AllowMoveTypeUp = false; // start of list
                                // If the subgroup holds a single type, typeIndex 0 is also the
                                // last position, so down stays disabled.
                                _groupsView.AllowMoveTypeDown = typeIndex < _model.GetNumberOfTypesInSubGroup(index, subGroup) - 1;
                        }
                            else if (typeIndex == _model.GetNumberOfTypesInSubGroup(index, subGroup) - 1) // end of list
                            {
                                _groupsView.AllowMoveTypeUp = true;
                                _groupsView.AllowMoveTypeDown = false;
                            }
                            else // middle of list
                        {
                                _groupsView.AllowMoveTypeUp = true;
                                _groupsView.AllowMoveTypeDown = true;
                            }
                        }
                        else // more than one type selected...
                    {
                            _groupsView.AllowMoveTypeUp = false; // no single type selected in  more than one type case
                        _groupsView.AllowMoveTypeDown = false;
                    }
                }
                    else // subgroup is not selected (-1)...
                {
                        _groupsView.AllowMoveTypeUp = false; // no single type selected in no subgroup case
                    _groupsView.AllowMoveTypeDown = false;
                }
            }
        }
        }

        // tell view about epic group structure
        private void TellViewAboutAllGroupsStructure()
        {
            _groupsView.NumberOfGroups = _model.NumberOfGroups;

            for (var group = 0; group < _model.NumberOfGroups; group++)
            {
                TellViewAboutGroupStructure(group);
            }
        }

        // tell view about group structure
        private void TellViewAboutGroupStructure(int group)
        {
            // group itself
            var numberOfSubGroups = _model.GetNumberOfSubGroupsInGroup(group);
            _groupsView.SetGroupInfo(group, _model.GetGroupName(group), numberOfSubGroups, _model.IsGroupTheDefaultLabelingGroup(group), _model.IsGroupTheDefaultMaterialsGroup(group), _model.IsGroupTheRoundingWastageGroup(group));

            // each subgroup...
            for (var subGroup = -1; subGroup < numberOfSubGroups; subGroup++) // subgroup -1 is the default subgroup
            {
                if (subGroup >= 0) _groupsView.SetSubGroupInfo(group, subGroup, _model.GetSubGroupName(group, subGroup), _model.GetSubGroupUsageCatIndex(group, subGroup)); // skip default subgroup

                var numberOfTypes = _model.GetNumberOfTypesInSubGroup(group, subGroup);
                // The view receives positions 0..n-1 in model order, for example 0,1,2 for three
                // types.
                var typeIndexes = new List<int>(numberOfTypes);
                for (var type = 0; type < numberOfTypes; type++)
                {
                    typeIndexes.Add(type); // make presided index array
                }
                _groupsView.SetEntityTypesForSubGroup(group, subGroup, numberOfTypes, typeIndexes, _model.GetSubGroupTypesUsageCatIndexes(group, subGroup), _model.GetSubGroupTypesNames(group, subGroup));
            }
        }

        // controller of create new group step using either default or selected group to copy structure from
        private void CreateNewGroup(int groupToCopy)
        {
            var selectedGroupIndex = _model.CreateNewGroup(groupToCopy); // create the new group
            TellViewAboutAllGroupsStructure(); // update view

            // set selected function
            _groupsView.ChangeSelectedGroup(selectedGroupIndex);
            UpdateControls(); // get availability set

            // A new or copied group goes straight into name editing. Passing -1 creates the group
            // from the default structure instead of copying one.
            OnRenameGroupCommand(); // let rename command do its thing
        }

        // controller of create new sub-group step using current group
        private void CreateNewSubGroup()
        {
            var selectedSubGroupIndex = _model.CreateNewSubGroupInCurrentGroup();
            TellViewAboutGroupStructure(_model.CurrentGroup); // tell view about only change to structure - another group

            // set selected sub-group (we always add after last so we should not have to adjust display index)
            _groupsView.CurrentSubGroup = selectedSubGroupIndex;
            UpdateControls(); // get availability set

            // This starts the name edit and sets the waiting flag that OnMoveTypesToASubGroup
            // polls.
            OnRenameSubGroupCommand(); // let rename command do its thing
        }

        // called when user wants to move types up or down in a subgroup
        private void MoveEntityTypesUpOrDown(bool moveUp)
        {
            var selection = _groupsView.EntityTypeSelection; // get info from view
            if (selection.EntityTypeIndexes.Count >= 1) // only do something if we have something to do
            {
                var subGroup = selection.SourceSubGroup;
                var typeIndex = selection.EntityTypeIndexes[0];
                // Only the first selected type is moved, by one position. UpdateControls enables
                // these commands only at valid positions, for example index 2 moves to 1 when
                // moving up.
                var newIndex = typeIndex + (moveUp ? -1 : 1);
                // The type number moves the same step as the display index, so the selection stays
                // on the swapped type.
                var typeNumber = selection.EntityTypeNumbers[0] + (moveUp ? -1 : 1);

                // The model and the view are both swapped by position so that they stay in the
                // same order. Rebuilding the structure is not needed.
                _model.SwapSubGroupEntityTypePositions(_model.CurrentGroup, subGroup, typeIndex, newIndex); // update pseudo-model
                _groupsView.SwapEntityTypePositions(typeIndex, newIndex); // update view

               // prepare selection to match new spot in group
               selection.EntityTypeIndexes.Clear();
                selection.EntityTypeNumbers.Clear();
                selection.SourceSubGroup = subGroup;
                selection.EntityTypeIndexes.Add(newIndex);
                selection.EntityTypeNumbers.Add(typeNumber);
                _groupsView.EntityTypeSelection = selection; // update view to reflect new selection
            }
        }

        // do all the shared stuff needed when a new selected group default is set for labeling, materials, rounding or wastage
        private void OnSetLabelingMaterialsRoundingWastageGroup(bool setOptionsForAllGroups)
        {
            var selectedGroup = _groupsView.SelectedGroup;

            if (setOptionsForAllGroups) // if options changed for all groups...
            {
                for (var groupIndex = 0; groupIndex < _model.NumberOfGroups; groupIndex++)
                {
                    _groupsView.SetGroupDefaultGroupInfo(groupIndex, _model.IsGroupTheDefaultLabelingGroup(groupIndex), _model.IsGroupTheDefaultMaterialsGroup(groupIndex), _model.IsGroupTheRoundingWastageGroup(groupIndex));
                }
            }
            else // just updated selected group
            {
                _groupsView.SetGroupDefaultGroupInfo(selectedGroup, _model.IsGroupTheDefaultLabelingGroup(selectedGroup), _model.IsGroupTheDefaultMaterialsGroup(selectedGroup), _model.IsGroupTheRoundingWastageGroup(selectedGroup));
            }

            UpdateControls(); // get availability set
        }

        #endregion

    }
}
