using DevExpress.Utils;
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using LormeNix.DevEx.Structure.EventArgs;
using DevExpress.XtraGrid.Columns;

namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Specifies how Summary items are calculated. This applies to summaries displayed in group rows and group footers.
    /// </summary>
    public enum LormeNixDevExCustomSummaryProcess
    {
        /// <summary>
        /// Start is 0, so a zeroed value reads as Start.
        /// </summary>
        Start,
        Calculate,
        Finalize
    }

    /// <summary>
    /// Specifies whether certain summaries of all the summaries applied to a column are displayed or not.
    /// </summary>
    public enum LormeNixDevExDefaultBoolean
    {
        /// <summary>
        /// True is 0, so default(LormeNixDevExDefaultBoolean) is True rather than Default, and the
        /// numeric order does not follow a bool mapping.
        /// </summary>
        True,
        False,
        Default
    }

    /// <summary>
    /// Lists values used to specify the contents displayed within the detail expand button (which can be displayed by a GridView for its rows).
    /// This applies when a GridView provides a custom DetailHeight for all rows.
    /// </summary>
    public enum LormeNixDevExDetailExpandButtonMode
    {
        Default,
        AlwaysEnabled,
        CheckDefaultDetail,
        CheckAllDetails
    }

    /// <summary>
    /// Lists values used to specify when inplace editors should appear.
    /// </summary>
    public enum LormeNixDevExEditorShowMode
    {
        Default,
        MouseDown,
        MouseUp,
        Click,
        MouseDownFocused
    }

    /// <summary>
    /// Lists values used to specify find panel visibility.
    /// </summary>
    public enum LormeNixDevExFindMode
    {
        Default,
        Always,
        FindClick
    }

    /// <summary>
    /// Specifies how the Summary item expression data type is handled when displayed in the footer and group rows.
    /// </summary>
    public enum LormeNixDevExFormatType
    {
        None,
        Numeric,
        DateTime,
        Custom,
    }

    /// <summary>
    /// Lists values that identify the parts of a grid that can be hit tested.
    /// </summary>
    public enum LormeNixDevExGridHitTest
    {
        /// <summary>
        /// Values run from 0 to 36 in declaration order; add new parts at the end so stored or
        /// compared numbers stay valid.
        /// </summary>
        None,
        Column,
        ColumnEdge,
        ColumnButton,
        ColumnFilterButton,
        ColumnPanel,
        RowCell,
        RowIndicator,
        RowGroupButton,
        RowGroupCheckSelector,
        Row,
        RowPreview,
        RowDetail,
        RowDetailEdge,
        RowDetailIndicator,
        EmptyRow,
        GroupPanel,
        GroupPanelColumn,
        GroupPanelColumnFilterButton,
        Footer,
        CellButton,
        CustomizationForm,
        FilterPanel,
        FilterPanelCloseButton,
        RowFooter,
        RowEdge,
        FixedLeftDiv,
        FixedRightDiv,
        VScrollBar,
        HScrollBar,
        FilterPanelActiveButton,
        FilterPanelText,
        FilterPanelMRUButton,
        FilterPanelCustomizeButton,
        ViewCaption,
        MasterTabPageHeader,
        RowGroupCell
    }

    /// <summary>
    /// Specifies predefined GridControl context menu types.
    /// </summary>
    public enum LormeNixDevExGridMenuType
    {
        User,
        Summary,
        Column,
        Group,
        Row
    }

    /// <summary>
    /// Lists values used to specify a data aware control's multi row selection mechanism.
    /// </summary>
    public enum LormeNixDevExGridMultiSelectMode
    {
        /// <summary>
        /// CheckBoxRowSelect is 2 and has no counterpart in LormeNixDevExTreeListMultiSelectMode,
        /// which stops at CellSelect.
        /// </summary>
        RowSelect,
        CellSelect,
        CheckBoxRowSelect
    }

    /// <summary>
    /// Lists values that identify the states for Grid-like View's row cell.
    /// </summary>
    public enum LormeNixDevExGridRowCellState
    {
        /// <summary>
        /// Dirty is 0, so an unset value reads as Dirty. Values are sequential, so a combined state
        /// needs its own member, like FocusedAndGridFocused.
        /// </summary>
        Dirty,
        Default,
        Selected,
        Focused,
        FocusedCell,
        Even,
        Odd,
        GridFocused,
        FocusedAndGridFocused
    }

    /// <summary>
    /// Lists values that identify the current state of a grid.
    /// </summary>
    public enum LormeNixDevExGridState
    {
        /// <summary>
        /// Normal is 0 and Unknown is last (18), so a state inserted before Unknown shifts its
        /// value.
        /// </summary>
        Normal,
        ColumnSizing,
        Editing,
        ColumnDragging,
        ColumnDown,
        ColumnFilterDown,
        RowDetailSizing,
        FilterPanelCloseButtonPressed,
        ColumnButtonDown,
        RowSizing,
        IncrementalSearch,
        Selection,
        FilterPanelActiveButtonPressed,
        FilterPanelTextPressed,
        FilterPanelMRUButtonPressed,
        FilterPanelCustomizeButtonPressed,
        CellSelection,
        Scrolling,
        Unknown
    }

    /// <summary>
    /// HorzAlignment. This enumeration lists values that identify the options for horizontal content alignment within a 
    /// cell, card or header.
    /// </summary>
    public enum LormeNixDevExHorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    /// <summary>
    /// Lists values that identify the options for vertical content alignment.
    /// </summary>
    public enum LormeNixDevExVertAlignment
    {
        Default,
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// Lists values that specify where in a repository item an image will appear.
    /// </summary>
    public enum LormeNixDevExImageLocation
    {
        Default,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        TopCenter,
        TopLeft,
        TopRight,
        BottomCenter,
        BottomLeft,
        BottomRight
    }

    /// <summary>
    /// Lists values that specify how text input is masked.
    /// </summary>
    public enum LormeNixDevExMaskType
    {
        /// <summary>
        /// None is 0, so an unset mask type means None.
        /// </summary>
        None,
        DateTime,
        DateTimeAdvancingCaret,
        Numeric,
        RegEx,
        Regular,
        Simple,
        Custom
    }

    /// <summary>
    /// Lists values used to specify how an image is adjusted according to the size of its containing DevEx editor (or a cell containing this DevEx editor).
    /// </summary>
    public enum LormeNixDevExPictureSizeMode
    {
        /// <summary>
        /// Clip is 0, so an unset size mode selects Clip rather than Zoom.
        /// </summary>
        Clip,
        Stretch,
        Zoom,
        StretchHorizontal,
        StretchVertical,
        Squeeze
    }

    /// <summary>
    /// Lists values used to specify whether a grid-like control's row is visible.
    /// </summary>
    public enum LormeNixDevExRowVisibleState
    {
        Hidden,
        Visible,
        Partially
    }

    /// <summary>
    /// Never is 0, so a default value selects Never, not Auto.
    /// </summary>
    public enum LormeNixDevExScrollVisibility
    {
        Never,
        Always,
        Auto
    }

    /// <summary>
    /// Lists values that specify if and how an editor should use a list of column values when editing.
    /// </summary>
    public enum LormeNixDevExSearchMode
    {
        OnlyInPopup,
        AutoComplete,
        AutoFilter
    }

    /// <summary>
    /// Lists values that indicate under what conditions the repository item combo box's drop-down portion is visible.
    /// </summary>
    public enum LormeNixDevExShowButtonModeEnum
    {
        Default,
        ShowAlways,
        ShowForFocusedRow,
        ShowForFocusedCell,
        ShowOnlyInEditor
    }

    /// <summary>
    /// Lists values that indicate if and when a button's drop-down window is visible.
    /// </summary>
    public enum LormeNixDevExShowDropDown
    {
        /// <summary>
        /// Never is 0, so an unset value selects Never.
        /// </summary>
        Never,
        SingleClick,
        DoubleClick
    }

    /// <summary>
    /// Lists values that specify how a Summary computes summary values (e.g., footers, group row summary display text).
    /// </summary>
    public enum LormeNixDevExSummaryItemType
    {
        /// <summary>
        /// Sum is 0 and None is 6, so a zeroed value requests Sum, not None.
        /// </summary>
        Sum,
        Min,
        Max,
        Count,
        Average,
        Custom,
        None
    }

    /// <summary>
    /// Lists values that specify where the header is located.
    /// </summary>
    public enum LormeNixDevExTabHeaderLocation
    {
        /// <summary>
        /// Left is 0, so the default location is Left, not Top.
        /// </summary>
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// Specifies text editor display modes.
    /// </summary>
    public enum LormeNixDevExTextEditStyles
    {
        Standard,
        HideTextEditor,
        DisableTextEditor
    }

    /// <summary>
    /// Lists tool tip types.
    /// </summary>
    public enum LormeNixDevExToolTipType
    {
        Default,
        Standard,
        SuperTip
    }

    /// <summary>
    /// Lists values that specify how lines of text will be wrapped when word wrap is enabled.
    /// </summary>
    public enum LormeNixDevExWordWrap
    {
        Default,
        NoWrap,
        Wrap
    }

    public enum LormeNixDevExGroupOperatorType
    {
        And,
        Or
    }

    public enum LormeNixDevExFilterPopupMode
    {
        Default,
        List,
        CheckedList,
        Date,
        DateSmart,
        DateAlt,
        Excel
    }

    public enum LormeNixDevExColumnFilterMode
    {
        /// <summary>
        /// Value is 0, so a zeroed mode selects Value, not DisplayText.
        /// </summary>
        Value,
        DisplayText
    }

    public enum LormeNixDevExColumnSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom
    }

    public enum LormeNixDevExColumnSortOrder
    {
        /// <summary>
        /// None is 0, so a zeroed sort order is None.
        /// </summary>
        None,
        Ascending,
        Descending
    }

    public enum LormeNixDevExUnaryOperatorType
    {
        /// <summary>
        /// Members are alphabetical with implicit values, so inserting a new operator in sorted
        /// place shifts every later value.
        /// </summary>
        BitwiseNot,
        IsNull,
        Minus,
        Not,
        Plus
    }

    public enum LormeNixDevExBinaryOperatorType
    {
        /// <summary>
        /// Numbered alphabetically like the unary list, but the shared names differ in value: Minus
        /// is 2 there and 9 here, Plus is 4 there and 13 here.
        /// </summary>
        BitwiseAnd,
        BitwiseOr,
        BitwiseXor,
        Divide,
        Equal,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual,
        Minus,
        Modulo,
        Multiply,
        NotEqual,
        Plus
    }

    /// <summary>
    /// Bit flags, so states combine with |; for example Highlighted | Pressed = 3, and all seven
    /// bits set = 127.
    /// </summary>
    [System.Flags]
    public enum LormeNixDevExBarLinkState
    {
        /// <summary>
        /// Zero means no bits set, so HasFlag(Normal) is always true; compare with == Normal
        /// instead.
        /// </summary>
        Normal = 0,
        Highlighted = 1 << 0,
        Pressed = 1 << 1,
        Selected = 1 << 2,
        Checked = 1 << 3,
        Disabled = 1 << 4,
        DropDownHighlighted = 1 << 5,
        DropDownPressed = 1 << 6
    }

    public enum LormeNixDevDrawFocusRectStyle
    {
        None,
        RowFocus,
        CellFocus,
        RowFullFocus
    }
}
