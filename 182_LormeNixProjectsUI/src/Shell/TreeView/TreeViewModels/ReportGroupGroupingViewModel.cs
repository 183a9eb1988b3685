/*
 * Tree node for one report group that lazily builds a view over an item source, filtered to the
 * items whose ReportGroupId equals the group's Id. Nodes are made only through
 * GetViewModelsForReportGroups, which gives each report group its own node, all with the same
 * parent and source. Replacing Source drops the cached view, so the next read of SourceView builds
 * a fresh one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Windows.Data;

using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
  public class ReportGroupGroupingViewModel : TreeViewModel, IHasSuppressionType
  {
    private readonly ReportGroup _reportGroup;

    private object _source;
    private ICollectionView _sourceView;

    #region Properties

    public string Name
    {
      get { return _reportGroup.Name; }
    }

    public FeatureSuppressionTypes SuppressionType
    {
      get { return FeatureSuppressionTypes.ReportGroups; }
    }

    internal object Source
    {
      get { return _source; }
      private set
      {
        _source = value;
        // Dropping the cached view makes SourceView rebuild against the new source on its next
        // read.
        _sourceView = null;
      }
    }

    internal ICollectionView SourceView
    {
      get
      {
        if (_sourceView == null)
        {
          _sourceView = GetSourceView();
        }

        return _sourceView;
      }
    }

    public Guid Id
    {
      get { return _reportGroup.Id; }
    }

    internal ReportGroup ReportGroup
    {
      get { return _reportGroup; }
    }

    #endregion

    #region Methods

    private ReportGroupGroupingViewModel(ReportGroup reportGroup, TreeViewModel parent, object source)
      : base(parent)
    {
      if (reportGroup == null)
      {
        throw new ArgumentNullException("reportGroup");
      }

      _reportGroup = reportGroup;
      Source = source;
    }

    protected ICollectionView GetSourceView()
    {
      // A new CollectionViewSource gives a view apart from the source's default view, so this
      // filter does not affect other bindings to the same items.
      var view = new CollectionViewSource { Source = _source }.View;
      // With a null source no view exists, and null is returned.
      if (view != null)
        view.Filter = AssignedToReportGroup;

      return view;
    }

    private bool AssignedToReportGroup(object obj)
    {
      var item = obj as Item;
      // Anything that is not an Item is left out.
      return item != null && item.ReportGroupId == Id;
    }

    #endregion

    public static IEnumerable<ReportGroupGroupingViewModel> GetViewModelsForReportGroups(
      IEnumerable<ReportGroup> reportGroups, TreeViewModel parent, IEnumerable<Item> source)
    {
      if (reportGroups == null)
      {
        throw new ArgumentNullException("reportGroups");
      }

      // ToList builds all nodes at once, so a null report group throws here and later enumerations
      // reuse the same nodes.
      return reportGroups.Select(rg => new ReportGroupGroupingViewModel(rg, parent, source)).ToList();
    }

    /// <summary>
    /// Override to return the model.
    /// </summary>
    /// <returns>The model.</returns>
    public override object GetModel()
    {
      return this;
    }

    public override string ToString()
    {
      return Name;
    }
  }
}
