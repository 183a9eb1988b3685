using System;

// What part 020's 3D views hand with a pick: the hit, the grip picked, the point and the object
// dragged; and a pick that takes the first entity hit only (written from their callers; no part
// declares them).
namespace Daldaren.Shared
{
    public partial class UserInput3DInteractionEventArgs
    {
        public UserInput3DInteractionEventArgs()
        {
        }

        public UserInput3DInteractionEventArgs(Primitive3DHitTestDetail hitDetail, int gripPointIndex, Vector3DStruct point, object dragObject)
        {
            HitDetail = hitDetail;
            CurrentPrimitive = hitDetail == null ? null : hitDetail.Primitive;
            GripPointIndex = gripPointIndex;
            Point = point;
            DragObject = dragObject;
        }

        /// <summary>
        /// The hit in the 3D view (its primitive, group and face), or null.
        /// </summary>
        public Primitive3DHitTestDetail HitDetail { get; }

        /// <summary>
        /// The grip picked (-1 for none).
        /// </summary>
        public int GripPointIndex { get; } = -1;

        /// <summary>
        /// The world point of the pick.
        /// </summary>
        public Vector3DStruct Point { get; }

        /// <summary>
        /// The object being dragged, or null.
        /// </summary>
        public object DragObject { get; }
    }

    public partial struct UserInput
    {
        /// <summary>
        /// Whether the pick takes only the first entity hit (not a choice among those under the
        /// cursor).
        /// </summary>
        public bool UseFirstEntityOnly { get; set; }
    }
}
