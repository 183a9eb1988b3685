using System;
using System.Collections;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Member
{
	public class ClippedPolygon
	{
		public char type;

		public ArrayList points;
	}

	/// <summary>
	/// Weiler–Atherton style clipping: add vertices, call clip once, then read the polygons. Node
	/// lists are changed in place, so an instance cannot be reused.
	/// </summary>
	public class Clipper
	{
		private class Node
		{
			public float x;

			public float y;

			public Node next;

			public Node prev;

			public Node nextPoly;

			public Node neighbor;

			public bool intersect;

			/// <summary>
			/// 1 means the traversal turns forward along next from this intersection; 0 means it
			/// walks backward along prev.
			/// </summary>
			public int entry;

			public bool visited;

			/// <summary>
			/// Relative position of an intersection along its edge, from 0 to 1, used to order
			/// several crossings on one edge.
			/// </summary>
			public float alpha;

			/// <summary>
			/// Marks the source polygon as 's' or 'c' (for a crossing, that of the list it is on); the
			/// walk copies it into each result vertex.
			/// </summary>
			public char poly;

			public bool Equals(Node that)
			{
				if (that == null)
				{
					return false;
				}
				return Math.Abs(x - that.x) < Units.ToleranceDistance && Math.Abs(y - that.y) < Units.ToleranceDistance;
			}
		}

		private Node subjectPolygon;

		private Node clippingPolygon;

		private Node clipedPolygons;

		private int pS;

		private int pC;

		/// <summary>
		/// Walks from first until a node with a larger alpha or the edge end, keeping crossings
		/// sorted along the edge.
		/// </summary>
		private void insert(Node ins, Node first, Node last)
		{
			Node node = first;
			while (!node.Equals(last) && node.alpha <= ins.alpha)
			{
				node = node.next;
			}
			ins.next = node;
			ins.prev = node.prev;
			if (ins.prev != null)
			{
				ins.prev.next = ins;
			}
			ins.next.prev = ins;
		}

		private Node create(float x, float y, Node next, Node prev, Node nextPoly, Node neighbor, bool intersect, int entry, bool visited, float alpha)
		{
			Node node = new Node();
			node.x = x;
			node.y = y;
			node.next = next;
			node.prev = prev;
			if (prev != null)
			{
				node.prev.next = node;
			}
			if (next != null)
			{
				node.next.prev = node;
			}
			node.nextPoly = nextPoly;
			node.neighbor = neighbor;
			node.intersect = intersect;
			node.entry = entry;
			node.visited = visited;
			node.alpha = alpha;
			return node;
		}

		private Node next_vertex(Node p)
		{
			Node node = p;
			while (node != null && node.intersect)
			{
				node = node.next;
			}
			return node;
		}

		private Node last_node(Node p)
		{
			Node node = p;
			if (node != null)
			{
				while (node.next != null)
				{
					node = node.next;
				}
			}
			return node;
		}

		private Node NextUnvisitedIntersection(Node p)
		{
			Node node = p;
			if (node != null)
			{
				do
				{
					node = node.next;
				}
				while (node != p && (!node.intersect || (node.intersect && node.visited)));
			}
			return node;
		}

		/// <summary>
		/// Closes the list into a ring, dropping the duplicate closing vertex that clip appended.
		/// </summary>
		private void circle(Node p)
		{
			Node node = last_node(p);
			node.prev.next = p;
			p.prev = node.prev;
		}

		private float dist(float x1, float y1, float x2, float y2)
		{
			return (float)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
		}

		/// <summary>
		/// Intersects closed segments p1-p2 and q1-q2. The parallel test is an absolute check on
		/// the cross product, so its scale depends on edge lengths. A contact at an end of either
		/// segment (edges on one line, a vertex on the other's edge) is taken as if q1-q2 lay a
		/// hair to the right and a smaller hair up (shift 1; shift -1 moves p1-p2 so), so that each
		/// is a crossing or none, as the walk needs.
		/// </summary>
		private bool Intersect(Node p1, Node p2, Node q1, Node q2, ref float alpha_p, ref float alpha_q, ref float xint, ref float yint, int shift)
		{
			float denominator = (p2.x - p1.x) * (q2.y - q1.y) - (p2.y - p1.y) * (q2.x - q1.x);
			if (Math.Abs(denominator) <= Units.ToleranceDistance)
			{
				return false;
			}
			float fractionP = ((q1.x - p1.x) * (q2.y - q1.y) - (q1.y - p1.y) * (q2.x - q1.x)) / denominator;
			float fractionQ = ((p2.y - p1.y) * (q1.x - p1.x) - (p2.x - p1.x) * (q1.y - p1.y)) / denominator;
			if (!(OnSegment(fractionP, denominator / dist(q1.x, q1.y, q2.x, q2.y), shift * (q2.y != q1.y ? q2.y - q1.y : q1.x - q2.x) / denominator)
				&& OnSegment(fractionQ, denominator / dist(p1.x, p1.y, p2.x, p2.y), shift * (p2.y != p1.y ? p2.y - p1.y : p1.x - p2.x) / denominator)))
			{
				return false;
			}
			float x = p1.x + fractionP * (p2.x - p1.x);
			float y = p1.y + fractionP * (p2.y - p1.y);
			alpha_p = dist(p1.x, p1.y, x, y) / dist(p1.x, p1.y, p2.x, p2.y);
			alpha_q = dist(q1.x, q1.y, x, y) / dist(q1.x, q1.y, q2.x, q2.y);
			xint = x;
			yint = y;
			return true;
		}

		/// <summary>
		/// Whether a fraction lies on its segment; at an end that lies on the other segment's line
		/// (its distance, fraction times reach, within the tolerance) the hair's move decides, and a
		/// segment with both ends on that line lies along it and does not cross it.
		/// </summary>
		private bool OnSegment(float fraction, float reach, float moved)
		{
			bool atStart = Math.Abs(fraction * reach) <= Units.ToleranceDistance;
			bool atEnd = Math.Abs((1f - fraction) * reach) <= Units.ToleranceDistance;
			if (atStart || atEnd)
			{
				return atStart != atEnd && (atStart ? moved > 0f : moved < 0f);
			}
			return fraction > 0f && fraction < 1f;
		}

		/// <summary>
		/// Casts a horizontal ray in from left of the polygon and returns 1 when the point is inside
		/// (odd crossings). A point on the other's outline is decided by the clipping polygon's hair.
		/// </summary>
		private int InteriorTest(Node point, Node p)
		{
			int crossings = 0;
			Node hit = new Node();
			// The ray starts left of every vertex, so every edge to the left of the point can be
			// hit; a finite start keeps the products in Intersect finite.
			float left = point.x;
			for (Node node = p; node != null; node = node.next) left = Math.Min(left, node.x);
			Node ray = create(left - 1f, point.y, null, null, null, null, intersect: false, 0, visited: false, 0f);
			for (Node node = p; node.next != null; node = node.next)
			{
				if (Intersect(ray, point, node, node.next, ref hit.alpha, ref hit.alpha, ref hit.x, ref hit.y, (p == clippingPolygon) ? 1 : -1))
				{
					crossings++;
				}
			}
			return crossings % 2;
		}

		private char polygonType(Node polygon)
		{
			Node node = polygon;
			if (node != null)
			{
				do
				{
					if (node.poly == 'c' || node.poly == 's')
					{
						return node.poly;
					}
					node = node.next;
				}
				while (node != polygon && node != null);
			}
			return ' ';
		}

		/// <summary>
		/// Each closed result repeats its first point at the end. Consecutive coincident nodes are
		/// skipped, and a result of no area (outlines that only touch) is left out.
		/// </summary>
		public ArrayList clipped()
		{
			ArrayList arrayList = new ArrayList();
			if (clipedPolygons != null)
			{
				for (Node node = clipedPolygons; node != null; node = node.nextPoly)
				{
					ClippedPolygon clippedPolygon = new ClippedPolygon();
					last_node(node);
					char type = polygonType(node);
					clippedPolygon.type = type;
					clippedPolygon.points = new ArrayList();
					if (!node.Equals(node.next) || node.next.next != null)
					{
						Node current = node;
						while (current.next != null)
						{
							if (current.Equals(current.next))
							{
								current = current.next;
							}
							if (current.next != null)
							{
								clippedPolygon.points.Add(new FPoint(current.x, current.y));
							}
							current = ((current.next == null) ? current : current.next);
						}
						if (current.next == null)
						{
							clippedPolygon.points.Add(new FPoint(current.x, current.y));
						}
						clippedPolygon.points.Add(new FPoint(node.x, node.y));
					}
					if (Math.Abs(GlobalGeometry.AreaSigned((FPoint[])clippedPolygon.points.ToArray(typeof(FPoint)))) > Units.ToleranceArea)
					{
						arrayList.Add(clippedPolygon);
					}
				}
			}
			return arrayList;
		}

		/// <summary>
		/// The order matters: close both lists with a copy of the first vertex, insert
		/// intersections, set entry flags, form rings, then walk.
		/// </summary>
		public ArrayList clip()
		{
			Node node = last_node(subjectPolygon);
			create(subjectPolygon.x, subjectPolygon.y, null, node, null, null, intersect: false, 0, visited: false, 0f);
			node = last_node(clippingPolygon);
			create(clippingPolygon.x, clippingPolygon.y, null, node, null, null, intersect: false, 0, visited: false, 0f);
			float alphaSubject = 0f;
			float alphaClipping = 0f;
			float xInt = 0f;
			float yInt = 0f;
			for (node = subjectPolygon; node.next != null; node = node.next)
			{
				if (!node.intersect)
				{
					for (Node clipNode = clippingPolygon; clipNode.next != null; clipNode = clipNode.next)
					{
						if (!clipNode.intersect)
						{
							// next_vertex skips crossings already inserted, so each pass tests the
							// original edge and not a split piece.
							Node nextVertex = next_vertex(node.next);
							Node nextClipVertex = next_vertex(clipNode.next);
							if (Intersect(node, nextVertex, clipNode, nextClipVertex, ref alphaSubject, ref alphaClipping, ref xInt, ref yInt, 1))
							{
								Node subjectIntersection = create(xInt, yInt, null, null, null, null, intersect: true, 0, visited: false, alphaSubject);
								Node clippingIntersection = create(xInt, yInt, null, null, null, null, intersect: true, 0, visited: false, alphaClipping);
								subjectIntersection.poly = 's';
								clippingIntersection.poly = 'c';
								subjectIntersection.neighbor = clippingIntersection;
								clippingIntersection.neighbor = subjectIntersection;
								insert(subjectIntersection, node, nextVertex);
								insert(clippingIntersection, clipNode, nextClipVertex);
							}
						}
					}
				}
			}
			int inside = InteriorTest(subjectPolygon, clippingPolygon);
			Node whole = (inside == 1) ? subjectPolygon : null;
			// pS and pC flip the inside start state, which switches the operation between
			// intersection, union and difference.
			if (pS != 0)
			{
				inside = 1 - inside;
			}
			for (node = subjectPolygon; node.next != null; node = node.next)
			{
				if (node.intersect)
				{
					// Crossings alternate between entering and leaving, so the flag toggles at
					// each one in list order: one met from outside enters the other polygon.
					node.entry = 1 - inside;
					inside = 1 - inside;
				}
			}
			inside = InteriorTest(clippingPolygon, subjectPolygon);
			whole = (whole == null && inside == 1) ? clippingPolygon : whole;
			if (pC != 0)
			{
				inside = 1 - inside;
			}
			for (node = clippingPolygon; node.next != null; node = node.next)
			{
				if (node.intersect)
				{
					node.entry = 1 - inside;
					inside = 1 - inside;
				}
			}
			circle(subjectPolygon);
			circle(clippingPolygon);
			// With no crossing, a polygon inside the other is all of their overlap.
			for (node = (NextUnvisitedIntersection(subjectPolygon) == subjectPolygon) ? whole : null; node != null; node = (node.next == whole) ? null : node.next)
			{
				clipedPolygons = create(node.x, node.y, clipedPolygons, null, null, null, intersect: false, 0, visited: false, 0f);
				clipedPolygons.poly = node.poly;
			}
			// Each loop builds one output polygon, switching to the neighbor list at every
			// crossing until it returns to a visited one.
			while ((node = NextUnvisitedIntersection(subjectPolygon)) != subjectPolygon)
			{
				Node polygon = null;
				for (; !node.visited; node = node.neighbor)
				{
					int entry = node.entry;
					do
					{
						// New vertices are prepended, so each result lists its points in reverse
						// order of the walk.
						Node vertex = create(node.x, node.y, polygon, null, null, null, intersect: false, 0, visited: false, 0f);
						polygon = vertex;
						node.visited = true;
						vertex.poly = node.poly;
						node = ((entry == 0) ? node.prev : node.next);
					}
					while (!node.intersect);
					node.visited = true;
				}
				if (polygon != null)
				{
					polygon.nextPoly = clipedPolygons;
				}
				clipedPolygons = polygon;
			}
			return clipped();
		}

		public Clipper()
		{
			subjectPolygon = (clippingPolygon = null);
			clipedPolygons = null;
		}

		/// <summary>
		/// whichPolygon 1 means subject and any other value means clipping. Vertices are prepended,
		/// so the stored order is the reverse of the calls.
		/// </summary>
		public void add(float x, float y, int whichPolygon)
		{
			Node node = new Node();
			node.x = x;
			node.y = y;
			node.prev = null;
			node.nextPoly = null;
			node.neighbor = null;
			node.intersect = false;
			node.entry = 0;
			node.visited = false;
			node.alpha = 0f;
			if (whichPolygon == 1)
			{
				node.next = subjectPolygon;
				if (subjectPolygon != null)
				{
					subjectPolygon.prev = node;
				}
				subjectPolygon = node;
				node.poly = 's';
			}
			else
			{
				node.next = clippingPolygon;
				if (clippingPolygon != null)
				{
					clippingPolygon.prev = node;
				}
				clippingPolygon = node;
				node.poly = 'c';
			}
		}
	}
}
