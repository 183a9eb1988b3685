/*
 * Abstract base for accumulation rules that holds the id, name and sort order all rules share.
 * Each subclass supplies its rule type and a properties object through the two abstract members,
 * and the base Same method reads both.
 */
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;
using System;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Materials.Model
{
    public abstract class AccumulationRule : IAccumulationRule
    {
        private readonly Guid _id;
        private readonly string _name;
        private readonly Int16 _sortOrder;

        public Guid Id => _id;
        public string RuleName => _name;
        public Int16 SortOrder => _sortOrder;

        public abstract AccumulationRuleType RuleType { get; }

        /// <summary>
        /// Subclasses return their typed properties here; the explicit interface member below
        /// exposes the same object as IAccumulationRule.Properties.
        /// </summary>
        protected abstract IAccumulationRuleProperties InterfaceProperties { get; }
        IAccumulationRuleProperties IAccumulationRule.Properties => InterfaceProperties;

        public AccumulationRule(Guid id, string name, Int16 sortOrder)
        {
            _id = id;
            _name = name;
            _sortOrder = sortOrder;
        }

        public Boolean Same(AccumulationRule item)
        {
            if(this == item)
                return true;

            // A null item throws here when its fields are read. Rule type is checked first, so
            // rules of different subclasses fail before their properties objects are compared with
            // Equals.
            return RuleType == item.RuleType 
                && _id == item._id 
                && _name == item._name 
                && _sortOrder == item._sortOrder
                && InterfaceProperties.Equals(item.InterfaceProperties);
        }
    }
}
