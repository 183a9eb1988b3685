namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// The building codes of a hanger design (HangerDesignOptions.BuildingCode) that the TPI thickness
    /// rule tells apart; each range runs from its first to its last name.
    /// </summary>
    public enum BuildCode
    {
        LormeNixUS_NDS_05,
        LormeNixUS_NDS_15,
        LormeNixUS_NDS_18,
        LormeNixUS_NDS_A18,
        LormeNixUS_CM_05,
        LormeNixUS_CM_15,
        LormeNixUS_CM_18,
        LormeNixUS_CM_1131,
        LormeNixUS_NDS_05_456,
        LormeNixUS_NDS_A18_456,
        LormeNixBC,
        LormeNixBC_CM_1131
    }
}
