/*
 * Builds a name-to-value map of the model's design properties, currently RoofArea and FloorArea.
 * The keys are the adapter's property names and the values are read through each configuration's
 * delegate. Adding a property means adding one yield line, and the names must stay unique or
 * ToDictionary throws ArgumentException.
 */
using System.Collections.Generic;
using System.Linq;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.Export
{
    public static class ModelDesignPropertyFactory
    {
        public static IDictionary<string, decimal> Create(IModelDesignPropertyAdapter designPropertyAdapter)
        {
            // The configuration list is rebuilt on each call, so the values always come from the
            // adapter passed in.
            return GetConfigurations().ToDictionary(x => x.Name, x => x.GetValue(designPropertyAdapter));
        }

        private static IEnumerable<ModelDesignPropertyConfiguration> GetConfigurations()
        {
           yield return new ModelDesignPropertyConfiguration(nameof(IModelDesignPropertyAdapter.RoofArea), x => x.RoofArea);
           yield return new ModelDesignPropertyConfiguration(nameof(IModelDesignPropertyAdapter.FloorArea), x => x.FloorArea);
        }

        private class ModelDesignPropertyConfiguration
        {
            public string Name { get; }
            public System.Func<IModelDesignPropertyAdapter, decimal> GetValue { get; }

            public ModelDesignPropertyConfiguration(string name, System.Func<IModelDesignPropertyAdapter, decimal> getValue)
            {
                Name = name;
                GetValue = getValue;
            }
        }
    }
}
