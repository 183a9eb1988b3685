using System;

namespace LormeNix.Foundation.Validation
{
    /// <summary>Keys under which the validation errors of an entity's properties are kept.</summary>
    public static class ValidationHelper
    {
        /// <summary>The key of the error of one property of the entity with the given id.</summary>
        public static string CreateErrorKey(Guid entityId, string propertyName)
        {
            return entityId.ToString() + "." + propertyName;
        }
    }
}
