/*
 * Exposes a DevExpress column filter options object through wrapper properties, and every read and
 * write goes straight to the wrapped object, so no local state has to be kept in step.
 */
using DevExpress.XtraGrid.Columns;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExOptionsColumnFilter
	{
		private OptionsColumnFilter _wrappedOptionsColumnFilter;

		public LormeNixDevExOptionsColumnFilter(OptionsColumnFilter filter)
		{
			_wrappedOptionsColumnFilter = filter;
		}

		/// <summary>
		/// Converts on every access: a read maps the wrapped DevExpress condition to the wrapper
		/// enum, and a write maps it back before storing, so nothing is cached here.
		/// </summary>
		public LormeNixDevExAutoFilterCondition AutoFilterCondition
		{
			get
			{
				return AutoFilterConditionEnumConverter.ConvertFromDevExpress(_wrappedOptionsColumnFilter.AutoFilterCondition);
			}

			set
			{
				_wrappedOptionsColumnFilter.AutoFilterCondition = AutoFilterConditionEnumConverter.ConvertFromLormeNix(value);
			}
		}

		/// <summary>
		/// Boolean options need no converter and pass straight through.
		/// </summary>
		public bool AllowAutoFilter
		{
			get
			{
				return _wrappedOptionsColumnFilter.AllowAutoFilter;
			}

			set
			{
				_wrappedOptionsColumnFilter.AllowAutoFilter = value;
			}
		}

		public bool ImmediateUpdateAutoFilter
		{
			get
			{
				return _wrappedOptionsColumnFilter.ImmediateUpdateAutoFilter;
			}

			set
			{
				_wrappedOptionsColumnFilter.ImmediateUpdateAutoFilter = value;
			}
		}

		/// <summary>
		/// Gets or sets the filter ddp popup mode.
		/// </summary>
		/// <value>The filter popup mode.</value>
		public LormeNixDevExFilterPopupMode FilterPopupMode
		{
			get
			{
				return FilterPopupModeConverter.ConvertFromDevExpress(_wrappedOptionsColumnFilter.FilterPopupMode);
			}

			set
			{
				_wrappedOptionsColumnFilter.FilterPopupMode = FilterPopupModeConverter.ConvertFromLormeNix(value);
			}
		}
	}
}
