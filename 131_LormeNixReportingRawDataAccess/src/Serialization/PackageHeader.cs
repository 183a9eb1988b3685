using System;
using System.Xml;
using System.Globalization;
using LormeNix.Reporting.RawDataAccess.Properties;

namespace LormeNix.Reporting.RawDataAccess.Serialization
{
	public class PackageHeader
	{
		#region Public constants

		/// <summary>
		/// This value specifies the maximum schema version that a package can use.
		/// </summary>
		public const double CurrentPackageVersion = 2.0;

		/// <summary>
		/// This value specified the lowest version of a package XML file that is
		/// acceptable for importing.
		/// </summary>
		public const double MinimumPackageVersion = 2.0;

		#endregion

		#region Private constants

		/// <summary>
		/// This constant defines the tag root for the file information
		/// </summary>
		private const string _tagHeaderRoot  = "PackageHeader";

		/// <summary>
		/// This constant defines the top-level tag for the database version
		/// </summary>
		private const string _tagDatabaseVersion = "DatabaseVersion";

		/// <summary>
		/// This constant defines the top-level tag for the export package version
		/// </summary>
		private const string _tagPackageVersion = "PackageVersion";

		/// <summary>
		/// This constant defines the top-level tag for export source user
		/// </summary>
		private const string _tagSourceUser = "SourceUser";

		/// <summary>
		/// This constant defines the top-level tag for export source domain
		/// </summary>
		private const string _tagSourceDomain = "SourceDomain";

		/// <summary>
		/// This constant defines the top-level tag for export source machine
		/// </summary>
		private const string _tagSourceMachine = "SourceMachine";

		/// <summary>
		/// This constant defines the top-level tag for export date
		/// </summary>
		private const string _tagCreationDate = "CreationDate";

		#endregion

		#region Private fields

		/// <summary>
		/// This field represents the eTrac database version
		/// </summary>
		private string _databaseVersion;

		/// <summary>
		/// This field represents the package (XML file internal) version.
		/// </summary>
		private double _packageVersion;

		/// <summary>
		/// This field represents the user that created the underlying file
		/// </summary>
		private string _creationUser;

		/// <summary>
		/// This field represents the domain that created the underlying file
		/// </summary>
		private string _creationDomain;

		/// <summary>
		/// This field represents the machine that created the underlying file
		/// </summary>
		private string _creationMachine;

		/// <summary>
		/// This field represents the date and time when the file was created
		/// </summary>
		private DateTime _creationDate;

		#endregion

		#region Public properties

		/// <summary>
		/// This property provides access to the database version
		/// </summary>
		public string DatabaseVersion
		{
			get { return _databaseVersion; }
		}
		
		/// <summary>
		/// This property provides access to the export package version
		/// </summary>
		public double PackageVersion
		{
			get { return _packageVersion; }
		}

		/// <summary>
		/// This property provides access to eTrac/WB source user
		/// </summary>
		public string SourceUser
		{
			get { return _creationUser; }
		}

		/// <summary>
		/// This property provides access to eTrac/WB source domain
		/// </summary>
		public string SourceDomain
		{
			get { return _creationDomain; }
		}

		/// <summary>
		/// This property provides access to eTrac/WB source machine
		/// </summary>
		public string SourceMachine
		{
			get { return _creationMachine; }
		}

		/// <summary>
		/// This property provides access to export date
		/// </summary>
		public DateTime CreationDate
		{
			get { return _creationDate; }
		}

		#endregion

		/// <summary>
		/// This constructor allows the file header information to be created from
		/// its contents.
		/// </summary>
		public PackageHeader(string databaseVersion)
		{
			_databaseVersion = databaseVersion;
			_packageVersion = CurrentPackageVersion;
			_creationUser = Environment.UserName;
			_creationDomain = Environment.UserDomainName;
			_creationMachine = Environment.MachineName;
			// The local time is recorded with no time zone in the written text, so a reader in
			// another zone sees the exporter's wall-clock time.
			_creationDate = DateTime.Now;
		}

		/// <summary>
		/// This constructor allows a file header information structure to be created from the 
		/// contents of an exported package XML file.
		/// </summary>
		/// <param name="reader">the reader to process</param>
		public PackageHeader(XmlReader reader)
		{
			// Initialise the fields to their default value so that
			// they will always be valid in the case of an unrecognised document.

			_databaseVersion = string.Empty;
			// A version of 0.0 stays below MinimumPackageVersion, so a header missing the
			// PackageVersion element is recognisable as unacceptable.
			_packageVersion = 0.0;
			_creationUser = string.Empty;
			_creationDomain = string.Empty;
			_creationMachine = string.Empty;
			// A header without a CreationDate reports the time it was read, not when it was
			// created.
			_creationDate = DateTime.Now;

			// Read in the XML elements that comprise the package header.

			while (reader.Read())
			{
				// Empty elements are skipped without changing the defaults, so <SourceUser/>
				// leaves the user as an empty string.
				if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
				{
					switch (reader.LocalName)
					{
						case _tagDatabaseVersion:
							_databaseVersion = XmlHelper.ReadElementAsText(reader);
							break;
							
						case _tagPackageVersion:
							XmlHelper.ReadElementAsDouble(reader, ref _packageVersion);
							break;

						case _tagSourceUser:
							_creationUser = XmlHelper.ReadElementAsText(reader);
							break;

						case _tagSourceDomain:
							_creationDomain = XmlHelper.ReadElementAsText(reader);
							break;

						case _tagSourceMachine:
							_creationMachine = XmlHelper.ReadElementAsText(reader);
							break;

						case _tagCreationDate:
							XmlHelper.ReadElementAsDateTime(reader, ref _creationDate);
							break;

						default:
							// Unknown elements are skipped whole, so newer header fields do not
							// stop the read.
							XmlHelper.SkipXmlElement(reader);
							break;
					}
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					// The first end tag met at this level is the header's own closing tag, which
					// ends the read; the reader must therefore start inside the header element.
					break;
				}
			}

		}

		public void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement(_tagHeaderRoot);

			writer.WriteElementString(_tagDatabaseVersion, _databaseVersion);
			// The invariant culture keeps the decimal point a dot, for example 2.0 is written as
			// "2", so the header reads back the same in any locale.
			writer.WriteElementString(_tagPackageVersion, _packageVersion.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString(_tagSourceUser, _creationUser);
			writer.WriteElementString(_tagSourceDomain, _creationDomain);
			writer.WriteElementString(_tagSourceMachine, _creationMachine);
			writer.WriteElementString(_tagCreationDate, _creationDate.ToString(CultureInfo.InvariantCulture));

			writer.WriteEndElement();
		}
	}
}
