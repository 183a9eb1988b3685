namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.Common;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Outline of one face of a piece or member, given as 2D points.
  /// </summary>
  [Serializable]
  public class OutputSideView : ISideView
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputSideView() 
    {
      // Starts with an empty list, so a new instance can be enumerated without a null check.
      PointList = new List<Point2>();
    }

    /// <summary>
    /// Constructs an <see cref="OutputSideView"/> by copying the parameters of another side view.
    /// </summary>
    /// <param name="sideView">An <see cref="OutputSideView"/>.</param>
    public OutputSideView(OutputSideView sideView)
    {
      Face = sideView.Face;
      // Each point is copied into a new list, so changing a point in the copy leaves the source
      // untouched. A null list stays null.
      PointList = sideView.PointList?.Select(p => new Point2(p)).ToList();
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// The face of the the piece or the member.
    /// </summary>
    public byte Face { get; set; }

    /// <summary>
    /// The points that describe the side of the piece or member.
    /// </summary>
    public IEnumerable<Point2> PointList { get; set; }

    #endregion Properties

    /// <summary>
    /// Creates a deep copy of the current instance of this object.
    /// </summary>
    /// <returns>A deep clone of this <see cref="ISideView"/>.</returns>
    public ISideView Clone()
    {
      return new OutputSideView(this);
    }
  }
}
