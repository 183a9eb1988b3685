using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using LormeNix.Administration.BusinessLogic.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of constants.
    /// </summary>
    public class ConstantManagerBC : RootEntityManagerBC<Constant, ConstantManagerBC>
    {
        protected override bool Realize(Constant entity)
        {
            return true;
        }

        /// <summary>
        /// Copies of every stored constant, to edit without touching the cached ones until saved.
        /// </summary>
        public EntityCollection<Constant> GetClonedConstants()
        {
            return new EntityCollection<Constant>(GetAllItems().Cast<Constant>().Select(constant => (Constant)constant.Clone()).ToList());
        }

        /// <summary>
        /// Where the constant is used in calculations, read by the constant controller.
        /// </summary>
        public IEnumerable<CalculationUsageInformation> GetConstantUsageInformation(Constant constant)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<CalculationUsageInformation>, Constant>(
                ConstantBC.CustomFunction.GetConstantUsageInformation, constant);
        }

        /// <summary>
        /// What refers to the constant, one line a use ("type: reference"), for the constant's
        /// usage dialog; empty where nothing does.
        /// </summary>
        public CompositeCollection GetAssociateItemsToConstant(Constant constant)
        {
            var items = new CompositeCollection();
            foreach (CalculationUsageInformation usage in GetConstantUsageInformation(constant) ?? Enumerable.Empty<CalculationUsageInformation>())
            {
                items.Add(usage.UsageType + ": " + usage.UsageReference);
            }

            return items;
        }
    }
}
