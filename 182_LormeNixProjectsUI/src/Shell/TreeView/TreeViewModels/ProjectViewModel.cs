using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;

using DevExpress.Mvvm.Native;
using Prism.Commands;
using Prism.Events;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Management.ApplicationFramework.Core.ViewModels;
using LormeNix.Management.Common.UI.Helpers;
using LormeNix.Management.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Projects.UI.Dialogs.MultiFamily;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Infrastructure.Entity;
using ApplicationSelectionListItemType = LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
  public partial class ProjectViewModel : BaseStructureAwareTreeViewModel, ISelectedAware
  {
    #region [Fields]

    private const string HeaderProperty = "Header";
    private const string IsActiveProperty = "IsActive";
    /// <summary>
    /// Holds the event aggregator subscriptions so Dispose can drop them all together.
    /// </summary>
    private readonly SubscriptionTokenCollection _subscriptions;
    private readonly IEventAggregator _eventAggregator;
    private readonly Project _project;
    private readonly ICollectionView _orderTransactionViewModels;
    private readonly Guid _shellId;
    private readonly DelegateCommand _copyCommand;
    private readonly TreeLabelHelper _labelHelper;
    private readonly IProjectTreeDeleteService _projectTreeDeleteService;
    private readonly IMultiFamilyPhaseManagerBC _multiFamilyPhaseManagerBC;
    private readonly IStructureManagerBC _smbc;
    private bool _isSelected;
    /// <summary>
    /// Backs the alert shown when some entity is outside every production group.
    /// </summary>
    private bool _isEntitiesNotIncludedInProductionGroups;

    #endregion [Fields]

    #region [Constructors]

    /// <summary>
    /// Creates a new instance of the <see cref="ProjectViewModel"/>
    /// using the specified <see cref="EventAggregator"/>, <see cref="Project"/>
    /// and shell unique identifier.
    /// </summary>
    /// <param name="eventAggregator">The event aggregator.</param>
    /// <param name="project">The project.</param>
    /// <param name="shellId">The shell unique identifier.</param>
    /// <param name="labelHelper">Label Helper.</param>
    /// <param name="newService">The New Service.</param>
    /// <param name="projectTreeDeleteService">Project Tree Delete Service</param>
    /// <param name="multiFamilyPhaseManagerBC">MultiFamily Phase Manager Business Component</param>
    public ProjectViewModel(IEventAggregator eventAggregator, Project project, Guid shellId, TreeLabelHelper labelHelper, 
      NewService newService, IProjectTreeDeleteService projectTreeDeleteService, IMultiFamilyPhaseManagerBC multiFamilyPhaseManagerBC, 
      IStructureManagerBC smbc)
        : base(project, null)
    {
      _eventAggregator = eventAggregator;
      _labelHelper = labelHelper;
      _projectTreeDeleteService = projectTreeDeleteService;
      _multiFamilyPhaseManagerBC = multiFamilyPhaseManagerBC;
      _smbc = smbc;

      _project = project;
      _shellId = shellId;
      // Copying is only run through Copy, which first checks that this node is selected.
      _copyCommand = new DelegateCommand(
        () =>
        {
          newService.CopyNewProject(_shellId, project);
        },
        CanCopyNewProject);

      // Delete availability is left to the delete service, which receives no child entity and this
      // shell.
      ContextMenuItems.Add(
        new ContextMenuViewModel(
          Resource.ProjectTree_DeleteProject,
          new DelegateCommand(
            () =>
            {
              DeleteProject(project, _shellId);
            },
            () =>
            {
              return _projectTreeDeleteService.CanDelete(project, null, _shellId);
            })));

      // Multifamily and multifamily master projects never get a copy entry.
      if (project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.MultiFamily &&
          project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.MultifamilyMaster)
      {
        ContextMenuItems.Add(
        new ContextMenuViewModel(
          Resource.ProjectTree_CopyProject,
          new DelegateCommand(Copy, CanCopy),
          ProjectCopyToView.NewProject));
      }

      // The alert refresh filters on _project.Id, so alerts for other projects are ignored; the UI
      // thread is used because bound properties change.
      _subscriptions = new SubscriptionTokenCollection(
        eventAggregator.GetEvent<OrderTransactionViewChangedEvent>().Subscribe(HandleOrderTransactionViewChangedEvent),
        _eventAggregator.GetEvent<RefreshEntitiesNotIncludedInProductionGroupsAlertEvent>().Subscribe(
          e => SetEntitiesNotIncludedInProductionGroups(), ThreadOption.UIThread, true, e => e.EntityId == _project.Id),
        _eventAggregator.GetEvent<ProjectTreeMultiFamilyNodeRemovedEvent>().Subscribe(OnMultiFamilyNodeRemoved, ThreadOption.UIThread, true));

      // Created after the base constructor has set up Children, which the view wraps.
      _orderTransactionViewModels = CreateOrderTransactionViewModelsView();
    }

    /// <summary>
    /// Copying is refused if any order transaction is archived or purged, and otherwise only
    /// allowed while the node is selected.
    /// </summary>
    private bool CanCopy()
    {
      if (_project.OrderTransactions.Any(ot => ot.IsArchived || ot.IsPurged))
      {
        return false;
      }
      return _isSelected;
    }

    /// <summary>
    /// The copy command follows the menu's rule: no archived or purged order transaction, and
    /// this node selected.
    /// </summary>
    private bool CanCopyNewProject()
    {
      return CanCopy();
    }

    #endregion [Constructors]

    #region [Properties]

    /// <summary>
    /// Gets the <see cref="ProjectViewModel"/>'s display name.
    /// </summary>
    /// <value>The model's display name.</value>
    public string Header
    {
      get
      {
        string displayReference;
        int orderTransactionCount;
        if (_project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamily
          || _project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultifamilyMaster)
        {
          // Multifamily projects count their phases instead of order transactions, which needs
          // DatabaseId; that query runs every time Header is read.
          orderTransactionCount = _multiFamilyPhaseManagerBC.GetMultiFamilyPhasesByProjectId(_project.DatabaseId.Value).Count();
        }
        else
        {
          orderTransactionCount = _project.OrderTransactions.Count();
        }
        
        // With no label data the header falls back to the project reference, e.g. "P-100 (3)".
        if (!_labelHelper.TryGetDisplayValue(TreeBusinessObjectType.Project, _project.Id, out displayReference))
        {
          return string.Format("{0} ({1})", _project.Reference, orderTransactionCount);
        }

        // A label that resolves to blank hides the whole header, count included.
        if (string.IsNullOrWhiteSpace(displayReference))
        {
          return string.Empty;
        }

        return string.Format("{0} ({1})", displayReference, orderTransactionCount);
      }
    }

    /// <summary>
    /// Gets a value indicating whether [is active].
    /// </summary>
    /// <value><c>true</c> if [is active]; otherwise, <c>false</c>.</value>
    public bool IsActive
    {
      get
      {
        return _project.IsActive;
      }
    }

    /// <summary>
    /// Gets the order transaction view models of this view model.
    /// </summary>
    /// <value>The order transaction view models.</value>
    public ICollectionView OrderTransactionViewModels
    {
      get { return _orderTransactionViewModels; }
    }

    /// <summary>
    /// Gets a value indicating whether any entities are not included in any production groups.
    /// </summary>
    public bool IsEntitiesNotIncludedInProductionGroups
    {
      get { return _isEntitiesNotIncludedInProductionGroups; }
      // Set raises change notification only when the value actually differs.
      private set { Set(ref _isEntitiesNotIncludedInProductionGroups, value, () => IsEntitiesNotIncludedInProductionGroups); }
    }

    /// <summary>
    /// Override to return the model.
    /// </summary>
    /// <returns>The model.</returns>
    public override object GetModel()
    {
      return _project;
    }

    /// <summary>
    /// Updates whether the view model is selected.
    /// </summary>
    /// <param name="isSelected">if set to <c>true</c> the viewmodel is selected; otherwise, <c>false</c>.</param>
    public void UpdateIsSelected(bool isSelected)
    {
      // Only stored, not raised as a change, so command states are not re-evaluated here.
      _isSelected = isSelected;
    }

    /// <summary>
    /// Sets whether any entities are not included in any production groups.
    /// </summary>
    public void SetEntitiesNotIncludedInProductionGroups()
    {
      // The project is flagged when any of its order transaction nodes is flagged.
      IsEntitiesNotIncludedInProductionGroups = OrderTransactionViewModels.Cast<OrderTransactionViewModel>()
        .Any(otvm => otvm.IsEntitiesNotIncludedInProductionGroups);
    }
    #endregion [Properties]

    #region [Overrides]

    /// <summary>
    /// Initializes any events necessary.
    /// </summary>
    protected override void InitializeEvents()
    {
      EventManager.AddPropertyChangedListener(_project, OnProjectPropertyChanged);
      // Adding or removing order transactions changes the count shown in the header.
      EventManager.AddCollectionChangedListener(_project.OrderTransactions, (s, e)=> OnPropertyChanged(HeaderProperty));
    }

    /// <summary>
    /// Releases the unmanaged resources and disposes of the managed resources
    /// of the specified type.
    /// </summary>
    /// <param name="disposing">
    /// <b>true</b> to release both managed and unmanaged resources; <b>false</b> to release
    /// only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        EventManager.RemoveListeners(_project);
        // Both the project and its order transactions list have listeners, so both must be
        // removed.
        EventManager.RemoveListeners(_project.OrderTransactions);
        // Without unsubscribing, the event aggregator would keep delivering events to a disposed
        // node.
        _subscriptions.Unsubscribe();
      }

      base.Dispose(disposing);
    }

    #endregion [Overrides]

    #region [Event Handlers]

    /// <summary>
    /// Handles the Order Transaction View changed event by notifying the label.
    /// </summary>
    /// <param name="eventArgs">The event args.</param>
    private void HandleOrderTransactionViewChangedEvent(OrderTransactionViewChangedEventArgs eventArgs)
    {
      // Any order transaction view change may change the label, so the header is re-read.
      OnPropertyChanged(() => Header);
    }

    /// <summary>
    /// Called when a property is changed on the project.
    /// </summary>
    /// <param name="sender">The object firing the event.</param>
    /// <param name="e">Arguments for the event.</param>
    private void OnProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "Reference":
          OnPropertyChanged(HeaderProperty);
          break;
        case IsActiveProperty:
          OnPropertyChanged(IsActiveProperty);
          break;
      }
      // A category change rebuilds the label data and resyncs the master flags on order
      // transactions and their structures; any other change only refreshes the project's label
      // level.
      if (e.PropertyName == nameof(_project.Category))
      {
        _labelHelper.CreateLabelData(_project);
        foreach (var otvm in _orderTransactionViewModels.SourceCollection.OfType<OrderTransactionViewModel>())
        {
          otvm.IsMaster = otvm.OrderTransaction.IsMaster;
          otvm.Children.OfType<StructureViewModel>().ForEach(x => x.IsMaster = otvm.IsMaster);
        }
      }
      else
      {
        _labelHelper.RefreshGroupTypeLevel(TreeBusinessObjectType.Project, _project.Id);
      }  

      // Every project property change is announced to the tree, whatever the property.
      _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(
        new ProjectTreeEntityInfoChangedEventArgs(
          ProjectTreeEntityInfoChangedEventArgs.ChangeType.PropertyChanged,
          typeof(Project), null, _project, Guid.Empty, _shellId, 0, false));

      // Raised even when the property has no effect on the header, since the labels may have
      // changed.
      OnPropertyChanged(() => Header);
    }
    #endregion [Event Handlers]

    #region [Private Methods]

    /// <summary>
    /// Create the order transaction view models collection.
    /// </summary>
    /// <returns>The view models collection.</returns>
    private ICollectionView CreateOrderTransactionViewModelsView()
    {
      // A separate CollectionViewSource is used so the filter does not hit the default view of
      // Children, which other code may filter.
      var collectionView = new CollectionViewSource { Source = Children }.View;
      collectionView.Filter = child => child is OrderTransactionViewModel;

      return collectionView;
    }

    /// <summary>
    /// Guard so the menu copy only acts on the selected project.
    /// </summary>
    private void Copy()
    {
      if (_isSelected)
      {
        _copyCommand.Execute();
      }
    }

    private void DeleteProject(Project project, Guid shellId)
    {
      // The delete goes ahead only if the service allows the tract quote to be deleted; otherwise
      // the user is shown an error.
      if (_projectTreeDeleteService.CanDeleteTractQuote(project))
      {
        _projectTreeDeleteService.Delete(project, null, shellId);
      }
      else
      {
        MessageBoxEx.ShowErrorMessage(Resource.Transaction_CannotDeleteTractQuote);
      }

    }

    private bool CanModifyRelease()
    {
      return _project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Tract;
    }

    private void OnMultiFamilyNodeRemoved(ProjectTreeMultiFamilyNodeRemovedEventArgs args)
    {
      // Only phase nodes belonging to this project are handled; nodes from other projects in the
      // same event are skipped.
      var phasesToRemove = args.RemovedNodes.Where(x => x.NodeType == NodeType.PhaseNode).Select(x => x.AssociatedEntity).OfType<MultiFamilyPhase>().Where(x => x.ProjectId == _project.DatabaseId).ToList();

      var phaseViewToRemove = Children.OfType<MultiFamilyPhaseViewModel>().ToList();
      foreach (var phase in phasesToRemove)
      {
        var phaseToRemovedView = phaseViewToRemove.FirstOrDefault(x => x.Phase.Id == phase.Id);
        if (phaseToRemovedView != null)
        {
          // Children are cleared before the phase node is taken out of the tree.
          phaseToRemovedView.Children.Clear();
          Children.Remove(phaseToRemovedView);
        }
      }

    }

    #endregion [Private Methods]
  }
}
