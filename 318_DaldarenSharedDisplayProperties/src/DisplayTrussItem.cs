/*
 * Bundles the data for one truss drawn in the design studio. It holds the truss object, its attic
 * profile, a reference edge and the drawing primitives, and it measures how close a point is to
 * the truss by using that edge.
 */
using Daldaren.Geometry;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Creates a display truss in the design studio
    /// </summary>
    public class DisplayTrussItem
    {
        /// <summary>
        /// Typed as object, so any truss representation can be stored; callers must cast it back
        /// themselves.
        /// </summary>
        private object _truss;
        private AtticTrussProfile _atticTrussProfile;
        private LineSeg _trussReferenceEdge;

        private PrimitiveBuffer _primitives;

        public object TrussObject
        {
            get { return _truss; }
        }

        public AtticTrussProfile AtticTrussProfile
        {
            get { return _atticTrussProfile; }
        }

        public LineSeg TrussReferenceEdge
        {
            get { return _trussReferenceEdge; }
        }

        public PrimitiveBuffer Primitives
        {
            get { return _primitives; }
        }

        /// <summary>
        /// Stores each argument by reference, with no null checks or copying.
        /// </summary>
        public DisplayTrussItem(object truss, AtticTrussProfile atticTrussProfile, LineSeg trussReferenceEdge, PrimitiveBuffer primitives)
        {
            this._truss = truss;
            this._atticTrussProfile = atticTrussProfile;
            this._trussReferenceEdge = trussReferenceEdge;
            this._primitives = primitives;
        }

        /// <summary>
        /// Returns the squared distance from point to the reference edge. Squared distances sort in
        /// the same order as real distances, so the nearest item can be found without taking a
        /// square root.
        /// </summary>
        public float DistanceSquared(FPoint point)
        {
            return _trussReferenceEdge.DistanceSq(point);
        }
    }
}
