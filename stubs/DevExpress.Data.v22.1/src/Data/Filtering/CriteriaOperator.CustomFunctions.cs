// Stand-in for DevExpress.Data.Filtering.CriteriaOperator's custom function registry
// (DevExpress.Data.v22.1): the functions that filter criteria may call, by name.
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace DevExpress.Data.Filtering
{
    public partial class CriteriaOperator
    {
        private static readonly ConcurrentDictionary<string, ICustomFunctionOperator> _customFunctions = new ConcurrentDictionary<string, ICustomFunctionOperator>();

        /// <summary>Registers the functions; a later one of the same name replaces the earlier.</summary>
        public static void RegisterCustomFunctions(IEnumerable<ICustomFunctionOperator> customFunctions)
        {
            foreach (var function in customFunctions)
            {
                _customFunctions[function.Name] = function;
            }
        }
    }
}
