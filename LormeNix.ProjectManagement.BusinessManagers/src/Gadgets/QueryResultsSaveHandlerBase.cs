using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.ProjectManagement.BusinessManagers.Gadgets
{
    /// <summary>
    /// What the savers of edited result rows share: each takes on the editable properties of its
    /// business objects and saves a changed cell by loading the object of the cell's row (by the key
    /// columns of the row), setting the entity property that the business property stands for,
    /// auditing the change with the audit manager it was given and storing the object with the
    /// history record. A cell that can't be saved gets the reason as its column error.
    /// </summary>
    public abstract class QueryResultsSaveHandlerBase : IQueryResultsSaveHandler
    {
        private readonly AuditManager _auditManager;

        protected QueryResultsSaveHandlerBase(AuditManager auditManager, params Guid[] businessObjectIds)
        {
            _auditManager = auditManager;
            PropertySelector = new QueryResultsPropertySelector(businessObjectIds);
        }

        public QueryResultsPropertySelector PropertySelector { get; }

        protected AuditManager AuditManager => _auditManager;

        public void SaveChanges(IEditDataTableContext context, IEnumerable<ClaimedChanges> changes, bool silentMode, bool recostRequested)
        {
            if (changes == null)
            {
                throw new ArgumentNullException(nameof(changes));
            }

            foreach (ClaimedChanges change in changes)
            {
                foreach (DataColumn column in change.Columns)
                {
                    BusinessPropertyMetadata property = column.GetPropertyMetadata();
                    if (!change.ClaimedProperties.Contains(property))
                    {
                        continue;
                    }

                    string error;
                    try
                    {
                        EntityKey key = DataTableUtilities.GetEntityKey(change.Row, column);
                        object value = change.Row[column] == DBNull.Value ? null : change.Row[column];
                        error = key == null || key.Equals(EntityKey.NullValue)
                            ? string.Format(Resource.Dashboard_EntityDeleted, GetBusinessObjectName(property))
                            : SaveValue(key, property, value, silentMode, recostRequested);
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                    }

                    change.Row.SetColumnError(column, error ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// Saves the value of the property on the object the key names; gives the reason where it
        /// could not (null or empty: saved).
        /// </summary>
        protected abstract string SaveValue(EntityKey key, BusinessPropertyMetadata property, object value, bool silentMode, bool recostRequested);

        /// <summary>
        /// Sets the property on the entity (a copy of the stored one, so that its changes are found
        /// against the cached original), audits the change and stores it through save with the
        /// history records written; the broken rules' messages, or null where none.
        /// </summary>
        protected string SetAndSave<TEntity>(TEntity entity, BusinessPropertyMetadata property, object value,
            Func<TEntity, IEnumerable<HistoryRecord>, IEnumerable<BrokenRule>> save)
            where TEntity : BaseEntity
        {
            if (entity == null)
            {
                return string.Format(Resource.Dashboard_EntityDeleted, GetBusinessObjectName(property));
            }

            var copy = (TEntity)entity.Clone();
            string propertyName = GetEntityPropertyName(copy.GetType(), property)
                ?? throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The property {0} can't be set on {1}.", property.Name, copy.GetType().Name));
            PropertyInfo propertyInfo = copy.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);

            var auditContext = new PropertyAuditContext(copy, propertyName);
            _auditManager?.ClearHistoryRecords();
            propertyInfo.SetValue(copy, ConvertValue(value, propertyInfo.PropertyType));
            auditContext.UpdateCurrentValue();
            _auditManager?.Auditor.AuditPropertyChanged(auditContext);

            IEnumerable<HistoryRecord> historyRecords = _auditManager?.HistoryRecords.ToList() ?? new List<HistoryRecord>();
            List<BrokenRule> brokenRules = (save(copy, historyRecords) ?? Enumerable.Empty<BrokenRule>()).ToList();
            _auditManager?.ClearHistoryRecords();
            return brokenRules.Any() ? string.Join(Environment.NewLine, brokenRules.Select(rule => rule.ErrorMessage)) : null;
        }

        /// <summary>
        /// The entity property a business property stands for: the one the audit map of its
        /// business object names for it, else the entity's settable property of the business
        /// property's name or field name.
        /// </summary>
        protected static string GetEntityPropertyName(Type entityType, BusinessPropertyMetadata property)
        {
            BusinessObjectMap map = BusinessObjectManager.GetBusinessObject(property.BusinessObjectMetadataId);
            var candidates = new[] { map?.Properties.FirstOrDefault(p => p.Id == property.Id)?.PropertyName, property.Name, property.FieldName };
            return candidates.FirstOrDefault(name => !string.IsNullOrEmpty(name)
                && entityType.GetProperty(name, BindingFlags.Instance | BindingFlags.Public)?.CanWrite == true);
        }

        /// <summary>
        /// The value as the property's type: null stays null (a value type's default where it is
        /// not nullable), enums by name or number, Guids and other types through their converters.
        /// </summary>
        protected static object ConvertValue(object value, Type targetType)
        {
            Type type = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (value == null || (value is string text && string.IsNullOrWhiteSpace(text) && type != typeof(string)))
            {
                return targetType.IsValueType && Nullable.GetUnderlyingType(targetType) == null ? Activator.CreateInstance(targetType) : null;
            }

            if (type.IsInstanceOfType(value))
            {
                return value;
            }

            if (type.IsEnum)
            {
                return value is string name ? Enum.Parse(type, name, true) : Enum.ToObject(type, value);
            }

            TypeConverter converter = TypeDescriptor.GetConverter(type);
            if (value is string s && converter.CanConvertFrom(typeof(string)))
            {
                return converter.ConvertFromString(null, CultureInfo.CurrentCulture, s);
            }

            return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
        }

        private static string GetBusinessObjectName(BusinessPropertyMetadata property)
        {
            return property == null ? string.Empty : Metadata.GetBusinessObjectMetadata(property.BusinessObjectMetadataId)?.Name ?? string.Empty;
        }
    }
}
