/*
 * Imports externally produced invoice groups from XML job files into existing order transactions.
 * ImportJob lists the job files in a folder and deserializes each one into ImportExportDetails.
 * For an external invoice job, it replaces the invoice groups of each referenced order transaction
 * with one new system-managed invoice group built from the file data. Imported group elements are
 * then removed from the file, and the file is deleted once no group elements remain. Problems are
 * gathered per file in a message-to-path dictionary, turned into error results after each file,
 * and returned together; _filePath carries the current file from step to step.
 */
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Production;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Management.MaterialManagement;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using Prism.Events;
using LormeNix.Foundation.UI.Events;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI;
using System.Xml;
using LormeNix.Materials.BusinessInterfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Windows;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ModelApp.Interfaces;

namespace LormeNix.Management.Integration.Production
{
    public sealed class ManagementImportJobAPI: BaseManagementAPI, IManagementJobImportAPI
    {
        #region Variables

        private string _filePath;
        /// <summary>
        /// Maps an error message to the file it occurred in; it is filled while one file is
        /// processed and emptied by ProcessFailedUpdatesMessage.
        /// </summary>
        private Dictionary<string, string> _failedUpdates = new Dictionary<string, string>();
        /// <summary>
        /// Collects one error result per reported failure; nothing here clears it, so results from
        /// earlier files and earlier calls on this instance are returned as well.
        /// </summary>
        private List<Result> _failuresResult = new List<Result>();
        private readonly ReportingHeadlessProcessingApi _reportingHeadlessApi;
        /// <summary>
        /// These fragments are joined around a reference, e.g. OrderTransaction + OT-1 +
        /// NotFoundInDB gives: Order Transaction "OT-1" not found in database.
        /// </summary>
        private const string OrderTransaction = "Order Transaction \"";
        private const string NotFoundInDB = "\" not found in database";
        private const string LockedByUser = "\" is locked by user ";
        #endregion

        #region Constructor

