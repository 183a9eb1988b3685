/*
 * Defines a report context symbol that gives the job name of the structure in the current data
 * selection. The constructor registers the symbol under the structure group with the key "JobName"
 * and lists the six context types it applies to. Evaluate first corrects the selection, then asks
 * the data provider business class for the structure entity, and succeeds only when a job name
 * comes back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ContextSymbols
{
    public sealed class StructureJobNameSymbol : DataContextSymbol
    {
        public StructureJobNameSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"),
                "JobName", ResourceHelper.GetResourceString("DataContextSymbol_StructureJobName"), false,
                new List<DataContextType>
                {
                    DataContextType.Document,
                    DataContextType.Shift,
                    DataContextType.Project,
                    DataContextType.Production,
                    DataContextType.Structure,
                    DataContextType.Customer
                })
        {
        }

        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // The selection is corrected before the lookup, so the entity query runs against the
            // adjusted parts and not the raw input.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;

            EntityToken token = null;

            token = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(
                DataProviderBC.CustomFunction.GetEntityData, new object[] { currentDataSelection, CommonBusinessObjectType.Structure });

            // A null token leaves value as the empty string set above.
            if (token != null)
                value = token.JobName;

            // A job name made only of whitespace still counts as not found: value keeps that text,
            // but the method returns false.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
