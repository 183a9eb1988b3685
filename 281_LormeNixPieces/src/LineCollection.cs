using System;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using Line = LormeNix.Geometry.Line;

namespace LormeNix.Pieces
{
	/// <summary>
	/// A list of lines whose indexers clamp the index to the valid range.
	/// </summary>
	[Serializable]
	public class LineCollection : ExtendedList<Line>
	{
		#region Initialization

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="iSize">The number of lines to create.</param>
		public LineCollection(int iSize)
		{
			// Creates iSize fresh lines; a size of zero or less leaves the list empty.
			this.Initialize(iSize);
		}
		/// <summary>
		/// Clears the list and fills it with new lines.
		/// </summary>
		/// <param name="iSize">The number of lines to create.</param>
		public void Initialize(int iSize)
		{
			// Clears first, so calling Initialize again replaces every existing line instead of
			// appending to it.
			this.Clear();
			for (int i = 0; i < iSize; i++)
			{
				Line line = new Line();
				this.Add(line);
			}
		}

		#endregion //Initialization

		#region Indexers

		/// <summary>
		/// Gets or sets the line at the given location.
		/// </summary>
		/// <param name="locn"></param>
		public Line this[LineLocn locn]
		{
			// The enum value is used as the list position, so the order of LineLocn members must
			// match the order of the lines.
			get { return this[(int)locn]; }
			set { this[(int)locn] = value; }
		}
		/// <summary>
		/// Gets or sets the line at the given index, clamped to the valid range.
		/// </summary>
		/// <param name="index"></param>
		public new Line this[int index]
		{
			// Out-of-range indexes are clamped instead of throwing; on an empty list the clamp
			// gives 0 and the base indexer still throws.
			get { return base[boundIndex(index)]; }
			set { base[boundIndex(index)] = value; }
		}

		#endregion //Indexers

		#region Private Methods

		/// <summary>
		/// Clamps the index to the range of the list.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		private int boundIndex(int index)
		{
			// A negative index maps to the first line, for example -3 becomes 0.
			if (index <= 0)
				return 0;

			// A too-large index maps to the last line; with 4 lines, index 9 becomes 3. With 0
			// lines this gives -1.
			if (index >= this.Count)
				return this.Count - 1;

			return index;
		}

		#endregion //Private Methods
	}
}
