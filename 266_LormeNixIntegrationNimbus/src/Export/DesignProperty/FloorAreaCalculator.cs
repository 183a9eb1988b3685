/*
 * Adds up the floor area of groups and writes the converted total to a design-property adapter.
 * TrySum adds the Area of each group that is an IFloorContainer and ignores all other groups.
 * SetTotal converts the sum once, so it must come after the TrySum calls.
 */
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.Nimbus.Export.DesignSummary;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.Integration.Nimbus.Utilities;

namespace LormeNix.Integration.Nimbus.Export.DesignProperty
{
    public class FloorAreaCalculator : IGroupDesignPropertyCalculator
    {
        private readonly ExportAreaConverter _areaConverter;
        /// <summary>
        /// Running sum in internal units, starting at zero. If no floor container was seen,
        /// SetTotal converts 0.
        /// </summary>
        private float _totalArea;
        
        public FloorAreaCalculator()
        {
            _areaConverter = new ExportAreaConverter();
        }
        public void TrySum(IGroup entity)
        {
            if (entity is IFloorContainer floorContainer)
            {
                _totalArea += floorContainer.Area;
            }
        }

        public void SetTotal(ModelDesignPropertyAdapter designPropertyAdapter)
        {
            designPropertyAdapter.FloorArea = _areaConverter.ConvertToExportArea(_totalArea);
        }
    }
}
