namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The dialogs with which tracking point changes ask the user (the projects shell's dialog
    /// service, part 182, is one).
    /// </summary>
    public interface ITrackingPointDialogService
    {
    }
}
