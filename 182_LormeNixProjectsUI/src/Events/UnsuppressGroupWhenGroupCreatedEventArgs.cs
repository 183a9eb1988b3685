/*
 * Shell-scoped payload carrying the feature suppression type to lift when a group is created;
 * SuppressionType is writable, so a subscriber can change it on the instance that later
 * subscribers receive.
 */
using System;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class UnsuppressGroupWhenGroupCreatedEventArgs : ShellAwareEventArgs
    {
        private FeatureSuppressionTypes _suppressionType;

        public UnsuppressGroupWhenGroupCreatedEventArgs(FeatureSuppressionTypes suppressionType, Guid shellId)
            : base(shellId)
        {
            _suppressionType = suppressionType;
        }

        public FeatureSuppressionTypes SuppressionType
        {
            get { return _suppressionType; }
            set { _suppressionType = value; }
        }
    }
}
