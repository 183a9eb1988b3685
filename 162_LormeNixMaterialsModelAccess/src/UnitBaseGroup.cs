/*
 * Defines fixed sets of costing unit bases to offer together, each with a default unit. The static
 * constructor builds the predefined groups from the UnitBaseHandle instances. The multi-unit
 * constructor picks the default by index in the argument order, then sorts the list by display
 * name, so the default is unaffected by sorting. For example, Sheet's index 2 picks Piece and
 * RectEWP's index 1 picks Length.
 */
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class UnitBaseGroup : HandleBase
	{
		internal static readonly UnitBaseGroup None;
		internal static readonly UnitBaseGroup Piece;
		internal static readonly UnitBaseGroup LengthPiece;
		internal static readonly UnitBaseGroup VolumeLengthPiece;
		internal static readonly UnitBaseGroup Sheet;
		internal static readonly UnitBaseGroup Plate;
		internal static readonly UnitBaseGroup RectEWP;
		internal static readonly UnitBaseGroup StockLength;

		static UnitBaseGroup()
		{
			// The single-unit groups do not sort, and their one unit is also their default.
			None = new UnitBaseGroup(UnitBaseHandle.None);
			Piece = new UnitBaseGroup(UnitBaseHandle.Piece);
			LengthPiece = new UnitBaseGroup(0, UnitBaseHandle.Length, UnitBaseHandle.Piece);
			VolumeLengthPiece = new UnitBaseGroup(2, UnitBaseHandle.Actual_Volume, UnitBaseHandle.Length, UnitBaseHandle.Nominal_Volume, UnitBaseHandle.Piece);
			Sheet = new UnitBaseGroup(2, UnitBaseHandle.Actual_Volume, UnitBaseHandle.AreaLarge, UnitBaseHandle.Piece, UnitBaseHandle.Nominal_Volume, UnitBaseHandle.Length);
			Plate = new UnitBaseGroup(2, UnitBaseHandle.AreaSmall, UnitBaseHandle.Weight, UnitBaseHandle.Piece);
			RectEWP = new UnitBaseGroup(1, UnitBaseHandle.Actual_Volume, UnitBaseHandle.Length, UnitBaseHandle.Nominal_Volume, UnitBaseHandle.Piece);
			StockLength = new UnitBaseGroup(1, UnitBaseHandle.Length, UnitBaseHandle.Piece);
		}
		private readonly UnitBaseHandle[] _unitBaseList;
		private readonly UnitBaseHandle _defaultUnitBase;

		public IEnumerable<UnitBaseHandle> UnitBaseList
		{
			get
			{
				return _unitBaseList;
			}
		}
		public UnitBaseHandle Default
		{
			get
			{
				return _defaultUnitBase;
			}
		}

		/// <summary>
		/// An empty group has no default, so Default returns null.
		/// </summary>
		internal UnitBaseGroup()
		{
			_unitBaseList = new UnitBaseHandle[0];
			_defaultUnitBase = null;
		}
		internal UnitBaseGroup(UnitBaseHandle unitBase)
		{
			_unitBaseList = new[] { unitBase };
			_defaultUnitBase = unitBase;
		}
		/// <summary>
		/// The params array itself is stored and sorted in place, so an array passed in explicitly
		/// is reordered too.
		/// </summary>
		internal UnitBaseGroup(int defaultIndex, params UnitBaseHandle[] unitBaseList)
		{
			_unitBaseList = unitBaseList;
			_defaultUnitBase = _unitBaseList[defaultIndex];
			Sort();
		}

		public void Sort()
		{
			// The readonly field cannot be reassigned, so the sorted order is copied back into the
			// same array. OrderBy is stable, so units with equal display names keep their relative
			// order.
			if (_unitBaseList.Length > 1)
			{
				UnitBaseHandle[] sorted = _unitBaseList.OrderBy((ub) => ub.DisplayName).ToArray();

				for (int i = 0; i < _unitBaseList.Length; i++)
					_unitBaseList[i] = sorted[i];
			}
		}
	}
}
