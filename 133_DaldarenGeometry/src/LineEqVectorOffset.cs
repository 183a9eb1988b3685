namespace Daldaren.Geometry
{
    public partial class LineEq
    {
        /// <summary>
        /// The signed distance of the point from the line along the normal vector (A, B): the
        /// distance ParallelVectorDis moves the line to pass through it.
        /// </summary>
        public float fVecOffset(FPoint point)
        {
            return Evaluate(point) / (float)System.Math.Sqrt(A * A + B * B);
        }
    }
}
