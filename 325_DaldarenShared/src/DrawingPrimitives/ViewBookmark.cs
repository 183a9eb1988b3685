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

        public ViewBookmark()
        {
            ViewSignX = 1;
            ViewSignY = 1;
        }

        /// <summary>
        /// A copy of the bookmark (its switches copied too, so the copy keeps their states).
        /// </summary>
        public ViewBookmark(ViewBookmark source)
        {
            if (source == null)
                throw new System.ArgumentNullException(nameof(source));
            BookmarkName = source.BookmarkName;
            ViewedEntityID = source.ViewedEntityID;
            ViewType = source.ViewType;
            BestFit = source.BestFit;
            ZoomScale = source.ZoomScale;
            CameraUpX = source.CameraUpX;
            CameraUpY = source.CameraUpY;
            CameraUpZ = source.CameraUpZ;
            CameraX = source.CameraX;
            CameraY = source.CameraY;
            CameraZ = source.CameraZ;
            LookatX = source.LookatX;
            LookatY = source.LookatY;
            LookatZ = source.LookatZ;
            ViewInfo = source.ViewInfo;
            ViewSubID = source.ViewSubID;
            ViewRotation = source.ViewRotation;
            ViewSignX = source.ViewSignX;
            ViewSignY = source.ViewSignY;
            VisibilityCollection = source.VisibilityCollection == null ? null : SwitchInfoCollection.Copy(source.VisibilityCollection);
        }

        /// <summary>
        /// A view's own detail of what it shows (a 3D view: its ViewState3D drawing options).
        /// </summary>
        public int ViewSubID { get; set; }

        /// <summary>
        /// The visibility switches the view had (null: the view's current ones stay).
        /// </summary>
        public SwitchInfoCollection VisibilityCollection { get; set; }

        /// <summary>
        /// A flat view's turn of the drawing (degrees, as Graphics.RotateTransform takes it).
        /// </summary>
        public float ViewRotation { get; set; }

        /// <summary>
        /// A flat view's mirroring along X and Y (1, or -1 for a mirrored axis).
        /// </summary>
        public float ViewSignX { get; set; }

        public float ViewSignY { get; set; }

        /// <summary>
        /// True for a bookmark of a 3D view (which names its renderer in ViewInfo).
        /// </summary>
        public bool IsProjectionView
        {
            get { return !string.IsNullOrEmpty(ViewInfo); }
        }

        /// <summary>
        /// The point the view looks at (a flat view: the centre of what it shows).
        /// </summary>
        public void SetLookAt(float x, float y, float z)
        {
            LookatX = x;
            LookatY = y;
            LookatZ = z;
        }
    }
}
