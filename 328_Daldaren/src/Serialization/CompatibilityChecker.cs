using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO ;
using Daldaren.Serialization ;
using Daldaren.LocalizedStrings ;
using Daldaren.RegData;
using Daldaren.Utilities ;
using Daldaren.Security;
using LormeNix.Settings;

#pragma warning disable 1591x
namespace Daldaren.Serialization
{
	public static class CompatibilityChecker
	{
		public static SerializeHelper.PersistType ReadFileHeaders(Stream stream, string fileName, out byte[] savedFileHeader)
		{
			bool   canBeOpened = false ;
			bool savedVersionIs7_2_4_OrOlder = IsHeaderVersion( stream, LegacyFileVersion724, out savedFileHeader ) ;

			if( savedVersionIs7_2_4_OrOlder || IsHeaderVersion( stream, LegacyFileVersion402, out savedFileHeader ) )
			{
				List<Byte> bHeaderVersion = new List<Byte>(savedFileHeader);

				//Add the product Config to the file header version
				byte[] savedAppConfiguration = new byte[ CurrentFileProgramConfiguration.Length ];

				stream.Read( savedAppConfiguration, 0, CurrentFileProgramConfiguration.Length ) ;

				CheckIncompatibleRegion(savedAppConfiguration, fileName);
				bHeaderVersion.AddRange(savedAppConfiguration);

				//Add the product version to the file header version
				SerializeHelper.PersistType pType = SerializeHelper.PersistType.CurrentFormat ;

				if( savedVersionIs7_2_4_OrOlder )
				{
					byte[] savedApplicationVersion = new byte[ CurrentApplicationVersion.Length ];

					stream.Read( savedApplicationVersion, 0, CurrentApplicationVersion.Length ) ;
#if DEBUG
                    Debug_AllowDeveloperPassHeaderCheck(ref savedApplicationVersion, fileName);
#endif
                    CheckModelNewerThanApplication(savedApplicationVersion);
					bHeaderVersion.AddRange(savedApplicationVersion);

					canBeOpened = CompareArray(savedApplicationVersion, new byte[]{7,2,5}) > 0 ;

					if( canBeOpened )
						pType = AppVersionToPersistType( savedApplicationVersion ) ;
				}

				savedFileHeader = bHeaderVersion.ToArray();

				if( canBeOpened )
				{
                    return pType ;
				}
				else
				{
					if( ! savedVersionIs7_2_4_OrOlder )
					{
						return SerializeHelper.PersistType.V420 ;
					}
					else
					{
						return SerializeHelper.PersistType.V724 ;
					}
				}
			}
			else
			{
				stream.Seek( 0, SeekOrigin.Begin ) ;

				byte[] savedFileLegacyVersion1 = (savedFileHeader = new byte[ LegacyOfsVersion1.Length ]) ;

				stream.Read( savedFileLegacyVersion1, 0, LegacyOfsVersion1.Length ) ;

				if( CompareArray( savedFileLegacyVersion1, LegacyOfsVersion1 ) == 0 )
				{
					return SerializeHelper.PersistType.V410 ;
				}
				else if( savedFileLegacyVersion1[0] == 'O' && savedFileLegacyVersion1[1] == 'F' && savedFileLegacyVersion1[2] == 'S' && (savedFileLegacyVersion1[3] == 'A' || savedFileLegacyVersion1[3] == 0x01) ) //Reject all other products.
				{
					throw new IncompatibleRegionException( string.Format(Strings.Text(Strings.ID.FileOpen_IncompatibleRegion), fileName, ProgramConfiguration.CurrentConfiguration.ToString(), Strings.Text(Strings.ID.ViewCaption_Application) ) ) ;
				}
				else
				{
					stream.Seek( 0, SeekOrigin.Begin ) ;

					return SerializeHelper.PersistType.V725 ;
				}
			}
		}

