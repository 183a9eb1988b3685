using System;
using System.Collections.Generic;

using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.BuildingCode;

namespace LormeNix.Defaults
{
	/// <summary>
	/// One wind zone of a roof, given by a zone flag set, a direction, two end points and a slope
	/// category.
	/// </summary>
	[Serializable]
	public class WindRoofZone : ICloneable
	{
		private RoofZone zone;
		private PosDirecEnum dir;
		private Point2D start;
		private Point2D end;
		private RoofSlopeCatergory roofSlopeCatergory;
	
		public WindRoofZone()
		{
			this.Initialize();
		}
		public virtual void Initialize()
		{
			Zone = RoofZone.NoZone;
			Dir = PosDirecEnum._XDIR;
			Start = new Point2D();
			End = new Point2D();
			this.roofSlopeCatergory = RoofSlopeCatergory.None;
		}

		/// <summary>
		/// Gets and sets the <see cref="RoofZone"/> which this <see cref="WindRoofZone"/> represents.
		/// </summary>
		public RoofZone Zone
		{
			get { return zone; }
			set { zone = value; }
		}

		/// <summary>
		/// Gets and sets the <see cref="PosDirecEnum"/> .
		/// </summary>
		public PosDirecEnum Dir
		{
			get { return dir; }
			set { dir = value; }
		}

		/// <summary>
		/// Gets and sets the starting point of this <see cref="WindRoofZone"/>.
		/// </summary>
		public Point2D Start
		{
			get { return start; }
			set { start = value; }
		}

		/// <summary>
		/// Gets and sets the ending point of this <see cref="WindRoofZone"/>.
		/// </summary>
		public Point2D End
		{
			get { return end; }
			set { end = value; }
		}

		public RoofSlopeCatergory RoofSlopeCatergory
		{
			get { return roofSlopeCatergory; }
			set { roofSlopeCatergory = value; }
		}

		/// <summary>
		/// RoofZone is treated as a bit set; the Complement bit can be on alongside the other zone
		/// bits.
		/// </summary>
		public bool IsComplement()
		{
			return (Zone & RoofZone.Complement) != 0;
		}
		
		/// <summary>
		/// Flips only the Complement bit and leaves the other zone bits as they are.
		/// </summary>
		public void ToggleComplement()
		{
			if (IsComplement())
				Zone &= ~RoofZone.Complement;
			else
				Zone |= RoofZone.Complement;
		}

		/// <summary>
		/// Coordinates match within 0.001, so points that differ only by rounding still count as
		/// equal; zone, direction and slope must match exactly.
		/// </summary>
		public  override bool Equals(Object obj) 
		{
			if (obj==null || GetType() != obj.GetType())
			{
				return false;
			}

			WindRoofZone r = (WindRoofZone)obj;

			return (Zone == r.Zone &&
				Dir == r.Dir &&
				Tolerance.IsNearEqual(Start.X, r.Start.X, 0.001f) &&
				Tolerance.IsNearEqual(Start.Y, r.Start.Y, 0.001f) &&
				Tolerance.IsNearEqual(End.X, r.End.X, 0.001f) &&
				Tolerance.IsNearEqual(End.Y, r.End.Y, 0.001f) &&
				RoofSlopeCatergory == r.RoofSlopeCatergory);
		}

		public  static bool operator== (WindRoofZone z1, WindRoofZone z2) 
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(z1, z2)) 
			{
				return true;
			}
			if (System.Object.ReferenceEquals(z1, null))
			{
				return false;
			}

			// Return true if the fields match:
			return z1.Equals(z2);
		}

		public  static bool operator != (WindRoofZone z1, WindRoofZone z2) 
		{
			// If both are null, or both are same instance, return false.
			if (System.Object.ReferenceEquals(z1, z2)) 
			{
				return false;
			}
			if (System.Object.ReferenceEquals(z1, null))
			{
				return true;
			}

			// Return true if the fields differ:
			return !z1.Equals(z2);
		}

		/// <summary>
		/// The hash uses only the zone, direction and slope, which Equals compares exactly; the
		/// coordinates are left out because they are matched within a tolerance.
		/// </summary>
		public override int GetHashCode()
		{
			return Zone.GetHashCode() ^ (Dir.GetHashCode() << 8) ^ (RoofSlopeCatergory.GetHashCode() << 16);
		}

		/// <summary>
		/// The shallow copy shares the Start and End Point2D references with the source; if Point2D
		/// is a class, moving one zone's point moves the other's too.
		/// </summary>
		public virtual object Clone()
		{
			WindRoofZone windRoofZone = (WindRoofZone)MemberwiseClone();
			return windRoofZone;
		}
		public virtual void Copy(WindRoofZone from)
		{
			if (from == null || System.Object.ReferenceEquals(this, from))
			{
				return;
			}
			Zone = from.Zone;
			Dir = from.Dir;
			// Start and End are assigned by reference, the same sharing as in Clone.
			Start = from.Start;
			End = from.End;
            this.RoofSlopeCatergory = from.RoofSlopeCatergory;
		}
	}

	[Serializable]
	public class WindRoofZoneList : List<WindRoofZone>, ICloneable
	{
		public WindRoofZoneList() 
		{
		}

		/// <summary>
		/// Clones each zone into the new list, so editing a zone in the clone leaves the source
		/// unchanged. A null entry is kept as null.
		/// </summary>
		public virtual object Clone()
		{
			List<WindRoofZone> windRoofZoneList = (List<WindRoofZone>)this.ShallowClone();
			for (Int32 i = (this.Count - 1); i >= 0; i--)
			{
				ICloneable item = this[i];
				windRoofZoneList[i] = ((item == null) ? this[i] : (WindRoofZone)item.Clone());
			}
			return windRoofZoneList;
		}

		/// <summary>
		/// MemberwiseClone alone would leave both lists on one backing array. Setting Capacity to a
		/// new value makes the list allocate its own array, and setting it back restores the size;
		/// for example, 4 becomes 5 and then 4 again.
		/// </summary>
		public virtual object ShallowClone()
		{
			List<WindRoofZone> windRoofZoneList = (List<WindRoofZone>)this.MemberwiseClone();
			int capacity = windRoofZoneList.Capacity;
			windRoofZoneList.Capacity = capacity + 1;
			capacity = windRoofZoneList.Capacity;
			windRoofZoneList.Capacity = capacity - 1;
			return windRoofZoneList;
		}

		/// <summary>
		/// Fills this list with clones of the source zones. Null or the same list leaves it
		/// unchanged.
		/// </summary>
		public virtual void Copy(List<WindRoofZone> from)
		{
			if (from == null || this == from)
			{
				return;
			}

			Clear();
			for (Int32 i = 0; i < from.Count; i++)
			{
				ICloneable item = from[i];
				Add((item == null) ? from[i] : (WindRoofZone)item.Clone());
			}
		}

		/// <summary>
		/// Unlike Copy, this adds the same zone objects, so both lists share them.
		/// </summary>
		public virtual void ShallowCopy(List<WindRoofZone> from)
		{
			if (from == null || this == from)
			{
				return;
			}

			Clear();
			AddRange(from);
		}
	}
}
