/*
 * Shell-scoped payload whose flag is true when the project has just been activated; the flag stays
 * writable, so a subscriber can change it on the instance later subscribers receive.
 */
using System;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ProjectActiveStateChangedEventArgs : ShellAwareEventArgs
    {
        private bool _hasProjectJustBeenActivated;

        public ProjectActiveStateChangedEventArgs(bool hasProjectJustBeenActivated, Guid shellId)
            : base(shellId)
        {
            _hasProjectJustBeenActivated = hasProjectJustBeenActivated;
        }

        public bool HasProjectJustBeenActivated
        {
            get { return _hasProjectJustBeenActivated; }
            set { _hasProjectJustBeenActivated = value; }
        }
    }
}
