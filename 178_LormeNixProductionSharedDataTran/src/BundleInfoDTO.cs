/*
 * Places one wall panel in a bundle by name, number, row, position in that row, 2D offset and
 * rotation.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class BundleInfoDTO
    {
        public string Name { get; set; }
        public int Number { get; set; }
        public int Row { get; set; }
        public int PositionInRow { get; set; }
        /// <summary>
        /// RotatedAngle and IsRotated are set separately; neither is derived from the other.
        /// </summary>
        public float RotatedAngle { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public bool IsRotated { get; set; }
    }
}
