/*
 * Drives a quick-entry grid that adds measured pieces (length, area or volume mode) to a composite
 * item in the add-materials dialog. A QuickInputToggledMessage passed through CanHandle/Handle
 * loads the item, the material, the input mode and the user's settings, and creates a draft Piece.
 * Each time the view raises QuickInputCycleComplete, the draft is finished, appended to the item's
 * composite piece and replaced by a new draft. The per-piece commands bound in the grid
 * recalculate measurements and publish ItemPricingChangedEvent. When the item is added to the
 * material list, the subscribed handler sorts or combines its pieces. Handle must run before any
 * entry cycle or piece command, because those read Item and _material without null checks.
 */
using Unity;
using DevExpress.Data.Helpers;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Materials.Common;
using LormeNix.Projects.UI.Events;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using Prism.Commands;
using Prism.Events;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Interfaces;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Projects.UI.Dialogs.AddMaterials;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.Resources;
using Binding = System.Windows.Data.Binding;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public class QuickInputViewModel : MaterialEntryViewModel, ICleanupable, IViewAware<IQuickInputUC>
    {
        #region Fields

        private readonly IQuickInputUC _view;
        private readonly DelegateCommand<Piece> _lengthChangedCommand;
        private readonly DelegateCommand<Piece> _quantityChangedCommand;
        private readonly DelegateCommand<Piece> _widthChangedCommand;
        private readonly DelegateCommand<Piece> _depthChangedCommand;
        private readonly DelegateCommand<Piece> _volumeDepthChangedCommand;
        private readonly DelegateCommand<Piece> _volumeWidthChangedCommand;
        private readonly DelegateCommand<Piece> _roundToStockLengthChangedCommand;

        private readonly ItemCreatorUpdater _itemCreatorUpdater;
        private readonly IMaterialCostsApi _materialCostsApi;
        
        /// <summary>
        /// Last volume width already acted on. OnVolumeWidthChanged and ChangePricing compare
        /// VolumeWidth against it to tell whether the cross-section changed since then.
        /// </summary>
        private float _initialVolumeWidth;
        /// <summary>
        /// Last volume depth already acted on, used the same way as _initialVolumeWidth for
        /// VolumeDepth.
        /// </summary>
        private float _initialVolumeDepth;
        
        private CompositeItem _item;
        private IMaterialModel _material;
        /// <summary>
        /// Draft piece being typed into. It is not in the item's composite piece until an entry
        /// cycle completes.
        /// </summary>
        private Piece _piece;
        private bool _areSameSizeInputsCombined;
        private bool _areLengthAreaInputsSorted;
        private float _volumeWidth;
        private float _volumeDepth;
        private bool _isLengthInputShown;
        private bool _isAreaInputShown;
        private bool _isVolumeInputShown;
        private bool _isRoundedToStockLength;
        /// <summary>
        /// Starts false and is set on the first change of IsRoundedToStockLength. That first change
        /// comes from loading the setting in Handle, so it moves no focus; the code never sets the
        /// flag back to false.
        /// </summary>
        private bool _isRoundToStockLengthSetByUser;
        private bool _areAreaColumnsShown;
        private IMaterialCostCategoryModel _costCategory;
        private string _summaryFieldName;
        private string _summaryDisplayFormat;
        private ListCollectionView _stockLengthListView;
        private bool _isLengthTextBoxFocused;
        /// <summary>
        /// Supplied by the toggle message and possibly null. It is only used in volume mode to
        /// compute the stock length with wastage.
        /// </summary>
        private AddMaterialViewModel _addMaterialViewModel;

        private readonly DelegateCommand<Piece> _removePieceCommand;
        private readonly DelegateCommand<Piece> _selectedPieceChangedCommand;

        #endregion


        #region Constructors

        /// <exclude/>
        public QuickInputViewModel(IQuickInputUC view, IEventAggregator events, ItemCreatorUpdater itemCreatorUpdater,
            IMaterialCostsApi materialCostsApi)
            : base(events)
        {
            _itemCreatorUpdater = itemCreatorUpdater;
            _materialCostsApi = materialCostsApi;

            _view = view;
            // The view gets this instance back as its view model; Cleanup detaches the
            // cycle-complete handler attached on the next line.
            _view.ViewModel = this;
            _view.QuickInputCycleComplete += view_QuickInputCycleComplete;

            // Handled on the UI thread and held by a weak subscription
            // (keepSubscriberReferenceAlive is false). The filter passes only events for this
            // item's prototype while sorting or combining is enabled.
            events.GetEvent<AddingItemIntoMaterialListEvent>()
                .Subscribe(OnAddingItemIntoMaterialList, ThreadOption.UIThread, false, CanHandleAddingItemIntoMaterialList);

            _lengthChangedCommand = new DelegateCommand<Piece>(OnLengthChanged);
            _quantityChangedCommand = new DelegateCommand<Piece>(OnQuantityChanged);
            _widthChangedCommand = new DelegateCommand<Piece>(OnWidthChanged);
            _depthChangedCommand = new DelegateCommand<Piece>(OnDepthChanged);
            _volumeWidthChangedCommand = new DelegateCommand<Piece>(OnVolumeWidthChanged);
            _volumeDepthChangedCommand = new DelegateCommand<Piece>(OnVolumeDepthChanged);
            _roundToStockLengthChangedCommand = new DelegateCommand<Piece>(OnSetRoundedToStockLength);

            _removePieceCommand = new DelegateCommand<Piece>(OnRemovePiece, CanRemovePiece);
            // A selection change only re-evaluates CanRemovePiece, so the remove command stays
            // disabled while no piece is selected.
            _selectedPieceChangedCommand = new DelegateCommand<Piece>(p => _removePieceCommand.RaiseCanExecuteChanged());
            IsAreaInputShown = false;
        }

        public bool IsLengthTextBoxFocused
        {
            get { return _isLengthTextBoxFocused; }
            set
            {
                Set(ref _isLengthTextBoxFocused, value);
            }
        }

        #endregion

        public IQuickInputUC View
        {
            get { return _view; }
        }

        public IMaterialCostCategoryModel CostCategory
        {
            get { return _costCategory; }
        }
        
        public bool IsRoundedToStockLength
        {
          get { return _isRoundedToStockLength; }
          set
          {
            // Every effective change is written back to the user settings, including the change
            // made when Handle loads that same setting.
            if(Set(ref _isRoundedToStockLength, value))
            {
                UserSettings.AddMaterialRoundToStockLengthLinearInputSetting = IsRoundedToStockLength;

                if(_isRoundToStockLengthSetByUser)
                {
                    // After the first change, toggling rounding returns focus to the length box so
                    // entry can continue.
                    IsLengthTextBoxFocused = true;
                }
                
                _isRoundToStockLengthSetByUser = true;
            }
          }
        }

        public DelegateCommand<Piece> RoundToStockLengthChangedCommand
        {
            get { return _roundToStockLengthChangedCommand; }
        }

        public ListCollectionView StockLengthListView
        {
            get { return _stockLengthListView; }
            set { SetObject(ref _stockLengthListView, value); }
        }

        public float VolumeWidth
        {
            get { return _volumeWidth; }
            set
            {
              // A new width is pushed into the draft piece only when the value actually changed
              // and a draft exists.
              if(Set(ref _volumeWidth, value) && Piece != null)
              {
                  Piece.ActualWidth = VolumeWidth;
              }
            }
        }

        public float VolumeDepth
        {
            get { return _volumeDepth; }
            set
            {
              if (Set(ref _volumeDepth, value) && Piece != null)
              {
                  Piece.ActualThickness = VolumeDepth;
              }
            }
        }

        public bool IsLengthInputShown
        {
          get { return _isLengthInputShown; }
          set
          {
            if (Set(ref _isLengthInputShown, value))
            {
              // The summary column and format are recomputed whenever one of the three mode flags
              // changes.
              SetSummaryProperties();
            }
          }
        }

        public bool IsAreaInputShown
        {
            get { return _isAreaInputShown; }
            set
            {
                if(Set(ref _isAreaInputShown, value))
                {
                    SetSummaryProperties();
                    // The area columns follow the area mode and nothing else.
                    AreAreaColumnsShown = IsAreaInputShown;
                }
            }
        }

        public bool AreAreaColumnsShown
        {
            get { return _areAreaColumnsShown; }
            set
            {
                Set(ref _areAreaColumnsShown, value);
            }
        }

        public string SummaryFieldName
        {
            get { return _summaryFieldName; }
            set { Set(ref _summaryFieldName, value); }
        }

        public string SummaryDisplayFormat
        {
            get { return _summaryDisplayFormat; }
            set { Set(ref _summaryDisplayFormat, value); }
        }

        public bool IsVolumeInputShown
        {
          get { return _isVolumeInputShown; }
          set
          {
            if (Set(ref _isVolumeInputShown, value))
            {
              SetSummaryProperties();
            }
          }
        }
        
        /// <exclude/>
        public CompositeItem Item
        {
            get { return _item; }
            private set { SetObject(ref _item, value); }
        }

        /// <exclude/>
        public Piece Piece
        {
            get { return _piece; }
            private set { SetObject(ref _piece, value); }
        }

        public bool AreSameSizeInputsCombined
        {
            get { return _areSameSizeInputsCombined; }
            set
            {
                if (Set(ref _areSameSizeInputsCombined, value))
                {
                    UserSettings.AddMaterialAreSameSizeInputsCombinedSetting = AreSameSizeInputsCombined;
                }
            }
        }

        public bool AreLengthAreaInputsSorted
        {
            get { return _areLengthAreaInputsSorted; }
            set
            {
                if (Set(ref _areLengthAreaInputsSorted, value))
                {
                    UserSettings.AddMaterialAreLengthAreaInputsSortedSetting = AreLengthAreaInputsSorted;
                }            
            }
        }

        /// <exclude/>
        public ICommand LengthChangedCommand { get { return _lengthChangedCommand; } }

        /// <exclude/>
        public ICommand QuantityChangedCommand { get { return _quantityChangedCommand; } }

        /// <exclude/>
        public ICommand WidthChangedCommand { get { return _widthChangedCommand; } }

        public ICommand VolumeWidthChangedCommand { get { return _volumeWidthChangedCommand; } }

        public ICommand VolumeDepthChangedCommand { get { return _volumeDepthChangedCommand; } }

        /// <exclude/>
        public ICommand DepthChangedCommand { get { return _depthChangedCommand; } }

        /// <exclude/>
        public ICommand RemovePieceCommand { get { return _removePieceCommand; } }

        public ICommand SelectedPieceChangedCommand { get { return _selectedPieceChangedCommand; } }

        /// <exclude/>
        public override bool CanHandle(MaterialEntryMessage message)
        {
            // Only an enabling toggle that carries an item is accepted; focus messages are always
            // accepted.
            if(message is QuickInputToggledMessage)
            {
                QuickInputToggledMessage quickInputMessage = (QuickInputToggledMessage) message;
                return quickInputMessage.IsQuickInputEnabled && quickInputMessage.Item != null;
            }

            return message is QuickInputUCFocusMessage;
        }

        /// <exclude/>
        public override void Handle(MaterialEntryMessage message)
        {
            if(message is QuickInputToggledMessage)
            {
                QuickInputToggledMessage quickInputMessage = (QuickInputToggledMessage) message;

                Item = quickInputMessage.Item;
                _material = quickInputMessage.Material;

                // CreatePiece reads Item and _material, so both are assigned first.
                Piece = CreatePiece();

                // The volume cross-section is seeded from the first existing piece, with a null
                // measurement becoming 0. With no pieces, VolumeDepth and VolumeWidth keep their
                // previous values.
                if(Item.CompositePiece.Pieces.Count > 0)
                {
                  var piece = Item.CompositePiece.Pieces[0];
                  VolumeDepth = piece.ActualThickness ?? 0;
                  VolumeWidth = piece.ActualWidth ?? 0;
                }

                // Resetting the baselines here keeps the seeding above from counting as a user
                // change in ChangePricing or the volume commands.
                _initialVolumeDepth = VolumeDepth;
                _initialVolumeWidth = VolumeWidth;

                StockLengthListView = quickInputMessage.StockLengthListView;
                _costCategory = quickInputMessage.CostCategory;
                // Volume mode shows the length input as well. Linear gives length only, Area gives
                // area only, and Volume gives length plus volume.
                IsLengthInputShown = quickInputMessage.InputMode == QuickInputModeTypes.Linear || 
                  quickInputMessage.InputMode == QuickInputModeTypes.Volume;
                IsAreaInputShown = quickInputMessage.InputMode == QuickInputModeTypes.Area;
                IsVolumeInputShown = quickInputMessage.InputMode == QuickInputModeTypes.Volume;
                IsRoundedToStockLength = UserSettings.AddMaterialRoundToStockLengthLinearInputSetting;
                AreSameSizeInputsCombined = UserSettings.AddMaterialAreSameSizeInputsCombinedSetting;
                AreLengthAreaInputsSorted = UserSettings.AddMaterialAreLengthAreaInputsSortedSetting;
                // In standard item list mode, the first existing piece's rounding flag overrides
                // the stored user setting.
                if(quickInputMessage.IsInStandardItemListMode == true && Item.Pieces.Count > 0)
                {
                  IsRoundedToStockLength = Item.Pieces[0].IsRoundedToStockLength;
                }
                _addMaterialViewModel = quickInputMessage.AddMaterialViewModel;
                return;
            }

            if (message is QuickInputUCFocusMessage)
            {
                _view.SetFocusToInput();
            }
        }

        public void Cleanup()
        {
            _view.QuickInputCycleComplete -= view_QuickInputCycleComplete;
        }

        /// <summary>
        /// The precedence is volume, then length, then area. Volume mode also has
        /// IsLengthInputShown true, so it sums "ActualMeasurement" with the total-length format. If
        /// no mode flag is set, SummaryFieldName keeps its old value.
        /// </summary>
        private void SetSummaryProperties()
        {

            if (IsVolumeInputShown)
            {
              SummaryFieldName = "ActualMeasurement";
            }
            else if (IsLengthInputShown)
            {
                SummaryFieldName = "StockLength";
            }
            else if (IsAreaInputShown)
            {
                SummaryFieldName = "ActualArea";
            }

            SummaryDisplayFormat = IsAreaInputShown ? Resource.TotalArea : Resource.TotalLength;
        }

        /// <summary>
        /// Finishes the draft piece: settles its stock length, links it to the parent composite
        /// piece, appends it, recalculates the item, focuses the new row, publishes pricing, and
        /// starts a fresh draft.
        /// </summary>
        private void view_QuickInputCycleComplete(object sender, KeyEventArgs e)
        {
            TextBox originalTextBox = e.OriginalSource as TextBox;

            if (IsLengthInputShown)
            {
                if (IsVolumeInputShown && _addMaterialViewModel != null)
                {
                    // In volume mode the stock length becomes the wastage-adjusted value. A stock
                    // length of 0 falls back to the actual measurement as the input.
                    Piece.StockLength = _addMaterialViewModel.GetStockLengthWithWastage(_addMaterialViewModel.SelectedCategory,
                      _addMaterialViewModel.SelectedMaterial,
                      Piece.StockLength == 0 ? Piece.ActualMeasurement : Piece.StockLength,
                      _addMaterialViewModel.SelectedMaterialMaterialCostCategory,
                      _addMaterialViewModel.IsRoundedToStockLength);
                }
                else
                {
                    Piece.IsRoundedToStockLength = IsRoundedToStockLength;
                    // The stock length is formatted by LengthConverter in the invariant culture so
                    // it can be compared with the raw text of the text box that raised the key
                    // event.
                    var convertedLength = new LengthConverter().Convert(Piece.StockLength, typeof(string),
                        null, CultureInfo.InvariantCulture);
                    // If that text differs from the formatted stock length, rounding is switched
                    // off for this piece and for later entries. The IsRoundedToStockLength setter
                    // also persists the change.
                    if (originalTextBox != null && originalTextBox.Text != convertedLength.ToString())
                    {
                        Piece.IsRoundedToStockLength = false;
                        IsRoundedToStockLength = false;
                    }
                }
            }

            // The parent ids are copied before the piece joins the composite piece.
            Piece.ParentPiecesDbID = Item.CompositePiece.DatabaseId;
            Piece.ParentPiecesID = Item.CompositePiece.Id;

          Item.CompositePiece.Pieces.Add(Piece);
            CompositeItemBC.CalculateActualMeasurementAndCostLength(Item);


            // Row handles are zero-based, so Count - 1 focuses the piece just appended.
            _view.FocusedRowHandle = Item.CompositePiece.Pieces.Count - 1;
            
            // The piece is now in the composite piece, so ChangePricing returns true for it unless
            // the volume cross-section changed.
            PublishItemPricingChangedEvent(Piece);

            Piece = CreatePiece();

            // A new volume-mode draft inherits the current cross-section, so only the length has
            // to be entered next.
            if (IsVolumeInputShown)
            { 
              Piece.ActualThickness = this.VolumeDepth;
              Piece.ActualWidth = this.VolumeWidth;
            }
        }

        /// <summary>
        /// Creates a piece of this item's material, named after the item's composite piece. Both
        /// Item and _material must already be set.
        /// </summary>
        private Piece CreatePiece()
        {
            return _itemCreatorUpdater.CreatePiece<Piece>(Item, ItemAndPieceType.Piece, _material.Entity, Item.CompositePiece.Name);
        }

        private void OnLengthChanged(Piece piece)
        {
            // This is computed before StockLength is overwritten, so it records whether the old
            // stock length differed from the measurement. For example, stock 3.0 and actual 2.5
            // gives true.
            bool actualMeasurementChanged = !Tolerance.IsNearZero(piece.StockLength - piece.ActualMeasurement);
            // Without rounding in a length mode, the stock length simply mirrors the measurement.
            // Otherwise it comes from StockLengthProvider.
            if (IsLengthInputShown && !IsRoundedToStockLength)
            {
                piece.StockLength = piece.ActualMeasurement;
            }
            else
            {
                piece.StockLength = StockLengthProvider.Default.GetStockLengthForPiece(Item, piece);
            }

            // Pure linear mode always recalculates. Volume mode recalculates only when the stock
            // length had differed from the measurement.
            if ((IsLengthInputShown && !IsVolumeInputShown) || (IsLengthInputShown && actualMeasurementChanged))
            {
                CompositeItemBC.CalculateActualMeasurementAndCostLength(Item);
            }

            PublishItemPricingChangedEvent(piece);
        }

        private void OnWidthChanged(Piece piece)
        {
            PublishItemPricingChangedEvent(piece);
        }

        private void OnDepthChanged(Piece piece)
        {
            PublishItemPricingChangedEvent(piece);
        }

      /// <summary>
      /// Publishes only when the width differs from the baseline, then advances the baseline.
      /// During that publish, ChangePricing still sees the difference and returns false for a
      /// volume-mode piece that has a MaterialId.
      /// </summary>
      private void OnVolumeWidthChanged(Piece piece)
      {
        if (VolumeWidth != _initialVolumeWidth)
        {
          OnWidthChanged(piece);

          _initialVolumeWidth = this.VolumeWidth;
        }
      }

    /// <summary>
    /// With rounding on, the stock length comes from the material cost API for the piece's actual
    /// measurement and the current cost category. With rounding off, it equals the actual
    /// measurement.
    /// </summary>
    private void OnSetRoundedToStockLength(Piece piece) {
        float actualMeasurement = piece.ActualMeasurement;
        
        float stockLength = IsRoundedToStockLength ?
          _materialCostsApi.GetMaterialStockLength(_material, actualMeasurement,
            StockLengthUsageTypes.Assigned, true, _costCategory, true) : actualMeasurement;
        
        piece.StockLength = stockLength;
    }

      /// <summary>
      /// Mirrors OnVolumeWidthChanged for depth, including the order in which the baseline is
      /// advanced after publishing.
      /// </summary>
      private void OnVolumeDepthChanged(Piece piece)
      {
        if (VolumeDepth != _initialVolumeDepth)
        {
          OnDepthChanged(piece);

          _initialVolumeDepth = this.VolumeDepth;
        }
      }

        private void OnQuantityChanged(Piece piece)
        {
            // Only pure linear mode recalculates on a quantity change; area and volume quantities
            // are just republished.
            if (IsLengthInputShown && !IsVolumeInputShown)
            {
                CompositeItemBC.CalculateActualMeasurementAndCostLength(Item);
            }

            PublishItemPricingChangedEvent(piece);
        }
        
        private void PublishItemPricingChangedEvent(Piece piece)
        {
            // The flag from ChangePricing tells subscribers whether this change should reprice the
            // item.
            ItemPricingChangedEventArgs args = new ItemPricingChangedEventArgs(Item, ChangePricing(piece), false);
            Events.GetEvent<ItemPricingChangedEvent>().Publish(args);
        }

        public void PublishFocusApplyButtonEvent()
        {
            Events.GetEvent<FocusApplyButtonEvent>().Publish(new FocusApplyButtonEventArgs());
        }

        /// <summary>
        /// A null piece (after a removal) returns true, and so does a piece already in the
        /// composite piece. A draft not yet added returns false. In volume mode, a piece with a
        /// MaterialId whose cross-section differs from the baseline also returns false.
        /// </summary>
        private bool ChangePricing(Piece piece)
        {
            if (piece != null)
            {
                if (piece.MaterialId != null && IsVolumeInputShown)
                {
                  if (VolumeDepth != _initialVolumeDepth || VolumeWidth != _initialVolumeWidth)
                  {
                    return false;
                  }
                }
            }

            if (piece == null || Item.CompositePiece.Pieces.Contains(piece))
            {
                return true;
            }

            return false;
        }

        private bool CanRemovePiece(Piece piece)
        {
            return piece != null;
        }

        /// <summary>
        /// Keeps focus on the same row index, or moves it up one when that index fell off the end.
        /// Example: with three pieces and row 2 focused, removing a piece leaves Count 2, so 2
        /// &lt;= 1 fails and focus moves to 1.
        /// </summary>
        private void OnRemovePiece(Piece piece)
        {
            var rowHandle = _view.FocusedRowHandle;
            Item.CompositePiece.Pieces.Remove(piece);

            if (Item.CompositePiece.Pieces.Count > 0)
            {
                _view.FocusedRowHandle = (rowHandle <= Item.CompositePiece.Pieces.Count - 1 ? rowHandle : rowHandle - 1);
            }

            CompositeItemBC.CalculateActualMeasurementAndCostLength(Item);
            // Passing null makes ChangePricing return true, so the removal always reprices.
            PublishItemPricingChangedEvent(null);
        }

        private void OnAddingItemIntoMaterialList(AddingItemIntoMaterialListEventArgs args)
        {
            // Length and volume modes group pieces by length alone; area mode groups them by
            // length and width.
            if (IsLengthInputShown)
            {
                CompositeItemBC.SortOrCombineSameLengthPieces((CompositeItem)args.NewItem, AreLengthAreaInputsSorted, AreSameSizeInputsCombined);
            }
            else
            {
                CompositeItemBC.SortOrCombineSameLengthAndWidthPieces((CompositeItem)args.NewItem, AreLengthAreaInputsSorted, AreSameSizeInputsCombined);
            }
        }

        private bool CanHandleAddingItemIntoMaterialList(AddingItemIntoMaterialListEventArgs args)
        {
            // The static object.Equals tolerates a null Item or prototype.
            return Equals(Item, args.Prototype) && (AreSameSizeInputsCombined || AreLengthAreaInputsSorted);
        }  
    }
}
