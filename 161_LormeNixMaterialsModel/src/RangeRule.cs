/*
 * Accumulation rule of type Range whose settings live in a RangeProperties object; the base Same
 * method compares that object through InterfaceProperties.
 */
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;
using System;

namespace LormeNix.Materials.Model
{
    public sealed class RangeRule : AccumulationRule
    {
        private RangeProperties _properties;

        public override AccumulationRuleType RuleType => AccumulationRuleType.Range;

        public RangeProperties Properties => _properties;
        protected override IAccumulationRuleProperties InterfaceProperties => Properties;

        public RangeRule(Guid id, string name, Int16 sortOrder, RangeProperties props) 
            : base(id, name, sortOrder)
        {
            // Stores a new instance built from props rather than props itself, so the rule does
            // not hold the caller's object.
            _properties = new RangeProperties(props);
        }
    }
}
