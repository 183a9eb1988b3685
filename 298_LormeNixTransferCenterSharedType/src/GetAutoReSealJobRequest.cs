/*
 * Plugin request naming a job by its reference number and by a compatible reference number; both
 * setters turn null into an empty string, so Init's resets leave each empty, not null.
 */
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[DataContract]
	public sealed class GetAutoReSealJobRequest : PluginDataRequest
	{
		private string _referenceNumber;
		private string _compatibleReferenceNumber;

		[DataMember]
		public string ReferenceNumber
		{
			get { return _referenceNumber; }
			set { Set(ref _referenceNumber, value ?? string.Empty); }
		}
		[DataMember]
		public string CompatibleReferenceNumber
		{
			get { return _compatibleReferenceNumber; }
			set { Set(ref _compatibleReferenceNumber, value ?? string.Empty); }
		}

		protected override void Init()
		{
			base.Init();

			ReferenceNumber = null;
			CompatibleReferenceNumber = null;
		}
	}
}
