/*
 * Carries a copy of error entries to an error-log dialog, plus a ClearLog flag starting false;
 * both display names report the runtime type name.
 */
using LormeNix.DisplayProperties;
using System.Collections.Generic;

namespace Daldaren.UI.Logging
{
	internal class DisplayErrorLogDialogProperties : DisplayPropertiesBase
	{
		private List<Error> _errorLog;
		public DisplayErrorLogDialogProperties(IEnumerable<Error> log)
		{
			// Copying means later changes to the source log leave this list unchanged.
			_errorLog = new List<Error>(log);
			ClearLog = false;
		}

		public IEnumerable<Error> ErrorLog { get { return _errorLog; } }
		public bool ClearLog { get; set; }

		public override string DisplayPropertyName { get { return DisplayPropertyTypeName; } }
		public override string DisplayPropertyTypeName { get { return this.GetType().ToString(); } }
	}
}
