/*
 * Keeps the design, manufacturing and shipping facility relations consistent between an order
 * transaction and its structures. SetTransactionFacilities picks one facility per type, preferring
 * the project facility, and rewrites the transaction's relations.
 * PushTransactionFacilityToStructure copies the transaction's three facility ids onto a structure.
 * OrderTransactionsFacilityDiffers compares the structures' relations of one type with the
 * transaction's own facility for that type. Both writing methods go through
 * AssignFacilityRelations, which replaces the whole relation collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Administration.BusinessLogic.Services
{
    public class FacilityRelationUpdateService
    {
        public void SetTransactionFacilities(OrderTransaction orderTransaction, Facility projectFacility, IEnumerable<Facility> availableFacilities)
        {
            var designId = FindFacilityWithType(projectFacility, availableFacilities, FacilityTypes.Design);
            var manufacturingId = FindFacilityWithType(projectFacility, availableFacilities, FacilityTypes.Manufacturing);
            var shippingId = FindFacilityWithType(projectFacility, availableFacilities, FacilityTypes.Shipping);

            AssignFacilityRelations(designId, manufacturingId, shippingId, orderTransaction.Id, FacilityRelationEntityType.OrderTransaction, orderTransaction.FacilityRelations);
        }

        public void PushTransactionFacilityToStructure(Structure structure, OrderTransaction transaction)
        {
            var designId = transaction.DesignFacilityId;
            var manufacturingId = transaction.ManufacturingFacilityId;
            var shippingId = transaction.ShippingFacilityId;

            AssignFacilityRelations(designId, manufacturingId, shippingId, structure.Id, FacilityRelationEntityType.Structure, structure.FacilityRelations);
        }

        public bool OrderTransactionsFacilityDiffers(OrderTransaction transaction, FacilityTypes type)
        {
            // Collects every relation of the given type across all structures and groups them by
            // facility id, so the number of groups is the number of distinct facilities. The query
            // is deferred, so each of Any, Count and First below runs it again.
            var queryByAllFacilities = from s in transaction.Structures
                                from r in s.FacilityRelations
                                where r.RelationType == type
                                group r by r.FacilityId;

            if (!queryByAllFacilities.Any())
            {
                return false;
            }

            // Example: one structure points at facility A for Design and another at B, giving two
            // groups, so the method returns true without consulting the transaction.
            if (queryByAllFacilities.Count() > 1)
            {
                return true;
            }

            Guid facilityId;
            switch (type)
            {
                case FacilityTypes.Design:
                    facilityId = transaction.DesignFacilityId;
                    break;
                case FacilityTypes.Manufacturing:
                    facilityId = transaction.ManufacturingFacilityId;
                    break;
                case FacilityTypes.Shipping:
                    facilityId = transaction.ShippingFacilityId;
                    break;
                default:
                    // A type other than the three named ones is compared against Guid.Empty.
                    facilityId = Guid.Empty;
                    break;
            }

            // Exactly one facility is used at this point; it counts as differing only if it is not
            // the transaction's own facility for this type.
            return queryByAllFacilities.First().Key != facilityId;
        }

        private void AssignFacilityRelations(Guid designId, Guid manufacturingId, Guid shippingId, Guid entityId, FacilityRelationEntityType facilityRelationEntityType, ICollection<FacilityRelation> facilityRelations)
        {
            // Clearing first means the collection ends with exactly three relations, one per type,
            // even when the same facility id fills several roles.
            facilityRelations.Clear();
            facilityRelations.Add(new FacilityRelation(designId, entityId, facilityRelationEntityType, FacilityTypes.Design));
            facilityRelations.Add(new FacilityRelation(manufacturingId, entityId, facilityRelationEntityType, FacilityTypes.Manufacturing));
            facilityRelations.Add(new FacilityRelation(shippingId, entityId, facilityRelationEntityType, FacilityTypes.Shipping));
        }

        private Guid FindFacilityWithType(Facility projectFacility, IEnumerable<Facility> availableFacilities, FacilityTypes facilityTypes)
        {
            // The project facility is placed ahead of the others, so it wins whenever its
            // ProductType includes the requested flag. Otherwise the first available facility with
            // that flag is used, and if there is none the project facility's id is the fallback.
            var facilityIdQuery =
                new[] { projectFacility }.Concat(availableFacilities).Where(facility => facility.ProductType.HasFlag(facilityTypes))
                    .Select(facility => facility.Id);
            return facilityIdQuery.DefaultIfEmpty(projectFacility.Id).First();
        }
    }
}
