/*
 * Adds up the areas of entity items that are roof planes and stores the converted total in the
 * adapter's RoofArea. Each TrySum call adds one roof plane's Area and skips every other item.
 * SetTotal converts the accumulated float once, so it reflects only earlier TrySum calls.
 */
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.Nimbus.Export.DesignSummary;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.Integration.Nimbus.Utilities;

namespace LormeNix.Integration.Nimbus.Export.DesignProperty
{
    public class RoofAreaDesignPropertyCalculator : IEntityItemDesignPropertyCalculator
    {
        private readonly ExportAreaConverter _areaConverter;
        private float _totalArea;

        public RoofAreaDesignPropertyCalculator()
        {
            _areaConverter = new ExportAreaConverter();
        }

        public void TrySum(IEntityItem entity)
        {
            if (entity is IRoofPlane roofPlane)
            {
                _totalArea += roofPlane.Area;
            }
        }

        public void SetTotal(ModelDesignPropertyAdapter designPropertyAdapter)
        {
            designPropertyAdapter.RoofArea = _areaConverter.ConvertToExportArea(_totalArea);
        }
    }
}
