/*
 * Translates group footer display modes between the DevExpress grid enum and the library's own
 * enum, in both directions. Both methods are extension methods, so callers write
 * mode.ConvertFromDevExpress(). Each method maps the three named values one to one.
 */
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
	internal static class GroupFooterShowModeConverter
	{
		internal static LormeNixDevExGroupFooterShowMode ConvertFromDevExpress(this GroupFooterShowMode toConvert)
		{
			switch(toConvert)
			{
				case GroupFooterShowMode.Hidden:
					return LormeNixDevExGroupFooterShowMode.Hidden;
				case GroupFooterShowMode.VisibleAlways:
					return LormeNixDevExGroupFooterShowMode.VisibleAlways;
				case GroupFooterShowMode.VisibleIfExpanded:
					return LormeNixDevExGroupFooterShowMode.VisibleIfExpanded;
			}
			// Any DevExpress value that matches none of the three cases falls back to Hidden
			// instead of throwing.
			return LormeNixDevExGroupFooterShowMode.Hidden;
		}
		internal static GroupFooterShowMode ConvertFromLormeNix(this LormeNixDevExGroupFooterShowMode toConvert)
		{
			switch (toConvert)
			{
				case LormeNixDevExGroupFooterShowMode.Hidden:
					return GroupFooterShowMode.Hidden;
				case LormeNixDevExGroupFooterShowMode.VisibleAlways:
					return GroupFooterShowMode.VisibleAlways;
				case LormeNixDevExGroupFooterShowMode.VisibleIfExpanded:
					return GroupFooterShowMode.VisibleIfExpanded;
			}
			// An unmatched library value also maps to Hidden, for example an undefined integer
			// cast to the enum.
			return GroupFooterShowMode.Hidden;
		}
	}
}
