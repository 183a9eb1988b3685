using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using IWshRuntimeLibrary;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SingleEntityBlockComponent;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Attachments;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.Integration.Enums;
using LormeNix.Management.Integration.Metadata;
using LormeNix.Management.Utilities;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.Integration;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using TrackingPointLevel = LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType;
using UploadTrackingPointLevel = LormeNix.ManagementApp.Interfaces.FacilityData.TrackingPointLevel;

namespace LormeNix.Management.Integration.JobCreation
{
    /// <summary>
    /// Class that exposes management methods that can be used by production sofware like winTruss.
    /// </summary>
    public sealed partial class ManagementJobIntegrationAPI : BaseManagementAPI, IManagementJobIntegrationAPI
    {
        /// <summary>
        /// Returns the starting order statuses configured in the plant's order-transaction status
        /// block.
        /// </summary>
        public IEnumerable<OrderTransactionStatusData> GetActiveTransactionStatusData(Guid facilityId)
        {
            var results = new List<OrderTransactionStatusData>();
            var facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId);

            // An unknown plant gives an empty list rather than an error.
            if (facility == null)
            {
                return results;
            }

            var block = ConfigurationBlockManagerBC.Instance.GetBlock<OTStatusConfigurationBlockElement>(facility);

            var entites = new List<BaseEntity>();

            // All transaction statuses and this block's details are loaded into the models first,
            // so that detail.TransactionStatus below resolves from memory.
            foreach (var old in ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>().GetAllItems())
            {
                entites.Add(old);
            }

            var tpStatusDetails = _transactionStatusBlockDetailManagerBC.GetTransactionStatusBlockDetails(block);
            foreach (var old in tpStatusDetails)
            {
                entites.Add(old);
            }

            RefreshModels(entites);

            // by calling refresh here, we make certain that all the entities have been
            // retrieved that are needed to guarantee that no gets of the various ovjects
            //will try to refresh asychronously somewhere down the line
            _syncManager.RefreshCollection(ManagerBCHelper.CreateEntityCollectionFillInfo<ConfigurationBlock, TransactionStatusBlockDetail>((ConfigurationBlock)block, tpStatusDetails.ToList()));

            foreach (var detail in tpStatusDetails)
            {
                // Only details that are both active and marked as initial are returned as starting
                // statuses.
                if (detail.IsActive && detail.IsInitialStatus)
                {
                    var orderTransaction = new OrderTransactionStatusData()
                    {
                        StatusId = detail.TransactionStatusId,
                        StatusName = detail.TransactionStatus.StatusName
                    };

                    results.Add(orderTransaction);
                }
            }

            return results;
        }

        /// <summary>
        /// Returns a list of Project Jobs for the specified parameters
        /// </summary>
        public IEnumerable<ProjectData> GetJobPrototypeDataList(Guid? facilityId, Guid? statusId, Guid? customerId, string projectReference)
        {
            // Guid.Empty and blank references are turned into null so the lookup treats them as
            // "no filter" rather than matching an empty value.
            if ((facilityId == Guid.Empty))
            {
                facilityId = null;
            }
            if ((statusId == Guid.Empty))
            {
                statusId = null;
            }
            if ((customerId == Guid.Empty))
            {
                customerId = null;
            }
            if (string.IsNullOrWhiteSpace(projectReference))
            {
                projectReference = null;
            }

            var jobs = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<ProjectData>, JobCreationBC>(JobCreationBC.CustomFunction.GetJobPrototypeByFacilityId, facilityId, customerId, statusId, projectReference);

            if (jobs.Any())
            {
                foreach (var job in jobs)
                {
                    GetJobInfo(job);
                }

                // We need to group by project reference again so we can group the order transactions that were
                // generated together under one job
                var groupedJobs = jobs.GroupBy(j => j.ProjectReference)
                                        .ToDictionary(j => j.Key, j => j.AsEnumerable());
                var finalResult = new List<ProjectData>();

                foreach (var projectJobs in groupedJobs.Values)
                {
                    if (projectJobs.Any())
                    {
                        var firstJob = projectJobs.First();
                        finalResult.Add(firstJob);
                        if (projectJobs.Count() > 1)
                        {
                            // We have multiple order transactions in this job
                            // We need to add all the order transactions from the previous jobs
                            var orderTransactionList = firstJob.OrderTransactions.ToList();
                            foreach (var projectJob in projectJobs.Where(j => j != firstJob))
                            {
                                orderTransactionList.AddRange(projectJob.OrderTransactions);
                            }

                            // Only the first job of each group is kept and mutated. The other rows
                            // are dropped after their transactions are copied in.
                            firstJob.OrderTransactions = orderTransactionList.ToArray();
                        }
                    }
                }

                // The merged result is sorted by project reference, but the empty case returns the
                // source sequence unsorted.
                return finalResult.OrderBy(j => j.ProjectReference);
            }

            return jobs;
        }

