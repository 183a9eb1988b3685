using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Defaults;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.Management.Diagnostics;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    ///     The basic idea for this service is to use the direct path of looking at the current view to get the
    ///     window that we are currently on. This is a somewhat dirty way of doing this, but it seems to work
    ///     quite well for the purposes that we need. There is a possibility that the first here would not be the parent
    ///     window, but "digging" into it and seeing if we are on a child / parent combination proved to be extremely
    ///     difficult to do in the WPF architecture - ugly stuff.
    /// </summary>
    public class ProjectsDialogService : Common.UI.Services.DialogService, IProjectsDialogService, ITrackingPointDialogService            
    {
        private readonly IUnityContainer _container;

        /// <summary>
        ///     Initializes a new instance of the DialogService class.
        /// </summary>
        public ProjectsDialogService(IUnityContainer container)
        {
            _container = container;
            IsInteractive = true;
        }

        /// <summary>
        /// Shows the delete warning dialog. This will prompt the user to both confirm that the user wants to delete 
        /// the entity, and asks them to indicate that they understand that this operation cannot be undone.
        /// </summary>
        /// <returns>The result of the prompt, contained in a MessageBoxEx.ResultValue object.</returns>
        public MessageBoxEx.ResultValue ShowDeleteWarningDialog(string typeOfEntityToDelete, string referenceOfEntityToDelete)
        {
            var deleteWarningDialog = _container.Resolve<DeleteWarningDialog>();
            deleteWarningDialog.TypeOfEntityBeingDeleted = typeOfEntityToDelete;
            deleteWarningDialog.ReferenceOfEntityBeingDeleted = referenceOfEntityToDelete;
            deleteWarningDialog.Owner = FindActiveWindow();
            deleteWarningDialog.ShowDialog();
            return deleteWarningDialog.Result;
        }

        /// <summary>
        /// Shows the split quantities dialog. This will prompt the user to select a quantity on the item.
        /// The result is returned through the quantitySelected parameter
        /// </summary>
        /// <returns>The result of the prompt, contained in a MessageBoxResult.</returns>
        public MessageBoxResult ShowSplitQuantitiesDialog(string itemName, int itemTotalQuantity, ref int quantitySelected)
        {
            var splitQuantitiesWindow = _container.Resolve<SplitQuantitiesWindow>();
            splitQuantitiesWindow.ViewModel.Initialize(itemName, itemTotalQuantity);
            splitQuantitiesWindow.Owner = FindActiveWindow();
            splitQuantitiesWindow.ShowDialog();
            quantitySelected = splitQuantitiesWindow.ViewModel.QuantitySelected;
            return splitQuantitiesWindow.ViewModel.MessageBoxResult;
        }

        /// <summary>
        /// Shows the dialog displaying all the calendars required for the selection of the 'parent' calendarin a list/box
        /// view. 
        /// </summary>
        /// <param name="calendars">The calendar list to be displayed.</param>
        /// <returns>The make 'parent' calendar after the selection.</returns>
        public Calendar ShowSelectCalendarsDialog(List<Calendar> calendars)
        {
            var selectCalendarsDialog = _container.Resolve<SelectCalendarWindow>();
            selectCalendarsDialog.Calendars = calendars;
            selectCalendarsDialog.SelectedCalendar = calendars.FirstOrDefault();
            selectCalendarsDialog.Owner = FindActiveWindow();
            selectCalendarsDialog.ShowDialog();

            return (selectCalendarsDialog.DialogResult.HasValue && selectCalendarsDialog.DialogResult.Value)
                ? selectCalendarsDialog.SelectedCalendar
                : null;
        }

        /// <summary>
        /// This method will open a dialog that will display a preview message to display all the 'independent' Tracking Points that
        /// will get impacted when the given 'trackableEntity' will be moved. If the user will select 'CANCEL' in the dialog, then
        /// this method will return an empty list, if not it will return the list of impacted 'independent' Tracking Points.
        /// </summary>
        /// <param name="trackableEntity"></param>
        /// <param name="trackingPoint"></param>
        /// <param name="auditManager"></param>
        /// <returns></returns>
        public IList<TrackingPoint> OpenDateMoverReviewDialog(ITrackableEntity trackableEntity, TrackingPoint trackingPoint, AuditManager auditManager)
        {
            if (!trackingPoint.TrackingPointDate.HasValue)
            {
                return new List<TrackingPoint>();
            }

            var trackingPointManagerBc = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();

            IList<TrackingPoint> affectedTrackingPointsList = new List<TrackingPoint>();
            Dictionary<System.Guid, DateTime?> toPreviousDatesDictionary = new Dictionary<System.Guid, DateTime?>();
            TrackingPoint trackingPointToFetchImpactedChildren = trackingPoint;
            TrackingPoint trackingPointToGetTrackingPointDate = trackingPoint;
            var minimumDateFeatureSuppressionSettingHelper = new FeatureSuppressionSettingsHelper();
            var isMinimumDateFeatureSuppressed = minimumDateFeatureSuppressionSettingHelper.GetIsSuppressed(null, FeatureSuppressionTypes.MinimumDateOffsetBySchedule, FeatureSuppressionLevel.MachineSetting);
            // When the minimum-date feature is not suppressed, the top-most independent tracking
            // point is shifted first and its prior dates recorded; a null result falls back to the
            // selected point so later lookups by Id never dereference null.
            trackingPointToFetchImpactedChildren = isMinimumDateFeatureSuppressed ? trackingPoint : trackingPointManagerBc.UpdateTopMostIndependentTrackingPointDateByOffsetDays(trackableEntity, trackingPoint, ref toPreviousDatesDictionary, ref trackingPointToGetTrackingPointDate) ?? trackingPoint;

            List<TrackingPoint> affectedTrackingPointsNewList = new List<TrackingPoint>();
            Dictionary<System.Guid, DateTime?> toPreviousDatesForAffectedTrackingPoints = new Dictionary<System.Guid, DateTime?>();

            trackingPointManagerBc.GetAffectedTrackingPointsForPreview(trackingPointToGetTrackingPointDate, trackableEntity, ref affectedTrackingPointsNewList, ref toPreviousDatesForAffectedTrackingPoints);

            // The preview list records dates as seen after the top-most shift, so for that point
            // the earlier value captured before the shift is copied over; otherwise a rollback
            // would restore the already shifted date.
            if (toPreviousDatesDictionary.ContainsKey(trackingPointToFetchImpactedChildren.Id) && toPreviousDatesForAffectedTrackingPoints.ContainsKey(trackingPointToFetchImpactedChildren.Id))
            {
                toPreviousDatesForAffectedTrackingPoints[trackingPointToFetchImpactedChildren.Id] = toPreviousDatesDictionary[trackingPointToFetchImpactedChildren.Id];
            }

            // This method will fetch all the affected 'independent' 'Completed' Tracking Points of the selected Ticking Points.
            trackingPointManagerBc.GetAffectedTrackingPoints(trackingPointToFetchImpactedChildren, trackingPoint, trackableEntity, ref affectedTrackingPointsList, ref toPreviousDatesDictionary);

            // Items in the preview list are replaced by the instances returned from
            // GetAffectedTrackingPoints with the same Id, so any later date rollback acts on those
            // instances. Ids absent from the preview list are not added.
            foreach (TrackingPoint affected in affectedTrackingPointsList)
            {
                int affectedTrackingPointIndex = affectedTrackingPointsNewList.FindIndex(tp => tp.Id == affected.Id);

                if (affectedTrackingPointIndex != -1)
                {
                    affectedTrackingPointsNewList[affectedTrackingPointIndex] = affected;
                }
            }

            // The parameter is reassigned to the matching list entry or to null; when the selected
            // point is not among the affected points, nothing is removed and the list is returned
            // unfiltered.
            trackingPoint = affectedTrackingPointsNewList.FirstOrDefault(tp => tp.Id == trackingPoint.Id);

            if (trackingPoint != null)
            {
                // If the selected Top Most Independent Tracking Points is excluded from the list then
                // need to exclude the selected Top Most Independent Tracking Points from the list
                affectedTrackingPointsNewList.Remove(trackingPoint);

                // After the above exclusion (The selected Tracking Points from the affected tracking points list) user only needs the previous date
                // of the affected Tracking Points, if an 'Independent' Tracking Point is selected whose date is changed. This is simply because the
                // user need not to be notified about the change in the selected Tracking Points date while deciding whether he want to preview any
                // dependent/affected Tracking Points or not.
                if (toPreviousDatesForAffectedTrackingPoints.ContainsKey(trackingPoint.Id))
                {
                    // A point with no previous date but a current date gets its current date as
                    // the previous value, so it counts as having a date in the check below.
                    if (!toPreviousDatesForAffectedTrackingPoints[trackingPoint.Id].HasValue)
                    {
                        if (trackingPoint.TrackingPointDate.HasValue)
                        {
                            toPreviousDatesForAffectedTrackingPoints[trackingPoint.Id] = trackingPoint.TrackingPointDate;
                        }
                    }
                }

                if (affectedTrackingPointsNewList.Any())
                {
                    // The dialog is shown only when at least one previous date exists; if every
                    // previous date is null, the list is returned without a prompt.
                    if (toPreviousDatesForAffectedTrackingPoints.Values.Any(x => x.HasValue))
                    {
                        var datePreviewWarningFeatureSuppressionSettingHelper = new FeatureSuppressionSettingsHelper();
                        var isDatePreviewWarningSuppressed = datePreviewWarningFeatureSuppressionSettingHelper.GetIsSuppressed(null, FeatureSuppressionTypes.PreviewTrackingPointDateChangesMadeByAdvancedRules, null);

                        if (!isDatePreviewWarningSuppressed)
                        {
                            // If user selects 'NO' in the dialog, roll-back the changes to the Tracking Points
                            bool? result = null;
                            // When IsInteractive is false no dialog is shown and result stays
                            // null, but the rollback below is also skipped, so non-interactive
                            // callers always get the filtered list with dates left as changed.
                            if (IsInteractive)
                            {
                                var preview = new DateMoverReviewDialog
                                {
                                    ViewModel = _container.Resolve<DateMoverReviewDialogViewModel>(
                                        new ParameterOverride("modifiedTrackingPoints", affectedTrackingPointsNewList), 
                                        new ParameterOverride("previousDatesOfAffectedTPs", toPreviousDatesForAffectedTrackingPoints),
                                        new ParameterOverride("auditManager", auditManager == null ? (object)new Management.Common.UI.NullInjectionParameterValue<AuditManager>() : new InjectionParameter(auditManager)),
                                        new ParameterOverride("trackableEntity", trackableEntity == null ? (object)new Management.Common.UI.NullInjectionParameterValue<ITrackableEntity>() : new InjectionParameter(trackableEntity))),
                                    Owner = FindActiveWindow()
                                };

                                result = preview.ShowDialog();
                            }

                            if (IsInteractive)
                            {
                                // Cancel, closing the window (null) and false all roll back. Every
                                // point gets its previous date back, and a point restored to no
                                // date is also marked not completed, since a completed point needs
                                // a date. The empty list tells the caller nothing moved.
                                if (!result.HasValue || !result.Value)
                                {
                                    foreach (var tp in affectedTrackingPointsNewList)
                                    {
                                        // The indexer throws KeyNotFoundException if a listed
                                        // point has no entry in the previous-dates dictionary; the
                                        // list and the dictionary are filled by the same preview
                                        // call.
                                        tp.TrackingPointDate = toPreviousDatesForAffectedTrackingPoints[tp.Id];
                                        if (!tp.TrackingPointDate.HasValue)
                                        {
                                            tp.IsCompleted = false;
                                        }
                                    }

                                    affectedTrackingPointsNewList.Clear();
                                    return affectedTrackingPointsNewList;
                                }
                            }

                            // Points whose current date equals their recorded previous date did
                            // not actually move and are dropped from the result. For example, a
                            // point previously at 3 May and still at 3 May is removed, while one
                            // moved to 5 May stays.
                            foreach (var keyValue in toPreviousDatesForAffectedTrackingPoints)
                            {
                                var trackingPointMatching = affectedTrackingPointsNewList.FirstOrDefault(tp => tp.Id == keyValue.Key && tp.TrackingPointDate == keyValue.Value);
                                if (trackingPointMatching != null)
                                {
                                    affectedTrackingPointsNewList.Remove(trackingPointMatching);
                                }
                            }
                        }
                    }
                }
            }

            return affectedTrackingPointsNewList;
        }

        public Tuple<bool, bool?> CheckDesignStatus(
            SimpleDesignStatus? designStatus,
            bool? isImportAllFailedOrUndesignedItems,
            string itemName,
            bool isTrussItem)
        {
            // by default we return we are OK to import the item and whatever value is set for import/overwrite ALL Undesigned or Failed (if present)
            Tuple<bool, bool?> result = new Tuple<bool, bool?>(true, isImportAllFailedOrUndesignedItems);
            
            // Only Undesigned and DesignedFailed items can prompt; any other status, including
            // null, imports with the apply-to-all flag left unchanged.
            if (designStatus != SimpleDesignStatus.DesignedFailed && designStatus != SimpleDesignStatus.Undesigned)
            {
                return result;
            }

            // Need to suppress / not to show the warning prompt if the 'Ignore Truss Connectors that are not designed' feature is turned ON for 'Trusses'
            // And also need to suppress / not to show the warning prompt if the 'Ignore Panel Connectors that are not designed' feature is turned ON for 'Detail Panels'. Please refer to the Jira story
            // FTRACT-59553 and GitHub issue MST-58502 for more details.
            if ((isTrussItem && new FeatureSuppressionSettingsHelper().GetIsSuppressed(null, FeatureSuppressionTypes.OverwriteFailedDesigns, null))
                || (!isTrussItem && new FeatureSuppressionSettingsHelper().GetIsSuppressed(null, FeatureSuppressionTypes.OverwriteUndesignedDesigns, null)))
            {
                return result;
            }

            // That is if we set to import all or overwrite all, we apply the setting so user do not ask more question
            if (isImportAllFailedOrUndesignedItems.HasValue)
            {
                // A stored apply-to-all answer decides both this import and the value passed on,
                // so later items skip the prompt. For example, false means skip this item and keep
                // false for the rest.
                return new Tuple<bool, bool?>(isImportAllFailedOrUndesignedItems.Value, isImportAllFailedOrUndesignedItems);
            }

            // this is going to open a new prompt window, we need to use the Application Dispatcher
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                var view = _container.Resolve<ImportTrussOptionsWindow>();
                view.ViewModel.Title = string.Format(designStatus == SimpleDesignStatus.DesignedFailed
                        ? LormeNix.ProjectManagement.Resources.Resource.ImportTruss_DesignFailed
                        : LormeNix.ProjectManagement.Resources.Resource.ImportTruss_Undesigned,
                    itemName);
                view.Owner = FindActiveWindow();
                bool? dialogResult = view.ShowDialog();
                // ShowDialog normally returns true or false, so the chosen overwrite value is
                // used; apply-to-all is stored only when ticked, otherwise the incoming value is
                // passed on unchanged.
                if (dialogResult.HasValue)
                {
                    var applyToAllValue = view.ViewModel.IsApplyToAll
                        ? view.ViewModel.IsOverwriteTruss
                        : isImportAllFailedOrUndesignedItems;
                    result = new Tuple<bool, bool?>(view.ViewModel.IsOverwriteTruss, applyToAllValue);
                }
            }));

            return result;
        }

        public MessageBoxEx.ResultValue ShowChangeDateForChildrenWarning()
        {
            return MessageBoxEx.ShowWarningMessage(LormeNix.ProjectManagement.Resources.Resource.ChangeDate_ForChildren);
        }

        public bool IsInteractive { get; set; }


        /// <summary>
        /// Opens the dialog containing the errors/warning/messages from the profile calculations for 
        /// JobData profiles.
        /// </summary>
        /// <returns>The window opened containing the results.</returns>
        public Shared.IMultipleItemProfileDisplayWindow CreateMultipleItemProfileDisplayWindow()
        {
            return _container.Resolve<Shared.MultipleItemProfileDisplayWindow>();
        }

        public void OpenToAttachmentsFolder(CommonBusinessObjectType? attachmentLevel, BusinessObjectMetadata businessObject, long databaseId)
        {
            QueryPacket query = new QueryPacket();
            // Column order matters: the row is read by index below as 0 = facility Id, 1 = root
            // path, 2 = attachment path, so the facility property must be added first and the root
            // path before the attachment path.
            query.QueryProperties.Add(new QueryProperty(MetadataParser.GetProperty(Metadata.BusinessObjectProject, Metadata.ProjectBusinessPropertyProjectFacilityId), true));
            switch (attachmentLevel)
            {
                case CommonBusinessObjectType.OrderTransaction:
                    query.QueryProperties.Add(new QueryProperty(MetadataParser.GetProperty(Metadata.BusinessObjectOrderTransaction, Metadata.OrderTransactionBusinessPropertyOTRootPath), true));
                    query.QueryProperties.Add(new QueryProperty(MetadataParser.GetProperty(Metadata.BusinessObjectOrderTransaction, Metadata.OrderTransactionBusinessPropertyOTAttachmentPath), true));
                    break;
                case CommonBusinessObjectType.Structure:
                    query.QueryProperties.Add(new QueryProperty(MetadataParser.GetProperty(Metadata.BusinessObjectStructure, Metadata.StructureBusinessPropertyStructureRootPath), true));
                    query.QueryProperties.Add(new QueryProperty(MetadataParser.GetProperty(Metadata.BusinessObjectStructure, Metadata.StructureBusinessPropertyStructureAttachmentPath), true));
                    break;
                case CommonBusinessObjectType.Project:
                    query.QueryProperties.Add(new QueryProperty(MetadataParser.GetProperty(Metadata.BusinessObjectProject, Metadata.ProjectBusinessPropertyProjectRootPath), true));
                    query.QueryProperties.Add(new QueryProperty(MetadataParser.GetProperty(Metadata.BusinessObjectProject, Metadata.ProjectBusinessPropertyProjectAttachmentPath), true));
                    break;
                default:
                    // A null or unsupported level throws here, outside the try block, so the
                    // caller sees the exception instead of an error message.
                    throw new ArgumentOutOfRangeException(nameof(attachmentLevel));
            }

            // The filter limits the search to the single record whose primary key equals
            // databaseId.
            query.QueryFilters.Add(new QueryFilter(QueryFilterOpenParenthesis.Not, businessObject.PrimaryKeyProperty, QueryFilterCriterion.Equals, databaseId.ToString(), QueryFilterCloseParenthesis.Not, QueryFilterOperand.And, false, false));

            ParseXmlOutParameters outQueryHandler;
            string queryString = MetadataParser.ParseXML(query.BuildXML(false, null, false), businessObject, true, out outQueryHandler, true, null, false, false,false, false);
            string rootFolder = String.Empty;
            try
            {
                DataTable dt = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(queryString, outQueryHandler);
                // Anything other than exactly one row shows the error message with an empty root
                // folder.
                if (dt.Rows.Count == 1)
                {
                    rootFolder = (string)dt.Rows[0][1];
                    // Root folder fallback order is the record's own root path, then the
                    // facility's SharedRootPath, then the configured JobPath.
                    if (String.IsNullOrWhiteSpace(rootFolder))
                    {
                        rootFolder = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get((Guid)dt.Rows[0][0]).SharedRootPath;
                        if (String.IsNullOrWhiteSpace(rootFolder))
                        {
                            rootFolder = Infrastructure.Common.ConfigurationSource.ConfigLibraryConfigurationSource.JobPath;
                        }
                    }
                    // A backslash is concatenated by hand before Path.Combine gets its single
                    // argument, so for root "C:\Jobs" and attachment "A1" the folder is
                    // "C:\Jobs\A1". Process.Start opens the path with the shell.
                    rootFolder = System.IO.Path.Combine(rootFolder + @"\" + (string)dt.Rows[0][2]);
                    System.Diagnostics.Process.Start(rootFolder);
                }
                else
                {
                    MessageBoxEx.ShowErrorMessage(string.Format(Fusion.Resources.Resource.ErrorOpeningAttachmentFolder, rootFolder));
                }
            }
            catch (Exception ex)
            {
                // Failures in the query, the casts, the facility lookup or Process.Start are
                // logged and shown; the message holds whatever root folder had been built when the
                // failure happened.
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                MessageBoxEx.ShowErrorMessage(string.Format(Fusion.Resources.Resource.ErrorOpeningAttachmentFolder, rootFolder));
            }
        }

        public bool ShowArchivePurgeSettingsDialog()
        {
            var dialog = _container.Resolve<ArchivePurgeQueriesAndSettingsWindow>();
            dialog.Owner = FindActiveWindow();
            bool? result = dialog.ShowDialog();
            // Closing the window without a result counts as false.
            return result.HasValue && result.Value;
        }

        /// <summary>
        /// Provided with a structure, using the model id on it, this method checks if there are any templates that have been
        /// applied to the structure. If no template exists on the model, then open it
        /// </summary>
        /// <param name="structure">The selected structure object</param>
        /// <returns></returns>
        public bool ShowStructureTemplateSelectorIfNoTemplateSelected(Structure structure, Guid facilityId)
        {
            var logMessage = "Structure Template Selector Opened";
            Stopwatch stopwatch = Stopwatch.StartNew();
            Log.LogUsage(logMessage, "Tract Phase 2");
            bool showSuccessful = false;
            // Returns false with no model, or when no template provider plug-in is available; true
            // when a template already exists or the user confirms the selector.
            if (structure != null && structure.HasModel)
            {
                ModelApp.Interfaces.IModelTemplateProvider templateProvider = TemplateProviderService.GetTemplateProviderPlugIn();

                if (templateProvider != null)
                {

                    templateProvider.Initialize(structure.ModelId.Value, facilityId);

                    //load the select template dialog
                    if (templateProvider.GetCurrentTemplate() == null)
                    {
                        var dialog = new StructureTemplateSelectorDialog(templateProvider, structure.ModelId.Value);
                        showSuccessful = dialog.ShowDialog().GetValueOrDefault();
                    }
                    else
                    {
                        showSuccessful = true;
                    }

                    // Dispose is not in a finally block, so an exception from Initialize or the
                    // dialog leaves the provider undisposed and skips the performance log.
                    templateProvider.Dispose();
                }
            }

            stopwatch.Stop();
            Log.LogPerformance(logMessage, stopwatch.Elapsed.TotalSeconds, "Tract Phase 2");
            return showSuccessful;
        }

        public async Task ShowOptionManagerDialog(Structure structure, bool createNewModel)
        {
            var logMessage = "Option Manager Dialog Opened";
            Stopwatch stopwatch = Stopwatch.StartNew();
            Log.LogUsage(logMessage, "Tract Phase 2");
            IExternalProgramsService externalProgramsService = _container.Resolve<IExternalProgramsService>();
            OptionManagerDialog dialog = new OptionManagerDialog(externalProgramsService, createNewModel);
            // Show is non-modal, so the dialog appears at once and is filled in once the
            // background population finishes.
            dialog.Show();

            var optionManager = new global::Shared.UI.PropertyGrid.OptionManager.OptionManagerControl(false);
            try
            {
                // New options job data processing is turned off during population and turned back
                // on in the finally block, even if population or Initialize throws.
                optionManager.ShouldProcessNewOptionsJobData = false;

                // Population runs on a pool thread to keep the dialog responsive; the await
                // resumes on the UI thread's context before dialog.Initialize touches the window.
                var externalJobInformation = await Task.Run(() =>
                    externalProgramsService.PopulateOptionManagerFromStructure(optionManager, structure, createNewModel));
                dialog.Initialize(externalJobInformation, optionManager);
            }
            finally
            {

                optionManager.ShouldProcessNewOptionsJobData = true;
                stopwatch.Stop();
                Log.LogPerformance(logMessage, stopwatch.Elapsed.TotalSeconds, "Tract Phase 2");
            }
        }
    }
}
