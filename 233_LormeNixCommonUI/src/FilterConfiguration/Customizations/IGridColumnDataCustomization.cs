namespace LormeNix.Common.UI.FilterConfiguration.Customizations
{
    /// <summary>
    /// Adjusts how a grid column shows and edits its business property (date filters, null
    /// input, editing permissions).
    /// </summary>
    public interface IGridColumnDataCustomization
    {
        void Customize(IBusinessPropertyGridColumnData columnData);
    }
}
