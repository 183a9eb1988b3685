/*
 * Describes one plate segment for a wall drawing: its x range, its heights at both ends, its
 * vertical thickness, a tag and a status.
 */
namespace LanvaNor.DrawUtils
{
    public class DrawingPlate
    {
        public enum PlateStatus
        {
            Bottom,
            Normal,
            Gap,
            Gap_Left_End,
            Gap_Right_End,
            /// <summary>
            /// Bottom has the implicit value 0, so NoBearingNoGap and Bottom are the same value and
            /// compare equal.
            /// </summary>
            NoBearingNoGap = 0
        }

        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public double verticalThickness { get; set; }
        public bool isDouble { get; set; }
        public string tag { get; set; }

        public PlateStatus plateStatus;

        /// <summary>
        /// Copies every property and the status field into a new instance.
        /// </summary>
        public DrawingPlate Clone()
        {
            return new DrawingPlate
            {
                isDouble = isDouble,
                verticalThickness = verticalThickness,
                X1 = X1,
                X2 = X2,
                Y1 = Y1,
                Y2 = Y2,
                tag = tag,
                plateStatus = plateStatus
            };
        }
    }
}
