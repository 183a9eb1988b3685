/*
 * Tracks which report design items are selected in the designer and runs the modes that act on
 * that selection: plain selection, click or drag insertion, paste insertion, live-preview
 * selection and format painting. Public selection calls take the InProcessing guard, do their work
 * through DoClearSelection, DoAddToSelection and DoRemoveFromSelection, then raise
 * SelectionChanged. Those helpers keep the anchor item and the per-editor-root sets in
 * _currentEditing in step with the list. Insertion runs BeginInsertion, then EndInsertion or
 * CancelInsertion, hands the result to ReportItemInserted listeners through InsertEventArgs, and
 * resets the insertion flags and cursor afterwards. Moves and resizes go through a lazily created
 * MoveSizeContext that records one undo/redo change, released when the moving or sizing flag drops
 * or right after a single step outside a drag.
 */
namespace LormeNix.Reporting.View.Designer;

using ActiproSoftware.Windows.Controls.Ribbon.UI;

using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Xml;

public class SelectionManager : BaseObservable
{
    #region Public Nested Types
    /// <summary>
    /// Plain EventArgs signature shared by the box selection, insert mode cancellation, drag
    /// completion and selection miss events; only ReportItemInserted carries richer data.
    /// </summary>
    public delegate void BoxSelectionCompletedEventHandler(object sender, EventArgs e);

    public delegate void CancelInsertModeEventHandler(object sender, EventArgs e);

    public delegate void ItemDragEventHandler(object sender, EventArgs e);

    public delegate void ReportItemInsertedEventHandler(object sender, InsertEventArgs e);

    public delegate void SelectionMissedEventHandler(object sender, EventArgs e);
    /// <summary>
    /// Describes one insertion for ReportItemInserted handlers: the parent to insert into, the
    /// start and end points, the relative width, relative height and fill options, and for paste
    /// insertions the XML fragment of items to insert.
    /// </summary>
    public class InsertEventArgs : EventArgs
    {
        #region Fields
        private readonly bool _isRelativeWidthInsertion;
        private readonly bool _isRelativeHeightInsertion;
        private readonly bool _fillParentBoundaries;
        private VisualDesignItem _insertParent;
        /// <summary>
        /// Null unless the paste constructor supplies data; that constructor stores it after the
        /// chained constructor has set it to null.
        /// </summary>
        private XmlElement _insertionData;
        private Point _insertEnd;
        private Point _insertStart;
        private readonly bool _useDefaultPasteTableInsertion;
        #endregion

        #region Construction
        /// <summary>
        /// An end point is kept only when it lies at least 10 units from the start on either axis;
        /// a null end or a smaller drag collapses the end onto the start, which makes
        /// IsPointInsertion true. For example, start (100,100) with end (105,140) keeps the end
        /// because the Y distance is 40, while end (104,107) collapses to (100,100).
        /// </summary>
        public InsertEventArgs(VisualDesignItem parentItem, Point insertStart, Nullable<Point> insertEnd, bool isRelativeWidthInsertion, bool isRelativeHeightInsertion, bool fillParentBoundaries, bool useDefaultPasteTableInsertion)
        {
            _insertParent = parentItem;
            _insertStart = insertStart;
            _insertionData = null;
            if (insertEnd.HasValue && ((Math.Abs(insertStart.X - insertEnd.Value.X) >= 10) || (Math.Abs(insertStart.Y - insertEnd.Value.Y) >= 10)))
            {
                _insertEnd = insertEnd.Value;
            }
            else
            {
                _insertEnd = insertStart;
            }

            _isRelativeWidthInsertion = isRelativeWidthInsertion;
            _isRelativeHeightInsertion = isRelativeHeightInsertion;
            _fillParentBoundaries = fillParentBoundaries;
            _useDefaultPasteTableInsertion = useDefaultPasteTableInsertion;
        }

        /// <summary>
        /// Paste form: the position is passed as both start and end, so the distance is 0 and the
        /// result is always a point insertion, with relative width, relative height and fill all
        /// turned off before the XML data is stored.
        /// </summary>
        public InsertEventArgs(VisualDesignItem parentItem, Point insertPosition, XmlElement insertData, bool useDefaultPasteTableInsertion)
            : this(parentItem, insertPosition, insertPosition, false, false, false, useDefaultPasteTableInsertion)
        {
            _insertionData = insertData;
        }
        #endregion

        #region Public Properties
        public VisualDesignItem InsertionParent => _insertParent;
        public Point InsertStart => _insertStart;
        public Point InsertEnd => _insertEnd;
        /// <summary>
        /// The start and end points are compared; the constructor makes the end equal the start
        /// whenever the drag stayed under the 10-unit threshold.
        /// </summary>
        public bool IsPointInsertion => _insertStart == _insertEnd;
        public XmlElement InsertItems => _insertionData;
        public bool IsRelativeWidthInsertion => _isRelativeWidthInsertion;
        public bool IsRelativeHeightInsertion => _isRelativeHeightInsertion;
        public bool FillParentBoundaries => _fillParentBoundaries;
        public bool UseDefaultPasteInsertion => _useDefaultPasteTableInsertion;
        #endregion
    }
    #endregion

    #region Fields
    /// <summary>
    /// Reentrancy guard. While it is true, the guarded public selection calls ignore new requests,
    /// and a box selection holds it from StartBoxSelection until CompleteBoxSelection.
    /// </summary>
    private bool _inProcessing;
    private bool _isInSelectMode;
    private bool _isMovingItems;
    private bool _isSizingItems;
    /// <summary>
    /// UpdateMiniToolBar shows the toolbar only when the live selection count differs from this
    /// value; DoClearSelection and an empty selection set it back to 0.
    /// </summary>
    private int _savedMiniToolBarSelectionCount;
    private DesignerModeMiniToolBar _designerModeMiniToolBar;
    /// <summary>
    /// Selection in the order items were added; index 0 carries the anchor flag. It stays null
    /// until CurrentSelections is first read.
    /// </summary>
    private List<VisualDesignItem> _currentSelections;
    /// <summary>
    /// Maps each editor root whose editor is shown to the selected items found under it; a root is
    /// added with IsEditorVisible set when its first item is selected, and removed with its editor
    /// hidden when its last item is deselected or the selection is cleared.
    /// </summary>
    private Dictionary<LayoutDesignItem, HashSet<VisualDesignItem>> _currentEditing;
    private bool _ignoreOutputItems;
    private bool _ignoreDataRegions;
    private bool _ignorePanels;
    private bool _ignoreEditors;
    /// <summary>
    /// True between BeginInsertion and EndInsertion or CancelInsertion for a drag insertion;
    /// IsInserting also requires insert mode.
    /// </summary>
    private bool _isInserting;
    private bool _isPasteInsertion;
    /// <summary>
    /// When set, the next BeginInsertion inserts at the click point at once instead of starting a
    /// drag; PasteInsertion turns it on.
    /// </summary>
    private bool _isPointInsertion;
    private bool _isWideInsertion;
    private bool _isRelativeInsertion;
    private bool _isRelativeWidthInsertion;
    private bool _useDefaultPasteTableInsertion;
    /// <summary>
    /// Fragment stored by PasteInsertion and handed to listeners by the next point-mode
    /// BeginInsertion.
    /// </summary>
    private XmlElement _rdlPasteItems;
    private VisualDesignItem _insertionParent;
    private Point _insertionStart;
    /// <summary>
    /// Open move or resize step; during a drag it persists across calls so the whole drag is one
    /// recording, otherwise each call releases it right after use.
    /// </summary>
    private MoveSizeContext _moveSizeContext;
    /// <summary>
    /// Cursors are static, so every instance shares them once LazyLoadCursorResource has loaded
    /// them.
    /// </summary>
    private static Cursor _pasteCursor;
    private static Cursor _defaultInsertCursor;
    private static Cursor _wideInsertCursor;
    private static Cursor _relativeInsertCursor;
    private static Cursor _relativeWideInsertCursor;
    private static Cursor _relativeWidthInsertCursor;
    private static Cursor _relativeWidthWideInsertCursor;
    private PageItemDescriptor _currentLivePreviewSelection;
    private VisualDesignItem _livePreviewDesignItem;
    private ReportDescriptor _reportDescriptor;
    /// <summary>
    /// Name and index captured by SaveCurrentLivePreviewSelection; an index of -1 tells
    /// RestoreCurrentLivePreviewSelection that there is nothing to restore.
    /// </summary>
    private string _savedLivePreviewSelectionName;
    private int _savedLivePreviewSelectionIndex;
    private bool _isInFormatPainterMode;
    private bool _isFormatPainterSingleShot;
    private bool _resolveInheritedStyleProperties;
    private LayoutDesignItem _formatPainterSelection;
    /// <summary>
    /// Resolved design-time style of the format painter source, captured by StartFormatPainting and
    /// applied as an override style while ResolveInheritedStyleProperties is on.
    /// </summary>
    private DesignStyle _formatPainterInheritedStyle;
    private static Cursor _formatPainterCursor;
    private static Cursor _formatPainterBlockedCursor;
    #endregion

