/*
 * Shell-scoped payload holding the seal groups whose status changed; the sequence is stored as
 * passed, without a copy or null substitution, so a deferred query runs on each enumeration.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.UI.Events;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.Projects.UI.Events
{
    public sealed class SealsStatusChangedEventArgs : ShellAwareEventArgs
    {
        private readonly IEnumerable<SealGroup> _sealGroups;

        public SealsStatusChangedEventArgs(IEnumerable<SealGroup> sealGroups, Guid shellId)
            : base(shellId)
        {
            _sealGroups = sealGroups;
        }


        public IEnumerable<SealGroup> SealGroups
        {
            get { return _sealGroups; }
        }
    }
}
