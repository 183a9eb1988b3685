using System.Collections.Generic;
using System.Linq;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// One user-defined variable of a custom detail's settings (a truss type's or the job's), as
    /// the settings grid shows it; it edits and hands back its value as the detail's own rows do.
    /// </summary>
    public class DisplayVariableValueSettings : DisplayVariableValueProperties
    {
        public DisplayVariableValueSettings(ILineParameterVariable variable, string categoryName, int categorySortHint, int sortHint)
            : base(variable, categoryName, categorySortHint, sortHint)
        {
        }

        public static new IEnumerable<DisplayVariableValueSettings> GetVariableDisplayItems(IEnumerable<ILineParameterVariable> variables, int firstSortHint, string categoryName, int categorySortHint)
        {
            return OrderedVariables(variables).Select((v, i) => new DisplayVariableValueSettings(v, categoryName, categorySortHint, firstSortHint + i));
        }
    }
}
