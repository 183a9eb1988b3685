/*
 * Names what an attachment belongs to, numbered from 0.
 */
namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    public enum AttachmentOwnerType
    {
        Project,
        OrderTransaction,
        Structure
    }
}
