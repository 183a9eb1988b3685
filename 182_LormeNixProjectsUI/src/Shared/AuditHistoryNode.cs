/*
 * Holds one node of an audit history tree. Each node carries the business object type, entity id
 * and name, and event nodes also carry time, user, description, old and new values and a reason.
 * Every field is read-only after construction; only the Children list can change. SortChildren
 * orders each level recursively with CompareTo, by name and then by event time.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking.Configuration;

#endregion

// ReSharper disable once CheckNamespace
namespace LormeNix.Projects.UI.Shared
{
    public sealed class AuditHistoryNode : ObservableObject, IComparable<AuditHistoryNode>
    {
        /// <summary>
        /// Builds a grouping node with no owner type, configuration or event time, and empty text
        /// fields.
        /// </summary>
        public AuditHistoryNode(CommonBusinessObjectType boType, long entityDbId, string name) 
            : this(boType, entityDbId, null, name, null, null, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }
        public AuditHistoryNode(CommonBusinessObjectType boType, long entityDbId, 
                                     byte? ownerType, string name, AuditConfigurationInfo configurationInfo, 
                                     DateTime? eventTime, string userName, string description, string oldValue, string newValue, 
                                     string reason)
        {
            _businessObjectType = boType;
            _entityDbId = entityDbId;
            _ownerType = ownerType;
            _name = name;
            _configurationInfo = configurationInfo;
            _eventTime = eventTime;
            _userName = userName;
            _description = description;
            _oldValue = oldValue;
            _newValue = newValue;
            _reason = reason;
        }

        private readonly CommonBusinessObjectType _businessObjectType;
        private readonly long _entityDbId;
        private readonly string _name;
        private readonly DateTime? _eventTime;
        private readonly string _userName;
        private readonly string _description;
        private readonly string _oldValue;
        private readonly string _newValue;
        private readonly string _reason;
        private readonly AuditConfigurationInfo _configurationInfo;
        private readonly byte? _ownerType;

        /// <summary>
        /// Exposed as a mutable IList so builders can add children; call SortChildren after the
        /// tree is complete.
        /// </summary>
        private readonly List<AuditHistoryNode> _children = new List<AuditHistoryNode>();

        public IList<AuditHistoryNode> Children { get { return _children; } }
        public CommonBusinessObjectType BusinessObjectType { get { return _businessObjectType; }}
        public long EntityDbId { get { return _entityDbId; } }
        public string Name { get { return _name; } }
        public AuditConfigurationInfo ConfigurationInfo { get { return _configurationInfo; } }
        public DateTime? EventTime { get { return _eventTime; } }
        public string UserName { get { return _userName; } }
        public string Description { get { return _description; } }
        public string OldValue { get { return _oldValue; } }
        public string NewValue { get { return _newValue; } }
        public string Reason { get { return _reason; } }
        public byte? OwnerType { get { return _ownerType; } }

        public override string ToString()
        {
            return Name;
        }

        public void SortChildren()
        {
            _children.Sort();
            // Recurses after sorting, so every level below is ordered as well.
            _children.ForEach(n => n.SortChildren());
        }

        #region IComparable

        public int CompareTo(AuditHistoryNode other)
        {
            // A null other sorts before this node.
            if (other == null)
                return 1;
            int rtn = this.Name.CompareTo(other.Name);
            if (rtn == 0)
            {
                // For equal names, nodes with a time come first: "A" at 10:00 sorts before "A"
                // with no time, and two timed nodes sort earliest first.
                if (!this.EventTime.HasValue)
                {
                    rtn = !other.EventTime.HasValue ? 0 : 1;
                }
                else
                {
                    rtn = other.EventTime.HasValue ? this.EventTime.Value.CompareTo(other.EventTime.Value) : -1;
                }
            }
            return rtn;
        }

        #endregion
    }
}
