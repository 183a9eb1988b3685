/*
 * Holds the state of one report designer window: the report definition or report block being
 * edited, the design model built from it, the current page, the selection, zoom and designer mode.
 * It hands out child tab view models, views and commands, mostly built on first access with this
 * object as their owner. Setters cascade into each other: CurrentReportBlock builds a temporary
 * definition and assigns CurrentReportDefinition, and DesignReport picks its first page as
 * CurrentDesignReportPage, which reinitializes layout view models and zoom. A selection change
 * raises notifications, recomputes the title and help context, moves to the page of the first
 * selected item and refreshes data models. Most setters compare against the stored value first, so
 * assigning the same value raises nothing.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.View.Designer;
using ErrorSeverity = LormeNix.Reporting.ReportEngine.Core.ErrorSeverity;

namespace LormeNix.Reporting.ViewModel.Designer
{
	///<summary>
	///	Defines the main ViewModel for the Report Designer
	///</summary>
	public partial class DesignerMainViewModel : BaseReportMainViewModel, IDisposable
	{
		#region Constructor

		#endregion Constructor

		#region Public properties

        /// <summary>
        /// Read from the WindowManager singleton on every get; nothing is cached here.
        /// </summary>
        public bool IsRunningInProcess
        {
            get
            {   
                return WindowManager.Instance.IsRunningInProcess;
            }
        }

		/// <summary>
		/// Read-only here; the DesignReport setter calls UpdateDesignStyleManager after every
		/// change of design report.
		/// </summary>
		public LormeNix.Reporting.DesignerModel.Facade.DesignStyleManager DesignStyleManager
		{
			get { return _designStyleManager; }
		}

		/// <summary>
		/// Built on first read and reused afterwards. Other members reach the tab view models
		/// through these properties, for example the CurrentReportDefinition setter, so they are
		/// created at that moment if nothing has read them yet.
		/// </summary>
		public DesignerHomeTabViewModel DesignerHomeTabViewModel
		{
			get
			{
				if (_designerHomeTabViewModel == null)
				{
					_designerHomeTabViewModel = new DesignerHomeTabViewModel(this);
				}
				return _designerHomeTabViewModel;
			}
		}

		public DesignerFormatTabViewModel DesignerFormatTabViewModel
		{
			get
			{
				if (_designerFormatTabViewModel == null)
				{
					_designerFormatTabViewModel = new DesignerFormatTabViewModel(this);
				}

				return _designerFormatTabViewModel;
			}
		}

		public DesignerViewTabViewModel DesignerViewTabViewModel
		{
			get
			{
				if (_designerViewTabViewModel == null)
				{
					_designerViewTabViewModel = new DesignerViewTabViewModel(this);
				}

				return _designerViewTabViewModel;
			}
		}

		/// <summary>
		/// The sorted type list is fetched from CriManager only when this tab view model is first
		/// built; later reads never ask the manager again.
		/// </summary>
		public DesignerInsertTabViewModel DesignerInsertTabViewModel
		{
			get
			{
				if (_designerInsertTabViewModel == null)
				{
					LormeNix.Reporting.BusinessManagers.ReportDefinitions.CriDefinitionManager criDefinitionManager = LormeNix.Reporting.BusinessManagers.Helpers.EntityCustomReportItemHelper.CriManager;
					_designerInsertTabViewModel = new DesignerInsertTabViewModel(this, criDefinitionManager.SortedCriTypes);
				}

				return _designerInsertTabViewModel;
			}
		}

		public DesignerLivePreviewTabViewModel DesignerLivePreviewTabViewModel
		{
			get
			{
				if (_designerLivePreviewTabViewModel == null)
				{
					_designerLivePreviewTabViewModel = new DesignerLivePreviewTabViewModel(this);
				}

				return _designerLivePreviewTabViewModel;
			}
		}

		public DesignerOptionsTabViewModel DesignerOptionsTabViewModel
		{
			get
			{
				if (_designerOptionsTabViewModel == null)
				{
					_designerOptionsTabViewModel = new DesignerOptionsTabViewModel(this);
				}

				return _designerOptionsTabViewModel;
			}
		}

		/// <summary>
		/// Unlike its neighbours this getter creates nothing and returns whatever the field holds,
		/// which starts as null.
		/// </summary>
		public DesignerBackstageViewModel DesignerBackstageViewModel
		{
			get
			{
				return _designerBackstageViewModel;
			}
		}

		public DocumentSummaryUCViewModel DocumentSummaryUCViewModel
		{
			get
			{
				if (_documentSummaryUCViewModel == null)
				{
					_documentSummaryUCViewModel = new DocumentSummaryUCViewModel(this);
				}

				return _documentSummaryUCViewModel;
			}
		}

		public LivePreviewSummaryUCViewModel LivePreviewSummaryUCViewModel
		{
			get
			{
				if (_livePreviewSummaryUCViewModel == null)
				{
					_livePreviewSummaryUCViewModel = new LivePreviewSummaryUCViewModel(this);
				}

				return _livePreviewSummaryUCViewModel;
			}
		}

		public PropertiesWindowUCViewModel PropertiesWindowUCViewModel
		{
			get
			{
				if (_propertiesWindowUCViewModel == null)
				{
					_propertiesWindowUCViewModel = new PropertiesWindowUCViewModel(this);
				}
				return _propertiesWindowUCViewModel;
			}
		}

		public FormatPainterPropertiesUCViewModel FormatPainterPropertiesUCViewModel
		{
			get
			{
				if (_formatPainterPropertiesUCViewModel == null)
				{
					_formatPainterPropertiesUCViewModel = new FormatPainterPropertiesUCViewModel(this);
				}
				return _formatPainterPropertiesUCViewModel;
			}
		}

		/// <summary>
		/// The only child view model here built with an extra argument, true, besides the owner.
		/// </summary>
		public DataSummaryUCViewModel DataSummaryUCViewModel
		{
			get
			{
				if (_dataSummaryUCViewModel == null)
				{
					_dataSummaryUCViewModel = new DataSummaryUCViewModel(this, true);
				}

				return _dataSummaryUCViewModel;
			}
		}

		public FindUCViewModel FindViewModel
		{
			get
			{
				if (_findUCViewModel == null)
				{
					_findUCViewModel = new FindUCViewModel(this);
				}
				return _findUCViewModel;
			}
		}

		/// <summary>
		/// Created empty with capacity 1 on first read. The getter returns the live list, so
		/// callers add and remove entries directly on it.
		/// </summary>
		public List<ReportComparisonViewModel> ReportComparisonViewModels
		{
			get
			{
				if (_reportComparisonViewModels == null)
				{
					_reportComparisonViewModels = new List<ReportComparisonViewModel>(1);
				}
				return _reportComparisonViewModels;
			}
		}

		public SelectionManager SelectionManager
		{
			get { return _selectionManager; }
			// Raises OnPropertyChanged, whereas most setters in this class use
			// OnNonEntityPropertyChanged.
			set
			{
				if (_selectionManager != value)
				{
					_selectionManager = value;
					OnPropertyChanged("SelectionManager");
				}
			}
		}

		/// <summary>
		/// The ruler unit starts as an empty string and raises a notification only when it actually
		/// changes.
		/// </summary>
		public string MeasurementUnitOfRuler
		{
			get { return _measurementUnitOfRuler; }
			set
			{
				if (_measurementUnitOfRuler != value)
				{
					_measurementUnitOfRuler = value;
					OnNonEntityPropertyChanged("MeasurementUnitOfRuler");
				}
			}
		}

		/// <summary>
		/// The ruler flags both start false and notify only when their value flips.
		/// </summary>
		public bool ShowHorizontalRuler
		{
			get { return _showHorizontalRuler; }
			set
			{
				if (_showHorizontalRuler != value)
				{
					_showHorizontalRuler = value;
					OnNonEntityPropertyChanged("ShowHorizontalRuler");
				}
			}
		}

		public bool ShowVerticalRuler
		{
			get { return _showVerticalRuler; }
			set
			{
				if (_showVerticalRuler != value)
				{
					_showVerticalRuler = value;
					OnNonEntityPropertyChanged("ShowVerticalRuler");
				}
			}
		}

		/// <summary>
		/// These getters read IsOpen straight from the tool window fields, which start as null, so
		/// the fields must be assigned before any of these is read.
		/// </summary>
		public bool IsDocumentSummaryWindowOpen
		{
			get { return _documentSummaryToolWindow.IsOpen; }
		}

		public bool IsPropertiesWindowOpen
		{
			get { return _propertiesToolWindow.IsOpen; }
		}

		public bool IsDataSummaryWindowOpen
		{
			get { return _dataSummaryToolWindow.IsOpen; }
		}

		public bool IsFindWindowOpen
		{
			get { return _findToolWindow.IsOpen; }
		}

		public LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportDefinition CurrentReportDefinition
		{
			get { return _currentReportDefinition; }
			// Moves the PropertyChanged subscription from the old definition to the new one, so
			// OnReportDefinitionPropertyChanged only hears from the definition that is current.
			set
			{
				if (_currentReportDefinition != value)
				{

                    // Unsubscribing before the field is overwritten is what lets the old
                    // definition stop calling back into this view model.
                    if (_currentReportDefinition != null)
						(_currentReportDefinition as LormeNix.Infrastructure.Entity.Notifiable).PropertyChanged -= OnReportDefinitionPropertyChanged;

					_currentReportDefinition = value;

					if (_currentReportDefinition != null)
					{
						(_currentReportDefinition as LormeNix.Infrastructure.Entity.Notifiable).PropertyChanged += OnReportDefinitionPropertyChanged;

						// A current block survives only if the new definition's Id equals the
						// block's Id. Any other definition clears the block and notifies, so
						// IsCurrentItemReportBlock turns false.
						if (_currentReportBlock != null && _currentReportDefinition.Id != _currentReportBlock.Id)
						{
							_currentReportBlock = null;
							OnNonEntityPropertyChanged("CurrentReportBlock");
						}
					}
					else if (_currentReportBlock != null)
					{
						_currentReportBlock = null;
						OnNonEntityPropertyChanged("CurrentReportBlock");
					}

					// IsCurrentItemReportBlock, DynamicDocumentName and ReportOpen are computed
					// from the definition and the block, so they are announced here rather than in
					// their own setters.
					OnNonEntityPropertyChanged("CurrentReportDefinition");
					OnNonEntityPropertyChanged("IsCurrentItemReportBlock");
					OnNonEntityPropertyChanged("DynamicDocumentName");

                    OnNonEntityPropertyChanged("ReportOpen");
					// Reading these properties creates the tab view models if they do not exist
					// yet, then asks each one to requery under the "ReportOpen" key.
					DesignerViewTabViewModel.RequestInvalidateRequery("ReportOpen");
					DesignerInsertTabViewModel.RequestInvalidateRequery("ReportOpen");
					DesignerLivePreviewTabViewModel.RequestInvalidateRequery("ReportOpen");
				}
			}
		}

		public LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportBlock CurrentReportBlock
		{
			get { return _currentReportBlock; }
			// The block is stored before the temporary report is assigned, because the
			// CurrentReportDefinition setter compares the new definition's Id against
			// _currentReportBlock and clears the block when they differ.
			set
			{
				if (_currentReportBlock != value)
				{
					_currentReportBlock = value;

					var report = CreateTemporaryReportFromBlock(_currentReportBlock);

					CurrentReportDefinition = report;

					// Raised after the definition cascade, so listeners see the final block value,
					// including null if the cascade cleared it.
					OnNonEntityPropertyChanged("CurrentReportBlock");
				}
			}
		}

		public override Guid? OpenItemId
		{
			get
			{
				// Null when no definition is loaded; otherwise the definition's Id, which for an
				// open block is the temporary report's Id.
				return _currentReportDefinition != null ? _currentReportDefinition.Id : (Guid?)null;
			}
		}

		public override bool ReportOpen
		{
			get 
			{
				// Depends only on the definition, which is why the CurrentReportDefinition setter
				// raises "ReportOpen" and the tabs requery on that key.
				return _currentReportDefinition != null; 
			}
		}

		public LormeNix.Reporting.DesignerModel.Layout.DesignReport DesignReport
		{
			get { return _designReport; }
			// Detaches from the old design report, then passes the new one to the summaries, loads
			// its categories, subscribes, picks its first page, updates styles and find, and
			// announces the error flags.
			set
			{
				if (_designReport != value)
				{
					if (_designReport != null)
						_designReport.PropertyChanged -= OnDesignReportPropertyChanged;

					_designReport = value;
					OnNonEntityPropertyChanged("DesignReport");
					// The document summary receives the value even when it is null. The data
					// summary below is updated only for a non-null report, so after clearing it
					// keeps the previous report.
					DocumentSummaryUCViewModel.DesignReport = _designReport;

					if (_designReport != null)
					{
						DataSummaryUCViewModel.DesignReport = _designReport;

						// The choice depends on CurrentReportBlock and CurrentReportDefinition, so
						// those must be set before DesignReport for the right category collection
						// to load: block categories for a block, definition categories otherwise.
						if (IsCurrentItemReportBlock)
						{
							_designReport.BlockCategories = new LormeNix.Reporting.DesignerModel.Facade.ReportBlockCategoryCollection(LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Reporting.BusinessManagers.ReportDefinitions.ReportBlockCategoryManagerBC, LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportBlockCategory>().GetCategoriesByReportBlock(CurrentReportBlock));
						}
						else
						{
							_designReport.ReportCategories = new LormeNix.Reporting.DesignerModel.Facade.ReportCategoryCollection(LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Reporting.BusinessManagers.ReportDefinitions.ReportDefinitionCategoryManagerBC, LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportDefinitionCategory>().GetCategoriesByReportDefinition(_currentReportDefinition));
						}

						// Subscription happens after the categories are assigned, so any
						// notification raised while assigning them does not reach
						// OnDesignReportPropertyChanged.
						_designReport.PropertyChanged += OnDesignReportPropertyChanged;
					}

					if (_designReport != null)
					{
						// Assigning the page cascades through the CurrentDesignReportPage setter
						// into layout view model initialization, zoom state and margin flags.
						CurrentDesignReportPage = _designReport.DesignReportPages[0]; // the design reports pages list should always have at least one page
					}
					else
					{
						CurrentDesignReportPage = null;
					}

					UpdateDesignStyleManager();
					FindViewModel.RequestInvalidateRequery("DesignReport");

					// All three error flags derive from DesignReport.MaxErrorSeverity, so they can
					// change whenever the design report is replaced.
					OnNonEntityPropertyChanged("HasCriticalError");
					OnNonEntityPropertyChanged("HasNonCriticalError");
					OnNonEntityPropertyChanged("HasError");
				}
			}
		}

		/// <summary>
		/// Gets or sets the LormeNix.Reporting.DesignerModel.Layout.DesignReportPage that is displayed and being manipulated by the designer -  null if no design report yet established
		/// </summary>
		public LormeNix.Reporting.DesignerModel.Layout.DesignReportPage CurrentDesignReportPage
		{
			get { return _currentDesignReportPage; }
			set
			{
				// InitializeLayoutDesignViewModels receives the old page and the new one before
				// the field is overwritten, so the old page is still available to it. Zoom state
				// and margin constraint flags are recomputed for the new page afterwards.
				if (_currentDesignReportPage != value)
				{
					this.DesignerViewModel.InitializeLayoutDesignViewModels(_currentDesignReportPage, value);
					_currentDesignReportPage = value;
					OnPropertyChanged("CurrentDesignReportPage");
					UpdateZoomState();
					SetConstrainToMarginsFlags();
				}
			}
		}

		public LormeNix.Reporting.DesignerModel.BaseDesignItem SelectedDesignItem
		{
			get
			{
				// Returns the first entry of the selection list, or null when the list is null or
				// empty.
				if (_selectedDesignItems != null && _selectedDesignItems.Count > 0)
				{
					return _selectedDesignItems[0];
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Always builds a new one-item list, so the SelectedDesignItems setter always sees
				// a different reference and runs its full update. Assigning null yields a list
				// holding one null entry, not an empty selection.
				List<LormeNix.Reporting.DesignerModel.BaseDesignItem> selectedDesignItems = new List<LormeNix.Reporting.DesignerModel.BaseDesignItem>();

                selectedDesignItems.Add(value);
				SelectedDesignItems = selectedDesignItems;
				
			}

		}

		public List<LormeNix.Reporting.DesignerModel.BaseDesignItem> SelectedDesignItems
		{
			get { return _selectedDesignItems; }
			set
			{
				// Compared by reference only. Editing the current list in place raises nothing, so
				// a new list must be assigned for the selection update to run.
				if (_selectedDesignItems != value)
				{
					_selectedDesignItems = value;
					OnNonEntityPropertyChanged("SelectedDesignItem");
					OnNonEntityPropertyChanged("SelectedDesignItems");
					OnNonEntityPropertyChanged("ContextMenuExpression");
					// The title and help context are regenerated from the new selection before the
					// page switch and data model refresh.
					SelectedItemsTitle = GenerateSelectionTitle();
					SelectedtItemsHelpContext = GenerateSelectionHelpContext();

					if (_selectedDesignItems != null && _selectedDesignItems.Count > 0)
					{
						// When the first selected item sits on another page, that page becomes
						// current. A null result from DefineReportPage leaves the current page
						// unchanged.
						var newPage = DefineReportPage(_selectedDesignItems[0]);

						if (newPage != null && _currentDesignReportPage != newPage)
						{
							CurrentDesignReportPage = newPage;
						}

                        SetPartSelected();
                    }

				    // Runs for every new list, including null or empty ones, so data models are
				    // rebuilt even when the selection is cleared.
				    RefreshDataModels();
				}
			}
		}

		/// <summary>
		/// This differs from SelectedDesignItems in that it appends the context ruler to the item set if it is not in the set
		/// That way the context ruler can be accessed just like the actual selected items
		/// </summary>
		public List<LormeNix.Reporting.DesignerModel.BaseDesignItem> PropertyGridDesignItems
		{
			get
			{
				return _propertyGridDesignItems;
			}
			set
			{
				// UpdateProperty receives the field by reference together with the property name,
				// and stands in for the compare-and-notify pattern the other setters spell out by
				// hand.
				this.UpdateProperty("PropertyGridDesignItems", ref _propertyGridDesignItems, value);
			}
		}

		/// <summary>
		/// Gets or sets the ActiproSoftware.Windows.Controls.Grids.PropertyData.IDataModel that is currently selected by user - from the property grid presumably
		/// </summary>
		public ActiproSoftware.Windows.Controls.Grids.PropertyData.IDataModel SelectedPropertyDataModel
		{
			get { return _selectedPropertyDataModel; }
			set
			{
				// Raises a notification only when a different data model object is assigned.
				if (_selectedPropertyDataModel != value)
				{
					_selectedPropertyDataModel = value;
					OnNonEntityPropertyChanged("SelectedPropertyDataModel");
				}
			}
		}

		public IList<ActiproSoftware.Windows.Controls.Grids.PropertyData.IDataModel> SelectedDesignItemsDataModels
		{
			get
			{
				return _selectedDesignItemsDataModels;
			}
			set
			{
				// The map is built from the incoming value before the field is stored and
				// listeners are told, so anyone reacting to the notification already sees a map
				// that matches the new data models.
				if (_selectedDesignItemsDataModels != value)
				{
					BuildDataModelMap(value);
					_selectedDesignItemsDataModels = value;
					NotifyDataModelsChanged();
				}
			}
		}

		public Helper.PageMode PageMode
		{
			get { return _pageMode; }
			set
			{
				// Every mode other than Zoom recomputes zoom through UpdateZoomState. Zoom mode
				// keeps whatever rate ZoomRate last stored.
				if (_pageMode != value)
				{
					_pageMode = value;
					if (_pageMode != Helper.PageMode.Zoom)
					{
						UpdateZoomState();
					}					

					OnNonEntityPropertyChanged("PageMode");
					DesignerViewTabViewModel.RequestInvalidateRequery("PageMode");
				}
			}
		}

		/// <summary>
		/// Gets or sets the current zoom rate is not in enume. 1.0 means 100%. value must be in the domain of 0.1 - 4.0
		/// </summary>
		public double ZoomRate
		{
			get 
			{
				return _zoomRate; 
			}
			set
			{
				// Values are clamped before the equality check. For example 5.0 becomes 4.0 and
				// 0.05 becomes 0.1, and setting 4.5 while the rate is already 4.0 changes nothing.
				if (value < 0.1)
				{
					value = 0.1;
				}
				else if (value > 4.0)
				{
					value = 4.0;
				}

				if (_zoomRate != value)
				{	
					// The views get the old and new rates for scroll adjustment before the field
					// is overwritten. Reading DesignerView here creates that view if it does not
					// exist yet.
					DesignerView.SetZoomScrollAdjust(_zoomRate, value);

					// Checks the field rather than the property, so a zoom change never creates
					// the live preview view just to adjust it.
					if (_livePreviewView != null)
						LivePreviewView.SetZoomScrollAdjust(_zoomRate, value);

					_zoomRate = value;
					// Any accepted zoom change switches PageMode to Zoom, leaving any fit mode.
					// That setter skips UpdateZoomState in Zoom mode, so the new rate stands.
					PageMode = Helper.PageMode.Zoom;
					OnNonEntityPropertyChanged("ZoomRate");			
				}
			}
		}

		public DesignerView DesignerView
		{
			get 
			{
				// Built on first read, with the size-changed command and DesignerViewModel as its
				// data context. The live preview view below follows the same pattern with
				// LivePreviewViewModel.
				if (_designerView == null)
				{
					_designerView = new DesignerView();
					_designerView.SizeChangedCommand = PreviewSizeChangedCommand;
					_designerView.DataContext = DesignerViewModel;
				}

				return _designerView; 
			}
		}

        public LivePreviewView LivePreviewView
        {
            get
            {
				if (_livePreviewView == null)
				{
					_livePreviewView = new LivePreviewView();
					_livePreviewView.SizeChangedCommand = PreviewSizeChangedCommand;
					_livePreviewView.DataContext = LivePreviewViewModel;
				}

                return _livePreviewView;
            }
        }

		public System.Windows.Controls.Page ActiveView
		{
			get { return _activeView; }
			set
			{
                this.UpdateProperty("ActiveView", ref _activeView, value);
			}
		}

		public DesignerViewModel DesignerViewModel
		{
			get 
			{
				// Created on first read with this object as owner. The CurrentDesignReportPage
				// setter reads it, so it can be created during a page change.
				if (_designerViewModel == null)
				{
					_designerViewModel = new DesignerViewModel(this); 
				}

				return _designerViewModel;
			}
		}

        public LivePreviewViewModel LivePreviewViewModel
        {
            get
            {
				if (_livePreviewViewModel == null)
				{
					_livePreviewViewModel = new LivePreviewViewModel(this);
				}

				return _livePreviewViewModel;
            }
        }

		public LormeNix.Reporting.DesignerModel.LayoutDesignItem AnchorItem
		{
			get
			{
				// Returns the first selected item only when the data model map has been built and
				// that item is a LayoutDesignItem. SelectedDesignItems.Count is read without a
				// null check on the list.
				if (_itemDataModelMap != null && SelectedDesignItems.Count > 0 && SelectedDesignItems[0] is LormeNix.Reporting.DesignerModel.LayoutDesignItem)
					return SelectedDesignItems[0] as LormeNix.Reporting.DesignerModel.LayoutDesignItem;
				else
					return null;
			}
		}

        public string StatusBarInfoText
        {
            get
            {
                return _statusBarInfoText;
            }
            set
            {
                // The toggle flips on every real text change, so a binding on
                // StatusBarInfoTextToggleState sees a change with each new message. Assigning the
                // same text flips nothing.
                if (_statusBarInfoText != value)
                {
                   _statusBarInfoText = value;
                    _statusBarInfoTextToggleState = !_statusBarInfoTextToggleState;
                   OnPropertyChanged("StatusBarInfoText");
                   OnPropertyChanged("StatusBarInfoTextToggleState");
                }
            }
        }

        public bool StatusBarInfoTextToggleState
        {
            get { return _statusBarInfoTextToggleState; }
        }

		public DesignItemDataFactory DesignItemDataFactory
		{
			get
			{
                return _designItemDataFactory;
			}
			set
			{
                // The factory is created when the field is initialized, so this getter returns an
                // instance until something assigns null.
                this.UpdateProperty("DesignItemDataFactory", ref _designItemDataFactory, value);
			}

		}

		public bool IsCurrentItemReportBlock
		{
			// True exactly while a block is open; the CurrentReportDefinition setter clears the
			// block when a definition with another Id is assigned.
			get { return _currentReportBlock != null; }
		}

		public string SelectedItemsTitle
		{
			get { return _selectedItemsTitle; }
			// Set by the SelectedDesignItems setter from GenerateSelectionTitle on every selection
			// change.
			set
			{
				if (_selectedItemsTitle != value)
				{
					_selectedItemsTitle = value;
					OnNonEntityPropertyChanged("SelectedItemsTitle");
				}
			}
		}

		public string SelectedtItemsHelpContext
		{
			get { return _selectedtItemsHelpContext; }
			// Set by the SelectedDesignItems setter from GenerateSelectionHelpContext; the
			// spelling of the property name is part of its notification key.
			set
			{
				if (_selectedtItemsHelpContext != value)
				{
					_selectedtItemsHelpContext = value;
					OnNonEntityPropertyChanged("SelectedtItemsHelpContext");
				}
			}
		}

		public bool AllowFreeDrag
		{
			get { return _allowFreeDrag; }
			// Changing free drag reapplies the margin constraint flags before listeners are told.
			set
			{
				if (_allowFreeDrag != value)
				{
					_allowFreeDrag = value;

					SetConstrainToMarginsFlags();

					OnPropertyChanged("AllowFreeDrag");
				}
			}
		}

		/// <summary>
		/// Gets the LormeNix.Reporting.DesignerModel.Facade.DesignExpression for the context menu.
		/// If null, this means we don't have a textbox or label selected (we are in the map) so there is no current expression to get 
		/// If valid we are supplying info to the Expression Count Bar
		/// <conditions>Expression context is not null if exactly one label or text control is selected</conditions>
		/// </summary>
		public LormeNix.Reporting.DesignerModel.Facade.DesignExpression ContextMenuExpression
		{
			get
			{
				// Only a selection of exactly one item qualifies. A textbox or data label returns
				// its Value, and any other item type or count returns null.
				if (_selectedDesignItems != null && _selectedDesignItems.Count == 1)
				{
					var designItem = SelectedDesignItem;

					if (designItem is LormeNix.Reporting.DesignerModel.Layout.DesignTextbox)
						return ((LormeNix.Reporting.DesignerModel.Layout.DesignTextbox)designItem).Value;
					else if (designItem is LormeNix.Reporting.DesignerModel.Layout.DesignDataLabel)
						return ((LormeNix.Reporting.DesignerModel.Layout.DesignDataLabel)designItem).Value;
				}

				return null;
			}
		}

		/// <summary>
		/// Is the report settings modified since sharing is enabled
		/// True - Share button is enabled
		/// This should be reset every time user save or open the report/block.
		/// </summary>
		public bool AreReportSettingsModified
		{
			// Read-only here; nothing shown in this class changes the backing field from false.
			get { return _areReportSettingsModified; }
		}

		public bool HasError
		{
			get
			{
				// A design report counts as having an error when its highest severity is above
				// None. With no design report all three error flags are false.
				return DesignReport != null && DesignReport.MaxErrorSeverity > ErrorSeverity.None;
			}
		}

		public bool HasNonCriticalError
		{
			get
			{
				// True for errors that are present but below Critical.
				return HasError && !HasCriticalError;
			}
		}

		public bool HasCriticalError
		{
			get
			{
				// Uses >=, so Critical and any severity ranked above it count as critical.
				return DesignReport != null && DesignReport.MaxErrorSeverity >= ErrorSeverity.Critical;
			}
		}


		/// <summary>
		/// Gets or sets the mode of the designer.
		/// </summary>
		public LormeNix.Reporting.View.Enumerations.DesignerMode DesignerMode
		{
			get { return _designerMode; }
			// The setter is private. Each real change raises three notifications and swaps
			// ActiveView, reading the view property so that view is created if needed.
			private set
			{
				if (_designerMode != value)
				{
					_designerMode = value;
				    OnNonEntityPropertyChanged("DesignerMode");
					OnNonEntityPropertyChanged("InDesignMode");
					OnNonEntityPropertyChanged("InLivePreviewMode");

					if (value == LormeNix.Reporting.View.Enumerations.DesignerMode.LivePreview)
						ActiveView = LivePreviewView;
					else
						ActiveView = DesignerView;
				}
			}
		}

		public bool InDesignMode
		{
			get 
			{
				// InDesignMode and InLivePreviewMode both compare the same field, so at most one
				// of them is true at a time.
				if (_designerMode == Reporting.View.Enumerations.DesignerMode.Design)
					return true;

				return false;
			}
		}

		public bool InLivePreviewMode
		{
			get
			{
				if (_designerMode == Reporting.View.Enumerations.DesignerMode.LivePreview)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Gets or sets the Live Preview manager
		/// It is constructed from the xml data and the report definition
		/// Null until a report definition and its data are both valid and present
		/// </summary>
		internal LivePreviewManager LivePreviewManager
		{
			get
			{
				return _livePreviewManager;
			}
			set
			{
                // Stored and announced through UpdateProperty; this class does not build the
                // manager itself.
                this.UpdateProperty("LivePreviewManager", ref _livePreviewManager, value);
			}
		}

		/// <summary>
		/// Live Preview Data interface that disguises how the live preview xml data is being encapsilated
		/// </summary>
		internal ContextDataDescriptor ContextDataDescriptor
		{
			get
			{
				// Created on first read with a null argument and kept for later reads.
				if (_contextDataDescriptor == null)
				{
					_contextDataDescriptor = new ContextDataDescriptor(null);
				}

				return _contextDataDescriptor;
			}
		}

		/// <summary>
		/// Gets the title to the universe of embedded tools UI components that are owned by the main window
		/// </summary>
		public string WindowTitle
		{
			get
			{
				// Looked up from resources on every read, never cached.
				return LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DesignerMainWindow_WindowTitle");
			}
		}

		/// <summary>
		/// Gets the title for the document owned by the main window - this may vary by view (live preview, design...)
		/// </summary>
		public override string DynamicDocumentName
		{
			get
			{
				// Empty when no definition is loaded or its Name is null or empty.
				if (CurrentReportDefinition == null || string.IsNullOrEmpty(CurrentReportDefinition.Name))
				{
					return string.Empty;
				}

				// The view type picks the resource key. For example, a block whose Name equals its
				// UiName uses "DesignerMainWindow_Block_DocumentName" with Name as {0}; a report
				// whose names differ uses "DesignerMainWindow_Report_LocalizedDocumentName" with
				// Name as {0} and UiName as {1}.
				string viewType = IsCurrentItemReportBlock ? "Block" : "Report";

				if (CurrentReportDefinition.Name == CurrentReportDefinition.UiName)
				{
					return string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString(string.Format("DesignerMainWindow_{0}_DocumentName", viewType)), CurrentReportDefinition.Name);
				}
				else
				{
					return string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString(string.Format("DesignerMainWindow_{0}_LocalizedDocumentName", viewType)), CurrentReportDefinition.Name, CurrentReportDefinition.UiName);
				}
			}
		}

		/// <summary>
		/// Gets the command bound to the designer mode help button
		/// </summary>
		public System.Windows.Input.ICommand HelpCommand
		{
			get
			{
				// Each command is created once on first read with this object as its owner, and
				// the same instance is returned afterwards.
				if (_helpCommand == null)
				{
					_helpCommand = new HelpCmd(this);
				}

				return _helpCommand;
			}
		}

		public System.Windows.Input.ICommand SetZoomCommand
		{
			get
			{
				if (_setZoomCommand == null)
				{
					_setZoomCommand = new SetZoomCmd(this);
				}

				return _setZoomCommand;
			}
		}

		public System.Windows.Input.ICommand ChangeZoomCommand
		{
			get
			{
				if (_changeZoomCommand == null)
				{
					_changeZoomCommand = new ChangeZoomCmd(this);
				}

				return _changeZoomCommand;
			}
		}

		public System.Windows.Input.ICommand PreviewSizeChangedCommand
		{
			get
			{
				if (_previewSizeChangedCommand == null)
				{
					_previewSizeChangedCommand = new PreviewSizeChangedCmd(this);
				}

				return _previewSizeChangedCommand;
			}
		}

		public System.Windows.Input.ICommand DockWindowActivatedCommand
		{
			get
			{
				if (_dockWindowActivatedCommand == null)
				{
					_dockWindowActivatedCommand = new DockWindowActivatedCmd(this);
				}

				return _dockWindowActivatedCommand;
			}
		}

		public System.Windows.Input.ICommand CancelModeCommand
		{
			get
			{
				if (_cancelModeCommand == null)
				{
					_cancelModeCommand = new CancelModeCmd(this);
				}
				return _cancelModeCommand;
			}
		}

		public System.Windows.Input.ICommand ClipboardChangedCommand
		{
			get
			{
				if (_clipboardChangedCommand == null)
				{
					_clipboardChangedCommand = new ClipboardChangedCmd(this);
				}
				return _clipboardChangedCommand;
			}
		}

		/// <summary>
		/// An auto property with a private setter, null until assigned inside this class;
		/// OpenSubreportCommand below works the same way.
		/// </summary>
		public System.Windows.Input.ICommand ShowDesignErrorsCommand
		{
			get;
			private set;
		}

		public LormeNix.Reporting.View.Designer.DesignerModeMiniToolBar DesignerModeMiniToolBar
		{
			get
			{
				// The mini toolbar binds to this view model as its data context.
				if (_designerModeMiniToolBar == null)
				{
					_designerModeMiniToolBar = new LormeNix.Reporting.View.Designer.DesignerModeMiniToolBar();
					_designerModeMiniToolBar.DataContext = this;
				}
				return _designerModeMiniToolBar;
			}
		}

		public LormeNix.Reporting.View.Designer.DesignerModeContextMenu DesignerModeContextMenu
		{
			get
			{
				if (_designerModeContextMenu == null)
				{
					// Wires the mini toolbar into the context menu, creating the toolbar if it
					// does not exist yet.
					_designerModeContextMenu = new LormeNix.Reporting.View.Designer.DesignerModeContextMenu();
					_designerModeContextMenu.DataContext = this;
					_designerModeContextMenu.MiniToolBar = DesignerModeMiniToolBar;
				}
				return _designerModeContextMenu;
			}
		}

		public System.Windows.Input.ICommand AllowFreeDragCommand
		{
			get
			{
				if (_allowFreeDragCommand == null)
				{
					_allowFreeDragCommand = new AllowFreeDragCmd(this);
				}
				return _allowFreeDragCommand;
			}
		}

		public System.Windows.Input.ICommand DesignExpressionEditorCommand
		{
			get
			{
				if (_designExpressionEditorCommand == null)
				{
					_designExpressionEditorCommand = new DesignExpressionEditorCmd(this);
				}
				return _designExpressionEditorCommand;
			}
		}

		public System.Windows.Input.ICommand FindCommand
		{
			get
			{
				if (_findCommand == null)
				{
					_findCommand = new FindCmd(this);
				}
				return _findCommand;
			}
		}

		public System.Windows.Input.ICommand EditChartDataCommand
		{
			get
			{
				if (_editChartDataCommand == null)
				{
					_editChartDataCommand = new EditChartDataCmd(this);
				}
				return _editChartDataCommand;
			}
		}

		public System.Windows.Input.ICommand OpenSubreportCommand
		{
			get;
			private set;
		}

		#endregion Public properties

		#region Private methods

		#endregion Private methods

		#region Event Handlers

		#endregion Event Handlers

		#region Relays

		#endregion Relays


		#region Private variables

        
        private System.Windows.Threading.Dispatcher _viewDispatcher;

		/// <summary>
		/// Each child view model field starts null and is filled by its lazy property getter.
		/// </summary>
		private DesignerHomeTabViewModel _designerHomeTabViewModel = null;

		private DesignerFormatTabViewModel _designerFormatTabViewModel = null;

		private DesignerViewTabViewModel _designerViewTabViewModel = null;

		private DesignerInsertTabViewModel _designerInsertTabViewModel = null;

		private DesignerLivePreviewTabViewModel _designerLivePreviewTabViewModel = null;

		private DesignerOptionsTabViewModel _designerOptionsTabViewModel = null;

		private DesignerBackstageViewModel _designerBackstageViewModel = null;

		private DocumentSummaryUCViewModel _documentSummaryUCViewModel = null;

		private LivePreviewSummaryUCViewModel _livePreviewSummaryUCViewModel = null;

        private PropertiesWindowUCViewModel _propertiesWindowUCViewModel = null;

		private FormatPainterPropertiesUCViewModel _formatPainterPropertiesUCViewModel = null;

		private DataSummaryUCViewModel _dataSummaryUCViewModel = null;

		private FindUCViewModel _findUCViewModel = null;

		private DesignerViewModel _designerViewModel;

		private LivePreviewViewModel _livePreviewViewModel;

		private List<ReportComparisonViewModel> _reportComparisonViewModels = null;

		/// <summary>
		/// The tool window fields start null, and the Is...WindowOpen getters dereference them
		/// directly.
		/// </summary>
		private ActiproSoftware.Windows.Controls.Docking.ToolWindow _documentSummaryToolWindow = null;

		private ActiproSoftware.Windows.Controls.Docking.ToolWindow _propertiesToolWindow = null;

		private ActiproSoftware.Windows.Controls.Docking.ToolWindow _dataSummaryToolWindow = null;

		private ActiproSoftware.Windows.Controls.Docking.ToolWindow _findToolWindow = null;

		private LormeNix.Reporting.View.Designer.DesignerModeMiniToolBar _designerModeMiniToolBar = null;

		private LormeNix.Reporting.View.Designer.DesignerModeContextMenu _designerModeContextMenu = null;

		private SelectionManager _selectionManager = null;

		private string _measurementUnitOfRuler = string.Empty;

		private bool _showHorizontalRuler = false;

		private bool _showVerticalRuler = false;

		private LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportDefinition _currentReportDefinition = null;
		private LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportBlock _currentReportBlock = null;
		/// <summary>
		/// Null until the first selection is assigned; SelectedDesignItem and ContextMenuExpression
		/// handle null, and AnchorItem needs the data model map built first.
		/// </summary>
		private List<LormeNix.Reporting.DesignerModel.BaseDesignItem> _selectedDesignItems = null;
		private List<LormeNix.Reporting.DesignerModel.BaseDesignItem> _propertyGridDesignItems = null;
		private string _selectedItemsTitle = null;
		private string _selectedtItemsHelpContext = null; // currently just retain for future purpose, i.e. we may add a button to display this help content
		private LormeNix.Reporting.DesignerModel.Layout.DesignReport _designReport = null;
		/// <summary>
		/// 1.0 means 100 percent. Page mode starts as FitPage, so the stored rate is not yet in
		/// Zoom mode.
		/// </summary>
		private double _zoomRate = 1.0;
		private Helper.PageMode _pageMode = Reporting.Helper.PageMode.FitPage;
		private DesignerView _designerView;
		private LivePreviewView _livePreviewView;
		private System.Windows.Controls.Page _activeView = null;
		private string _statusBarInfoText = null;
		/// <summary>
		/// Starts true; only its flips matter to listeners, not its absolute value.
		/// </summary>
		private bool _statusBarInfoTextToggleState = true;
		private bool _allowFreeDrag = false;

		/// <summary>
		/// The designer opens in Design mode, so ActiveView stays null until the mode first
		/// changes.
		/// </summary>
		private Reporting.View.Enumerations.DesignerMode _designerMode = Reporting.View.Enumerations.DesignerMode.Design;
		private LivePreviewManager _livePreviewManager = null;
		private ContextDataDescriptor _contextDataDescriptor = null;

		private System.Windows.Input.ICommand _helpCommand = null;
		private System.Windows.Input.ICommand _setZoomCommand = null;
		private System.Windows.Input.ICommand _changeZoomCommand = null;
		private System.Windows.Input.ICommand _previewSizeChangedCommand = null;
		private System.Windows.Input.ICommand _cancelModeCommand = null;
		private System.Windows.Input.ICommand _clipboardChangedCommand = null;
		private System.Windows.Input.ICommand _allowFreeDragCommand = null;
		private System.Windows.Input.ICommand _designExpressionEditorCommand = null;
		private System.Windows.Input.ICommand _findCommand = null;
		private System.Windows.Input.ICommand _editChartDataCommand;

		/// <summary>
		/// Typed as DockWindowActivatedCmd rather than ICommand, unlike the other command fields.
		/// </summary>
		private DockWindowActivatedCmd _dockWindowActivatedCommand = null;

		/// <summary>
		/// Created eagerly, unlike most other members, so DesignItemDataFactory returns an instance
		/// from the start.
		/// </summary>
		private DesignItemDataFactory _designItemDataFactory = new DesignItemDataFactory();
		private ActiproSoftware.Windows.Controls.Grids.PropertyData.IDataModel _selectedPropertyDataModel = null;

		/// <summary>
		/// Stays null until BuildDataModelMap runs for a set of selected data models. AnchorItem
		/// returns null while it is null.
		/// </summary>
		private Dictionary<DataModelKey, DesignItemPropertyModel> _itemDataModelMap;

		private LormeNix.Reporting.DesignerModel.Facade.DesignStyleManager _designStyleManager = null;

		/// <summary>
		/// CurrentDesignReportPage 
		/// </summary>
		private LormeNix.Reporting.DesignerModel.Layout.DesignReportPage _currentDesignReportPage = null;

		/// <summary>
		/// IsDisposed 
		/// </summary>
		private bool _isDisposed = false;

		/// <summary>
		/// Is the report settings modified since sharing is enabled.
		/// True - Share button is enabled.
		/// </summary>
		private bool _areReportSettingsModified = false;

        #endregion Private variables

	}
}
