/*
 * Deletes, creates and saves tracking point definitions, groups and subgroups for the selected
 * business object. The work is done on the cloned group list `_clonedGroups`, and
 * `_trackingPointGroups` is the list the view shows. Each create method first awaits
 * `ExecuteCancelChanges` and stops if it returns true. It then works out a `ListOrder` and an
 * insert position, hands the new item to a manager, calls `SwitchModeForNewEntity` and selects the
 * item in the view. `DeleteItem` asks the user to confirm, lets managers do the removal, and then
 * either reports the broken rules or reselects the first group. `SaveAsync` gates the base save on
 * `CheckShouldSave`, `DoSave` runs the manager persistence steps on a background task, and
 * `PostSave` rebuilds the dynamic properties after a save with no error.
 */
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessLogic.TrackingPoints;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using InfrastructureResource = LormeNix.Infrastructure.Resources.Resource;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public sealed partial class ConfigureTrackingPointsViewModel : AsyncSavableBaseViewModel, ISyncOnDemand, IAdminLockable, IViewAware<IConfigureTrackingPoints>
    {
        #region Private Methods

        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="trackingDefinition">The tracking definition.</param>
        private void DeleteItem(ITrackingDefinition trackingDefinition)
        {
            // A definition referenced by any calendar's work order template is refused before the
            // user is asked anything, so none of the delete branches below run for it.
            if (trackingDefinition is TrackingPointDefinition && IsTrackingPointInWorkOrderTemplate((TrackingPointDefinition)trackingDefinition))
            {
                MessageBoxEx.ShowErrorMessage(Resource.TrackingPointDefinition_InWorkOrderTemplate, null);
                return;
            }
            // `group` is reused: for a single definition it is replaced by the definition's owning
            // group, and it reaches `RebuildCheckStateDictionary` at the end whichever branch ran.
            var group = trackingDefinition as TrackingPointDefinitionGroup;
            IList<BrokenRule> brokenRules = null;
            // if it is TrackingPointDefinitionGroup, delete group
            if (group != null)
            {
                var answer = MessageBoxEx.ShowWarningMessage(Resource.ConfigureTrackingPoints_DeleteMsg);
                // Only No and Cancel stop the deletion; any other answer continues.
                if (answer == MessageBoxEx.ResultValue.No || answer == MessageBoxEx.ResultValue.Cancel)
                {
                    return;
                }

                // A subgroup is removed through its parent, found in `_clonedGroups` by
                // `ParentId`. If no parent is found, nothing is deleted and `brokenRules` stays
                // null, so the success path at the end still runs.
                if (group.Parent != null)
                {
                    // sub group
                    TrackingPointDefinitionGroup parentGroup = _clonedGroups.SingleOrDefault(x => x.Id == group.ParentId);
                    if (parentGroup != null)
                    {
                        brokenRules = _tpdgManagerBC.DeleteTrackingPointDefinitionSubGroup(_clonedGroups, parentGroup, group);
                        if (brokenRules == null || !brokenRules.Any())
                        {
                            MetadataHelper.BuildDynamicProperties(null);
                        }
                    }
                }
                else
                {
                    // root group
                    brokenRules = _tpdgManagerBC.DeleteTrackingPointDefinitionGroup(_clonedGroups, group);
                    // Only this root-group branch removes the group from the visible
                    // `TrackingPointGroups` list, and only when the manager reported no broken
                    // rules.
                    if (brokenRules == null || !brokenRules.Any())
                    {
                        TrackingPointGroups.Remove(group);
                        MetadataHelper.BuildDynamicProperties(null);
                    }
                }
            }
            else
            {
                var trackingPointDefinition = trackingDefinition as TrackingPointDefinition;
                if (trackingPointDefinition != null)
                {
                    group = _trackingPointDefinitionManagerBC.GetTrackingPointDefinitionGroup(trackingPointDefinition, _clonedGroups);
                    // Whether the owning group is a tracking-point group changes the children
                    // threshold. In such a group a definition with exactly one child is deleted
                    // without the children question. In any other group, a single child already
                    // triggers the question.
                    bool isTrackingPointGroup = TrackingPointDefinitionGroupBC.IsGroupTrackingPointGroup(group);
                    bool delete = true;
                    // Predefined definitions are never deleted; the error message includes the
                    // definition's name.
                    if (trackingPointDefinition.IsPreDefined)
                    {
                        MessageBoxEx.ShowErrorMessage(string.Format(Resource.TrackingPointDefinition_CanNotDeletePreDefinedTPMsg, trackingPointDefinition.Name), MessageBoxEx.MessageBoxExButton.OK, null);
                        delete = false;
                    }
                    else if ((!isTrackingPointGroup && trackingPointDefinition.Children.Count > 0) || (isTrackingPointGroup && trackingPointDefinition.Children.Count > 1))
                    {
                        if (MessageBoxEx.ShowQuestionMessage(Resource.TrackingPointDefinition_DeleteTPHasAssociatedChildrrenQuestion, MessageBoxEx.MessageBoxExButton.YesNo) != MessageBoxEx.ResultValue.Yes)
                        {
                            delete = false;
                        }
                    }
                    else if (ShowNextWarningMessageAfterInUseChecking(trackingPointDefinition, ref delete) && MessageBoxEx.ShowWarningMessage(Resource.ConfigureTrackingPoints_DeleteMsg) != MessageBoxEx.ResultValue.Yes)
                    {
                        delete = false;
                    }

                    if (delete)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        // The facility list and the current facility's id are passed so the
                        // manager can apply the removal across facilities. The wait cursor covers
                        // only this call.
                        brokenRules = _tpdgManagerBC.DeleteTrackingPointDefinition(_clonedGroups, group, trackingPointDefinition, _facilities, ((Organization)_facility).Id);
                        Mouse.OverrideCursor = null;
                        if (brokenRules == null || !brokenRules.Any())
                        {
                            MetadataHelper.BuildDynamicProperties(null);

                            //Now we must add the definition back to the RegularTrackingPointsLists for the deleted Reporting Field Link.
                            UpdateAvailableDWMappings(String.Empty, trackingPointDefinition.ReportingFieldLink);
                        }
                    }
                }
            }

            // `brokenRules` is also null when the user declined or a subgroup's parent was
            // missing. Those cases take the else branch too: they reselect the first group and
            // clear `HasChanges`.
            if (brokenRules != null && brokenRules.Any())
            {
                MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_DeletingData, brokenRules);
            }
            else
            {
                View.SetSelectedItem(TrackingPointGroups.FirstOrDefault());
                HasChanges = false;
            }

            RebuildCheckStateDictionary(group);
            EvaluateOptimization(null);
        }

        /// <summary>
        /// Determines whether [is tracking point in work order template] [the specified tracking definition].
        /// </summary>
        /// <param name="trackingDefinition">The tracking definition.</param>
        /// <returns>
        ///   <c>true</c> if [is tracking point in work order template] [the specified tracking definition]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsTrackingPointInWorkOrderTemplate(TrackingPointDefinition trackingDefinition)
        {
            var result = false;
            // Loads every calendar and parses each `WorkOrderTemplate` XML into a query packet, so
            // the cost grows with the number of calendars.
            var calendars = ((IGetAllItems)_calendarManagerBC).GetAllItems(null, Guid.Empty, null);
            foreach (Calendar calendar in calendars)
            {
                var queryPacket = MetadataParser.GetPacketFromXML(calendar.WorkOrderTemplate, false, null, null);
                // Filter lines with an empty `DynamicId` are skipped, and the others are parsed as
                // GUIDs and compared with the definition's id. `Guid.Parse` throws on text that is
                // not a GUID. The loop does not stop at the first match, so every calendar is
                // parsed.
                if (queryPacket.QueryFilters.Any(filterLine => !string.IsNullOrEmpty(filterLine.BusinessProperty.DynamicId) && trackingDefinition.Id == Guid.Parse(filterLine.BusinessProperty.DynamicId)))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Shows the next warning message after in use checking.
        /// </summary>
        /// <param name="tpd">The tpd.</param>
        /// <returns></returns>
        private bool ShowNextWarningMessageAfterInUseChecking(TrackingPointDefinition tpd, ref bool canDelete)
        {
            bool result = false;
            // Only the first broken rule from the in-use check decides the outcome; any further
            // rules are ignored.
            BrokenRule brokenRuleForTrackingPointInUse = _trackingPointDefinitionManagerBC.CheckTrackingPointDefinitionInUse(tpd).FirstOrDefault();
            if (brokenRuleForTrackingPointInUse == null)
            {
                // True means nothing reported the definition as in use. `canDelete` is left as it
                // was, and the caller then asks the generic delete confirmation.
                result = true;
            }
            else if (brokenRuleForTrackingPointInUse.MessageOrMessageID == Resource.TrackingPointDefinition_StillInUseByProjectEntitiesMsg)
            {
                // When the rule's message matches the project-entities resource, the user decides.
                // The method still returns false, so the caller shows no second confirmation.
                canDelete = MessageBoxEx.ShowQuestionMessage(brokenRuleForTrackingPointInUse.MessageOrMessageID, MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes;
            }
            else
            {
                // Any other in-use rule blocks the deletion. This branch shows `ErrorMessage`, not
                // `MessageOrMessageID`.
                MessageBoxEx.ShowErrorMessage(brokenRuleForTrackingPointInUse.ErrorMessage, null);
                canDelete = false;
            }
            return result;
        }

        /// <summary>
        /// Determines whether this instance can create a new tracking point or subgroup.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can create a new tracking point or subgroup; otherwise, <c>false</c>.
        /// </returns>
        private bool CanCreateNewTrackingPointOrSubgroup(ITrackingDefinition trackingDefinition)
        {
            var result = false;
            // When a group is being edited, creation needs at least one other group. For example,
            // if the edited group is the only one in the list, the result is false. In every other
            // case any group is enough.
            if (Mode == Mode.Edit && (trackingDefinition is TrackingPointDefinitionGroup))
            {
                result = TrackingPointGroups.Any(group => group != trackingDefinition);
            }
            else
            {
                result = TrackingPointGroups.Count > 0;
            }
            return result;
        }

        /// <summary>
        /// Creates the new grouping.
        /// </summary>
        /// <param name="trackingDefinition">The tracking definition.</param>
        private async Task CreateNewGrouping(ITrackingDefinition trackingDefinition)
        {
            // Pending edits are resolved first; a true result means the user cancelled, and
            // nothing is created.
            bool cancel = await ExecuteCancelChanges();
            if (!cancel)
            {
                var item = new TrackingPointDefinitionGroup
                {
                    BusinessObjectType = _selectedBusinessObject,
                };
                // A definition that is not a group gives -1 here, which sends it to the append
                // branch.
                var index = _trackingPointGroups.IndexOf(trackingDefinition as TrackingPointDefinitionGroup);
                if (index >= 0)
                {
                    // The new group takes the selected group's order plus one, and every later
                    // group moves up by one. For example, with orders 0, 1, 2 and index 0
                    // selected, the new group gets 1 and the old 1 and 2 become 2 and 3. The byte
                    // cast wraps 255 + 1 to 0.
                    item.ListOrder = (byte)(_trackingPointGroups[index].ListOrder + 1);
                    for (var i = index + 1; i < _trackingPointGroups.Count; i++)
                    {
                        _trackingPointGroups[i].ListOrder = (byte)(_trackingPointGroups[i].ListOrder + 1);
                    }

                    // The group is registered with the manager against `_clonedGroups` and is then
                    // shown directly after the selected group at `index + 1`.
                    _tpdgManagerBC.CreateTrackingPointDefinitionGroup(item, _clonedGroups);
                    _trackingPointGroups.Insert(index + 1, item);
                }
                else
                {
                    if (_trackingPointGroups.Any())
                    {
                        // When appending, the order is the last group's order plus one. In an
                        // empty list the order keeps its initial value.
                        item.ListOrder = (byte)(_trackingPointGroups.Last().ListOrder + 1);
                    }

                    _tpdgManagerBC.CreateTrackingPointDefinitionGroup(item, _clonedGroups);
                    _trackingPointGroups.Add(item);
                }
                // affter creation, view switch to Edit mode, this is inline with the other pages
                SwitchModeForNewEntity();
                // select new created item
                View.SetSelectedItem(item);
            }
        }
        /// <summary>
        /// Creates the new sub grouping.
        /// </summary>
        /// <param name="trackingDefinition">The tracking definition.</param>
        private async Task CreateNewSubGrouping(ITrackingDefinition trackingDefinition)
        {
            bool cancel = await ExecuteCancelChanges();
            if (!cancel)
            {
                TrackingPointDefinitionGroup parentGroup = trackingDefinition as TrackingPointDefinitionGroup;

                // A target that is not a group, or a group that is not saved, falls back to the
                // first visible group as the parent. A selected subgroup is replaced by its own
                // parent, so the new subgroup becomes its sibling.
                if (parentGroup == null || !IsSavedTrackingPointGroup(parentGroup))
                {
                    parentGroup = _trackingPointGroups.FirstOrDefault();
                }
                else if (parentGroup.Parent != null)
                {
                    parentGroup = _clonedGroups.SingleOrDefault(x => x.Id == parentGroup.ParentId);
                }

                if (parentGroup != null)
                {
                    var newSubGroup = new TrackingPointDefinitionGroup
                    {
                        BusinessObjectType = SelectedBusinessObject
                    };
                    // The siblings are sorted by `ListOrder` into a separate list. The index in
                    // this sorted list drives both the renumbering and the insert position passed
                    // to the manager.
                    var subgroups = parentGroup.SubGroups.OrderBy(x => x.ListOrder).ToList();
                    var index = subgroups.IndexOf(trackingDefinition as TrackingPointDefinitionGroup);
                    if (index >= 0)
                    {
                        newSubGroup.ListOrder = (byte)(subgroups[index].ListOrder + 1);
                        for (var i = index + 1; i < subgroups.Count; i++)
                        {
                            subgroups[i].ListOrder = (byte)(subgroups[i].ListOrder + 1);
                        }

                        // The new subgroup goes directly after the selected sibling, for example
                        // at position 2 when the sibling sits at sorted position 1.
                        index += 1;
                    }
                    else
                    {
                        // When the selection is not one of the siblings, for example when it is
                        // the parent itself, the subgroup is appended at the end with the last
                        // order plus one.
                        index = parentGroup.SubGroups.Count;
                        if (subgroups.Any())
                        {
                            newSubGroup.ListOrder = (byte)(subgroups.Last().ListOrder + 1);
                        }
                    }

                    _tpdgManagerBC.CreateTrackingPointDefinitionSubGroup(newSubGroup, parentGroup, _clonedGroups, index);
                    // affter creation, view switch to Edit mode, this is inline with the other pages
                    SwitchModeForNewEntity();
                    // The parent is expanded so the new subgroup is visible before it is selected.
                    View.ExpandGroup(parentGroup);
                    View.SetSelectedItem(newSubGroup);
                }
            }
        }

        /// <summary>
        /// Creates the new tracking point definition.
        /// </summary>
        /// <param name="trackingDefinition">The predecessor definition.</param>
        private async Task CreateNewTrackingPointDefinition(ITrackingDefinition trackingDefinition)
        {
            //Confirm/Cancel Changes
            bool cancel = await ExecuteCancelChanges();
            if (cancel)
                return;

            TrackingPointDefinitionGroup trackingGroup = null;
            TrackingPointDefinitionGroup trackingGroupParent = null;
            //Get the Tracking Point Group
            TrackingPointDefinition tpDefinition = trackingDefinition as TrackingPointDefinition;

            // When a definition is selected, the new one goes into that definition's owning group,
            // looked up in `_clonedGroups`.
            if (tpDefinition != null)
            {
                //Add after selected trackingGroup
                trackingGroup = _trackingPointDefinitionManagerBC.GetTrackingPointDefinitionGroup(tpDefinition, _clonedGroups);
            }
            else
            {
                //Add after selected trackingGroup
                trackingGroup = trackingDefinition as TrackingPointDefinitionGroup;
                // As with subgroups, a non-group or unsaved group target falls back to the first
                // visible group.
                if (trackingGroup == null || !IsSavedTrackingPointGroup(trackingGroup))
                {
                    trackingGroup = _trackingPointGroups.FirstOrDefault();
                }
            }

            // With no group available, for example when the list is empty, nothing is created.
            if (trackingGroup == null)
            {
                return;
            }

            //Create a new Tracking Point Definition
            var newTPDefinition = _trackingPointDefinitionManagerBC.CreateTrackingPointDefinition(trackingGroup);
            // The manager may return null, in which case nothing is inserted.
            if (newTPDefinition == null)
                return;

            //Sort the Children 
            int currentIndex = 0;
            // The view walks the siblings in `ListOrder` order, while `currentIndex` is taken from
            // the unsorted underlying list. The insert position therefore follows storage order,
            // and the order numbers follow display order.
            var childrenView = new ListCollectionView(trackingGroup.TrackingPointDefinitions);
            var sortDescription = new System.ComponentModel.SortDescription("ListOrder", System.ComponentModel.ListSortDirection.Ascending);
            childrenView.SortDescriptions.Add(sortDescription);

            // `MoveCurrentTo` fails when the selected definition is not in this group; the new one
            // is then appended. For example, with sibling orders 0, 1, 2 and the one at order 1
            // selected, the new definition gets 2 and the former 2 becomes 3.
            if (tpDefinition != null && childrenView.MoveCurrentTo(tpDefinition))
            {
                currentIndex = trackingGroup.TrackingPointDefinitions.IndexOf(tpDefinition) + 1;
                newTPDefinition.ListOrder = (byte)(tpDefinition.ListOrder + 1);

                // Every sibling after the selected one in sorted order is shifted up by one. The
                // new definition is not in the collection yet, so it is not shifted.
                while (childrenView.MoveCurrentToNext())
                {
                    var tp = childrenView.CurrentItem as TrackingPointDefinition;
                    if (tp != null)
                    {
                        tp.ListOrder++;
                    }
                }
            }
            else if (childrenView.MoveCurrentToLast())
            {
                // With no selected definition, the new one follows the highest order.
                var lastTp = childrenView.CurrentItem as TrackingPointDefinition;
                currentIndex = trackingGroup.TrackingPointDefinitions.IndexOf(lastTp) + 1;
                newTPDefinition.ListOrder = (byte)(lastTp.ListOrder + 1);
            }
            else
            {
                // An empty group gives order 0 and insert position 0.
                newTPDefinition.ListOrder = 0;
            }


            // Get the last wor day schedule id
            var topWorkDayScheduleId = ManagerBCMapper.Instance.GetManagerBC<WorkDayScheduleManagerBC, WorkDaySchedule>().GetTopWorkDayScheduleId();
            // New definitions are flattened only while the optimized count is below the maximum.
            // For example, with a maximum of 10 and 10 already flattened, the new one is not
            // flattened and the count stays 10.
            if (NumberOfOptimizedTrackingPoints < MaxNumberOfOptimizedTrackingPoints)
            {
                newTPDefinition.IsFlattened = true;
                NumberOfOptimizedTrackingPoints++;
            }

            //Insert the TP Definition
            _tpdgManagerBC.InsertTrackingPointDefinition(_clonedGroups, trackingGroup, newTPDefinition, currentIndex, _facilities, ((Organization)_facility).Id, topWorkDayScheduleId);
            // A relationship record is added for each child and each parent of the new definition,
            // with default completion, date and add-child types. `DoSave` later merges
            // `_parentChildRelationships`.
            foreach (var item in newTPDefinition.Children)
            {
                _parentChildRelationships.Add(new TrackingPointRelationships(newTPDefinition.Id, item.Id, default(ParentCompleteType), default(ParentDateType), default(AddChildToCompleteParentType)));
            }
            foreach (var prId in newTPDefinition.ParentsIds)
            {
                _parentChildRelationships.Add(new TrackingPointRelationships(prId, newTPDefinition.Id, default(ParentCompleteType), default(ParentDateType), default(AddChildToCompleteParentType)));
            }

            //If created successfully then place in edit mode
            SwitchModeForNewEntity();
            // For a subgroup, the root group is found so that both levels can be expanded. For a
            // root group `trackingGroupParent` stays null, and only the group itself is expanded.
            if (trackingGroup.Parent != null)
            {
                trackingGroupParent = GetRootGroup(trackingGroup);
            }
            RebuildCheckStateDictionary(trackingGroup);
            if (trackingGroupParent != null)
            {
                View.ExpandGroup(trackingGroupParent);
            }
            // This avoids expanding the same group twice if the root lookup returns the group
            // itself.
            if (trackingGroup != trackingGroupParent)
            {
                View.ExpandGroup(trackingGroup);
            }
            View.SetSelectedItem(newTPDefinition);
        }

        /// <summary>
        /// Saves the model
        /// </summary>
        /// <returns></returns>
        public override async Task<(bool, ResultInfo)> SaveAsync()
        {
            // When `CheckShouldSave` returns true, the base save runs. Otherwise the method
            // reports not saved, with a valid result and no error.
            var cancel = CheckShouldSave();
            if (cancel)
            {
                return await base.SaveAsync();
            }
            return (false, ResultInfo.ValidResult);
        }

        protected override async Task<ResultInfo> DoSave()
        {
            //Setting the Offset days to 0 if null
            if (SelectedTrackingPointFacility != null)
            {
                // Offset days are normalized before saving. When advanced rules are
                // facility-specific, a missing value becomes 0; otherwise the value is cleared to
                // null.
                if (IsAdvancedRulesFacilitySpecific)
                {
                    if (!SelectedTrackingPointFacility.OffsetDays.HasValue)
                    {
                        SelectedTrackingPointFacility.OffsetDays = 0;
                    }
                }
                else
                {
                    SelectedTrackingPointFacility.OffsetDays = null;
                }
            }
            // The manager calls run on the thread pool in a fixed order: merge the parent-child
            // relationships, synchronize definitions using the moved flag, then save. The moved
            // flag is reset before the save, so it is cleared even when the save reports errors.
            var info = await Task.Run(() =>
            {
                _tpManagerBC.MergeParentConfigureTrackingPoints(this._parentChildRelationships);
                _trackingPointDefinitionManagerBC.SynchronizeRelatedTrackingPointDefinitionsAtDifferentLevels(this._clonedGroups, _isTrackingPointMoved);
                _isTrackingPointMoved = false;
                var resultInfo = _tpdgManagerBC.SaveDefinitionChanges(Facilities, _clonedGroups, ((Organization)_facility).Id);

                if (!resultInfo.HasError)
                {
                    // Restrictor tracking point changes are processed only after a save with no
                    // error, and only when at least one turned-on or turned-off set has entries.
                    if (_restrictorTPsTurnedOn.Any() || _restrictorTPsTurnedOff.Any())
                    {
                        _tpManagerBC.ProcessJobRestrictorTrackingPointChanges(_restrictorTPsTurnedOn, _restrictorTPsTurnedOff);
                    }
                }
                return resultInfo;

            });

            // After the background work finishes, the current selection is pushed back to the
            // view.
            View.SetSelectedItem(SelectedDefinition);

            return info;
        }

        protected override void PostSave(ResultInfo info)
        {
            if (!info.HasError)
            {
                MetadataHelper.BuildDynamicProperties(null);
                // The sync reminder is shown once per view-model instance. It appears only after a
                // save with no error while a definition is selected in edit mode.
                if (SelectedDefinition is TrackingPointDefinition && Mode == Mode.Edit && !_isRequireSyncMsgDisplayed)
                {
                    MessageBoxEx.ShowInformationMessage(Resource.ConfigureTrackingPoints_RequireSyncMsg, MessageBoxEx.MessageBoxExButton.OK);
                    _isRequireSyncMsgDisplayed = true;
                }
            }
            // The base `PostSave` runs before `UpdateCommands`, whether or not the save had
            // errors.
            base.PostSave(info);
            UpdateCommands();
        }
        /// <summary>
        /// Update the Tracking Groups collection for the current level
        /// </summary>
        private void GetGroupsForCurrentLevel()
        {
            // The visible list is rebuilt from the clones that match `SelectedBusinessObject`,
            // sorted by `ListOrder`. The check-state dictionary is cleared and rebuilt group by
            // group so that no entries from the previous level remain.
            _trackingPointGroups.Clear();

            foreach (var trackingPointDefinitionGroup in _clonedGroups.Where(x => x.BusinessObjectType == SelectedBusinessObject).OrderBy(group => group.ListOrder))
            {
                _trackingPointGroups.Add(trackingPointDefinitionGroup);
            }

            _trackingPointActiveStateDictionary.Clear();
            foreach (var item in _trackingPointGroups)
            {
                RebuildCheckStateDictionary(item);
            }
        }
        #endregion
    }
}
