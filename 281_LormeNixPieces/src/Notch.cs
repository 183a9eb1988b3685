/*
 * Describes one notch on a member: its NotchType, whether the solver has resolved it, its side,
 * member-end, heel and face locations, a depth, an outline polygon, and a list of line-definition
 * points. Initialize resets every field to None, false or zero, and it empties an existing polygon
 * and point list instead of allocating new ones. The polygon and list accessors create these
 * objects when they are null. Copy writes into this notch's own polygon and list, while Clone
 * builds a detached copy.
 */
using System;
using System.Collections.Generic;

using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.FabricatedItems;

namespace LormeNix.Pieces
{
	[Serializable]
	public class Notch : INotch, ICloneable
	{
		//-------------------------------------------------
		// Constructor
		//-------------------------------------------------
		public Notch()																								{ Initialize(); }

		//-------------------------------------------------
		// INotch Implementation

		public virtual void Initialize()
		{
			_type				= NotchType.None;
			_solved				= false;

			_iSideTruss			= Location.None;
			_iMemberEnd			= Location.None;
			_heelLoc			= Location.None;
			_memberFace			= Location.None;

			_depth				= 0;

			// The existing polygon and list are emptied in place, so anything else holding a
			// reference to them also sees them cleared.
			if (_poly == null)
				_poly = new Polygon2D();
			else
				_poly.Initialize();

			if (_lineDefPts == null)
				_lineDefPts = new List<MLinePoint>();
			else
				_lineDefPts.Clear();
		}

		public NotchType Type																						{ get { return _type; } }

		//-------------------------------------------------
		// Solver Data Use Only
		//-------------------------------------------------

		public Polygon2D Polygon																					{ get { if (_poly == null) _poly = new Polygon2D(); return _poly; } }

		public Polygon2D poly																						{ get { if (_poly == null) _poly = new Polygon2D(); return _poly; }
																					  set { _poly = value; } }
		public List<MLinePoint> lineDefPts																			{ get { if (_lineDefPts == null) _lineDefPts = new List<MLinePoint>();
																						  return _lineDefPts; }
																					  set { _lineDefPts = value; } }
		public bool solved																							{ get { return _solved; }
																					  set { _solved = value; } }
		public NotchType type																						{ get { return _type; }
																					  set { _type = value; } }
		public Location iSideTruss																					{ get { return _iSideTruss; }
																					  set { _iSideTruss = value; } }
		public Location iMemberEnd																					{ get { return _iMemberEnd; }
																					  set { _iMemberEnd = value; } }
		public Location heelLoc																						{ get { return _heelLoc; }
																					  set { _heelLoc = value; } }
		public Location memberFace																					{ get { return _memberFace; }
																					  set { _memberFace = value; } }
		public float depth																							{ get { return _depth; }
																					  set { _depth = value; } }
		public void SetSides(Location side, Location memberEnd)														{ _iSideTruss = side;						// Called by the Solver
																					  _iMemberEnd = memberEnd; }

		public Location GetSide()																					{ return _iSideTruss; }

		public Location GetMemberEnd()																				{ return _iMemberEnd; }

		public NotchType GetNotchType()																				{ return _type; }

		/// <summary>
		/// Unlike the lineDefPts property, this enumerator reads the field directly and does not
		/// create the list when it is null.
		/// </summary>
		public System.Collections.IEnumerable LineDefPts()
		{
			for (int i = 0; i < _lineDefPts.Count; i++)
				yield return _lineDefPts[i];
		}

		//-------------------------------------------------
		// ICloneable Overrides
		//-------------------------------------------------
		public virtual void Copy(Notch from)
		{
			if (from == null || ReferenceEquals(this, from))
				return;

			_solved = from.solved;
			_type = from.type;
			_iSideTruss = from.iSideTruss;
			_iMemberEnd = from.iMemberEnd;
			_heelLoc = from.heelLoc;
			_memberFace = from.memberFace;
			_depth = from.depth;

			// Writes into this notch's polygon and point list, which Initialize allocates at
			// construction. Each source point is cloned, so the two notches share no MLinePoint.
			_poly.Copy(from.poly);

			_lineDefPts.Clear();
			from._lineDefPts.ForEach(item => _lineDefPts.Add((MLinePoint) item.Clone()));
		}

		public virtual object Clone()
		{
			// Starts from a shallow copy so the value fields carry over, then replaces the polygon
			// with its clone and the point list with a deep clone from CloneHelper.
			Notch notch = (Notch) MemberwiseClone();

			notch.poly = (poly == null) ? null : (Polygon2D) poly.Clone();
			notch.lineDefPts = Defaults.CloneHelper.DeepClone(lineDefPts);

			return notch;
		}

		//-------------------------------------------------
		// Member Variables
		//-------------------------------------------------
		private Polygon2D			_poly;
		private List<MLinePoint>	_lineDefPts;

		private bool				_solved;

		private NotchType			_type;
		private Location			_iSideTruss;
		private Location			_iMemberEnd;
		private Location			_heelLoc;
		private Location			_memberFace;

		private float				_depth;
	}
}
