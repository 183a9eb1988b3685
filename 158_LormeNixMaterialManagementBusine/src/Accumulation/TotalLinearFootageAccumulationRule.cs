/*
 * Defines the total linear footage rule, which has no settings; GetProperties supplies an empty
 * PreconfiguredAccumulationRuleProperties. ExportFromDB writes only the rule's identity, parent,
 * name, type and material IDs into a TotalLinearFootageAccumulationRuleItem. Copy is the base copy
 * narrowed to this type.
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
    public sealed class TotalLinearFootageAccumulationRule : AccumulationRule
    {
        public TotalLinearFootageAccumulationRule()
        {
        }


        /// <summary>
        /// parentId comes before name here and after it in the base call.
        /// </summary>
        public TotalLinearFootageAccumulationRule(Guid id, Guid parentId, String name)
            : base(id, name, parentId)
        { 
        }

        public override AccumulationRuleType RuleType
        {
            get { return AccumulationRuleType.TotalLinearFootage; }
        }


        public override AccumulationRule Copy()
        {
             return (TotalLinearFootageAccumulationRule)base.Copy();
        }


        public override AccumulationRuleItem ExportFromDB()
        {
            // RuleType is the enum value cast to byte, because the item stores the type as a byte.
            TotalLinearFootageAccumulationRuleItem ruleItem = new TotalLinearFootageAccumulationRuleItem
            {
                ID = Id,
                ParentSchemeId = ParentSchemeID,
                Name = base.RuleName,
                RuleType = (byte)AccumulationRuleType.TotalLinearFootage
            };

            // Material Constraint
            List<Guid> ruleMaterialIds = new List<Guid>();
            // The IDs are copied into an array, which is empty when the rule has no materials.
            foreach (Guid materialId in this.MaterialIds)
            {
                ruleMaterialIds.Add(materialId);
            }
            ruleItem.RuleMaterials = ruleMaterialIds.ToArray();

            return ruleItem;
        }


        protected override IAccumulationRuleProperties GetProperties()
        {
            // Each call returns a new empty instance, since the rule has no settings to store.
            return new PreconfiguredAccumulationRuleProperties();
        }
    }
}
