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
    }
}
