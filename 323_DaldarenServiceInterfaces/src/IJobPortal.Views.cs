namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobPortal
    {
        /// <summary>
        /// A new router of the job, for a view about to be opened (part 020's 3D view commands).
        /// </summary>
        Daldaren.Interfaces.IViewRouter NewViewRouter();

        /// <summary>
        /// Whether the selected entities can be drawn in the view type (part 020's zoom to the
        /// selection).
        /// </summary>
        bool SelectedHasValidViewForDrawing(Daldaren.Shared.ViewType viewType);
    }
}
