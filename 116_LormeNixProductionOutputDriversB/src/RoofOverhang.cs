/*
 * Settable data holder for a roof overhang operation: side and direction, orientation, measures
 * and angles as strings, and two bool switches; it defines no serialization.
 */
namespace LormeNix.Production.Output.Drivers.BVX
{
    public class RoofOverhang : Operation
    {
        public RoofOverhang() : base()
        {

        }

        public EnumReferenceSide ReferenceSide
        {
            get;
            set;
        }

        /// <summary>
        /// Typed with the reference-side enum rather than EnumOrientation, so it takes the same
        /// values as ReferenceSide.
        /// </summary>
        public EnumReferenceSide Direction
        {
            get;
            set;
        }

        public EnumOrientation Orientation
        {
            get;
            set;
        }

        /// <summary>
        /// Not used as a sort key: Part.GetOperationOffset returns 0 for this type.
        /// </summary>
        public string LengthMeas
        {
            get;
            set;
        }

        public string Height
        {
            get;
            set;
        }

        public string Bevel
        {
            get;
            set;
        }

        public string Angle
        {
            get;
            set;
        }

        public string SetAngle
        {
            get;
            set;
        }

        public string HeelHeight
        {
            get;
            set;
        }

        public string Overhang
        {
            get;
            set;
        }

        public bool CutIn
        {
            get;
            set;
        }

        public bool PreCut
        {
            get;
            set;
        }
    }
}
