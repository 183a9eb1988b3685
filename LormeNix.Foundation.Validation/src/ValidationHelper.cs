using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.Validation
{
    /// <summary>
    /// Keys under which the validation errors of an entity's properties (and property paths) are
    /// kept, and the broken rule lists that validation returns.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>The key of the error of one property of the entity with the given id.</summary>
        public static string CreateErrorKey(Guid entityId, string propertyName)
        {
            return entityId.ToString() + "." + propertyName;
        }

        /// <summary>The key an error collection keeps the rule under: null for a rule of no object.</summary>
        public static string GetErrorKey(BrokenRule brokenRule)
        {
            return brokenRule.ValidatedObject == null ? null : CreateErrorKey(brokenRule.ValidatedObject.Id, brokenRule.PropertyName);
        }

        /// <summary>Whether the property name is a path through properties of properties ("Address.Street").</summary>
        public static bool IsNestedProperty(string propertyName)
        {
            return propertyName != null && propertyName.IndexOf('.') > 0;
        }

        /// <summary>
        /// The key of the error of a property path: the key of its last property on the object
        /// that holds it, where that object is validated, else the key of the path on the entity.
        /// </summary>
        public static string CreateNestedErrorKey(IValidateableObject entity, string propertyName)
        {
            string[] path = propertyName.Split('.');
            object owner = entity;
            for (int i = 0; i < path.Length - 1 && owner != null; i++)
            {
                owner = System.ComponentModel.TypeDescriptor.GetProperties(owner)[path[i]]?.GetValue(owner);
            }

            return owner is IValidateableObject nested
                ? CreateErrorKey(nested.Id, path[path.Length - 1])
                : CreateErrorKey(entity.Id, propertyName);
        }

        /// <summary>No broken rule: what a validation that passes returns.</summary>
        public static IEnumerable<BrokenRule> EmptyBrokenRules
        {
            get { return Enumerable.Empty<BrokenRule>(); }
        }

        /// <summary>The one rule with the given message, or the resource id of one.</summary>
        public static IEnumerable<BrokenRule> CreateBrokenRule(string messageOrMessageId)
        {
            return new[] { new BrokenRule(messageOrMessageId) };
        }
    }
}
