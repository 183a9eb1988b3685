/*
 * Change-tracking contract with a HasChanges flag and an AcceptChanges method that returns a bool.
 */
namespace LormeNix.Projects.UI.Projects
{
    public interface ITractProject
    {
        bool HasChanges { get; set; }

        bool AcceptChanges();
    }
}
