/*
 * Seven page-numbering steps for repeats and groups, valued 0 to 6 by declaration order.
 */
namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    public enum PageNumberingAction
    {
        Repeat,
        NextRepeat,
        EndRepeat,
        GroupRepeat,
        ContinueGroup,
        NextGroupRepeat,
        EndGroupRepeat
    }
}
