/*
 * Checks a material's name, description and edited property values against the validation rules
 * registered for this assembly, and returns either the failing rules or message-ready broken-rule
 * entries. The rule settings are looked up once, in the constructor. ValidateMaterialProperties
 * then calls AddBrokenRules for each value. AddBrokenRules fetches a cloned rule set from
 * GetRules, labels it with a display header, and keeps the rules that Utilities.Validate rejects.
 * GetBrokenRules runs the same pass and converts each failing rule through ParseInvalidRule. A
 * single RulesPathInfo is shared and mutated across the calls of one pass.
 */
using LormeNix.Foundation.UI.Validation;
using RuleManager = LormeNix.Foundation.UI.Validation.RuleManager;
using LormeNix.Foundation.UI.Validation.Configuration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Validation;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.View.UserDefined
{
    /// <summary>
    /// Defines the <see cref="MaterialPropertiesValidator" />
    /// </summary>
    internal sealed class MaterialPropertiesValidator
    {
        /// <summary>
        /// Defines the _validationSettings
        /// </summary>
        private readonly Foundation.UI.Validation.Configuration.ValidationSettings _validationSettings;

        /// <summary>
        /// Defines the _propertyHeaderMap
        /// </summary>
        private readonly Dictionary<string, string> _propertyHeaderMap = new Dictionary<string, string>
        {
            { "DesignDepth",   Resource.LormeNixProperty_DesignDepth },
            { "DesignWidth",   Resource.LormeNixProperty_DesignWidth },
            { "FlangeDepth",   Resource.LormeNixProperty_FlangeDepth },
            { "FlangeWidth",   Resource.LormeNixProperty_FlangeWidth },
            { "MassPerArea",   Resource.LormeNixProperty_MassPerArea },
            { "MassPerLength", Resource.LormeNixProperty_MassPerLength },
            { "MaterialName",  Resource.LormeNixProperty_Name         },
            { "NominalDepth",  Resource.LormeNixProperty_NominalDepth },
            { "NominalWidth",  Resource.LormeNixProperty_NominalWidth },
            { "Species",       Resource.LormeNixProperty_Species },
            { "WebThickness",  Resource.LormeNixProperty_WebThickness },
            { "Weight",        Resource.LormeNixProperty_Weight }
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialPropertiesValidator"/> class.
        /// </summary>
        internal MaterialPropertiesValidator()
        {
            // The lookup is keyed by this assembly's full name. If nothing is registered,
            // _validationSettings stays null, GetRules returns no rules, and every value passes.
            RuleManager.Instance.Rules.TryGetValue(GetType().Assembly.FullName, out _validationSettings);
        }

        /// <summary>
        /// The ValidateMaterialProperties
        /// </summary>
        /// <param name="name">The name<see cref="string"/></param>
        /// <param name="description">The description<see cref="string"/></param>
        /// <param name="matType">The matType<see cref="Materials.Common.MaterialType"/></param>
        /// <param name="properties">The properties<see cref="IEnumerable{PropertyEditHandle}"/></param>
        /// <returns>The broken rules<see cref="IEnumerable{RuleBase}"/></returns>
        internal IEnumerable<RuleBase> ValidateMaterialProperties(string name,
            string description,
            MaterialType matType,
            IEnumerable<PropertyEditHandle> properties)
        {
            List<RuleBase> brokenRules = new List<RuleBase>();
            // The same path object serves the whole pass. It targets the "GeneralEntity" settings
            // first, which supply the name and description rules.
            var rulesPathInfo = new RulesPathInfo("GeneralEntity", string.Empty);

            AddBrokenRules(brokenRules, rulesPathInfo, "MaterialName", name);
            AddBrokenRules(brokenRules, rulesPathInfo, "Description", description);

            // Switching to the material type's name after the name and description checks makes
            // the property rules come from that type's settings. Moving this line earlier would
            // check name and description against the type's rules instead.
            rulesPathInfo.ValidationObjectName = matType.ToString();
            foreach (var property in properties)
            {
                // FieldName selects both the configured rules and the header. A field with no
                // configured rules adds nothing.
                AddBrokenRules(brokenRules, rulesPathInfo, property.FieldName, property.Value);
            }

            return brokenRules;
        }

        /// <summary>
        /// The GetBrokenRules
        /// </summary>
        /// <param name="name">The name<see cref="string"/></param>
        /// <param name="description">The description<see cref="string"/></param>
        /// <param name="matType">The matType<see cref="Materials.Common.MaterialType"/></param>
        /// <param name="properties">The properties<see cref="IEnumerable{PropertyEditHandle}"/></param>
        /// <returns>The broken rules<see cref="IEnumerable{BrokenRule}"/></returns>
        internal IEnumerable<BrokenRule> GetBrokenRules(string name,
            string description,
            MaterialType matType,
            IEnumerable<PropertyEditHandle> properties)
        {
            // ToList runs validation once and returns a materialized list rather than a query that
            // would revalidate on every enumeration.
            return ValidateMaterialProperties(name, description, matType, properties)
                .Select(rule => ParseInvalidRule(rule)).ToList();
        }

        /// <summary>
        /// The AddBrokenRules
        /// </summary>
        /// <param name="brokenRules">The brokenRules<see cref="List{RuleBase}"/></param>
        /// <param name="rulesPathInfo">The rulesPathInfo<see cref="RulesPathInfo"/></param>
        /// <param name="propName">The propName<see cref="string"/></param>
        /// <param name="propVal">The propVal<see cref="string"/></param>
        private void AddBrokenRules(List<RuleBase> brokenRules, RulesPathInfo rulesPathInfo, string propName, string propVal)
        {
            // GetRules reads this property name from the shared path object, so it must be set
            // before that call.
            rulesPathInfo.PropertyName = propName;

            IEnumerable<RuleBase> propertyRules = GetRules(GetMessageHeader(propName), rulesPathInfo);
            // A rule counts as broken when Utilities.Validate returns false for the raw string
            // value.
            brokenRules.AddRange(propertyRules.Where(rule => !Utilities.Validate(propVal, rule)));
        }

        private string GetMessageHeader(string propertyFieldName)
        {
            // Unmapped names fall back to the field name itself. For example, "Description" has no
            // entry, so its header is the literal text "Description".
            if (!_propertyHeaderMap.TryGetValue(propertyFieldName, out string header))
            {
                header = propertyFieldName;
            }
            return header;
        }

        /// <summary>
        /// The GetRules
        /// </summary>
        /// <param name="messageHeader">The messageHeader<see cref="string"/></param>
        /// <param name="rulesPathInfo">The rulesPathInfo<see cref="RulesPathInfo"/></param>
        /// <returns>The <see cref="IEnumerable{RuleBase}"/></returns>
        private IEnumerable<RuleBase> GetRules(string messageHeader, RulesPathInfo rulesPathInfo)
        {
            var propertyRules = new List<RuleBase>();
            // When settings are missing, or no validation object matches the name, the list comes
            // back empty.
            ValidationObject validationObject = _validationSettings?[rulesPathInfo.ValidationObjectName]; 

            if (validationObject != null)
            {
                // The returned rules are built from Clone results. Each cloned rule's Group is the
                // cloned group, whose Property is the cloned property, whose ValidationObject is
                // the cloned object. The header is written onto the cloned rule.
                ValidationObject clonedValidationObject = validationObject.Clone() as ValidationObject;
                Foundation.UI.Validation.Configuration.Property property = validationObject[rulesPathInfo.PropertyName];

                if (property != null)
                {
                    Foundation.UI.Validation.Configuration.Property clonedProperty = property.Clone() as Foundation.UI.Validation.Configuration.Property;
                    clonedProperty.ValidationObject = clonedValidationObject;

                    // The originals' groups and rules are the ones iterated; only the objects
                    // added to the list are clones.
                    foreach (var ruleGroup in property.RuleGroups)
                    {
                        Foundation.UI.Validation.Configuration.RuleGroup clonedRuleGroup = ruleGroup.Clone() as Foundation.UI.Validation.Configuration.RuleGroup;
                        clonedRuleGroup.Property = clonedProperty;

                        foreach (var rule in ruleGroup.Rules)
                        {
                            RuleBase clonedRule = rule.Clone() as RuleBase;
                            clonedRule.Group = clonedRuleGroup;
                            // This header is what ParseInvalidRule passes as the sole message
                            // parameter when a rule supplies none of its own.
                            clonedRule.MessageHeader = messageHeader;

                            propertyRules.Add(clonedRule);
                        }
                    }
                }
            }

            return propertyRules;
        }

        private BrokenRule ParseInvalidRule(RuleBase rule)
        {
            BrokenRule br;
            // A formatted message id takes precedence over MessageId. It is paired with the rule's
            // own parameters when any exist, otherwise with the header. For example, a
            // "DesignDepth" rule with a formatted id and no parameters yields BrokenRule(id, [the
            // DesignDepth resource string]).
            if (!string.IsNullOrEmpty(rule.FormattedMessageId))
            {
                // these specific messages require specific parameters passed in.
                br = (rule.FormattedMessageParameters?.Length > 0) ? new BrokenRule(rule.FormattedMessageId, rule.FormattedMessageParameters) : new BrokenRule(rule.FormattedMessageId, new[] { rule.MessageHeader });
            }
            else
            {
                // Without a formatted id, only the plain MessageId is carried, with no parameters.
                br = new BrokenRule(rule.MessageId);
            }
            return br;
        }
    }
}
