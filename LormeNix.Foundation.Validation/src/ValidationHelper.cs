using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.Validation
{
    /// <summary>
    /// Keys under which the validation errors of an entity's properties are kept, and the broken
    /// rule lists that validation returns.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>The key of the error of one property of the entity with the given id.</summary>
        public static string CreateErrorKey(Guid entityId, string propertyName)
        {
            return entityId.ToString() + "." + propertyName;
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
