/*
 * Business component for Service root entities. Inserts and updates run the same name check
 * through a ServiceDAC fetched from DACMapper, and deletes add a rule when the DAC reports the
 * service as in use. New services come either from CreateEntityByParent, which ignores the parent,
 * or from CreateEntity, which fills in defaults.
 */
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Foundation.Validation;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Administration.DataAccess.ProductServices;


namespace LormeNix.Administration.BusinessLogic.ProductServices
{
    public class ServiceBC : RootEntityBC<Service>
    {
        #region Private constants

        private const string ServiceNameNotUniqueId = "Service_Name_NotUnique";

        #endregion

        #region Overrides

        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            // If the lookup returns null or something other than a ServiceDAC, the name check is
            // skipped and the list stays empty.
            var serviceDAC = DACMapper.Instance.GetDAC(DataContext, typeof(Service).Name) as ServiceDAC;

            if (serviceDAC != null && serviceDAC.IsServiceNameUnique((Service)entity))
            {
                brokenRules.Add(new BrokenRule(entity, "Name", ServiceNameNotUniqueId));
            }

            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            // Same lookup and rule as the insert path, so any change to the name check has to be
            // made in both places.
            var serviceDAC = DACMapper.Instance.GetDAC(DataContext, typeof(Service).Name) as ServiceDAC;

            if (serviceDAC != null && serviceDAC.IsServiceNameUnique((Service)entity))
            {
                brokenRules.Add(new BrokenRule(entity, "Name", ServiceNameNotUniqueId));
            }

            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // The in-use rule is appended after the base rules, so both can be reported for the
            // same delete.
            List<BrokenRule> brokenRules = base.ValidateForDatabaseDelete(entity);
            var serviceDAC = DACMapper.Instance.GetDAC(DataContext, typeof(Service).Name) as ServiceDAC;
            if (serviceDAC.IsServiceUsed((Service)entity))
            {
                // The message comes straight from the Resource class rather than from a message id
                // string.
                brokenRules.Add(new BrokenRule(entity, Resource.SelectedServiceCannotBeDeletedBecauseItIsUsed));
            }

            return brokenRules;
        }

        #endregion

        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            return new Service();
        }

        public static Service CreateEntity(UnitOfMeasure measure, RoundingFactor factor)
        {
            // A new service is active, with an empty name and part code; the unit of measure and
            // rounding factor are attached as given.
            Service newService = new Service() { IsActive = true, Name = string.Empty, PartCode = string.Empty, RoundingFactor = factor, UnitOfMeasure = measure };
            return newService;
        }
    }
}
