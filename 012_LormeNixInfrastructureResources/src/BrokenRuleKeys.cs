/*
 * Exposes the names of four Resource properties as string keys, read from expression trees so each
 * key follows its property through a rename. The names are computed once, at type initialization,
 * and read-only properties return them.
 */
namespace LormeNix.Infrastructure.Resources
{
    using System.Linq.Expressions;

    using static LormeNix.Infrastructure.Resources.Strings.Strings;

    public static class BrokenRuleKeys
    {
        public static string DatabaseFailedDelete { get { return _databaseFailedDelete; } }

        public static string DatabaseIgnoredDelete { get { return _databaseIgnoredDelete; } }

        public static string ItemCannotBeDeleted { get { return _itemCannotBeDeleted; } }

        public static string FormatFieldIsRequired { get { return _formatFieldIsRequired; } }

        private static readonly string _databaseFailedDelete = GetPropertyName(() => Resource.Database_Failed_Delete);
        private static readonly string _databaseIgnoredDelete = GetPropertyName(() => Resource.Database_Ignored_Delete);
        private static readonly string _itemCannotBeDeleted = GetPropertyName(() => Resource.Item_CannotBeDeleted);
        private static readonly string _formatFieldIsRequired = GetPropertyName(() => Resource.Validation_Format_FieldIsRequired);

        /// <summary>
        /// The lambda is never run, so no resource value is read; () =&gt;
        /// Resource.Item_CannotBeDeleted yields "Item_CannotBeDeleted". A body that is not a plain
        /// member access throws InvalidCastException.
        /// </summary>
        private static string GetPropertyName(Expression<System.Func<string>> propertyExpression)
        {
            MemberExpression expression = (MemberExpression)propertyExpression.Body;

            return expression.Member.Name;
        }
    }
}
