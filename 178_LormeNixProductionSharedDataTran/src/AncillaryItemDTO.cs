using System;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    /// <summary>
    /// Product kind of a group's items.
    /// </summary>
    public enum ProductType
    {
        RoofTruss,
        FloorTruss,
        Wall
    }

    /// <summary>
    /// An item sent as loose pieces (wood members and metalwork) rather than as a truss or panel.
    /// </summary>
    public class AncillaryItemDTO : ItemDTO
    {
        public ProductType ProductType { get; set; }
        public string Category { get; set; }
        public string ExternalLabel { get; set; }
        public float Weight { get; set; }
        public string UniqueShapeDescriptor { get; set; }
    }

    public class RoofTrussAncillaryItemDTO : AncillaryItemDTO
    {
    }

    public class FloorTrussAncillaryItemDTO : AncillaryItemDTO
    {
    }

    public class WallAncillaryItemDTO : AncillaryItemDTO
    {
    }

    /// <summary>
    /// A metalwork piece (such as a hanger) of an ancillary item, sent once with its count.
    /// </summary>
    public class AncillaryMemberDTO : MemberDTO
    {
        public int Quantity { get; set; }
        public string AncillaryType { get; set; }
    }
}