        [Conditional("DEBUG")]
        static void Debug_AllowDeveloperPassHeaderCheck(ref byte[] headerVersion, string fileName)
        {
            byte[] appVersion = CurrentApplicationVersion;
            bool inDevVersion = false;

            //Cross Version Developermode
            if((appVersion[0] == 7) && (appVersion[1] == 4) && (appVersion[2] == 0) && (headerVersion[0] == 8) && (headerVersion[1] == 0) && (headerVersion[2] == 0))
            {
                inDevVersion = true;
            }

            if(inDevVersion)
            {
                //Check if this file was previously checkout inside Developermode, then trust that decision again.
                // Otherwise ask for a trust extension
                bool isDevAllowedFile = false;
                if(devAllowedFiles != null && devAllowedFiles.Contains(fileName))
                {
                    isDevAllowedFile = true;
                }
                else
                {
                    isDevAllowedFile = MessageBox.Show(string.Format("Trying to open a {0}.{1}.{2} file in {3}.{4}.{5}. Would you like to allow it?",
                                                                      headerVersion[0], headerVersion[1], headerVersion[2],
                                                                      appVersion[0], appVersion[1], appVersion[2]), "Allow Open",
                                                                      MessageBoxButtons.OKCancel) == DialogResult.OK;
                }

                if(isDevAllowedFile)
                {
                    headerVersion = CurrentApplicationVersion;
                    if(devAllowedFiles == null)
                    {
                        devAllowedFiles = new List<string>();
                    }
                    devAllowedFiles.Add(fileName);
                }
            }
        }

        static bool IsHeaderVersion( Stream stream, byte[] knownHeaderVersion, out byte[] diskVersion )
		{
			// NOTE: We need to seek to the beginning of the stream!
			stream.Seek( 0, SeekOrigin.Begin ) ;

			diskVersion = new byte[ knownHeaderVersion.Length ] ;

			stream.Read( diskVersion, 0, knownHeaderVersion.Length ) ;

			return CompareArray( diskVersion, knownHeaderVersion ) == 0 ;
		}

#region Zip Archive Header Version

        /// <summary>
        /// This is only called after we have already verified the compatibility of the opening file (ReadFileHeader)
        /// </summary>
        public static SerializeHelper.PersistType ValidateFileHeader( byte[] header, string fileName, bool checkProductVersion = true )
		{
			// Check System Identification
			byte[] savedApplicationConfig = new byte[CurrentFileProgramConfiguration.Length];
			System.Array.Copy( header, 0, savedApplicationConfig, 0, savedApplicationConfig.Length ) ;
			CheckIncompatibleRegion(savedApplicationConfig, fileName);

			// Check Product Identification
			byte[] savedProductVersion = new byte[ProductIDFixedLength];
			System.Array.Copy( header, savedApplicationConfig.Length, savedProductVersion, 0, savedProductVersion.Length ) ;
			if(checkProductVersion)
			{
				CheckSupportedFileHeaders(savedProductVersion, fileName);
			}

			// Check Application Version
			byte[] savedApplicationVersion = new byte[CurrentApplicationVersion.Length];
			System.Array.Copy( header, savedProductVersion.Length + savedApplicationConfig.Length, savedApplicationVersion, 0, savedApplicationVersion.Length ) ;
			CheckModelNewerThanApplication(savedApplicationVersion);

			return AppVersionToPersistType( savedApplicationVersion ) ;
		}

        /// <summary>
        /// Reads the first 3 version numbers saved in the header of the given file
        /// and returns the current application version as well.
        /// </summary>
        public static byte[] GetSavedApplicationVersion( string fileName, out byte[] currentApplicationVersion )
		{
			currentApplicationVersion = CurrentApplicationVersion ;

			byte[] andWhoCares = new byte[3] ;
			byte[] savedFileHeader ;

			using( FileStream fs = File.OpenRead( fileName ) )
			{
                ReadFileHeaders(fs, fileName, out savedFileHeader);

				andWhoCares[0] = savedFileHeader[6] ;
				andWhoCares[1] = savedFileHeader[7] ;
				andWhoCares[2] = savedFileHeader[8] ;
			}

			return andWhoCares ;
		}

