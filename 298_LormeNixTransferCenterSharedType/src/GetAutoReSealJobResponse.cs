/*
 * Response describing whether a job exists, can be re-sealed automatically and is a candidate,
 * plus its reference, name, description, seal-info flag and XML. The three flags form a chain:
 * each getter ANDs its stored field with those before it, and setters raise change notices for the
 * flags that depend on them.
 */
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[DataContract]
	public sealed class GetAutoReSealJobResponse : DataResponseBase
	{
		private bool _isExistingJob;
		private bool _isAutoReSealableJob;
		private bool _isCandidateJob;

		private string _referenceNumber;
		private string _jobName;
		private string _jobDescription;
		private bool _isSealInfoRequired;

		private string _xml;

		[DataMember]
		public bool IsExistingJob
		{
			get { return _isExistingJob; }
			set
			{
				if (Set(ref _isExistingJob, value))
				{
					OnPropertyChanged("IsAutoReSealableJob");
					OnPropertyChanged("IsCandidateJob");
				}
			}
		}
		[DataMember]
		public bool IsAutoReSealableJob
		{
			// Reads false whenever the job is not existing, whatever is stored; e.g. stored true
			// with existing false reads false.
			get { return _isAutoReSealableJob && _isExistingJob; }
			set
			{
				if (Set(ref _isAutoReSealableJob, value))
				{
					OnPropertyChanged("IsCandidateJob");
				}
			}
		}
		[DataMember]
		public bool IsCandidateJob
		{
			// True only when all three stored flags are true.
			get { return _isCandidateJob && _isAutoReSealableJob && _isExistingJob; }
			set { Set(ref _isCandidateJob, value); }
		}

		[DataMember]
		public string ReferenceNumber
		{
			get { return _referenceNumber; }
			set { Set(ref _referenceNumber, value ?? string.Empty); }
		}
		[DataMember]
		public string JobName
		{
			get { return _jobName; }
			set { Set(ref _jobName, value ?? string.Empty); }
		}
		[DataMember]
		public string JobDescription
		{
			get { return _jobDescription; }
			set { Set(ref _jobDescription, value ?? string.Empty); }
		}
		[DataMember]
		public bool IsSealInfoRequired
		{
			get { return _isSealInfoRequired; }
			set { Set(ref _isSealInfoRequired, value); }
		}

		[DataMember]
		public string Xml
		{
			get { return _xml; }
			set { Set(ref _xml, value ?? string.Empty); }
		}

		protected override void Init()
		{
			base.Init();

			// All three flags default to true, so a fresh response reads as an existing
			// re-sealable candidate; IsSealInfoRequired is not reset here.
			IsExistingJob = true;
			IsAutoReSealableJob = true;
			IsCandidateJob = true;

			ReferenceNumber = null;
			JobName = null;
			JobDescription = null;
			Xml = null;
		}
	}
}
