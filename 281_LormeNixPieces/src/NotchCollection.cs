/*
 * Holds the notches of one member together with cached data derived from them: a notched member
 * polygon, a variant without site cuts, and a start index and point count for each of polygon ends
 * 0 and 2. Add, AddRange, Remove, RemoveAt, RemoveRange, Clear and the indexer setters hide the
 * base list operations and reset that cached data through ClearNotchPolyInfo. Notches can be
 * looked up by position, by NotchType with an occurrence number, or by reference identity. Custom
 * serialization upgrades data saved in the older format when it is loaded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Pieces
{
	[Serializable]
	public class NotchCollection : Defaults.ExtendedList<Notch>, ICloneable, ISerializable
	{
		//-------------------------------------------------
		// Constructor
		//-------------------------------------------------
		public NotchCollection()																					{ Initialize(); }

		//-------------------------------------------------
		// Properties
		//-------------------------------------------------
		public override void Initialize()																			{ base.Initialize(); Clear(); }

		public Polygon2D NotchedMemberPolygon																		{ get { if (_notchedMemberPolygon == null) _notchedMemberPolygon = new Polygon2D(); return _notchedMemberPolygon; }
																					  set { _notchedMemberPolygon = value; } }
		public Polygon2D NotchedMemberPolygonNoSiteCuts																{ get { if (_notchedMemberPolygonNoSiteCuts == null) _notchedMemberPolygonNoSiteCuts = new Polygon2D(); return _notchedMemberPolygonNoSiteCuts; }
																					  set { _notchedMemberPolygonNoSiteCuts = value; } }
		public int StartNotchedPolyEnd0																				{ get { return _startPolyEnd0; }
																					  set { _startPolyEnd0 = value; } }
		public int PointsOnNotchedPolyEnd0																			{ get { return _pointsOnPolyEnd0; }
																					  set { _pointsOnPolyEnd0 = value; } }
		public int StartNotchedPolyEnd2																				{ get { return _startPolyEnd2; }
																					  set { _startPolyEnd2 = value; } }
		public int PointsOnNotchedPolyEnd2																			{ get { return _pointsOnPolyEnd2; }
																					  set { _pointsOnPolyEnd2 = value; } }
		public int NotchCount(NotchType notchType)
		{
			int count = 0;

			for (int i = 0; i < Count; i++)
			if (this[i].type == notchType)
				count++;

			return count;
		}

		/// <summary>
		/// Returns the position of the indexTh (zero-based) notch of the given type, or -1 when
		/// there are fewer. For example, with types [Taper, Birdsmouth, Taper], asking for Taper
		/// with indexTh 1 skips position 0 and returns 2. An indexTh not below Count ends the loop
		/// at once.
		/// </summary>
		public int GetIndex(NotchType notchType, int indexTh)
		{
			int index = -1;

			for (int i = 0; i < Count && indexTh < Count; i++)
			if (this[i].type == notchType)
			{
				if (indexTh == 0)
				{
					index = i;
					break;
				}
				else
					indexTh--;
			}

			return index;
		}

		/// <summary>
		/// Matches by reference rather than by equality, and stops at the first match. Returns -1
		/// when the notch is absent.
		/// </summary>
		public int GetIndex(Notch notch)
		{
			int index = -1;

			for (int i = 0; (i < Count) && (index == -1); i++)
			if (ReferenceEquals(this[i], notch))
				index = i;

			return index;
		}

		public bool IsBirdsmouth()																					{ return NotchCount(NotchType.Birdsmouth) > 0; }

		public bool IsTaper()																						{ return NotchCount(NotchType.Taper) > 0; }

		public bool IsButterfly()																					{ return NotchCount(NotchType.Butterfly) > 0; }

		public void SetEnds(int startPolyEnd0, int pointsOnEnd0,													// Called by the Solver only
							int startPolyEnd2, int pointsOnEnd2)
		{
			_startPolyEnd0 = startPolyEnd0;
			_pointsOnPolyEnd0 = pointsOnEnd0;

			_startPolyEnd2 = startPolyEnd2;
			_pointsOnPolyEnd2 = pointsOnEnd2;
		}

		/// <summary>
		/// Each change to the list first resets the cached polygons and end values, so data derived
		/// from the previous set of notches is not kept.
		/// </summary>
		public new void Add(Notch notch)																			{ ClearNotchPolyInfo(); base.Add(notch); }

		public new void AddRange(IEnumerable<Notch> notchCollection)												{ ClearNotchPolyInfo(); base.AddRange(notchCollection); }

		public new void Remove(Notch notch)																			{ ClearNotchPolyInfo(); base.Remove(notch); }

		public new void RemoveAt(int index)																			{ ClearNotchPolyInfo(); base.RemoveAt(index); }

		public new void RemoveRange(int index, int count)															{ ClearNotchPolyInfo(); base.RemoveRange(index, count); }

		/// <summary>
		/// Unlike the other mutators, this one resets the cache after the base clear rather than
		/// before it.
		/// </summary>
		public new void Clear()
		{
			base.Clear();
			ClearNotchPolyInfo();
		}

		/// <summary>
		/// Existing polygons are emptied in place rather than replaced, and all four end values
		/// return to zero.
		/// </summary>
		public void ClearNotchPolyInfo()
		{
			if (_notchedMemberPolygon == null)
				_notchedMemberPolygon = new Polygon2D();
			else
				_notchedMemberPolygon.Initialize();

			if (_notchedMemberPolygonNoSiteCuts == null)
				_notchedMemberPolygonNoSiteCuts = new Polygon2D();
			else
				_notchedMemberPolygonNoSiteCuts.Initialize();

			_startPolyEnd0 = 0;
			_startPolyEnd2 = 0;
			_pointsOnPolyEnd0 = 0;
			_pointsOnPolyEnd2 = 0;
		}

		/// <summary>
		/// Type lookups pick the first notch of that type. When none exists, GetIndex gives -1, so
		/// a get returns null and a set stores nothing, although the setter has already cleared the
		/// cache.
		/// </summary>
		public new Notch this[NotchType notchType]																	{ get { return this[GetIndex(notchType, 0)]; }
																					  set { ClearNotchPolyInfo();
																							this[GetIndex(notchType, 0)] = value; } }
		public Notch this[NotchType notchType, int typeIndex]														{ get { return this[GetIndex(notchType, typeIndex)]; }
																					  set { ClearNotchPolyInfo();
																							this[GetIndex(notchType, typeIndex)] = value; } }
		/// <summary>
		/// Out-of-range positions read as null, and writes to them are dropped without touching the
		/// cache.
		/// </summary>
		public new Notch this[int index]																			{ get { return (0 <= index && index < Count) ? base[index] : null; }
																					  set { if (0 <= index && index < Count)
																							{ ClearNotchPolyInfo();
																							  base[index] = value; } } }
		//-------------------------------------------------
		// ICloneable Overrides
		//-------------------------------------------------
		public virtual void Copy(NotchCollection from)
		{
			if (from == null || ReferenceEquals(this, from))
				return;

			// base.Copy handles the notch entries. Each cached polygon is then mirrored: a null
			// source nulls the target, and otherwise the source is copied into an existing or
			// newly created polygon.
			base.Copy(from);

			if (from._notchedMemberPolygon == null)
				_notchedMemberPolygon = null;
			else
			{
				if (_notchedMemberPolygon == null)
					_notchedMemberPolygon = new Polygon2D();

				_notchedMemberPolygon.Copy(from._notchedMemberPolygon);
			}

			if (from._notchedMemberPolygonNoSiteCuts == null)
				_notchedMemberPolygonNoSiteCuts = null;
			else
			{
				if (_notchedMemberPolygonNoSiteCuts == null)
					_notchedMemberPolygonNoSiteCuts = new Polygon2D();

				_notchedMemberPolygonNoSiteCuts.Copy(from._notchedMemberPolygonNoSiteCuts);
			}

			_startPolyEnd0 = from._startPolyEnd0;
			_startPolyEnd2 = from._startPolyEnd2;
			_pointsOnPolyEnd0 = from._pointsOnPolyEnd0;
			_pointsOnPolyEnd2 = from._pointsOnPolyEnd2;
		}

		public override object Clone()
		{
			// The polygons are replaced with clones so that the copy does not share them with this
			// collection.
			NotchCollection nC = (NotchCollection) base.Clone();

			nC._notchedMemberPolygon = (_notchedMemberPolygon == null) ? null : (Polygon2D) _notchedMemberPolygon.Clone();
			nC._notchedMemberPolygonNoSiteCuts = (_notchedMemberPolygonNoSiteCuts == null) ? null : (Polygon2D) _notchedMemberPolygonNoSiteCuts.Clone();

			return nC;
		}

		//-------------------------------------------------
		// Versions
		//-------------------------------------------------
		public NotchCollection(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// A stored version of 0 or lower means polygons may have been saved as null, so they
			// are replaced with empty ones. The instance is then marked as the current version.
			if (serializedVersion <= (byte) SerializedVersion.SavedEmptyListsAsNull)        // null lists
				DeserializationFixupNullLists();

			serializedVersion = (byte) SerializedVersion.Current;							// Now we are current
		}

		//-------------------------------------------------
		// ISerializable Overrides
		//-------------------------------------------------
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		private enum SerializedVersion : byte
		{
			SavedEmptyListsAsNull	= 0,
			Current					= 1
		}

		private void DeserializationFixupNullLists()
		{
			if (_notchedMemberPolygon == null)
				_notchedMemberPolygon = new Polygon2D();

			if (_notchedMemberPolygonNoSiteCuts == null)
				_notchedMemberPolygonNoSiteCuts = new Polygon2D();
		}

		//-------------------------------------------------
		// Privates
		//-------------------------------------------------
		private Polygon2D _notchedMemberPolygon;
		private Polygon2D _notchedMemberPolygonNoSiteCuts;

		private int _startPolyEnd0;
		private int _pointsOnPolyEnd0;

		private int _startPolyEnd2;
		private int _pointsOnPolyEnd2;

		private byte serializedVersion;
	}
}
