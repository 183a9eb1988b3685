/*
 * Declares what a line of fasteners on a board exposes: its 3D segment, spacing, seam flag,
 * fastener type, owning board, endpoints and orientation.
 */
using Daldaren.Geometry;

namespace LormeNix.PlugIn.PanelObjects
{
    public interface INailLine
    {

        LineSeg3D Line { get; set; }
        bool OnSeam { get; set; }
        float Spacing { get; set; }
		Point3D StartPoint { get; }
		Point3D EndPoint { get; }
        bool Horizontal { get; }
        bool Vertical { get; }
        string FastenerType { get; set; }
        BoardObj ParentBoard { get; set; }

    }


}
