using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Formulas;

// The job's MBA attributes as dynamic properties of a model (part 185's model extraction hands
// them to the model search): written from that call, no part held it. The attributes are read by
// MBAAttributes, as part 186's job report reads them.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Answers the MBA attribute properties ("MBA Attributes.NAME") with the job's value of the
    /// defined attribute of that name (empty when the job's folder gives none); any other
    /// property gets null, so another calculator supplies it.
    /// </summary>
    public class MBADynamicPropertyCalculator : IDynamicPropertyCalculator
    {
        private const string FormulaPrefix = "MBA Attributes.";

        private readonly IJob _job;

        public MBADynamicPropertyCalculator(IJob job)
        {
            _job = job;
        }

        public Result CalculateValue(Guid propertyId, IEnumerable<Result> arguments)
        {
            if (_job == null)
            {
                return null;
            }

            foreach (int attributeID in MBAAttributes.AttributeIDs)
            {
                if (DynamicPropertyIds.TryGetId(FormulaPrefix + MBAAttributes.GetAttributeName(attributeID), out Guid id) && id == propertyId)
                {
                    return new StringResult(MBAAttributes.GetAttributeValue(_job.Folder, attributeID));
                }
            }

            return null;
        }
    }
}
