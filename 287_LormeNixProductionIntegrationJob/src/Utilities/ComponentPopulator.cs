namespace LormeNix.ProductionIntegration.JobConversionAPI.Utilities
{
    // The names under which the individual item transformer imports the part's populator
    // (LormeNix.ProductionIntegration.JobConversionAPI.ComponentPopulator, which does the work).
    public interface IComponentPopulator : global::LormeNix.ProductionIntegration.JobConversionAPI.IComponentPopulator
    {
    }

    public class ComponentPopulator : global::LormeNix.ProductionIntegration.JobConversionAPI.ComponentPopulator, IComponentPopulator
    {
    }
}
