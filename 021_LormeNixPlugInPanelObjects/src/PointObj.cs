/*
 * Plain 2D and 3D point holders with float coordinates; Point3DObj extends PointObj with Z. The
 * parameterless constructors leave every coordinate at 0.
 */
using System.Diagnostics;
namespace LormeNix.PlugIn.PanelObjects
{
    [System.Serializable]
    [DebuggerDisplay("({X}, {Y})")]
    public class PointObj
    {
        public float X { get; set; }
        public float Y { get; set; }
        #region Constructors

        public PointObj() { }
        public PointObj(float _X, float _Y)
        {
            X = _X;
            Y = _Y;
        }

        #endregion /Constructors

    }
}
namespace LormeNix.PlugIn.PanelObjects
{
    /// <summary>
    /// Inherits X and Y, so a Point3DObj can be passed wherever a PointObj is expected.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("({X}, {Y}, {Z})")]
    public class Point3DObj : PointObj
    {
        public float Z { get; set; }
        #region Constructors

        public Point3DObj() { }
        public Point3DObj(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        #endregion /Constructors

    }
}
