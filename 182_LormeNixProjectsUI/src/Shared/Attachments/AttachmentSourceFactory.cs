/*
 * Picks the attachments source for an attachable object. It returns a NullSource when either
 * argument is null or nothing matches. Otherwise it takes the builder registered for the object's
 * exact runtime type. Failing that, it uses a generic source when the object implements
 * IGenericSourceFileAttachable. The dictionary lookup runs first, so a registered type wins over
 * the interface check. Transaction and structure builders look up their owning records through
 * manager BCs before constructing the source.
 */
using System.Collections.Generic;
using System;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.Management.Diagnostics;

namespace LormeNix.Projects.UI.Shared.Attachments
{
    internal class AttachmentSourceFactory
    {
        public static IAttachmentsSource Create(IFileAttachable attachable, AttachmentPathUpdater updater)
        {
            Log.Debug($"{nameof(AttachmentSourceFactory)}.{nameof(Create)}|start|");
            // This is the default result, kept when attachable or updater is null or when neither
            // rule below matches, so Create never returns null.
            AttachmentsSource source = new NullSource(updater);
            if (attachable != null && updater != null)
            {
                Func<IFileAttachable, AttachmentPathUpdater, AttachmentsSource> constructor;
                // The key is GetType(), the exact runtime type, so a subclass of a registered type
                // is not found here and falls through to the interface check.
                if (_constructors.TryGetValue(attachable.GetType(), out constructor))
                {
                    source = constructor(attachable, updater);
                }
                else if (attachable is IGenericSourceFileAttachable)
                {
                    source = new GenericAttachmentSource(updater, (IGenericSourceFileAttachable)attachable);
                }
            }
            Log.Debug($"{nameof(AttachmentSourceFactory)}.{nameof(Create)}|finish|");
            return source;
        }

        /// <summary>
        /// The static map is shared by all calls and built once when the type initializes. Each
        /// entry casts the attachable to its key type before using it.
        /// </summary>
        private static Dictionary<System.Type, Func<IFileAttachable, AttachmentPathUpdater, AttachmentsSource>> _constructors = new Dictionary<System.Type, Func<IFileAttachable, AttachmentPathUpdater, AttachmentsSource>>()
        {
            {
                typeof(Project), (attachable, updater) =>
                {
                    return new ProjectSource(updater, (Project)attachable);
                }
            },{
                typeof(OrderTransaction), (attachable, updater) =>
                {
                    OrderTransaction transaction = (OrderTransaction)attachable;
                    Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().GetProjectByOrderTransaction(transaction);
                    return new TransactionSource(updater, transaction, project);
                }
            },{
                typeof(ProjectManagement.BusinessEntities.ProductItemStructures.Structure), (attachable, updater) =>
                {
                    ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure = (ProjectManagement.BusinessEntities.ProductItemStructures.Structure)attachable;
                    // The structure builder needs its transaction first, because the project is
                    // then looked up from that transaction.
                    OrderTransaction transaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetOrderTransactionByStructure(structure);
                    Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().GetProjectByOrderTransaction(transaction);
                    return new StructureSource(updater, transaction, project, structure);
                }
            }
        };
    }
}
