using System;
using LormeNix.Geometry;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Parts
{
	/// <summary>Represents the location of a nail and any state associated with that nail such as manual/automatic</summary>
	[Serializable]
	public sealed class NailLocation : ISpecializedUndoRedoMemento
	{
		/// <summary>the location of the nail</summary>
		private readonly Point2D location = new Point2D(float.MaxValue, float.MaxValue);
		/// <summary>Which side of the member/chord is the nail on</summary>
		private readonly SideEnum side;
		/// <summary>any state associated with this nail such as manual.</summary>
		private readonly NailLocFlagEnum flag;
		/// <summary>The nail type used for this nail.</summary>
		private readonly string nailTypeID = "";
		/// <summary>The number of nails at this location.</summary>
		private readonly int count = 1;

		/// <summary>Private constructor to prevent use</summary>
		private NailLocation() { }

		/// <summary>Construct a nail from its persisted data</summary>
		/// <param name="nail">the persisted state, from PersistProprties</param>
		public NailLocation(string nail)
		{
			// The persisted form is six comma-separated fields: X, Y, side, nail type id, flag and
			// count; fewer than six fields throws IndexOutOfRangeException.
			string[] values = nail.Split(',');
		
			// An empty coordinate becomes float.MaxValue, the same "unset" value the field starts
			// with.
			location.X = string.IsNullOrEmpty(values[0]) ? float.MaxValue : (float)(double.Parse(values[0]));
			location.Y = string.IsNullOrEmpty(values[1]) ? float.MaxValue : (float)(double.Parse(values[1]));
			side = (SideEnum)int.Parse(values[2]);
			nailTypeID = values[3];
			// Empty flag and count fields fall back to Default and 1, so older records with blank
			// trailing fields still load.
			flag = string.IsNullOrEmpty(values[4]) ? NailLocFlagEnum.NF_NONE : (NailLocFlagEnum)Convert.ToInt32(values[4]);
			count = string.IsNullOrEmpty(values[5]) ? 1 : Convert.ToInt32(values[5]);
		}

		/// <summary>Location of this nail.</summary>
		public Point2D Location { get { return location; } }
		/// <summary>The side this nail can be installed from.</summary>
		public SideEnum Side { get { return side; } }
		/// <summary>The id of the type of nail used here.</summary>
		public string NailTypeID { get { return nailTypeID; } }
		/// <summary>The number of nails or nail sets here.</summary>
		public int Count { get { return count; } }
		/// <summary>any associated state attached to this nail.</summary>
		public NailLocFlagEnum Flag { get { return flag; } }

		/// <summary>Gets the persistable data from the object.</summary>
		/// <returns>the object needed to restore the persistable state.</returns>
		UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
		{
			// The nail is immutable, so there is no state to save for undo and an empty memento is
			// returned.
			return UndoRedoMemento.Empty;
		}

		/// <summary>Sets the state on this object from the persisted state provided.  This object is immutable, so it is not implemented</summary>
		/// <param name="memento">The memento provided is ignored, as this object is immutable.</param>
		void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
		{
			//no implementation as this object is immutable
		}
	}
}
