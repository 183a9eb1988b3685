using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Designer;
using Action = System.Action;
using Page = LormeNix.Reporting.ReportEngine.Core.Page;

namespace LormeNix.Reporting.ViewModel.Designer
{
  /// <summary>
  /// This class provides the view model for the pane that represents the 'work surface' in the live preview
  /// designer view.  It holds a collection of LivePreviewPageItemsControl objects, providing basic pagination
  /// navigation features, laying them out appropriately.
  /// </summary>
  public class LivePreviewSurfaceViewModel : BaseViewModel
  {
    #region Constants

    /// <summary>
    /// The amount of gap (in 100th of an inch) between pages.
    /// </summary>
    private const int InterPageGap = 24;

    #endregion Constants

    #region Private / Protected Fields

    /// <summary>
    /// The LivePreviewViewModel of which this designer view is part.
    /// </summary>
    private LivePreviewViewModel _livePreviewViewModel;

    /// <summary>
    /// The DesignerMainViewModel of which this designer view is part.
    /// </summary>
    private DesignerMainViewModel _designerMainViewModel;

    /// <summary>
    /// The ReportDescriptor that wraps up information about the produced pages.
    /// </summary>
    private ReportDescriptor _reportDescriptor;

    /// <summary>
    /// The collection of pages presented, represented by LivePreviewPageItemsControl objects.
    /// </summary>
    private List<LivePreviewPageItemsControl> _pageCanvases;

    /// <summary>
    /// Storage for the TotalHeight property.
    /// </summary>
    private double _totalHeight;

    /// <summary>
    /// Storage for the MaximumWidth property.
    /// </summary>
    private double _maximumWidth;

    /// <summary>
    /// Index to the current page.
    /// </summary>
    private int _currentPageIndex;

