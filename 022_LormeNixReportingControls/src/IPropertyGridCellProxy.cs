namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Marks an editor that stands for a property grid cell where it is not hosted in one: a
    /// PropertyGridButton inside it tracks the mouse and focus of this control as of its cell.
    /// </summary>
    public interface IPropertyGridCellProxy
    {
    }
}
