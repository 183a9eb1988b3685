using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Validation.Configuration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Validation;

namespace LormeNix.Foundation.UI.Validation
{
  /// <summary>
  /// A helper class for convenince manipulations.
  /// </summary>
  public static class ValidationHelper
  {
    #region Methods (10)

    /// <summary>
    /// Tries to get its view model bound validator.
    /// </summary>
    /// <param name="dependencyObject">The depdendency object to get its view model.</param>
    /// <returns>Its view model bound validator.</returns>
    public static Validator GetValidator(DependencyObject dependencyObject)
    {
      if (dependencyObject == null)
      {
        throw new ArgumentNullException("dependencyObject");
      }
      return dependencyObject.GetValue(ValidationBehavior.ValidatorProperty) as Validator;
    }

    /// <summary>
    /// Finds the visual tree from current visual object.
    /// </summary>
    /// <typeparam name="TParent">Type of tree to search.</typeparam>
    /// <param name="obj">Current visual object.</param>
    /// <returns>The valid parent in visual tree if found, otherwise null.</returns>
    public static TParent FindVisualParent<TParent>(DependencyObject obj)
      where TParent : DependencyObject
    {
      // Each step tries the logical parent first and falls back to the visual parent, so elements
      // inside templates, which lack a logical parent, are still walked.
      var parent = obj;
      DependencyObject tmp = null;
      while (parent != null)
      {
        tmp = parent;
        if (typeof(TParent).IsInstanceOfType(parent))
        {
          return parent as TParent;
        }
        parent = LogicalTreeHelper.GetParent(tmp);
        if (parent == null)
        {
          parent = VisualTreeHelper.GetParent(tmp);
        }
      }
      return null;
    }

    /// <summary>
    /// Gets all errors.
    /// </summary>
    /// <param name="validator">The validator in which to get the errors.</param>
    /// <returns>All errors.</returns>
    public static Collection<RuleBase> GetAllErrors(Validator validator)
    {
      // Collects the validator's own errors first, then sub-validator errors depth first; a cycle
      // among sub-validators would recurse without end.
      var allErrors = new List<RuleBase>(validator.Errors);
      foreach (var subValidator in validator.SubValidators)
      {
        allErrors.AddRange(GetAllErrors(subValidator));
      }

      return new Collection<RuleBase>(allErrors);
    }

    /// <summary>
    /// Finds the label content based on target control name.
    /// </summary>
    /// <param name="obj">Input control.</param>
    /// <param name="controlName">Target control name.</param>
    /// <returns>Label content.</returns>
    public static string GetLabelContent(DependencyObject obj, string controlName)
    {
      string content = null;
      var element = obj as FrameworkElement;
      if (element != null && controlName != null)
      {
        var textBlock = element.FindName(controlName) as DependencyObject;
        if (textBlock != null)
        {
          content = textBlock.GetValue(TextBlock.TextProperty) as string;
        }
      }

      // Never returns null, so callers can test the result with IsNullOrEmpty alone.
      return content ?? String.Empty;
    }

    /// <summary>
    /// Tries to get the binding group from dependency object.
    /// </summary>
    /// <param name="dpo">Dependency object.</param>
    /// <returns>The associated binding group.</returns>
    public static BindingGroup GetBindingGroup(DependencyObject dpo)
    {
      return dpo.GetValue(FrameworkElement.BindingGroupProperty) as BindingGroup;
    }

    /// <summary>
    /// Gets the data item associated with the specified DependencyObject.
    /// </summary>
    /// <param name="dpo">Dependency object.</param>
    /// <returns>The associated data item.</returns>
    public static object GetDataItem(DependencyObject dpo)
    {
      // The data item set for the validator overrides the inherited DataContext.
      var dataItem = Validator.GetDataItemForValidator(dpo);
      if (dataItem == null)
      {
        dataItem = dpo.GetValue(FrameworkElement.DataContextProperty);
      }
      return dataItem;
    }

