/*
 * Opens folders and dialogs for projects, order transactions and structures, working from
 * metadata-driven queries rather than from loaded entities. OpenToAttachmentsFolder queries the
 * facility id and a root and attachment path for one record, picks a base folder and launches the
 * result. EditNotes reads the current notes of the selected rows, shows one note dialog, then for
 * each order transaction locks, edits, audits, saves and unlocks it, gathering failures into one
 * warning. EditDiscussionThread maps the business object to a work-assignment type and shows a
 * modal discussion window. The audit manager's facility-id resolver is wired to a field that
 * EditNotes sets before each audit.
 */
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.WorkAssignments;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.WorkAssignments;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Common.ConfigurationSource;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using Unity;
using ProjectManagementResource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.Fusion.Gadgets.Services
{
    /// <summary>
    /// Dialog service whose methods run queries through the manager mapper and then show UI, so
    /// callers only need metadata, keys and a shell id.
    /// </summary>
    public class GadgetsDialogService : DialogService, IGadgetsDialogService
    {
        #region " Fields "

        /// <summary>
        /// Container used to resolve managers in the constructor and the discussion window on
        /// demand.
        /// </summary>
        private IUnityContainer _container;
        private readonly CommonFunctionService _functionService;
        private readonly AuditManager _auditManager;
        /// <summary>
        /// Facility of the project that owns the order transaction currently being saved by
        /// EditNotes; ResolveFacilityId returns it, and it stays null until EditNotes first gets an
        /// edit lock.
        /// </summary>
        private Facility _facility;

        #endregion " Fields "

        #region " Ctor "

        /// <summary>
        /// A spot in the UI that has no direct reference to backend classes, needs to open up a dialog to set/edit/remove the reference
        /// </summary>
        public GadgetsDialogService(IUnityContainer container)
        {
            // The function service supplies the note dialog, and the audit manager collects
            // history records that EditNotes passes to the update call.
            _container = container;
            _functionService = _container.Resolve<CommonFunctionService>();
            _auditManager = _container.Resolve<AuditManager>();

            // Handle the facility Id resolution
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;
        }

        #endregion " Ctor "

        #region " Methods "
        //Added attachmentLevel parameter to distinguish how to open the 'attachments' folder.
        public void OpenToAttachmentsFolder(CommonBusinessObjectType? attachmentLevel, BusinessObjectMetadata businessObject, long databaseId)
        {
            // Assemble the query to get the path to the job folder that contains the attachments
            QueryPacket query = new QueryPacket();
            // The facility id is added first because the results are read by position: column 0 is
            // the facility id, column 1 the root path and column 2 the attachment path, so this
            // order must be kept in every case below.
            query.QueryProperties.Add(new QueryProperty(MetadataParser.GetProperty(Metadata.BusinessObjectProject, Metadata.ProjectBusinessPropertyProjectFacilityId), true));

            // A null level or any level other than the three handled throws before any query runs.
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
                    throw new ArgumentOutOfRangeException(nameof(attachmentLevel));
            }

            // Restricts the query to the single record whose primary key on the passed business
            // object equals databaseId, for example a structure with primary key "42".
            query.QueryFilters.Add(new QueryFilter(QueryFilterOpenParenthesis.None,
                                                   businessObject.PrimaryKeyProperty,
                                                   QueryFilterCriterion.Equals,
                                                   databaseId.ToString(),
                                                   QueryFilterCloseParenthesis.None,
                                                   QueryFilterOperand.None,
                                                   false,
                                                   false));

            // Converts the packet into query XML relative to businessObject; the out parameters
            // must be handed to the execute call that follows.
            string xml = MetadataParser.ParseXML(query.BuildXML(false, null, false),
                                                 businessObject,
                                                 true,
                                                 out ParseXmlOutParameters parseXmlOutParameters,
                                                 true,
                                                 null,
                                                 false,
                                                 false,
                                                 false,
                                                 false,
                                                 null,
                                                 false);

            // Starts empty so the error message can still be formatted when the query fails before
            // a path is read.
            string path = string.Empty;

            try
            {
                DataTable resultsTable = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(xml, parseXmlOutParameters);
                // A folder is opened only when exactly one row comes back; zero or several rows
                // show the error instead.
                if (resultsTable.Rows.Count == 1)
                {
                    // The as-cast yields null for a database null, which then falls through to the
                    // facility and configuration fallbacks.
                    path = resultsTable.Rows[0][1] as String;
                    if (string.IsNullOrWhiteSpace(path))
                    {
                        // Get the path to the lormenix jobs root folder.
                        Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get((Guid)resultsTable.Rows[0][0], null, false);
                        // When the record has no root path of its own, the facility's shared root
                        // is used, and failing that the configured job path.
                        path = facility.SharedRootPath;
                        if (string.IsNullOrWhiteSpace(path))
                        {
                            path = ConfigLibraryConfigurationSource.JobPath;
                        }
                    }

                    // The attachment path is joined with a backslash, so a root of \\srv\jobs and
                    // an attachment path of J100\Attachments give \\srv\jobs\J100\Attachments; a
                    // null attachment path in column 2 makes the cast throw, which lands in the
                    // catch below.
                    path = System.IO.Path.Combine(path + "\\" + (String)resultsTable.Rows[0][2]);

                    // The path goes to Process.Start, which opens it through the shell's default
                    // handler.
                    Process.Start(path);
                }
                else
                {
                    MessageBoxEx.ShowErrorMessage(string.Format(Resource.ErrorOpeningAttachmentFolder, path));
                }
            }
            catch (Exception exception)
            {
                // Any failure is logged through the exception helper, then the user sees the error
                // with whatever path had been built so far.
                ExceptionHelper.Instance.ProcessException(exception);
                MessageBoxEx.ShowErrorMessage(string.Format(Resource.ErrorOpeningAttachmentFolder, path));
            }
        }

        /// <summary>
        /// <para>Gets the notes associated with the notePropertyId and associated businessObject, gathers any existing value, then shows the edit dialog.</para>
        /// <para>If the edit completes, then the changed notes are updated to the corresponding businessObjects.</para>
        /// </summary>
        /// <param name="notePropertyId">The specified notes property id.</param>
        /// <param name="contextBusinessObject">The Business Object Meta Data that represents the entity being processed</param>
        /// <param name="selectedKeys">The keys of the selected entities whose note should be edited.</param>
        /// <param name="shellId">The shell that owns the dialogs.</param>
        public void EditNotes(Guid? notePropertyId, BusinessObjectMetadata contextBusinessObject, IEnumerable<EntityKey> selectedKeys, Guid shellId)
        {
            // Silently does nothing without a property id, a context object or at least one
            // selected key.
            if (!notePropertyId.HasValue || contextBusinessObject == null || selectedKeys == null || !selectedKeys.Any())
            {
                return;
            }

            BusinessObjectMetadata orderTransactionBO = Metadata.GetBusinessObjectMetadata(Metadata.BusinessObjectOrderTransaction);
            // The formatted delivery and summary note properties of the order transaction mean the
            // note lives on the order transaction; every other id is looked up on the structure.
            bool isProjectNote = notePropertyId.Value == Metadata.OrderTransactionBusinessPropertyFormattedOTDeliveryNotes
                                 || notePropertyId.Value == Metadata.OrderTransactionBusinessPropertyFormattedOTSummaryNotes;
            BusinessObjectMetadata noteBusinessObject;
            bool isSummaryNote = false;
            if (isProjectNote)
            {
                noteBusinessObject = orderTransactionBO;
            }
            else
            {
                noteBusinessObject = Metadata.GetBusinessObjectMetadata(Metadata.BusinessObjectStructure);
                // On a structure, only the formatted summary note id counts as a summary note; any
                // other structure note property is saved as the delivery note.
                isSummaryNote = notePropertyId.Value == Metadata.StructureBusinessPropertyFormattedSummaryNotes;
            }

            // First throws when the id is not a property of the chosen business object, so callers
            // must pass a note property of an order transaction or a structure.
            BusinessPropertyMetadata noteProperty = noteBusinessObject.Properties.First(x => x.Id == notePropertyId.Value);

            if (noteProperty != null && selectedKeys.Any())
            {
                QueryPacket query = new QueryPacket();

                // Each column is aliased as business object name plus property name, which is how
                // the note and key columns are found in the results below.
                foreach (QueryProperty qp in new BusinessPropertyMetadata[] { noteBusinessObject.PrimaryKeyProperty, noteBusinessObject.UniqueIdentifierProperty, noteProperty }
                                            .Select(x => new QueryProperty(x, true) { Alias = noteBusinessObject.Name + x.Name }))
                {
                    query.QueryProperties.Add(qp);
                }

                // Structure notes also need the owning order transaction's primary key, because
                // saving always loads, locks and updates the whole order transaction.
                if (!isProjectNote)
                {
                    foreach (QueryProperty qp in new BusinessPropertyMetadata[] { orderTransactionBO.PrimaryKeyProperty, orderTransactionBO.UniqueIdentifierProperty }
                                                 .Select(x => new QueryProperty(x, true) { Alias = orderTransactionBO.Name + x.Name }))
                    {
                        query.QueryProperties.Add(qp);
                    }
                }

                // One equality filter per selected key, joined by Or; keys 5, 7 and 9 give pk = 5
                // Or pk = 7 Or pk = 9 once the last operand is reset to None.
                foreach (QueryFilter qf in selectedKeys.Select(x => new QueryFilter(QueryFilterOpenParenthesis.None,
                                                   contextBusinessObject.PrimaryKeyProperty,
                                                   QueryFilterCriterion.Equals,
                                                   x.Id.ToString(),
                                                   QueryFilterCloseParenthesis.None,
                                                   QueryFilterOperand.Or,
                                                   false,
                                                   false)))
                {
                    query.QueryFilters.Add(qf);
                }

                // Fix last query filter operand
                query.QueryFilters.Last().Operand = QueryFilterOperand.None;

                // Parsed relative to the context object, so the filters on its primary key reach
                // the note rows through the object model.
                string xml = MetadataParser.ParseXML(query.BuildXML(false, null, false),
                                                     contextBusinessObject,
                                                     true,
                                                     out ParseXmlOutParameters parseXmlOutParameters,
                                                     false,
                                                     null,
                                                     false,
                                                     false,
                                                     false,
                                                     false,
                                                     null,
                                                     false);

                DataTable results = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(xml, parseXmlOutParameters);

                // Rows are grouped by the note owner's primary key, since one entity may come back
                // in several rows; each group's key later drives one save.
                IGrouping<EntityKey, DataRow>[] idNotesGroup = results.Rows.OfType<DataRow>().GroupBy(x => DataTableUtilities.GetEntityKey(x, results.Columns[noteBusinessObject.Name + noteBusinessObject.PrimaryKeyProperty.Name])).ToArray();

                DataColumn notesColumn = results.Columns.OfType<DataColumn>().First(x => x.ColumnName == noteBusinessObject.Name + noteProperty.Name);
                // For project notes the note object is the order transaction itself, so this
                // resolves to the same column as the grouping key.
                DataColumn idColumn = results.Columns.OfType<DataColumn>().First(x => x.ColumnName == orderTransactionBO.Name + orderTransactionBO.PrimaryKeyProperty.Name);
                // At least one result row is needed; an empty result makes First throw here.
                string firstNote = idNotesGroup.First().First().Field<string>(notesColumn);
                // The dialog starts from the shared note only when every entity has the same text:
                // "A" and "A" give "A", while "A" and "B" give an empty note.
                string note = idNotesGroup.All(g => g.First().Field<string>(notesColumn) == firstNote) ? firstNote : String.Empty;

                string updatedNote = null;
                // Saving happens only when the dialog returns true; a cancel leaves every entity
                // untouched.
                if (_functionService.ShowAddNoteDialog(note, shellId, out updatedNote) == true)
                {
                    List<string> errorMessages = new List<string>();
                    OrderTransactionManagerBC otMgr = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                    ApplicationSelectionListItemManagerBC alMgr = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();

                    // One pass per distinct note owner, in the order the groups were formed.
                    foreach (EntityKey boKey in idNotesGroup.Select(x => x.Key))
                    {
                        long databaseId;
                        // The order transaction to load is the key itself for project notes; for
                        // structure notes it comes from the order transaction column of the
                        // structure's first row, so structure 12 in order transaction 300 gives
                        // 300.
                        if (isProjectNote)
                        {
                            databaseId = boKey.Id;
                        }
                        else
                        {
                            databaseId = idNotesGroup.First(x => x.Key.Id == boKey.Id).First().Field<long>(idColumn);
                        }

                        bool isArchived;
                        OrderTransaction ot = otMgr.GetClonedOrderTransaction(databaseId, out isArchived);

                        // Archived order transactions are skipped with a message naming the order
                        // transaction or the structure and its order transaction; continue leaves
                        // before any lock is taken, so nothing has to be released.
                        if (ot.IsArchived)
                        {
                            if (isProjectNote)
                            {
                                errorMessages.Add(string.Format(ProjectManagementResource.Notes_CannotEditNoteInArchivedOrPurgedTransaction, ot.Reference));
                            }
                            else
                            {
                                Structure st = ot.Structures.First(s => s.DatabaseId == boKey.Id);
                                errorMessages.Add(string.Format(ProjectManagementResource.Notes_CannotEditNoteInArchivedOrPurgedStructure, st.Reference, ot.Reference));
                            }
                            continue;
                        }

                        // Lock the entity, edit, audit, save... unlock
                        EntityLock entityLock = LockHelper.LockEntity(ot.Id, string.Empty, null, 1);
                        try
                        {

                        // Only an edit lock allows changes; otherwise the message names the
                        // current lock owner.
                        if (entityLock.IsEditLock)
                        {
                            IPropertyAuditContext context = null;
                            BaseEntity auditableEntity = null;
                            // Stored before auditing so the resolver wired in the constructor
                            // returns this project's facility while the audit runs.
                            _facility = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().GetProjectByOrderTransaction(ot).Facility;

                            if (isProjectNote)
                            {
                                // The note type is chosen from the property's foreign metadata id:
                                // the project summary note id maps to the summary type, anything
                                // else to the delivery type.
                                ApplicationSelectionListItemType noteListItemType = noteProperty.ForeignPropertyMetadataId == Metadata.ProjectNotesSummary ? ApplicationSelectionListItemType.OrderNoteTypeSummary : ApplicationSelectionListItemType.OrderNoteTypeDelivery;
                                // The audit context is created before the note value is changed,
                                // here and in the structure branch.
                                context = StaticAuditService.Instance.CreateAuditContext(ot, noteListItemType == ApplicationSelectionListItemType.OrderNoteTypeSummary ? "SummaryNoteValue" : "DeliveryNoteValue");
                                auditableEntity = ot;
                                ApplicationSelectionListItem noteListItem = alMgr.GetApplicationSelectionListItem(noteListItemType);
                                // An existing note of the matching type is overwritten; otherwise
                                // a new one is added with owner fields from the order transaction,
                                // using 0 when it has no database id.
                                ProjectNote projectNote = ot.ProjectNotes.FirstOrDefault(pn => pn.NoteTypeId == noteListItem.Id);
                                if (projectNote == null)
                                {
                                    ot.GetProjectNotes()
                                        .Add(new ProjectNote()
                                        {
                                            OwnerId = ot.Id,
                                            OwnerDbId = ot.DatabaseId ?? 0,
                                            OwnerType = CommonBusinessObjectType.OrderTransaction,
                                            NoteType = noteListItem,
                                            Note = updatedNote,
                                        });
                                }
                                else
                                {
                                    projectNote.Note = updatedNote;
                                }
                            }
                            else
                            {
                                // The structure is found inside the loaded order transaction by
                                // the database id taken from the group key.
                                Structure st = ot.Structures.First(s => s.DatabaseId == boKey.Id);
                                auditableEntity = st;
                                if (isSummaryNote)
                                {
                                    context = StaticAuditService.Instance.CreateAuditContext(st, "SummaryNoteValue");
                                    st.Note = updatedNote;
                                }
                                else
                                {
                                    context = StaticAuditService.Instance.CreateAuditContext(st, "DeliveryNoteValue");
                                    st.DeliveryNote = updatedNote;
                                }
                            }

                            // Both branches set the context and the entity, so every edited note
                            // is audited before the update.
                            if (context != null && auditableEntity != null)
                            {
                                StaticAuditService.Instance.BaseAuditProcedure(context, auditableEntity, _auditManager);
                            }

                            // The history records gathered by the audit manager are saved along
                            // with the order transaction.
                            otMgr.Update(ot, _auditManager.HistoryRecords);
                        }
                        else
                        {
                            errorMessages.Add(string.Format(ProjectManagementResource.OTRef_IsLocked_Message, ot.Reference, entityLock.LockOwnerLoginName));
                        }

                        }
                        catch (Exception exception)
                        {
                            // A failure on one entity is logged and reported but does not stop the
                            // loop from saving the others.
                            ExceptionHelper.Instance.ProcessException(exception);
                            errorMessages.Add(exception.Message);
                        }
                        finally
                        {
                            LockHelper.UnlockEntity(entityLock);
                        }
                    }

                    // All collected errors appear in a single warning after the loop; the copy
                    // option places the plain text of the entered note on the clipboard, so the
                    // text can be kept when some saves failed.
                    if (errorMessages.Any())
                    {
                        MessageBoxEx.ResultValue res = MessageBoxEx.ShowWarningMessages(ProjectManagementResource.Notes_ErrorsSaving, string.Empty, errorMessages, MessageBoxEx.MessageBoxExButton.OKCopyToClipboard);
                        if (res == MessageBoxEx.ResultValue.CopyToClipboard)
                        {
                            Clipboard.SetText(FlowDocumentXmlHandler.ParsePlainTextFromRichText(updatedNote));
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Shows the discussion thread window for the given businessObject/databaseId pairing
        /// </summary>
        public void EditDiscussionThread(BusinessObjectMetadata businessObject, Guid id, long databaseId, Guid facilityId, Guid shellId)
        {
            // Only projects, order transactions and structures map to a work-assignment type; any
            // other business object leaves None and the method shows nothing.
            WorkAssignmentAssociatedObjectType associatedObjectType = WorkAssignmentAssociatedObjectType.None;
            if (businessObject.Id == Metadata.BusinessObjectProject)
            {
                associatedObjectType = WorkAssignmentAssociatedObjectType.Project;
            }
            else if (businessObject.Id == Metadata.BusinessObjectOrderTransaction)
            {
                associatedObjectType = WorkAssignmentAssociatedObjectType.OrderTransaction;
            }
            else if (businessObject.Id == Metadata.BusinessObjectStructure)
            {
                associatedObjectType = WorkAssignmentAssociatedObjectType.Structure;
            }

            if (associatedObjectType != WorkAssignmentAssociatedObjectType.None)
            {
                // The lookup returns a tuple; only the reference in Item2 and the read-only flag
                // in Item6 are used here.
                var info = ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentAssociatedObjectIdAndReferenceInfoByDatabaseId(databaseId, associatedObjectType);
                string associatedObjectReference = info.Item2;
                bool isReadOnly = info.Item6;

                WorkAssignmentViewModelInitializeArguments arguments = new WorkAssignmentViewModelInitializeArguments(null, null, associatedObjectReference, databaseId, associatedObjectType, isReadOnly, facilityId, shellId);
                // The parameter override is matched by name, so it must stay equal to the window
                // constructor's initializeArguments parameter.
                Window window = _container.Resolve<DiscussionWindow>(new Unity.Resolution.ParameterOverride("initializeArguments", arguments)) as Window;
                // Owning the window by the shell's window keeps the modal dialog above that shell
                // while ShowDialog blocks.
                window.Owner = WindowHelper.GetOwnerWindowByShellId(shellId);
                window.ShowDialog();
            }
        }


        /// <summary>
        /// Delegate given to the audit manager's facility resolver; it returns the facility that
        /// EditNotes stored last, so it is meaningful only after EditNotes has set that field.
        /// </summary>
        private Guid ResolveFacilityId()
        {
            return _facility.Id;
        }


        #endregion " Methods "
    }


}
