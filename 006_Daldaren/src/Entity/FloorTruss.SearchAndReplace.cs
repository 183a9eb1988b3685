// The floor truss as a search-and-replace entity (its file names ISearchAndReplaceEntity, whose
// replacement member part 204's wood wall header calls on its entities).
using Daldaren.Materials;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// Gives the truss the replacement's product for the material its own settings hold (its
        /// webbing); the selection keeps its category. Nothing where the truss has no settings, no
        /// webbing selection, or the replacement no product.
        /// </summary>
        public void ReplaceMaterial(MaterialSelectionBase replacementMaterial)
        {
            if (Properties == null || Properties.WebSelection == null || replacementMaterial == null || replacementMaterial.SelectedInstanceMaterial == null)
                return;
            Properties.WebSelection = DesignMaterialSelection.NewInstance(Properties.WebSelection.ApplicationCategory, Properties.WebSelection, replacementMaterial.SelectedInstanceMaterial);
        }
    }
}
