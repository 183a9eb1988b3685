/*
 * Checks the structure data and structure references supplied for job creation, and returns an
 * error Result at the first rule broken or an empty Result when all pass. VerifyStructureData
 * checks every structure against three things: the facility list the caller passes in, the
 * facility type flags, and the structure-category selection list, which is read once through the
 * injected provider. VerifyStructureReference requires a reference. When the order transaction,
 * structure and numbering system are all present, it also asks the numbering system manager
 * whether the reference is unique. The injected provider is the only instance state.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.Management.Integration.JobCreation.DataProviders;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    public class StructureDataVerificationService : IStructureDataVerificationService
    {
        private readonly IApplicationSelectionListItemDataProvider _applicationSelectionListItemProvider;

        public StructureDataVerificationService(IApplicationSelectionListItemDataProvider applicationSelectionListItemProvider)
        {
            _applicationSelectionListItemProvider = applicationSelectionListItemProvider;
        }

        public Result VerifyStructureData(IEnumerable<StructureData> structureData, IEnumerable<Facility> activeAccessibleFacilities)
        {
            // The category list is fetched once, before the loop, and every structure in this call
            // is checked against that same list.
            IList<ApplicationSelectionListItem> applicationSelectionListItemStructureCategories = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.StructureCategory, true);

            foreach (var stData in structureData)
            {
                // Guid.Empty means no facility was given, so the check is skipped. Otherwise a
                // facility with the same id must exist in the supplied list and carry the Design
                // flag, so a known facility without that flag is also rejected.
                if(stData.DesignFacilityId != Guid.Empty && !activeAccessibleFacilities.Any( f => f.Id == stData.DesignFacilityId && f.ProductType.HasFlag(FacilityTypes.Design)) )
                    return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob", "StructureData", "DesignFacilityId", stData.DesignFacilityId));

                // This applies the same rule as the design facility, but the facility must carry
                // the Manufacturing flag.
                if (stData.ManufacturingFacilityId != Guid.Empty && !activeAccessibleFacilities.Any(f => f.Id == stData.ManufacturingFacilityId && f.ProductType.HasFlag(FacilityTypes.Manufacturing)))
                    return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob", "StructureData", "ManufacturingFacilityId", stData.ManufacturingFacilityId));

                // This applies the same rule again, but the facility must carry the Shipping flag.
                if (stData.ShippingFacilityId != Guid.Empty && !activeAccessibleFacilities.Any(f => f.Id == stData.ShippingFacilityId && f.ProductType.HasFlag(FacilityTypes.Shipping)))
                    return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob", "StructureData", "ShippingFacilityId", stData.ShippingFacilityId));

                // Unlike the facilities, a category is mandatory. An empty id reports a
                // required-field error here and never reaches the selection-list check below.
                if (stData.CategoryId == Guid.Empty)
                    return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_RequiredIdField, "CreateJob", "StructureCategory"));

                // Characters are only checked when a reference is given and StructureId is below
                // 1. For example, "A^1" with StructureId 0 is rejected, while the same text with
                // StructureId 5 passes this step.
                if (!string.IsNullOrWhiteSpace(stData.StructureReference) && stData.StructureId < 1)
                {
                    if (stData.StructureReference.Contains('^') || stData.StructureReference.Contains('\\'))
                    {
                        return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob", "StructureData", "StructureReference", stData.StructureReference));
                    }
                }

                // The category id must match an item in the list loaded before the loop.
                if (!applicationSelectionListItemStructureCategories.Any(c => c.Id == stData.CategoryId))
                    return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob", "StructureData", "CategoryId", stData.CategoryId));
            }

            // An empty structureData sequence runs no checks and succeeds.
            return new Result();
        }

        public Result VerifyStructureReference(string strReference, OrderTransaction orderTransaction, Structure structure, NumberingSystem strNumberingSystem)
        {
            // A null, empty or whitespace-only reference is reported as a missing required field.
            if (string.IsNullOrWhiteSpace(strReference))
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateJob", "StructureReference"));

            // If any of the three context objects is null, the uniqueness check is skipped and the
            // reference is accepted.
            if (orderTransaction != null && structure != null && strNumberingSystem != null && !string.IsNullOrWhiteSpace(strReference))
            {
                // The static manager call receives the structure's database id, the transaction's
                // project id and id, and the structure id. A false result becomes a
                // duplicate-value error.
                if (!NumberingSystemManagerBC.IsReferenceUnique(strNumberingSystem, strReference, structure.DatabaseId, orderTransaction.ProjectId, orderTransaction.Id, structure.Id))
                    return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_DuplicateValue, "CreateJob", "StructureData", "StructureReference", strReference));
            }

            return new Result();
        }
    }
}
