/*
 * Forwards IProcessOnlyCri.DoProcess to the wrapped object. The constructor throws
 * ArgumentException if that object, already checked by BaseUnitsCriProxy, lacks IProcessOnlyCri.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems.Proxy
{
	public abstract class BaseProcessOnlyUnitsCriProxy : BaseUnitsCriProxy, IProcessOnlyCri
	{
		private const string _invalidTypeMessage = "Attempting to create process only units aware proxy for non process only units aware CRI.";

		public BaseProcessOnlyUnitsCriProxy(string criClassName, ICriObjectFactory objectFactory) :
			base(criClassName, objectFactory)
		{
			// This check runs only after every base-class check has passed.
			if(ProcessOnlyCri == null)
				throw new ArgumentException(_invalidTypeMessage);
		}

		#region IProcessOnlyCri

		public void DoProcess()
		{
			ProcessOnlyCri.DoProcess();
		}

		#endregion IProcessOnlyCri

		private IProcessOnlyCri ProcessOnlyCri
		{
			get { return _realCri as IProcessOnlyCri; }
		}
	}
}
