/*
 * Two observable data contracts for search results: JobOverview carries one job's summary fields
 * and JobSearchResults wraps a single overview. Every setter goes through the base class Set or
 * SetObject helpers. String setters turn null into an empty string, so those members can be read
 * as non-null once set. Each Init override calls base.Init first and then assigns null through the
 * setters, which leaves strings empty, Components an empty array and Overview a fresh JobOverview.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.TransferCenter.SharedTypes.Search;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class JobOverview : Observable
	{
		/// <summary>
		/// The value-type fields (the flags, SentDate and DownloadCount) are not assigned by Init,
		/// so a new instance holds false, zero or DateTime.MinValue for them.
		/// </summary>
		private bool _hasPDFs;
		private bool _hasSeparatePDF;
		private bool _hasCombinedPDF;
		private string _trackingNumber;
		private string _name;
		private string _description;
		private string _version;
		private string _type;
		private string _office;
		private DateTime _sentDate;
		private ComponentReference[] _components;
		private string _status;
		private string _sender;
		private string _company;
		private string _state;
		private int _downloadCount;
		private bool _canAutoSeal;
		private bool _isSealInfoRequiredForAutoSeal;

		[DataMember]
		public bool HasPDFs
		{
			get { return _hasPDFs; }
			set { Set(ref _hasPDFs, value, nameof(HasPDFs)); }
		}

		[DataMember]
		public bool HasSeparatePDF
		{
			get { return _hasSeparatePDF; }
			// This setter and HasCombinedPDF's raise change notification, like the others.
			set { Set(ref _hasSeparatePDF, value, nameof(HasSeparatePDF)); }
		}

		[DataMember]
		public bool HasCombinedPDF
		{
			get { return _hasCombinedPDF; }
			set { Set(ref _hasCombinedPDF, value, nameof(HasCombinedPDF)); }
		}

		[DataMember]
		public string TrackingNumber
		{
			get { return _trackingNumber; }
			// TrackingNumber, like the other string members, stores string.Empty for null, so an
			// unset tracking number reads as an empty string rather than null.
			set { Set(ref _trackingNumber, value ?? string.Empty, nameof(TrackingNumber)); }
		}

		[DataMember]
		public string Name
		{
			get { return _name; }
			set { Set(ref _name, value ?? string.Empty, nameof(Name)); }
		}

		[DataMember]
		public string Description
		{
			get { return _description; }
			set { Set(ref _description, value ?? string.Empty, nameof(Description)); }
		}

		[DataMember]
		public string Version
		{
			get { return _version; }
			set { Set(ref _version, value ?? string.Empty, nameof(Version)); }
		}

		[DataMember]
		public string Type
		{
			get { return _type; }
			set { Set(ref _type, value ?? string.Empty, nameof(Type)); }
		}

		[DataMember]
		public string Office
		{
			get { return _office; }
			set { Set(ref _office, value ?? string.Empty, nameof(Office)); }
		}

		[DataMember]
		public DateTime SentDate
		{
			get { return _sentDate; }
			set { Set(ref _sentDate, value, nameof(SentDate)); }
		}

		[DataMember]
		public ComponentReference[] Components
		{
			get { return _components; }
			// A null array is replaced with an empty one, so Components can be enumerated without
			// a null check.
			set { SetObject(ref _components, value ?? new ComponentReference[0], nameof(Components)); }
		}

		[DataMember]
		public string Status
		{
			get { return _status; }
			set { Set(ref _status, value ?? string.Empty, nameof(Status)); }
		}

		[DataMember]
		public string Sender
		{
			get { return _sender; }
			set { Set(ref _sender, value ?? string.Empty, nameof(Sender)); }
		}

		[DataMember]
		public string Company
		{
			get { return _company; }
			set { Set(ref _company, value ?? string.Empty, nameof(Company)); }
		}

		[DataMember]
		public string State
		{
			get { return _state; }
			set { Set(ref _state, value ?? string.Empty, nameof(State)); }
		}

		[DataMember]
		public int DownloadCount
		{
			get { return _downloadCount; }
			set { Set(ref _downloadCount, value, nameof(DownloadCount)); }
		}

		[DataMember]
		public bool CanAutoSeal
		{
			get { return _canAutoSeal; }
			set { Set(ref _canAutoSeal, value, nameof(CanAutoSeal)); }
		}

		[DataMember]
		public bool IsSealInfoRequiredForAutoSeal
		{
			get { return _isSealInfoRequiredForAutoSeal; }
			set { Set(ref _isSealInfoRequiredForAutoSeal, value, nameof(IsSealInfoRequiredForAutoSeal)); }
		}

		#region Observable

		/// <summary>
		/// Initializes data members with defaults, call base.Init() inheriting instances
		/// </summary>
		protected override void Init()
		{
			// Runs before the assignments below so the base class state is set up first; the null
			// assignments then rely on each setter's null coercion to produce empty defaults.
			base.Init();

			Name = null;
			Description = null;
			TrackingNumber = null;
			Version = null;
			Type = null;
			Office = null;
			Components = null;
			Status = null;
			Sender = null;
			Company = null;
			State = null;
		}

		#endregion Observable
	}

	[Serializable]
	[DataContract]
	public sealed class JobSearchResults : Observable
	{
		private JobOverview _overview;

		[DataMember]
		public JobOverview Overview
		{
			get { return _overview; }
			// A null overview becomes a new JobOverview, so Overview is never null after an
			// assignment or Init.
			set { SetObject(ref _overview, value ?? new JobOverview(), nameof(Overview)); }
		}

		#region Observable

		/// <summary>
		/// Initializes data members with defaults, call base.Init() inheriting instances
		/// </summary>
		protected override void Init()
		{
			base.Init();

			Overview = null;
		}

		#endregion Observable
	}
}
