/*
 * Wraps DevExpress grid layout options, either a fresh instance from the parameterless constructor
 * or a supplied one, and exposes its column layout options and its StoreAllOptions flag.
 */
using DevExpress.Utils;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExOptionsLayoutGrid
	{
		private OptionsLayoutGrid _wrappedOptionsLayoutGrid;
		internal OptionsLayoutGrid WrappedGrid
		{
			get { return _wrappedOptionsLayoutGrid; }
		}

		public LormeNixDevExOptionsLayoutGrid()
		{
			_wrappedOptionsLayoutGrid = new OptionsLayoutGrid();
		}

		public LormeNixDevExOptionsLayoutGrid(OptionsLayoutGrid layoutOptions)
		{
			_wrappedOptionsLayoutGrid = layoutOptions;
		}

		/// <summary>
		/// Each read builds a new wrapper, so two reads never return the same wrapper instance.
		/// </summary>
		public LormeNixDevExOptionsColumnLayout Columns
		{
			get
			{
				return new LormeNixDevExOptionsColumnLayout(_wrappedOptionsLayoutGrid.Columns);
			}
		}

		public bool StoreAllOptions
		{
			get
			{
				return _wrappedOptionsLayoutGrid.StoreAllOptions;
			}

			set
			{
				_wrappedOptionsLayoutGrid.StoreAllOptions = value;
			}
		}
	}
}
