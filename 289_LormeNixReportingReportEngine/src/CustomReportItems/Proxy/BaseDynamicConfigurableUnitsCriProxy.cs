/*
 * Adds IDynamicSizeCri forwarding on top of BaseConfigurableUnitsCriProxy. The base constructors
 * run their checks first, then this one throws ArgumentException if the wrapped object lacks
 * IDynamicSizeCri.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems.Proxy
{
	public abstract class BaseDynamicConfigurableUnitsCriProxy : BaseConfigurableUnitsCriProxy, IDynamicSizeCri
	{
		private const string _invalidTypeMessage = "Attempting to create Dynamic size proxy for non dynamic size CRI.";

		public BaseDynamicConfigurableUnitsCriProxy(string criClassName, ICriObjectFactory objectFactory) :
			base(criClassName, objectFactory)
		{
			if(DynamicSizeCri == null)
				throw new ArgumentException(_invalidTypeMessage);
		}

		#region IDynamicSizeCri

		public void SetCriSizeLimits(double minWidth, double minHeight, double maxWidth, double maxHeight)
		{
			DynamicSizeCri.SetCriSizeLimits(minWidth, minHeight, maxWidth, maxHeight);
		}

		public void GetCriActualSize(out double width, out double height)
		{
			// The proxy sets neither out value itself; both come from the wrapped object.
			DynamicSizeCri.GetCriActualSize(out width, out height);
		}
		#endregion IDynamicSizeCri

		private IDynamicSizeCri DynamicSizeCri
		{
			// The cast is evaluated on each access and is not cached.
			get { return _realCri as IDynamicSizeCri; }
		}
	}
}
