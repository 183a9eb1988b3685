/*
 * Turns an accumulation rule handle into display text for a list on the user interface. The
 * constructor reads the rule name, gets the type's display name through AccumulationRuleType.Get,
 * builds a description and a material summary, and stores all four as read-only strings. The
 * description is chosen by testing the handle's runtime type. Range and random-length rules are
 * formatted from resource strings, with lengths run through a LengthConverter and a wastage clause
 * appended. Total-linear-footage and stock-length-optimization rules share one fixed resource
 * text. Material IDs are turned into names by scanning the material categories held by
 * MMSController.DataHandle.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;

using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using RoundingWastage = LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.BusinessManagers;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Represents one rule to be shown in a collection on a user interface
    /// </summary>
    public class AccumulationRuleItem
    {
        #region Class Variables
        /// <summary>
        /// Target type handed to LengthConverter.Convert so each length comes back as text; it is
        /// shared by every instance because it never changes.
        /// </summary>
        static private Type _targetType = typeof(string);       // for conversion in formatting a description
        private readonly AccumulationRuleHandle _handle;        // reference to model rule object
        private readonly string _name;
        private readonly string _type;
        private readonly string _description;
        private readonly string _materials;
        #endregion

        #region Properties
        public AccumulationRuleHandle Handle => _handle;

        public string Name => _name;

        public string Type => _type;

        public string Description => _description;

        public string Materials => _materials;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for an AccumulationRuleItem, which represents an accumulation rule from
        /// the MMS database in an ObservableCollection which can be shown in a ListView on a
        /// user interface.
        /// </summary>
        /// <param name="handle">An accumulation rule as MMS gives to us.</param>
        public AccumulationRuleItem(AccumulationRuleHandle handle)
        {
            // All text is built once here, so later changes to the handle do not show in Name,
            // Type, Description or Materials.
            _handle = handle;
            _name = _handle.RuleName;
            // AccumulationRuleType.Get throws ArgumentOutOfRangeException for a rule type it has
            // no case for, so a handle with such a type cannot be wrapped.
            _type = AccumulationRuleType.Get(handle.RuleType).Name;
            _description = RuleToDescription(handle);
            _materials = AssignedMaterialsToString(handle);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Convert a rule to a descriptive string.
        /// </summary>
        private string RuleToDescription(AccumulationRuleHandle accumulationRule)
        {
            // Picks the typed overload by testing the handle's runtime type in this order, and the
            // first test that matches wins.
            if (accumulationRule is RangeRuleHandle)
            {
                return RuleToDescription((RangeRuleHandle)accumulationRule);
            }
            else if (accumulationRule is RandomLengthRuleHandle)
            {
                return RuleToDescription((RandomLengthRuleHandle)accumulationRule);
            }
            else if (accumulationRule is TotalLinearFootageRuleHandle)
            {
                return RuleToDescription((TotalLinearFootageRuleHandle)accumulationRule);
            }
            else if (accumulationRule is StockLengthOptimizationRuleHandle)
            {
                return RuleToDescription((StockLengthOptimizationRuleHandle)accumulationRule);
            }
            // A handle of none of the four handled types gets an empty description rather than an
            // error.
            return string.Empty;
        }

        private string RuleToDescription(RandomLengthRuleHandle randomRule)
        {
            // Each call builds its own converter with the same external units setting, so range
            // and random-length descriptions show lengths the same way.
            LormeNix.Foundation.Units.UI.LengthConverter converter = new LormeNix.Foundation.Units.UI.LengthConverter()
            {
                ExternalUnits = "LengthSpecial"
            };

            StringBuilder members = new StringBuilder();
            // A rule with no members yields an empty string.
            foreach (RandomLengthMember member in randomRule.Properties.Members)
            {
                // The separator goes before every member except the first, so none is left
                // trailing at the end.
                if (members.Length > 0)
                {
                    members.Append(Resource.AccumulationRandomRuleMemberSeparator);
                }

                // The default member is flagged by putting the marker ahead of its own formatted
                // text.
                if (member.IsDefault)
                {
                    members.Append(Resource.AccumulationRandomRuleDefaultMemberMarker);
                }

                // The format arguments are, in order, the converted length, the raw percentage and
                // the wastage clause.
                members.AppendFormat(Resource.AccumulationRandomRuleMemberDescriptionFormat,
                                     converter.Convert(member.Length, _targetType,
                                                       null, CultureInfo.InvariantCulture),
                                     member.Percentage,
                                     GetWastageClause(member.WastageType, member.WastageValue, converter));
            }

            return members.ToString();
        }

        private string RuleToDescription(RangeRuleHandle rangeRule)
        {
            LormeNix.Foundation.Units.UI.LengthConverter converter = new LormeNix.Foundation.Units.UI.LengthConverter()
            {
                ExternalUnits = "LengthSpecial"
            };

            // An empty FormulaId means no formula, so the manager is asked only when an ID is set;
            // a lookup that returns null is treated the same way.
            Formula formula = rangeRule.Properties.FormulaId == Guid.Empty ? null :
                ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().Get(rangeRule.Properties.FormulaId, null, false);
            // With no formula the clause is an empty string, so the description format still gets
            // a value for that slot.
            string formulaString = formula == null ? string.Empty : string.Format(Resource.AccumulationRangeRuleFormulaFormat, formula.Name);
            // The arguments, in order, are converted From, converted To, the formula clause,
            // converted ResultingLength and the wastage clause.
            return string.Format(Resource.AccumulationRangeRuleDescriptionFormat,
                                 converter.Convert(rangeRule.Properties.From, _targetType,
                                                   null, CultureInfo.InvariantCulture),
                                 converter.Convert(rangeRule.Properties.To, _targetType,
                                                   null, CultureInfo.InvariantCulture),
                                 formulaString,
                                 converter.Convert(rangeRule.Properties.ResultingLength, _targetType,
                                                   null, CultureInfo.InvariantCulture),
                                 GetWastageClause(rangeRule.Properties.WastageType,
                                                  rangeRule.Properties.WastageValue, converter));
        }

        private string RuleToDescription(TotalLinearFootageRuleHandle totalLinearFootageRule)
        {
            // Both preconfigured rule kinds are described by the same fixed resource text,
            // whatever their properties hold.
            return Resource.AccumulationPreConfiguredRule;
        }

        private string RuleToDescription(StockLengthOptimizationRuleHandle stockLengthOptimizationRuleHandle)
        {
            return Resource.AccumulationPreConfiguredRule;
        }

        /// <summary>
        /// Get the wastage clause for use in a rule description.
        /// </summary>
        private string GetWastageClause(RoundingWastage.WastageTypeEnum wastageType,
            double wastageValue, LormeNix.Foundation.Units.UI.LengthConverter lengthConverter)
        {
            string result;
            // The wastage type picks the resource format, and the value is passed in as it is,
            // with no unit conversion.
            switch (wastageType)
            {
                case RoundingWastage.WastageTypeEnum.Percent:
                    result = string.Format(Resource.AccumulationRuleWastagePercentageFormat, wastageValue);
                    break;

                case RoundingWastage.WastageTypeEnum.Value:
                    result = string.Format(Resource.AccumulationRuleWastageValueFormat, wastageValue);
                    break;

                // No wastage and any unlisted type both read as zero percent; for example, None
                // with a value of 5 still shows the percentage format with 0.
                case RoundingWastage.WastageTypeEnum.None:
                default:
                    result = string.Format(Resource.AccumulationRuleWastagePercentageFormat, 0.0);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets a description of the materials assigned to this Rule in a short, readable string.
        /// </summary>
        private static string AssignedMaterialsToString(AccumulationRuleHandle accumulationRule)
        {
            StringBuilder names = new StringBuilder();
            // The IDs are copied to an array once, so the count and the indexed reads below see
            // the same items.
            var materialIds = accumulationRule.MaterialList.ToArray();
            int numMaterialsAssigned = materialIds.Length;
            if (numMaterialsAssigned > 0)
            {
                names.Append(MaterialName(materialIds[0]));
                // At most ten names are shown. With 12 IDs the loop covers indexes 1 to 9 after
                // the first name, and with 3 IDs it gives "A, B, C".
                for (int i = 1; i < Math.Min(numMaterialsAssigned, 10); i++)
                {
                    names.Append(", ");
                    names.Append(MaterialName(materialIds[i]));
                }

                // denote to user that the list is incomplete
                if (materialIds.Length > 10)
                {
                    // The marker follows the tenth name directly with no separator, and a list of
                    // exactly ten IDs gets no marker.
                    names.Append("...");
                }
            }

            return names.ToString();
        }

        /// <summary>
        /// For an ID, return a material name.
        /// </summary>
        private static string MaterialName(Guid materialId)
        {
            // Searches every category in order and returns the first material whose Id matches.
            foreach (MaterialCategoryHandle category in MMSController.DataHandle.MaterialCategoryCollection)
            {
                var material = category.MaterialCollection.FirstOrDefault((mat) => mat.Id == materialId);
                if (material != null)
                {
                    return material.Name;
                }
            }

            // An ID found in no category gives an empty name, which still takes its place and its
            // separator in the list.
            return string.Empty;
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            // Controls that fall back to ToString show the rule name.
            return Name;
        }
        #endregion
    }
}
