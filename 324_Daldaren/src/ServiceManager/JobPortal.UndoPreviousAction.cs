namespace Daldaren.ServiceManager
{
    // The job portal's member that part 324's dado cut handler sets (IJobPortalEx.UndoPreviousAction).
    public partial class JobPortal
    {
        /// <summary>
        /// Set where a change was refused after it was made: the change is to be undone.
        /// </summary>
        public bool UndoPreviousAction { get; set; }
    }
}
