/*
 * Indexes contact polygons by their source object. It answers lookups by source, returning the
 * edges of a member or bearing polygon as typed arrays.
 */
using LormeNix.Reporting.FrameImageHelper.Trusses;
using LormeNix.Reporting.Utilities.MathHelper;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal class ContactModel
  {
    Dictionary<object, ContactPolygon> _polygonBySource;

    public ICollection<ContactPolygon> AllPolygons => _polygonBySource.Values;

    public ContactModel(IEnumerable<ContactPolygon> polygons)
    {
      _polygonBySource = new Dictionary<object, ContactPolygon>();
      foreach (var polygon in polygons)
      {
        // Dictionary.Add throws ArgumentException when two polygons share a source, and
        // ArgumentNullException for a null source.
        _polygonBySource.Add(polygon.Source, polygon);
      }
    }

    public bool TryGetPolygonBySource(object source, out ContactPolygon polygon)
    {
      return _polygonBySource.TryGetValue(source, out polygon);
    }

    public bool TryGetMemberEdges(Member member, out MemberContactEdge[] memberEdges)
    {
      ContactPolygon polygon;
      if (_polygonBySource.TryGetValue(member, out polygon))
      {
        // Cast throws InvalidCastException if any edge is not a MemberContactEdge; each call
        // builds a new array.
        memberEdges = polygon.Edges.Cast<MemberContactEdge>().ToArray();
        return true;
      }
      else
      {
        memberEdges = null;
        return false;
      }
    }

    public bool TryGetBearingEdges(Bearing bearing, out BearingContactEdge[] bearingEdges)
    {
      ContactPolygon polygon;
      if (_polygonBySource.TryGetValue(bearing, out polygon))
      {
        bearingEdges = polygon.Edges.Cast<BearingContactEdge>().ToArray();
        return true;
      }
      else
      {
        // On a miss the out array is null and the result is false.
        bearingEdges = null;
        return false;
      }
    }
  }
}
