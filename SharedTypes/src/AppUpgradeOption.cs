namespace SharedTypes
{
    /// <summary>
    /// How an application upgrade is offered with a scheme; read only together with
    /// SchemeFactors.UpgradeOptionSpecified.
    /// </summary>
    public enum AppUpgradeOption
    {
    }
}
