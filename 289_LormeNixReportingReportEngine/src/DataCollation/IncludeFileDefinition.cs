/*
 * Describes an includable file by Guid and description, with the data context it requires, whether
 * it is configurable and whether multiple are allowed. All values are fixed at construction and
 * exposed read-only. The shorter constructors chain to the full one, defaulting to
 * DataContextType.None, not configurable and no multiples. EditConfiguration is the one virtual
 * hook.
 */
using System;
using System.Windows;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class IncludeFileDefinition
    {
        private Guid _id;
        private string _description;
        private DataContextType _requiredContext;
        private bool _isConfigurable;
        private bool _allowMultiple;

        public IncludeFileDefinition(Guid id, string description, DataContextType requiredContext, bool isConfigurable,
            bool allowMultiple)
        {
            _id = id;
            _description = description;
            _requiredContext = requiredContext;
            _isConfigurable = isConfigurable;
            _allowMultiple = allowMultiple;
        }

        public IncludeFileDefinition(Guid id, string description, DataContextType requiredContext, bool isConfigurable)
            : this(id, description, requiredContext, isConfigurable, false)
        {
        }

        public IncludeFileDefinition(Guid id, string description, DataContextType requiredContext)
            : this(id, description, requiredContext, false, false)
        {
        }

        public IncludeFileDefinition(Guid id, string description)
            : this(id, description, DataContextType.None, false, false)
        {
        }

        public Guid Id
        {
            get { return _id; }
        }

        public string Description
        {
            get { return _description; }
        }

        public DataContextType RequiredContext
        {
            get { return _requiredContext; }
        }

        public bool IsConfigurable
        {
            get { return _isConfigurable; }
        }

        public bool AllowMultiple
        {
            get { return _allowMultiple; }
        }

        /// <summary>
        /// The base returns the current configuration unchanged and ignores the owner window; a
        /// subclass can override it to edit the string with a WPF window as owner.
        /// </summary>
        public virtual string EditConfiguration(Window ownerWindow, string currentConfiguration)
        {
            return currentConfiguration;
        }
    }
}
