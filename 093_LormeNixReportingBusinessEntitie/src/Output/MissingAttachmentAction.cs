/*
 * Whether a missing attachment lets processing continue or makes it fail.
 */
namespace LormeNix.Reporting.BusinessEntities.Output
{
    public enum MissingAttachmentAction
    {
        Continue,
        Fail
    }
}