    #endregion Private / Protected Fields

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the LivePreviewSurfaceViewModel class.
    /// </summary>
    /// <param name="livePreviewViewModel">The owning live preview view model.</param>
    /// <param name="designerMainViewModel">The owning design view model.</param>
    public LivePreviewSurfaceViewModel(LivePreviewViewModel livePreviewViewModel, DesignerMainViewModel designerMainViewModel)
    {
      _livePreviewViewModel = livePreviewViewModel;
      _designerMainViewModel = designerMainViewModel;

      this.PreviousPageCommand = new DelegateCommand(this.PreviousPage, this.CanExecutePreviousPage);
      this.NextPageCommand = new DelegateCommand(this.NextPage, this.CanExecuteNextPage);
      this.FirstPageCommand = new DelegateCommand(this.FirstPage, this.CanExecuteFirstPage);
      this.LastPageCommand = new DelegateCommand(this.LastPage, this.CanExecuteLastPage);
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// Gets or sets the owning LivePreviewViewModel of which this pages window is part.
    /// </summary>
    public LivePreviewViewModel LivePreviewViewViewModel
    {
      get
      {
        return _livePreviewViewModel;
      }

      set
      {
        this.UpdateProperty("LivePreviewViewViewModel", ref _livePreviewViewModel, value);
      }
    }

    /// <summary>
    /// Gets or sets the owning DesignerMainViewModel of which this pages window is part.
    /// </summary>
    public DesignerMainViewModel DesignerMainViewModel
    {
      get
      {
        return _designerMainViewModel;
      }

      set
      {
        this.UpdateProperty("DesignerMainViewModel", ref _designerMainViewModel, value);
      }
    }

    /// <summary>
    /// Gets or sets a list of the LivePreviewPageItemsControl objects representing the pages.
    /// </summary>
    public List<LivePreviewPageItemsControl> PageCanvases
    {
      get
      {
        return _pageCanvases;
      }

      set
      {
        if (this.UpdateProperty("PageCanvases", ref _pageCanvases, value))
        {
          // A shorter page list clamps the current index to the new last page; with an empty list
          // this sets it to -1.
          if (_pageCanvases != null)
          {
            // Had to set a page count, so make sure current page is OK.
            if (_currentPageIndex >= _pageCanvases.Count)
            {
              this.CurrentPageIndex = _pageCanvases.Count - 1;
            }

            // Also, update the LastPageIndex property.
            this.OnPropertyChanged("LastPageIndex");
          }
          else
          {
            // Case when the pages are about to be released.
            this.CurrentPageIndex = 0;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the total height of the pages canvas.
    /// </summary>
    public double TotalHeight
    {
      get
      {
        return _totalHeight;
      }

      set
      {
        this.UpdateProperty("TotalHeight", ref _totalHeight, value);
      }
    }

    /// <summary>
    /// Gets or sets the maximum width of the pages canvas.
    /// </summary>
    public double MaximumWidth
    {
      get
      {
        return _maximumWidth;
      }

      set
      {
        this.UpdateProperty("MaximumWidth", ref _maximumWidth, value);
      }
    }

    /// <summary>
    /// Gets or sets the index of the currently displayed page.
    /// </summary>
    public int CurrentPageIndex
    {
      get
      {
        return _currentPageIndex;
      }

      set
      {
        if (this.UpdateProperty("CurrentPageIndex", ref _currentPageIndex, value))
        {
          // Forces WPF to requery the navigation commands so their buttons enable or disable for
          // the new page.
          CommandManager.InvalidateRequerySuggested();
        }
      }
    }

    /// <summary>
    /// Gets the index of the last page.
    /// </summary>
    public int LastPageIndex
    {
      get
      {
        if (_pageCanvases != null)
        {
          return _pageCanvases.Count - 1;
        }

        // -1 means no pages are loaded; the CanExecute checks use it to disable all navigation.
        return -1;
      }
    }

    #endregion Properties

    #region Commands

    /// <summary>
    /// Gets a command that navigates to the previous page.
    /// </summary>
    public ICommand PreviousPageCommand { get; private set; }

    /// <summary>
    /// Gets a command that navigates to the next page.
    /// </summary>
    public ICommand NextPageCommand { get; private set; }

    /// <summary>
    /// Gets a command that navigates to the first page.
    /// </summary>
    public ICommand FirstPageCommand { get; private set; }

    /// <summary>
    /// Gets a command that navigates to the last page.
    /// </summary>
    public ICommand LastPageCommand { get; private set; }

    #endregion Commands

    #region Public Methods

    /// <summary>
    /// Refreshes the page representation on the pages pane for the supplied pages.
    /// </summary>
    /// <param name="pages">The pages produced by the produce pages thread.</param>
    internal void RefreshPages(Pages pages)
    {
      using (ProgressHelper.BeginMonitoredTask(false, ReportingResourceHelper.GetResourceString("DesignerMainViewModel_GeneratingLivePreviewPages")))
      {
        // Old pages are released before new controls are built, so no stale page view models stay
        // attached.
        this.ReleasePages();
        this.CreatePageItems(pages);
      }
    }

    /// <summary>
    /// Releases the pages controls.
    /// </summary>
    internal void ReleasePages()
    {
      if (this.PageCanvases != null)
      {
        foreach (LivePreviewPageItemsControl oldPageCanvas in this.PageCanvases)
        {
          (oldPageCanvas.DataContext as LivePreviewPageItemsControlViewModel).ReleasePage();
        }
      }
    }

    /// <summary>
    /// Finds the specified page item and brings it into view.
    /// </summary>
    /// <param name="pageItemDescriptor">The page item descriptor.</param>
    internal void BringItemIntoView(PageItemDescriptor pageItemDescriptor)
    {
      if (this.PageCanvases != null)
      {
        foreach (LivePreviewPageItemsControl page in this.PageCanvases)
        {
          if ((page.DataContext as LivePreviewPageItemsControlViewModel).PageContainsItem(pageItemDescriptor))
          {
            // It is possible that the control in question is in a page that has
            // not been laid out yet, so we need to perform this operation slightly
            // deferred to ensure all pages are laid out before trying it.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => page.BringItemIntoView(pageItemDescriptor)), DispatcherPriority.Input);
            // Stops at the first page holding the item, so only one deferred scroll is queued.
            break;
          }
        }
      }
    }

    #endregion Public Methods

    #region Private / Protected Methods

    /// <summary>
    /// Creates page items that represent the page objects reported as part of the pages argument.
    /// </summary>
    /// <param name="pages">The set of Page objects to represent can designer.</param>
    private void CreatePageItems(Pages pages)
    {
      // A new descriptor per refresh; it is shared by every page view model and then handed to the
      // selection manager.
      _reportDescriptor = new ReportDescriptor(this.DesignerMainViewModel.DesignReport);

      List<LivePreviewPageItemsControl> pageControls = new List<LivePreviewPageItemsControl>();

      double maximumWidth = 0;
      double pageTop = 0;

      foreach (Page pageToRepresent in pages)
      {
        LivePreviewPageItemsControl pageControl = new LivePreviewPageItemsControl(this.DesignerMainViewModel.SelectionManager);
        LivePreviewPageItemsControlViewModel pageViewModel = new LivePreviewPageItemsControlViewModel(_reportDescriptor, pageToRepresent, this.DesignerMainViewModel);
        pageControl.DataContext = pageViewModel;

        pageViewModel.PageTop = pageTop;
        pageControl.SetValue(Canvas.TopProperty, pageTop);

        // Each page takes the largest of its page height, canvas extent and imageable bottom, so
        // content past the page edge does not overlap the next page.
        double pageHeight = Math.Max(pageViewModel.PageHeight, pageViewModel.PageDescriptor.CanvasExtentY);
        pageHeight = Math.Max(pageHeight, pageViewModel.PageImageableArea.Bottom);

        // Pages stack vertically: for heights 1100 and 1100, tops are 0 and 1124, given the 24
        // unit gap.
        pageTop += pageHeight + InterPageGap;

        maximumWidth = Math.Max(maximumWidth, pageViewModel.PageWidth);
        maximumWidth = Math.Max(maximumWidth, pageViewModel.PageDescriptor.CanvasExtentX);
        maximumWidth = Math.Max(maximumWidth, pageViewModel.PageImageableArea.Right);

        pageControls.Add(pageControl);
      }

      // Set before registering with the selection manager and before sizing, which may clamp
      // CurrentPageIndex.
      this.PageCanvases = pageControls;

      this.DesignerMainViewModel.SelectionManager.RegisterLivePreviewData(_reportDescriptor);

      // The trailing gap after the last page is removed; for two pages of 1100 the height is 2224,
      // and with no pages it stays 0.
      this.TotalHeight = Math.Max(pageTop - InterPageGap, 0);
      this.MaximumWidth = maximumWidth;
    }

    /// <summary>
    /// Determines whether the test for the user pressing the button to navigate to the previous
    /// page strung to true.
    /// </summary>
    /// <param name="parameter">The button click command paratmeter.</param>
    /// <returns>True if the command can execute, false otherwise.</returns>
    private bool CanExecutePreviousPage(object parameter)
    {
      // Also blocks navigation while no pages exist.
      return this.LastPageIndex != -1 && this.CurrentPageIndex > 0;
    }

    /// <summary>
    /// Navigates to the previous page.
    /// </summary>
    /// <param name="parameter">The button click command paratmeter.</param>
    private void PreviousPage(object parameter)
    {
      this.CurrentPageIndex -= 1;
    }

    /// <summary>
    /// Determines whether the test for the user pressing the button to navigate to the next
    /// page strung to true.
    /// </summary>
    /// <param name="parameter">The button click command paratmeter.</param>
    /// <returns>True if the command can execute, false otherwise.</returns>
    private bool CanExecuteNextPage(object parameter)
    {
      return this.LastPageIndex != -1 && this.CurrentPageIndex < this.LastPageIndex;
    }

    /// <summary>
    /// Navigates to the next page.
    /// </summary>
    /// <param name="parameter">The button click command paratmeter.</param>
    private void NextPage(object parameter)
    {
      this.CurrentPageIndex += 1;
    }

    /// <summary>
    /// Determines whether the test for the user pressing the button to navigate to the first
    /// page strung to true.
    /// </summary>
    /// <param name="parameter">The button click command paratmeter.</param>
    /// <returns>True if the command can execute, false otherwise.</returns>
    private bool CanExecuteFirstPage(object parameter)
    {
      return this.LastPageIndex != -1 && this.CurrentPageIndex > 0;
    }

    /// <summary>
    /// Navigates to the first page.
    /// </summary>
    /// <param name="parameter">The button click command paratmeter.</param>
    private void FirstPage(object parameter)
    {
      this.CurrentPageIndex = 0;
    }

    /// <summary>
    /// Determines whether the test for the user pressing the button to navigate to the last
    /// page strung to true.
    /// </summary>
    /// <param name="parameter">The button click command paratmeter.</param>
    /// <returns>True if the command can execute, false otherwise.</returns>
    private bool CanExecuteLastPage(object parameter)
    {
      return this.LastPageIndex != -1 && this.CurrentPageIndex < this.LastPageIndex;
    }

    /// <summary>
    /// Navigates to the last page.
    /// </summary>
    /// <param name="parameter">The button click command paratmeter.</param>
    private void LastPage(object parameter)
    {
      this.CurrentPageIndex = this.LastPageIndex;
    }

    #endregion Private / Protected Methods
  }
}
