/*
 * Response listing registered companies; assigning null stores an empty sequence, so after Init
 * the list is empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public class GetCompaniesResponse : DataResponseBase
	{
		private IEnumerable<RegisteredCompany> _registeredCompanies;

		[DataMember]
		public IEnumerable<RegisteredCompany> RegisteredCompanies
		{
			get { return _registeredCompanies; }
			set { SetObject(ref _registeredCompanies, value ?? Enumerable.Empty<RegisteredCompany>()); }
		}

		protected override void Init()
		{
			base.Init();

			RegisteredCompanies = null;
		}
	}
}
