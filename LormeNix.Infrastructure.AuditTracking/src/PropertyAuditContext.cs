using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.AuditTracking
{
    /// <summary>
    /// One audited property of an entity, read through its dotted path; the business property is
    /// the one the business object map of the entity's type declares under the path's last name.
    /// </summary>
    public sealed class PropertyAuditContext : IPropertyAuditContext
    {
        public PropertyAuditContext(IAuditableEntity entity, string propertyPath)
            : this(entity, propertyPath, null, null)
        {
        }

        /// <summary>
        /// A context whose records are about the audit target given (else the entity itself), and
        /// whose property belongs to the dynamic object given (a tracking point's definition), if any.
        /// </summary>
        public PropertyAuditContext(IAuditableEntity entity, string propertyPath, object auditTarget, Guid? dynamicObjectId)
        {
            Entity = entity;
            AuditTarget = auditTarget;
            DynamicObjectId = dynamicObjectId;
            PropertyPath = propertyPath;
            BusinessPropertyId = FindBusinessPropertyId(entity?.GetType(), propertyPath?.Split('.').Last());
            OriginalValue = ReadValue();
            CurrentValue = OriginalValue;
        }

        public IAuditableEntity Entity { get; }

        public string PropertyPath { get; }

        /// <summary>The entity the records are written about when it is not the one audited; null for that one.</summary>
        public object AuditTarget { get; }

        /// <summary>The dynamic object the property belongs to; null for a plain property.</summary>
        public Guid? DynamicObjectId { get; }

        public Guid BusinessPropertyId { get; }

        public object OriginalValue { get; }

        public object CurrentValue { get; private set; }

        public void UpdateCurrentValue()
        {
            CurrentValue = ReadValue();
        }

        private object ReadValue()
        {
            object value = Entity;
            foreach (string name in (PropertyPath ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (value == null)
                {
                    return null;
                }

                PropertyInfo property = value.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (property == null)
                {
                    return null;
                }

                value = property.GetValue(value);
            }

            return value;
        }

        private static Guid FindBusinessPropertyId(Type entityType, string propertyName)
        {
            if (entityType == null || propertyName == null)
            {
                return Guid.Empty;
            }

            foreach (BusinessObjectMap map in GetMaps())
            {
                Type mapped = GetMappedType(map.GetType());
                if (mapped != null && mapped.IsAssignableFrom(entityType))
                {
                    BusinessPropertyMap property = map.Properties.FirstOrDefault(p => p.PropertyName == propertyName);
                    if (property != null)
                    {
                        return property.Id;
                    }
                }
            }

            return Guid.Empty;
        }

        private static Type GetMappedType(Type mapType)
        {
            for (Type type = mapType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(BusinessObjectMap<>))
                {
                    return type.GetGenericArguments()[0];
                }
            }

            return null;
        }

        private static IEnumerable<BusinessObjectMap> GetMaps()
        {
            return BusinessObjectManager.GetBusinessObjectMaps();
        }
    }
}
