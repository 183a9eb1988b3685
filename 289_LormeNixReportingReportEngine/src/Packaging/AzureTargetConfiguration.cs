using System;
using System.Linq;

using System.IO;
using System.Xml;

using LormeNix.Reporting.SystemHelper;

using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
	/// <summary>
	/// Describes where to store the model report results in an Azure blob container.
	/// </summary>
	public class AzureTargetConfiguration
	{
		#region Public Methods
		/// <summary>
		/// Creates an <see cref="AzureTargetConfiguration"/> object from an AzureTarget XML string.
		/// </summary>
		/// <param name="azureTargetXml"></param>
		/// <returns>The <see cref="AzureTargetConfiguration"/> object; an empty one if <paramref name="azureTargetXml"/> is <see langword="null"/> or empty.</returns>
		public static AzureTargetConfiguration CreateFromXml( string azureTargetXml )
		{
			string connectionString = null;
			string storageAccount = null;
			string storageKey = null;
			string container = null;
			string folder = null;

			// Create all target configurations from the XML data.
			if ( !String.IsNullOrEmpty(azureTargetXml) )
			{
				using ( XmlReader r = XmlHelper.ReadXmlString(azureTargetXml) )
				{
					// The loop stops at the first end element, so only the direct children of the
					// first element are read. Unknown children are skipped whole so their inner
					// elements can't match a known name.
					while ( r.Read() )
					{
						if ( r.NodeType == XmlNodeType.Element )
						{
							switch ( r.LocalName )
							{
								case "ConnectionString":
									connectionString = XmlHelper.ReadElementAsText(r);
									break;

								case "AccountName":
									storageAccount = XmlHelper.ReadElementAsText(r);
									break;

								case "AccountKey":
									storageKey = XmlHelper.ReadElementAsText(r);
									break;

								case "Container":
									container = XmlHelper.ReadElementAsText(r);
									break;

								case "TargetFolder":
									folder = XmlHelper.ReadElementAsText(r);
									break;

								default:
									XmlHelper.SkipXmlElement(r);
									break;
							}
						}
						else if ( r.NodeType == XmlNodeType.EndElement )
							break;
					}
				}

				// Either a connection string is required, or an account name plus a key; a key
				// that is present but empty still passes. The container must be non-empty, while
				// the folder only has to be present and may be empty.
				if ( ((String.IsNullOrEmpty(connectionString)) && ((String.IsNullOrEmpty(storageAccount)) || (storageKey == null)))
					|| String.IsNullOrEmpty(container)
					|| folder == null
				)
					throw new ArgumentException( "Azure target configuration incomplete." );
			}
			else
			{
				// Empty input yields a configuration with every field empty, which IsValid then
				// reports as false.
				connectionString = String.Empty;
				storageAccount   = String.Empty;
				storageKey       = String.Empty;
				container        = String.Empty;
				folder           = String.Empty;
			}

			return new AzureTargetConfiguration( connectionString, storageAccount, storageKey, container, folder );
		}

		/// <summary>
		/// Creates an <see cref="AzureTargetConfiguration"/> object from a storage connection string and container data.
		/// </summary>
		/// <param name="storageConnectionString"></param>
		/// <param name="storageContainer"></param>
		/// <param name="targetFolder"></param>
		/// <returns></returns>
		public static AzureTargetConfiguration CreateFromData( string storageConnectionString, string storageContainer, string targetFolder )
		{
			// The connection string overload clears the account name and key, so ConnectionString
			// returns the string exactly as given.
			return new AzureTargetConfiguration( storageConnectionString, String.Empty, String.Empty, storageContainer, targetFolder );
		}

		/// <summary>
		/// Creates an <see cref="AzureTargetConfiguration"/> object from a storage account name, key, and container data.
		/// </summary>
		/// <param name="storageAccountName"></param>
		/// <param name="storageAccountKey"></param>
		/// <param name="storageContainer"></param>
		/// <param name="targetFolder"></param>
		/// <returns></returns>
		public static AzureTargetConfiguration CreateFromData( string storageAccountName, string storageAccountKey, string storageContainer, string targetFolder )
		{
			return new AzureTargetConfiguration( String.Empty, storageAccountName, storageAccountKey, storageContainer, targetFolder );
		}

		#endregion Public Methods

		#region Public Properties
		/// <summary>
		/// Returns a descriptive string for a <see cref="AzureTargetConfiguration"/> object. (UI use only, client is not supposed to parse it.)
		/// </summary>
		public string Description
		{
			get
			{
				string storage;

				// use account name or parse executing account name from connection string
				if ( String.IsNullOrEmpty(_storageConnectionString) )
					storage = _storageAccountName;
				else if ( _storageConnectionString.Contains(_useDevelopmentStorageKey) )
					storage = _useDevelopmentStorageKey;
				else
				{
					// parse connection string to extract storage account name
					storage = "From connection";

					// For "AccountName=abc;AccountKey=..." the index lands after the tag and the
					// name ends at the next ';', giving "abc". If no ';' follows, the text stays
					// "From connection".
					int cIndex = _storageConnectionString.IndexOf( _connectionStringAccountNameTag );
					if ( cIndex != -1 )
					{
						cIndex += _connectionStringAccountNameTag.Length;
						int eIndex = _storageConnectionString.IndexOf( ";", cIndex );
						if ( eIndex > cIndex )
							storage = _storageConnectionString.Substring( cIndex, eIndex - cIndex );
					}
				}


				// An empty storage name, such as that of an empty configuration, gives an empty
				// description instead of a half-filled format.
				if ( String.IsNullOrEmpty(storage) )
					return String.Empty;

				if ( String.IsNullOrEmpty(_targetFolder) )
					return String.Format( EngineResourceHelper.GetResourceString("AzureTargetNoFolderDescriptionFormat"), storage, _storageContainer );
				else
					return String.Format( EngineResourceHelper.GetResourceString("AzureTargetFullDescriptionFormat"), storage, _storageContainer, _targetFolder );
			}
		}

		/// <summary>
		/// Indicates whether the Target has any content or not.
		/// This could be used to quickly check whether the client did not configure anything.
		/// </summary>
		public bool IsValid
		{
			get
			{
				// Only the account name or the connection string is checked here; the container
				// and folder are not.
				return ((!String.IsNullOrEmpty(_storageAccountName)) || (!String.IsNullOrEmpty(_storageConnectionString)));
			}
		}

		/// <summary>
		/// The Storage Connection String required for SAS authorization.
		/// </summary>
		public string StorageConnectionString
		{
			get { return _storageConnectionString; }
		}

		/// <summary>
		/// Indicates whether the Target has a storage connection string.
		/// </summary>
		public bool HasStorageConnectionString
		{
			get { return !String.IsNullOrEmpty(_storageConnectionString); }
		}

		/// <summary>
		/// The storage account name
		/// </summary>
		public string StorageAccountName
		{
			get { return _storageAccountName; }
		}

		/// <summary>
		/// The storage account key
		/// </summary>
		public string StorageAccountKey
		{
			get { return _storageAccountKey; }
		}

		/// <summary>
		/// The storage container name
		/// </summary>
		public string StorageContainer
		{
			get { return _storageContainer; }
		}

		/// <summary>
		/// The target folder name where to place the job results.
		/// </summary>
		public string TargetFolder
		{
			get { return _targetFolder; }
		}

		/// <summary>
		/// Indicates whether a target folder is specified or not.
		/// </summary>
		public bool HasTargetFolder
		{
			get { return !String.IsNullOrEmpty(_targetFolder); }
		}

		/// <summary>
		/// Gets the connection string.
		/// </summary>
		/// <value>The connection string.</value>
		public string ConnectionString
        {
			get
            {
				if (!string.IsNullOrEmpty(_storageConnectionString))
				{
					return _storageConnectionString;
                }

				// This path is reached only when the connection string is empty, so the account
				// name must be non-null here or Contains throws.
				if (_storageAccountName.Contains(_useDevelopmentStorageKey))
				{
					return "UseDevelopmentStorage=true";
                }

				// The account name and key are concatenated without escaping, so a ';' inside
				// either of them would split the result into extra fields.
				return @"DefaultEndpointsProtocol=https;AccountName=" + _storageAccountName + ";AccountKey=" + _storageAccountKey + ";EndpointSuffix=core.windows.net";
            }
        }

		/// <summary>
		/// Returns an XML string (UTF8) describing this Azure target.
		/// </summary>
		public string XmlDefinition
		{
			get
			{
				string targetXml;

				// Disposing the inner target writer before GetResult ensures the target element is
				// closed in the returned XML.
				using ( PackageWriter w = PackageWriter.CreatePackageWriter() )
				{
					using ( w.CreateAzureTargetWriter( _storageConnectionString, _storageAccountName, _storageAccountKey, _storageContainer, _targetFolder) )
					{ }

					targetXml = w.GetResult();
				}

				return targetXml;
			}
		}
		#endregion Public Properties

		#region Internal Methods
		// for internal server use
		internal string MakeFilePath( string blobName, bool overwrite )
		{
			// This resolves against the local file system, not against blob storage. With
			// overwrite false, "a.pdf" becomes "a (2).pdf", then "a (3).pdf", and so on until a
			// free name is found.
			string effectiveFilePath = Path.Combine( _targetFolder, blobName );

			if ( !overwrite && File.Exists(effectiveFilePath) )
			{
				int count = 2;
				string fileName = Path.GetFileNameWithoutExtension( blobName );
				string fileExt = Path.GetExtension( blobName );

				do
				{
					string tryFileName = String.Format( "{0} ({1}){2}", fileName, count++, fileExt );
					effectiveFilePath = Path.Combine( _targetFolder, tryFileName );
				} while ( File.Exists(effectiveFilePath) );
			}

			return effectiveFilePath;
		}

		public string MakeReportDefinitionBlobName( Guid id )
		{
			return MakeBlobName( id, _definitionBlobSubfolder );
		}

		public string MakeUiRequirementsBlobName( Guid id )
		{
			return MakeBlobName( id, _uiBlobSubfolder );
		}

		public string MakeReportJobBlobName( Guid id )
		{
			return MakeBlobName( id, _jobBlobSubfolder );
		}

		public string MakeSchemeDefinitionBlobName( Guid id )
		{
			return MakeBlobName( id, _schemeDefinitionBlobSubfolder );
		}

		public string MakeSchemeUiRequirementsBlobName( Guid id )
		{
			return MakeBlobName( id, _schemeUiBlobSubfolder );
		}

		public string MakeSchemeJobBlobName( Guid id )
		{
			return MakeBlobName( id, _schemeJobBlobSubfolder );
		}

		public string MakeReportOutputBlobName( string blobName )
		{
			return MakeBlobName( blobName, _outputBlobSubfolder );
		}

		public string MakeReportDefinitionBlobPrefix()
		{
			return MakeBlobPrefix( _definitionBlobSubfolder );
		}

		public string MakeUiBlobPrefix()
		{
			return MakeBlobPrefix( _uiBlobSubfolder );
		}

		public string MakeJobBlobPrefix()
		{
			return MakeBlobPrefix( _jobBlobSubfolder );
		}

		public string MakeSchemeDefinitionBlobPrefix()
		{
			return MakeBlobPrefix( _schemeDefinitionBlobSubfolder );
		}

		public string MakeSchemeUiBlobPrefix()
		{
			return MakeBlobPrefix( _schemeUiBlobSubfolder );
		}

		public string MakeSchemeJobBlobPrefix()
		{
			return MakeBlobPrefix( _schemeJobBlobSubfolder );
		}

		public string MakeOutputBlobPrefix()
		{
			return MakeBlobPrefix( _outputBlobSubfolder );
		}
		#endregion Internal Methods

		#region Private Methods
		// for internal use
		private string MakeBlobName( Guid id, string subfolder )
		{
			return MakeBlobName( id.ToString(), subfolder );
		}

		/// <summary>
		/// Path.Combine uses '\' on Windows, so names built here use backslashes, unlike the '/'
		/// used by the prefixes below. For a folder "f" and id g the result is f\def\g.
		/// </summary>
		private string MakeBlobName( string blobName, string subfolder )
		{
			string folder;

			if ( this.HasTargetFolder )
				folder = Path.Combine( this.TargetFolder, subfolder );
			else
				folder = subfolder;

			return Path.Combine( folder, blobName );
		}

		/// <summary>
		/// For folder "f" and "def" the prefix is "f/def/". The trailing separator stops "def" from
		/// also matching "def2"-style siblings.
		/// </summary>
		private string MakeBlobPrefix( string subfolder )
		{
			string prefix;

			if ( this.HasTargetFolder )
				prefix = TargetFolder + _blobPrefixSeparator + subfolder + _blobPrefixSeparator;
			else
				prefix = subfolder + _blobPrefixSeparator;

			return prefix;
		}
		#endregion Private Methods

		#region Private Constructors
		private AzureTargetConfiguration( string storageConnectionString, string storageAccountName, string storageAccountKey, string storageContainer, string targetFolder )
		{
			_storageConnectionString = storageConnectionString;
			_storageAccountName = storageAccountName;
			_storageAccountKey = storageAccountKey;
			_storageContainer = storageContainer;
			_targetFolder = targetFolder;
		}
		#endregion Private Constructors

		const string _definitionBlobSubfolder   = "def";
		const string _uiBlobSubfolder           = "ui";
		const string _jobBlobSubfolder          = "job";
		const string _schemeDefinitionBlobSubfolder = "scheme-def";
		const string _schemeUiBlobSubfolder = "scheme-ui";
		const string _schemeJobBlobSubfolder = "scheme-job";
		const string _outputBlobSubfolder       = "out";
		const string _blobPrefixSeparator = "/";
		const string _useDevelopmentStorageKey = "UseDevelopmentStorage";
		const string _connectionStringAccountNameTag = "AccountName=";

		private string _storageConnectionString;
		private string _storageAccountName;
		private string _storageAccountKey;
		private string _storageContainer;
		private string _targetFolder;
	}
}
