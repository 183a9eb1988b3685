/*
 * Read-only event data describing a configuration block change that has happened. The constructor
 * stores the change type and the block, and the two properties hand them back unchanged, so
 * neither value can be altered after construction.
 */
using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Common.BusinessLogic.BusinessOrganizationConfiguration
{
    public class ConfigurationBlockChangedEventArgs : EventArgs
    {
        #region Member Variables

        private ChangeType _changeType;
        private ConfigurationBlock _block;

        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Neither argument is checked, so a null block is stored as null and returned as null by
        /// Block.
        /// </summary>
        public ConfigurationBlockChangedEventArgs(ChangeType changeType, ConfigurationBlock block)
        {
            _changeType = changeType;
            _block = block;
        }

        #endregion Constructor

        #region Instance Properties

        public ChangeType ChangeType
        {
            get { return _changeType; }
        }

        public ConfigurationBlock Block
        {
            get { return _block; }
        }

        #endregion Instance Properties
    }
}
