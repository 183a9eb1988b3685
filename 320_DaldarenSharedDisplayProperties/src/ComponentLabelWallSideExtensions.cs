namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The face of the wall a wall component's label goes on (part 204's sheet zones and strip
    /// bracing place their labels by it).
    /// </summary>
    public static class ComponentLabelWallSideExtensions
    {
        /// <summary>
        /// The wall face a component's label is put on, from the label settings' side and the face
        /// the component is placed against: inside is the component's own face, outside the face
        /// opposite it; the exterior, the left and the top are the wall's primary face (the left
        /// looking from the wall's start to its end). A component placed by default is taken as
        /// on the primary face.
        /// </summary>
        public static CommonWallProperties.WallSide CalculateLabelSide(this ComponentLabelWallSide labelSide, ComponentPlacementReferenceSide placementSide)
        {
            CommonWallProperties.WallSide componentSide = placementSide == ComponentPlacementReferenceSide.Secondary
                ? CommonWallProperties.WallSide.Secondary
                : CommonWallProperties.WallSide.Primary;
            switch (labelSide)
            {
                case ComponentLabelWallSide.Inside:
                    return componentSide;
                case ComponentLabelWallSide.Outside:
                    return componentSide == CommonWallProperties.WallSide.Primary
                        ? CommonWallProperties.WallSide.Secondary
                        : CommonWallProperties.WallSide.Primary;
                default:
                    return CommonWallProperties.WallSide.Primary;
            }
        }
    }
}
