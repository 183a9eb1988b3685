/*
 * Builds nail lines for sheathing on top of NailLineBase. Each holds a 3D line segment, a spacing
 * and an on-seam flag, and the static builders also set the parent board and fastener type.
 * VerticalSheetNL and HorizontalSheetNL make axis-aligned lines at a fixed depth z from two
 * coordinates.
 */
using Daldaren.Geometry;
using System;

namespace LormeNix.PlugIn.PanelObjects
{
    /// <summary>
    /// Represents an line indicating the position of nails on sheathing
    /// </summary>
    [Serializable]
    public class SheetNail : NailLineBase
    {


        public SheetNail()
        {
            this.Line = new LineSeg3D();
            this.Spacing = 0.0f;
            this.OnSeam = false;
        }

        /// <summary>
        /// The line is wrapped in a new LineSeg3D built from the given one, and OnSeam starts
        /// false.
        /// </summary>
        public SheetNail(LineSeg3D line, float spacing = 0.0f)
        {
            this.Line = new LineSeg3D(line);
            this.Spacing = spacing;
            this.OnSeam = false;
        }

        public SheetNail(Point3D startPt, Point3D endPt, float spacing = 0.0f)
        {
            this.Line = new LineSeg3D(startPt, endPt);
            this.Spacing = spacing;
            this.OnSeam = false;
        }

        /// <summary>
        /// The start is (x, y1, z) and the end is (x, y2, z), in the order given. Spacing is set
        /// after construction because the constructor used leaves it at 0.
        /// </summary>
        public static SheetNail VerticalSheetNL(float x, float y1, float y2, float z, float spacing, BoardObj ParentBoard, string fastenerType, bool onSeam = false)
        {
            Point3D pt1 = new Point3D(x, y1, z);
            Point3D pt2 = new Point3D(x, y2, z);
            SheetNail fn = new SheetNail(new LineSeg3D(pt1, pt2));
            fn.Spacing = spacing;
            fn.OnSeam = onSeam;
            fn.ParentBoard = ParentBoard;
            fn.FastenerType = fastenerType;
            return fn;
        }

        /// <summary>
        /// The horizontal counterpart runs from (x1, y, z) to (x2, y, z), with the same spacing,
        /// seam, parent and fastener settings.
        /// </summary>
        public static SheetNail HorizontalSheetNL(float x1, float x2, float y, float z, float spacing, BoardObj ParentBoard, string fastenerType, bool onSeam = false)
        {
            Point3D pt1 = new Point3D(x1, y, z);
            Point3D pt2 = new Point3D(x2, y, z);
            SheetNail fn = new SheetNail(new LineSeg3D(pt1, pt2));
            fn.Spacing = spacing;
            fn.OnSeam = onSeam;
            fn.ParentBoard = ParentBoard;
            fn.FastenerType = fastenerType;
            return fn;
        }
    }
}