        /// <summary>
        /// Returns the Project Job for the specified transaction id.
        /// </summary>
        public ProjectData GetJobPrototypeData(long transactionId)
        {
            var jobData = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<ProjectData, JobCreationBC>(JobCreationBC.CustomFunction.GetJobPrototypeByTransactionId, transactionId);
            // GetJobInfo receives the result as is. No null check is made when the transaction id
            // matches nothing.
            GetJobInfo(jobData);

            return jobData;
        }

        /// <summary>
        /// Creates (attaches) the attachment to the specified owner.
        /// </summary>
        /// <param name="attachmentData"><see cref="AttachmentData"/> structure that indentifies the attachment and owner data.</param>
        /// <returns><see cref="Result"/> that indicates if operation was a success or it failed (along with reason).</returns>
        public Result CreateAttachment(AttachmentData attachmentData)
        {
            ResultHelper.WriteSuiteLoggerInfo(attachmentData);
            string fileName;
            string fileExtension;
            string targetAttachmentPath;

            Result result = CheckAttachmentData(attachmentData,
                                                true,
                                                out fileName,
                                                out fileExtension,
                                                out targetAttachmentPath);

            if (!result.HasErrors)
            {
                // Only the file name part of the incoming path is kept, so the copy always lands
                // inside the owner's attachment folder.
                string targetFilePath = Path.Combine(targetAttachmentPath, Path.GetFileName(attachmentData.FileName));

                int index = 1;

                // The first clash moves straight to index 2, so names go "report.pdf", "report
                // (2).pdf", "report (3).pdf". The probe and write are separate steps, so a file
                // created in between would be overwritten.
                while (FileSystemLogger.File.Exists(targetFilePath, "CreateAttachment"))
                {
                    index++;
                    targetFilePath = Path.Combine(targetAttachmentPath, fileName + " (" + index.ToString() + ")" + fileExtension);
                }

                try
                {
                    FileSystemLogger.File.WriteAllBytes(targetFilePath, attachmentData.Content, "CreateAttachment");
                }
                catch (Exception ex)
                {
                    // A write failure is turned into an error Result instead of propagating to the
                    // caller.
                    return ResultHelper.CreateErrorMessage(ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Creates a shortcut attachment to the referenced file.
        /// </summary>
        /// <param name="attachmentData"><see cref="AttachmentData"/> structure that indentifies the attachment and owner data.</param>
        /// <returns><see cref="Result"/> that indicates if operation was a success or it failed (along with reason).</returns>
        public Result CreateAttachmentLink(AttachmentData attachmentData)
        {
            ResultHelper.WriteSuiteLoggerInfo(attachmentData);
            string fileName;
            string fileExtension;
            string targetAttachmentPath;

            Result result = CheckAttachmentData(attachmentData,
                                                false,
                                                out fileName,
                                                out fileExtension,
                                                out targetAttachmentPath);

            if (!result.HasErrors)
            {
                // The shortcut name has no clash probing. Linking two sources with the same base
                // name reuses one .lnk path and saves over the earlier link.
                string lnkFilePath = Path.Combine(targetAttachmentPath, fileName + " - Shortcut.lnk");

                WshShell shell = new WshShell();
                IWshShortcut link = shell.CreateShortcut(lnkFilePath) as IWshShortcut;
                // The cast fails to null for a non-.lnk path, and then nothing is saved while the
                // Result still reports success.
                if (link != null)
                {
                    link.TargetPath = attachmentData.FileName;
                    link.WindowStyle = (int)ProcessWindowStyle.Normal;
                    link.WorkingDirectory = targetAttachmentPath;
                    link.Arguments = attachmentData.FileName;
                    link.Save();
                }
            }

            return result;
        }
        /// <summary>
        /// Gets the Attachment items for the specified owner.
        /// </summary>
        /// <param name="attachmentData"><see cref="AttachmentData"/> structure that indentifies the owner data.</param>
        /// <param name="result"><see cref="Result"/> that indicates if operation was a success or it failed (along with reason).</param>
        /// <param name="rootPath">The attachment folder of the owner.</param>
        /// <returns>IEnumerable of attachment info objects <see cref="AttachmentItem"/>.</returns>
        public IEnumerable<AttachmentItem> GetAttachments(AttachmentData attachmentData, out Result result, out string rootPath)
        {
            ResultHelper.WriteSuiteLoggerInfo(attachmentData);
            result = GetAttachmentPath("GetAttachments", attachmentData.OwnerType, attachmentData.OwnerDbId, out rootPath);
            var attachmentsList = new List<AttachmentItem>();
            if (!result.HasErrors)
            {
                AttachmentApiHelper attachmentApiHelper = new AttachmentApiHelper();
                attachmentsList = attachmentApiHelper.GetAttachmentsFromRootPath(rootPath);

                // Shortcuts are reported only through GetAttachmentLinks, so they are removed from
                // the plain attachment list.
                RemoveAllShortcuts(attachmentsList);
            }
            return attachmentsList;
        }

        // Left out of the build: an older copy of RemoveAllShortcuts and GetAllShortcuts, written
        // against AttachmentItem.ItemPath and AttachmentLinkItem.Link, which the attachment types
        // no longer have; ManagementJobIntegrationAPI.EntityHelpers.cs holds the copies that are built.
#if OLDER_ATTACHMENT_SHORTCUT_HELPERS
        static void RemoveAllShortcuts(List<AttachmentItem> attachmentItems)
        {
            int index = 0;
            // The index is advanced only when nothing is removed, because RemoveAt shifts the next
            // item into the current slot.
            while (index < attachmentItems.Count)
            {
                // The extension is lowercased so ".LNK" also matches. ToLower uses the current
                // culture.
                if (Path.GetExtension(attachmentItems[index].ItemPath).ToLower() == ".lnk")
                {
                    attachmentItems.RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }
        }

        static List<AttachmentLinkItem> GetAllShortcuts(List<AttachmentItem> attachmentItems, WshShell wshShell)
        {
            var attachmentLinkItems = new List<AttachmentLinkItem>();

            foreach (var attachmentItem in attachmentItems)
            {
                if (Path.GetExtension(attachmentItem.ItemPath).ToLower() == ".lnk")
                {
                    // CreateShortcut on an existing .lnk path loads it, which is how TargetPath is
                    // read back.
                    IWshShortcut shortcut = wshShell.CreateShortcut(attachmentItem.ItemPath) as IWshShortcut;
                    if (shortcut != null)
                    {
                        AttachmentLinkItem attachmentLinkItem = new AttachmentLinkItem();
                        attachmentLinkItem.Name = Path.GetFileNameWithoutExtension(attachmentItem.Name);
                        attachmentLinkItem.Link = shortcut.TargetPath;
                        attachmentLinkItems.Add(attachmentLinkItem);
                    }
                }
            }

            return attachmentLinkItems;
        }

#endif

        /// <summary>
        /// Gets the Attachment link items for the specified owner.
        /// </summary>
        /// <param name="attachmentData"><see cref="AttachmentData"/> structure that indentifies the owner data.</param>
        /// <param name="result"><see cref="Result"/> that indicates if operation was a success or it failed (along with reason).</param>
        /// <param name="rootPath">The attachment folder of the owner.</param>
        /// <returns>IEnumerable of attachment link info objects <see cref="AttachmentLinkItem"/>.</returns>
        public IEnumerable<AttachmentLinkItem> GetAttachmentLinks(AttachmentData attachmentData, out Result result, out string rootPath)
        {
            ResultHelper.WriteSuiteLoggerInfo(attachmentData);
            result = GetAttachmentPath("GetAttachmentLinks", attachmentData.OwnerType, attachmentData.OwnerDbId, out rootPath);
            var attachmentLinkItems = new List<AttachmentLinkItem>();
            if (!result.HasErrors)
            {
                AttachmentApiHelper attachmentApiHelper = new AttachmentApiHelper();
                var attachmentsList = attachmentApiHelper.GetAttachmentsFromRootPath(rootPath);

                WshShell wshShell = new WshShell();
                attachmentLinkItems = GetAllShortcuts(attachmentsList, wshShell);
            }
            return attachmentLinkItems;
        }

        /// <summary>
        /// Gets all of the TrackingPointDefinitions used for tracking points that are visible for the specified level.
        /// </summary>
        /// <param name="facilityId">The Id of the facility where tracking points will be generated.</param>
        /// <returns>A collection of TrackingPointDefinitions that are associated to the specified level.</returns>
        public IEnumerable<TrackingPointConfigurationData> GetTrackingPointConfigurations(Guid facilityId, UploadTrackingPointLevel trackingPointLevel)
        {
            var trackingPointContext = Tuple.Create(facilityId, trackingPointLevel);
            // Cache entries are keyed by the plant and level pair, so each combination is
            // refreshed and served independently.
            if (CacheRefreshers.Instance.TrackingPointConfigurations.NeedsRefresh(trackingPointContext))
            {
                CacheRefreshers.Instance.TrackingPointConfigurations.Refresh(trackingPointContext, () => GetTrackingPointConfigurations_Worker(trackingPointContext.Item1, trackingPointContext.Item2), false);
            }
            return CacheRefreshers.Instance.TrackingPointConfigurations.Current(trackingPointContext);
        }

        IList<TrackingPointConfigurationData> GetTrackingPointConfigurations_Worker(Guid facilityId, UploadTrackingPointLevel trackingPointLevel)
        {
            var results = new List<TrackingPointConfigurationData>();

            var objectType = TrackingPointLevelToBusinessObjectType(trackingPointLevel);

            // A level with no matching business object type yields an empty list, which is then
            // cached like any other result.
            if (!objectType.HasValue)
            {
                return results;
            }

            var facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId);

            if (facility == null)
            {
                return results;
            }

            // Refresh this organization and all of its nested Configuration Blocks
            var refreshTypes = new[]
                               {
                                   typeof(IConfigurationBlock),
                                   typeof(IOrganization),
                               };
            // The plant and its nested configuration blocks are refreshed from the sync service
            // and copied onto the local facility before the definitions are read, so current
            // settings are used.
            var entityCache = EntityCacheFactory.Instance.GetCache(facility.GetType());
            var orgCommunicationEntity = entityCache.GetValue(facility.Id);
            if (orgCommunicationEntity != null)
            {
                _syncManager.AdminRefreshEntityEx(orgCommunicationEntity, false, refreshTypes, null);
                ManagerBCHelper.DeepCopy(orgCommunicationEntity, facility, entityCache);
            }
            var trackingPoints = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, ProjectManagement.BusinessEntities.TrackingPoints.TrackingPoint>().GetActiveTrackingPointDefinitionsForLevel(objectType.Value, facility);

            var groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionGroupManagerBC, TrackingPointDefinitionGroup>();
            foreach (var trackingPoint in trackingPoints)
            {
                // A definition with no group found still gets listed, with an empty group name.
                string groupName = string.Empty;
                var trackingPointGroup = groupManagerBC.Get(trackingPoint.TrackingPointDefinitionGroupId);
                if (trackingPointGroup != null)
                {
                    // Group names go at most two levels deep, written as "Parent\Child". Deeper
                    // ancestors are not included.
                    if (trackingPointGroup.Parent == null)
                    {
                        groupName = trackingPointGroup.Name;
                    }
                    else
                    {
                        groupName = trackingPointGroup.Parent.Name + @"\" + trackingPointGroup.Name;
                    }
                }
                var trackingPointData = new TrackingPointConfigurationData()
                                        {
                                            TrackingPointConfigurationId = trackingPoint.Id,
                                            Name = trackingPoint.Name,
                                            GroupName = groupName,
                                            TrackingPointLevel = trackingPointLevel,
                                        };
                results.Add(trackingPointData);
            }
            return results;
        }

        private Guid GetFacilityIdFromUDV(UserDefinedValue udv)
        {
            Guid facilityId = Guid.Empty;

            Dictionary<long, Guid> ownerDbIdToFacilityId;
            // Results are memoized per owner type and owner id, so each record costs one database
            // call for the lifetime of this instance. A hit returns here without querying.
            if (_facilityIdByOwnerTypeAndId.TryGetValue(udv.OwnerType, out ownerDbIdToFacilityId) && ownerDbIdToFacilityId.TryGetValue(udv.OwnerDbId, out facilityId))
            {
                return facilityId;
            }

            if (udv.OwnerType == UserDefinedValueOwnerType.Project)
            {
                facilityId = (Guid)TransactionManager.DefaultInstance.ExecuteCustomFunction(ProjectBC.CustomFunction.GetOwnerFacilityId, typeof(Project), udv.OwnerDbId);
                // The inner dictionary is created lazily. When the outer lookup failed,
                // TryGetValue left it null, and this type is registered once here.
                if (ownerDbIdToFacilityId == null)
                {
                    ownerDbIdToFacilityId = new Dictionary<long, Guid>();
                    _facilityIdByOwnerTypeAndId.Add(UserDefinedValueOwnerType.Project, ownerDbIdToFacilityId);
                }
            }
            else if (udv.OwnerType == UserDefinedValueOwnerType.OrderTransaction)
            {
                facilityId = (Guid)TransactionManager.DefaultInstance.ExecuteCustomFunction(OrderTransactionBC.CustomFunction.GetOwnerFacilityId, typeof(OrderTransaction), udv.OwnerDbId);
                if (ownerDbIdToFacilityId == null)
                {
                    ownerDbIdToFacilityId = new Dictionary<long, Guid>();
                    _facilityIdByOwnerTypeAndId.Add(UserDefinedValueOwnerType.OrderTransaction, ownerDbIdToFacilityId);
                }
            }
            else if (udv.OwnerType == UserDefinedValueOwnerType.Structure)
            {
                facilityId = (Guid)TransactionManager.DefaultInstance.ExecuteCustomFunction(StructureBC.CustomFunction.GetOwnerFacilityId, typeof(Structure), udv.OwnerDbId);
                if (ownerDbIdToFacilityId == null)
                {
                    ownerDbIdToFacilityId = new Dictionary<long, Guid>();
                    _facilityIdByOwnerTypeAndId.Add(UserDefinedValueOwnerType.Structure, ownerDbIdToFacilityId);
                }
            }

            // Only owner types Project, OrderTransaction and Structure get an inner dictionary, so
            // other owner types return Guid.Empty and are never cached. An empty id is never
            // cached either, so a lookup that found no plant is retried on the next call.
            if ((facilityId != Guid.Empty) && (ownerDbIdToFacilityId != null))
            {
                // This is Add, not an indexer set, which is safe only because a prior TryGetValue
                // miss for this key was established at the top of the method.
                ownerDbIdToFacilityId.Add(udv.OwnerDbId, facilityId);
            }

            return facilityId;
        }
    }
}
