/*
 * Loads the entity that owns a set of file attachments and lists that entity's attachment folder
 * tree for a user. The entity is a structure, an order transaction, a project or a group's parent
 * structure, chosen by a metadata id, and it can move up to a parent transaction or project.
 * GetAttachments resolves the owner through GetAttachable and checks the user's Update privilege
 * before walking the folder. For structures it also works out, from the lock on the owning
 * transaction, whether the user may check the structure out or in. The remaining methods read or
 * write one file's bytes by path, or list any folder path.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ManagementApp.Interfaces.Attachments;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using LormeNix.Admin.UI.Shared.Attachments;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Common.BusinessEntities;
using LormeNix.Projects.UI.Shared;
using LormeNix.Management.Common.UI;
using LormeNix.Common.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Management.Integration.Metadata
{
    internal sealed class AttachmentApiHelper
    {
        private IDataContext _dataContext = DataContextBuilder.DefaultContext;

        /// <summary>
        /// All out values are reset first, so an owner that cannot be resolved yields an empty
        /// list, a null rootPath and all flags false. A failed attachment permission check sets
        /// error but does not skip the check-out and check-in evaluation below.
        /// </summary>
        internal List<AttachmentItem> GetAttachments(Guid userId, Guid ownerId, long ownerDbId, Guid metadataId, out string rootPath, out string error, out bool canCheckOut, out bool canCheckIn, out bool isStructureCheckedOut, Guid? parentBOMDId)
        {
            rootPath = null;
            error = null;
            canCheckOut = false;
            canCheckIn = false;
            isStructureCheckedOut = false;
            List<AttachmentItem> items = new List<AttachmentItem>();
            // This is null for an unrecognised metadata id, or for a group that is neither a
            // structure delivery group nor a structure production group.
            IFileAttachable attachable = GetAttachable(ownerId, ownerDbId, metadataId, parentBOMDId);
            if (attachable != null)
            {
                //verify user has appropriate permission
                if (!UserHasAttachmentPermission(userId, attachable))
                {
                    error = Resource.InvalidPermission;
                }
                else
                {
                    //Get Attachments from file system
                    rootPath = attachable.AttachmentPath.FullPath;
                    // When the owner has no attachment path, no folder listing is built, but
                    // rootPath is still returned as read.
                    if (!string.IsNullOrWhiteSpace(rootPath))
                    {
                        DirectoryInfoItem rootDir = AttachmentPathUpdater.CreateRootDirectoryInfo(attachable, new ExtensionInfoManager());
                        items.AddRange(GetAttachmentInfos(rootDir));
                    }
                }

                //Get Structure Info
                Structure structure = attachable as Structure;
                // Check-out and check-in depend on the ManageStructures privilege, not on the
                // attachment privilege tested above.
                if (structure != null && UserHasCheckOutCheckInPermission(userId, structure))
                {
                    // The user's login name is needed because lock ownership is compared by login
                    // name, ignoring case.
                    RootEntityManagerBC<User, UserManagerBC> userBC = (RootEntityManagerBC<User, UserManagerBC>)ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
                    User user = userBC.Get(userId);
                    canCheckOut = CanCheckOutStructure(user.UserName, structure);
                    // Check-in is only evaluated when check-out is refused, so canCheckOut and
                    // canCheckIn are never both true.
                    if (!canCheckOut)
                    {
                        canCheckIn = CanCheckInStructure(user.UserName, structure, out isStructureCheckedOut);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Builds the folder tree directly from the given path, without resolving an owner entity
        /// or checking privileges.
        /// </summary>
        internal List<AttachmentItem> GetAttachmentsFromRootPath(string rootPath)
        {
            DirectoryInfoItem rootDir = AttachmentPathUpdater.CreateRootDirectoryInfo(rootPath, new ExtensionInfoManager());
            return GetAttachmentInfos(rootDir);
        }

        /// <summary>
        /// Each attachable type is checked against its own attachment permission, scoped by the
        /// parent permission id that its manager reports. Any other attachable type keeps
        /// Privilege.None and yields false.
        /// </summary>
        private bool UserHasAttachmentPermission(Guid userId, IFileAttachable attachable)
        {
            Privilege privilege = Privilege.None;
            Structure structure = attachable as Structure;
            if (structure != null)
            {
                StructureManagerBC structureBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
                Guid? parentPermission;
                structureBC.GetPermission(structure, out parentPermission);
                privilege = SecurityLogicAPI.GetUserPrivilege(userId, ProjectManagementPermission.StructureAttachments, parentPermission);
            }
            else
            {
                OrderTransaction transaction = attachable as OrderTransaction;
                if (transaction != null)
                {
                    OrderTransactionManagerBC transactionBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                    Guid? parentPermission;
                    transactionBC.GetPermission(transaction, out parentPermission);
                    privilege = SecurityLogicAPI.GetUserPrivilege(userId, ProjectManagementPermission.OrderTransactionAttachments, parentPermission);
                }
                else
                {
                    LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project project = attachable as LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project;
                    if (project != null)
                    {
                        ProjectManagerBC projectBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project>();
                        Guid? parentPermission;
                        projectBC.GetPermission(project, out parentPermission);
                        privilege = SecurityLogicAPI.GetUserPrivilege(userId, ProjectManagementPermission.ProjectAttachments, parentPermission);
                    }
                }

            }
            // Only the Update flag counts; a privilege that grants reading alone returns false.
            return privilege.HasFlag(Privilege.Update);
        }

        private bool UserHasCheckOutCheckInPermission(Guid userId, Structure structure)
        {
            StructureManagerBC structureBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            Guid? parentPermission;
            structureBC.GetPermission(structure, out parentPermission);
            Privilege privilege = SecurityLogicAPI.GetUserPrivilege(userId, ProjectManagementPermission.ManageStructures, parentPermission);
            return privilege.HasFlag(Privilege.Update);
        }

        /// <summary>
        /// Linked, archived or purged structures are never checked out. The lock is looked up by
        /// the owning transaction's id. Check-out is allowed when there is no lock, or when the
        /// lock is an edit lock (not a checkout lock or export lock) held by this user. For
        /// example, an edit lock owned by "a.user" allows "A.User", but refuses any other user. A
        /// checkout lock refuses everyone.
        /// </summary>
        internal static bool CanCheckOutStructure(string userName, Structure structure)
        {
            if (structure.IsLinked || structure.IsArchived || structure.IsPurged)
                return false;

            EntityLock entityLock = LockHelper.GetEntityLock(new List<Guid>() { structure.TransactionsId });
            return entityLock == null || (entityLock.IsEditLock && !entityLock.IsCheckoutLock && !entityLock.IsExportLock && string.Compare(entityLock.LockOwnerLoginName, userName, true) == 0);
        }

        /// <summary>
        /// Only a checkout lock can lead to check-in. isStructureCheckedOut reports the structure
        /// manager's answer even when check-in is refused; without a checkout lock it stays false.
        /// </summary>
        internal static bool CanCheckInStructure(string userName, Structure structure, out bool isStructureCheckedOut)
        {
            isStructureCheckedOut = false;
            if (structure.IsLinked || structure.IsArchived || structure.IsPurged)
                return false;

            EntityLock entityLock = LockHelper.GetEntityLock(new List<Guid>() { structure.TransactionsId });
            if (entityLock != null && entityLock.IsCheckoutLock)
            {
                isStructureCheckedOut = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().IsStructureCheckedOut(structure, true);
                // Check-in needs three things: the structure is checked out, the lock belongs to
                // this user ignoring case, and the lock's checkout folder no longer exists on
                // disk.
                return isStructureCheckedOut && string.Compare(entityLock.LockOwnerLoginName, userName, true) == 0 && !FileSystemLogger.Directory.Exists(entityLock.LockCheckoutPath);
            }

            return false;
        }

        internal byte[] GetAttachment(Guid userId, Guid ownerId, long ownerDbId, string path)
        {
            byte[] content = FileApiHelper.GetFileContents(path);
            return content;
        }

        /// <summary>
        /// Creates the parent folder when it is missing, then writes the bytes, replacing any
        /// existing file. Any exception is swallowed and reported as false.
        /// </summary>
        internal bool UploadAttachment(Guid userId, Guid ownerId, long ownerDbId, string path, byte[] content)
        {
            try
            {
                string folderPath = System.IO.Path.GetDirectoryName(path);
                if (!FileSystemLogger.Directory.Exists(folderPath))
                    FileSystemLogger.Directory.CreateDirectory(folderPath);
                FileSystemLogger.File.WriteAllBytes(path, content);

                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Picks the owner by metadata id. Transactions and projects are loaded by database id
        /// alone; a group resolves to its parent structure. Then, when parentBOMDId names a
        /// different business object, the result moves up. For example, with metadataId Structure
        /// and parentBOMDId Project, the structure's TransactionsDbId loads its transaction, and
        /// that transaction's ProjectDbId loads the project that is returned.
        /// </summary>
        private IFileAttachable GetAttachable(Guid ownerId, long ownerDbId, Guid metadataId, Guid? parentBOMDId)
        {
            IFileAttachable returnValue = null;
            // Both managers are fetched up front because the metadata dispatch and the move up to
            // a parent both use them.
            OrderTransactionManagerBC transactionBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            ProjectManagerBC projectBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project>();
            if (metadataId == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectStructure)
            {
                returnValue = GetStructure(ownerId, ownerDbId);
            }
            else if (metadataId == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectOrderTransaction)
            {
                returnValue = GetOwnerAsAttachable(transactionBC, ownerDbId);
            }
            else if (metadataId == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectProject)
            {
                returnValue = GetOwnerAsAttachable(projectBC, ownerDbId);
            }
            else if (metadataId == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectDeliveryGroup ||
                metadataId == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectProductionGroup)
            {
                RootEntityManagerBC<Group, GroupManagerBC> groupBC = (RootEntityManagerBC<Group, GroupManagerBC>)ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
                Group group = groupBC.Get(ownerId, ownerDbId);
                if (group.GroupType == GroupType.StructureDeliveryGroup || group.GroupType == GroupType.StructureProductionGroup)
                {
                    returnValue = GetStructure(group.ParentId, group.ParentDbId);
                }
            }
            // The move up is skipped when no parent id is given, when it is Guid.Empty, or when it
            // equals metadataId. A project found directly is never replaced.
            if (parentBOMDId.HasValue && parentBOMDId != Guid.Empty && parentBOMDId != metadataId)
            {
                Structure structureReturn = returnValue as Structure;
                if (structureReturn != null)
                {
                    if (parentBOMDId == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectOrderTransaction)
                    {
                        returnValue = GetOwnerAsAttachable(transactionBC, structureReturn.TransactionsDbId);
                    }
                    // Going from a structure to its project reloads the owning transaction to read
                    // its ProjectDbId.
                    if (parentBOMDId == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectProject)
                    {
                        returnValue = GetOwnerAsAttachable(projectBC, ((OrderTransaction)GetOwnerAsAttachable(transactionBC, structureReturn.TransactionsDbId)).ProjectDbId);
                    }
                }
                else
                {
                    OrderTransaction transactionReturn = returnValue as OrderTransaction;
                    if (transactionReturn != null)
                    {
                        if (parentBOMDId == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectProject)
                        {
                            returnValue = GetOwnerAsAttachable(projectBC, transactionReturn.ProjectDbId);
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Passing Guid.Empty makes the lookup rely on the database id. An entity that does not
        /// implement IFileAttachable becomes null.
        /// </summary>
        private IFileAttachable GetOwnerAsAttachable(IRootEntityManagerBC managerBC, long ownerDbId)
        {
            return managerBC.Get(Guid.Empty, ownerDbId) as IFileAttachable;
        }

        /// <summary>
        /// Finds the owning transaction's id pair from the structure's database id and type name,
        /// then loads that transaction by its database id. The structure is matched by Guid among
        /// the transaction's structures. The result is null when there is no pair, no transaction
        /// or no matching structure.
        /// </summary>
        internal static Structure GetStructure(Guid structureId, long structureDbId)
        {
            Structure structure = null;
            OrderTransactionManagerBC transactionBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            KeyValuePair<Guid, long>? transactionPair = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(structureDbId, typeof(Structure).Name);
            if (transactionPair != null)
            {
                OrderTransaction transaction = ((RootEntityManagerBC<OrderTransaction, OrderTransactionManagerBC>)transactionBC).Get(Guid.Empty, transactionPair.Value.Value);
                if (transaction != null)
                {
                    structure = transaction.Structures.FirstOrDefault(s => s.Id == structureId);
                }
            }

            return structure;
        }

        /// <summary>
        /// Recursively turns the folder listing into AttachmentItems, so nesting depth follows the
        /// folder depth. A null folder gives an empty list, and entries that are neither
        /// directories nor files are skipped.
        /// </summary>
        private List<AttachmentItem> GetAttachmentInfos(DirectoryInfoItem dirInfoItem)
        {
            List<AttachmentItem> items = new List<AttachmentItem>();
            if (dirInfoItem != null)
            {
                foreach (IFileSystemInfoItem dir in dirInfoItem.DirectoryListing)
                {
                    DirectoryInfoItem itemDir = dir as DirectoryInfoItem;
                    if (itemDir != null)
                    {
                        items.Add(new AttachmentItem()
                        {
                            FullPath = dir.FullName,
                            Name = dir.Name,
                            IsDirectory = true,
                            TypeDescription = dir.TypeDescription,
                            Children = GetAttachmentInfos(itemDir).ToArray()
                        });
                    }
                    else
                    {
                        FileInfoItem file = dir as FileInfoItem;
                        if (file != null)
                        {
                            // The size stays 0 if reading the file length throws, so one
                            // unreadable file does not stop the listing.
                            long fileSize = 0;
                            try
                            {
                                fileSize = new FileInfo(dir.FullName).LengthLogged();
                            }
                            catch { }
                            items.Add(new AttachmentItem()
                            {
                                FullPath = dir.FullName,
                                Name = dir.Name,
                                IsDirectory = false,
                                TypeDescription = dir.TypeDescription,
                                Size = fileSize
                            });
                        }
                    }
                }
            }
            return items;
        }
    }
}
