using Daldaren.Shared;

// In Shared.dll so that a graphical view (ns Daldaren.Interfaces, here) can give its bookmark; the
// namespace is the one its callers import.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A saved view of a job: its name, view type, zoom and camera.
    /// </summary>
    [System.Serializable]
    public class ViewBookmark
    {
        public string BookmarkName { get; set; }

        /// <summary>The entity the view shows (empty for the job itself).</summary>
        public System.Guid ViewedEntityID { get; set; }

        public ViewType ViewType { get; set; }

        public bool BestFit { get; set; }

        public float ZoomScale { get; set; }

        public float CameraUpX { get; set; }

        public float CameraUpY { get; set; }

        public float CameraUpZ { get; set; }

        public float CameraX { get; set; }

        public float CameraY { get; set; }

        public float CameraZ { get; set; }

        public float LookatX { get; set; }

        public float LookatY { get; set; }

        public float LookatZ { get; set; }

        /// <summary>The renderer's type name and the view's name, a line each (3D views).</summary>
        public string ViewInfo { get; set; }
    }
}
