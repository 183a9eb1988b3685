/*
 * Defines the random length accumulation rule, whose properties are a list of length members.
 * CopyFieldsFrom and Copy duplicate it with cloned members, and Copy then gives those members new
 * IDs. ExportFromDB turns the rule into a RandomLengthAccumulationRuleItem that carries the
 * exported members and the rule's material IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.MaterialManagement.BusinessEntities.Accumulation
{
    [Serializable]
    public class RandomLengthAccumulationRule : AccumulationRule<RandomLengthProperties>
    {
        #region Constructors

        public RandomLengthAccumulationRule()
        {
        }


        /// <summary>
        /// Takes parentSchemeID before name but passes them to the base in the order id, name,
        /// parentSchemeID.
        /// </summary>
        public RandomLengthAccumulationRule(Guid id, Guid parentSchemeID, String name)
            : base(id, name, parentSchemeID)
        {
        }

        #endregion

        #region Properties

        public override AccumulationRuleType RuleType
        {
            get { return AccumulationRuleType.RandomLength; }
        }

        #endregion

        #region Methods

        protected override void CopyFieldsFrom(AccumulationRule rule)
        {
            // A rule of any other type is ignored completely, including its base fields.
            RandomLengthAccumulationRule randomLengthRule = rule as RandomLengthAccumulationRule;
            if (randomLengthRule != null)
            {
                base.CopyFieldsFrom(randomLengthRule);
                // Cloning the properties keeps the two rules from sharing one Members collection.
                Properties = (RandomLengthProperties)randomLengthRule.Properties.Clone();
            }
        }

        public override AccumulationRuleItem ExportFromDB()
        {
            RandomLengthAccumulationRuleItem ruleItem = new RandomLengthAccumulationRuleItem
            {
                ID = Id,
                ParentSchemeId = ParentSchemeID,
                Name = base.RuleName,
                RuleType = (byte)AccumulationRuleType.RandomLength
            };

            List<RandomLengthAccumulationRuleMemberItem> rules = new List<RandomLengthAccumulationRuleMemberItem>();
            foreach (var rule in Properties.Members)
            {
                // Each member exports its own ID and parent rule ID.
                rules.Add(rule.ExportToDB());
            }
            ruleItem.Members = rules.ToArray();

            // Material Constraint
            List<Guid> ruleMaterialIds = new List<Guid>();
            // The IDs are copied into an array, which is empty when the rule has no materials.
            foreach (Guid materialId in this.MaterialIds)
            {
                ruleMaterialIds.Add(materialId);
            }
            ruleItem.RuleMaterials = ruleMaterialIds.ToArray();

            return (AccumulationRuleItem)ruleItem;
        }

        public override AccumulationRule Copy()
        {
            var copy = (RandomLengthAccumulationRule)base.Copy();
            // Copy has to assign new IDs for the members
            foreach (var member in copy.Properties.Members)
            {
                // Members duplicated through RandomLengthProperties.Clone keep the source IDs,
                // because RandomLengthAccumulationRuleMember.Clone passes _id on, so each one gets
                // a new Guid here through the internal Id setter.
                member.Id = Guid.NewGuid();
            }

            return copy;
        }

        #endregion
    }
}
