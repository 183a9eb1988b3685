/*
 * Data holder for a profile contour operation: reference side, orientation, start and end depths
 * and offsets, contour length, arc count, angle and first arc form. It defines no XML output, and
 * Part.SortOperations treats it as offset 0 since GetOperationOffset does not list it.
 */
namespace LormeNix.Production.Output.Drivers.BVX
{
    public class ProfileContour : Operation
    {
        public ProfileContour() : base()
        {

        }

        /// <summary>
        /// Setters are private, so only code inside this class can assign these values; other
        /// classes can only read them.
        /// </summary>
        public EnumReferenceSide ReferenceSide
        {
            get;
            private set;
        }

        public EnumOrientation Orientation
        {
            get;
            private set;
        }

        public string LengthMeas
        {
            get;
            private set;
        }

        public string StartDepth
        {
            get;
            private set;
        }

        public string StartOffset
        {
            get;
            private set;
        }

        public string OffsetDepth
        {
            get;
            private set;
        }

        public string CenterOffset
        {
            get;
            private set;
        }

        public string EndOffset
        {
            get;
            private set;
        }

        public string EndDepth
        {
            get;
            private set;
        }

        public string ContourLength
        {
            get;
            private set;
        }

        public int ArcQuantity
        {
            get;
            private set;
        }

        public string Angle
        {
            get;
            private set;
        }

        public EnumArcForm FirstArc
        {
            get;
            private set;
        }
    }
}
