namespace Daldaren.Shared
{
    /// <summary>
    /// The branch of part 020's search-and-view group chooser a model data group is listed under:
    /// the core groups (None), components and connectors, framing members, and the rest.
    /// </summary>
    public enum ModelDataGroupCategory
    {
        None,
        Component,
        Member,
        Other
    }

    public static class ModelDataGroupCategories
    {
        /// <summary>
        /// The category of the group: materials, wall properties and design groups and geometric
        /// properties are core groups; components, connectors and connector assemblies are
        /// components; linear framing, trusses, fabricated items and post top plates are members;
        /// openings, concrete and any other group are other.
        /// </summary>
        public static ModelDataGroupCategory GetCategory(this ModelDataGroup group)
        {
            switch (group)
            {
                case ModelDataGroup.Material:
                case ModelDataGroup.WallProperties:
                case ModelDataGroup.WallDesignGroup:
                case ModelDataGroup.GeometricProperties:
                    return ModelDataGroupCategory.None;
                case ModelDataGroup.Component:
                case ModelDataGroup.CONNECTOR:
                case ModelDataGroup.CONNECTOR_ASSEMBLY:
                    return ModelDataGroupCategory.Component;
                case ModelDataGroup.LinearFraming:
                case ModelDataGroup.RoofTruss:
                case ModelDataGroup.FloorTruss:
                case ModelDataGroup.FabricationItem:
                case ModelDataGroup.AdjustablePostTopPlates:
                    return ModelDataGroupCategory.Member;
                default:
                    return ModelDataGroupCategory.Other;
            }
        }
    }
}
