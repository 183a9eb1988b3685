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
}
