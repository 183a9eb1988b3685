/*
 * RuleManager keeps XML-deserialized ValidationSettings per assembly and turns them into
 * ValidationRule objects attached to WPF bindings. Load must run first, or the lookups find no
 * settings and return empty rule collections. GetRules resolves an object and property from a
 * RulesPathInfo and returns cloned rules, each linked to cloned parents and given a message
 * header. AddRulesDynamically copies those rules into a Binding or MultiBinding and flags them
 * IsDynamicallyAdded, so ClearDynamicallyAddedBindingRules can later remove just them. CopyRules
 * needs a validator already attached to the owner through ValidationBehavior.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Serialization;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Validation.Configuration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Validation;

namespace LormeNix.Foundation.UI.Validation
{
  public sealed class RuleManager
  {
    #region Fields (2)

    /// <summary>
    /// Created by the static initializer; with the private constructor, Instance is the only
    /// RuleManager.
    /// </summary>
    private static RuleManager _instance = new RuleManager();
    /// <summary>
    /// Keyed by Assembly.FullName; one settings object per assembly.
    /// </summary>
    private Dictionary<string, ValidationSettings> _rules;

    #endregion Fields

    #region Constructors (1)

    private RuleManager()
    {
      _rules = new Dictionary<string, ValidationSettings>();
    }

    #endregion Constructors

    #region Properties (2)

    /// <summary>
    /// Gets the single RuleManager instance.
    /// </summary>
    public static RuleManager Instance => _instance;

    /// <summary>
    /// Gets the loaded rules, keyed by assembly full name.
    /// </summary>
    public Dictionary<string, ValidationSettings> Rules => _rules;

    #endregion Properties

    #region Methods (14)

    /// <summary>
    /// Loads the validation settings from an embedded resource of the given assembly.
    /// </summary>
    /// <param name="assembly">Assembly holding the resource.</param>
    /// <param name="validationManifestResourceName">Manifest resource name of the validation settings.</param>
    public void Load(Assembly assembly, string validationManifestResourceName)
    {
      using (var stream = assembly.GetManifestResourceStream(validationManifestResourceName))
      {
        var serializer = new XmlSerializer(typeof(ValidationSettings));
        var settings = serializer.Deserialize(stream) as ValidationSettings;
        // A repeated Load for the same assembly keeps the first settings. The resource is still
        // deserialized and the new result is discarded.
        if (!_rules.ContainsKey(assembly.FullName))
        {
          _rules.Add(assembly.FullName, settings);
        }
      }
    }

    /// <summary>
    /// Gets the rules for a property from the settings loaded for the given assembly.
    /// </summary>
    /// <param name="assembly">Assembly whose settings are used.</param>
    /// <param name="messageHeader">Message header of the rules.</param>
    /// <param name="rulesPathInfo">Path of the property to validate.</param>
    /// <returns>Copies of the matching rules.</returns>
    public Collection<RuleBase> GetRules(Assembly assembly, string messageHeader, RulesPathInfo rulesPathInfo)
    {
      if (assembly == null)
      {
        throw new ArgumentNullException("assembly");
      }
      if (rulesPathInfo == null)
      {
        throw new ArgumentNullException("rulesPathInfo");
      }
      ValidationSettings settings;
      // With no settings loaded for this assembly, settings stays null and the private GetRules
      // returns an empty collection instead of throwing.
      _rules.TryGetValue(assembly.FullName, out settings);
      return GetRules(settings, messageHeader, rulesPathInfo);
    }

    /// <summary>
    /// Gets the rules for a property using the settings found for the given dependency object.
    /// </summary>
    /// <param name="obj">Dependency object to validate.</param>
    /// <param name="rulesPathInfo">Path of the property to validate.</param>
    /// <returns>Copies of the matching rules.</returns>
    public Collection<RuleBase> GetRules(DependencyObject obj, RulesPathInfo rulesPathInfo)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }
      if (rulesPathInfo == null)
      {
        throw new ArgumentNullException("rulesPathInfo");
      }
      // Settings come from the first matching assembly found above the validator's container. The
      // header prefers the Validator label content and otherwise reads the Text of the named label
      // element.
      var settings = GetValidationSettings(obj);
      var messageHeader = Validator.GetLabelContent(obj);
      if (String.IsNullOrEmpty(messageHeader))
      {
        // GetLabelContent returns String.Empty rather than null when the name or element is
        // missing.
        messageHeader = ValidationHelper.GetLabelContent(obj, Validator.GetLabelControlName(obj));
      }
      return GetRules(settings, messageHeader, rulesPathInfo);
    }

    /// <summary>
    /// Gets the validation rules of a binding or multi binding expression.
    /// </summary>
    /// <param name="bindingExpressionBase">Binding expression.</param>
    /// <returns>The rule collection of the parent binding, or null.</returns>
    public Collection<ValidationRule> GetBindingRules(BindingExpressionBase bindingExpressionBase)
    {
      var bindingExpression = bindingExpressionBase as BindingExpression;
      if (bindingExpression != null)
      {
        // This is the binding's own live collection, so callers that add or remove items change
        // the rules the binding runs.
        return bindingExpression.ParentBinding.ValidationRules;
      }
      var multiBindingExpression = bindingExpressionBase as MultiBindingExpression;
      if (multiBindingExpression != null)
      {
        return multiBindingExpression.ParentMultiBinding.ValidationRules;
      }
      // Any other expression type yields null, and callers check for it.
      return null;
    }

    /// <summary>
    /// Converts broken rules into broken rule descriptions.
    /// </summary>
    /// <param name="errors">Broken rules.</param>
    /// <returns>Broken rule descriptions.</returns>
    public List<BrokenRule> Parse(Collection<RuleBase> errors)
    {
      var brokenRules = new List<BrokenRule>();
      foreach (var rule in errors)
      {
        // Picks the message. FormattedMessageId with parameters uses those parameters,
        // FormattedMessageId without them passes the header as the single parameter, and otherwise
        // MessageId is used with none. Example: FormattedMessageId "X", no parameters, header
        // "Name" gives BrokenRule("X", ["Name"]).
        if (!String.IsNullOrEmpty(rule.FormattedMessageId))
        {
          if (rule.FormattedMessageParameters != null && rule.FormattedMessageParameters.Length != 0)
          {
            brokenRules.Add(new BrokenRule(rule.FormattedMessageId, (IEnumerable<string>)rule.FormattedMessageParameters, (Exception)null));
          }
          else
          {
            brokenRules.Add(new BrokenRule(rule.FormattedMessageId, new[] { rule.MessageHeader }, (Exception)null));
          }
        }
        else
        {
          brokenRules.Add(new BrokenRule(rule.MessageId, (IEnumerable<string>)null, (Exception)null));
        }
      }
      return brokenRules;
    }

    /// <summary>
    /// Dispatches on the concrete expression type. Other BindingExpressionBase kinds are ignored.
    /// </summary>
    internal void AddRulesDynamically(DependencyObject obj, BindingExpressionBase bindingExpressionBase)
    {
      var bindingExpression = bindingExpressionBase as BindingExpression;
      if (bindingExpression != null)
      {
        AddBindingRulesDynamically(obj, bindingExpression);
        return;
      }
      var multiBindingExpression = bindingExpressionBase as MultiBindingExpression;
      if (multiBindingExpression != null)
      {
        AddMultiBindingRulesDynamically(obj, multiBindingExpression);
      }
    }

    /// <summary>
    /// Gets the rules declared through the rules path of the dependency object.
    /// </summary>
    /// <param name="obj">Dependency object.</param>
    /// <returns>Rules prepared for the dependency object.</returns>
    public Collection<ValidationRule> GetPreparedRules(DependencyObject obj)
    {
      // Returns an empty collection when the object has no rules path. The rules are given data
      // item and validator but are not attached to any binding here.
      var preparedRules = new Collection<ValidationRule>();
      var rulesPath = Validator.GetRulesPath(obj);
      if (!String.IsNullOrEmpty(rulesPath))
      {
        var rulesPathInfo = RulesPathInfo.Parse(rulesPath);
        var rules = Instance.GetRules(obj, rulesPathInfo);
        CopyRules(obj, rules, preparedRules);
      }
      return preparedRules;
    }

    /// <summary>
    /// Builds a complete chain with links both ways (rule, group, property, object), so code that
    /// walks up from the rule finds named parents.
    /// </summary>
    internal InvalidRule CreateGenericInvalidRule()
    {
      var rule = new InvalidRule();
      rule.Group = new RuleGroup { Name = "Dummy Rule Group" };
      rule.Group.Rules.Add(rule);
      var property = new Property { Name = "Dummy Property" };
      rule.Group.Property = property;
      property.RuleGroups.Add(rule.Group);
      var validationObject = new ValidationObject { Name = "Dummy Object" };
      property.ValidationObject = validationObject;
      validationObject.Properties.Add(property);
      return rule;
    }

    private Collection<RuleBase> GetRules(ValidationSettings settings, string messageHeader, RulesPathInfo rulesPathInfo)
    {
      var rules = new Collection<RuleBase>();
      // An unknown object name or null settings gives an empty result. Every group of the property
      // is copied.
      var validationObject = settings == null ? null : settings[rulesPathInfo.ValidationObjectName];
      if (validationObject != null)
      {
        // Each level is cloned and its parent link is pointed at the copied parent. The returned
        // rules therefore reference copies rather than the shared loaded objects reused for every
        // binding.
        var validationObjectCopy = validationObject.Clone() as ValidationObject;
        var property = validationObject[rulesPathInfo.PropertyName];
        if (property != null)
        {
          var propertyCopy = property.Clone() as Property;
          propertyCopy.ValidationObject = validationObjectCopy;
          foreach (var group in property.RuleGroups)
          {
            var groupCopy = group.Clone() as RuleGroup;
            groupCopy.Property = propertyCopy;
            foreach (var rule in group.Rules)
            {
              var ruleCopy = rule.Clone() as RuleBase;
              ruleCopy.Group = groupCopy;
              // Every rule gets the same header, which Parse uses when a formatted message has no
              // parameters.
              ruleCopy.MessageHeader = messageHeader;
              rules.Add(ruleCopy);
            }
          }
        }
      }
      return rules;
    }

    private void AddMultiBindingRulesDynamically(DependencyObject obj, MultiBindingExpression multiBindingExpression)
    {
      // An explicit rules path applies one rule set to the whole MultiBinding. Otherwise, only
      // when IsBasedOnSingleBinding is set, each child BindingExpression gets rules derived from
      // its own data item and path. If neither applies, nothing is added.
      var rulesPath = Validator.GetRulesPath(obj);
      if (!String.IsNullOrEmpty(rulesPath))
      {
        var rules = Instance.GetRules(obj, RulesPathInfo.Parse(rulesPath));
        foreach (var rule in rules)
        {
          // The flag lets ClearDynamicallyAddedBindingRules remove these rules while leaving rules
          // declared in markup.
          rule.IsDynamicallyAdded = true;
        }
        CopyRules(obj, rules, multiBindingExpression.ParentMultiBinding.ValidationRules);
        return;
      }
      if (Validator.GetIsBasedOnSingleBinding(obj))
      {
        foreach (var expression in multiBindingExpression.BindingExpressions)
        {
          var bindingExpression = expression as BindingExpression;
          if (bindingExpression != null)
          {
            AddBindingRulesDynamically(obj, bindingExpression);
          }
        }
      }
    }

    private void AddBindingRulesDynamically(DependencyObject obj, BindingExpression bindingExpression)
    {
      var rulesPath = Validator.GetRulesPath(obj);
      RulesPathInfo rulesPathInfo = null;
      // An explicit rules path takes precedence. Otherwise the binding path is walked through the
      // data item: for path "A.B", property A is read, and that value's type name plus "B" become
      // the object and property names.
      if (!String.IsNullOrEmpty(rulesPath))
      {
        rulesPathInfo = RulesPathInfo.Parse(rulesPath);
      }
      else if (bindingExpression.DataItem != null)
      {
        rulesPathInfo = RulesPathInfo.Parse(bindingExpression.DataItem, bindingExpression.ParentBinding.Path.Path);
      }
      // Stays null when there is neither a rules path nor a data item, and no rules are added.
      if (rulesPathInfo != null)
      {
        var rules = Instance.GetRules(obj, rulesPathInfo);
        foreach (var rule in rules)
        {
          rule.IsDynamicallyAdded = true;
        }
        CopyRules(obj, rules, bindingExpression.ParentBinding.ValidationRules);
      }
    }

    private void CopyRules(DependencyObject owner, Collection<RuleBase> source, Collection<ValidationRule> target)
    {
      // Throws when no validator is attached, so ValidationBehavior must have set one before rules
      // are copied.
      var validator = ValidationBehavior.GetValidator(owner);
      if (validator == null)
      {
        throw new NullReferenceException("Validator is null.");
      }
      foreach (var rule in source)
      {
        // The data item is the validator's data item if set, else the DataContext. It is read at
        // copy time, so a later DataContext change is not reflected.
        rule.DataItem = ValidationHelper.GetDataItem(owner);
        rule.Context = validator;
        target.Add(rule);
      }
    }

    private ValidationSettings GetValidationSettings(DependencyObject obj)
    {
      // Walks from the validator's Container up the logical tree. The first element whose type's
      // assembly has loaded settings wins, so an element from an assembly without settings falls
      // through to an ancestor's settings.
      for (DependencyObject current = ValidationBehavior.GetValidator(obj).Container; current != null; current = LogicalTreeHelper.GetParent(current))
      {
        ValidationSettings settings;
        if (_rules.TryGetValue(current.GetType().Assembly.FullName, out settings))
        {
          return settings;
        }
      }
      return null;
    }

    internal void ClearDynamicallyAddedBindingRules(BindingExpressionBase bindingExpressionBase)
    {
      var rules = GetBindingRules(bindingExpressionBase);
      if (rules != null)
      {
        // ToArray snapshots the matching rules before removal, so the collection is not changed
        // while it is being enumerated.
        foreach (var rule in rules.OfType<RuleBase>().Where(r => r.IsDynamicallyAdded).ToArray())
        {
          rules.Remove(rule);
        }
      }
    }

    #endregion Methods
  }
}
