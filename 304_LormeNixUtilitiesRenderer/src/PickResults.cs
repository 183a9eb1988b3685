using System.Collections.Generic;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// The pick ray (in scene space) and every mesh hit found along it.
    /// </summary>
    public class PickResults
    {
        private readonly Vector3 rayPosition;
        private readonly Vector3 rayDirection;
        private readonly List<HitTestResult> allHitTests = new List<HitTestResult>();

        public PickResults(Vector3 rayPosition, Vector3 rayDirection)
        {
            this.rayPosition = rayPosition;
            this.rayDirection = rayDirection;
        }

        public Vector3 RayPosition { get { return rayPosition; } }

        public Vector3 RayDirection { get { return rayDirection; } }

        public List<HitTestResult> AllHitTests { get { return allHitTests; } }
    }
}
