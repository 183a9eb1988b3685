/*
 * Validates a value against a list of property-to-property comparison rules and, once the value
 * passes, schedules revalidation of the properties those comparisons point at. DoValidate hands
 * its own Context, DataItem and Group to each comparison before calling it, stops at the first
 * failure and takes over that rule's message ids. The revalidation is queued on the application
 * dispatcher, so it runs after the current validation has returned rather than inside it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;

namespace LormeNix.Foundation.UI.Validation.Rules
{
    [Serializable]
    public class DependencyPropertyRule : RuleBase
    {
        #region CTOR
        public DependencyPropertyRule() : base(ValidationStep.ConvertedProposedValue, false)
        {
        }
        #endregion

        #region Variables       

        /// <summary>
        /// Filled from XML through the read-only PropertyValueComparisons property; the list is
        /// created with the object and never reassigned, so the getter does not return null.
        /// </summary>
        List<PropertyValueComparisonRule> _propertyValueComparisonRules = new List<PropertyValueComparisonRule>();

        #endregion

        #region Public
        [System.Xml.Serialization.XmlArrayItem("PropertyValueComparison", typeof(PropertyValueComparisonRule))]
        public List<PropertyValueComparisonRule> PropertyValueComparisons
        {
            get
            {
                return _propertyValueComparisonRules;
            }
        }
        
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;
            foreach (PropertyValueComparisonRule rule in _propertyValueComparisonRules)
            {
                rule.Context = Context;
                rule.DataItem = DataItem;
                rule.Group = Group;

                result = rule.DoValidate(value, cultureInfo);
                if (!result.IsValid)
                {
                    this.MessageId = rule.MessageId;
                    this.FormattedMessageId = rule.FormattedMessageId;
                    this.FormattedMessageParameters = rule.FormattedMessageParameters;

                    break;
                }
            }

            // An empty list leaves the starting valid result in place, so it still queues
            // revalidation; any failure skips it.
            if (result.IsValid && Application.Current.Dispatcher != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(RevalidateDependencyRules),
                                                           System.Windows.Threading.DispatcherPriority.Normal);
            }

            return result;
        }

        #endregion

        #region Private    

        private void RevalidateDependencyRules()
        {
            foreach (PropertyValueComparisonRule rule in _propertyValueComparisonRules)
            {
                // The lookup result only gates the call; Revalidate receives true for comparisons
                // configured as DependencySide and false otherwise.
                var rules = Context.Lookup<DependencyPropertyRule>(rule.RulesPathOfDependencyProperty);              
                if (rules != null && rules.Count >= 0)
                {
                    Context.Revalidate(rule.RulesPathOfDependencyProperty, rule.DependencyValidationType == DependencyValidationType.DependencySide);
                }             
            }            
        }      
       
        #endregion
    }
}
