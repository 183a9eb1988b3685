/*
 * Declares the delegate types for the events of the LormeNix DevExpress wrappers, one signature
 * per event args type. Delegates with matching signatures are still distinct types. A handler
 * method can be attached to any of them, but an instance of one cannot be assigned to a variable
 * of another without wrapping it.
 */
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Typed event signatures that pass LormeNix event args so that subscribers never need the
    /// DevExpress grid or tree types directly.
    /// </summary>
    public delegate void LormeNixDevExCellValueChangedEventHandler(object sender, LormeNixDevExCellValueChangedEventArgs e);
    /// <summary>
    /// The sender is passed through unchanged, and the args type alone carries the closing details.
    /// </summary>
    public delegate void LormeNixDevExClosedEventHandler(object sender, LormeNixDevExClosedEventArgs e);
    /// <summary>
    /// Written as System.EventArgs because, inside this namespace, a bare EventArgs resolves to the
    /// LormeNix.DevEx.Structure.EventArgs namespace and would not compile as a type.
    /// </summary>
    public delegate void LormeNixDevExColumnPositionChangedEventHandeler(object sender, System.EventArgs e);
    public delegate void LormeNixDevExCustomBeforeShowValueEditorEventHandler(object sender, LormeNixDevExShowValueEditorEventArgs e);
    public delegate void LormeNixDevExCustomColumnDisplayTextEventHandler(object sender, LormeNixDevExCustomColumnDisplayTextEventArgs e);
    public delegate void LormeNixDevExCustomColumnSortEventHandler(object sender, LormeNixDevExCustomColumnSortEventArgs e);
    public delegate void LormeNixDevExCustomDrawColumnHeaderEventHandler(object sender, LormeNixDevExColumnHeaderCustomDrawEventArgs e);
    public delegate void LormeNixDevExCustomDrawNodeCellEventHandler(object sender, LormeNixDevExCustomDrawNodeCellEventArgs e);
    /// <summary>
    /// Unlike most of these delegates, this name has no EventHandler suffix. The same holds for the
    /// group-row-expanding and row-filter delegates, and code that refers to them must use the
    /// names exactly as written.
    /// </summary>
    public delegate void LormeNixDevExCustomDrawRowIndicator(object sender, LormeNixDevExRowIndicatorCustomDrawEventArgs e);
    public delegate void LormeNixDevExCustomFilterDialogEventHandler(object sender, LormeNixDevExCustomFilterDialogEventArgs e);
    public delegate void LormeNixDevExCustomFilterEditorCreatedEventHandler(object sender, LormeNixDevExFilterControlEventArgs e);
    public delegate void LormeNixDevExCustomFocusedViewChangedEventHandler(object sender, LormeNixDevExViewFocusEventArgs e);
    public delegate void LormeNixDevExCustomFormatEditValueEventHandler(object sender, LormeNixDevExConvertEditValueEventArgs e);
    /// <summary>
    /// The args type is an allow-style args, so subscribers decide through it whether the group row
    /// may expand.
    /// </summary>
    public delegate void LormeNixDevExCustomGroupRowExpanding(object sender, LormeNixDevExRowAllowEventArgs e);
    public delegate void LormeNixDevExCustomHeaderButtonClickEventHandler(object sender, LormeNixDevExCustomHeaderButtonEventArgs e);
    public delegate void LormeNixDevExCustomPopupMenuShowingEventHandler(object sender, LormeNixDevExPopupMenuShowingEventArgs e);
    public delegate void LormeNixDevExCustomRowCellEditEventHandler(object sender, LormeNixDevExCustomRowCellEditEventArgs e);
    public delegate void LormeNixDevExCustomRowCellStyleEventHandler(object sender, LormeNixDevExRowCellStyleEventArgs e);
    public delegate void LormeNixDevExCustomRowClickEventHandler(object sender, LormeNixDevExRowClickEventArgs e);
    public delegate void LormeNixDevExCustomRowFilter(object sender, LormeNixDevExRowFilterEventArgs e);
    public delegate void LormeNixDevExCustomRowStyleEventHandler(object sender, LormeNixDevExRowStyleEventArgs e);
    public delegate void LormeNixDevExCustomShowFilterPopupCheckedListBoxEventHandler(object sender, LormeNixDevExFilterPopupCheckedListBoxEventArgs e);
    public delegate void LormeNixDevExCustomSummaryCalculateEventHandler(object sender, LormeNixDevExCustomSummaryEventArgs e);
    public delegate void LormeNixDevExDragObjectOverEventHandler(object sender, LormeNixDevExDragObjectOverEventArgs e);
    /// <summary>
    /// Has the same shape as System.EventHandler. It is kept as its own type so that these events
    /// can be declared separately from the general one below.
    /// </summary>
    public delegate void LormeNixDevExEnterEventHandler(object sender, System.EventArgs e);
    /// <summary>
    /// Serves as the general no-data event signature for wrapper events that need no specific args.
    /// </summary>
    public delegate void LormeNixDevExEventHandler(object sender, System.EventArgs e);
    public delegate void LormeNixDevExFocusedColumnChangedEventHandler(object sender, LormeNixDevExFocusedColumnChangedEventArgs e);
    public delegate void LormeNixDevExFocusedNodeChangedEventHandler(object sender, LormeNixDevExFocusedNodeChangedEventArgs e);
    public delegate void LormeNixDevExFocusedRowChangedEventHandler(object sender, LormeNixDevExFocusedRowChangedEventArgs e);
}
