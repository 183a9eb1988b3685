/*
 * Plain data holder that describes an obstruction, such as a hole, as a prism. It records the
 * function, shape and sizes, the center and end points, start and stop coordinates on each axis,
 * and justification and side. It has no behavior beyond a constructor that sets defaults.
 */
using System;
using Daldaren.Shared;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  public class ObstructionPrismsObj
  {
    #region Public Properties

    public ObstructionFunction Function {get; set;}
    public ObstructionVerticalJustification VerticalBlockJustification {get; set;}
    public Point3DObj Center {get; set;}
    public float Radius {get; set;}
    public float Depth {get; set;}
    public float Width {get; set;}
    public float Length {get; set;}
    public ObstructionShape Shape {get; set;}
    public Point3DObj StartPoint {get; set;}
    public Point3DObj EndPoint {get; set;}
    public string MaterialCode { get; set; }
    public int AttachedToBoardFamiliyMember { get; set; }
    public float CoordXStart { get; set; }
    public float CoordXStop { get; set; }
    public float CoordYStart { get; set; }
    public float CoordYStop { get; set; }
    public float CoordZStart { get; set; }
    public float CoordZStop { get; set; }
    public String HorizontalJustification { get; set; }
    public String VerticalJustification { get; set; }
    public String ReferenceSide { get; set; }
    public Boolean PrimarySide { get; set; }
    public String Description { get; set; }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Center, StartPoint and EndPoint start as new Point3DObj instances, so callers can set their
    /// coordinates without null checks. Function defaults to Hole and Description to an empty
    /// string, while the other string properties stay null.
    /// </summary>
    public ObstructionPrismsObj()
    {
      Center      = new Point3DObj();
      StartPoint  = new Point3DObj();
      EndPoint    = new Point3DObj();

      Function    = ObstructionFunction.Hole;
      Description = string.Empty;
    }

    #endregion Public Methods
  }
}
