/*
 * Turns a tract master option into display strings: the names of its options joined into one
 * combination label, plus elevation, plan and job read from the first option's elevation model.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using System.Linq;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder.Resources
{
    public class TractMasterOptionModelResource : ObservableObject
    {
        private readonly TractMasterOptionModel _tractMasterOption;

        public TractMasterOptionModelResource(TractMasterOptionModel tractMasterOption)
        {
            _tractMasterOption = tractMasterOption;
        }

        /// <summary>
        /// string.Join treats a null name as empty, so options named "A", null, "B" give "A -  -
        /// B"; an empty Options list gives "".
        /// </summary>
        public string OptionCombination => string.Join(" - ", TractMasterOption.Options.Select(x => x?.TractOption?.Name));
        /// <summary>
        /// FirstOrDefault makes this, Plan and JobName null when Options is empty or any link in
        /// the chain is null.
        /// </summary>
        public string Elevation => TractMasterOption.Options.FirstOrDefault()?.ElevationModel?.Elevation;
        public string Plan => TractMasterOption.Options.FirstOrDefault()?.ElevationModel?.PlanModel?.PlanName;
        public string JobName => TractMasterOption.Options.FirstOrDefault()?.ElevationModel?.JobName;
        internal TractMasterOptionModel TractMasterOption => _tractMasterOption;
    }
}
