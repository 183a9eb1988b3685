using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The engineering properties of every material class for one design standard, each read
    /// through the provider of its class.
    /// </summary>
    public interface IEngineeringProperties
    {
        bool UsingSnapShotMode { get; set; }

        int DesignCode { get; }

        void RefreshSnapShot();

        IBasicProvider GetProvider(MaterialClassType materialClassType);

        IDesignValues GetDesignValues(IMaterial mat);

        ILumberProperties GetLumberProperties(IMemberMaterial mat);

        ISheetModelingProperties GetSheetModelingProperties(ISheet mat);

        IMaxReactionsAndLoadValues GetMaxReactionAndLoadValues(IMaterial mat);

        IWallBracingAssemblyMaxLoad GetWallBracingMaxLoadAndLoadValues(IWallBracingAssembly mat);

        IHingePlateProperties GetHingePlateProperties(IHingePlate mat);

        IIShapeEWPProperties GetIShapeEWPProperties(IIShapeEWP mat);

        IRectangularShapeEWPProperties GetRectangularShapeEWPProperties(IRectangularEWP mat);
    }
}
