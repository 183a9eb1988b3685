namespace Daldaren.Entity
{
    // A wall member's fabrication as the framing model export (part 185) reads it off the member.
    public partial interface IWoodWallMember
    {
        /// <summary>
        /// Whether the member is fabricated (made in the shop with its wall) or framed in the field.
        /// </summary>
        Daldaren.ServiceInterfaces.FabricatedType GetFabricatedType();
    }

    public partial class WoodWallMember
    {
        /// <summary>
        /// A member is made where its wall is: a member of a shop-built wall is fabricated, one of a
        /// field-framed wall is framed in the field. A wall whose fabrication is not set counts as
        /// shop built (as the export reads a wall's own fabrication), and so does a member that is
        /// in no wall.
        /// </summary>
        public Daldaren.ServiceInterfaces.FabricatedType GetFabricatedType()
        {
            IWall wall = ParentWall;
            if (wall == null
                || wall.WallFabricationType == Daldaren.ServiceInterfaces.FabricationType.ShopBuilt
                || wall.WallFabricationType == Daldaren.ServiceInterfaces.FabricationType.Undefined)
            {
                return Daldaren.ServiceInterfaces.FabricatedType.Fabricated;
            }

            return Daldaren.ServiceInterfaces.FabricatedType.FieldFramed;
        }
    }
}
