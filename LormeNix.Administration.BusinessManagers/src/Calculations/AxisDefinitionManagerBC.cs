using LormeNix.Administration.BusinessEntities.Calculations;

namespace LormeNix.Administration.BusinessManagers.Calculations
{
    /// <summary>
    /// The rules of a matrix axis definition.
    /// </summary>
    public static class AxisDefinitionManagerBC
    {
        /// <summary>
        /// Whether an axis of the selection type lists entity types (truss, wall and library types,
        /// the application containers and locations, custom entities, sorts, grades, posts and
        /// product lines); the components' totals, product categories, colours and the default
        /// selection do not.
        /// </summary>
        public static bool IsEntityTypeAxis(AxisSelectionType selectionType)
        {
            switch (selectionType)
            {
                case AxisSelectionType.RoofTypes:
                case AxisSelectionType.FloorTypes:
                case AxisSelectionType.WallTypes:
                case AxisSelectionType.ApplicationContainer:
                case AxisSelectionType.ApplicationLocation:
                case AxisSelectionType.CustomEntity:
                case AxisSelectionType.Grade:
                case AxisSelectionType.LIBRARYENTRIES:
                case AxisSelectionType.Post:
                case AxisSelectionType.ProductLine:
                case AxisSelectionType.REGISTERENTRIES:
                case AxisSelectionType.Sort:
                    return true;
                default:
                    return false;
            }
        }
    }
}
