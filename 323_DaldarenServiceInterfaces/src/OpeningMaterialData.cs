namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The kind of opening a material report row stands for. Written from its callers (part 204's
    /// openings and custom component rough openings).
    /// </summary>
    public enum OpeningMemberCategory
    {
        Door,
        Window,
        Doors,
        Windows,
        Custom
    }

    /// <summary>
    /// What an opening reports in the material lists: its label, size, header and framing counts.
    /// Written from its callers (part 204's openings fill it, the panel reports read it).
    /// </summary>
    public class OpeningMaterialData
    {
        public string OpeningLabel { get; set; }

        /// <summary>
        /// The label of the component holding the opening, for an opening inside one.
        /// </summary>
        public string OpeningParentLabel { get; set; }

        public int Quantity { get; set; }

        public string HeaderLabel { get; set; }

        public string HeaderMaterial { get; set; }

        public int HeaderPlies { get; set; }

        public FabricationType FabricationType { get; set; }

        public bool IsHeaderInUpPosition { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public float HeaderHeight { get; set; }

        public string KingStudQuantity { get; set; }

        public string TrimmerQuantity { get; set; }

        public string DoorSwing { get; set; }

        public OpeningMemberCategory OpeningType { get; set; }
    }
}
