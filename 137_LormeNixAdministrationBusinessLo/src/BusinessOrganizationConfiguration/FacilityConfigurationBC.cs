namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.DAC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

    using Resources = LormeNix.Administration.Resources;

    /// <summary>
    /// Business Class for FacilityConfiguration.
    /// </summary>
    public class FacilityConfigurationBC : RootEntityBC<FacilityConfiguration>
    {
    }
}
