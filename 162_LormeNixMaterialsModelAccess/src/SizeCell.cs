using System;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Equality and hashing use only the display text, while ordering uses the sort data, so two
	/// cells can compare as equal in order yet differ in text.
	/// </summary>
	public sealed class SizeCell : IComparable<SizeCell>, IComparable
	{
		private readonly SpecialNameComparer.SortData _sortData;
		private readonly float _width;
		private readonly float _depth;
		private readonly string _text;

		public SpecialNameComparer.SortData SortData { get { return _sortData; } }
		public float Width { get { return _width; } }
		public float Depth { get { return _depth; } }
		public string Text { get { return _text; } }

		// Creates a fake size that uses the input string as both the original string and as the names that are compared when sorting.
		public SizeCell(float width, float depth, string text)
		{
			_sortData = new SpecialNameComparer.SortData(text, width, depth);
			_width = width;
			_depth = depth;
			_text = text;
		}

		/// <summary>
		/// Use this when the sort data must differ from the display text.
		/// </summary>
		public SizeCell(SpecialNameComparer.SortData sortData, float width, float depth, string text)
		{
			_sortData = sortData;
			_width = width;
			_depth = depth;
			_text = text;
		}

		public override string ToString()
		{
			return _text;
		}

		public override bool Equals(object obj)
		{
			// Matches any object whose ToString gives the same text, not just another SizeCell.
			return _text.Equals(obj.ToString());
		}

		public override int GetHashCode()
		{
			return _text.GetHashCode();
		}

		public static bool operator ==(SizeCell a, SizeCell b)
		{
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}
			return a.Equals(b);
		}

		public static bool operator !=(SizeCell a, SizeCell b)
		{
			return !(a == b);
		}

		public int CompareTo(SizeCell other)
		{
			return SpecialNameComparer.CompareSize(_sortData, other._sortData);
		}

		public int CompareTo(object obj)
		{
			return CompareTo((SizeCell)obj);
		}
	}
}
