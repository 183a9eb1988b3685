/*
 * Holds a saw line as a start point and an end point. The one-argument constructor leaves EndPoint
 * null, and the parameterless one leaves both null.
 */
namespace LormeNix.PlugIn.PanelObjects
{
    public class SawLineObj
    {
        public Point3DObj StartPoint { get; set; }
        public Point3DObj EndPoint { get; set; }
        #region Constructors

        public SawLineObj() { }
        public SawLineObj(Point3DObj startPt, Point3DObj endPt = null)
        {
            this.StartPoint = startPt;
            this.EndPoint = endPt;
        }

        #endregion /Constructors
    }
}
