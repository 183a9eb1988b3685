/*
 * Source applications; ManagementApp aliases Management, both 0, so Structure is 1.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public enum SenderApplication
    {
        Management,
        ManagementApp = Management,
        Structure,
        MBA,
        PCL,
        DirectFileImport,
        Pamir,
        Ehx
    }
}
