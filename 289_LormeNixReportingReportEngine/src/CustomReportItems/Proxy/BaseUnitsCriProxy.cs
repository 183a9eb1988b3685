/*
 * Forwards IUsesUnitsConversion to the wrapped object on top of BaseCriProxy. After the
 * BaseCriProxy checks pass, the constructor throws ArgumentException if the object cannot take a
 * units service.
 */
using System;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems.Proxy
{
	public abstract class BaseUnitsCriProxy : BaseCriProxy, IUsesUnitsConversion
	{
		private const string _invalidTypeMessage = "Attempting to create a units aware proxy for non units aware CRI.";

		public BaseUnitsCriProxy(string criClassName, ICriObjectFactory objectFactory) :
			base(criClassName, objectFactory)
		{
			if(UsesUnitsCri == null)
				throw new ArgumentException(_invalidTypeMessage);
		}

		#region IUsesUnitsConversion

		public void AcquireCriUnitsService(ICriUnitsService criUnitsService)
		{
			// The service is handed straight to the wrapped object; the proxy keeps no reference
			// to it.
			UsesUnitsCri.AcquireCriUnitsService(criUnitsService);
		}
		#endregion IUsesUnitsConversion

		private IUsesUnitsConversion UsesUnitsCri
		{
			get { return _realCri as IUsesUnitsConversion; }
		}
	}
}
