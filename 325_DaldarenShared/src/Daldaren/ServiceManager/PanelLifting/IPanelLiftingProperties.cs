namespace Daldaren.ServiceManager.PanelLifting
{
    /// <summary>
    /// The lifting point settings of a panel (a wood wall's WoodWallLiftingPointProperties, part
    /// 320), as the panel hands them out through IPanelLifting.Properties. Here, below the
    /// settings that implement it.
    /// </summary>
    public interface IPanelLiftingProperties
    {
    }
}
