/*
 * Records end-connection fixity for one member end. It holds nullable axial and rotational
 * stiffness and efficiency, a UserSel choice for each axis, and three Point2D positions for the
 * joint, the member midpoint and the panel midpoint. The constructors either leave everything at
 * its default or copy all ten values unchanged.
 */
namespace LormeNix.Serialization.Truss {
  public sealed class AnalogFixity {
    public AnalogFixity() { }
    public AnalogFixity(EndConnection? endConn, float? axialStiff, float? rotationalStiff, float? axialEfficiency, float? rotationalEfficiency, UserSel? axialChoice, UserSel? rotationalChoice, Point2D jointLoc, Point2D engrMbrMidPnt, Point2D panelMidPnt) {
      EndConn = endConn;
      AxialStiff = axialStiff;
      RotationalStiff = rotationalStiff;
      AxialEfficiency = axialEfficiency;
      RotationalEfficiency = rotationalEfficiency;
      AxialChoice = axialChoice;
      RotationalChoice = rotationalChoice;
      JointLoc = jointLoc;
      EngrMbrMidPnt = engrMbrMidPnt;
      PanelMidPnt = panelMidPnt;
    }
    public EndConnection? EndConn { get; set; }

    public float? AxialStiff { get; set; }

    public float? RotationalStiff { get; set; }

    public float? AxialEfficiency { get; set; }

    public float? RotationalEfficiency { get; set; }

    public UserSel? AxialChoice { get; set; }

    public UserSel? RotationalChoice { get; set; }

    /// <summary>
    /// The three Point2D properties are not wrapped in Nullable; after the parameterless
    /// constructor they hold Point2D's default.
    /// </summary>
    public Point2D JointLoc { get; set; }

    public Point2D EngrMbrMidPnt { get; set; }

    public Point2D PanelMidPnt { get; set; }

  }
}
