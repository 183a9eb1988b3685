using System;
using System.Collections.Generic;
using System.Globalization;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Common.BusinessEntities.Formulas;

// The job's information as dynamic properties of a model (part 185's model extraction hands it to
// the model search): written from that call, no part held it.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Answers the job information properties ("Job Properties.Attribute Label N" and
    /// "Job Properties.Attribute Value N", N from 1 to 16) with the job's user labels and values;
    /// any other property gets null, so another calculator supplies it.
    /// </summary>
    public class JobInfoDynamicPropertyCalculator : IDynamicPropertyCalculator
    {
        private const string LabelFormula = "Job Properties.Attribute Label {0}";
        private const string ValueFormula = "Job Properties.Attribute Value {0}";

        private readonly IJob _job;

        public JobInfoDynamicPropertyCalculator(IJob job)
        {
            _job = job;
        }

        public Result CalculateValue(Guid propertyId, IEnumerable<Result> arguments)
        {
            if (_job == null)
            {
                return null;
            }

            for (int number = 1; number <= JobInformationProperties.UserLabelCount; number++)
            {
                bool isLabel = IsProperty(propertyId, LabelFormula, number);
                if (isLabel || IsProperty(propertyId, ValueFormula, number))
                {
                    JobInformationProperties information = _job.JobInfoProperties;
                    string propertyName = (isLabel ? "UserLabel" : "UserValue") + number.ToString(CultureInfo.InvariantCulture);
                    string text = information.GetType().GetProperty(propertyName)?.GetValue(information) as string;
                    return new StringResult(text ?? string.Empty);
                }
            }

            return null;
        }

        private static bool IsProperty(Guid propertyId, string formula, int number)
        {
            return DynamicPropertyIds.TryGetId(string.Format(CultureInfo.InvariantCulture, formula, number), out Guid id) && id == propertyId;
        }
    }
}
