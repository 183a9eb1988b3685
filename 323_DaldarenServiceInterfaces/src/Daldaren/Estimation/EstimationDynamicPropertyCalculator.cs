using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using LormeNix.Common.BusinessEntities.Formulas;

// The estimate formulas as dynamic properties of a model (part 185's model extraction hands them
// to the model search): written from that call, no part held it.
namespace Daldaren.Estimation
{
    /// <summary>
    /// Answers a dynamic property that is an estimate formula (one of
    /// <see cref="EstimationUtilities.EstimateCalculators"/>, by its id) with that formula's value
    /// over the entities given; any other property gets null, so another calculator supplies it.
    /// </summary>
    public class EstimationDynamicPropertyCalculator : IDynamicPropertyCalculator
    {
        private readonly IEnumerable<IEntity> _entities;

        public EstimationDynamicPropertyCalculator(IEnumerable<IEntity> entities)
        {
            _entities = entities ?? new IEntity[0];
        }

        public Result CalculateValue(Guid propertyId, IEnumerable<Result> arguments)
        {
            if (!EstimationUtilities.EstimateCalculators.TryGetValue(propertyId, out EstimateCalculator calculator))
            {
                return null;
            }

            float estimate = calculator.CalculateEstimate(_entities, arguments);
            return new NumberResult((decimal)estimate);
        }
    }
}
