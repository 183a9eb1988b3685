/*
 * Backs the frame image configuration dialog by editing a private clone of the frame image
 * settings, rendering a live preview of a chosen frame and saving the clone only when the user
 * commits. Sub-dialogs for colours, text styles, dimensions, diagram styles, logging and viewports
 * edit the same clone, either by handing back results after they close or by calling back through
 * SaveLiveChanges while open. Any change that can alter the picture is wrapped in
 * BeginDiagramUpdate/EndDiagramUpdate, a nesting counter that re-renders the preview once, when
 * the outermost update ends. Choosing a frame rebuilds three linked lists in order: diagram
 * styles, allowed diagram types for that frame, then zoom items for the chosen type. Settings can
 * also be exported to XML, or imported to replace or merge with the current clone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Microsoft.Win32;

using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.FrameImage;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
	/// <summary>
	/// ViewModel class for the Frame Image configuration dialog.
	/// </summary>
	public class FrameImageConfigurationViewModel : BaseViewModel, ILiveUpdater
	{
		#region Public Instance Properties

		/// <summary>
		/// Id of the style used for the preview; each set is also stored in the designer settings,
		/// which the constructor reads back to restore the last choice when the dialog next opens.
		/// </summary>
		public System.Guid SelectedDiagramStyleId
		{
			get { return _selectedDiagramStyleId; }
			set
			{
				if (_selectedDiagramStyleId != value)
				{
					// The change is wrapped in a diagram update so that a new style re-renders the
					// preview once, after the value and the stored setting are both updated.
					BeginDiagramUpdate(false);
					try
					{
						_selectedDiagramStyleId = value;
						OnNonEntityPropertyChanged("SelectedDiagramStyleId");
						ReportDesignerSettings.Instance.LastPreviewDiagramStyleSelected = _selectedDiagramStyleId.ToString();
					}
					finally
					{
						EndDiagramUpdate();
					}
				}
			}
		}

		public DiagramStyle PreviewedStyle
		{
			get
			{
				// Gives null whenever no preview image exists, even if the selected style id is
				// valid, so bindings show no style details until a frame has been rendered.
				if ((_previewDiagram != null) && (_settings.TryGetEntity(typeof(DiagramStyle), _selectedDiagramStyleId, out var settingEntity)))
					return settingEntity as DiagramStyle;
				return null;
			}
		}

		public ICollection<DiagramStyle> DiagramStyles
		{
			get { return _diagramStyles; }
		}

		public ICollection<NamedSelectFromValue> AllowedDiagramTypes
		{
			get { return _allowedDiagramTypes; }
		}

		public DiagramFocus DiagramType
		{
			get { return _diagramType; }
			// Changing the type rebuilds the zoom items before notifying, so listeners of
			// DiagramType already see a zoom list that matches the new type; the outer update
			// makes the pair produce a single render.
			set
			{
				if (_diagramType != value)
				{
					BeginDiagramUpdate(false);
					try
					{
						_diagramType = value;
						UpdateZoomItems();
						OnNonEntityPropertyChanged("DiagramType");
					}
					finally
					{
						EndDiagramUpdate();
					}
				}
			}
		}

		public ICollection<NamedSelectFromValue> AllowedZoomItems
		{
			get { return _zoomItems; }
		}

		public DiagramSelection ZoomItem
		{
			get { return _zoomItem; }
			set
			{
				// Compared by reference, so a different DiagramSelection instance describing the
				// same item still counts as a change and triggers a render.
				if (!ReferenceEquals(_zoomItem, value))
				{
					BeginDiagramUpdate(false);
					try
					{
						_zoomItem = value;
						OnNonEntityPropertyChanged("ZoomItem");
					}
					finally
					{
						EndDiagramUpdate();
					}
				}
			}
		}

		public Drawing PreviewDiagram
		{
			get { return _previewDiagram; }
		}

		public bool ShowPreviewDiagram
		{
			get { return _previewDiagram != null; }
		}

		public bool IsLormeNixUser
		{
			get
			{
                return SecurityContext.Instance.IsLormeNixUser;
			}
		}

		/// <summary>
		/// Always true for this view model.
		/// </summary>
		public bool CanParentUpdate
		{
			get { return true; }
		}

		/// <summary>
		/// Always returns false, because the looks are updated directly when the OK button is clicked, at which point we need to close anyway.
		/// </summary>
		public bool HasAppliedUpdates 
		{
			get { return false; }
		}

		#region Output units

		public ListCollectionView OutputUnitsSets
		{
			get { return _outputUnitsSets; }
		}

		public ReportingUnitSet CurrentOutputUnitsSet
		{
			get { return _currentOutputUnitsSet; }
			// Setting this only stores the value and notifies; the preview is re-rendered by
			// SelectUnitsSetCommand, not by this setter.
			set { UpdateProperty("CurrentOutputUnitsSet", ref _currentOutputUnitsSet, value); }
		}

		#endregion

		#endregion

		#region Private Instance Fields

		private IFramePreviewRenderer _rendererInstance = null;
		
		/// <summary>
		/// Editable clone of the cached frame image settings; all sub-dialogs and the import path
		/// change this object, and only OnCommit writes it back.
		/// </summary>
		private FrameSettings _settings = null;
		/// <summary>
		/// Lazily made second clone used only for rendering; set to null whenever settings change
		/// so the next render clones the current settings again.
		/// </summary>
		private FrameSettings _previewSettings = null;
		private Guid _selectedDiagramStyleId;

		private ObservableCollection<DiagramStyle> _diagramStyles = null;
		private ObservableCollection<NamedSelectFromValue> _allowedDiagramTypes;
		private ObservableCollection<NamedSelectFromValue> _zoomItems;
		private DiagramFocus _diagramType;
		private DiagramSelection _zoomItem;

		private Size _previewAreaSize;
		private Drawing _previewDiagram = null;

		private IFrameDimensionInfo _previewFrame = null;
		/// <summary>
		/// Units set of the selected frame; Guid.Empty until a frame is chosen, and rendering is
		/// skipped while it stays empty.
		/// </summary>
		private Guid _previewFrameUnits = Guid.Empty;
		/// <summary>
		/// Cached units service converting from the frame units to the chosen output units; reused
		/// between renders while the output set id still matches.
		/// </summary>
		private ICriUnitsService _frameUnitsService = null;

		/// <summary>
		/// Nesting depth of open diagram updates; the preview is rendered only when this returns to
		/// zero.
		/// </summary>
		private int _deferredUpdateCount = 0;
		/// <summary>
		/// Set by any edit that reaches the settings clone; CanClose uses it to ask before
		/// discarding changes.
		/// </summary>
		private bool _isModified = false;

		private ReportingUnitSet _currentOutputUnitsSet = null;
		private ListCollectionView _outputUnitsSets = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Initialises an instance of the <see cref="FrameImageConfigurationViewModel"/> class.
		/// </summary>
		public FrameImageConfigurationViewModel(IFramePreviewRenderer renderer)
		{
			_rendererInstance = renderer;

				//Flush the settings cache before creating the editable settings - 
				//there could be stale ones if the settings were modified by another client.
				FrameImageSettingsManager.FlushCache();
				_deferredUpdateCount = 0;
				// Works on a clone so that edits made in this dialog do not touch the cached
				// settings until they are saved.
				_settings = FrameImageSettingsManager.FrameImageSettings.Clone() as FrameSettings;
				_diagramStyles = new ObservableCollection<DiagramStyle>();
				_allowedDiagramTypes = new ObservableCollection<NamedSelectFromValue>();
				_zoomItems = new ObservableCollection<NamedSelectFromValue>();

				// These run before any frame is chosen; their diagram updates reach zero but
				// UpdatePreviewDiagram returns at once because _previewFrame is still null.
				UpdateDiagramStyles();
				UpdateDiagramTypes();

				//Select the last style viewed from the table, or default to the default style
				var foundStyle = false;
				// Matches by string because the last selection is stored as the Guid text; if that
				// style no longer exists, the default style id is used.
				foreach (var tySet in _settings.DiagramStyles)
				{
					if (tySet.Id.ToString() == ReportDesignerSettings.Instance.LastPreviewDiagramStyleSelected)
					{
						_selectedDiagramStyleId = tySet.Id;
						foundStyle = true;
						break;
					}
				}
				if (!foundStyle)
					_selectedDiagramStyleId = DiagramStyle.DefaultId;

				//Default diagram type, if there's a frame to dig into
				_diagramType = DiagramFocus.EntireFrame;
				// With no preview frame yet, UpdateZoomItems leaves the list empty, so _zoomItem
				// normally stays null here until a frame is selected.
				UpdateZoomItems();
				if (_zoomItems.Count > 0)
					_zoomItem = _zoomItems[0].Value as DiagramSelection;

				// The argument false is passed on to the helper; the list it returns feeds the
				// output units picker.
				_outputUnitsSets = ViewModelHelper.GetAvailableOutputUnits(false);

				CommitCommand = new DelegateCommand(OnCommit);

				SelectPreviewFrameCommand = new DelegateCommand(OnSelectFrame, CanExecuteSelectFrame);
				PreviewSizeChangedCommand = new DelegateCommand(OnPreviewSizeChanged);

				EditNamedColoursCommand = new DelegateCommand(OnEditNamedColours);
				EditColourSchemesCommand = new DelegateCommand(OnEditColourSchemes);
				EditMemberTextStyleCommand = new DelegateCommand(OnEditMemberTextStyles);
				EditDimensionDefinitionsCommand = new DelegateCommand(OnEditDimensionDefinitions);
				EditDimensionDefaultsCommand = new DelegateCommand(OnEditDimensionDefaults);
				EditDimensionStyleDefaultsCommand = new DelegateCommand(OnEditDimensionStyleDefaults);
				EditDiagramStylesCommand = new DelegateCommand(OnEditDiagramStyles);
				EditSelectedDiagramStyleCommand = new DelegateCommand(OnEditSelectedDiagramStyle, CanEditSelectedDiagramStyle);

				ExportSettingsCommand = new DelegateCommand(OnExportSettings);
				ImportSettingsCommand = new DelegateCommand(OnImportSettings);

				EditLoggingOptionsCommand = new DelegateCommand(OnEditLoggingOptions);
				EditViewportsCommand = new DelegateCommand(OnEditViewports);

				SelectUnitsSetCommand = new DelegateCommand(SelectUnitsSet);

			// Saves the freshly cloned settings with ownership checks suspended; the caller's
			// context comes back even if the save throws. Any broken rules are shown to the user.
			List<BrokenRule> brokenRules;
			using (SecurityContext.SuspendLormeNixOwnershipChecks())
				brokenRules = FrameImageSettingsHelper.SaveFrameSettings(_settings);
			if (brokenRules != null && brokenRules.Count > 0)
				BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "FrameImageStylesSaveFailed_HeadingText");
		}

		#endregion

		#region Public Methods

		#endregion

		#region Public Static  Methods

		#endregion

		#region Public Instance Commands

		public DelegateCommand CommitCommand { get; private set; }

		public DelegateCommand SelectPreviewFrameCommand { get; private set; }

		public DelegateCommand PreviewSizeChangedCommand { get; private set; }

		public DelegateCommand EditNamedColoursCommand { get; private set; }

		public DelegateCommand EditColourSchemesCommand { get; private set; }

		public DelegateCommand EditMemberTextStyleCommand { get; private set; }

		public DelegateCommand EditDimensionDefinitionsCommand { get; private set; }

		public DelegateCommand EditDimensionDefaultsCommand { get; private set; }

		public DelegateCommand EditDimensionStyleDefaultsCommand { get; private set; }

		public DelegateCommand EditDiagramStylesCommand { get; private set; }
		public DelegateCommand EditSelectedDiagramStyleCommand { get; private set; }

		public DelegateCommand ExportSettingsCommand { get; private set; }
		public DelegateCommand ImportSettingsCommand { get; private set; }

		public DelegateCommand EditLoggingOptionsCommand { get; private set; }
		public DelegateCommand EditViewportsCommand { get; private set; }

		public DelegateCommand SelectUnitsSetCommand { get; private set; }

		#endregion

		#region Private Behavioural Methods

		/// <summary>
		/// Opens one level of deferred preview update. Callers must pair it with EndDiagramUpdate
		/// in a finally block, or the counter never returns to zero and the preview stops
		/// refreshing. Passing true marks the settings as changed so the preview clone is rebuilt.
		/// </summary>
		private void BeginDiagramUpdate(bool changesAffectSettings)
		{
			Interlocked.Increment(ref _deferredUpdateCount);

			//If the settings have changed, explicitly unmap any earlier clone of the settings that may have been used - there's no point in preserving it
			if (changesAffectSettings)
				_previewSettings = null;
		}

		private void EndDiagramUpdate()
		{
			// Only the outermost End renders: for example, setting DiagramType goes 0 to 1,
			// UpdateZoomItems goes 1 to 2 and back to 1, and the setter's own End reaches 0 and
			// renders once.
			if (Interlocked.Decrement(ref _deferredUpdateCount) == 0)
				UpdatePreviewDiagram();
		}

		private void OnCommit(object parameter)
		{
			// Saves the edited clone; on success the dialog closes with a true result and the
			// shared cache is flushed so later readers load the saved settings. On failure the
			// broken rules are shown and the dialog stays open.
			var brokenRules = FrameImageSettingsHelper.SaveFrameSettings(_settings);
			if (brokenRules == null || brokenRules.Count < 1)
			{
				Close(true);
				FrameImageSettingsManager.FlushCache();
			}
			else
			{
				BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "FrameImageStylesSaveFailed_HeadingText");
			}
		}

		private bool CanExecuteSelectFrame(object parameter)
		{
			// Frame selection is only offered when at least one frame selector is registered.
			return FrameSelectionHelper.Instance.HasSelectors;
		}

		private void OnSelectFrame(object parameter)
		{
			Guid unitsSetId;
            var frameInfo = FrameSelectionHelper.Instance.SelectFrame(WindowHelper.GetActiveWindow(), out unitsSetId);

			if (frameInfo != null)
			{
				// A frame without a units set is ignored, since the preview needs both to build a
				// units service.
				if (unitsSetId == Guid.Empty)
				{
					return;
				}

				BeginDiagramUpdate(false);
				try
				{
					_previewFrame = frameInfo;
					_previewFrameUnits = unitsSetId;
					// The cached units service is cleared because UpdatePreviewDiagram only checks
					// the output units id before reusing it, and the frame units may differ for
					// the new frame.
					_frameUnitsService = null;
					// Styles, then types, then zoom items are rebuilt in that order, because the
					// zoom items depend on the diagram type that UpdateDiagramTypes picks for this
					// frame.
					UpdateDiagramStyles();
					UpdateDiagramTypes();
					UpdateZoomItems();
				}
				finally
				{
					EndDiagramUpdate();
				}
			}

		}

		private void OnPreviewSizeChanged(object parameter)
		{
			// Values that are not a Size are ignored; a zero width or height is stored but makes
			// UpdatePreviewDiagram skip rendering.
			if (parameter is Size)
			{
				BeginDiagramUpdate(false);
				try
				{
					_previewAreaSize = (Size) parameter;
				}
				finally
				{
					EndDiagramUpdate();
				}
			}
		}

		/// <summary>
		/// Updates the preview diagram with the supplied frame and diagram settings.
		/// </summary>
		private void UpdatePreviewDiagram()
		{
			// Renders only when a frame, its units set, a renderer and a positive preview area are
			// all present; otherwise the previous image, if any, is kept.
			if ((_previewFrame != null) && (_previewFrameUnits != Guid.Empty) && (_rendererInstance != null)
				 && (_previewAreaSize.Width > 0) && (_previewAreaSize.Height > 0))
			{
				//Default the zoom item if necessary
				var zoomSelection = _zoomItem;
				// If no zoom item is chosen, the first entry holding a DiagramSelection is taken
				// and stored, so later renders reuse it; with none available nothing is rendered.
				if (_zoomItem == null)
				{
					ICollection<NamedSelectFromValue> zoomItems = AllowedZoomItems;
					if ((zoomItems != null) && (zoomItems.Count > 0))
					{
						foreach (var item in zoomItems)
						{
							zoomSelection = item.Value as DiagramSelection;
							if (zoomSelection != null)
							{
								_zoomItem = zoomSelection;
								break;
							}
						}
					}
				}
				if (zoomSelection == null)
					return;

				var outputContext = new ImageOutput(OutputMode.Standard, new LormeNix.Reporting.Utilities.MathHelper.Rectangle(0, 0, _previewAreaSize.Width, _previewAreaSize.Height));
				var outputUnitsGuid = _currentOutputUnitsSet?.Id ?? Guid.Empty;
				//if setting to preview project output units, set the units guid to the project units guid
				if (outputUnitsGuid == ReportingUnitSetBC.ContextSpecificId)
				{
					outputUnitsGuid = _previewFrameUnits;
				}

				// The units service is rebuilt only when none is cached or the output units id has
				// changed, for example after the user picks another units set.
				if (_frameUnitsService == null
					 || _frameUnitsService.OutputUnitsSet.Id != outputUnitsGuid)
				{
					_frameUnitsService = UnitsManager.CreateUnitsService(_previewFrameUnits, outputUnitsGuid);
				}

				if (_previewSettings == null)
				{
					//Clone, so we can reset colours and ignore VisibilityStates as necessary without breaking the bound settings
					_previewSettings = (FrameSettings)_settings.Clone();

					//Disable the diagnostic output for the preview image so we won't write diagnostic files as we modify settings
					_previewSettings.DiagnosticOutput.IsEnabled = false;
				}

				// Rendering uses the preview clone rather than _settings, so the changes made on
				// the clone for the preview do not reach the settings bound to the dialog.
				var frameContext = new FrameOutputContext(outputContext, _previewSettings, _frameUnitsService, string.Empty, false);

				DiagramStyle tySet = null;
				// Falls back to the settings' default style when the selected id no longer
				// resolves to a diagram style.
				if (_settings.TryGetEntity(typeof(DiagramStyle), _selectedDiagramStyleId, out var settingEntity))
					tySet = settingEntity as DiagramStyle;
				if (tySet == null)
					tySet = _settings.DefaultStyle;

				_rendererInstance.Render(frameContext, zoomSelection, tySet.Id);

				// The image is replaced only when the renderer produced one, so a render that
				// yields no image leaves the last preview visible.
				if (outputContext.WpfImage != null)
				{
					_previewDiagram = outputContext.WpfImage;
					OnNonEntityPropertyChanged("PreviewDiagram");
					OnNonEntityPropertyChanged("ShowPreviewDiagram");
				}
			}
		}

		/// <summary>
		/// Drops the current image and raises both preview notifications, so ShowPreviewDiagram
		/// turns false along with the cleared drawing.
		/// </summary>
		private void ClearPreviewDiagram()
		{
			_previewDiagram = null;
			OnNonEntityPropertyChanged("ShowPreviewDiagram");
			OnNonEntityPropertyChanged("PreviewDiagram");
		}

		private void OnEditNamedColours(object parameter)
		{
			// The sub-dialog receives the settings clone and this view model as its live updater;
			// its final colour list is applied only when the dialog returns true.
			var namedColourVM = new NamedColoursViewModel(_settings, this);
			var namedColourView = new NamedColoursWindow() { DataContext = namedColourVM };
			bool? result = namedColourView.ShowDialog();
			if (result == true)
			{
				// Passing true discards the preview clone so the next render picks up the new
				// colours.
				BeginDiagramUpdate(true);
				_isModified = true;
				try
				{
					_settings.UpdateNamedColours(namedColourVM.NamedColours);
				}
				finally
				{
					EndDiagramUpdate();
				}
			}
		}

		private void OnEditColourSchemes(object parameter)
		{
			var colourSchemeVM = new ColourSchemesViewModel(_settings, this);
			var colourSchemeView = new ColourSchemesWindow() { DataContext = colourSchemeVM };
			bool? result = colourSchemeView.ShowDialog();
			if (result == true)
			{
				BeginDiagramUpdate(true);
				_isModified = true;
				try
				{
					_settings.UpdateColourSchemes(colourSchemeVM.ColourSchemes);
				}
				finally
				{
					EndDiagramUpdate();
				}
			}
		}

		private void OnEditMemberTextStyles(object parameter)
		{
			var memberStylesVM = new MemberTextStylesViewModel(_settings, this);
			var memberStylesView = new MemberTextStylesWindow() { DataContext = memberStylesVM };
			bool? result = memberStylesView.ShowDialog();
			if (result == true)
			{
				BeginDiagramUpdate(true);
				_isModified = true;
				try
				{
					_settings.UpdateMemberTextStyles(memberStylesVM.Styles);
				}
				finally
				{
					EndDiagramUpdate();
				}
			}
		}

		private void OnEditDimensionDefinitions(object parameter)
		{
			var dimDefinitionVM = new DimensionDefinitionsViewModel(_settings, this);
			var dimDefinitionView = new DimensionDefinitionsWindow() { DataContext = dimDefinitionVM };
			bool? result = dimDefinitionView.ShowDialog();
			if (result == true)
			{
				BeginDiagramUpdate(true);
				_isModified = true;
				try
				{
					_settings.UpdateDimensionDefinitions(dimDefinitionVM.Dimensions);
				}
				finally
				{
					EndDiagramUpdate();
				}
			}
		}

		private void OnEditDimensionDefaults(object parameter)
		{
			var dimView = new DimensionInstanceWindow();
			var globalDefault = _settings.DefaultDimensionInstance;
			// The last argument tells the sub-dialog whether a preview image currently exists.
			var dimVM = new DimensionInstanceViewModel(globalDefault, this, null, (_previewDiagram != null));
			dimView.DataContext = dimVM;
			bool? result = dimView.ShowDialog();
			// Same as testing result == true: a null or false result leaves the defaults
			// unchanged.
			if ((result != null) && result.Value)
			{
				BeginDiagramUpdate(true);
				_isModified = true;
				try
				{
					_settings.UpdateDimensionInstanceDefaults(dimVM.EditedDimensionInstance);
				}
				finally
				{
					EndDiagramUpdate();
				}
			}
		}

		private void OnEditDimensionStyleDefaults(object parameter)
		{
			// The style defaults are edited through the DimensionLine point of the default
			// dimension; if that point is not present, no dialog opens.
			var dimDefn = _settings.DefaultDimension;
			DimensionPointStyle dimPointStyle = null;
			foreach (var point in dimDefn.Points)
			{
                if (point.PointId == FramePoint.DimensionLine)
				{
					dimPointStyle = point;
					break;
				}
			}

			if (dimPointStyle != null)
			{
				var dimPointVM = new DimensionPointViewModel(dimPointStyle, _settings, this, false, (_previewDiagram != null));
				var dimPointView = new DimensionPointWindow() { DataContext = dimPointVM };
				bool? result = dimPointView.ShowDialog();
				if (result == true)
				{
					BeginDiagramUpdate(true);
					_isModified = true;
					try
					{
						_settings.UpdateDimensionPointStyleDefaults(dimPointVM.EditedDimensionPoint);
					}
					finally
					{
						EndDiagramUpdate();
					}
				}
			}
		}

		private void OnEditDiagramStyles(object parameter)
		{
			var dtyViewModel = new DiagramStylesViewModel(_settings, this);
			var styleWnd = new DiagramStylesWindow();
			styleWnd.DataContext = dtyViewModel;
			// The dialog result is not checked, because this sub-dialog applies its edits through
			// SaveLiveChanges while open; the list is rebuilt afterwards in all cases.
			styleWnd.ShowDialog();
			BeginDiagramUpdate(true);

			try
			{
				//Any changes should have been made immediately by the sub-VM, so just force an immediate styles regen
				UpdateDiagramStyles();
				// If the selected style no longer exists, the first non-default style is chosen,
				// or the default id when only the default remains. The property setter nests
				// inside this update, so only one render happens.
				if (!_settings.TryGetEntity(typeof(DiagramStyle), _selectedDiagramStyleId, out _))
				{
					//Reselect the first previewable style if we deleted the one we were looking at
					DiagramStyle tySet = null;
					foreach (var style in _settings.DiagramStyles)
					{
						if (!style.IsDefaultStyle)
						{
							tySet = style;
							break;
						}
					}

					if (tySet == null)
						SelectedDiagramStyleId = DiagramStyle.DefaultId;
					else
						SelectedDiagramStyleId = tySet.Id;
				}
			}
			finally
			{
				EndDiagramUpdate();
			}
		}

		private bool CanEditSelectedDiagramStyle(object parameter)
		{
			// Editing the previewed style is enabled only while a preview is shown and a style id
			// is supplied.
			return ((ShowPreviewDiagram) && (parameter != null));
		}

		private void OnEditSelectedDiagramStyle(object parameter)
		{
			if (parameter is Guid)
			{
				Guid tySetId = (Guid)parameter;
				if (_settings.TryGetEntity(typeof(DiagramStyle), tySetId, out var settingEntity))
				{
					var tySet = settingEntity as DiagramStyle;
					// EditDiagramStyle takes the style by reference and returns true when the user
					// accepted the edit; the possibly replaced instance is then written back.
					if ((tySet != null) && (DiagramStylesViewModel.EditDiagramStyle(ref tySet, this)))
					{
						BeginDiagramUpdate(true);
						_isModified = true;
						try
						{
							_settings.UpdateDiagramStyle(tySet);
							// The list is rebuilt before reselecting, so the selection refers to
							// an entry in the refreshed collection.
							UpdateDiagramStyles();

							SelectedDiagramStyleId = tySet.Id;
						}
						finally
						{
							EndDiagramUpdate();
						}
					}
				}
			}
		}

		private void OnExportSettings(object parameter)
		{
			var exportDialog = new SaveFileDialog();
			exportDialog.RestoreDirectory = true;
			// The last export folder is offered again, with the documents folder given as the
			// fallback to CheckInitialDirectory.
			exportDialog.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousFrameImageSettingsExportPath, PathHelper.DocumentsFolder);
			exportDialog.CheckPathExists = true;
			exportDialog.Title = ReportingResourceHelper.GetResourceString("FrameImage_ExportSettings_Title");
			exportDialog.Filter = ReportingResourceHelper.GetResourceString("FrameImage_Settings_FileFilter");
			var dialogResult = exportDialog.ShowDialog(WindowHelper.GetActiveWindow());

			if (dialogResult == true)
			{
				string targetPath = exportDialog.FileName;
				ReportDesignerSettings.Instance.PreviousFrameImageSettingsExportPath = Path.GetDirectoryName(targetPath);
				// FileMode.Create overwrites an existing file at the chosen path; the whole
				// settings clone is written as XML.
				using (var outputFile = new FileStream(targetPath, FileMode.Create, FileAccess.Write, FileShare.Read))
				{
					var writerSettings = new XmlWriterSettings();
					using (XmlWriter writer = XmlWriter.Create(outputFile, writerSettings))
					{
						_settings.Serialize(writer);
					}
				}
			}
		}

		private void OnImportSettings(object parameter)
		{
			var importDialog = new OpenFileDialog();
			importDialog.RestoreDirectory = true;
			importDialog.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousFrameImageSettingsImportPath, PathHelper.DocumentsFolder);
			importDialog.CheckFileExists = true;
			importDialog.CheckPathExists = true;
			importDialog.Multiselect = false;
			importDialog.Filter = ReportingResourceHelper.GetResourceString("FrameImage_Settings_FileFilter");
			importDialog.Title = ReportingResourceHelper.GetResourceString("FrameImage_ImportSettings_Title");
			var dialogResult = importDialog.ShowDialog(WindowHelper.GetActiveWindow());

			if (dialogResult == true)
			{
				FrameSettings mergedSettings = null;
				var sourcePath = importDialog.FileName;
				ReportDesignerSettings.Instance.PreviousFrameImageSettingsImportPath = Path.GetDirectoryName(sourcePath);
				string importSource = null;
				// The whole file is read into a string first because it may be used either for
				// merging or for a full replace, chosen after the user answers.
				using (var inputFile = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				using (TextReader reader = new StreamReader(inputFile))
				{
					importSource = reader.ReadToEnd();
				}

				//Ask the user whether they want to merge the imported settings into their current settings, or just import over the top of everything.
				var response = MessageBox.Show(WindowHelper.GetActiveWindow(), ReportingResourceHelper.GetResourceString("FrameImage_Settings_ImportOrMergeMessage"),
					ReportingResourceHelper.GetResourceString("FrameImage_ImportSettings_Title"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
				// Yes merges into the current settings, No replaces them entirely and Cancel
				// leaves everything as it was; the import folder is remembered even on cancel.
				if (response == MessageBoxResult.Cancel)
					return;

				if (response == MessageBoxResult.Yes)
				{
					// Merging
					if (!TryMergeSettings(_settings, importSource, out mergedSettings))
						return;   //IMP: TryMergeSettings logs an error for us
				}
				else
				{
					// Replacing
					mergedSettings = new FrameSettings();
					using (var reader = new StringReader(importSource))
					using (var xmlReader = XmlReader.Create(reader))
						mergedSettings.Deserialize(xmlReader);
				}

				// The new settings object replaces the clone, so the preview clone is discarded
				// and all settings-driven lists are rebuilt before the single render.
				BeginDiagramUpdate(true);
				try
				{
					_settings = mergedSettings;
					_isModified = true;
					//Make sure any UI driven by collections in the settings is updated
					UpdateDiagramStyles();
					UpdateDiagramTypes();
					UpdateZoomItems();
				}
				finally
				{
					EndDiagramUpdate();
				}
			}
		}

		/// <summary>
		/// Updates the settings provided with the supplied settings XML.
		/// Populates <paramref name="mergedSettings"/> with a new copy of the original settings, updated as specified by the import source (importSettingsXml).
		/// Returns true if and only if the update was successful (no new exceptions), otherwise it returns false if any exceptions occur during the operation.
		/// </summary>
		private static bool TryMergeSettings(FrameSettings existingSettings, string importSettingsXml, out FrameSettings mergedSettings)
		{
			try
			{
				// Merging runs through XML: the existing settings are serialized, loaded into a
				// settings context, the imported XML is applied, and the combined result is
				// serialized and parsed into a new FrameSettings.
				var settingsContext = new FrameImageSettingsContext(SettingsHelper.SerializeFrameSettings(existingSettings));
				settingsContext.ImportSettings(importSettingsXml, (bool?)null);

				string updatedSettingsXml;
				settingsContext.SerializeAll(out updatedSettingsXml);

				mergedSettings = SettingsHelper.ParseFrameSettings(updatedSettingsXml);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Error importing Frame Image settings: " + ex.Message);
				mergedSettings = null;
			}

			return mergedSettings != null;
		}
		
		private void OnEditLoggingOptions(object parameter)
		{
			var optionsView = new LoggingOptionsWindow();
			var optionsVM = new LoggingOptionsViewModel(_settings.DiagnosticOutput);
			optionsView.DataContext = optionsVM;
			// A null dialog result counts as false. The logging change does not open a diagram
			// update, so the preview is not redrawn and its clone keeps diagnostic output
			// disabled.
			if (optionsView.ShowDialog().GetValueOrDefault(false))
			{
				_settings.UpdateLoggingOptions(optionsVM.EditedOptions);
				_isModified = true;
			}
		}

		private void OnEditViewports(object parameter)
		{
			var viewportsView = new ViewportsWindow();
			var viewportsVM = new ViewportsViewModel(_settings);

			viewportsView.DataContext = viewportsVM;
			// The dialog result is ignored; the viewports are applied whenever the sub-view-model
			// reports a change.
			viewportsView.ShowDialog();
			if (viewportsVM.IsModified)
			{
				_isModified = true;
				_settings.UpdateViewports(viewportsVM.Viewports);
			}
		}

		private void SelectUnitsSet(object parameter)
		{
			// Re-renders directly because changing CurrentOutputUnitsSet does not itself trigger a
			// render; the new units set is picked up through the output units id check.
			UpdatePreviewDiagram();
		}

        #region Domain update helpers

        /// <summary>
        /// Updates the diagram styles and re-selects the selected diagram style, if it has been deleted.
        /// </summary>
        private void UpdateDiagramStyles()
		{
			DiagramStyle defaultStyle = null;
			DiagramStyle selectedStyle = null;
			BeginDiagramUpdate(false);
			try
			{
				// Rebuilds the list with the default style first and the others ordered by
				// upper-cased display name, so ordering ignores case.
				_diagramStyles.Clear();
				var sortedStyles = new SortedDictionary<string, DiagramStyle>();
				foreach (DiagramStyle tySet in _settings.DiagramStyles)
				{
					if (tySet.IsDefaultStyle)
						defaultStyle = tySet;
					else
						sortedStyles[tySet.DisplayName.ToUpperInvariant()] = tySet;

					if (_selectedDiagramStyleId == tySet.Id)
						selectedStyle = tySet;
				}

				if (defaultStyle != null)
					_diagramStyles.Add(defaultStyle);
				foreach (DiagramStyle styleSet in sortedStyles.Values)
					_diagramStyles.Add(styleSet);

				// When the selected style is gone, selection falls back to the default style id;
				// the change notification is raised whether or not the id changed.
				if (selectedStyle != null)
					_selectedDiagramStyleId = selectedStyle.Id;
				else
					_selectedDiagramStyleId = DiagramStyle.DefaultId;

				OnNonEntityPropertyChanged("SelectedDiagramStyleId");
			}
			finally
			{
				EndDiagramUpdate();
			}
		}

		/// <summary>
		/// Repopulates the set of allowed Diagram Types, based on the last-selected frame (if any!).
		/// </summary>
		private void UpdateDiagramTypes()
		{
			BeginDiagramUpdate(false);
			try
			{
				// The current type is remembered so it can be kept if the new frame still supports
				// it.
				var selectedType = _diagramType;
				_allowedDiagramTypes.Clear();

				//Only detail frames are supported, so if there's not one selected, there has to be no diagram types
				if (_previewFrame != null)
				{
					var allowedTypes = new List<DiagramFocus>(8);
					allowedTypes.Add(DiagramFocus.EntireFrame);

					var anyJoints = false;
					var anyPlates = false;
					// Joints and plates are only checked for presence, stopping at the first item.
					// Plates are examined only when joints exist, and an exception while
					// enumerating is traced and treated as finding nothing more.
					try
					{
						if (_previewFrame.Joints != null)
						{
							foreach (var joint in _previewFrame.Joints)
							{
								anyJoints = true;
								break;
							}
						}
						if (anyJoints)
						{
							if (_previewFrame.Plates != null)
							{
								foreach (var plate in _previewFrame.Plates)
								{
									anyPlates = true;
									break;
								}
							}
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine("Error interrogating IFrameDimensionInfo: " + ex.Message);
					}
					
					if (anyJoints)
					{
						allowedTypes.Add(DiagramFocus.Joint);
						if (anyPlates)
							allowedTypes.Add(DiagramFocus.Plate);
					}
					// Every frame type except profile plan view adds Plan; whether plans can be
					// shown is decided later by the zoom items.
					if (_previewFrame.TrussApplication != TrussApplicationType.ProfilePlanView)
						allowedTypes.Add(DiagramFocus.Plan);	//IMP: We include this in the collection, and hide it from any Zoom Selections later if there's no Plans to display

					NamedSelectFromValue select = null;
					DiagramFocus focus = DiagramFocus.EntireFrame;
					// The previous type is kept if it is in the new list, otherwise the first
					// entry is used. For example, with a previous type of Plate and a frame
					// without plates, the list is EntireFrame, Joint, Plan and EntireFrame is
					// chosen.
					foreach (var dType in allowedTypes)
					{
						var displayType = new NamedSelectFromValue(ReportingResourceHelper.GetResourceString("FrameImage_DiagramType_" + dType.ToString()), dType);
						_allowedDiagramTypes.Add(displayType);
						if (selectedType == dType)
						{
							select = displayType;
							focus = dType;
						}
						else if (select == null)
						{	//The first selection, where no type is selected as default
							select = displayType;
							focus = dType;
						}
					}

					if (select != null)
					{
						_diagramType = focus;
						OnNonEntityPropertyChanged("DiagramType");
					}
				}
			}
			finally
			{
				EndDiagramUpdate();
			}
		}

		/// <summary>
		/// (Re)builds the collection of zoom items to display in the ZoomSelector, to match the current Frame and DiagramType selected.
		/// </summary>
		private void UpdateZoomItems()
		{
			BeginDiagramUpdate(false);
			try
			{
				// The previous zoom item is matched by its ToString text, because the rebuilt
				// selections are new objects and cannot be compared by reference.
				var origZoom = _zoomItem == null ? string.Empty : _zoomItem.ToString();
				DiagramSelection selectedItem = null;
				_zoomItems.Clear();
				try
				{
					if (_previewFrame != null)
					{
						if (_diagramType == DiagramFocus.Joint)
						{
							if (_previewFrame.Joints != null)
							{
								var jointFormatString = ReportingResourceHelper.GetResourceString("FrameImage_ZoomItem_Joint");
								// Joint entries are sorted by joint id; a repeated id makes Add
								// throw, which the catch below traces, leaving the entries added
								// up to that point.
								var jointSelectors = new SortedDictionary<int, NamedSelectFromValue>();
								foreach (var joint in _previewFrame.Joints)
								{
									var displayName = string.Format(jointFormatString, joint.Id);
									var sel = new DiagramSelection(DiagramFocus.Joint, _previewFrame);
									sel.JointId = joint.Id;
									if (sel.ToString() == origZoom)
										selectedItem = sel;
									jointSelectors.Add(joint.Id, new NamedSelectFromValue(displayName, sel));
								}
								foreach (var juncture in jointSelectors.Values)
									_zoomItems.Add(juncture);
							}
						}
						else if (_diagramType == DiagramFocus.Plate)
						{
							var plateFormatString = ReportingResourceHelper.GetResourceString("FrameImage_ZoomItem_Plate");
							var plateSelectors = new SortedDictionary<uint, NamedSelectFromValue>();
							foreach (var plate in _previewFrame.Plates)
							{
								var displayName = string.Format(plateFormatString, plate.JointId, plate.PlateJoint);
								var sel = new DiagramSelection(DiagramFocus.Plate, _previewFrame);
								sel.JointId = plate.JointId;
								sel.PlateId = plate.PlateJoint;
								if (sel.ToString() == origZoom)
									selectedItem = sel;
								// Packs the joint id into the upper 16 bits and the plate number
								// into the lower ones, so entries sort by joint and then plate;
								// for example joint 3, plate 2 gives 3 * 65536 + 2 = 196610.
								uint key = (uint)((plate.JointId << 16) | plate.PlateJoint);
								plateSelectors.Add(key, new NamedSelectFromValue(displayName, sel));
							}
							foreach (var juncturePlate in plateSelectors.Values)
								_zoomItems.Add(juncturePlate);
						}
						else if (_diagramType == DiagramFocus.Plan)
						{
							//Note that we accept the possibility that this collection will be empty - this will cause us to hide 
							//Plan as an option for zooming, effectively meaning that we skip it when we come to showing zoom options.
							AddPlanFocusSelection(PlanFocus.ProfilePlan, origZoom, ref selectedItem);
							AddPlanFocusSelection(PlanFocus.Plan, origZoom, ref selectedItem);
						}
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Error interrogating IFrameDimensionInfo: " + ex.Message);
				}

				// If a frame is shown but the type yields no items, a single entire-frame item is
				// added and chosen, so the preview always has something to render.
				if ((_zoomItems.Count < 1) && (_previewFrame != null))
				{
					selectedItem = new DiagramSelection(DiagramFocus.EntireFrame, _previewFrame);
					_zoomItems.Add(new NamedSelectFromValue(ReportingResourceHelper.GetResourceString("FrameImage_ZoomItem_EntireFrame"), selectedItem));
				}

				// A restored previous selection takes priority; otherwise the first item is
				// chosen. With no frame the list is empty and _zoomItem keeps its old value.
				if (selectedItem != null)
				{
					_zoomItem = selectedItem;
					OnNonEntityPropertyChanged("ZoomItem");
				}
				else if (_zoomItems.Count > 0)
				{
					_zoomItem = _zoomItems[0].Value as DiagramSelection;
					OnNonEntityPropertyChanged("ZoomItem");
				}
			}
			finally
			{
				EndDiagramUpdate();
			}
		}

		/// <summary>
		/// Adds one plan zoom entry for the given focus, labelled from a resource key built from
		/// the focus name, and reports it through oldSelection when it matches the previous
		/// selection text.
		/// </summary>
		private void AddPlanFocusSelection(PlanFocus planFocus, string originalSelection, ref DiagramSelection oldSelection)
		{
			var sel = new DiagramSelection(DiagramFocus.Plan, _previewFrame);
			sel.PlanFocus = planFocus;
			var resourceKey = "FrameImage_ZoomItem_PlanFocus_" + planFocus.ToString();
			_zoomItems.Add(new NamedSelectFromValue(ReportingResourceHelper.GetResourceString(resourceKey), sel));

			if (sel.ToString() == originalSelection)
				oldSelection = sel;
		}
		#endregion

		#endregion

		#region Private Static Behavioural Methods

		#endregion

		#region  Private Instance Event Handlers

		#endregion

		#region Private Static  Event Handlers

		#endregion

		#region Base Class Overrides

		/// <summary>
		/// Closing with a false result after changes asks the user to confirm and closes only on
		/// Yes. A true result, as used by OnCommit after saving, always closes.
		/// </summary>
		public override bool CanClose(bool closeResult)
		{
			if ((!closeResult) && (_isModified))
			{
				//No change results, remind the user if they want to close having made modifications
				string confirmText = ReportingResourceHelper.GetResourceString("FrameImage_ConfirmClose");
				string titleText = ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title");
				var dialogResult = MessageBox.Show(WindowHelper.GetActiveWindow(), confirmText, titleText, MessageBoxButton.YesNo, MessageBoxImage.Warning);
				return (dialogResult == MessageBoxResult.Yes);
			}

			return true;	//If they make changes and then OK - or they didn't make changes - just close
		}

		#endregion

		#region ILiveUpdater Members

		/// <summary>
		/// Called by open sub-dialogs to apply edits straight to the settings clone. Every call
		/// marks the dialog modified and re-renders, since the finally block still runs after the
		/// early returns.
		/// </summary>
		public void SaveLiveChanges(SettingEntity entity, LiveUpdateAction action)
		{
			try
			{
				BeginDiagramUpdate(true);
				_isModified = true;

				if (entity is DimensionPointEntity dpEntity)
				{
					// The default dimension point is only updated on Save and only for the
					// DimensionLine point; other actions and points change nothing.
					if ((action == LiveUpdateAction.Save) && (dpEntity.DimensionPoint.PointId == FramePoint.DimensionLine))
						_settings.UpdateDimensionPointStyleDefaults(dpEntity.DimensionPoint);
					return;
				}
				else if (entity is DimensionInstance dInst)
				{
					// Only the default dimension instance is applied; edits to any other instance
					// are ignored here.
					if (dInst.Id == DimensionInstance.DefaultInstanceId)
						_settings.UpdateDimensionInstanceDefaults(dInst);
					return;
				}
				else if (entity == null)
				{
					return;
				}

				//Other entities, including Diagram Styles (which may require style regeneration), go through the full settings update
				switch (action)
				{
					case LiveUpdateAction.Create:
						_settings.InsertEntity(entity);
						break;
					case LiveUpdateAction.Save:
						_settings.UpdateEntity(entity);
						break;
					case LiveUpdateAction.Delete:
						_settings.DeleteEntity(entity);
						break;
				}

				// Diagram style changes also rebuild the style list, which resets the selection to
				// the default if the selected style was deleted.
				if (entity is DiagramStyle)
					UpdateDiagramStyles();
			}
			finally
			{
				EndDiagramUpdate();
			}
		}

		/// <summary>
		/// Gives sub-dialogs the current entities of a type straight from the settings clone being
		/// edited.
		/// </summary>
		public System.Collections.ICollection GetAllEntities(Type entityType)
		{
			return _settings.GetAllEntities(entityType);
		}

		#endregion
	}
}
