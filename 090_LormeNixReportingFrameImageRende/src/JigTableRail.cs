/*
 * Wraps a jig rail for rendering. The constructor copies the rail's label, side and scaled X
 * position, and builds a JigPuck for each puck, keyed by rail position. DrawJigPucks and
 * TryFindJigPuck then read those pucks. Each puck is drawn on the rail's vertical line at that
 * puck's own vertical offset. CompareByPosition orders rails by scaled X, with null rails first.
 */
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
  /// <summary>
  /// This class handles the logic for drawing and labelling jig rails.
  /// </summary>
  internal class JigTableRail
  {
    private string                          _label = null;
    private double                          _xPosition = 0;
    private bool                            _isLeft = true;
    /// <summary>
    /// Stays null when the source gives no puck collection, so both readers check for null before
    /// using it.
    /// </summary>
    private Dictionary<JigRailPosition, JigPuck> _jigPucks = null;

    public double XPosition
    {
      get
      {
        return _xPosition;
      }
    }

    public string Label 
    {
      get
      {
        return _label;
      }
    }

    #region public members
    public JigTableRail(IJigTableRail jigTableRail, Vector2 scaleToInternalUnits)
    {
      _jigPucks = null;

      if (jigTableRail != null)
      {
        _label      = jigTableRail.Label;
        _isLeft     = jigTableRail.IsLeft;
        _xPosition  = jigTableRail.XPosition * scaleToInternalUnits.X;

        if ( jigTableRail.JigPucks != null )
        {
          _jigPucks = new Dictionary<JigRailPosition, JigPuck>();
          foreach ( IJigPuck jigPuck in jigTableRail.JigPucks )
          {
            // The indexer assignment means a later puck with the same rail position replaces an
            // earlier one instead of throwing.
            _jigPucks[jigPuck.RailPosition] = new JigPuck(jigPuck, scaleToInternalUnits);
          }
        }
      }
      else
      {
        _label      = string.Empty;
        _isLeft     = true;
        // NaN marks a rail built from null data. The comparer's delta is then NaN, so this rail
        // compares equal to every other rail.
        _xPosition  = double.NaN;
      }
    }

    public void DrawJigPucks(OutputContext outputContext, double diameterWU)
    {
      if (_jigPucks != null)
      {
        // The diameter is converted once, before the loop, because it is the same for every puck.
        double diameterPoints = outputContext.ConvertWorldUnitsToPoints(diameterWU);
        foreach(JigPuck jigPuck in _jigPucks.Values)
        {
          Vector2 centreWU = new Vector2(_xPosition, jigPuck.CentreVerticalOffset);
          outputContext.DrawWorldCircle(centreWU, diameterPoints);
          // A second circle of size 1.0, in the same units as diameterPoints, marks the puck's
          // centre.
          outputContext.DrawWorldCircle(centreWU, 1.0);
        }
      }
    }

    public bool TryFindJigPuck(JigRailPosition puckPosition, out JigPuck jigPuck)
    {
      if (_jigPucks == null)
      {
        jigPuck = null;
        return false;
      }
      return _jigPucks.TryGetValue(puckPosition, out jigPuck);
    }
    #endregion

    #region sort comparer

    public static readonly IComparer<JigTableRail> CompareByPosition = new JigTableRailComparer();

    private class JigTableRailComparer : IComparer<JigTableRail>
    {
      public int Compare(JigTableRail lhs, JigTableRail rhs)
      {
        if (lhs == null && rhs == null)
        {
          return 0;
        }
        else if (lhs != null && rhs == null)
        {
          // A null rail sorts before any non-null rail.
          return 1;
        }
        else if (lhs == null && rhs != null)
        {
          return -1;
        }
        else
        {
          // The sign of the difference decides the order. For example, 30 minus 12 gives 18, so
          // lhs sorts after rhs.
          double delta = lhs.XPosition - rhs.XPosition;
          if (delta > 0.0)
          {
            return 1;
          }
          else if (delta < 0.0)
          {
            return -1;
          }
          else
          {
            return 0;
          }
        }
      }
    }
    #endregion
  }
}
