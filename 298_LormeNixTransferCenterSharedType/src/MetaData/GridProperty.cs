/*
 * Grid metadata property holding rows, an optional filter built from sub-filters, display flags,
 * and sort and row-order arrays. DoCopyFrom reuses the current row collection when it can, clones
 * the sub-filters and copies both arrays.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	[Serializable]
	public sealed class GridProperty : Property, IValidatable
	{
		private string _validationError;
		private GridFilter _filter;
		private GridRowCollection _rows;
		private bool _showTotalRows;
		private bool _allowRowOrdering;
		private string[] _initiallySortByPropertyNames;
		private int[] _rowDisplayOrder;

		public GridProperty(int? id = null) : base(id)
		{
		}

		public GridFilter Filter
		{
			get { return _filter; }
			set { SetObject(ref _filter, value); }
		}

		public bool IsModified
		{
			// True when any row is modified; an empty collection gives false.
			get { return _rows.Any(r => r.IsModified); }
		}

		public bool IsValid
		{
			get { return string.IsNullOrEmpty(_validationError); }
		}

		public IEnumerable<GridColumnInfo> Columns
		{
			get { return _rows.Columns; }
		}

		public GridRowCollection Rows
		{
			get { return _rows; }
			// Null becomes an empty collection, so Columns and IsModified read a real collection
			// once Rows is set.
			set { SetObject(ref _rows, value ?? new GridRowCollection()); }
		}

		public string ValidationError
		{
			get { return _validationError; }
			set { Set(ref _validationError, value ?? string.Empty); }
		}

		public bool ShowTotalRows
		{
			get { return _showTotalRows; }
			set { Set(ref _showTotalRows, value); }
		}

		public bool AllowRowOrdering
		{
			get { return _allowRowOrdering; }
			set { Set(ref _allowRowOrdering, value); }
		}

		public string[] InitiallySortByPropertyNames
		{
			get { return _initiallySortByPropertyNames; }
			// Assigned directly rather than through Set. Null becomes an empty array, which
			// DoCopyFrom relies on when it reads Length.
			set { _initiallySortByPropertyNames = value ?? new string[0]; }
		}

		public int[] RowDisplayOrder
		{
			get { return _rowDisplayOrder; }
			set { _rowDisplayOrder = value ?? new int[0]; }
		}

		public bool CreateFilter(IEnumerable<IGridSubFilter> subFilters)
		{
			// The filter is keyed by this property's Id. With no Id, Filter keeps its old value
			// and false is returned.
			if (Id.HasValue)
			{
				Filter = new GridFilter(Id.Value, subFilters);

				return true;
			}

			return false;
		}

		protected override void DoCopyFrom(IProperty p)
		{
			var p2 = (GridProperty)p;
			base.DoCopyFrom(p2);

			ValidationError = p2.ValidationError;
			ShowTotalRows = p2.ShowTotalRows;
			AllowRowOrdering = p2.AllowRowOrdering;

			// Copies into the existing collection; a clone replaces it only when CopyFrom returns
			// false.
			if (!Rows.CopyFrom(p2.Rows))
			{
				Rows = p2.Rows.Clone();
			}

			if (p2.Filter == null)
			{
				Filter = null;
			}
			else
			{
				// Cloned sub-filters keep the two grids independent. The filter takes this
				// property's Id, so a null Id leaves Filter as it was.
				CreateFilter(p2.Filter.SubFilters.Values.Select(f => (IGridSubFilter)f.Clone()));
			}

			// Fresh arrays are used, so later edits to one grid's arrays leave the other's alone.
			var length = p2.InitiallySortByPropertyNames.Length;
			InitiallySortByPropertyNames = new string[length];
			for (var i = 0; i < length; i++)
			{
				InitiallySortByPropertyNames[i] = p2.InitiallySortByPropertyNames[i];
			}

			length = p2.RowDisplayOrder.Length;
			RowDisplayOrder = new int[length];
			for (var x = 0; x < length; x++)
			{
				RowDisplayOrder[x] = p2.RowDisplayOrder[x];
			}
		}

		protected override void Init()
		{
			base.Init();

			// The setters turn these nulls into an empty collection, an empty string and empty
			// arrays.
			Rows = null;
			ValidationError = null;
			InitiallySortByPropertyNames = null;
			RowDisplayOrder = null;
		}
	}
}
