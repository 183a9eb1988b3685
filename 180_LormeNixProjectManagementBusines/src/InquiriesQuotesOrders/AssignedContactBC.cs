/*
 * Builds new assigned-contact entities that link a contact id to an owner id, an owner type and an
 * optional owner database id, with an optional role. The overload that takes a role calls the
 * basic one and then sets Role, so both give the same ids and owner fields. The parent-type list
 * is the same for every container type.
 */
using System;
using LormeNix.Infrastructure.BC;
using BusinessEntities = LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
  public class AssignedContactBC : RootEntityBC<BusinessEntities.InquiriesQuotesOrders.AssignedContact>
  {
    public static BusinessEntities.InquiriesQuotesOrders.AssignedContact CreateNewAssignedContact(Guid contactId, Guid ownerId, Nullable<long> ownerDbId, BusinessEntities.InquiriesQuotesOrders.OwnerType ownerType, string role)
    {
      // Reusing the four-argument overload keeps the id and owner assignment in one place, so only
      // Role differs between the two results.
      var newAssignedContact = CreateNewAssignedContact(contactId, ownerId, ownerDbId, ownerType);
      newAssignedContact.Role= role;
      return newAssignedContact;
    }

    public static BusinessEntities.InquiriesQuotesOrders.AssignedContact CreateNewAssignedContact(Guid contactId, Guid ownerId, Nullable<long> ownerDbId, BusinessEntities.InquiriesQuotesOrders.OwnerType ownerType)
    {
      // Each call gets a fresh Guid, so two calls with identical arguments still produce two
      // distinct entities.
      BusinessEntities.InquiriesQuotesOrders.AssignedContact newAssignedContact = new BusinessEntities.InquiriesQuotesOrders.AssignedContact(Guid.NewGuid());
      newAssignedContact.ContactsId = contactId;
      newAssignedContact.OwnerId = ownerId;
      // When ownerDbId is null, OwnerDbId is not assigned and keeps whatever value the entity
      // constructor gave it.
      if (ownerDbId != null)
      {
        newAssignedContact.OwnerDbId = (long)ownerDbId;
      }

      newAssignedContact.OwnerType = ownerType;
      return newAssignedContact;
    }

    /// <summary>
    /// The masterContainerType argument is not consulted; OrderTransaction and Structure are
    /// returned every time.
    /// </summary>
    public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
    {
      return new Type[] { typeof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction),
                          typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure) };
    }
  }
}
