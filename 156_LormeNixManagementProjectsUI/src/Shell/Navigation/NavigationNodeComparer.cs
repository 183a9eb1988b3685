/*
 * Orders navigation nodes by the sort info the selection service holds for each node's Id. It uses
 * a SortInfoComparer that is rebuilt whenever the selected project changes. The constructor
 * subscribes to ProjectChanged and then seeds the comparer from the first project node, so
 * ordering works before any change event fires as long as a project node exists. The non-generic
 * Compare casts both arguments and hands them to the typed one.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;

namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    internal sealed class NavigationNodeComparer : IComparer<INavigationNode>, System.Collections.IComparer
    {
        #region Fields
        private readonly INavigationSelectionService _selectionService;
        /// <summary>
        /// Null while no project is selected; Compare then returns 0 for every pair, so nodes keep
        /// their existing order.
        /// </summary>
        private SortInfoComparer? _sortInfoComparer;
        #endregion Fields

        #region Constructor(s)
        internal NavigationNodeComparer(INavigationSelectionService selectionService)
        {
            _selectionService = selectionService;
            _selectionService.ProjectChanged += SelectionService_ProjectChanged;

            SelectionService_ProjectChanged(this, selectionService.ProjectNavigationNodes.FirstOrDefault());
        }
        #endregion Constructor(s)

        #region IComparer_NavigationNode Members
        public int Compare(INavigationNode? x, INavigationNode? y)
        {
            var valueToReturn = 0;

            if (_sortInfoComparer != null)
            {
                // A null node is looked up under Guid.Empty, so where a null lands in the order
                // depends on what GetSortInfo returns for that id.
                var xSortInfo = _selectionService.GetSortInfo(x?.Id ?? Guid.Empty);
                var ySortInfo = _selectionService.GetSortInfo(y?.Id ?? Guid.Empty);
                valueToReturn = _sortInfoComparer.Compare(xSortInfo, ySortInfo);
            }

            return valueToReturn;
        }
        #endregion IComparer_NavigationNode Members

        #region IComparer Members
        public int Compare(object? x, object? y)
        {
            // An argument that is not an INavigationNode becomes null and takes the same
            // Guid.Empty lookup.
            return Compare(x as INavigationNode, y as INavigationNode);
        }

        #endregion

        #region Private Methods
        private void SelectionService_ProjectChanged(object? sender, IProjectNavigationNode? project)
        {
            // The sort type comes from the newly selected project, and a null project clears the
            // comparer.
            _sortInfoComparer = project != null ? new SortInfoComparer(project.SortType, _selectionService.LabelHelper) : null;
        }
        #endregion Private Methods
    }
}
