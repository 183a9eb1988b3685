/*
 * Defines the range accumulation rule, configured by a RangeProperties of from, to, resulting
 * length and wastage. CopyFieldsFrom clones those properties, and Copy relies on the base copy.
 * ExportFromDB puts the properties and the material IDs into a RangeAccumulationRuleItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.MaterialManagement.BusinessEntities.Accumulation
{
    [Serializable]
    public class RangeAccumulationRule : AccumulationRule<RangeProperties>
    {
        public RangeAccumulationRule()
        {
        }


        /// <summary>
        /// Takes parentId before name and passes them to the base as id, name, parentId.
        /// </summary>
        public RangeAccumulationRule(Guid id, Guid parentId, String name)
            : base(id, name, parentId)
        {
        }


        public override AccumulationRuleType RuleType
        {
            get { return AccumulationRuleType.Range; }
        }


        protected override void CopyFieldsFrom(AccumulationRule rule)
        {
            // Copies only from another RangeAccumulationRule; any other rule leaves this one
            // unchanged.
            RangeAccumulationRule rangeRule = rule as RangeAccumulationRule;
            if (rangeRule != null)
            {
                base.CopyFieldsFrom(rangeRule);
                // A clone, so editing one rule's range does not change the other.
                Properties = (RangeProperties)rangeRule.Properties.Clone();
            }
        }


        public override AccumulationRuleItem ExportFromDB()
        {
            // Unlike the random length rule, the settings go into single fields of the item rather
            // than a member list.
            RangeAccumulationRuleItem ruleItem = new RangeAccumulationRuleItem
            {
                ID = Id,
                ParentSchemeId = ParentSchemeID,
                Name = base.RuleName,
                RuleType = (byte)AccumulationRuleType.Range,
                From = Properties.From,
                To = Properties.To,
                ResultingLength = Properties.ResultingLength,
                WastageValue = Properties.WastageValue
            };

            // Material Constraint
            List<Guid> ruleMaterialIds = new List<Guid>();
            // The material IDs are copied into an array, which is empty when the rule has no
            // materials.
            foreach (Guid materialId in this.MaterialIds)
            {
                ruleMaterialIds.Add(materialId);
            }
            ruleItem.RuleMaterials = ruleMaterialIds.ToArray();

            return ruleItem;
        }

        public override AccumulationRule Copy()
        {
            // Only narrows the type; a range has no members with IDs of their own to renew.
            return (RangeAccumulationRule)base.Copy();
        }

    }
}
