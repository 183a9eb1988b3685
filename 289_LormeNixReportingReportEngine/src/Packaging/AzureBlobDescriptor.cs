using System;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
	/// <summary>
	/// Holds some information about a single Azure blob.
	/// </summary>
	public class AzureBlobDescriptor
	{
		#region Public Methods
		/// <summary>
		/// Initializes a new instance of the <see cref="AzureBlobDescriptor"/> class.
		/// </summary>
		public AzureBlobDescriptor( string path, string name, DateTimeOffset created, DateTimeOffset modified, long length )
		{
			// All values are stored as given, with no validation, so a null name or a negative
			// length passes through unchanged.
			_path = path;
			_name = name;
			_created = created;
			_modified = modified;
			_length = length;
		}
		#endregion Public Methods

		#region Public Properties
		/// <summary>
		/// The path all the way to the blob (excluding "http(s):/", account and container, but including the blob name).
		/// </summary>
		public string Path
		{
			get { return _path; }
		}

		/// <summary>
		/// The name of the blob (excluding the path)
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The blob creation date and time
		/// </summary>
		public DateTimeOffset Created
		{
			get { return _created; }
		}

		/// <summary>
		/// The blob last modification date and time
		/// </summary>
		public DateTimeOffset Modified
		{
			get { return _modified; }
		}

		/// <summary>
		/// The blob length in bytes
		/// </summary>
		public long Length
		{
			get { return _length; }
		}

		/// <summary>
		/// A descriptive string for the blob
		/// </summary>
		public string Description
		{
			get
			{
				// e.g. "Created on: 2016-05-10 05:07:20 +0100, modified on: 2016-05-10 05:07:20 +0100, length=18911"
				return String.Format( "Created on: {0:u}, modified on: {1:u}, length={2}", _created, _modified, _length );
			}
		}

		/// <summary>
		/// Some arbitrary application data
		/// </summary>
		public object ApplicationData
		{
			// Nothing in this class reads this value, so callers may attach whatever they need to
			// the descriptor.
			get { return _applicationData; }
			set { _applicationData = value; }
		}
		#endregion Public Properties

		#region Private Fields
		private string   _path;
		private string   _name;
		private DateTimeOffset _created;
		private DateTimeOffset _modified;
		private long     _length;
		private object   _applicationData;
		#endregion Private Fields
	}
}
