namespace Daldaren.Interfaces
{
    public partial interface IViewRouter
    {
        /// <summary>
        /// The router of the view that is current on this router's job (the one the job's commands
        /// and menus go to); null while no view of the job is current. Part 020's views and main
        /// frame compare it with their own router before activating theirs.
        /// </summary>
        IViewRouter CurrentView { get; }
    }
}
