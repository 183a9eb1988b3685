/*
 * Shell-scoped payload carrying the project category as an ApplicationSelectionListItem, set once
 * in the constructor with no null check and read-only afterwards.
 */
using System;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ProjectCategoryChangedEventArgs : ShellAwareEventArgs
    {
        private ApplicationSelectionListItem _projectCategory;

        public ProjectCategoryChangedEventArgs(ApplicationSelectionListItem projectCategory, Guid shellId)
            : base(shellId)
        {
            _projectCategory = projectCategory;
        }

        public ApplicationSelectionListItem ProjectCategory
        {
            get { return _projectCategory; }
        }
    }
}
