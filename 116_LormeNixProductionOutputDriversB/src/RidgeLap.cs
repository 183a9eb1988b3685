/*
 * Plain data holder for a ridge lap operation, combining enum-typed side and orientations with
 * string measures and a drill diameter; it has no XML output of its own.
 */
namespace LormeNix.Production.Output.Drivers.BVX
{
    public class RidgeLap : Operation
    {
        public RidgeLap() : base()
        {

        }

        public EnumReferenceSide ReferenceSide
        {
            get;
            set;
        }

        /// <summary>
        /// GetOperationOffset in Part does not read this, so ridge laps sort at offset 0.
        /// </summary>
        public string LengthMeas
        {
            get;
            set;
        }

        public EnumOrientation RidgeOrientation
        {
            get;
            set;
        }

        public EnumOrientation LapOrientation
        {
            get;
            set;
        }

        public string HeightOppositeSide
        {
            get;
            set;
        }

        public string Bevel
        {
            get;
            set;
        }

        public string BevelOppositeSide
        {
            get;
            set;
        }

        public string BackCut
        {
            get;
            set;
        }

        public string DrillDiam
        {
            get;
            set;
        }
    }
}
