/*
 * Heel check results: HST_OK is 0, then left, right and both inadequate are 1 to 3.
 */
namespace LormeNix.Serialization.Truss
{
    ///////////////////////////////////////////////////////////
    // Heel status enumerator
    public enum HeelStatus
    {
        HST_OK = 0, HST_LFT_INADEQUATE, HST_RHT_INADEQUATE, HST_BTH_INADEQUATE
    }
}
