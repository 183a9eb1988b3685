using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Administration.BusinessManagers.DataManagementTools
{
    /// <summary>
    /// The values that fill a dedicated search's SQL template (part 083's SearchDAC), in the order
    /// of its placeholders: an id (a block, a facility, an employee), or a list of ids for an IN
    /// clause.
    /// </summary>
    public class SearchCriteria : List<object>
    {
        /// <summary>
        /// The criteria as the template's placeholders take them: a list of ids as quoted ids
        /// separated by commas ('a','b'), any other value as its text.
        /// </summary>
        public object[] ToSqlArguments()
        {
            return this.Select(criterion => criterion is IEnumerable values && !(criterion is string)
                ? (object)string.Join(",", values.Cast<object>().Select(value => "'" + value + "'"))
                : criterion?.ToString() ?? string.Empty).ToArray();
        }
    }
}
