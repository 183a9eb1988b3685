/*
 * Event data for a configuration block change that is about to happen. Deriving from
 * CancelEventArgs gives handlers a Cancel flag, and BrokenRules lets them report why the change
 * should not go ahead. The change type and the block are fixed at construction.
 */
using System.Collections.Generic;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Foundation.Validation;

namespace LormeNix.Common.BusinessLogic.BusinessOrganizationConfiguration
{
    public class ConfigurationBlockChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        #region Member Variables

        private ChangeType _changeType;
        private ConfigurationBlock _block;
        /// <summary>
        /// Created empty with the instance, so BrokenRules is never null. The property hands out
        /// this same list, so rules added through it stay on the event object.
        /// </summary>
        private List<BrokenRule> _brokenRules = new List<BrokenRule>();

        #endregion Member Variables

        #region Constructor

        public ConfigurationBlockChangingEventArgs(ChangeType changeType, ConfigurationBlock block)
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

        public List<BrokenRule> BrokenRules
        {
            get { return _brokenRules; }
        }
        #endregion Instance Properties
    }
}
