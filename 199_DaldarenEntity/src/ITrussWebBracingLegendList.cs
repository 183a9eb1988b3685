/*
 * Exposes a bracing legend material list: its display properties, a read-only snapshot of its
 * rows, and Update, which replaces rows and properties in one call.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// Summary description for ITrussWebBracingLegendList.
    /// </summary>
    public interface ITrussWebBracingLegendList : IMaterialList, IPlanViewMaterialList
    {
        MaterialListProperties Properties { get; set; }
        ITrussWebBracingLegendData[] BracingLegendData { get; }
        void Update(ITrussWebBracingLegendData[] legendData, MaterialListProperties props);
    }
}
