namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// What a shear panel is used as; the values are those of the catalogue's ShearPanelUseType.
    /// </summary>
    public enum UseTypeEnum
    {
        None,
        HFXSBracFrame,
        HFXPanel,
        HFXPanelPortal,
        HFXBalloonPanel,
        HFXSPanel,
        HFXSBalloonPanel,
        // The use kinds the shear panels of part 328 name: a solid, line or outback panel, a
        // panel of a moment frame, and shear panels in general.
        Solid,
        Line,
        Outback,
        ShearPanel,
        ShearPanels,
    }
}
