using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.Validation
{
    /// <summary>Raised by a view model when it has validated, with the rules it found broken.</summary>
    public delegate void ValidatedEventHandler(object sender, IList<BrokenRule> errors);

    /// <summary>A view model that validates its entity: its broken rules and the Validated event.</summary>
    public interface IValidate
    {
        ErrorCollection Errors { get; }

        event ValidatedEventHandler Validated;

        bool IsValidatedEventRegistered();
    }

    /// <summary>A rule for the values of one property of an object.</summary>
    public abstract class BaseRule
    {
        /// <summary>Null where the value keeps the rule, else the rule it breaks.</summary>
        public abstract BrokenRule Validate(IValidateableObject entity, string propertyName, object value);
    }

    /// <summary>The rules registered for the properties of each type of object.</summary>
    public sealed class RuleManager
    {
        private readonly Dictionary<Tuple<Type, string>, List<BaseRule>> _rules = new Dictionary<Tuple<Type, string>, List<BaseRule>>();

        private RuleManager()
        {
        }

        public static RuleManager Instance { get; } = new RuleManager();

        /// <summary>Adds a rule for the property of objects of the type and of the types derived from it.</summary>
        public void Register(Type type, string propertyName, BaseRule rule)
        {
            lock (_rules)
            {
                var key = Tuple.Create(type, propertyName);
                if (!_rules.TryGetValue(key, out List<BaseRule> rules))
                {
                    _rules.Add(key, rules = new List<BaseRule>());
                }

                rules.Add(rule);
            }
        }

        /// <summary>The rules of the entity's property, those of its type first, then those of its base types.</summary>
        public List<BaseRule> GetRules(IValidateableObject entity, string propertyName)
        {
            var result = new List<BaseRule>();
            lock (_rules)
            {
                for (Type type = entity?.GetType(); type != null; type = type.BaseType)
                {
                    if (_rules.TryGetValue(Tuple.Create(type, propertyName), out List<BaseRule> rules))
                    {
                        result.AddRange(rules);
                    }
                }
            }

            return result;
        }

        /// <summary>The first of the rules that the value breaks as the entity's property, or null.</summary>
        public BrokenRule Validate(IValidateableObject entity, string propertyName, object value, IEnumerable<BaseRule> rules)
        {
            return rules.Select(rule => rule.Validate(entity, propertyName, value)).FirstOrDefault(broken => broken != null);
        }

        /// <summary>
        /// The first rule registered for the property that its present value breaks, or null. A list
        /// view calls it with the rows beside the entity (<paramref name="list"/>).
        /// </summary>
        public BrokenRule ValidateProperty(IValidateableObject entity, string propertyName, object list = null)
        {
            object value = System.ComponentModel.TypeDescriptor.GetProperties(entity)[propertyName]?.GetValue(entity);
            return Validate(entity, propertyName, value, GetRules(entity, propertyName));
        }
    }
}