        /// <summary>
        /// The headless reporting API is created and initialised once per instance, before any
        /// import runs.
        /// </summary>
        public ManagementImportJobAPI() : base(false)
        {
            _reportingHeadlessApi = new ReportingHeadlessProcessingApi();
            _reportingHeadlessApi.InitialiseHeadlessProcessing();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns true only when the new invoice group was created and inserted; each failure path
        /// instead records a message against the current _filePath and returns false.
        /// </summary>
        private bool CreateSystemManagedInvoiceGroup(ImportExportGroup data, Guid shellId, IEventAggregator eventAggregator)
        {
            var success = false;
            string errorMessage = null;
            bool isLocked;
            var project = new Project();
            Group newGroup = null;
            IList<IGroupItem> newGroupItems = null;
            var orderTransactionMgr = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            var groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

            // The order transaction is looked up by the group's ParentReference; if several ids
            // come back, only the first is used.
            var orderTransactionIds = orderTransactionMgr.GetOrderTransactionIdsByOTReferences(new List<string> { data.ParentReference });
            if (orderTransactionIds.Any())
            {
                var managementProductionAPI = ManagementAPIFactory.Create<IManagementProductionAPI>();
                // The clone is requested with performLock; isLocked reports whether the
                // transaction was already locked, and in that case nothing is changed.
                var orderTransaction = orderTransactionMgr.GetClonedOrderTransaction(orderTransactionIds.First(), out isLocked, performLock: true);

                if (managementProductionAPI != null && !isLocked)
                {
                    // Every existing invoice group is detached and deleted before the new one is
                    // created, so the imported group replaces them; ToList gives a snapshot so the
                    // removals do not disturb the loop.
                    foreach (var existingInvoiceGroup in orderTransaction.InvoiceGroups.ToList()) 
                    {
                        OrderTransactionManagerBC.RemoveGroup(orderTransaction, existingInvoiceGroup);
                        groupManagerBC.DeleteGroup(orderTransaction, existingInvoiceGroup, Enumerable.Empty<HistoryRecord>(), false);
                        var fakeGroup = new InvoiceGroup { PaymentTermText = orderTransaction.PaymentTermText };
                        fakeGroup.GetPricings().Remove(existingInvoiceGroup.GetPricings().First());
                    }

                    // Creates an invoice group on the cloned transaction; the null and false
                    // arguments are passed as they stand, and the created group comes back through
                    // newGroup.
                    groupManagerBC.CreateNewGroup(orderTransaction, out project, orderTransaction, LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType.InvoiceGroup, null, null, null, null, null, null, null, false, false, false, out newGroup, out errorMessage, out newGroupItems);
                    newGroup.Reference = data.Reference;
                    newGroup.Note = data.Notes;

                    // Pricing is built by the transaction's pricing engine from the imported group
                    // data, before the group is marked as managed at order transaction level,
                    // added to the collection and inserted.
                    PricingEngineFactory.Create(orderTransaction).CreateSystemManagedPricingForGroup(newGroup, data);

                    var invoiceGroup = (newGroup as InvoiceGroup);
                    invoiceGroup.SystemManageLevel = GroupManageLevel.OrderTransaction;
                    orderTransaction.InvoiceGroupCollection.Add(invoiceGroup);
                    
                    groupManagerBC.Insert(invoiceGroup);

                    if (data.TrackingPoints != null)
                    {
                        // Tracking points need the database id assigned on insert; a point without
                        // a date is stamped with the current local time.
                        if (invoiceGroup.DatabaseId.HasValue)
                        {
                            foreach (var trackingPoint in data.TrackingPoints)
                            {
                                managementProductionAPI.SetProductionTrackingPoint(trackingPoint.ProductionTrackingPointID, trackingPoint.TextEntry, invoiceGroup.DatabaseId.Value, trackingPoint.TrackingPointDate ?? DateTime.Now);
                            }
                        }
                    }
                     
                    // With an aggregator, the project tree is told that a Group was added under
                    // the order transaction, and the new group is then published as the selected
                    // item for the shell.
                    if (eventAggregator != null)
                    {
                        var arg = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                                                                      typeof(Group),
                                                                      typeof(OrderTransaction),
                                                                      new List<BaseEntity>
                                                                        {
                                                                          invoiceGroup
                                                                        },
                                                                      orderTransaction.Id,
                                                                      shellId,
                                                                      orderTransaction.DatabaseId.Value);

                        eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(arg);


                        var selected_item_changed_event_args = new SelectedItemChangedEventArgs(this, invoiceGroup, orderTransaction, shellId, typeof(ProjectsModule).FullName);

                        eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(selected_item_changed_event_args);
                    }
                    success = true;
                }
                else if (managementProductionAPI == null)
                {
                    _failedUpdates.Add(Resource.NoManagementLicensesError, _filePath);
                }
                else
                {
                    // The transaction is fetched again without performLock only to get its Id for
                    // the lock lookup; the message names the lock owner's login.
                    var lockInfo = LockHelper.GetEntityLock(new List<Guid> { orderTransactionMgr.GetClonedOrderTransaction(orderTransactionIds.First(), out isLocked).Id });
                    if(lockInfo != null || !lockInfo.IsCheckoutLock)
                    {
                        _failedUpdates.Add($"{OrderTransaction}{data.ParentReference}{LockedByUser}{lockInfo.LockOwnerLoginName}.", _filePath);
                    }
                }
            }
            else
            {
                _failedUpdates.Add($"{OrderTransaction}{data.ParentReference}{NotFoundInDB}", _filePath);
            }

            return success;
        }

        /// <summary>
        /// Reads the whole file as ImportExportDetails; any exception, whether from a missing file
        /// or from malformed XML, is recorded under the key XML Formatting and null is returned, so
        /// the file is skipped.
        /// </summary>
        private ImportExportDetails DeserializeImportGroupData(string xmlFileLocation)
        {
            ImportExportDetails dataToImportDetails = null;
            XmlSerializer serializer = new XmlSerializer(typeof(ImportExportDetails));
             
            try
            {
                using (FileStream fileStream = new FileStream(xmlFileLocation, FileMode.Open))
                {
                    dataToImportDetails = (ImportExportDetails)serializer.Deserialize(fileStream);
                }
            }
            catch
            {
                _failedUpdates.Add("XML Formatting", xmlFileLocation);
            }

            return dataToImportDetails;
        }

        #endregion

        #region Public Members implementing the interface

