/*
 * Backs the screen where matrices are created and edited. Refresh loads matrices from
 * MatricesService into a list that a ListCollectionView wraps. OnSelectedMatrixChanged then sets
 * the three axis definitions, sets Mode from the entity cache, finds the facility's own copy of
 * the matrix and rebuilds the grid of layer and row containers. IsConfiguringMatrix and
 * IsUseDefaultValues decide whether the grid, GetModel and export work on the system matrix or on
 * the facility matrix. Axis option changes all go through OnAxesChanged, which asks the user to
 * confirm before cell values are reset and rolls the option back on refusal. DoSave writes the
 * matrix first and only then inserts, updates or deletes the facility matrix.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using AsyncCommand = DevExpress.Mvvm.AsyncCommand;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Calculations;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.Utilities;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Infrastructure.UI.Services;
using Prism.Commands;
using System.IO;
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
  /// <summary>
  /// Implements ISyncOnDemand through Refresh and IAdminLockable through LockingInfo. Matrix, axis,
  /// cell and facility-matrix entities are listed in EntityTypes.
  /// </summary>
  public sealed class ConfigureMatricesViewModel : DeletableBaseViewModel, ISyncOnDemand, IViewAware<IConfigureMatricesView>, IAdminLockable
  {
    #region private readonly fields

    /// <summary>
    /// Created once in the constructor from ConfigureMatricesLockingId and never replaced.
    /// </summary>
    private readonly AdminLockingInfo _lockingInfo;
    private readonly IAdminController _controller;

    private readonly IConfigureMatricesView _view;
    private readonly LormeNix.Common.UI.Services.ICommonDialogService _commonDialogService;

    /// <summary>
    /// Holds the matrices shown in the list. Refresh replaces its contents, OnNewMatrix appends to
    /// it and DeleteMatrix removes from it; _matricesView wraps this same instance.
    /// </summary>
    private readonly EntityCollection<Matrix> _matrices = new EntityCollection<Matrix>();
    /// <summary>
    /// Holds one LayerContainer per layer value, or a single container when the matrix has no layer
    /// axis. RefreshCellValuesGrid clears it and PopulateLayer appends to it.
    /// </summary>
    private IList<LayerContainer> _layerContainers = new OrderedEntityCollection<LayerContainer>();

    /// <summary>
    /// Taken once from the controller in the constructor and exposed read-only.
    /// </summary>
    private readonly bool _isMultiFacilityOrganization;

    private readonly ListCollectionView _matricesView;

    private readonly DelegateCommand _newMatrixCommand;
    private readonly DelegateCommand _deleteMatrixCommand;
    private readonly DelegateCommand<Matrix> _selectedMatrixChangedCommand;
    private readonly DelegateCommand<LayerContainer> _selectedLayerChangedCommand;
    private readonly DelegateCommand _deleteLayerCommand;
    private readonly DelegateCommand<bool?> _newLayerCommand;
    private readonly DelegateCommand<AxisDataType?> _rowDataTypeChangedCommand;
    private readonly DelegateCommand<AxisDataType?> _columnDataTypeChangedCommand;
    private readonly DelegateCommand<AxisDataType?> _layerDataTypeChangedCommand;
    private readonly DelegateCommand<AxisSelectionType?> _rowSelectionTypeChangedCommand;
    private readonly DelegateCommand<AxisSelectionType?> _columnSelectionTypeChangedCommand;
    private readonly DelegateCommand<AxisSelectionType?> _layerSelectionTypeChangedCommand;
    private readonly DelegateCommand<Guid?> _rowEntityTypeGroupsChangedCommand;
    private readonly DelegateCommand<Guid?> _colEntityTypeGroupsChangedCommand;
    private readonly DelegateCommand<Guid?> _layerEntityTypeGroupsChangedCommand;
    private readonly DelegateCommand<bool?> _toggleIsUseDefaultValuesCommand;
    private readonly AsyncCommand _importMatrixCommand;
    private readonly AsyncCommand _exportMatrixCommand;

    /// <summary>
    /// Only Text and Decimal are offered through MatrixDataTypes.
    /// </summary>
    private readonly List<DataType> _matrixDataTypes = new List<DataType>(new[]
                                                                            {
                                                                              DataType.Text,
                                                                              DataType.Decimal
                                                                            });

    #endregion

    #region public properties

    public AdminLockingInfo LockingInfo
    {
      get
      {
        return _lockingInfo;
      }
    }

    #endregion

    #region private fields

    private readonly EntityTypeManager _etMgr;

    private Matrix _selectedMatrix;
    /// <summary>
    /// The facility's own copy of the selected matrix. It is null when the facility uses the system
    /// defaults.
    /// </summary>
    private FacilityMatrix _selectedFacilityMatrix;
    private AxisDefinition _rowDefinition;
    private AxisDefinition _columnDefinition;
    private AxisDefinition _layerDefinition;

    private bool _isUseDefaultValues;
    /// <summary>
    /// True while the grid edits the system matrix and false while it edits SelectedFacilityMatrix.
    /// The IsUseDefaultValues setter writes this field directly.
    /// </summary>
    private bool _isConfiguringMatrix;

    /// <summary>
    /// Used to look up or generate facility matrices, and its Name goes into export file names and
    /// the defaults warning.
    /// </summary>
    private Facility _facility;
    private LayerContainer _selectedLayerContainer;

    private IMouseButtonEventHandler _previewMouseDownHandler;

    /// <summary>
    /// One-shot flag. It is set just before a selection change made in code, so that
    /// OnSelectedMatrixChanged skips the save-or-cancel prompt, and OnSelectedMatrixChanged clears
    /// it again.
    /// </summary>
    private bool _isSuppressSavingDialog;
    private bool _isNameTextBoxFocused;

    #endregion

    #region constructors


    public ConfigureMatricesViewModel(IConfigureMatricesView view, IAdminController controller, SavableViewModelDependencies dependencies, LormeNix.Common.UI.Services.ICommonDialogService commonDialogService)
      : base(dependencies)
    {
      _controller = controller;
      _view = view;

      // The view tracks a current item. Refresh and OnNewMatrix move that item instead of setting
      // SelectedMatrix directly.
      _matricesView = new ListCollectionView(_matrices);

      _newMatrixCommand = new DelegateCommand(OnNewMatrix);
      _importMatrixCommand = new AsyncCommand(ImportMatrix);
      _exportMatrixCommand = new AsyncCommand(ExportMatrix);
      _deleteMatrixCommand = new DelegateCommand(OnDeleteMatrix);
      _selectedMatrixChangedCommand = new DelegateCommand<Matrix>(OnSelectedMatrixChanged);
      _selectedLayerChangedCommand = new DelegateCommand<LayerContainer>(OnSelectedLayerChanged);
      // Delete needs a non-string layer axis with more than one value, and new layer only needs a
      // non-string layer axis. RefreshLayerContextMenuCommands re-evaluates both after layer
      // changes.
      _deleteLayerCommand = new DelegateCommand(OnDeleteLayer, () => CanChangeAxisDimension(true, LayerDefinition));
      _newLayerCommand = new DelegateCommand<bool?>(OnNewLayer, (a) => CanChangeAxisDimension(false, LayerDefinition));
      _rowDataTypeChangedCommand = new DelegateCommand<AxisDataType?>(OnRowDataTypeChanged);
      _columnDataTypeChangedCommand = new DelegateCommand<AxisDataType?>(OnColumnDataTypeChanged);
      _layerDataTypeChangedCommand = new DelegateCommand<AxisDataType?>(OnLayerDataTypeChanged);
      _rowSelectionTypeChangedCommand = new DelegateCommand<AxisSelectionType?>(OnRowSelectionTypeChanged);
      _columnSelectionTypeChangedCommand = new DelegateCommand<AxisSelectionType?>(OnColumnSelectionTypeChanged);
      _layerSelectionTypeChangedCommand = new DelegateCommand<AxisSelectionType?>(OnLayerSelectionTypeChanged);
      _rowEntityTypeGroupsChangedCommand = new DelegateCommand<Guid?>(OnRowEntityTypeGroupsChanged);
      _colEntityTypeGroupsChangedCommand = new DelegateCommand<Guid?>(OnColumnEntityTypeGroupsChanged);
      _layerEntityTypeGroupsChangedCommand = new DelegateCommand<Guid?>(OnLayerEntityTypeGroupsChanged);
      _toggleIsUseDefaultValuesCommand = new DelegateCommand<bool?>(OnIsUseDefaultValuesChanged);
      _previewMouseDownHandler = new PreviewMouseDownHandler(OnPreviewMouseDown);

      // Computed once, so a change to the controller later is not reflected here.
      _isMultiFacilityOrganization = !_controller.IsSingleFacility;

      _facility = _controller.CurrentOrganization.Clone() as Facility;

      _lockingInfo = new AdminLockingInfo(AdminLockingInfo.ConfigureMatricesLockingId);

      _commonDialogService = commonDialogService;

      _etMgr = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
    }

    #endregion

    #region Actions

    public bool IsNameTextBoxFocused
    {
      get
      {
        return _isNameTextBoxFocused;
      }
      set
      {
        Set(ref _isNameTextBoxFocused, value, () => IsNameTextBoxFocused);
      }
    }

    public IConfigureMatricesView View
    {
      get
      {
        return this._view;
      }
    }

    public ListCollectionView MatricesView
    {
      get
      {
        return _matricesView;
      }
    }

    public Matrix SelectedMatrix
    {
      get
      {
        return _selectedMatrix;
      }
      set
      {
        SetObject(ref _selectedMatrix, value, () => SelectedMatrix);
      }
    }

    public FacilityMatrix SelectedFacilityMatrix
    {
      get
      {
        return _selectedFacilityMatrix;
      }
      set
      {
        SetObject(ref _selectedFacilityMatrix, value, () => SelectedFacilityMatrix);
      }
    }

    public AxisDefinition RowDefinition
    {
      get
      {
        return _rowDefinition;
      }
      set
      {
        SetObject(ref _rowDefinition, value, () => RowDefinition);
      }
    }

    public AxisDefinition ColumnDefinition
    {
      get
      {
        return _columnDefinition;
      }
      set
      {
        SetObject(ref _columnDefinition, value, () => ColumnDefinition);
      }
    }

    public AxisDefinition LayerDefinition
    {
      get
      {
        return _layerDefinition;
      }
      set
      {
        // Command states are refreshed only when SetObject reports that the definition actually
        // changed. Replacing the layer definition can turn the layer commands on or off.
        if (SetObject(ref _layerDefinition, value, () => LayerDefinition))
        {
          RefreshLayerContextMenuCommands();
        }
      }
    }

    public bool IsUseDefaultValues
    {
      get
      {
        return _isUseDefaultValues;
      }
      set
      {
        // Using defaults means the system matrix is edited, so the flag is mirrored into
        // _isConfiguringMatrix. The field is written directly, which bypasses the
        // IsConfiguringMatrix setter and its grid rebuild; only the change notification is raised.
        if (Set(ref _isUseDefaultValues, value, () => IsUseDefaultValues))
        {
          _isConfiguringMatrix = value;
          OnPropertyChanged(() => IsConfiguringMatrix);
        }
      }
    }

    public IList<DataType> MatrixDataTypes
    {
      get
      {
        return _matrixDataTypes;
      }
    }

    public bool IsConfiguringMatrix
    {
      get
      {
        return _isConfiguringMatrix;
      }
      set
      {
        // A real change rebuilds the grid. GetModel then returns the system or the facility matrix
        // according to the new value.
        if (Set(ref _isConfiguringMatrix, value, () => IsConfiguringMatrix))
        {
          RefreshCellValuesGrid(GetModel() as IMatrix);
        }
      }
    }

    public IList<LayerContainer> LayerContainers
    {
      get
      {
        return _layerContainers;
      }
    }

    public LayerContainer SelectedLayerContainer
    {
      get
      {
        return this._selectedLayerContainer;
      }
      set
      {
        SetObject(ref _selectedLayerContainer, value, () => SelectedLayerContainer);
      }
    }

    public ICommand SelectedMatrixChangedCommand
    {
      get
      {
        return _selectedMatrixChangedCommand;
      }
    }

    public ICommand SelectedLayerChangedCommand
    {
      get
      {
        return _selectedLayerChangedCommand;
      }
    }

    public ICommand NewMatrixCommand
    {
      get
      {
        return _newMatrixCommand;
      }
    }

    public ICommand DeleteMatrixCommand
    {
      get
      {
        return _deleteMatrixCommand;
      }
    }

    public ICommand NewLayerCommand
    {
      get
      {
        return _newLayerCommand;
      }
    }

    public ICommand DeleteLayerCommand
    {
      get
      {
        return _deleteLayerCommand;
      }
    }

    public ICommand RowDataTypeChangedCommand
    {
      get
      {
        return _rowDataTypeChangedCommand;
      }
    }

    public ICommand RowSelectionTypeChangedCommand
    {
      get
      {
        return _rowSelectionTypeChangedCommand;
      }
    }

    public ICommand ColumnDataTypeChangedCommand
    {
      get
      {
        return _columnDataTypeChangedCommand;
      }
    }

    public ICommand ColumnSelectionTypeChangedCommand
    {
      get
      {
        return _columnSelectionTypeChangedCommand;
      }
    }

    public ICommand LayerDataTypeChangedCommand
    {
      get
      {
        return _layerDataTypeChangedCommand;
      }
    }

    public ICommand LayerSelectionTypeChangedCommand
    {
      get
      {
        return _layerSelectionTypeChangedCommand;
      }
    }

    public ICommand RowEntityTypeGroupsChangedCommand
    {
      get
      {
        return _rowEntityTypeGroupsChangedCommand;
      }
    }

    public ICommand ColumnEntityTypeGroupsChangedCommand
    {
      get
      {
        return _colEntityTypeGroupsChangedCommand;
      }
    }

    public ICommand LayerEntityTypeGroupsChangedCommand
    {
      get
      {
        return _layerEntityTypeGroupsChangedCommand;
      }
    }

    public ICommand ToggleIsUseDefaultValuesCommand
    {
      get
      {
        return _toggleIsUseDefaultValuesCommand;
      }
    }

    public ICommand ImportMatrixCommand
    {
      get
      {
        return _importMatrixCommand;
      }
    }

    public ICommand ExportMatrixCommand
    {
      get
      {
        return _exportMatrixCommand;
      }
    }

    public IMouseButtonEventHandler PreviewMouseDownHandler
    {
      get
      {
        return _previewMouseDownHandler;
      }
    }

    public bool IsMultiFacilityOrganization
    {
      get
      {
        return _isMultiFacilityOrganization;
      }
    }

    #endregion
    #region IViewModel Members

    public Type[] EntityTypes
    {
      get
      {
        // Lists the entity types this view model covers.
        List<Type> list = new List<Type>();
        list.Add(typeof(Matrix));
        list.Add(typeof(AxisDefinition));
        list.Add(typeof(AxisValue));
        list.Add(typeof(CellValue));
        list.Add(typeof(FacilityMatrix));
        return list.ToArray();
      }
    }

    public bool InclusiveIndication
    {
      get
      {
        // Always true for this view model.
        return true;
      }
    }

    #endregion

    #region ISyncOnDemand Members

    /// <summary>
    /// Clearing SelectedMatrix first makes the first item count as a change in
    /// OnSelectedMatrixChanged, and IsCancelledByUser returns false because no matrix is selected.
    /// With an empty list CurrentItem is null, OnSelectedMatrixChanged returns at once, and Mode
    /// keeps its previous value.
    /// </summary>
    public void Refresh()
    {
      SelectedMatrix = null;
      _matrices.Clear();
      _matrices.AddRange(MatricesService.GetClonedMatrices());
      _matricesView.MoveCurrentToFirst();
      OnSelectedMatrixChanged(_matricesView.CurrentItem as Matrix);
    }

    #endregion

    #region Commands

    #region Handle Matrix Data Import/Export
    /// <summary>
    /// Two prompts must both be accepted before anything is read: the warning confirmation, then
    /// the open-file dialog. When either is declined, brokenRules stays empty and the else branch
    /// below runs as well.
    /// </summary>
    public async Task ImportMatrix()
    {
      List<BrokenRule> brokenRules = new List<BrokenRule>();

      string selectedFileName = null;

      bool? dialogResult = null;
      if (MessageBoxEx.ShowWarningMessage(Resource.MatricesDataImport_ConfirmImportMessage) == MessageBoxEx.ResultValue.Yes)
      {
        dialogResult = _commonDialogService.ShowOpenFileDialog(Resource.FileFilter_ExcelFiles, out selectedFileName, null, null, Resource.MatricesDataImport_SelectFileTitle);
      }

      if (dialogResult == true)
      {
        // ImportTask returns an unstarted Task, so it only runs once something starts it. It is
        // handed to ShowProgressDialog before being awaited.
        Task<List<BrokenRule>> importTask = this.ImportTask(selectedFileName);
        _commonDialogService.ShowProgressDialog(importTask, Resource.MatricesDataImport_PleaseWaitMessage, Resource.MatricesDataImport_ImportingMessage);

        brokenRules = await importTask;
      }

      if (brokenRules.Any())
      {
        MessageBoxEx.ShowErrorMessages(Resource.MatricesDataImport_OneOrMoreErrorsMessage, brokenRules.Select(br => br.ToString()));
      }
      else
      {
        // Only the grid is rebuilt here. The imported data itself is written into SelectedMatrix
        // and SelectedFacilityMatrix by TryImportDataIntoMatrix.
        RefreshCellValuesGrid(SelectedMatrix);
        HasChanges = true;

        RefreshLayerContextMenuCommands();
      }
    }

    /// <summary>
    /// Reads the Excel file into one DataTable per sheet or section and lets
    /// TryImportDataIntoMatrix fill both the system and the facility matrix. It returns that
    /// method's broken rules, or one rule built from a caught exception. Exceptions other than the
    /// four listed here escape the task.
    /// </summary>
    Task<List<BrokenRule>> ImportTask(string selectedFileName)
    {
      return new Task<List<BrokenRule>>(() =>
      {
        List<BrokenRule> brokenRules = new List<BrokenRule>();

        try
        {
          List<DataTable> listOfDataTables = DataImportExportService.GetMatrixDataFromExcelFile(selectedFileName);
          brokenRules = DataImportExportService.TryImportDataIntoMatrix(SelectedMatrix, _selectedFacilityMatrix, listOfDataTables);
        }
        catch (FileNotFoundException fnultfe)
        {
          brokenRules.Add(new BrokenRule(SelectedMatrix, String.Format(Resource.MatricesDataImport_FileNotFoundErrorMessage, fnultfe.Message)));
        }
        catch (DirectoryNotFoundException dnultfe)
        {
          brokenRules.Add(new BrokenRule(SelectedMatrix, String.Format(Resource.MatricesDataImport_PathOrDirectoryNotValidErrorMessage, dnultfe.Message)));
        }
        catch (InvalidOperationException ioultfe)
        {
          brokenRules.Add(new BrokenRule(SelectedMatrix, String.Format(Resource.MatricesDataImport_InvalidOperation, ioultfe.Message)));
        }
        catch (IOException ioultfe)
        {
          brokenRules.Add(new BrokenRule(SelectedMatrix, String.Format(Resource.MatricesDataImport_InputErrorMessage, ioultfe.Message)));
        }

        return brokenRules;
      });
    }

    public async Task ExportMatrix()
    {
      List<BrokenRule> brokenRules = new List<BrokenRule>();

      // The default name follows the data being shown: the system-matrix template uses only the
      // matrix name, and the facility template adds the facility name.
      string defaultFilename = String.Empty;
      if (IsConfiguringMatrix)
      {
        defaultFilename = String.Format(Resource.MatricesDataExport_DefaultSystemMatrixFilename, this.SelectedMatrix.Name);
      }
      else
      {
        defaultFilename = String.Format(Resource.MatricesDataExport_DefaultFacilityMatrixFilename, this.SelectedMatrix.Name, this._facility.Name);
      }

      string selectedFileName = null;
      bool? dialogResult = _commonDialogService.ShowSaveFileDialog(Resource.FileFilter_ExcelFiles, out selectedFileName, null, defaultFilename, Resource.MatricesDataExport_SelectFileTitle);

      if (dialogResult == true)
      {
        Task<List<BrokenRule>> exportTask = this.ExportTask(selectedFileName);
        _commonDialogService.ShowProgressDialog(exportTask, Resource.MatricesDataExport_PleaseWaitMessage, string.Format(Resource.MatricesDataExport_ExportingMessage, SelectedMatrix.Name));

        // Export does not change the matrix, so unlike import, a successful export leaves
        // HasChanges and the grid alone.
        brokenRules = await exportTask;
      }

      if (brokenRules.Any())
      {
        MessageBoxEx.ShowErrorMessages(Resource.MatricesDataExport_OneOrMoreErrorsMessage, brokenRules.Select(br => br.ToString()));
      }
    }

    /// <summary>
    /// Passing null as the facility matrix while IsConfiguringMatrix is true makes
    /// SaveMatrixToExcelFile write the system values. Otherwise it writes the facility copy.
    /// </summary>
    Task<List<BrokenRule>> ExportTask(string selectedFileName)
    {
      return new Task<List<BrokenRule>>(() =>
      {
        List<BrokenRule> brokenRules = new List<BrokenRule>();

        try
        {
          brokenRules = DataImportExportService.SaveMatrixToExcelFile(SelectedMatrix, IsConfiguringMatrix ? null : this.SelectedFacilityMatrix, selectedFileName);
        }
        catch (ArgumentOutOfRangeException aoore)
        {
          brokenRules.Add(new BrokenRule(SelectedMatrix, string.Format(Resource.MatricesDataExport_InvalidOperation, aoore.Message)));
        }
        catch (InvalidOperationException ioe)
        {
          brokenRules.Add(new BrokenRule(SelectedMatrix, string.Format(Resource.MatricesDataExport_InvalidOperation, ioe.Message)));
        }
        catch (IOException ioe)
        {
          brokenRules.Add(new BrokenRule(SelectedMatrix, string.Format(Resource.MatricesDataExport_InputErrorMessage, ioe.Message)));
        }
        catch (Exception ex)
        {
          brokenRules.Add(new BrokenRule(SelectedMatrix, string.Format(Resource.MatricesDataExport_UnknownErrorMessage, ex.Message)));
        }

        return brokenRules;
      });
    }

    #endregion Handle Matrix Data Import/Export

    /// <summary>
    /// Returns false for a null or String axis. A delete also needs at least two values. For
    /// example, a non-string layer axis with one value allows a new layer but not a delete, so the
    /// last layer cannot be removed.
    /// </summary>
    public bool CanChangeAxisDimension(bool isDelete, AxisDefinition axisDef)
    {
      bool canChange = axisDef != null && axisDef.DataType != AxisDataType.String;

      if (isDelete)
      {
        canChange = canChange && axisDef.AxisValues.Count() > 1;
      }

      return canChange;
    }

    #endregion

    #region ViewModel overrides

    /// <summary>
    /// Cancel changes when the user chooses discard all changes.
    /// </summary>
    public override void DiscardChanges()
    {
      // When there are unsaved edits, the matrix is recloned from the stored data; otherwise the
      // current instance is kept. DeleteMatrixOrDiscardMatrixChanges then reselects that matrix in
      // Edit mode, or drops a matrix that was never saved.
      this.DeleteMatrixOrDiscardMatrixChanges(() =>
      {
        return this.HasChanges ? MatricesService.RecloneMatrix(this._matrices, this.SelectedMatrix) : this.SelectedMatrix;
      });
    }

    /// <summary>
    /// Values are read into locals first because setting SelectedFacilityMatrix below changes
    /// state. Mode None writes no matrix and keeps ValidResult. The facility matrix is then handled
    /// only when the matrix save did not fail. If it is not cached and defaults are off, it is
    /// inserted; if it is cached and defaults are on, it is deleted and cleared; if it is cached
    /// and defaults are off, it is updated; if it is not cached and defaults are on, nothing is
    /// written.
    /// </summary>
    protected override ResultInfo DoSave()
    {
      Matrix matrix = SelectedMatrix;

      FacilityMatrix facilityMatrix = SelectedFacilityMatrix;
      bool isUseDefaultValues = IsUseDefaultValues;

      Mode mode = Mode;

      CommonService commonServive = new CommonService();
      ResultInfo result = ResultInfo.ValidResult;
      if (mode == Mode.AddNew)
      {
        result = commonServive.Insert(matrix);
      }
      else if (mode == Mode.Edit)
      {
        result = commonServive.Update(matrix);
      }

      if (facilityMatrix != null && !result.HasError)
      {
        if (EntityCacheFactory.Instance.GetCache<FacilityMatrix>().GetValue(facilityMatrix.Id) == null)
        {
          if (!isUseDefaultValues)
          {
            result = commonServive.Insert(facilityMatrix);
          }
        }
        else
        {
          if (isUseDefaultValues)
          {
            result = commonServive.Delete(facilityMatrix);
            SelectedFacilityMatrix = null;
          }
          else
          {
            result = commonServive.Update(facilityMatrix);
          }
        }
      }

      return result;

    }

    /// <summary>
    /// Chooses what base-class save and validation work on: the system matrix while it is being
    /// configured, otherwise the facility copy.
    /// </summary>
    protected override object GetModel()
    {
      if (IsConfiguringMatrix)
      {
        return _selectedMatrix;
      }
      else
      {
        return _selectedFacilityMatrix;
      }
    }

    protected override ResultInfo DoDelete()
    {
      // Deletes only the system matrix, through MatrixManagerBC. The list entry is removed
      // afterwards by DeleteMatrixOrDiscardMatrixChanges.
      return new ResultInfo(ManagerBCMapper.Instance.GetManagerBC<MatrixManagerBC, Matrix>().Delete(_selectedMatrix));
    }

    #endregion

    #region Handle Layers


    /// <summary>
    /// Builds one LayerContainer and appends it to LayerContainers. It returns without changes
    /// unless the matrix being edited and both row and column definitions exist.
    /// </summary>
    private void PopulateLayer(AxisValue layerValue)
    {
      if ((IsConfiguringMatrix && this.SelectedMatrix == null) || (!IsConfiguringMatrix && this.SelectedFacilityMatrix == null) || RowDefinition == null || ColumnDefinition == null)
      {
        return;
      }

      Dictionary<Guid, Dictionary<Guid, CellValue>> twoDLayerCellValues = null;

      // A null layer value means a 2-D matrix. MatricesService.SingleLayerValue stands in as the
      // layer, and the cells come from TwoDCellValues of whichever matrix is being edited.
      if (layerValue == null)
      {
        layerValue = MatricesService.SingleLayerValue;
        twoDLayerCellValues = IsConfiguringMatrix ? SelectedMatrix.TwoDCellValues : SelectedFacilityMatrix.TwoDCellValues;
      }
      else
      {
        twoDLayerCellValues = SelectedMatrix.ThreeDCellValues == null
          ? null
          : IsConfiguringMatrix
              ? SelectedMatrix.ThreeDCellValues[layerValue.Id]
              : SelectedFacilityMatrix.ThreeDCellValues[layerValue.Id];
      }

      EntityCollection<RowContainer> rowContainers = new EntityCollection<RowContainer>();
      foreach (AxisValue row in RowDefinition.AxisValues)
      {
        // Each row gets its column-to-cell map for this layer. When no cell map exists, each row
        // gets an empty dictionary, so the row still appears, with no cells.
        Dictionary<Guid, CellValue> columnToValues = twoDLayerCellValues != null
         ? twoDLayerCellValues[row.Id]
         : new Dictionary<Guid, CellValue>();

        rowContainers.Add(new RowContainer(row, columnToValues, row.ItemOrder));
      }

      // The container takes the layer's ItemOrder, which is what OrderedEntityCollection can sort
      // by.
      LayerContainers.Add(new LayerContainer(layerValue, rowContainers, layerValue.ItemOrder));
    }

    #endregion

    #region Private Methods

    private bool IsCancelledByUser()
    {
      // CancelChanges is only reached when there are unsaved edits on a selected matrix, thanks to
      // short-circuiting. Callers stop what they were doing when this returns true.
      return this.HasChanges && this.SelectedMatrix != null && this.CancelChanges();
    }

    private void OnNewMatrix()
    {
      // The new matrix is not selected here. Only the view's current item moves, which is what
      // drives selection through the bound list.
      if (!IsCancelledByUser())
      {
        Matrix matrix = MatricesService.GenerateNewEmptyMatrix();
        this._matrices.Add(matrix);
        this._matricesView.MoveCurrentTo(matrix);
      }
    }

    /// <summary>
    /// In Edit mode the action deletes through the base Delete and returns null. The caller then
    /// checks the cache to decide whether to drop the entry from the list. In AddNew mode the
    /// action is skipped and the unsaved matrix is just removed. HasChanges ends false in every
    /// case.
    /// </summary>
    private void OnDeleteMatrix()
    {
      this.DeleteMatrixOrDiscardMatrixChanges(() =>
      {
        this.Delete();
        this.HasChanges = true;

        return null;
      });

      this.HasChanges = false;
    }

    /// <summary>
    /// The index is captured before the action runs, because the action can change the selection or
    /// the list. The action's return value picks the outcome: a matrix is reselected, and null
    /// leads to removal only if the cache no longer holds the matrix. Mode None does nothing.
    /// </summary>
    private void DeleteMatrixOrDiscardMatrixChanges(Func<Matrix> action)
    {
      if (this.SelectedMatrix != null)
      {
        int indexOfDelete = this._matrices.IndexOf(this.SelectedMatrix);

        if (this.Mode == Mode.Edit)
        {
          var reloadedMatrix = action();
          // Set after the action so that the reselection or removal below does not prompt the user
          // about unsaved changes.
          this._isSuppressSavingDialog = true;
          if (reloadedMatrix != null)
          {
            this.OnSelectedMatrixChanged(reloadedMatrix);
          }
          else if (EntityCacheFactory.Instance.GetCache<Matrix>().GetValue(this.SelectedMatrix.Id) == null)
          {
            this.DeleteMatrix(indexOfDelete);
          }

          // Cleared again here because OnSelectedMatrixChanged may not run, or may return before
          // clearing it, for example when the same matrix is reselected.
          this._isSuppressSavingDialog = false;
        }
        else if (this.Mode == Mode.AddNew)
        {
          DeleteMatrix(indexOfDelete);
        }
      }
    }

    /// <summary>
    /// Selects the item just before the removed one, or nothing when the first item was removed.
    /// For example, removing index 3 selects what is now index 2, and removing index 0 selects
    /// null.
    /// </summary>
    private void DeleteMatrix(int indexOfDelete)
    {
      this._matrices.Remove(this.SelectedMatrix);
      this._isSuppressSavingDialog = true;
      this.OnSelectedMatrixChanged(indexOfDelete > 0 ? this._matrices[indexOfDelete - 1] : null);
    }

    private void OnSelectedMatrixChanged(Matrix matrix)
    {
      // Reselecting the current matrix returns here, so no prompt appears and the grid is not
      // rebuilt.
      if (this.SelectedMatrix == matrix)
      {
        return;
      }

      if (this._isSuppressSavingDialog)
      {
        this._isSuppressSavingDialog = false;
      }
      else if (this.IsCancelledByUser())
      {
        // The user kept the pending edits, so the list's current item is moved back to the matrix
        // still being edited.
        this._matricesView.MoveCurrentTo(this.SelectedMatrix);
        return;
      }

      // The axis definitions are set before SelectedMatrix. The LayerDefinition setter refreshes
      // the layer command states.
      this.RowDefinition = matrix == null ? null : matrix.RowDefinition;
      this.ColumnDefinition = matrix == null ? null : matrix.ColumnDefinition;
      this.LayerDefinition = matrix == null ? null : matrix.LayerDefinition;

      this.SelectedMatrix = matrix;

      // A matrix missing from the entity cache has never been saved. It gets AddNew mode,
      // HasChanges and focus on the name box; a cached matrix gets Edit mode.
      if (this.SelectedMatrix == null)
      {
        this.Mode = Mode.None;
      }
      else if (EntityCacheFactory.Instance.GetCache<Matrix>().GetValue(this.SelectedMatrix.Id) == null)
      {
        this.IsNameTextBoxFocused = true;
        this.Mode = Mode.AddNew;
        this.HasChanges = true;
      }
      else
      {
        this.Mode = Mode.Edit;
      }

      // The grid defaults to the system matrix. It switches to the facility copy only when a
      // usable one is found below.
      IMatrix thisMatrix = SelectedMatrix;

      // This step, and the entity-type reconciliation after it, can change the matrix's axes. They
      // run before the facility matrix is resolved, so the structure check below sees the final
      // axes.
      this.ResetMatrixIfDetectObsoleteEntityGroup();

      this.AccommodateEntityTypeChanges(MatricesService.GetSelectionTypeAxisValueChanges(this.SelectedMatrix));

      this.SelectedFacilityMatrix = MatricesService.GetFacilityMatrix(matrix, this._facility);

      if (this.SelectedFacilityMatrix != null)
      {
        // Compares the copy with the cached parent matrix. If the cells no longer line up, the
        // facility copy is removed, and the facility falls back to defaults.
        if (this.IsParentMatrixStructureHasChanges(this.SelectedFacilityMatrix))
        {
          MatricesService.RemoveFacilityMatrix(this.SelectedFacilityMatrix);
          this.SelectedFacilityMatrix = null;
        }
        else
        {
          // Setting IsUseDefaultValues to false updates _isConfiguringMatrix only when the value
          // changes. The explicit write covers the case where it was already false, without
          // triggering a grid rebuild before the clone exists.
          this.IsUseDefaultValues = false;
          this._isConfiguringMatrix = false;
          this.OnPropertyChanged(() => this.IsConfiguringMatrix);

          // Edits then go to a clone. DiscardChanges and reselection can therefore start again
          // from the stored copy.
          this.SelectedFacilityMatrix = MatricesService.CloneFacilityMatrix(this.SelectedFacilityMatrix);
          thisMatrix = this.SelectedFacilityMatrix;
        }
      }

      if (this.SelectedFacilityMatrix == null)
      {
        // Without a facility copy the facility uses the system values. This also sets
        // _isConfiguringMatrix to true.
        this.IsUseDefaultValues = true;
      }

      // The grid is rebuilt once here, after all state above is final.
      this.RefreshCellValuesGrid(thisMatrix);
    }

    private void OnSelectedLayerChanged(LayerContainer layerContainer)
    {
      this.SelectedLayerContainer = layerContainer;
    }

    /// <summary>
    /// The layer value is removed from both the system and the facility matrix through the service.
    /// The container is then handed to the Validator as obsolete, so its pending validation is
    /// dropped.
    /// </summary>
    private void OnDeleteLayer()
    {
      if (this.SelectedLayerContainer != null)
      {
        var layerContainerToRemove = this.SelectedLayerContainer;
        MatricesService.RemoveAxisValueFromMatrix(layerContainerToRemove.LayerValue, this.SelectedMatrix, AxisType.Layer, SelectedFacilityMatrix);
        this.LayerContainers.Remove(layerContainerToRemove);
        this.Validator.AddObsoleteDataItem(layerContainerToRemove);

        this.RefreshLayerContextMenuCommands();
        this.HasChanges = true;
      }
    }

    /// <summary>
    /// When isCopy is true, the new layer is named after the selected layer using the copy-of
    /// prefix, and its cells are filled from that layer. Otherwise the name is empty and no values
    /// are copied. The right-click path passes null, which counts as not a copy.
    /// </summary>
    private void OnNewLayer(bool? isCopy)
    {
      string offset = isCopy.HasValue && (bool)isCopy ? string.Format(LormeNix.Common.Resources.Resource.General_Prefix_CopyOf, this.SelectedLayerContainer.LayerValue.Value) : "";
      AxisValue sourceLayer = SelectedLayerContainer.LayerValue;

      // The original mode is kept to pick which matrix to copy from. Setting IsConfiguringMatrix
      // to true rebuilds the grid only if it was false.
      bool isOriginalConfiguringMatrix = IsConfiguringMatrix;
      IsConfiguringMatrix = true;
      AxisValue newLayer = MatricesService.AddAxisValueIntoMatrix(offset, this.SelectedMatrix, AxisType.Layer, SelectedFacilityMatrix);
      if (!string.IsNullOrWhiteSpace(offset))
      {
        this.CopyCellValuesForNewLayer(newLayer, sourceLayer, isOriginalConfiguringMatrix);
      }

      // Only the new layer's container is appended, instead of a full rebuild. The view then moves
      // to that last tab.
      this.PopulateLayer(newLayer);
      View.MoveToLayerTabItem(LayerContainers.Count - 1);
      this.RefreshLayerContextMenuCommands();
      this.HasChanges = true;
    }

    /// <summary>
    /// Copies values from the source layer of the chosen matrix into the new layer of the system
    /// matrix, and of the facility matrix when one exists. Keys are taken from the new layer. For
    /// example, with rows r1 and r2 and columns c1 and c2, all four cells receive the source values
    /// at the same row and column ids.
    /// </summary>
    private void CopyCellValuesForNewLayer(AxisValue newLayer, AxisValue sourceLayer, bool copySystemMatrix)
    {
      var sourceLayerCells = copySystemMatrix
          ? SelectedMatrix.ThreeDCellValues[sourceLayer.Id]
          : SelectedFacilityMatrix.ThreeDCellValues[sourceLayer.Id];

      Dictionary<Guid, Dictionary<Guid, CellValue>>[] newCells = {
                                                                  SelectedMatrix.ThreeDCellValues[newLayer.Id],
                                                                  this.SelectedFacilityMatrix == null ?
                                                                    null : SelectedFacilityMatrix.ThreeDCellValues[newLayer.Id]
                                                                };
      Array.ForEach(newCells, (Dictionary<Guid, Dictionary<Guid, CellValue>> newLayerCells) =>
                              {
                                if (newLayerCells == null)
                                {
                                  return;
                                }

                                foreach (Guid rowValueId in newLayerCells.Keys)
                                {
                                  foreach (Guid colValueId in newLayerCells[rowValueId].Keys)
                                  {
                                    newLayerCells[rowValueId][colValueId].Value = sourceLayerCells[rowValueId][colValueId].Value;
                                  }
                                }
                              });
    }

    #region Command events

    /// <summary>
    /// Turning defaults on with a facility copy asks the user first. Accepting shows the system
    /// matrix, and the copy stays selected so that DoSave deletes it; refusing switches the flag
    /// back. Turning defaults off loads the stored facility copy as a clone, or generates a new
    /// one, and shows it. Nothing is refreshed or marked changed when no grid source was chosen.
    /// </summary>
    private void OnIsUseDefaultValuesChanged(bool? isUseDefaultValues)
    {
      if (isUseDefaultValues.HasValue)
      {
        IsUseDefaultValues = isUseDefaultValues.Value;
        IMatrix thisMatrix = null;
        if (_isUseDefaultValues)
        {
          if (this.SelectedFacilityMatrix != null)
          {
            if (AcceptDefaults())
            {
              thisMatrix = SelectedMatrix;
            }
            else
            {
              IsUseDefaultValues = false;
            }
          }
        }
        else
        {
          if (SelectedFacilityMatrix == null)
          {
            SelectedFacilityMatrix = MatricesService.GetFacilityMatrix(SelectedMatrix, _facility);
            if (SelectedFacilityMatrix == null)
            {
              SelectedFacilityMatrix = MatricesService.GenerateNewFacilityMatrix(_facility, SelectedMatrix);
            }
            else
            {
              SelectedFacilityMatrix = MatricesService.CloneFacilityMatrix(SelectedFacilityMatrix);
            }
          }

          thisMatrix = SelectedFacilityMatrix;
        }

        if (thisMatrix != null)
        {
          RefreshCellValuesGrid(thisMatrix);
          HasChanges = true;
        }
      }
    }

    private bool AcceptDefaults()
    {
      string msg = string.Format(Resource.Matrix_UseSystemDefaultsWarning, _facility.Name, ApplicationModel.OperatingCompany.Name);
      // Counts as accepted only when the dialog result equals Yes.
      bool answer = (MessageBoxEx.ShowQuestionMessage(msg, MessageBoxEx.MessageBoxExButton.OKCancel) == MessageBoxEx.ResultValue.Yes);
      return answer;
    }

    private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e, object parameter)
    {
      // Opens a new layer only on a single right-click inside a GroupBox's new-layer area, and
      // only when the new-layer command can currently execute.
      if (sender is System.Windows.Controls.GroupBox gb && e.ChangedButton == MouseButton.Right && e.ClickCount == 1 && View.IsWithinNewLayerArea(gb, e) && _newLayerCommand.CanExecute(null))
        this.OnNewLayer(null);
    }

    private void OnRowDataTypeChanged(AxisDataType? axisDataType)
    {
      // Null means the control sent no selection, and it is ignored.
      if (axisDataType.HasValue)
      {
        AxisDataTypeChanged(axisDataType.Value, RowDefinition);
      }
    }

    private void OnColumnDataTypeChanged(AxisDataType? axisDataType)
    {
      if (axisDataType.HasValue)
      {
        AxisDataTypeChanged(axisDataType.Value, ColumnDefinition);
      }
    }

    private void OnLayerDataTypeChanged(AxisDataType? selectedType)
    {
      // Proceeds when an existing layer gets a different type, or when there is no layer and a
      // type other than None is picked. For example, no layer with None selected is ignored.
      if (selectedType.HasValue && (LayerDefinition != null && selectedType.Value != LayerDefinition.DataType || (LayerDefinition == null && selectedType.Value != AxisDataType.None)))
      {
        OnAxesChanged(LayerDefinition, selectedType.Value);
        RefreshLayerContextMenuCommands();
      }
    }

    private void AxisDataTypeChanged(AxisDataType selectedDataType, AxisDefinition axisDef)
    {
      // Row and column definitions are expected to be set here, since this dereferences axisDef
      // without a null check.
      if (selectedDataType != axisDef.DataType)
      {
        OnAxesChanged(axisDef, selectedDataType);
      }
    }

    private void OnRowSelectionTypeChanged(AxisSelectionType? axisSelectionType)
    {
      if (axisSelectionType.HasValue)
      {
        AxisSelectionTypeChanged(axisSelectionType.Value, RowDefinition);
      }
    }

    private void OnColumnSelectionTypeChanged(AxisSelectionType? axisSelectionType)
    {
      if (axisSelectionType.HasValue)
      {
        AxisSelectionTypeChanged(axisSelectionType.Value, ColumnDefinition);
      }
    }

    private void OnLayerSelectionTypeChanged(AxisSelectionType? axisSelectionType)
    {
      if (axisSelectionType.HasValue)
      {
        AxisSelectionTypeChanged(axisSelectionType.Value, LayerDefinition);
      }
    }

    private void AxisSelectionTypeChanged(AxisSelectionType selectedSelectionType, AxisDefinition axisDef)
    {
      if (axisDef != null && selectedSelectionType != axisDef.SelectionType)
      {
        OnAxesChanged(axisDef, selectedSelectionType);
      }
    }


    private void OnRowEntityTypeGroupsChanged(Guid? entityTypeGroupId)
    {
      if (entityTypeGroupId.HasValue)
      {
        AxisEntityTypeGroupsChanged(entityTypeGroupId.Value, RowDefinition);
      }
    }

    private void OnColumnEntityTypeGroupsChanged(Guid? entityTypeGroupId)
    {
      if (entityTypeGroupId.HasValue)
      {
        AxisEntityTypeGroupsChanged(entityTypeGroupId.Value, ColumnDefinition);
      }
    }

    private void OnLayerEntityTypeGroupsChanged(Guid? entityTypeGroupId)
    {
      if (entityTypeGroupId.HasValue)
      {
        AxisEntityTypeGroupsChanged(entityTypeGroupId.Value, LayerDefinition);
      }
    }

    private void AxisEntityTypeGroupsChanged(Guid entityTypeGroupId, AxisDefinition axisDef)
    {
      if (axisDef != null && (!axisDef.EntityTypeGroupID.HasValue || axisDef.EntityTypeGroupID.Value != entityTypeGroupId))
      {
        // AxisSelectionType.Default only routes the call into the non-data-type branch of
        // OnAxesChanged. The non-null group id makes it assign the group instead of a selection
        // type.
        OnAxesChanged(axisDef, AxisSelectionType.Default, entityTypeGroupId);
      }
    }

    /// <summary>
    /// Applies one axis option change: a data type, a selection type or an entity-type group. The
    /// old values are saved first. If the change would reset cell values and the user refuses, they
    /// are restored. Otherwise the axis values and the matrix are rebuilt, sorted and shown, and
    /// the facility copy is reset to match.
    /// </summary>
    private void OnAxesChanged(AxisDefinition axisDef, Enum newOption, Guid? entityGroupId = null)
    {
      bool isNewLayer = false;
      bool resetMatrix;

      AxisDefinition preservedLayerDefinition = _selectedMatrix.LayerDefinition;
      AxisDataType preservedDataType = axisDef == null ? AxisDataType.None : axisDef.DataType;
      AxisSelectionType? preservedSelectionType = axisDef == null ? (AxisSelectionType?)null : axisDef.SelectionType;
      Guid? preservedEntityGroupId = axisDef == null ? (Guid?)null : axisDef.EntityTypeGroupID;

      if (newOption.GetType() == typeof(AxisDataType))
      {
        AxisDataType selectedOption = (AxisDataType)newOption;

        // Choosing None removes the layer axis, which turns the matrix back into 2-D. axisDef
        // becomes null.
        if (selectedOption == AxisDataType.None)
        {
          _selectedMatrix.LayerDefinition = null;

          LayerDefinition = null;
          axisDef = LayerDefinition;
        }
        else if (axisDef == null)
        {
          // With no layer axis yet, a non-None type creates one. isNewLayer later converts the 2-D
          // cells to 3-D.
          LayerDefinition = MatricesService.CreateLayerDefinition(selectedOption, _selectedMatrix);

          _selectedMatrix.LayerDefinition = LayerDefinition;
          axisDef = LayerDefinition;
          isNewLayer = true;
        }
        else
        {
          axisDef.DataType = selectedOption;
        }

        // Only removing the layer, or moving to String or Double, forces a reset of cell values.
        // Any other data type keeps the values and asks nothing. Selection type and group changes
        // always reset.
        resetMatrix = axisDef == null || (axisDef.DataType == AxisDataType.String || axisDef.DataType == AxisDataType.Double);
      }
      else
      {
        if (entityGroupId == null)
        {
          axisDef.SelectionType = (AxisSelectionType)newOption;
        }
        else
        {
          axisDef.EntityTypeGroupID = entityGroupId;
        }

        resetMatrix = true;
      }

      if (resetMatrix && !this.AcceptMatrixCellValuesReset())
      {
        // The user refused the reset. The option is put back as it was, and nothing else changes.
        this.RollBackAxesOptionChange(newOption.GetType() == typeof(AxisDataType), axisDef, preservedLayerDefinition, preservedDataType, preservedSelectionType);
        if (entityGroupId != null)
        {
          // RollBackAxesOptionChange restores only the data type or the selection type, so the
          // group id is restored separately here.
          axisDef.EntityTypeGroupID = preservedEntityGroupId;
        }

        return;
      }

      // Structural edits belong to the system matrix. Switching here shows its grid while the
      // values are rebuilt.
      IsConfiguringMatrix = true;

      MatricesService.ResetAxisValues(axisDef, resetMatrix);

      if (isNewLayer)
      {
        MatricesService.Reset2DMatrixTo3D(_selectedMatrix, axisDef, resetMatrix);
      }
      else
      {
        // An existing 3-D layer or a row or column change is handled by ResetMatrix. Only a newly
        // created layer goes through Reset2DMatrixTo3D.
        MatricesService.ResetMatrix(SelectedMatrix, resetMatrix);
      }

      this.SortAxisValues(axisDef);
      RefreshCellValuesGrid(SelectedMatrix);

      // The facility copy must follow the parent's new structure. Otherwise
      // IsParentMatrixStructureHasChanges would discard it on the next selection.
      if (SelectedFacilityMatrix != null)
      {
        MatricesService.ResetFacilityMatrix(SelectedFacilityMatrix, SelectedMatrix);
      }
    }

    /// <summary>
    /// If the layer definition object was replaced (added or removed), the old one is put back
    /// through the LayerDefinition setter, which also refreshes the commands. Otherwise the old
    /// data type or selection type is written back into the same object.
    /// </summary>
    private void RollBackAxesOptionChange(bool isDataTypeChanged, AxisDefinition axisDef, AxisDefinition preservedLayerDefinition,
                                          AxisDataType preservedDataType, AxisSelectionType? preservedSelectionType)
    {
      if (_selectedMatrix.LayerDefinition != preservedLayerDefinition)
      {
        _selectedMatrix.LayerDefinition = preservedLayerDefinition;
        LayerDefinition = _selectedMatrix.LayerDefinition;
      }
      else
      {
        if (isDataTypeChanged)
        {
          axisDef.DataType = preservedDataType;

          if (axisDef.AxisType == AxisType.Layer)
          {
            // The layer definition is the same object, so its setter would see no change. The
            // notification is raised directly so that the layer type selector shows the restored
            // type.
            this.OnPropertyChanged(() => this.LayerDefinition);
          }
        }
        else
        {
          axisDef.SelectionType = preservedSelectionType;
        }
      }
    }

    #endregion Command events

    /// <summary>
    /// Runs before the layer containers are cleared. Any layer, row or column value that is no
    /// longer in its axis definition is handed to the Validator as obsolete, so its pending errors
    /// no longer block saving. Column ids are read from the first row of each layer.
    /// </summary>
    private void CheckObsoleteAxisValues()
    {
      foreach (var layerContainer in this.LayerContainers)
      {
        if (this.LayerDefinition == null ||
            !this.LayerDefinition.AxisValues.Contains(layerContainer.LayerValue))
        {
          this.Validator.AddObsoleteDataItem(layerContainer);
        }

        Array.ForEach(layerContainer.RowContainers.ToArray(), (RowContainer rowContainer) =>
                                                        {
                                                          if (this.RowDefinition != null &&
                                                              !this.RowDefinition.AxisValues.Contains(rowContainer.RowValue))
                                                          {
                                                            this.Validator.AddObsoleteDataItem(rowContainer, false);
                                                          }
                                                        });

        Array.ForEach(layerContainer.RowContainers.ElementAt(0).CellValues.Keys.ToArray(),
                      (Guid columnValueId) =>
                      {
                        if (this.ColumnDefinition != null &&
                            !this.ColumnDefinition.AxisValues.Any((AxisValue item) => columnValueId.Equals(item.Id)))
                        {
                          this.Validator.AddObsoleteDataItem(columnValueId);
                        }
                      });
      }
    }

    /// <summary>
    /// The argument only serves as a null guard. Containers are rebuilt from the current axis
    /// definitions and from SelectedMatrix or SelectedFacilityMatrix, as chosen by
    /// IsConfiguringMatrix in PopulateLayer.
    /// </summary>
    private void RefreshCellValuesGrid(IMatrix m)
    {
      if (m == null)
      {
        return;
      }

      this.CheckObsoleteAxisValues();

      LayerContainers.Clear();

      if (LayerDefinition != null)
      {
        foreach (AxisValue layerValue in LayerDefinition.AxisValues)
        {
          PopulateLayer(layerValue);
        }
      }
      else
      {
        PopulateLayer(null);
      }
    }

    /// <summary>
    /// Only entity-type axes are sorted, and their Value strings are parsed as Guids. Special
    /// entity types go after ordinary ones, and ties are ordered by display value. For example,
    /// normal "Beta", special "Alpha" and normal "Alpha" get ItemOrder 1, 2 and 0.
    /// </summary>
    private void SortAxisValues(AxisDefinition axisDef)
    {
      if (axisDef == null || !MatricesService.IsEntityTypeAxis(axisDef))
      {
        return;
      }

      var originalSortedValues = axisDef.AxisValues.ToArray();
      Array.Sort(originalSortedValues, (AxisValue a, AxisValue b) =>
                                       {
                                         bool aSpecial = _etMgr.IsEntityTypeIDaSpecial(Guid.Parse(a.Value));
                                         bool bSpecial = _etMgr.IsEntityTypeIDaSpecial(Guid.Parse(b.Value));
                                         return aSpecial != bSpecial ? (aSpecial ? 1 : -1) :
                                           a.SelectionTypeDisplayValue.CompareTo(b.SelectionTypeDisplayValue);
                                       });

      Array.ForEach(axisDef.AxisValues.ToArray(), (value) =>
                                                  {
                                                    value.ItemOrder = originalSortedValues.ToList().IndexOf(value);
                                                  });

      // ItemOrder has just been written, so sorting the underlying list puts the values in that
      // order.
      axisDef.GetAxisValues().Sort();
    }

    #region Matrix logic

    /// <summary>
    /// Returns true when the facility copy no longer has the same cells as its cached parent. That
    /// happens when the counts differ, or when any parent cell has no copy cell with the same row,
    /// column and layer ids, where a null layer id matches only null. For example, a new parent
    /// column adds cells with no counterpart in the copy.
    /// </summary>
    private bool IsParentMatrixStructureHasChanges(FacilityMatrix fm)
    {
      Matrix parentMatrix = EntityCacheFactory.Instance.GetCache<Matrix>().GetValue(fm.MatrixId);
      if (parentMatrix.CellValues.Count() != fm.CellValues.Count())
      {
        return true;
      }

      foreach (CellValue cv in parentMatrix.CellValues)
      {
        if (fm.CellValues.FirstOrDefault((fcv) => fcv.ColumnValueId == cv.ColumnValueId
          && fcv.RowValueId == cv.RowValueId
          && (fcv.LayerValueId == null ? cv.LayerValueId == null : (fcv.LayerValueId == cv.LayerValueId)))
          == null)
        {
          return true;
        }
      }
      return false;
    }

    #endregion

    private void RefreshLayerContextMenuCommands()
    {
      // Both layer commands read LayerDefinition in CanExecute. They must be re-queried after any
      // change to the layer axis or its value count.
      this._deleteLayerCommand.RaiseCanExecuteChanged();
      this._newLayerCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Each axis maps to the values to add, with their insert positions, and to the values to
    /// remove. The user confirms once for all axes; on refusal nothing changes. Axes are skipped
    /// unless they are entity-type axes or have a group. Removals are matched on the Value string,
    /// and after the adds and removes the axis is re-sorted.
    /// </summary>
    private void AccommodateEntityTypeChanges(Dictionary<AxisDefinition, Tuple<IEnumerable<Tuple<AxisValue, int>>, IEnumerable<AxisValue>>> changes)
    {
      if (changes == null || !changes.Keys.Any())
      {
        return;
      }

      var selected = MessageBoxEx.ShowQuestionMessage(Resource.Matrix_AccomodateEntityTypesChanges, MessageBoxEx.MessageBoxExButton.OKCancel);

      if (selected != MessageBoxEx.ResultValue.Yes)
      {
        return;
      }

      foreach (AxisDefinition axisDef in changes.Keys)
      {
        if (!MatricesService.IsEntityTypeAxis(axisDef) && !axisDef.EntityTypeGroupID.HasValue)
        {
          continue;
        }

        Tuple<AxisValue, int>[] addedAxisValues = changes[axisDef].Item1.ToArray();
        AxisValue[] removedAxisValues = axisDef.AxisValues.Where((AxisValue av) =>
                                                                 {
                                                                   return changes[axisDef].Item2.Select(item => item.Value).Contains(av.Value);
                                                                 }).ToArray();

        Array.ForEach(addedAxisValues, (Tuple<AxisValue, int> newAv) =>
                                       {
                                         this.AddSelectionTypeOrEntityGroupAxisValue(newAv.Item1.Value, SelectedMatrix, axisDef.AxisType, newAv.Item2);
                                       });

        Array.ForEach(removedAxisValues, (AxisValue removedAv) =>
                                         {
                                           MatricesService.RemoveAxisValueFromMatrix(removedAv, SelectedMatrix, axisDef.AxisType, this.SelectedFacilityMatrix);
                                         });

        this.SortAxisValues(axisDef);
        HasChanges = true;
      }
    }

    private void AddSelectionTypeOrEntityGroupAxisValue(string value, Matrix matrix, AxisType axisType, int insertPosition)
    {
      // Inserts at the given position in both matrices, then computes the display text that
      // SortAxisValues orders by.
      AxisValue newAv = MatricesService.AddAxisValueIntoMatrix(value, SelectedMatrix, axisType, insertPosition, this.SelectedFacilityMatrix);
      string d;
      AxisValueManagerBC.FormalizeAxisValue(newAv.Value, newAv.SelectionType, newAv.EntityTypeGroupId, out d);
      newAv.SelectionTypeDisplayValue = d;
    }

    private bool AcceptMatrixCellValuesReset()
    {
      return MessageBoxEx.ShowQuestionMessage(Resource.Matrix_ResetMatrixCellValues, MessageBoxEx.MessageBoxExButton.OKCancel) == MessageBoxEx.ResultValue.Yes;
    }

    /// <summary>
    /// Clears the group id when the group no longer exists, so the check also changes the
    /// definition. A null definition, such as a missing layer axis, returns false.
    /// </summary>
    private bool DetectedAxisDefinitionContainsObsoleteEntityGroup(AxisDefinition axisDef)
    {
      if (axisDef != null && axisDef.EntityTypeGroupID.HasValue && _etMgr.GetEntityTypeGroup(axisDef.EntityTypeGroupID.Value) == null)
      {
        axisDef.EntityTypeGroupID = null;
        return true;
      }

      return false;
    }

    private void ResetMatrixIfDetectObsoleteEntityGroup()
    {
      if (SelectedMatrix == null)
      {
        return;
      }

      bool reset = false;
      // All three axes are checked before the user is warned, so one warning and one matrix reset
      // cover any number of obsolete groups.
      Array.ForEach((new[]
                      {
                          SelectedMatrix.LayerDefinition,
                          SelectedMatrix.RowDefinition,
                          SelectedMatrix.ColumnDefinition
                      }),
                    (AxisDefinition axisDef) =>
                                   {
                                     if (DetectedAxisDefinitionContainsObsoleteEntityGroup(axisDef))
                                     {
                                      MatricesService.ResetAxisValues(axisDef, true);
                                       reset = true;
                                     }

                                   });

      if (reset)
      {
        MessageBoxEx.ShowWarningMessage(Resource.Matrix_DetectedObsoleteEntityGroups, string.Empty, MessageBoxEx.MessageBoxExButton.OK);

        // The axis values changed, so the cells are rebuilt with a full reset, and the facility
        // copy follows the new structure. HasChanges is set so the cleanup is saved.
        MatricesService.ResetMatrix(SelectedMatrix, true);

        if (SelectedFacilityMatrix != null)
        {
          MatricesService.ResetFacilityMatrix(SelectedFacilityMatrix, SelectedMatrix);
        }

        this.HasChanges = true;
      }
    }

    #endregion
  }
}
