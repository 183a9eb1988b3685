using DevExpress.XtraEditors.Controls;

namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Lists values that identify the parts of an xtraTabControl that can be hit tested.
    /// </summary>
    public enum LormeNixDevExXtraTabHitTest
    {
        /// <summary>
        /// None is 0, so an unset hit result reads as no part hit.
        /// </summary>
        None,
        PageHeader,
        PageHeaderButtons,
        PageClient,
    }

    /// <summary>
    /// Lists values that specify what part of another DevEx WinForms application component (e.g., Accordion control) 
    /// is fixed to a container.
    /// </summary>
    public enum LormeNixDevExFixedStyle
    {
        None,
        Left,
        Right,
    }

    /// <summary>
    /// Lists values that specify predefined custom buttons implemented as ButtonPanel image indexes.
    /// </summary>
    public enum LormeNixDevExButtonPredefines
    {
        /// <summary>
        /// Close is 0, so a zeroed value selects Close rather than no button.
        /// </summary>
        Close,
        SpinRight,
        SpinLeft,
        SpinDown,
        SpinUp,
        Combo,
        Right,
        Left,
        Up,
        Down,
        Glyph,
        Ellipsis,
        Delete,
        Plus,
        Minus,
        Redo,
        Undo,
        OK,
        DropDown,
        Search,
        Clear
    }

    public enum LormeNixDevExAutoFilterCondition
    {
        Default,
        Like,
        Equals,
        Contains
    }

    public enum LormeNixDevExContextItemAlignment
    {
        /// <summary>
        /// Numbering starts at 1, so default(LormeNixDevExContextItemAlignment) is 0, which matches
        /// no member and fails Enum.IsDefined.
        /// </summary>
        TopFar = 1,
        TopNear = 2,
        MiddleTop = 3,
        BottomFar = 4,
        BottomNear = 5,
        MiddleBottom = 6,
        NearBottom = 7,
        NearTop = 8,
        NearCenter = 9,
        FarBottom = 10,
        FarTop = 11,
        FarCenter = 12,
        CenterNear = 13,
        CenterFar = 14,
        Center = 15
    }

    public enum LormeNixDevExContextItemVisibility
    {
        Auto,
        Hidden,
        Visible
    }
}
