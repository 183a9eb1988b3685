/*
 * Base for criteria built from a material property type. The property's field name becomes
 * PropertyName. The display text is used as given, or, when the type marks it as a resource
 * string, looked up as a key in the resource manager once at construction.
 */
using System.Collections.Generic;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Sorting criteria based on material property.
    /// </summary>
    public abstract class PropertySortCriteria : MaterialSortCriteria
    {
        private readonly MaterialPropertyType _materialPropertyType;
        public MaterialPropertyType MaterialPropertyType { get { return _materialPropertyType; } }

        protected PropertySortCriteria(bool isChecked, MaterialPropertyType materialPropertyType, SortDirection sortDirection, IEnumerable<SortDirection> sortDirections) 
            : base(isChecked, materialPropertyType.FieldName, ToDisplayName(materialPropertyType), sortDirection, sortDirections)
        {
            _materialPropertyType = materialPropertyType;
        }

        private static string ToDisplayName(MaterialPropertyType materialPropertyType)
        {
            // ResourceManager.GetString returns null for a key it cannot find, in which case
            // DisplayName is null.
            return materialPropertyType.IsResourceString 
                ? Resource.ResourceManager.GetString(materialPropertyType.DisplayName) 
                : materialPropertyType.DisplayName;
        }
    }
}
