using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// Whether a dimension measures an angle, as the structure integration (part 185) reads it
    /// through the dimension contract (IDimension, part 323): a dimension entity drawn in the angle
    /// style (its settings'), as it lays out its label.
    /// </summary>
    public static class DimensionContractMembers
    {
        extension(IDimension dimension)
        {
            /// <summary>True for a dimension entity whose style is the angle one.</summary>
            public bool IsAngularDimension
            {
                get
                {
                    DimensionEntity entity = dimension as DimensionEntity;
                    return entity != null && entity.Properties != null && entity.Properties.DimensionStyle == DimensionStyles.Angle;
                }
            }
        }
    }
}
