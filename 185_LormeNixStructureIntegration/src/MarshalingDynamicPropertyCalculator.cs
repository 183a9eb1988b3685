using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;

namespace LormeNix.Structure.Integration
{
    /// <summary>
    /// The one calculator the model extractor hands out for a job's dynamic properties
    /// (ModelExtractor.GetDynamicPropertyCalculators): it stays in the application domain that
    /// holds the job, and a caller in another domain (the model info is serialized across) reaches
    /// it by reference. It asks the job's calculators in turn, the first value given winning; a
    /// property none of them answers gets null.
    /// </summary>
    internal sealed class MarshalingDynamicPropertyCalculator : MarshalByRefObject, IDynamicPropertyCalculator
    {
        private readonly IDynamicPropertyCalculator[] calculators;

        public MarshalingDynamicPropertyCalculator(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            this.calculators = (calculators ?? Enumerable.Empty<IDynamicPropertyCalculator>()).Where(c => c != null).ToArray();
        }

        public Result CalculateValue(Guid propertyId, IEnumerable<Result> arguments)
        {
            // The arguments are read once, so that each calculator is given the same values.
            List<Result> argumentList = (arguments ?? Enumerable.Empty<Result>()).ToList();
            foreach (IDynamicPropertyCalculator calculator in this.calculators)
            {
                Result value = calculator.CalculateValue(propertyId, argumentList);
                if (value != null)
                {
                    return value;
                }
            }

            return null;
        }
    }
}
