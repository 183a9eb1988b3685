/*
 * Request contract carrying one registered company to save; assigning null stores a new
 * RegisteredCompany, so Init never leaves it null.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public class SaveCompaniesRequest : DataRequestBase
	{
		private RegisteredCompany _registeredCompany;

		[DataMember]
		public RegisteredCompany RegisteredCompany
		{
			get { return _registeredCompany; }
			set { SetObject(ref _registeredCompany, value ?? new RegisteredCompany()); }
		}

		protected override void Init()
		{
			base.Init();

			RegisteredCompany = null;
		}
	}
}
