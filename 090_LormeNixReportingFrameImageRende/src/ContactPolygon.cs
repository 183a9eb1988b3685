using System.Collections.Generic;
using System.Linq;

using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
  /// <summary>
  /// Collection of ContactEdge objects, partitioned at contact points.
  /// This class combines the multiple edges with identical sources back together if they are contiguous
  /// and in-line with each other.
  /// </summary>
  internal class ContactPolygon
  {
    #region Private Members

    private object _source;
    private IList<ContactEdge> _edges;
    private bool _isClockwise;

    #endregion Private Members
    #region Constructors

    public ContactPolygon(object source)
    {
      _source = source;
    }

    #endregion Constructors
    #region Public Accessors

    public object Source
    {
      get { return _source; }
    }

    public IList<ContactEdge> Edges
    {
      get { return _edges; }
    }

    public bool IsClockwise
    {
      get { return _isClockwise; }
    }

    /// <summary>
    /// True when the edges close into one loop: each edge ends where the next one starts, and the
    /// last ends where the first starts.
    /// </summary>
    public bool IsCircular
    {
      get
      {
        if (_edges == null || _edges.Count == 0)
          return false;

        for (int i = 0; i < _edges.Count; i++)
        {
          if (!_edges[i].EndPoint.IsNearEqual(_edges[(i + 1) % _edges.Count].StartPoint, 1.0e-6))
            return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Returns -1 when no edge starts at parameter 0.0 exactly; this depends on the snapping done
    /// when edges are built.
    /// </summary>
    public int LeftMostEdgeIndex
    {
      get
      {
        if (_edges == null)
          return -1;

        int result = -1;
        // The first candidate is always accepted because result starts at -1, so bestX's starting
        // value does not matter.
        double bestX = 0;

        for (int i = 0; i < _edges.Count; i++)
        {
          ContactEdge edge = _edges[i];

          // Only edges which start at 0.  Anywhere
          // else means the tip of the left most edge is under 
          // another contact.
          if (edge.StartParameter == 0.0)
          {
            double currentX = edge.StartPoint.X;
            if (result < 0 || currentX < bestX)
            {
              result = i;
              bestX = currentX;
            }
          }
        }

        return result;
      }
    }

    #endregion Public Accessors
    #region Public Methods
    public void SetEdges(IEnumerable<ContactEdge> edges)
    {
      // Make a copy so we can safely iterate
      _edges = edges.ToArray();

      if (_edges.Count > 0)
      {
        // Winding comes from the first edge only. With no edges, the previous value is kept.
        _isClockwise = _edges[0].IsSourceClockwise;
      }
    }

    /// <summary>
    ///  Iterate the edges, starting at the given point, in either forward or backward order.
    /// </summary>
    public IList<ContactEdge> EnumerateEdges(ContactEdge startingEdge, bool forward)
    {
      if (_edges == null || _edges.Count < 1)
        return new ContactEdge[0];

      ContactEdge[] result = new ContactEdge[_edges.Count];

      int start = (startingEdge == null) ? 0 : _edges.IndexOf(startingEdge);
      if (start < 0)
        start = 0;

      int count = _edges.Count;
      if (forward)
      {
        int first = count - start;
        for (int i = 0; i < count; i++)
        {
          if (i < first)
          {
            result[i] = _edges[i + start];
          }
          else
          {
            result[i] = _edges[i - first];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          if (i <= start)
          {
            result[i] = _edges[start - i];
          }
          else
          {
            result[i] = _edges[start - i + count];
          }
        }
      }

      return result;
    }

    public override string ToString()
    {
      PassiveInteractive asPassi = Source as PassiveInteractive;
      if (asPassi != null)
        return asPassi.InteractiveId;
      else
        return "(unknown)";
    }
    #endregion
  }
}
