namespace LormeNix.ProjectManagement.BusinessEntities
{
    /// <summary>
    /// An entry of the scheduling calendar that can be dragged onto it.
    /// </summary>
    public interface ICalendarDraggable
    {
    }
}