		public static bool IsHeaderDifferentFromJobStyle(byte[] header, JobApplicationStyle jobStyle)
		{
			// Check System Identification
			byte[] savedApplicationConfig = new byte[CurrentFileProgramConfiguration.Length];
			System.Array.Copy( header, 0, savedApplicationConfig, 0, savedApplicationConfig.Length ) ;
			
			// Check Product Identification
			byte[] savedProductVersion = new byte[ProductIDFixedLength];
			System.Array.Copy( header, savedApplicationConfig.Length, savedProductVersion, 0, savedProductVersion.Length ) ;

			byte[] applicationVersion = JobStyleFileHeaderID(jobStyle);

			if(CompareArray(savedProductVersion, applicationVersion) != 0)
			{
				byte savedJobStyleFileHeaderCode = savedProductVersion[0];
				byte appHeaderCode = applicationVersion[0];
				//Framing job opened as truss job or truss job opened as framing job
				if(savedJobStyleFileHeaderCode != appHeaderCode &&
				   (savedJobStyleFileHeaderCode == (byte)'E' || savedJobStyleFileHeaderCode == (byte)'S') &&
				   (appHeaderCode == (byte)'E' || appHeaderCode == (byte)'S'))
				{
					if(!SecurityChecker.IsManagement() && SecurityChecker.IsNorthAmericaSapphireEngineering)
						return true;
				}
			}
			return false;
		}

		public static bool IsValidReferenceJob(byte[] header)
		{
			// Check System Identification
			byte[] savedApplicationConfig = new byte[CurrentFileProgramConfiguration.Length];
			System.Array.Copy( header, 0, savedApplicationConfig, 0, savedApplicationConfig.Length ) ;
			
			// Check Product Identification
			byte[] savedProductVersion = new byte[ProductIDFixedLength];
			System.Array.Copy( header, savedApplicationConfig.Length, savedProductVersion, 0, savedProductVersion.Length ) ;

			byte savedJobStyleFileHeaderCode = savedProductVersion[0];
			switch(savedJobStyleFileHeaderCode)
			{
				case (byte)'E':
				case (byte)'S':
					return true;
			}
			return false;
		}

        #endregion

        #region Helpers

        internal static SerializeHelper.PersistType AppVersionToPersistType(byte[] savedApplicationVersion )
		{
			if( CompareArray(savedApplicationVersion, new byte[]{7,3,4}) > 0 )
			{
				return SerializeHelper.PersistType.CurrentFormat ;
			}
			else if( CompareArray(savedApplicationVersion, new byte[]{7,2,5}) > 0 )
			{
				return SerializeHelper.PersistType.V725 ;
			}
			return SerializeHelper.PersistType.V724 ;
		}

		internal static void CheckModelNewerThanApplication(byte[] savedApplicationVersion )
		{
			byte[] currentApplicationVersion = CurrentApplicationVersion ;

			// Use only 3 cells for comparison ('x.y.z');  see CurrentApplicationvVersion Getter.
			System.Array.Resize( ref currentApplicationVersion, 3 ) ;
			System.Array.Resize( ref savedApplicationVersion, 3 ) ;
            FixObsoleteVersionNumbers(ref savedApplicationVersion);

			if( CompareArray(savedApplicationVersion, currentApplicationVersion) > 0 )
			{
				string savedVersion = string.Format( "{0}.{1}.{2}", savedApplicationVersion[0], savedApplicationVersion[1], savedApplicationVersion[2] ) ;
				string diskVersion = string.Format( "{0}.{1}.{2}", currentApplicationVersion[0], currentApplicationVersion[1], currentApplicationVersion[2] ) ;

                throw new ModelNewerThanApplicationException(string.Format(Strings.Text(Strings.ID.FileOpen_JobNewer), savedVersion, diskVersion));
            }
		}

        private static void FixObsoleteVersionNumbers(ref byte[] headerVersion)
        {
            //Exceptions for settings 
            if (SecurityChecker.IsSystemTrace && ApplicationSettings.ApplicationSupportsTrussIntegration)
            {
                if (IsObsoleteSapphireEngineeringVersion50(headerVersion))
                {
                    headerVersion = new byte[3] { 7, 5, 1 } ;
                }
                else if (IsObsoleteSapphireEngineeringVersion57(headerVersion))
                {
                    headerVersion[0] = 7; //Return 7.5 instead of 57.x
                }
            }
        }

        private static bool IsObsoleteSapphireEngineeringVersion57(byte[] headerVersion)
        {
            return headerVersion[0] == 57;
        }

