namespace LormeNix.Common.UI.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This arguments is raised when openEntity in the Shell is requested.
    /// </summary>
    public sealed class OpenEntityEventArgs : EventArgs
    {
        private readonly string _entityName;

        private readonly Nullable<bool> _openInNewWindow;

        /// <summary>
        /// Data pairs the record's Guid with a long, passed through unchanged.
        /// </summary>
        private readonly KeyValuePair<Guid, long> _data;

        private readonly Guid _shellId;

        private readonly bool _openSimpleProjectShell;

        /// <summary>
        /// A null openInNewWindow leaves the choice of window to the handler; false and true are
        /// explicit requests.
        /// </summary>
        public OpenEntityEventArgs(KeyValuePair<Guid, long> data, string entityName, Guid shellId, Nullable<bool> openInNewWindow = null, bool openSimpleProjectShell = false)
        {
            this._data = data;
            this._entityName = entityName;
            this._shellId = shellId;
            this._openInNewWindow = openInNewWindow;
            // False unless asked, in which case the handler opens the simpler project shell.
            this._openSimpleProjectShell = openSimpleProjectShell;
        }

        public bool OpenSimpleProjectShell
        {
            get
            {
                return this._openSimpleProjectShell;
            }
        }

        public Guid ShellId
        {
            get
            {
                return this._shellId;
            }
        }

        /// <summary>
        /// Gets the selected entity data.
        /// </summary>
        public KeyValuePair<Guid, long> Data
        {
            get
            {
                return this._data;
            }
        }

        /// <summary>
        /// Gets the EntityName.
        /// </summary>
        public string EntityName
        {
            get
            {
                return this._entityName;
            }
        }

        /// <summary>
        /// Gets OpenInNewWindow flag.
        /// </summary>
        public Nullable<bool> OpenInNewWindow
        {
            get
            {
                return this._openInNewWindow;
            }
        }

        /// <summary>
        /// A request from no particular shell (an empty shell id, as the other callers pass when
        /// they have none), the handler choosing the window.
        /// </summary>
        public OpenEntityEventArgs(KeyValuePair<Guid, long> data, string entityName)
            : this(data, entityName, Guid.Empty)
        {
        }
    }

}
