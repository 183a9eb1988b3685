/*
 * Business component for facility-service child entities. Before an insert it asks the
 * FacilityServiceDAC whether the facility and service pairing may be added, and if not it reports
 * a broken rule on ServiceId. It names Facility as the parent type.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.Administration.BusinessEntities.ProductServices;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;
using LormeNix.Administration.DataAccess.ProductServices;


namespace LormeNix.Administration.BusinessLogic.ProductServices
{
    public class FacilityServiceBC : ChildEntityBC<FacilityService>
    {
        private const string FacilityServiceCombinationNotUique = "Facility_Service_Combination_Is_Not_Unique";

        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            // The DAC is looked up by entity type name within the current DataContext. If the
            // mapper returns anything other than a FacilityServiceDAC, the check is skipped and
            // the insert passes with no rules.
            var serviceDAC = DACMapper.Instance.GetDAC(DataContext, typeof(FacilityService).Name) as FacilityServiceDAC;

            if (serviceDAC != null && !serviceDAC.IsFacilityServiceCombinationValidForInsert((FacilityService)entity))
            {
                brokenRules.Add(new BrokenRule(entity, "ServiceId", FacilityServiceCombinationNotUique));
            }

            return brokenRules;
        }

        public override System.Type[] GetParentTypesForChildrenOfMasterContainer(System.Type masterContainerType)
        {
            return new[] { typeof(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility) };
        }
    }
}