        private static bool IsObsoleteSapphireEngineeringVersion50(byte[] headerVersion)
        {
            return ((headerVersion[0] == 50 || headerVersion[0] == 0x32) && headerVersion[1] == 0 && headerVersion[2] == 0);
        }

        internal static void CheckIncompatibleRegion(byte[] savedRegion, string fileName)
        {
            if (CompareArray(savedRegion, CurrentFileProgramConfiguration) != 0)
            {
                throw new IncompatibleRegionException(string.Format(Strings.Text(Strings.ID.FileOpen_IncompatibleRegion), fileName, ProgramConfiguration.CurrentConfiguration.ToString() , Strings.Text( Strings.ID.ViewCaption_Application)));
            }
        }

        internal static int CompareArray(byte[] buffer1, byte[] buffer2)
        {
            for (int i = 0; i < buffer1.Length; ++i)
            {
                int comparison = buffer1[i] - buffer2[i];
                if (comparison != 0) return comparison;
            }
            return 0;
        }

        #endregion

        #region Header File Verison Data
        /// <summary>
        /// The ALMEDEX Version 3 header is followed by the program configuration and the current application version:
        /// 'M', 'I', 'I', 3, configuration, version
        /// </summary>
        public static byte[] CurrentFileStreamHeaderVersion
		{
			get
			{
				List<Byte> headerVersion = new List<Byte>();

                //['M','I','I',0x03]
                headerVersion.AddRange(new byte[] { LegacyFileVersion724[0], LegacyFileVersion724[1], LegacyFileVersion724[2], LegacyFileVersion724[3] });

                //Add configurations
                headerVersion.AddRange(CurrentFileProgramConfiguration);

                //Add Version
                headerVersion.AddRange(CurrentApplicationVersion);

				return headerVersion.ToArray();
			}
		}
		
        /// <summary>
        /// The Zip HEADER consists of the program configuration, the product ID of the job style and the current application version.
        /// </summary>
		public static byte[] JobStyleZipStreamHeaderVersion(JobApplicationStyle jobStyle)
		{
			List<Byte> headerVersion = new List<Byte>();

			//Add configurations
			headerVersion.AddRange(CurrentFileProgramConfiguration);

			//Add Product ID
			headerVersion.AddRange( JobStyleFileHeaderID(jobStyle) );

			//Add Version
			headerVersion.AddRange(CurrentApplicationVersion);

			return headerVersion.ToArray();
		}

		public static byte[] GetSavedZipStreamHeaderVersion(byte[] fileHeader, JobApplicationStyle jobStyle)
		{
			List<Byte> headerVersion = new List<Byte>();

			//Add configurations
			headerVersion.AddRange(CurrentFileProgramConfiguration);

			//Add Product ID
			headerVersion.AddRange( JobStyleFileHeaderID(jobStyle) );

			//Add Version
			headerVersion.Add(fileHeader[6]);
			headerVersion.Add(fileHeader[7]);
			headerVersion.Add(fileHeader[8]);

			return headerVersion.ToArray();
		}

		// 3 Bytes
		/// <summary>
		/// The 'application version' of the current build, 'a.b.c'.
		/// </summary>
		internal static byte[] CurrentApplicationVersion
		{
			get
			{
				string[] versionArray = new BuildInfo().MISHD.Split(new char[] { '.' });
				byte[] currentVersion = new byte[] {	byte.Parse(versionArray[0]), byte.Parse(versionArray[1]), byte.Parse(versionArray[2]) };
				if((currentVersion[0] == 7) && (currentVersion[1] == 2) && (currentVersion[2] == 5))
					currentVersion[2] = 7;

				return currentVersion;
			}
		}