        public IEnumerable<Result> ImportJob(string filePath, JobType type, Guid shellId, IEventAggregator eventAggregator)
        {
            // Keeps only names ending in .xml; the comparison is case-sensitive, so a file ending
            // in .XML is not picked up.
            var xmlJobFiles = LormeNix.Management.Diagnostics.FileSystemLogger.Directory.EnumerateFiles(filePath, "ImportJob").Where(f => f.EndsWith(".xml"));
            if (xmlJobFiles.Any())
            {
                foreach (string filename in xmlJobFiles)
                {
                    // _filePath must be set before the other steps run, because failure messages
                    // and CleanUpFile both read it rather than taking the file as a parameter.
                    _filePath = filename;
                    ImportExportDetails dataToImportDetails = DeserializeImportGroupData(filename);
                    
                    if (dataToImportDetails != null)
                    {
                        ProcessImportedGroupData(dataToImportDetails, type, shellId, eventAggregator);
                    }
                }
            }
            return _failuresResult;
        }

        private IEnumerable<Result> ProcessImportedGroupData(ImportExportDetails dataToImportDetails, JobType jobType, Guid shellId, IEventAggregator eventAggregator)
        {
            var successfulGroups = new List<ImportExportGroup>();

            if (dataToImportDetails != null)
            {
                //This parses the group data for successful representation based on JobType
                foreach (var group in dataToImportDetails.Groups)
                {
                    // Only invoice groups in an ExternalInvoice job are imported; other groups are
                    // left untouched and stay in the file.
                    if(group.Type == ImportExportGroupType.Invoice && jobType == JobType.ExternalInvoice)
                    {
                        if (CreateSystemManagedInvoiceGroup(group, shellId, eventAggregator))
                        {
                            successfulGroups.Add(group);
                        }
                    }
                }

                // Cleanup runs even when no group succeeded, so a file with no Group elements
                // under Groups is still deleted.
                CleanUpFile(successfulGroups);
            }

            return ProcessFailedUpdatesMessage();
        }

        /// <summary>
        /// Turns each message and path pair into a result with HasErrors set, e.g. key X and path
        /// job.xml give "X Error Occured in File: job.xml" followed by a newline; the dictionary is
        /// then cleared so the next file starts empty.
        /// </summary>
        private IEnumerable<Result> ProcessFailedUpdatesMessage()
        {
            //This logic is for detailing the error messages, since only some Groups may fail, we want to
            //seperate error messages by file location and error message reason.
            if(_failedUpdates.Any())
            {
                foreach(var error in _failedUpdates)
                {
                    StringBuilder failedFilesStringBuilder = new StringBuilder();
                    var messageResult = new Result();
                    failedFilesStringBuilder.AppendFormat("{0} Error Occured in File: {1}{2}", error.Key, error.Value, Environment.NewLine);
                    messageResult.ResultMessage = failedFilesStringBuilder.ToString();
                    messageResult.HasErrors = true;
                    _failuresResult.Add(messageResult);
                }
                _failedUpdates.Clear();
            }

            return _failuresResult;
        }

        /// <summary>
        /// Reloads the current file and, for each successful group, removes the first element
        /// anywhere in the document whose ParentReference attribute equals the group's; a null
        /// reference matches only an attribute with an empty value.
        /// </summary>
        private void CleanUpFile(List<ImportExportGroup> nodesToRemove)
        {
            var doc = new XmlDocument();

            try
            {
                doc.Load(_filePath);
                foreach(var node in nodesToRemove)
                {
                    var parentReference = node.ParentReference ?? string.Empty;
                    XmlElement nodeToRemove = doc.SelectNodes("//*[@ParentReference]").OfType<XmlElement>().FirstOrDefault(element => element.GetAttribute("ParentReference") == parentReference);
                    if(nodeToRemove != null)
                    {
                        nodeToRemove.ParentNode.RemoveChild(nodeToRemove);
                    }
                }

                // The count ignores namespaces through local-name() and looks at Group elements
                // directly under any Groups element; if none are left the file is deleted,
                // otherwise the trimmed document is saved back.
                var grps = doc.SelectNodes("//*[local-name()='Groups']/*[local-name()='Group']");
                if(grps.Count == 0)
                {
                    //Success
                    LormeNix.Management.Diagnostics.FileSystemLogger.File.Delete(_filePath);
                    
                }
                else
                {
                    doc.Save(_filePath);
                }
            }
            catch
            {
                //ignored
            }
        }

        #endregion
    }
}
