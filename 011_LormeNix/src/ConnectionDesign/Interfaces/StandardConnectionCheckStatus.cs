/*
 * Uses single result codes, not flags, numbered 0 to 0x13, so they are compared and not combined:
 * 0x01|0x02 gives 0x03, which is FailLoadingConditionDeadLoad.
 */
namespace LormeNix.ConnectionDesign.Interfaces
{
    public enum StandardConnectionCheckStatus
    {
        Passed                                  = 0x00,
        FailFindMatchingLoadingCondition        = 0x01,
        FailLoadingConditionWindSpeed           = 0x02,
        FailLoadingConditionDeadLoad            = 0x03,
        FailLoadingConditionLiveLoad            = 0x04,
        FailConnectionTypeMismatch              = 0x05,
        FailNoSupportedConstructs               = 0x06,
        FailSupportedEntityType                 = 0x07,
        FailSupportedEntityTypeMember           = 0x08,
#region Supported Construct
        FailSupportedSpan                       = 0x09,
        FailSupportingEntityType                = 0x0a,
        FailSupportingEntityTypeMember          = 0x0b,
        FailSupportedHeight                     = 0x0c,
        FailSupportedDataMaterialType           = 0x0d,
        FailSupportingDataMaterialType          = 0x0e,
#endregion
        /// <summary>
        /// This and SupportedHorizontalElementHeightMismatch are aliases, for 5 and 12, so a switch
        /// cannot list both names of a pair as separate cases.
        /// </summary>
        ConnectionTypeMismatch = FailConnectionTypeMismatch,
        SupportedHorizontalElementHeightMismatch = FailSupportedHeight,
        LoadingConditionSkipped = 0x0f,
        /// <summary>
        /// The four Exceeded codes take 0x10 to 0x13, after LoadingConditionSkipped at 0x0f.
        /// </summary>
        ExceededAllowableDownloadBearing = 0x10,
        ExceededAllowableUpliftBearing = 0x11,
        ExceededAllowableLeftLateralBearing = 0x12,
        ExceededAllowableRightLateralBearing = 0x13
    }
}