        // 2 Bytes
        internal static byte[] CurrentFileProgramConfiguration
        {
            get
            {
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Alteris))
				{
                    return new byte[] { (byte)'A', (byte)'P' };
				}
				else
				{
                    return new byte[] { (byte)'N', (byte)'A' };
                }
            }
        }

        private static int ProductIDFixedLength = 1;
        
        private static List<string> devAllowedFiles = null ;

        internal static bool CheckSupportedFileHeaders(byte[] savedProductVersion, string fileName)
        {
            List<byte[]> incorrectFileVersions = new List<byte[]>();
            List<JobApplicationStyle> validJobStyles = SupportedJobStylesForFileHeaders();

            foreach (JobApplicationStyle eValidStyle in validJobStyles)
            {
                byte[] validStyleBytes = JobStyleFileHeaderID(eValidStyle);
                if (CompareArray(savedProductVersion, validStyleBytes) != 0) incorrectFileVersions.Add(validStyleBytes);
                else return true;
            }

            foreach (byte[] incorrectStyleBytes in incorrectFileVersions)
            {
                if (CompareArray(savedProductVersion, incorrectStyleBytes) != 0)
                {
                    byte savedJobStyleFileHeaderCode = savedProductVersion[0];
                    byte incorrectHeaderFileCode = incorrectStyleBytes[0];

                    switch (savedJobStyleFileHeaderCode)
                    {
                        case (byte)'S':
                            break;
                        case (byte)'V':
                            break;
                        default: 
                            //Not Truss, Framing or Viewer Job
                            if((savedJobStyleFileHeaderCode != (byte)'E') && 
                                (incorrectHeaderFileCode != (byte)'S') && (incorrectHeaderFileCode != (byte)'V') && 
                                (incorrectHeaderFileCode != (byte)'E') )
                                throw new IncompatibleProductVersionException(string.Format(Strings.Text(Strings.ID.FileOpen_IncompatibleProductVersion), fileName, Strings.Text(Strings.ID.ViewCaption_Application)));
                            break;
                    }
                }
            }
            return false;
        }

        internal static List<JobApplicationStyle> SupportedJobStylesForFileHeaders()
        {
            if (ApplicationSettings.ApplicationSupportsTrussIntegration)
            {
                return new List<JobApplicationStyle>() { JobApplicationStyle.TrussOnly, JobApplicationStyle.FramedEngineering};
            }
            else
            {
                return new List<JobApplicationStyle>() { JobApplicationStyle.TrussOnly  };
            }
        }
        internal static byte[] JobStyleFileHeaderID(JobApplicationStyle jobStyle)
        {
            byte[] productID = new byte[ProductIDFixedLength];
            if (SecurityChecker.IsMiveLor)
            {
                productID[0] = (byte)'B';
            }
            else if (SecurityChecker.IsViewerApplication)
            {
                productID[0] = (byte)'V';
            }
            else if (jobStyle.HasFlag(JobApplicationStyle.FramedEngineering))
            {
                productID[0] = (byte)'E';
            }
            else
            {
                productID[0] = (byte)'S';
            }
            return productID;
        }

		/// <summary>
        /// Legacy OFS header, only used to recognize legacy files.
        /// 'O','F','S','A','P' (Alteris) or 'O','F','S',1
        /// </summary>
		internal static byte[] LegacyOfsVersion1
		{
			get
			{
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Alteris))
				{
					return new byte[]{(byte)'O', (byte)'F', (byte)'S', (byte)'A', (byte)'P'} ;
				}
				else
				{
					return new byte[]{(byte)'O', (byte)'F', (byte)'S', (byte)1} ;
				}
			}
		}

		/// <summary>
        /// 'O','F','S',2
        /// </summary>
		internal static byte[] LegacyFileVersion402
		{
			get
			{
				return new byte[]{(byte)'O', (byte)'F', (byte)'S', (byte)2} ;
			}
		}

		/// <summary>
        /// 'M','I','I',3
        /// </summary>
		internal static byte[] LegacyFileVersion724
		{
			get
			{
				return new byte[]{(byte)'M', (byte)'I', (byte)'I', (byte)3} ;
			}
		}
        #endregion
    }

	#region Exceptions
	public class IncompatibleRegionException : Exception
	{
		public  IncompatibleRegionException( string message ) : base( message ) { }
	}

	public class ModelNewerThanApplicationException : Exception
	{
		public  ModelNewerThanApplicationException( string message ) : base( message ) { }
	}

	public class IncompatibleProductVersionException : Exception
	{
		public  IncompatibleProductVersionException( string message ) : base( message ) { }
	}
    #endregion 
}
