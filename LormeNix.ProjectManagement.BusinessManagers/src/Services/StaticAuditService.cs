using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessManagers.Services
{
    /// <summary>
    /// The audit of single property edits that the projects screens (part 182) make outside a
    /// grid: a context taken before the edit holds the property's value, and the procedure run after
    /// it has the auditor write a history record when the value changed and the property is tracked.
    /// </summary>
    public sealed class StaticAuditService
    {
        private static readonly StaticAuditService _instance = new StaticAuditService();

        private IAuditManager _assignedAuditManager;

        private StaticAuditService()
        {
        }

        public static StaticAuditService Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The audit manager the records go to when a call names no log destination of its own;
        /// null takes it back.
        /// </summary>
        public void AssignAuditManager(IAuditManager auditManager)
        {
            _assignedAuditManager = auditManager;
        }

        /// <summary>
        /// A context holding the value the entity's property (a dotted path) has now.
        /// </summary>
        public IPropertyAuditContext CreateAuditContext(IAuditableEntity entity, string propertyPath)
        {
            return new PropertyAuditContext(entity, propertyPath);
        }

        /// <summary>
        /// Audits the property the context holds after its edit. The record goes to the audit manager
        /// given when the call names its log destination (or none is assigned), else to the assigned
        /// one; it is described by the entity's type and property unless the identifier is left out,
        /// and a key of a related edit becomes its reason. The log text comes back with this change's
        /// line added; unchanged when nothing was written.
        /// </summary>
        public string BaseAuditProcedure(IPropertyAuditContext context, IAuditableEntity entity, IAuditManager auditManager,
            bool hasExplicitLogDestination = false, bool shouldWriteEntityIdentifier = true, string log = null,
            bool hasChange = true, string keyEdit = null)
        {
            IAuditManager manager = hasExplicitLogDestination || _assignedAuditManager == null ? auditManager : _assignedAuditManager;

            context.UpdateCurrentValue();
            manager.BusinessEntity = entity;
            manager.CurrentPropertyContext = context;

            AuditResult result = manager.Auditor.AuditPropertyChanged(context, hasChange);
            HistoryRecord record = result.Record;
            if (record == null)
            {
                return log;
            }

            if (shouldWriteEntityIdentifier && entity != null)
            {
                record.Description = string.Format("{0} - {1}", entity.GetType().Name, record.Description);
            }

            if (!string.IsNullOrEmpty(keyEdit))
            {
                record.Reason = keyEdit;
            }

            string line = string.Format("{0}: {1} -> {2}", record.Description, record.OldValue, record.NewValue);
            return string.IsNullOrEmpty(log) ? line : log + Environment.NewLine + line;
        }

        /// <summary>
        /// Points the records written for an entity not yet stored at the entity once it has its
        /// database id.
        /// </summary>
        public void UpdateAuditRecords(IAuditableEntity entity, IAuditManager auditManager)
        {
            foreach (HistoryRecord record in auditManager.HistoryRecords.Where(r => r.ChangedEntityDbId == 0))
            {
                record.ChangedEntityDbId = entity.DatabaseId ?? 0;
            }
        }
    }

    /// <summary>
    /// One audited property of an entity, read through its dotted path; the business property is
    /// the one the business object map of the entity's type declares under the path's last name.
    /// </summary>
    public sealed class PropertyAuditContext : IPropertyAuditContext
    {
        public PropertyAuditContext(IAuditableEntity entity, string propertyPath)
        {
            Entity = entity;
            PropertyPath = propertyPath;
            BusinessPropertyId = FindBusinessPropertyId(entity?.GetType(), propertyPath?.Split('.').Last());
            OriginalValue = ReadValue();
            CurrentValue = OriginalValue;
        }

        public IAuditableEntity Entity { get; }

        public string PropertyPath { get; }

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
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (Type type in types.Where(t => !t.IsAbstract && !t.ContainsGenericParameters && typeof(BusinessObjectMap).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
                {
                    yield return (BusinessObjectMap)Activator.CreateInstance(type);
                }
            }
        }
    }
}
