using System;
using System.Linq.Expressions;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Admin.UI
{
    /// <summary>
    /// Names a property of <typeparamref name="T"/> from a lambda that reads it, as the sort
    /// descriptions of the screens take it.
    /// </summary>
    internal static class PropertyName<T>
    {
        public static string Get<TProperty>(Expression<Func<T, TProperty>> property)
        {
            return ReflectionHelper.GetPropertyName(property);
        }
    }
}
