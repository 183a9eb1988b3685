/*
 * Carries a scheme and its factors for job creation; plain setters accept null and raise no change
 * notifications.
 */
using System;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	public sealed class CreateJobInformationRequest : Observable
	{
		private Scheme _scheme;
		private SchemeFactors _schemeFactors;

		public Scheme Scheme
		{
			get { return _scheme; }
			set { _scheme = value; }
		}

		public SchemeFactors SchemeFactors
		{
			get { return _schemeFactors; }
			set { _schemeFactors = value; }
		}
	}
}
