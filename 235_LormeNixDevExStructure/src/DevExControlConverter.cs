using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTab;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Extension shorthands so DevExpress grid and tab objects can be wrapped with a fluent ToLormeNix
    /// call; each returns the wrapper the object was created with, or null.
    /// </summary>
    internal static class DevExControlConverter
    {
        internal static LormeNixDevExGridView ToLormeNix(this BaseView toWrap)
        {
            return LormeNixDevExGridView.ToLormeNix(toWrap);
        }

        internal static LormeNixDevExGridColumn ToLormeNix(this GridColumn toWrap)
        {
            return LormeNixDevExGridColumn.ToLormeNix(toWrap);
        }

        internal static LormeNixDevExGridControl ToLormeNix(this GridControl toWrap)
        {
            return LormeNixDevExGridControl.ToLormeNix(toWrap);
        }

        internal static LormeNixDevExXtraTabPage ToLormeNix(this XtraTabPage toWrap)
        {
            return LormeNixDevExXtraTabPage.ToLormeNix(toWrap);
        }
    }
}
