/*
 * Accumulation rule of type RandomLength whose settings live in a RandomLengthProperties object;
 * the base Same method compares that object through InterfaceProperties.
 */
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;
using System;

namespace LormeNix.Materials.Model
{
    public sealed class RandomLengthRule : AccumulationRule
    {
        private RandomLengthProperties _properties;

        public override AccumulationRuleType RuleType => AccumulationRuleType.RandomLength;

        public RandomLengthProperties Properties => _properties;
        protected override IAccumulationRuleProperties InterfaceProperties => Properties;

        public RandomLengthRule(Guid id, string name, Int16 sortOrder, RandomLengthProperties props) 
            : base(id, name, sortOrder)
        {
            // Stores a new instance built from props rather than props itself, so the rule does
            // not hold the caller's object.
            _properties = new RandomLengthProperties(props);
        }
    }
}
