/*
 * Defines the visibility test every material filter overrides, plus the include/exclude option.
 */
namespace Daldaren.Materials
{
    public abstract class MaterialSelectionFilterBase
    {
        public enum MaterialFilterOption { Exclude, Include }
        public abstract bool IsMaterialVisible(IInventoryMaterial material);
    }
}
