/*
 * Stores a plane as a point and a normal, and accepts a triangle only when its normal matches per
 * IFCConstants.VectorsEquivalent and each vertex lies within IFCConstants.DetailThreshold of the
 * plane.
 */
using Daldaren.Shared;

namespace IFCAdapter.Import {
    public struct IFCImportPlane {
		private Vector3DStruct point;
		private Vector3DStruct normal;

		public IFCImportPlane (Vector3DStruct point, Vector3DStruct normal) {
			this.point = point;
			this.normal = normal;
		}

		private bool IsVectorOnPlane (Vector3DStruct vector) {
			Vector3DStruct difference = vector - point;
			return System.Math.Abs(difference.Dot(normal)) < IFCConstants.DetailThreshold;
		}

		public bool IsTriangleOnPlane (IFCImportTriangle triangle) {
			if (!IFCConstants.VectorsEquivalent(normal, triangle.Normal)) {
				return false;
			}

			for (int i = 0; i < 3; i++) {
				if (!IsVectorOnPlane(triangle.Vertices[i])) {
					return false;
				}
			}

			return true;
		}
	}
}
