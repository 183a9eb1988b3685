/*
 * Bill-of-materials view that shows the shopping cart and material details for one job through a
 * hosted control. Each job gets its own presenter, kept in a map keyed by job data. The map entry
 * is reused when the job is shown again, renamed along with the job, and dropped when the job
 * closes. Setting a job replaces the view router, then finds or creates the presenter and loads it
 * into the control together with the saved grid layout. Grid mouse events and selections become
 * user input and go to the router. Draft-mode notifications stop updates and hide the control,
 * then resume both on the way back to solid mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using LormeNix.DevEx.Structure;
using LormeNix.Infrastructure.DAC.InputComparisonReport;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.UI.DXUI;
using LormeNix.Settings;
using LocalizedStringsID = global::Daldaren.LocalizedStrings.Strings.ID;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.ServiceInterfaces.ShoppingCart;
using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Shared.DebugTools;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces.DraftMode;
using Daldaren.ServiceInterfaces.Menu;

namespace Daldaren.UI
{
  public class BomView : 
    BaseView,
    IDraftModeStatusChangeObserver
  {
    private BomViewPresenter _presenter;
    private Guid _lastViewedEntityID = Guid.Empty;
    private JobComparisonData _jobData;
    private bool shouldProcessUpdates;
    private BomControl _bomControl;
    private Dictionary<JobComparisonData, BomViewPresenter> _presenters = new Dictionary<JobComparisonData, BomViewPresenter>();
    /// <summary>
    /// Job selection count recorded after the last grid-driven selection or update. A change since
    /// then means the selection came from somewhere else.
    /// </summary>
    private int previousJobSelectionCount = 0;

    public BomView(MainFrame parent) :
      base(parent, ViewType.BOM)
    {
      _bomControl = new BomControl(this);
      _bomControl.Dock = DockStyle.Fill;
      _bomControl.Visible = false;
      Controls.Add(_bomControl);

      DisplayTitlebar();
    }

    /// <summary>
    /// Re-keys the cached presenter under the new job data. The current job data changes only when
    /// a presenter was cached for it.
    /// </summary>
    public override void OnJobNameChanged(JobComparisonData newJobData)
    {
      if (ViewPresenterMap.ContainsKey(CurrentJobData))
      {
        BomViewPresenter oldPresenter = ViewPresenterMap[CurrentJobData];
        ViewPresenterMap.Remove(CurrentJobData);
        CurrentJobData = newJobData;
        ViewPresenterMap.Add(CurrentJobData, oldPresenter);
      }
      base.OnJobNameChanged(newJobData);
    }

    /// <summary>
    /// Reports the active view's type while another view is active, so input forwarded from this
    /// view is routed as if it came from that view.
    /// </summary>
    public override ViewType ViewType
    {
      get
      {
        BaseView view = mainFrame.ActiveView;
        return (view != null && this != view) ? view.ViewType : base.ViewType;
      }
    }

    public override void OnAppIdleBufferUpdate()
    {
    }

    public override void JobChanged()
    {
      UpdateData();

      base.JobChanged();
    }

    /// <summary>
    /// A null factory clears the view. The same job again returns false and changes nothing. A new
    /// job unsubscribes and clears the old router first, so returns true only when a new router was
    /// created and initialized.
    /// </summary>
    public override bool SetJob(IViewRouterFactory factory, JobComparisonData newJobData)
    {
      bool newViewRouting = false;

      if (factory == null)
      {
        CurrentJobData = JobComparisonData.Empty;
        OnClear();
      }
      else if (newJobData != CurrentJobData)
      {
        StatusListener.UpdateStatus("Bom SetJob");

        if (viewRouter != null)
        {
          viewRouter.Unsubscribe(this);
          OnClear();
        }

        viewRouter = factory.NewViewRouter();
        SubscribeToViewRouter(viewRouter);
        CurrentJobData = newJobData;

        Initialize(this.viewRouter);
        newViewRouting = true;
      }

      return newViewRouting;
    }

    /// <summary>
    /// Any style that carries the scalable-flooring flag is rejected, even if other flags are
    /// combined with it.
    /// </summary>
    public override bool SupportsJobStyle(JobApplicationStyle style)
    {
      return !style.HasFlag(JobApplicationStyle.ScalableFlooring);
    }

    public override void OnJobClosed(JobComparisonData closedJobData)
    {
      base.OnJobClosed(closedJobData);

      if (ViewPresenterMap.ContainsKey(closedJobData))
      {
        ViewPresenterMap.Remove(closedJobData);
      }
      if (closedJobData == this.CurrentJobData)
      {
        OnClear();
      }
    }

    /// <summary>
    /// The cart and selection state are written into the program setting before the base closing
    /// runs.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      // Ask the bom to save its cart and selection state.
      BOMGridLayoutSettings bomGridLayoutSettings = Program.Services.GetProgramSetting<BOMGridLayoutSettings>();
      _bomControl.SaveUIViewState(bomGridLayoutSettings);
      Program.Services.SetProgramSetting<BOMGridLayoutSettings>(bomGridLayoutSettings);
      base.OnClosing(e);
    }
    internal void DisplayContextMenu(Point location, Control parent)
    {
      OnAppIdleUIUpdate();

      CommandArray commands = GetViewCommands(true);
      MainFrm.CommandUI.CreatePopupMenuFromCommands(location, parent, commands);
    }

    /// <summary>
    /// Does nothing without a router. The presenter is unloaded from the control before the router
    /// is dropped, and the presenter stays cached in the map for reuse.
    /// </summary>
    public override void OnClear()
    {
      if (viewRouter != null)
      {
        // Start with the BOM detail/shopping cart presenter
        if (Presenter != null)
        {
          _bomControl.UnloadPresenter(Presenter);
        }
        viewRouter.Unsubscribe(this);
        viewRouter = null;
        CurrentJobData = JobComparisonData.Empty;
        Presenter = null;
      }
    }

    public override void InvalidateView()
    {
      _bomControl.Flush();
    }

    protected override void DisplayTitlebar()
    {
      Text = LocalizedStrings.Strings.Text(LocalizedStringsID.BOM_window_title);
    }

    /// <summary>
    /// Returns true whenever both the input and the router exist, whatever the router does with the
    /// input.
    /// </summary>
    public override bool MouseButton(UserInput info)
    {
      bool processed = false;

      if ((info != null) && (ViewRouter != null))
      {
        ViewRouter.ViewType = ViewType;
        AppPortal.ProcessMouseButton(ref info, ViewRouter);
        processed = true;
      }

      return processed;
    }

    /// <summary>
    /// Ignores empty IDs and the same entity viewed twice in a row. Only non-job entities scroll
    /// the grid to their row.
    /// </summary>
    public override void OnCurrentViewedEntityChanged(ViewChangedEventArgs args)
    {
      if (!Visible || !ShouldProcessUpdates)
      {
        return;
      }

      if(args.CurrDetails.ObjectID != Guid.Empty && args.CurrDetails.ObjectID != _lastViewedEntityID)
      {
        _lastViewedEntityID = args.CurrDetails.ObjectID;
        if (!args.CurrDetails.IsJob)
        {
          _bomControl.MakeRowVisible(args.CurrDetails.ObjectID);
        }
      }
    }

    #region BomView implementation

    internal BomViewPresenter Presenter
    {
      get
      {
        return _presenter;
      }
      set
      {
        _presenter = value;
      }
    }

    private JobComparisonData CurrentJobData
    {
      get { return _jobData; }
      set { _jobData = value; }
    }

    /// <summary>
    /// Reads false whenever no presenter is loaded, whatever the stored flag is, so callers can use
    /// the presenter after this check passes.
    /// </summary>
    private bool ShouldProcessUpdates
    {
      get { return shouldProcessUpdates && Presenter != null; }
      set { shouldProcessUpdates = value; }
    }

    private Dictionary<JobComparisonData, BomViewPresenter> ViewPresenterMap
    {
      get { return _presenters; }
    }

    private void ResetShoppingCart()
    {
      _bomControl.ButtonResetGroups_Click(this, new EventArgs());
    }

    private void EditShoppingCart()
    {
      _bomControl.ButtonEditShoppingCart_Click(this, new EventArgs());
    }
    #endregion

    #region BomView private methods
    
    /// <summary>
    /// The control is initialized only on first use. In draft mode updates are turned off and the
    /// control is hidden. The presenter is stored in the map before the viewer check, so a cart not
    /// viewable in the viewer still stays cached while Presenter becomes null and nothing is
    /// loaded.
    /// </summary>
    private void Initialize(IViewRouter viewRouter)
    {
      if (ViewPresenterMap.ContainsKey(CurrentJobData))
      {
        Presenter = ViewPresenterMap[CurrentJobData];
      }
      else
      {
        Presenter = new BomViewPresenter(viewRouter);
      }

      if(!_bomControl.Initialized)
      {
        _bomControl.Initialize();
      }

      ShouldProcessUpdates = (viewRouter == null || !viewRouter.InDraftMode);
      _bomControl.Visible = ShouldProcessUpdates;
      ViewPresenterMap[CurrentJobData] = Presenter;

      if (!SecurityChecker.IsViewerApplication || Presenter.ShoppingCart.ContainedCart.Props.ViewableInViewer)
      {
        viewRouter.ViewPresenter = Presenter;
        BOMGridLayoutSettings bomGridLayoutSettings = Program.Services.GetProgramSetting<BOMGridLayoutSettings>();
        _bomControl.LoadPresenter(Presenter, bomGridLayoutSettings);
      }
      else
      {
        Presenter = null;
      }
    }

    /// <summary>
    /// Changes are bracketed by the control's begin and end update calls. If the job's
    /// selected-item count has changed since the last recorded value, for example from 2 to 3 by a
    /// selection made elsewhere, the details pane switches to showing the selected group.
    /// </summary>
    private void UpdateData()
    {
      if (ShouldProcessUpdates)
      {
        StatusListener.UpdateStatus("Updating BOM View");

        _bomControl.BeginUpdate();
        Presenter.Update();

        if (Presenter != null)
        {
          int selectedJobsCount = (Presenter.ViewRouter as IViewRouterEx).JobPortal.Job.SelectedItems.Count;
          if (previousJobSelectionCount != selectedJobsCount)
          {
            previousJobSelectionCount = selectedJobsCount;
            Presenter.DetailsMode = MaterialDetailsPopulationMode.SelectedGroup;
          }
        }
        _bomControl.EndUpdate();
      }
    }

    /// <summary>
    /// Records the selection count after forwarding the input, so a selection made in this grid
    /// does not later reset the details mode during an update.
    /// </summary>
    internal void OnSelectionChanged(object sender, SelectionChangeEventArgs data)
    {
      UserInput info = new UserInput();
      info.ViewType = ViewType;
      info.SelectedEntityIDs = data.SelectedIds.ToList();
      info.EventDetails = UserInput.InputEvent.ItemSelected;
      MouseButton(info);
      if (Presenter != null)
      {
        previousJobSelectionCount = (Presenter.ViewRouter as IViewRouterEx).JobPortal.Job.SelectedItems.Count;
      }
    }

    /// <summary>
    /// The context menu opens only on a right-click with at least one selected row that has a
    /// non-negative row handle.
    /// </summary>
    internal void Grid_MouseUp(object sender, MouseEventArgs e)
    {
      LormeNixDevExGridView grid = sender as LormeNixDevExGridView;
      if (grid == null)
      {
        return;
      }
      if (e.Button == MouseButtons.Right)
      {
        if (grid.GetSelectedRows().Any(i => i >= 0))
        {
          OnAppIdleUIUpdate();
          CommandArray commands = GetViewCommands(true);
          MainFrm.CommandUI.CreatePopupMenuFromCommands(e.Location, grid.GridControl.Control, commands);
        }
      }
    }

    /// <summary>
    /// The router is activated on any button press, before the sender check. Only a left
    /// double-click with at least one selected entity is forwarded, together with the Shift, Ctrl
    /// and Alt states held at that moment.
    /// </summary>
    internal void Grid_MouseDown(object sender, MouseEventArgs e)
    {
      // Activate router if grid is clicked and it is not current
      if ((ViewRouter != null) && (ViewRouter.CurrentView.View != this))
      {
        ViewRouter.Activate();
      }

      BomGridControl grid = sender as BomGridControl;
      if (grid == null)
      {
        return;
      }
      // If it's a mouse button down, handle the entities here
      if (e.Button == MouseButtons.Left)
      {
        if (e.Clicks > 1)
        {
          List<Guid> targetIds = grid.GetSelectedEntityIds();

          if (targetIds.Count > 0)
          {
            UserInput info = new UserInput();
            info.LeftButtonDown = true;
            info.ViewType = ViewType;
            info.EventDetails = UserInput.InputEvent.ItemSelected;
            info.SelectedEntityIDs = targetIds;
            info.Details |= UserInput.InputDetails.DoubleClick;
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
              info.Details |= UserInput.InputDetails.ShiftIsDown;
            }
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
              info.Details |= UserInput.InputDetails.ControlIsDown;
            }
            if ((Control.ModifierKeys & Keys.Alt) != 0)
            {
              info.Details |= UserInput.InputDetails.AltIsDown;
            }
            MouseButton(info);
          }
        }
      }
    }

    #endregion

    #region IDraftDataObserver Implementation

    /// <summary>
    /// Entering draft mode clears selections and hides the control. Once in draft mode, updates
    /// stop. Entering solid mode resumes updates before the entered-solid notice shows the control
    /// again.
    /// </summary>
    void IDraftModeStatusChangeObserver.OnDraftModeStatusChange(DraftModeStatusChangeArgs args)
    {
      if (args.Status == DraftModeStatus.EnteredDraftMode)
      {
        ShouldProcessUpdates = false;
      }
      else if (args.Status == DraftModeStatus.EnteringDraftMode)
      {
        _bomControl.ClearAllSelections();
        _bomControl.Visible = false;
      }
      else if (args.Status == DraftModeStatus.EnteringSolidMode)
      {
        ShouldProcessUpdates = true;
      }
      else if (args.Status == DraftModeStatus.EnteredSolidMode)
      {
        _bomControl.Visible = true;
      }
    }
    #endregion
  }
}
