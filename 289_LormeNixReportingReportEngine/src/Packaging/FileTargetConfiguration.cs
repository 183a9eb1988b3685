using System;
using System.IO;

using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
	/// <summary>
	/// Describes where to store the model results in the file system.
	/// </summary>
	public class FileTargetConfiguration
	{
		#region Public Methods
		/// <summary>
		/// Creates a <see cref="FileTargetConfiguration"/> object from a FileTarget XML string.
		/// </summary>
		/// <param name="fileTargetXML"></param>
		/// <returns></returns>
		public static FileTargetConfiguration CreateFromXml( string fileTargetXML )
		{
			string fileTargetFolder;

			// Only the text of the first element is read, so the element name does not matter.
			// With no XML, the target folder falls back to the user's documents folder.
			if (!String.IsNullOrEmpty(fileTargetXML))
			{
				using ( var targetXml = XmlHelper.ReadXmlString(fileTargetXML) )
				{
					fileTargetFolder = XmlHelper.ReadElementAsText( targetXml );
				}
			}
			else
			{
				fileTargetFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			return new FileTargetConfiguration( fileTargetFolder );
		}

		/// <summary>
		/// Creates a <see cref="FileTargetConfiguration"/> object from a folder path.
		/// </summary>
		/// <param name="fileTargetFolder"></param>
		/// <returns></returns>
		public static FileTargetConfiguration CreateFromFolderPath(string fileTargetFolder)
		{
			return new FileTargetConfiguration(fileTargetFolder);
		}
		#endregion Public Methods

		#region Public Properties
		/// <summary>
		/// Returns a descriptive string for a <see cref="FileTargetConfiguration"/> object. (UI use only, client is not supposed to parse it.)
		/// </summary>
		public string Description
		{
			get
			{
				return _targetFolder;
			}
		}

		/// <summary>
		/// Returns an XML string (UTF8) describing this file target.
		/// </summary>
		public string XmlDefinition
		{
			get
			{
				// Escaping keeps characters such as '&' or '<' in the path from breaking the XML.
				string folderElement = "<FolderPath>" + System.Security.SecurityElement.Escape( _targetFolder ) + "</FolderPath>";
				return folderElement;
			}
		}
		#endregion Public Properties

		#region Internal Methods
		// for internal server use
		internal string MakeFilePath( string fileName, bool overwrite )
		{
			// With overwrite false, "r.csv" becomes "r (2).csv", then "r (3).csv", and so on until
			// no file exists. The check and the later write are not atomic.
			string effectiveFilePath = Path.Combine( _targetFolder, fileName );

			if ( !overwrite && File.Exists(effectiveFilePath) )
			{
				int count = 2;
				string fileNamePart = Path.GetFileNameWithoutExtension( fileName );
				string filExt = Path.GetExtension( fileName );

				do
				{
					string tryFileName = String.Format( "{0} ({1}){2}", fileNamePart, count++, filExt );
					effectiveFilePath = Path.Combine( _targetFolder, tryFileName );
				} while ( File.Exists(effectiveFilePath) );
			}

			return effectiveFilePath;
		}
		#endregion Internal Methods

		#region Private Constructors
		private FileTargetConfiguration( string fileTarget )
		{
			_targetFolder = fileTarget;
		}
		#endregion Private Constructors

		private string _targetFolder;
	}
}
