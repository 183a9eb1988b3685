/*
 * Tree node for a business entity whose children may include report group nodes, shown through a
 * filtered default view of Children that hides any report group with no children. Groups added
 * through AddReportGroupChild also get a listener on their own children, and when a group turns
 * empty or non-empty the view is refreshed so the filter runs again. Children of any other kind
 * always stay visible.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;

using LormeNix.Common.UI.ViewModel;
using LormeNix.Management.ApplicationFramework.Core.ViewModels;
using LormeNix.Management.Common.UI.Helpers;
using LormeNix.Management.Common.UI.ViewModel;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
  public class ReportGroupContainerViewModel : TreeViewModel
  {
    #region [Fields]

    private readonly Infrastructure.Entity.BaseEntity _model;
    private readonly ICollectionView _reportGroupsView;

    #endregion

    #region [Constructors]

    public ReportGroupContainerViewModel(Infrastructure.Entity.BaseEntity model, TreeViewModel parent)
      : base(model, parent)
    {
      _model = model;
      _reportGroupsView = GetReportGroupChildrenView();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Override to return the model.
    /// </summary>
    /// <returns>The model.</returns>
    public override object GetModel()
    {
      return _model;
    }

    public void AddReportGroupChild(ReportGroupGroupingViewModel viewModel)
    {
      if (viewModel == null)
      {
        throw new ArgumentNullException("viewModel");
      }

      //We need to watch for when these items are added/removed from the list
      //to identified emptiness
      Children.Add(viewModel);
      // The group's Children must implement INotifyCollectionChanged, or this cast throws.
      EventManager.AddCollectionChangedListener((INotifyCollectionChanged)viewModel.Children, OnReportGroupItemsChanged);
    }



    private void OnReportGroupItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      var collection = (ICollection)sender;

      var shouldRefresh = false;

      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          // Refresh only when this add made the group non-empty: adding 1 item to an empty group
          // gives 1 == 1, while adding 1 to a group of 2 gives 3 != 1.
          shouldRefresh = collection.Count == e.NewItems.Count;
          break;
        case NotifyCollectionChangedAction.Remove:
          // Refresh only when the removal left the group empty.
          shouldRefresh = collection.Count == 0 && e.OldItems.Count > 0;
          break;
        case NotifyCollectionChangedAction.Reset:
          shouldRefresh = true;
          break;
      }

      if (shouldRefresh)
      {
        // The view does not track child counts itself, so its filter is re-run here.
        _reportGroupsView.Refresh();
      }
    }

    private ICollectionView GetReportGroupChildrenView()
    {
      var view = CollectionViewSource.GetDefaultView(Children);
      view.Filter = IsReportGroupNodeDisplayed;

      return view;
    }

    private static bool IsReportGroupNodeDisplayed(object obj)
    {
      //Any report group node with at least 1 child will display
      var reportGroup = obj as ReportGroupGroupingViewModel;
      return reportGroup == null || reportGroup.Children.Count > 0;
    }

    #endregion
  }
}