    #region Public Properties
    /// <summary>
    /// Creates the list on first read, so callers of this property never see null, unlike code that
    /// reads _currentSelections directly.
    /// </summary>
    public List<VisualDesignItem> CurrentSelections
    {
        get
        {
            if (_currentSelections == null)
            {
                _currentSelections = new List<VisualDesignItem>();
            }
            return _currentSelections;
        }
    }

    /// <summary>
    /// Private but still raises a property notification whenever the guard flips.
    /// </summary>
    private bool InProcessing
    {
        get { return _inProcessing; }
        set
        {
            if (_inProcessing != value)
            {
                _inProcessing = value;
                OnPropertyChanged("InProcessing");
            }
        }
    }

    public bool IsInSelectMode
    {
        get { return _isInSelectMode; }
        // Real mode switches: entering select mode raises CancelInsertMode, while entering insert
        // mode clears the selection, the insertion parent and point insertion. Both directions
        // then drop any drag, paste and wide insertion, recompute the relative insertion type
        // without alternative units, and raise SelectionChanged plus the mode notifications.
        set
        {
            if (_isInSelectMode != value)
            {
                _isInSelectMode = value;
                if (_isInSelectMode)
                {
                    if (CancelInsertMode != null)
                    {
                        CancelInsertMode(this, new EventArgs());
                    }
                }
                else
                {
                    ClearSelection();
                    _insertionParent = null;
                    _isPointInsertion = false;
                    OnPropertyChanged("InsertionCursor");
                }
                _isInserting = false;
                IsPasteInsertion = false;
                IsWideInsertion = false;
                UpdateInsertionType(false);
                OnSelectionChanged();
                OnPropertyChanged("IsInSelectMode");
                OnPropertyChanged("IsInInsertMode");
                OnPropertyChanged("IsInserting");
                OnPropertyChanged("IsPointInsertion");
            }
            else if (!_isInSelectMode && IsPasteInsertion)
            {
                IsPasteInsertion = false;
                _isPointInsertion = false;
                IsWideInsertion = false;
                UpdateInsertionType(false);

                // need to notify the UI element that watches this manager
                OnPropertyChanged("IsPointInsertion");
                OnPropertyChanged("IsInInsertMode");
                OnPropertyChanged("InsertionCursor");
            }
        }
    }

    /// <summary>
    /// Insert mode is the negation of select mode and setting it goes through IsInSelectMode, so
    /// both share one flag and one set of side effects.
    /// </summary>
    public bool IsInInsertMode
    {
        get { return !_isInSelectMode; }
        set { IsInSelectMode = !value; }
    }

    /// <summary>
    /// True only while in insert mode with a drag insertion started by BeginInsertion and not yet
    /// ended or cancelled.
    /// </summary>
    public bool IsInserting
    {
        get { return IsInInsertMode && _isInserting; }
    }

    public Point InsertionStartPosition
    {
        get { return _insertionStart; }
    }

    public bool IsPointInsertion
    {
        get { return _isPointInsertion; }
    }

    public bool IsPasteInsertion
    {
        get { return _isPasteInsertion; }
        set
        {
            if (value != _isPasteInsertion)
            {
                _isPasteInsertion = value;
                OnPropertyChanged("IsPasteInsertion");
                OnPropertyChanged("InsertionCursor");
            }
        }
    }

    public bool IsWideInsertion
    {
        get { return _isWideInsertion; }
        set
        {
            // The cursor notification follows only when UpdateProperty returns true, as in the two
            // relative insertion setters below.
            if (UpdateProperty("IsWideInsertion", ref _isWideInsertion, value))
            {
                OnPropertyChanged("InsertionCursor");
            }
        }
    }

    public bool IsRelativeInsertion
    {
        get { return _isRelativeInsertion; }
        set
        {
            if (UpdateProperty("IsRelativeInsertion", ref _isRelativeInsertion, value))
            {
                OnPropertyChanged("InsertionCursor");
            }
        }
    }

    public bool IsRelativeWidthInsertion
    {
        get { return _isRelativeWidthInsertion; }
        set
        {
            if (UpdateProperty("IsRelativeWidthInsertion", ref _isRelativeWidthInsertion, value))
            {
                OnPropertyChanged("InsertionCursor");
            }
        }
    }

    public bool UseDefaultPasteTableInsertion
    {
        get { return _useDefaultPasteTableInsertion; }
        set { UpdateProperty("UseDefaultPasteTableInsertion", ref _useDefaultPasteTableInsertion, value); }
    }

