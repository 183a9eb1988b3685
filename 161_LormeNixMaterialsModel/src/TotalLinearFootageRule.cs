/*
 * Accumulation rule of type TotalLinearFootage that takes no settings. It creates its own empty
 * PreconfiguredRuleProperties, which serves as the properties the base class exposes and compares.
 */
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;
using System;

namespace LormeNix.Materials.Model
{
    public class TotalLinearFootageRule : AccumulationRule
    {
        private PreconfiguredRuleProperties _properties;

        public override AccumulationRuleType RuleType => AccumulationRuleType.TotalLinearFootage;

        public PreconfiguredRuleProperties Properties => _properties;
        protected override LormeNix.MaterialManagement.BusinessInterfaces.Accumulation.IAccumulationRuleProperties InterfaceProperties => Properties;

        public TotalLinearFootageRule(Guid id, string name, Int16 sortOrder)
            : base(id, name, sortOrder)
        {
            // Each rule gets its own properties instance, built here because the constructor takes
            // no properties argument.
            _properties = new PreconfiguredRuleProperties();
        }
    }
}
