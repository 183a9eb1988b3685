/*
 * Describes an attic outline as five point lists (outer top and bottom, room top and bottom, and
 * Accidents), plus two nullable material IDs and a collar-tie butt-cut value. The full constructor
 * stores the list references it receives. The parameterless constructor leaves the lists null, so
 * check them for null before iterating.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss {
  public sealed class AtticInfo {
    public List<Point2D> OuterTop { get; set; }

    public List<Point2D> OuterBottom { get; set; }

    public List<Point2D> RoomTop { get; set; }

    public List<Point2D> RoomBottom { get; set; }

    public List<Point2D> Accidents { get; set; }

    public Guid? TopMaterialID { get; set; }

    public float? CollarTieButtCut { get; set; }

    public Guid? BottomMaterialID { get; set; }

    public AtticInfo() { }
    public AtticInfo(List<Point2D> outerTop, List<Point2D> outerBottom, List<Point2D> roomTop, List<Point2D> roomBottom, List<Point2D> accidents, Guid? topMaterialID, float? collarTieButtCut, Guid? bottomMaterialID) {
      OuterTop = outerTop;
      OuterBottom = outerBottom;
      RoomTop = roomTop;
      RoomBottom = roomBottom;
      Accidents = accidents;
      TopMaterialID = topMaterialID;
      CollarTieButtCut = collarTieButtCut;
      BottomMaterialID = bottomMaterialID;
    }
  }
}