    /// <summary>
    /// Ending a move drag releases the shared MoveSizeContext before ItemMoveCompleted is raised;
    /// while the flag is true, UpdateSelectionPositions reuses one context, so the whole drag lands
    /// in one recorded change.
    /// </summary>
    public bool IsMovingItems
    {
        get { return _isMovingItems; }
        set
        {
            if (_isMovingItems != value)
            {
                _isMovingItems = value;
                OnPropertyChanged("IsMovingItems");
                if (!_isMovingItems)
                {
                    BaseDisposable.Release(ref _moveSizeContext);
                    OnItemMoveCompleted();
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as IsMovingItems for resize drags: the IncreaseSelectionsTo methods keep one
    /// context while this is true, and clearing it releases that context and raises
    /// ItemResizeCompleted.
    /// </summary>
    public bool IsSizingItems
    {
        get { return _isSizingItems; }
        set
        {
            if (_isSizingItems != value)
            {
                _isSizingItems = value;
                OnPropertyChanged("IsSizingItems");
                if (!_isSizingItems)
                {
                    BaseDisposable.Release(ref _moveSizeContext);
                    OnItemResizeCompleted();
                }
            }
        }
    }

    /// <summary>
    /// Each insertion cursor property loads its own named resource on first use through
    /// LazyLoadCursorResource.
    /// </summary>
    private Cursor PasteCursor
    {
        get { return LazyLoadCursorResource("PasteCursor", ref _pasteCursor); }
    }

    private Cursor DefaultInsertCursor
    {
        get { return LazyLoadCursorResource("DefaultInsertCursor", ref _defaultInsertCursor); }
    }

    private Cursor WideInsertCursor
    {
        get { return LazyLoadCursorResource("WideInsertCursor", ref _wideInsertCursor); }
    }

    private Cursor RelativeInsertCursor
    {
        get { return LazyLoadCursorResource("RelativeInsertCursor", ref _relativeInsertCursor); }
    }

    private Cursor RelativeWideInsertCursor
    {
        get { return LazyLoadCursorResource("RelativeWideInsertCursor", ref _relativeWideInsertCursor); }
    }

    private Cursor RelativeWidthInsertCursor
    {
        get { return LazyLoadCursorResource("RelativeWidthInsertCursor", ref _relativeWidthInsertCursor); }
    }

    private Cursor RelativeWidthWideInsertCursor
    {
        get { return LazyLoadCursorResource("RelativeWidthWideInsertCursor", ref _relativeWidthWideInsertCursor); }
    }

    /// <summary>
    /// In insert mode, paste wins first, then relative (height) insertion, then relative width
    /// insertion, then the plain kinds, and the wide flag picks the wide variant within each group.
    /// For example, relative width insertion with Ctrl held, which sets IsWideInsertion through
    /// ProcessInsertionModifierChange, yields RelativeWidthWideInsertCursor. Select mode always
    /// gives the arrow.
    /// </summary>
    public Cursor InsertionCursor
    {
        get
        {
            if (!_isInSelectMode)
            {
                if (IsPasteInsertion)
                {
                    return PasteCursor;
                }
                if (IsRelativeInsertion)
                {
                    if (IsWideInsertion)
                    {
                        return RelativeWideInsertCursor;
                    }
                    else
                    {
                        return RelativeInsertCursor;
                    }
                }

                if (IsRelativeWidthInsertion)
                {
                    if (IsWideInsertion)
                    {
                        return RelativeWidthWideInsertCursor;
                    }
                    else
                    {
                        return RelativeWidthInsertCursor;
                    }
                }

                if (IsWideInsertion)
                {
                    return WideInsertCursor;
                }
                else
                {
                    return DefaultInsertCursor;
                }
            }
            return Cursors.Arrow;
        }
    }

    public Cursor SelectionCursor
    {
        get { return Cursors.Arrow; }
    }

    public DesignerModeMiniToolBar DesignerModeMiniToolBar
    {
        get { return _designerModeMiniToolBar; }
    }

    public bool IgnoreOutputItems
    {
        get { return _ignoreOutputItems; }
        set
        {
            if (_ignoreOutputItems != value)
            {
                _ignoreOutputItems = value;
                OnPropertyChanged("IgnoreOutputItems");
            }
        }
    }

    public bool IgnoreDataRegions
    {
        get { return _ignoreDataRegions; }
        set
        {
            if (_ignoreDataRegions != value)
            {
                _ignoreDataRegions = value;
                OnPropertyChanged("IgnoreDataRegions");
            }
        }
    }

    public bool IgnorePanels
    {
        get { return _ignorePanels; }
        set
        {
            if (_ignorePanels != value)
            {
                _ignorePanels = value;
                OnPropertyChanged("IgnorePanels");
            }
        }
    }

    public bool IgnoreEditors
    {
        get { return _ignoreEditors; }
        set
        {
            if (_ignoreEditors != value)
            {
                _ignoreEditors = value;
                OnPropertyChanged("IgnoreEditors");
            }
        }
    }

    public PageItemDescriptor CurrentLivePreviewSelection
    {
        get { return _currentLivePreviewSelection; }
        set { UpdateProperty("CurrentLivePreviewSelection", ref _currentLivePreviewSelection, value); }
    }

    public VisualDesignItem LivePreviewDesignItem
    {
        get { return _livePreviewDesignItem; }
        set { UpdateProperty("LivePreviewDesignItem", ref _livePreviewDesignItem, value); }
    }

    public bool IsInFormatPainterMode
    {
        get { return _isInFormatPainterMode; }
        private set
        {
            if (UpdateProperty("IsInFormatPainterMode", ref _isInFormatPainterMode, value))
            {
                OnPropertyChanged("SelectionCursor");
            }
        }
    }

    /// <summary>
    /// Reads the field, so a list never created counts as no selection; exactly one selected item
    /// that is a LayoutDesignItem is required.
    /// </summary>
    public bool HasValidFormatPainterSelection
    {
        get { return (_currentSelections != null) && (_currentSelections.Count == 1) && (_currentSelections[0] is LayoutDesignItem); }
    }

    public LayoutDesignItem FormatPainterSelection
    {
        get { return _formatPainterSelection; }
        private set { UpdateProperty("FormatPainterSelection", ref _formatPainterSelection, value); }
    }

    public bool IsFormatPainterSingleShot
    {
        get { return _isFormatPainterSingleShot; }
        private set { _isFormatPainterSingleShot = value; }
    }

    public bool ResolveInheritedStyleProperties
    {
        get { return _resolveInheritedStyleProperties; }
        private set { UpdateProperty("ResolveInheritedStyleProperties", ref _resolveInheritedStyleProperties, value); }
    }

    public Cursor FormatPainterCursor
    {
        get { return LazyLoadCursorResource("FormatPainterCursor", ref _formatPainterCursor); }
    }

    public Cursor FormatPainterBlockedCursor
    {
        get { return LazyLoadCursorResource("FormatPainterBlockedCursor", ref _formatPainterBlockedCursor); }
    }

    /// <summary>
    /// Blocked only when nothing is selected or the single selected item is the format painter
    /// source itself; two or more selected items always give the normal painter cursor.
    /// </summary>
    public Cursor FormatPainterBoxCursor
    {
        get
        {
            // we can style multiple item(s) at a time
            if ((CurrentSelections.Count > 1) || ((CurrentSelections.Count == 1) && (CurrentSelections[0] != FormatPainterSelection)))
            {
                return FormatPainterCursor;
            }
            else
            {
                return FormatPainterBlockedCursor;
            }
        }
    }
    #endregion

    #region Public Events
    /// <summary>
    /// The handler is copied to a local before the null check so an unsubscribe between the check
    /// and the call cannot cause a null invocation; the argument always names CurrentSelections.
    /// </summary>
    public event PropertyChangedEventHandler SelectionChanged;
    protected virtual void OnSelectionChanged()
    {
        var evt = SelectionChanged;
        if (evt != null)
        {
            var eventArg = new PropertyChangedEventArgs("CurrentSelections");
            evt(this, eventArg);
        }
    }

    public event PropertyChangedEventHandler LivePreviewSelectionChanged;
    protected virtual void OnLivePreviewSelectionChanged()
    {
        var evt = LivePreviewSelectionChanged;
        if (evt != null)
        {
            var eventArg = new PropertyChangedEventArgs("LivePreviewSelection");
            evt(this, eventArg);
        }
    }

    public event ReportItemInsertedEventHandler ReportItemInserted;
    /// <summary>
    /// Raised by the IsInSelectMode setter when switching into select mode.
    /// </summary>
    public event CancelInsertModeEventHandler CancelInsertMode;
    /// <summary>
    /// Raised by RegisterSelectionMiss when an ignore filter is active.
    /// </summary>
    public event SelectionMissedEventHandler SelectionMissed;

    public event ItemDragEventHandler ItemResizeCompleted;
    protected virtual void OnItemResizeCompleted()
    {
        if (ItemResizeCompleted != null)
        {
            ItemResizeCompleted(this, new EventArgs());
        }
    }

    public event ItemDragEventHandler ItemMoveCompleted;
    protected virtual void OnItemMoveCompleted()
    {
        if (ItemMoveCompleted != null)
        {
            ItemMoveCompleted(this, new EventArgs());
        }
    }

    public event BoxSelectionCompletedEventHandler BoxSelectionCompleted;
    protected virtual void OnBoxSelectionCompleted()
    {
        if (BoxSelectionCompleted != null)
        {
            BoxSelectionCompleted(this, new EventArgs());
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Starts in select mode with all ignore filters off; the selection list itself is created
    /// lazily. Setting InProcessing through the property raises nothing here because it is already
    /// false.
    /// </summary>
    public SelectionManager(DesignerModeMiniToolBar DesignerModeMiniToolBar)
    {
        InProcessing = false;
        _isInSelectMode = true;
        _currentEditing = new Dictionary<LayoutDesignItem, HashSet<VisualDesignItem>>();
        _designerModeMiniToolBar = DesignerModeMiniToolBar;

        _ignoreOutputItems = false;
        _ignoreDataRegions = false;
        _ignorePanels = false;
        _ignoreEditors = false;
    }

    /// <summary>
    /// Replaces the whole selection with one item. Ignored in insert mode or while another guarded
    /// call is running. When a live preview selection exists, the page items affected by the new
    /// item are marked through the registered descriptor.
    /// </summary>
    public void SelectItem(VisualDesignItem item)
    {
        if (!InProcessing && IsInSelectMode)
        {
            InProcessing = true;
            DoClearSelection();
            DoAddToSelection(item);

            // Update Live Preview selection
            if (CurrentLivePreviewSelection != null)
            {
                MarkEffectedPageItems(item);
            }

            OnSelectionChanged();
            InProcessing = false;
        }
    }

    /// <summary>
    /// Unlike SelectItem this also runs in insert mode, and it rebuilds and notifies only when the
    /// new sequence differs from the current one; null clears the selection if anything was
    /// selected.
    /// </summary>
    public void SelectItems(IEnumerable<VisualDesignItem> items)
    {
        if (!InProcessing)
        {
            InProcessing = true;
            if (IsDifferentSelection(items))
            {
                DoClearSelection();
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        DoAddToSelection(item);
                    }
                }
                OnSelectionChanged();
            }
            InProcessing = false;
        }
    }

    /// <summary>
    /// Works only in select mode; adding an item already present raises SelectionChanged even
    /// though the list does not change.
    /// </summary>
    public void AddToSelection(VisualDesignItem item)
    {
        if (!InProcessing && IsInSelectMode)
        {
            InProcessing = true;
            DoAddToSelection(item);
            OnSelectionChanged();
            InProcessing = false;
        }
    }

    /// <summary>
    /// Allowed in either mode; removing an item that is not selected still raises SelectionChanged.
    /// </summary>
    public void RemoveFromSelection(VisualDesignItem item)
    {
        if (!InProcessing)
        {
            InProcessing = true;
            DoRemoveFromSelection(item);
            OnSelectionChanged();
            InProcessing = false;
        }
    }

    public void ClearSelection()
    {
        if (!InProcessing)
        {
            InProcessing = true;
            DoClearSelection();
            OnSelectionChanged();
            InProcessing = false;
        }
    }

    /// <summary>
    /// Categories are tested in the order data region, output item, panel, editor and the first
    /// match decides; an item in no category is always selectable. For example, with IgnorePanels
    /// on a DesignRectangle returns false while a DesignTextbox stays selectable unless
    /// IgnoreOutputItems is also on.
    /// </summary>
    public bool IsItemSelectable(VisualDesignItem visualItem)
    {
        bool isSelectable = true;
        if (IsDataRegion(visualItem))
        {
            isSelectable = !_ignoreDataRegions;
        }
        else if (IsOutputItem(visualItem))
        {
            isSelectable = !_ignoreOutputItems;
        }
        else if (IsPanel(visualItem))
        {
            isSelectable = !_ignorePanels;
        }
        else if (IsEditor(visualItem))
        {
            isSelectable = !_ignoreEditors;
        }
        return isSelectable;
    }

    /// <summary>
    /// With none of the four ignore filters on a miss is silent; with any of them on
    /// SelectionMissed is raised.
    /// </summary>
    public void RegisterSelectionMiss()
    {
        if (_ignoreEditors || _ignoreOutputItems || _ignorePanels || _ignoreDataRegions)
        {
            if (SelectionMissed != null)
            {
                SelectionMissed(this, new EventArgs());
            }
        }
    }

    /// <summary>
    /// Returns a new list, never the live one, holding only selected items with no selected
    /// ancestor. Items are sorted shallowest first so parents are seen before children, and each
    /// later item is kept only if none of its design parents is already kept. Example: selecting a
    /// table at depth 1 and a textbox at depth 3 inside it returns just the table. With fewer than
    /// two items the selection is copied as is.
    /// </summary>
    public List<VisualDesignItem> GetTopLevelSelection()
    {
        List<VisualDesignItem> topLevelSelections = null;
        if (_currentSelections != null)
        {
            if (_currentSelections.Count < 2)
            {
                topLevelSelections = new List<VisualDesignItem>(CurrentSelections);
            }
            else
            {
                topLevelSelections = new List<VisualDesignItem>(CurrentSelections);
                topLevelSelections.Sort(new VisualDesignItemHieratchyComparer());
                var topLevelSelectionSet = new HashSet<VisualDesignItem>();
                foreach (var selectedItem in topLevelSelections)
                {
                    if (topLevelSelectionSet.Count == 0)
                    {
                        topLevelSelectionSet.Add(selectedItem);
                    }
                    else
                    {
                        bool foundParent = false;
                        for (var parent = (selectedItem as BaseDesignItem).DesignParent; parent != null; parent = (parent as BaseDesignItem).DesignParent)
                        {
                            var visualParent = parent as VisualDesignItem;
                            if ((visualParent != null) && topLevelSelectionSet.Contains(visualParent))
                            {
                                foundParent = true;
                                break;
                            }
                        }

                        if (!foundParent)
                        {
                            topLevelSelectionSet.Add(selectedItem);
                        }
                    }
                }
                topLevelSelections = new List<VisualDesignItem>(topLevelSelectionSet);
            }
        }
        else
        {
            topLevelSelections = new List<VisualDesignItem>();
        }
        return topLevelSelections;
    }

    /// <summary>
    /// Takes the guard and keeps it for the whole box drag, so the guarded selection calls are
    /// ignored until CompleteBoxSelection releases it.
    /// </summary>
    public void StartBoxSelection()
    {
        if (!InProcessing)
        {
            InProcessing = true;
        }
    }

    /// <summary>
    /// Skips both the guard and notifications, so each step of a box drag updates items without
    /// raising SelectionChanged.
    /// </summary>
    public void AddToBoxSelection(VisualDesignItem item)
    {
        DoAddToSelection(item);
    }

    public void RemoveFromBoxSelection(VisualDesignItem item)
    {
        DoRemoveFromSelection(item);
    }

    /// <summary>
    /// Marks the first list item as anchor, raises SelectionChanged once for the whole drag before
    /// BoxSelectionCompleted, and only then releases the guard taken by StartBoxSelection.
    /// </summary>
    public void CompleteBoxSelection()
    {
        if (CurrentSelections.Count > 0)
        {
            CurrentSelections[0].IsAnchorSelection = true;
        }

        // do an overall property change notification
        OnSelectionChanged();
        OnBoxSelectionCompleted();
        InProcessing = false;
    }

    /// <summary>
    /// Shows the toolbar at the given point only when the selection count changed since it was last
    /// shown, so repeated calls with the same selection do not call Show again. Example: selecting
    /// two items shows it and saves 2; adding a third shows it again and saves 3; an empty
    /// selection hides it and saves 0.
    /// </summary>
    public void UpdateMiniToolBar(UIElement placementTarget, Point clientLocation)
    {
        if (_currentSelections.Count > 0)
        {
            if (_currentSelections.Count != _savedMiniToolBarSelectionCount)
            {
                MiniToolBarService.Show(DesignerModeMiniToolBar, placementTarget, clientLocation);
                _savedMiniToolBarSelectionCount = _currentSelections.Count;
            }
        }
        else
        {
            MiniToolBarService.Hide();
            _savedMiniToolBarSelectionCount = 0;
        }
    }

    /// <summary>
    /// In point mode, set by PasteInsertion, the click completes the insertion at once: the stored
    /// fragment goes to ReportItemInserted and the paste, table and wide flags reset. Otherwise the
    /// parent and start point are stored and a drag insertion begins, to be finished by
    /// EndInsertion.
    /// </summary>
    public void BeginInsertion(VisualDesignItem parent, Point at)
    {
        if (_isPointInsertion)
        {
            var itemInserted = ReportItemInserted;
            if (itemInserted != null)
            {
                var eventArgs = new InsertEventArgs(parent, at, _rdlPasteItems, UseDefaultPasteTableInsertion);
                itemInserted(this, eventArgs);
            }
            _isInserting = false;
            IsPasteInsertion = false;
            UseDefaultPasteTableInsertion = false;
            IsWideInsertion = false;
            UpdateInsertionType(false);

            // this immediately brings up the mini toolbar for the inserted items...
            _savedMiniToolBarSelectionCount = 1;

            OnPropertyChanged("IsInserting");
            return;
        }

        _insertionParent = parent;
        _insertionStart = at;
        _isInserting = true;
    }

    /// <summary>
    /// Alt picks the alternative units passed to the designer settings, which decide relative width
    /// and height, and Ctrl asks for filling the parent. A null end or one under 10 units from the
    /// start gives a point insertion through InsertEventArgs. The state resets whether or not a
    /// drag was active or anyone listens.
    /// </summary>
    public void EndInsertion(Nullable<Point> at, ModifierKeys modifierKeys)
    {
        var itemInserted = ReportItemInserted;
        if (_isInserting && (itemInserted != null))
        {
            ReportDesignerSettings.Instance.GetInsertionDetails(modifierKeys.HasFlag(ModifierKeys.Alt), out bool isRelativeWidthInsertion, out bool isRelativeHeightInsertion);

            bool fillParentBoundaries = modifierKeys.HasFlag(ModifierKeys.Control);
            var eventArgs = new InsertEventArgs(_insertionParent, _insertionStart, at, isRelativeWidthInsertion, isRelativeHeightInsertion, fillParentBoundaries, false);
            itemInserted(this, eventArgs);
        }
        _isInserting = false;
        _insertionParent = null;
        OnPropertyChanged("IsInserting");
        IsPasteInsertion = false;
        UseDefaultPasteTableInsertion = false;
        IsWideInsertion = false;
        UpdateInsertionType(false);
    }

    /// <summary>
    /// Does nothing unless a drag insertion is active, so a pending point or paste insertion
    /// survives a cancel outside a drag.
    /// </summary>
    public void CancelInsertion()
    {
        if (_isInserting)
        {
            _isInserting = false;
            _insertionParent = null;
            OnPropertyChanged("IsInserting");
            IsPasteInsertion = false;
            UseDefaultPasteTableInsertion = false;
            IsWideInsertion = false;
            UpdateInsertionType(false);
        }
    }

    /// <summary>
    /// If a non-point insertion mode is already active, it first switches to select mode, raising
    /// CancelInsertMode, and then enters insert mode, which clears the selection. The fragment is
    /// then stored with paste and point insertion on, so the next BeginInsertion inserts it where
    /// the user clicks.
    /// </summary>
    public void PasteInsertion(XmlElement rdlFragment)
    {
        if (IsInInsertMode && !_isPointInsertion)
        {
            IsInSelectMode = true;
        }

        _rdlPasteItems = rdlFragment;
        IsInInsertMode = true;
        IsPasteInsertion = true;
        _isPointInsertion = true;
        IsWideInsertion = false;
        UpdateInsertionType(false);
    }

    /// <summary>
    /// Inserts at once without entering insert mode, with default paste table insertion always
    /// requested, then resets the insertion flags as a completed point insertion would.
    /// </summary>
    public void PasteInsertion(VisualDesignItem parent, Point at, XmlElement rdlPasteItems)
    {
        var itemInserted = ReportItemInserted;
        if (itemInserted != null)
        {
            var eventArgs = new InsertEventArgs(parent, at, rdlPasteItems, true);
            itemInserted(this, eventArgs);
        }
        _isInserting = false;
        IsPasteInsertion = false;
        UseDefaultPasteTableInsertion = false;
        IsWideInsertion = false;
        UpdateInsertionType(false);

        // this causes the mini tool bar to appear for the (one or more) inserted items...
        _savedMiniToolBarSelectionCount = 1;
        OnPropertyChanged("IsInserting");
    }

    /// <summary>
    /// Ignored in select mode. During a paste, Ctrl toggles default paste table insertion; for
    /// other insertions Ctrl toggles wide insertion and Alt switches the relative insertion type to
    /// the alternative units.
    /// </summary>
    public void ProcessInsertionModifierChange(ModifierKeys modifiers)
    {
        if (IsInInsertMode)
        {
            if (IsPasteInsertion)
            {
                UseDefaultPasteTableInsertion = modifiers.HasFlag(ModifierKeys.Control);
            }
            else
            {
                IsWideInsertion = modifiers.HasFlag(ModifierKeys.Control);
                UpdateInsertionType(modifiers.HasFlag(ModifierKeys.Alt));
            }
        }
    }

    public bool IsItemSelectable(PageItemDescriptor itemDescriptor)
    {
        return itemDescriptor.IsSelectable;
    }

    /// <summary>
    /// Selects a page item in the live preview and mirrors it onto the designer. When the page item
    /// changes, the old preview state is reset, the matching design item is looked up and stored on
    /// the page item, and related and affected page items are marked. Choosing the same page item
    /// again skips the lookup, so the designer selection is only cleared.
    /// </summary>
    public void SelectItem(PageItemDescriptor item)
    {
        if (!InProcessing && IsInSelectMode)
        {
            InProcessing = true;
            VisualDesignItem visualItem = null;
            if (_currentLivePreviewSelection != item)
            {
                ClearLivePreviewSelectionState();
                item.IsSelected = true;
                CurrentLivePreviewSelection = item;

                // Needs the descriptor supplied by RegisterLivePreviewData; when no design item
                // matches, visualItem stays null and the designer selection ends up empty.
                _reportDescriptor.TryFindVisualDesignItem(item, out visualItem);

                item.DesignItem = visualItem;
                MarkRelatedPageItems(item);
                MarkEffectedPageItems(visualItem);
            }
            DoClearSelection();
            if (visualItem != null)
            {
                DoAddToSelection(visualItem);
                LivePreviewDesignItem = visualItem;
            }

            OnSelectionChanged();
            OnLivePreviewSelectionChanged();
            InProcessing = false;
        }
    }

    /// <summary>
    /// LivePreviewSelectionChanged is raised before the state is cleared, so handlers still see the
    /// old CurrentLivePreviewSelection.
    /// </summary>
    public void ClearLivePreviewSelection()
    {
        if (!InProcessing)
        {
            InProcessing = true;
            OnLivePreviewSelectionChanged();
            ClearLivePreviewSelectionState();
            CurrentLivePreviewSelection = null;
            InProcessing = false;
        }
    }

    public void RegisterLivePreviewData(ReportDescriptor reportDescriptor)
    {
        _reportDescriptor = reportDescriptor;
    }

    /// <summary>
    /// With the descriptor gone, saving finds nothing, restoring returns null and
    /// ClearLivePreviewSelectionState skips the descriptor reset.
    /// </summary>
    public void ClearLivePreviewPages()
    {
        _reportDescriptor = null;
    }

    /// <summary>
    /// True only for a single selected chart or subtotal; any other single item, several items or
    /// an empty selection returns false.
    /// </summary>
    public bool LivePreviewMustRefresh()
    {
        if (CurrentSelections.Count == 1)
        {
            var selection = CurrentSelections[0];
            if ((selection is DesignChart) || (selection is DesignSubtotal))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stores the source item name and the index the descriptor finds; with no descriptor or no
    /// match both are cleared, which makes a later restore return null.
    /// </summary>
    public void SaveCurrentLivePreviewSelection()
    {
        int itemIndex = -1;
        if (_reportDescriptor?.TryFindItemIndex(_currentLivePreviewSelection, out itemIndex) == true)
        {
            _savedLivePreviewSelectionName = _currentLivePreviewSelection.SourceItemName;
            _savedLivePreviewSelectionIndex = itemIndex;
        }
        else
        {
            _savedLivePreviewSelectionName = null;
            _savedLivePreviewSelectionIndex = -1;
        }
    }

    /// <summary>
    /// Finds the best match for the saved name and index in the current descriptor and selects it
    /// through SelectItem; that call is skipped in insert mode or while another guarded call runs,
    /// but the item is still returned.
    /// </summary>
    public PageItemDescriptor RestoreCurrentLivePreviewSelection()
    {
        if (_savedLivePreviewSelectionIndex != -1)
        {
            PageItemDescriptor restoredPageItem = null;
            if (_reportDescriptor?.TryFindBestItemMatch(_savedLivePreviewSelectionName, _savedLivePreviewSelectionIndex, out restoredPageItem) == true)
            {
                SelectItem(restoredPageItem);
                return restoredPageItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Starts only with exactly one selected layout item; its resolved design-time style is
    /// captured now so ToggleResolveInheritedStyleProperties can apply it later. Otherwise nothing
    /// changes.
    /// </summary>
    public void StartFormatPainting(bool isSingleShotMode)
    {
        if (HasValidFormatPainterSelection)
        {
            if (_currentSelections[0] is LayoutDesignItem layoutItem)
            {
                IsInFormatPainterMode = true;
                IsFormatPainterSingleShot = isSingleShotMode;
                _formatPainterInheritedStyle = layoutItem.GetResolvedDesignTimeStyle();
                FormatPainterSelection = layoutItem;
            }
        }
    }

    /// <summary>
    /// Removes any override style applied to the source by ToggleResolveInheritedStyleProperties,
    /// resets the captured style and the resolve flag, then raises SelectionChanged so listeners
    /// re-read the state.
    /// </summary>
    public void StopFormatPainting()
    {
        IsInFormatPainterMode = false;
        _formatPainterSelection.SetOverrideStyle(null);
        _formatPainterInheritedStyle = null;
        ResolveInheritedStyleProperties = false;
        FormatPainterSelection = null;
        OnSelectionChanged();
    }

    /// <summary>
    /// Flips the flag and applies the captured style as an override on the source when it turns on,
    /// or removes the override when it turns off; with no source only the flag changes.
    /// </summary>
    public void ToggleResolveInheritedStyleProperties()
    {
        ResolveInheritedStyleProperties = !ResolveInheritedStyleProperties;
        if (ResolveInheritedStyleProperties)
        {
            _formatPainterSelection?.SetOverrideStyle(_formatPainterInheritedStyle);
        }
        else
        {
            _formatPainterSelection?.SetOverrideStyle(null);
        }
    }

    /// <summary>
    /// Passing through null makes each assignment a real change, so listeners are notified even
    /// though the same item ends up selected.
    /// </summary>
    public void RefreshFormatPainterSelection()
    {
        var selection = FormatPainterSelection;
        FormatPainterSelection = null;
        FormatPainterSelection = selection;
    }
    #endregion

    #region Internal Methods
    /// <summary>
    /// Moves the selection by the deltas; zero deltas and format painting mode do nothing. The
    /// context is created on the first call and kept while IsMovingItems is true, so a drag builds
    /// one recorded change; outside a drag, such as a single nudge, the finally block releases it
    /// after this step even if Move throws.
    /// </summary>
    internal void UpdateSelectionPositions(double xDelta, double yDelta)
    {
        bool movingX = xDelta != 0d;
        bool movingY = yDelta != 0d;
        if ((movingX || movingY) && !IsInFormatPainterMode)
        {
            try
            {
                if (_moveSizeContext == null)
                {
                    // true builds the context from the items that actually move rather than from
                    // the raw selection.
                    _moveSizeContext = new MoveSizeContext(_currentSelections, true);
                }
                _moveSizeContext.Move(xDelta, yDelta);
            }
            finally
            {
                if (!_isMovingItems)
                {
                    BaseDisposable.Release(ref _moveSizeContext);
                }
            }
        }
    }

    /// <summary>
    /// Resize counterpart of UpdateSelectionPositions: the context uses the selection itself and is
    /// kept only while IsSizingItems is true.
    /// </summary>
    internal void IncreaseSelectionsToLeft(double delta)
    {
        if ((delta != 0d) && !IsInFormatPainterMode)
        {
            try
            {
                if (_moveSizeContext == null)
                {
                    _moveSizeContext = new MoveSizeContext(_currentSelections, false);
                }
                _moveSizeContext.AdjustLeft(delta);
            }
            finally
            {
                if (!_isSizingItems)
                {
                    BaseDisposable.Release(ref _moveSizeContext);
                }
            }
        }
    }

    /// <summary>
    /// Same lifetime rules as IncreaseSelectionsToLeft, stretching the right edge instead.
    /// </summary>
    internal void IncreaseSelectionsToRight(double delta)
    {
        if ((delta != 0d) && !IsInFormatPainterMode)
        {
            try
            {
                if (_moveSizeContext == null)
                {
                    _moveSizeContext = new MoveSizeContext(_currentSelections, false);
                }
                _moveSizeContext.AdjustRight(delta);
            }
            finally
            {
                if (!_isSizingItems)
                {
                    BaseDisposable.Release(ref _moveSizeContext);
                }
            }
        }
    }

    /// <summary>
    /// Same lifetime rules as IncreaseSelectionsToLeft, stretching the top edge instead.
    /// </summary>
    internal void IncreaseSelectionsToTop(double delta)
    {
        if ((delta != 0d) && !IsInFormatPainterMode)
        {
            try
            {
                if (_moveSizeContext == null)
                {
                    _moveSizeContext = new MoveSizeContext(_currentSelections, false);
                }
                _moveSizeContext.AdjustTop(delta);
            }
            finally
            {
                if (!_isSizingItems)
                {
                    BaseDisposable.Release(ref _moveSizeContext);
                }
            }
        }
    }

    /// <summary>
    /// Same lifetime rules as IncreaseSelectionsToLeft, stretching the bottom edge instead.
    /// </summary>
    internal void IncreaseSelectionsToBottom(double delta)
    {
        if ((delta != 0d) && !IsInFormatPainterMode)
        {
            try
            {
                if (_moveSizeContext == null)
                {
                    _moveSizeContext = new MoveSizeContext(_currentSelections, false);
                }
                _moveSizeContext.AdjustBottom(delta);
            }
            finally
            {
                if (!_isSizingItems)
                {
                    BaseDisposable.Release(ref _moveSizeContext);
                }
            }
        }
    }

    /// <summary>
    /// Collects the Left size of each item that would actually move; if any of them is not a layout
    /// item the query fails. When DesignRSize.TryGetRelativeUnitSize yields a relative unit size
    /// for the list, it is converted from points to pixels and returned as the step.
    /// </summary>
    internal bool TryGetRelativeMoveLeftDelta(out double delta)
    {
        delta = 0d;
        var itemsToMove = GetItemsToMove(CurrentSelections);
        if (itemsToMove.Count > 0)
        {
            var sizes = new List<DesignRSize>(itemsToMove.Count);
            foreach (var item in itemsToMove)
            {
                if (item is LayoutDesignItem layoutItem)
                {
                    sizes.Add(layoutItem.Left);
                }
                else
                {
                    return false;
                }
            }

            if (DesignRSize.TryGetRelativeUnitSize(sizes, out double relativeSize))
            {
                delta = RSize.ConvertDouble(relativeSize, RSizeUnit.Points, RSizeUnit.Pixels);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same as TryGetRelativeMoveLeftDelta but built from each moving item's Top size.
    /// </summary>
    internal bool TryGetRelativeMoveTopDelta(out double delta)
    {
        delta = 0d;
        var itemsToMove = GetItemsToMove(CurrentSelections);
        if (itemsToMove.Count > 0)
        {
            var sizes = new List<DesignRSize>(itemsToMove.Count);
            foreach (var item in itemsToMove)
            {
                if (item is LayoutDesignItem layoutItem)
                {
                    sizes.Add(layoutItem.Top);
                }
                else
                {
                    return false;
                }
            }

            if (DesignRSize.TryGetRelativeUnitSize(sizes, out double relativeSize))
            {
                delta = RSize.ConvertDouble(relativeSize, RSizeUnit.Points, RSizeUnit.Pixels);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike the move variants, items without a ResizeWidth are skipped instead of failing the
    /// query, and the raw selection is used rather than the moving items.
    /// </summary>
    internal bool TryGetRelativeResizeWidthDelta(out double delta)
    {
        delta = 0d;
        if (CurrentSelections.Count > 0)
        {
            var sizes = new List<DesignRSize>(CurrentSelections.Count);
            foreach (var item in CurrentSelections)
            {
                if (item.ResizeWidth != null)
                {
                    sizes.Add(item.ResizeWidth);
                }
            }

            if (DesignRSize.TryGetRelativeUnitSize(sizes, out double relativeSize))
            {
                delta = RSize.ConvertDouble(relativeSize, RSizeUnit.Points, RSizeUnit.Pixels);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same as TryGetRelativeResizeWidthDelta but built from ResizeHeight.
    /// </summary>
    internal bool TryGetRelativeResizeHeightDelta(out double delta)
    {
        delta = 0d;
        if (CurrentSelections.Count > 0)
        {
            var sizes = new List<DesignRSize>(CurrentSelections.Count);
            foreach (var item in CurrentSelections)
            {
                if (item.ResizeHeight != null)
                {
                    sizes.Add(item.ResizeHeight);
                }
            }

            if (DesignRSize.TryGetRelativeUnitSize(sizes, out double relativeSize))
            {
                delta = RSize.ConvertDouble(relativeSize, RSizeUnit.Points, RSizeUnit.Pixels);
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Compares element by element in order, so the same items in another order count as different.
    /// Example: current [A,B] with next [A,B,C] returns true at the third element; next [B,A]
    /// returns true at index 0; next [A] returns true because the count differs at the end.
    /// </summary>
    private bool IsDifferentSelection(IEnumerable<VisualDesignItem> nextSelection)
    {
        if (nextSelection == null)
        {
            return CurrentSelections.Count > 0;
        }

        int nextIndex = 0;
        foreach (var next in nextSelection)
        {
            if (nextIndex >= CurrentSelections.Count)
            {
                return true;
            }

            if (next != CurrentSelections[nextIndex++])
            {
                return true;
            }
        }
        return nextIndex != CurrentSelections.Count;
    }

    /// <summary>
    /// Subreports, titles, plot areas, legends and axes are grouped with data regions, so
    /// IgnoreDataRegions filters them all.
    /// </summary>
    private static bool IsDataRegion(VisualDesignItem visualItem)
    {
        return visualItem is DesignDataRegion ||
            visualItem is DesignSubreport ||
            visualItem is DesignTitle ||
            visualItem is DesignPlotArea ||
            visualItem is DesignLegend ||
            visualItem is DesignAxis;
    }

    private static bool IsOutputItem(VisualDesignItem visualItem)
    {
        return visualItem is DesignTextbox ||
            visualItem is DesignLine ||
            visualItem is DesignImage ||
            visualItem is DesignCustomReportItem;
    }

    private static bool IsPanel(VisualDesignItem visualItem)
    {
        return visualItem is DesignRectangle ||
            visualItem is DesignScalingPanel ||
            visualItem is DesignStackPanel;
    }

    /// <summary>
    /// These row, column, grouping and subtotal items are the ones IgnoreEditors filters.
    /// </summary>
    private static bool IsEditor(VisualDesignItem visualItem)
    {
        return visualItem is DesignTableRow ||
            visualItem is DesignTableColumn ||
            visualItem is DesignTableGroup ||
            visualItem is DesignColumnGrouping ||
            visualItem is DesignRowGrouping ||
            visualItem is DesignMatrixColumn ||
            visualItem is DesignMatrixRow ||
            visualItem is DesignSubtotal;
    }

    /// <summary>
    /// Clears the anchor and selected flags, hides every open editor and empties both tracking
    /// collections; raises no notification, so each caller follows with OnSelectionChanged or
    /// defers it as box selection does.
    /// </summary>
    private void DoClearSelection()
    {
        if (CurrentSelections.Count > 0)
        {
            CurrentSelections[0].IsAnchorSelection = false;
        }

        CurrentSelections.ForEach(item => item.IsSelected = false);
        CurrentSelections.Clear();

        foreach (var editorRoot in _currentEditing)
        {
            editorRoot.Key.IsEditorVisible = false;
        }
        _currentEditing.Clear();

        // this causes the mini tool bar to clear for when the selection is empty
        _savedMiniToolBarSelectionCount = 0;
    }

    /// <summary>
    /// Sets IsSelected even for an item already in the list, but only the first add appends it,
    /// makes it the anchor when the list was empty, and registers it under its editor root, showing
    /// that root's editor when it had no selected items yet.
    /// </summary>
    private void DoAddToSelection(VisualDesignItem item)
    {
        item.IsSelected = true;
        if (!CurrentSelections.Contains(item))
        {
            CurrentSelections.Add(item);
            if (CurrentSelections.Count == 1)
            {
                item.IsAnchorSelection = true;
            }

            if (TryFindEditorRoot(item, out LayoutDesignItem editorRoot))
            {
                if (!_currentEditing.TryGetValue(editorRoot, out HashSet<VisualDesignItem> selections))
                {
                    selections = new HashSet<VisualDesignItem>();
                    _currentEditing.Add(editorRoot, selections);
                    editorRoot.IsEditorVisible = true;
                }
                selections.Add(item);
            }

            OnPropertyChanged("FormatPainterBoxCursor");
        }
    }

    /// <summary>
    /// When the removed item was the anchor and items remain, the anchor passes to the new first
    /// item. The item leaves its editor root's set, and the editor is hidden when that set empties.
    /// An item not in the list is still unmarked and loses its anchor flag.
    /// </summary>
    private void DoRemoveFromSelection(VisualDesignItem item)
    {
        bool isAnchor;
        if (item.IsAnchorSelection)
        {
            isAnchor = true;
            item.IsAnchorSelection = false;
        }
        else
        {
            isAnchor = false;
        }

        item.IsSelected = false;

        if (CurrentSelections.Contains(item))
        {
            CurrentSelections.Remove(item);
            if (isAnchor && (CurrentSelections.Count > 0))
            {
                CurrentSelections[0].IsAnchorSelection = true;
            }

            if (TryFindEditorRoot(item, out LayoutDesignItem editorRoot))
            {
                if (_currentEditing.TryGetValue(editorRoot, out HashSet<VisualDesignItem> selections) && selections.Remove(item) && (selections.Count == 0))
                {
                    _currentEditing.Remove(editorRoot);
                    editorRoot.IsEditorVisible = false;
                }
            }
            OnPropertyChanged("FormatPainterBoxCursor");
        }
    }

    /// <summary>
    /// Case order matters: a table or matrix is its own editor root even when its parent arranges
    /// it, then any layout item its parent does not arrange is its own root, and anything else uses
    /// the nearest LayoutDesignItem ancestor. Returns false when no root exists.
    /// </summary>
    private static bool TryFindEditorRoot(VisualDesignItem item, out LayoutDesignItem editorRoot)
    {
        switch (item)
        {
            case DesignTable table:
                editorRoot = table;
                break;
            case DesignMatrix matrix:
                editorRoot = matrix;
                break;
            case LayoutDesignItem layoutItem when !layoutItem.IsArrangedByParent:
                editorRoot = layoutItem;
                break;
            default:
                if (!item.TryFindAncestor(out editorRoot))
                {
                    editorRoot = null;
                }
                break;
        }
        return editorRoot != null;
    }

    /// <summary>
    /// Loads each named cursor once into the static field; if the resource yields null the cross
    /// cursor is stored instead, so a missing resource is not looked up again on each read.
    /// </summary>
    private Cursor LazyLoadCursorResource(string cursorName, ref Cursor cursor)
    {
        if (cursor == null)
        {
            cursor = ReportingResourceHelper.LoadCursor(cursorName);
            if (cursor == null)
            {
                cursor = Cursors.Cross;
            }
        }
        return cursor;
    }

    /// <summary>
    /// Relative height takes precedence over relative width, so at most one of the two flags ends
    /// up set; with neither reported, both are cleared.
    /// </summary>
    private void UpdateInsertionType(bool useAlternativeUnits)
    {
        ReportDesignerSettings.Instance.GetInsertionDetails(useAlternativeUnits, out bool isRelativeWidthInsertion, out bool isRelativeHeightInsertion);

        if (isRelativeHeightInsertion)
        {
            IsRelativeInsertion = true;
            IsRelativeWidthInsertion = false;
        }
        else if (isRelativeWidthInsertion)
        {
            IsRelativeInsertion = false;
            IsRelativeWidthInsertion = true;
        }
        else
        {
            IsRelativeInsertion = false;
            IsRelativeWidthInsertion = false;
        }
    }

    /// <summary>
    /// Unmarks the current page item and resets the descriptor's marks but leaves
    /// CurrentLivePreviewSelection in place; callers replace or clear it afterwards.
    /// </summary>
    private void ClearLivePreviewSelectionState()
    {
        if (_currentLivePreviewSelection != null)
        {
            _currentLivePreviewSelection.IsSelected = false;
        }
        _reportDescriptor?.ResetSelectionState();
    }

    /// <summary>
    /// Pass-through to the descriptor supplied by RegisterLivePreviewData, as is
    /// MarkEffectedPageItems below.
    /// </summary>
    private void MarkRelatedPageItems(PageItemDescriptor pageItem)
    {
        _reportDescriptor.MarkRelatedPageItems(pageItem);
    }

    private void MarkEffectedPageItems(VisualDesignItem designItem)
    {
        _reportDescriptor.MarkEffectedPageItems(designItem);
    }
    #endregion

    #region Private Nested Types
    /// <summary>
    /// Orders items by how many design parents they have, shallowest first, for
    /// GetTopLevelSelection. Example: an item under two parents compared with one under three gives
    /// 2 - 3 = -1, so the first sorts earlier.
    /// </summary>
    private class VisualDesignItemHieratchyComparer : IComparer<VisualDesignItem>
    {
        #region IComparer<VisualDesignItem> Members
        public virtual int Compare(VisualDesignItem lhs, VisualDesignItem rhs)
        {
            return GetParentCount(lhs) - GetParentCount(rhs);
        }
        #endregion
        #region Private Methods
        private static int GetParentCount(VisualDesignItem item)
        {
            int parentCount = 0;
            for (var parent = (item as BaseDesignItem).DesignParent; parent != null; parent = (parent as BaseDesignItem).DesignParent)
            {
                ++parentCount;
            }
            return parentCount;
        }
        #endregion
    }

    /// <summary>
    /// Wraps one undo/redo recording around a move or resize. The constructor opens the recording
    /// and registers the properties that may change; Move and the Adjust methods then edit the
    /// canvas properties, and disposing releases the recording.
    /// </summary>
    private class MoveSizeContext : BaseDisposable
    {
        #region Fields
        private IList<VisualDesignItem> _items;
        private IDocumentChangeContext _changes;
        #endregion
        #region Construction
        /// <summary>
        /// For moves, items arranged by their parent are swapped for the ancestor that moves them;
        /// for resizes the selection is copied as is. An empty item list opens no recording, and
        /// Move then does nothing.
        /// </summary>
        public MoveSizeContext(IEnumerable<VisualDesignItem> selection, bool isMoving)
        {
            if (isMoving)
            {
                _items = GetItemsToMove(selection);
            }
            else
            {
                _items = new List<VisualDesignItem>(selection);
            }

            if (_items.Count > 0)
            {
                // Bit 0 of the index picks single or multiple and bit 1 picks resize or move.
                // Example: moving three items gives index 1 | 2 = 3, the multiple-move message
                // formatted with 3; resizing one item gives index 0 formatted with its design
                // name.
                var keys = new[]
                {
                    "UndoRedo_ResizeSingle",
                    "UndoRedo_ResizeMultiple",
                    "UndoRedo_MoveSingle",
                    "UndoRedo_MoveMultiple"
                };

                object arg;
                int index;
                if (_items.Count < 2)
                {
                    index = 0;
                    arg = _items[0].DesignName;
                }
                else
                {
                    index = 1;
                    arg = _items.Count;
                }

                if (isMoving)
                {
                    index |= 2;
                }
                var undoRedoMessage = string.Format(ReportingResourceHelper.GetResourceString(keys[index]), arg);

                // The recording is opened on the first item's report with UI state created from
                // the items; every item registers its canvas position, and resizes also register
                // size and, for rectangles, the corner offset.
                var designReport = _items[0].GetDesignReport();
                var uiState = SelectionUiState.Create(_items);
                _changes = designReport.UndoRedo.RecordChange(undoRedoMessage, uiState, true);
                foreach (var item in _items)
                {
                    _changes.AddPropertyChangeSource(item, "CanvasLeft");
                    _changes.AddPropertyChangeSource(item, "CanvasTop");
                    if (!isMoving)
                    {
                        _changes.AddPropertyChangeSource(item, "CanvasWidth");
                        _changes.AddPropertyChangeSource(item, "CanvasHeight");
                        if (item is DesignRectangle)
                        {
                            _changes.AddPropertyChangeSource(item, "CornerOffset");
                        }
                    }
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Forwards to the recording when one was opened.
        /// </summary>
        public void ProcessChanges()
        {
            if (_changes != null)
            {
                _changes.ProcessChanges();
            }
        }

        /// <summary>
        /// The deltas are first clamped so every item can follow: a negative delta is raised to
        /// each item's adjusted delta and a positive one lowered to it, leaving the smallest
        /// movement all items allow. Any item that cannot move on an axis cancels that axis for
        /// all. Example: xDelta -20 with items allowing -20 and -8 ends at -8. Remaining movements
        /// under 0.1 are dropped.
        /// </summary>
        public void Move(double xDelta, double yDelta)
        {
            bool moving_X = xDelta != 0d;
            bool moving_Y = yDelta != 0d;
            if ((_changes != null) && (moving_X || moving_Y))
            {
                foreach (var item in _items)
                {
                    if (moving_X)
                    {
                        if (!item.CanMoveX)
                        {
                            moving_X = false;
                            xDelta = 0d;
                        }
                        else if (xDelta < 0d)
                        {
                            xDelta = Math.Max(xDelta, item.AdjustCanvasMoveLeftDelta(xDelta));
                        }
                        else
                        {
                            xDelta = Math.Min(xDelta, item.AdjustCanvasMoveLeftDelta(xDelta));
                        }
                    }

                    if (moving_Y)
                    {
                        if (!item.CanMoveY)
                        {
                            moving_Y = false;
                            yDelta = 0d;
                        }
                        else if (yDelta < 0d)
                        {
                            yDelta = Math.Max(yDelta, item.AdjustCanvasMoveTopDelta(yDelta));
                        }
                        else
                        {
                            yDelta = Math.Min(yDelta, item.AdjustCanvasMoveTopDelta(yDelta));
                        }
                    }
                }

                if (Math.Abs(xDelta) < 0.1)
                {
                    moving_X = false;
                    xDelta = 0;
                }

                if (Math.Abs(yDelta) < 0.1)
                {
                    moving_Y = false;
                    yDelta = 0;
                }

                if (moving_X || moving_Y)
                {
                    foreach (var item in _items)
                    {
                        if (moving_X && item.CanMoveX)
                        {
                            item.CanvasLeft += xDelta;
                        }
                        if (moving_Y && item.CanMoveY)
                        {
                            item.CanvasTop += yDelta;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same clamping as Move, then moves the left edge by delta and shrinks the width
        /// by the same amount, keeping the right edge in place; for a rotated item the offset
        /// (delta, 0) is rotated by the negative angle before being added to the position. Example:
        /// delta -10 on an unrotated item shifts it 10 left and widens it by 10.
        /// </summary>
        public void AdjustLeft(double delta)
        {
            foreach (var item in _items)
            {
                if (delta < 0d)
                {
                    delta = Math.Max(delta, item.AdjustCanvasStretchLeftDelta(delta));
                }
                else
                {
                    delta = Math.Min(delta, item.AdjustCanvasStretchLeftDelta(delta));
                }
            }

            if (Math.Abs(delta) > 0.1)
            {
                foreach (var item in _items)
                {
                    if (item.CanResize && item.CanResizeWest)
                    {
                        if (item.Angle == 0)
                        {
                            item.CanvasLeft += delta;
                        }
                        else
                        {
                            var westVector = new Point(delta, 0.0);
                            var rotateTransform = new System.Windows.Media.RotateTransform(item.Angle * -1.0, 0, 0);
                            var offSetVector = rotateTransform.Transform(westVector);
                            item.CanvasTop += offSetVector.Y;
                            item.CanvasLeft += offSetVector.X;
                        }
                        item.CanvasWidth -= delta;
                    }
                }
            }
        }

        /// <summary>
        /// Same clamping as AdjustLeft, but only the width grows or shrinks, so the position stays
        /// put.
        /// </summary>
        public void AdjustRight(double delta)
        {
            foreach (var item in _items)
            {
                if (delta < 0d)
                {
                    delta = Math.Max(delta, item.AdjustCanvasStretchRightDelta(delta));
                }
                else
                {
                    delta = Math.Min(delta, item.AdjustCanvasStretchRightDelta(delta));
                }
            }

            if (Math.Abs(delta) > 0.1)
            {
                foreach (var item in _items)
                {
                    if (item.CanResize && item.CanResizeEast)
                    {
                        item.CanvasWidth += delta;
                    }
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of AdjustLeft: the top moves by delta, rotated by the negative
        /// angle for angled items, and the height shrinks by the same amount.
        /// </summary>
        public void AdjustTop(double delta)
        {
            foreach (var item in _items)
            {
                if (delta < 0d)
                {
                    delta = Math.Max(delta, item.AdjustCanvasStretchTopDelta(delta));
                }
                else
                {
                    delta = Math.Min(delta, item.AdjustCanvasStretchTopDelta(delta));
                }
            }

            if (Math.Abs(delta) > 0.1)
            {
                foreach (var item in _items)
                {
                    if (item.CanResize && item.CanResizeNorth)
                    {
                        if (item.Angle == 0)
                        {
                            item.CanvasTop += delta;
                        }
                        else
                        {
                            var westVector = new Point(0.0, delta);
                            var rotateTransform = new System.Windows.Media.RotateTransform(item.Angle * -1.0, 0, 0);
                            var offSetVector = rotateTransform.Transform(westVector);
                            item.CanvasTop += offSetVector.Y;
                            item.CanvasLeft += offSetVector.X;
                        }
                        item.CanvasHeight -= delta;
                    }
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of AdjustRight: only the height changes, for items that can resize
        /// to the south.
        /// </summary>
        public void AdjustBottom(double delta)
        {
            foreach (var item in _items)
            {
                if (delta < 0d)
                {
                    delta = Math.Max(delta, item.AdjustCanvasStretchBottomDelta(delta));
                }
                else
                {
                    delta = Math.Min(delta, item.AdjustCanvasStretchBottomDelta(delta));
                }
            }

            if (Math.Abs(delta) > 0.1)
            {
                foreach (var item in _items)
                {
                    if (item.CanResize && item.CanResizeSouth)
                    {
                        item.CanvasHeight += delta;
                    }
                }
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Lowers the recorded change's merge timeout to UndoRedoManager.MinMergeTimeout and then
        /// releases the recording.
        /// </summary>
        protected override void DisposeOfManagedResources()
        {
            if (_changes != null)
            {
                _changes.MergeTimeout = UndoRedoManager.MinMergeTimeout;
            }
            BaseDisposable.Release(ref _changes);
        }
        #endregion
    }
    #endregion

    #region Private Static Methods
    /// <summary>
    /// Swaps each item that is not a layout item, or that its parent arranges, for its nearest
    /// LayoutDesignItem ancestor when one exists, then drops any candidate with a visual ancestor
    /// already in the set, so an item is not moved alongside an ancestor that is also moving.
    /// Example: a selected parent P plus a child whose nearest layout ancestor is P collapse to P
    /// once.
    /// </summary>
    private static IList<VisualDesignItem> GetItemsToMove(IEnumerable<VisualDesignItem> selection)
    {
        var graphics = new HashSet<VisualDesignItem>();
        foreach (var item in selection)
        {
            VisualDesignItem candidate = item;
            var origin = item as LayoutDesignItem;
            if ((origin == null) || origin.IsArrangedByParent)
            {
                LayoutDesignItem groupItem;
                if (item.TryFindAncestor(out groupItem))
                {
                    candidate = groupItem;
                }
            }
            graphics.Add(candidate);
        }

        var candidateGraphics = new List<VisualDesignItem>(graphics.Count);
        foreach (var candidateItem in graphics)
        {
            if (!ContainsVisualAncestor(graphics, candidateItem))
            {
                candidateGraphics.Add(candidateItem);
            }
        }
        return candidateGraphics;
    }

    /// <summary>
    /// Climbs through every VisualDesignItem ancestor of the target, not only the direct parent,
    /// and returns true at the first one found in the set; the target itself is never checked.
    /// </summary>
    private static bool ContainsVisualAncestor(HashSet<VisualDesignItem> visualItems, VisualDesignItem targetItem)
    {
        bool result = false;
        ObservableItem parent;
        var candidate = targetItem;
        while ((candidate != null) && candidate.TryFindAncestor(typeof(VisualDesignItem), out parent))
        {
            candidate = parent as VisualDesignItem;
            if (visualItems.Contains(candidate))
            {
                result = true;
                break;
            }
        }
        return result;
    }
    #endregion
}
