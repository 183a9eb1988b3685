using System;
using Daldaren.Materials;

namespace Daldaren.Shared.Properties.OpenJoist
{
    /// <summary>
    /// The materials of joists that are not open joists: open joists (Barrette's) are left out.
    /// </summary>
    public static class OpenJoistHelper
    {
        public static MaterialSelectionFilterBase GetOpenJoistMaterialFitler()
        {
            return new MaterialManufacturerSelectionFilter(new Guid[] { MaterialManufacturers.BarretteID }, MaterialSelectionFilterBase.MaterialFilterOption.Exclude);
        }
    }
}
