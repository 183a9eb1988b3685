/*
 * Gadgets use this interface to open dialogs for a business object's attachments folder, notes on
 * selected entity keys or a discussion thread, passing database, facility and shell ids as each
 * call needs.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;

namespace LormeNix.Fusion.Gadgets.Services
{
    public interface IGadgetsDialogService
    {
        void OpenToAttachmentsFolder(CommonBusinessObjectType? attachmentLevel, BusinessObjectMetadata businessObject, Int64 databaseId);
        void EditNotes(Guid? notePropertyId, BusinessObjectMetadata contextBusinessObject, IEnumerable<EntityKey> selectedKeys, Guid shellId);

        void EditDiscussionThread(BusinessObjectMetadata businessObject, Guid id, Int64 databaseId, Guid facilityId, Guid shellId);
    }
}
