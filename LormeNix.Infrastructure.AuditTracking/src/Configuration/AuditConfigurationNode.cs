using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.AuditTracking.Configuration
{
    /// <summary>
    /// One level of an audit configuration path. A leaf holds one configuration; a group stands
    /// for its leaves: it is tracked when all of them are, and setting it sets them all.
    /// </summary>
    public sealed class AuditConfigurationNode : INotifyPropertyChanged
    {
        private readonly List<AuditConfigurationNode> _children = new List<AuditConfigurationNode>();
        private readonly AuditConfigurationInfo _info;

        public AuditConfigurationNode(string name, AuditConfigurationInfo info = null)
        {
            Name = name;
            _info = info;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; }

        public IEnumerable<AuditConfigurationNode> Children => _children;

        /// <summary>
        /// The leaf's configuration, or for a group that of its first leaf.
        /// </summary>
        public AuditConfigurationInfo ConfigurationInfo => _info ?? Leaves.Select(l => l._info).FirstOrDefault();

        /// <summary>
        /// The leaf's own configuration; none for a group.
        /// </summary>
        public IEnumerable<AuditTrackingConfiguration> Configurations =>
            _info == null ? Enumerable.Empty<AuditTrackingConfiguration>() : new[] { _info.Configuration };

        public bool IsTracked
        {
            get { return Leaves.All(l => l._info.Configuration.IsTracked); }
            set { Set(l => l._info.Configuration.IsTracked = value, nameof(IsTracked)); }
        }

        /// <summary>
        /// The leaves' reason selection (an AuditReasonSelections name); null where they differ.
        /// </summary>
        public string AuditReasonSelection
        {
            get
            {
                List<string> selections = Leaves.Select(l => l._info.Configuration.AuditSelection.ToString()).Distinct().ToList();
                return selections.Count == 1 ? selections[0] : null;
            }
            set
            {
                if (Enum.TryParse(value, out AuditReasonSelections selection))
                {
                    Set(l => l._info.Configuration.AuditSelection = selection, nameof(AuditReasonSelection));
                }
            }
        }

        internal void Add(AuditConfigurationNode child)
        {
            _children.Add(child);
        }

        private IEnumerable<AuditConfigurationNode> Leaves =>
            _info != null ? new[] { this } : _children.SelectMany(c => c.Leaves);

        private void Set(Action<AuditConfigurationNode> setLeaf, string propertyName)
        {
            foreach (AuditConfigurationNode leaf in Leaves)
            {
                setLeaf(leaf);
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
