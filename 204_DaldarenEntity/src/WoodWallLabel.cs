/*
 * A label that adds a framing direction to the base label and, when its settings enable it, draws
 * arrowheads inside the label's rotated bounds. The direction is saved in undo/redo mementos as
 * one extra slot after the base data, and it is carried over by both copy paths. To draw, it takes
 * the base drawing buffer, pulls the bounding box in on its top and bottom sides, extends it at
 * the arrow ends, and builds arrowhead lines at 45 degrees to the box edges. Those lines are added
 * to the buffer's first group with the label's mask and color mask.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
  [Serializable]
	public class WoodWallLabel : Label
	{
		public enum ArrowDirection
		{
			PointingRight,
			PointingLeft,
			PointingInwards,
			PointingOutwards,
		}

    public override LormeNix.Persistence.Utilities.UndoRedoMemento GetData()
    {
      LormeNix.Persistence.Utilities.UndoRedoMemento memento = base.GetData();
      // GrowStateDataBy returns the index of the new slot, which lies after everything the base
      // stored.
      int pos = memento.GrowStateDataBy(1);
      memento.StateData[pos] = framingArrowDirection;
      return memento;
    }

    public override void SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento)
    {
      base.SetData(memento);
      // The direction is read from the last slot, which matches GetData appending it after the
      // base data.
      framingArrowDirection = (ArrowDirection) (memento.StateData[memento.StateData.Length - 1]);
    }

    public ArrowDirection FramingArrowDirection
    {
      get { return framingArrowDirection; }
      set { framingArrowDirection = value; }
    }

    public bool DoFramingDirectionArrows
    {
      get
      {
        // Settings of any other type, or none, turn the arrows off.
        WoodWallLabelSettings label = this.LabelSettings as WoodWallLabelSettings;
        if (label == null)
          return false;
        return label.DoFramingDirectionArrow;
      }
    }
    #region Public Methods

		public WoodWallLabel (
      Label				srcLabel,
      IEntityLabel		association,
      IJob				job,
      ArrowDirection      arrowDir) : base (srcLabel, association, job)
		{
      framingArrowDirection = arrowDir;
		}

		protected WoodWallLabel (
      WoodWallLabel		srcLabel,
      IEntityLabel	association,
      IJob			job)
			: base ((Label)srcLabel, association, job)
		{
      // A null source keeps the default direction, PointingLeft.
      if (srcLabel != null)
      {
        framingArrowDirection = srcLabel.framingArrowDirection;
      }
		}

    public override DrawingBuffer GetDrawingBuffer(Daldaren.Shared.ViewType viewType, DrawingBufferArgs args)
    {
      DrawingBuffer buffer = base.GetDrawingBuffer(viewType, args);
      if (DoFramingDirectionArrows)
      {
        GroupPrimitive mainGroup = buffer.FirstGroup;
        // If the buffer has no first group, the label is returned without arrows.
        if (mainGroup != null)
        {
          List<Line> lines = new List<Line>();
          Polygon4 boundinBox = new Polygon4(rotatedWorldBounds);
          boundinBox.ExtendSide(-0.03f, Polygon4.SideType.End); // 3 cm extension along the top and bottom, used to move lines outward.
          boundinBox.ExtendSide(-0.03f, Polygon4.SideType.Start); // 3 cm extension along the top and bottom, used to move lines outward.
          switch (FramingArrowDirection)
          {
            // The start end is lengthened by 0.07. Lines from corners 0 and 3, each turned 45
            // degrees from the edge between those corners, meet at the arrow tip, and both corners
            // are joined to that tip.
            case ArrowDirection.PointingLeft:
            case ArrowDirection.PointingOutwards:
              boundinBox.ExtendEnd(0.07f, Polygon4.EndType.Start);// 7 cm extension along the sides
              LineEq upLineToMoveRight = new LineEq(boundinBox[0], (float)(boundinBox[3].Angle(boundinBox[0]) - Math.PI / 4.0));
              LineEq downLineToMoveRight = new LineEq(boundinBox[3], (float)(boundinBox[0].Angle(boundinBox[3]) + Math.PI / 4.0));
              FPoint topRightArrowPoint = upLineToMoveRight.Intersect(downLineToMoveRight);
              System.Drawing.PointF RightArrowPoint = new PointF(topRightArrowPoint.X, topRightArrowPoint.Y);
              lines.Add(new Line(Mask, new PointF(boundinBox[3].X, boundinBox[3].Y), RightArrowPoint));
              lines.Add(new Line(Mask, new PointF(boundinBox[0].X, boundinBox[0].Y), RightArrowPoint));
              // PointingLeft stops here; PointingOutwards jumps on to the PointingRight case, so
              // it gets a second arrowhead at the other end.
              if (FramingArrowDirection != ArrowDirection.PointingOutwards)
                break;
              goto case ArrowDirection.PointingRight;
            case ArrowDirection.PointingRight:
              // Builds the same shape at the opposite end, from corners 1 and 2, after lengthening
              // that end by 0.07.
              boundinBox.ExtendEnd(0.07f, Polygon4.EndType.End);// 7 cm extension along the sides
              LineEq upLineToMoveLeft = new LineEq(boundinBox[2], (float)(boundinBox[1].Angle(boundinBox[2]) - Math.PI / 4.0));
              LineEq downLineToMoveLeft = new LineEq(boundinBox[1], (float)(boundinBox[2].Angle(boundinBox[1]) + Math.PI / 4.0));
              FPoint topLEftArrowPoint = upLineToMoveLeft.Intersect(downLineToMoveLeft);
              System.Drawing.PointF leftArrowPoint = new PointF(topLEftArrowPoint.X, topLEftArrowPoint.Y);
              lines.Add(new Line(Mask, new PointF(boundinBox[2].X, boundinBox[2].Y), leftArrowPoint));
              lines.Add(new Line(Mask, new PointF(boundinBox[1].X, boundinBox[1].Y), leftArrowPoint));
              break;
            case ArrowDirection.PointingInwards:
              // Two arrowheads, each made of two lines, pointing at the midpoints of the start and end sides.
              boundinBox.ExtendEnd(0.07f, Polygon4.EndType.Start); // 7 cm extension along the sides
              boundinBox.ExtendEnd(0.07f, Polygon4.EndType.End);// 7 cm extension along the sides
              // The two long sides, 0 to 1 and 3 to 2, are where each arrowhead's 45-degree lines
              // from a side midpoint are cut off.
              LineEq leftSideLine = new LineEq(boundinBox[0], boundinBox[1]);
              LineEq rightSideLine = new LineEq(boundinBox[3], boundinBox[2]);
              LineSeg startSide = new LineSeg(boundinBox[0], boundinBox[3]);
              FPoint midPointOfStartSide = startSide.MidPoint;
              LineEq upLineToMoveStart = new LineEq(midPointOfStartSide, (float)(boundinBox[0].Angle(boundinBox[3]) + Math.PI / 4.0));
              LineEq downLineToMoveStart = new LineEq(midPointOfStartSide, (float)(boundinBox[3].Angle(boundinBox[0]) - Math.PI / 4.0));
              FPoint startUpIntersectPoint = upLineToMoveStart.Intersect(leftSideLine);
              FPoint startDownIntersectPoint = downLineToMoveStart.Intersect(rightSideLine);
              PointF genericStartArrowPoint = new PointF(midPointOfStartSide.X, midPointOfStartSide.Y);
              lines.Add(new Line(Mask, new PointF(startUpIntersectPoint.X, startUpIntersectPoint.Y), genericStartArrowPoint));// first arrowhead
              lines.Add(new Line(Mask, new PointF(startDownIntersectPoint.X, startDownIntersectPoint.Y), genericStartArrowPoint));// first arrowhead
              LineSeg topSide = new LineSeg(boundinBox[1], boundinBox[2]);
              FPoint midPointOfTopSide = topSide.MidPoint;
              LineEq downLineToMoveEnd = new LineEq(midPointOfTopSide, (float)(boundinBox[2].Angle(boundinBox[1]) - Math.PI / 4.0));
              LineEq upLineToMoveEnd = new LineEq(midPointOfTopSide, (float)(boundinBox[1].Angle(boundinBox[2]) + Math.PI / 4.0));
              PointF genericEndArrowPoint = new PointF(midPointOfTopSide.X, midPointOfTopSide.Y);
              // The two intersection variables are reused here for the second arrowhead's base
              // points.
              startUpIntersectPoint = downLineToMoveEnd.Intersect(leftSideLine);
              startDownIntersectPoint = upLineToMoveEnd.Intersect(rightSideLine);
              lines.Add(new Line(Mask, new PointF(startUpIntersectPoint.X, startUpIntersectPoint.Y), genericEndArrowPoint));// 2nd arrow in
              lines.Add(new Line(Mask, new PointF(startDownIntersectPoint.X, startDownIntersectPoint.Y), genericEndArrowPoint));// 2nd arrow in
              break;
            default:
              break;
          }
          // The label's color mask is applied to each line before it joins the main group.
          foreach (Line line in lines)
          {
            line.ColorMask = ColorMask;
            mainGroup.Primitives.Add(line);
          }
        }
      }
      return buffer;
    }
    
     public override ILabel CreateCopy(IEntityLabel association)
		{
			// Copies through the public constructor and passes the current direction along.
			return new WoodWallLabel(this, association, ContainingJob, FramingArrowDirection);
		}

    #endregion

    #region Serialization Constructor

    /// <summary>
    /// This constructor relies only on the base deserialization and sets no direction itself, so
    /// the field starts from its initializer.
    /// </summary>
    WoodWallLabel(
       System.Runtime.Serialization.SerializationInfo info,
       System.Runtime.Serialization.StreamingContext context)
       : base(info, context)
		{
		}

		#endregion

		#region Private Data

    /// <summary>
    /// Labels start with PointingLeft unless a constructor or SetData changes it.
    /// </summary>
    ArrowDirection framingArrowDirection = ArrowDirection.PointingLeft;

		#endregion
	}
}
