using LormeNix.Infrastructure.BC;


namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.BC                     
{
    public class BusConfigurationBCFactory : BaseBCFactory
    {
    }
}