    /// <summary>
    /// Creates new binding and validation rules for dependency object.
    /// </summary>
    /// <param name="dpo">Dependency Object</param>
    public static void CreateNewBindingObject(DependencyObject dpo)
    {
      // Only a plain Binding is rebuilt; a multi binding or no binding is left as is.
      var oldBinding = BindingOperations.GetBindingBase(dpo, Validator.GetTargetProperty(dpo)) as Binding;
      if (oldBinding != null)
      {
        var newBinding = new Binding();
        newBinding.AsyncState = oldBinding.AsyncState;
        newBinding.BindingGroupName = oldBinding.BindingGroupName;
        newBinding.BindsDirectlyToSource = oldBinding.BindsDirectlyToSource;
        newBinding.Converter = oldBinding.Converter;
        newBinding.ConverterCulture = oldBinding.ConverterCulture;
        newBinding.ConverterParameter = oldBinding.ConverterParameter;
        // A binding allows only one of RelativeSource, Source and ElementName, so just the first
        // one set is copied.
        if (oldBinding.RelativeSource != null)
        {
          newBinding.RelativeSource = oldBinding.RelativeSource;
        }
        else if (oldBinding.Source != null)
        {
          newBinding.Source = oldBinding.Source;
        }
        else
        {
          newBinding.ElementName = oldBinding.ElementName;
        }
        newBinding.FallbackValue = oldBinding.FallbackValue;
        newBinding.IsAsync = oldBinding.IsAsync;
        newBinding.Mode = oldBinding.Mode;
        newBinding.NotifyOnSourceUpdated = oldBinding.NotifyOnSourceUpdated;
        newBinding.NotifyOnTargetUpdated = oldBinding.NotifyOnTargetUpdated;
        newBinding.NotifyOnValidationError = oldBinding.NotifyOnValidationError;
        // Validation rules are not copied, so the new binding starts with an empty rule
        // collection.
        newBinding.Path = oldBinding.Path;
        newBinding.StringFormat = oldBinding.StringFormat;
        newBinding.TargetNullValue = oldBinding.TargetNullValue;
        newBinding.UpdateSourceExceptionFilter = oldBinding.UpdateSourceExceptionFilter;
        newBinding.UpdateSourceTrigger = oldBinding.UpdateSourceTrigger;
        newBinding.ValidatesOnDataErrors = oldBinding.ValidatesOnDataErrors;
        newBinding.ValidatesOnExceptions = oldBinding.ValidatesOnExceptions;
        newBinding.XPath = oldBinding.XPath;
        BindingOperations.SetBinding(dpo, Validator.GetTargetProperty(dpo), newBinding);
      }
    }

    /// <summary>
    /// Removes all rules and clears-off exisiting broken rules from binging of specific property if there exists broken rule with same name.
    /// </summary>
    /// <param name="bindExBase">Binding expression to remove rules from.</param>
    /// <param name="ruleName">Rule name to remove.</param>
    public static void RemoveRuleAndClearInvalid(BindingExpressionBase bindExBase, string ruleName)
    {
      var rules = RuleManager.Instance.GetBindingRules(bindExBase);
      if (rules != null)
      {
        var hasInvalidRule = false;
        // Walking backwards keeps earlier indexes valid while items are removed.
        for (int i = rules.Count - 1; i > -1; i--)
        {
          var rule = rules[i] as RuleBase;
          if (rule != null && !String.IsNullOrEmpty(rule.Name) && rule.Name.Equals(ruleName))
          {
            rules.RemoveAt(i);
            // ClearInvalid runs when any removed matching rule has IsValid false.
            hasInvalidRule = hasInvalidRule || !rule.IsValid;
          }
        }

        if (hasInvalidRule)
        {
          System.Windows.Controls.Validation.ClearInvalid(bindExBase);
        }
      }
    }

    /// <summary>
    /// Creates a valid rule for the inner rule collection existing in the binding expression.
    /// </summary>
    /// <param name="rules">Inner rule collection in the binding expression.</param>
    /// <returns>A valid rule for the association binding expression.</returns>
    public static RuleBase CreateValidRule(Collection<ValidationRule> rules)
    {
      // The group of the first RuleBase is reused so the placeholder rule still refers to the same
      // property and object.
      var currentRule = rules.OfType<RuleBase>().FirstOrDefault();
      return currentRule != null ?
        new ValidRule { Group = currentRule.Group } :
        null;
    }

    /// <summary>
    /// Removes all rules and clears-off exisiting broken rules from binging of specific property.
    /// </summary>
    /// <param name="bindExBase">Binding expression to remove all rules from.</param>
    public static void RemoveAllRules(BindingExpressionBase bindExBase)
    {
      var rules = RuleManager.Instance.GetBindingRules(bindExBase);
      if (rules != null)
      {
        // Errors are cleared before the rules go, so the control does not keep showing a failure
        // from a rule that is no longer there.
        if (bindExBase.HasError)
        {
          System.Windows.Controls.Validation.ClearInvalid(bindExBase);
        }

        var validRule = CreateValidRule(rules) as ValidRule;
        // After clearing, at most one ValidRule remains, and only when a RuleBase was present to
        // supply its group.
        rules.Clear();
        if (validRule != null)
        {
          rules.Add(validRule);
        }
      }
    }

    #endregion Methods
  }
}
