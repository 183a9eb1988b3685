/*
 * Shell-scoped payload carrying the new sort type for the project tree; NewSortType is writable,
 * so a subscriber can change it on the instance every other subscriber shares.
 */
using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ProjectTreeSortTypeChangedEventArgs : ShellAwareEventArgs
    {
        private SortType _newSortType;

        public ProjectTreeSortTypeChangedEventArgs(SortType newSortType, Guid shellId)
            :base(shellId)
        {
            _newSortType = newSortType; 
        }

        #region Properties
        public SortType NewSortType
        {
            get { return _newSortType; }
            set { _newSortType = value; }
        }
        #endregion
    }
}
