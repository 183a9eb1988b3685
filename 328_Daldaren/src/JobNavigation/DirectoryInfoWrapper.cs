using System;
using System.IO;
using System.Security.Permissions;
using System.Collections;
using System.Management;
using Microsoft.Win32;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// The DirectoryInfoWrapper abstracts the DirectoryInfo class for testability.
	/// </summary>
	public class DirectoryInfoWrapper : FileSystemInfoWrapper, IBlobContainerInfo, IBlobStorageInfo
	{
		/// <summary>
		/// Wraps a DirectoryInfo as a container. Drive roots show a volume description instead of a
		/// bare name.
		/// </summary>
		protected DirectoryInfo wrappedFileSystemInfo;
		/// <summary>
		/// Creates or truncates the named file in this directory and writes the bytes. An existing
		/// file with the same name is replaced.
		/// </summary>
		public IBlobInfo CreateBlob(string blobName, byte[] blobData)
		{
			FileInfo fi = new FileInfo(this.FullName + @"\" + blobName);
			Stream output = fi.Create();
			try
			{
				output.Position = 0;
				output.Write(blobData,0,blobData.Length);
				output.Flush();
			}
			finally
			{
				output.Close();
			}
			return new FileInfoWrapper(fi);
		}

		/// <summary>
		/// Gets the Name or Drive Letter of this container
		/// </summary>
		public override string Name
		{
			get
			{
				// A name that contains ":\" is treated as a drive root, such as "C:\", and shown
				// by its volume name.
				if (  wrappedFileSystemInfo.Name.IndexOf(":\\",0,wrappedFileSystemInfo.Name.Length) >= 0 )
				{
					return this.GetDriveVolumeName(wrappedFileSystemInfo.Name);
				}
				else
					return wrappedFileSystemInfo.Name;
			}
			// A rename that fails is ignored, so callers cannot tell whether it happened.
			set
			{
				try
				{
					this.wrappedFileSystemInfo.MoveTo(this.wrappedFileSystemInfo.Parent.FullName + @"\" + value);
				}
				catch (System.Exception )
				{
				}
			}

		}
		/// <summary>
		/// Builds a text like "Description (C:)" for a local drive, or "share on 'server'" for a
		/// mapped drive. Any failure returns an empty string.
		/// </summary>
		private string GetDriveVolumeName(string driveLetter)
		{
			bool isNetworkDrive = false; 
			string regPath = String.Empty;
			string returnString = String.Empty; 
			string dName = driveLetter.Replace(@"\","");
			dName = "\"" + dName + "\"";
			string pathName = string.Empty;
			string deviceId = @"win32_logicaldisk.deviceid=" + dName;
			
			dName = driveLetter.Replace(@"\","");
			// Mapped drives are listed in the current user's registry under Network\<letter>; the
			// letter is taken without its colon.
			regPath = @"Network\" + driveLetter.Replace(@":","");
// check to see if this is a network drive
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(regPath,false);
			// The drive that holds the system directory is never checked for a network mapping.
			if (  System.Environment.SystemDirectory.Substring(0,3) != driveLetter )
			{
				if (  rk != null )
				{
					try
					{
						rk.GetValueNames();
						pathName = rk.GetValue("RemotePath").ToString();
						isNetworkDrive = true;
					}
					catch
					{
						rk.Close();
						rk = null;
					}

				}
				if ( rk == null )
				{
					// If the drive has no mapping, it may still be the user's home drive, which is
					// read from the volatile environment.
					rk = Registry.CurrentUser.OpenSubKey ("Volatile Environment",false);
					try
					{
						rk.GetValueNames();
						pathName = rk.GetValue("HOMEDRIVE").ToString();
						if (  pathName.ToUpper() == dName.ToUpper() && pathName.Length >= 1 )
						{
							pathName = rk.GetValue("HOMESHARE").ToString();
							isNetworkDrive = pathName.Length >= 1;
						}
					}
					catch( Exception )
					{
					}
				}
			}
			if ( rk != null )
				rk.Close();

			try
			{
				if ( isNetworkDrive )
				{
					dName = "";
					// Worked example: "\\srv\share" becomes "srv\share". The loop collects "srv"
					// into dName, which leaves "\share", and the result is "share on 'srv'".
					pathName = pathName.Replace(@"\\","" );
					int ix = pathName.IndexOf(@"\",0,pathName.Length );
					while ( ix >= 0 )
					{
						dName += pathName.Substring(0,ix); 
						pathName = pathName.Substring(ix, pathName.Length - ix );
						ix = pathName.IndexOf( @"\",1, pathName.Length - 1 );
					}
					pathName = pathName.Substring(1, pathName.Length - 1 ) + " on '" + dName + "'";
				}
				else
				{
					// Local drives are queried through WMI using the logical disk device id, such
					// as "C:".
					ManagementObject disk = new ManagementObject(deviceId);
					disk.Get();
					pathName = disk["Description"].ToString();
					if ( pathName == String.Empty )
						pathName = "Local Drive";
				}
				// returnString is still empty at this point, so the result has two spaces before
				// the parenthesis.
				returnString = pathName + " " +  returnString + " (" + driveLetter.Replace(@"\","") + ")";
			}
			catch(Exception)
			{
			}
			return returnString;
		}
		/// <summary>
		/// Checks to see if the container contains a given blob or container
		/// </summary>
		/// <param name="toMatch">The name of the container or blob to look for</param>
		/// <returns>True if toMatch exists</returns>
		public bool Contains(string toMatch)
		{
			// Names are compared exactly, with case, against both files and subfolders.
			foreach(FileSystemInfo fsi in this.wrappedFileSystemInfo.GetFileSystemInfos())
			{
				if(fsi.Name == toMatch)
					return true;
			}
			return false;
		}

		public override void MoveTo(IBlobContainerInfo destination)
		{
			throw new Exception("No implementation.");
		}

		public override void MoveTo(IBlobContainerInfo destination, string newName)
		{
			throw new Exception("No implementation.");
		}


		/// <summary>
		/// Initializes a new instance of the DirectoryInfoWrapper class wrapping the specified <see cref="System.IO.DirectoryInfo"/>.
		/// </summary>
		/// <param name="directoryInfoToWrap">The <see cref="System.IO.DirectoryInfo"/> to wrap.</param>
		/// <exception cref="ArgumentNullException">If the argument is null.</exception>
		[FileIOPermission(SecurityAction.Demand, Unrestricted=true)]
		public DirectoryInfoWrapper(DirectoryInfo directoryInfoToWrap) 
		{

			if(directoryInfoToWrap == null) 
			{
				throw new ArgumentNullException("directoryInfoToWrap");
			}
			this.wrappedFileSystemInfo = directoryInfoToWrap;
			base.ef = directoryInfoToWrap;
		}

		/// <summary>
		/// Initializes a new instance of the DirectoryInfoWrapper class on the specified path.
		/// </summary>
		/// <param name="path">The path to the file system information.</param>
		/// <exception cref="ArgumentNullException">If the argument is null.</exception>
		[FileIOPermission(SecurityAction.Demand, Unrestricted=true)]
		public DirectoryInfoWrapper(string path) 
		{
			if(path == null) 
			{
				throw new ArgumentNullException("path");
			}
			this.wrappedFileSystemInfo = new DirectoryInfo(path);
			base.ef = this.wrappedFileSystemInfo;
		}


		/// <summary>
		/// Creates a directory.
		/// </summary>
		public void Create()
		{
			wrappedFileSystemInfo.Create();
		}


		/// <summary>
		/// Gets the parent directory of a specified subdirectory.
		/// </summary>
		IBlobContainerInfo IBlobContainerInfo.Parent
		{
			get
			{
				if (this.wrappedFileSystemInfo.Parent == null)
				{
					return null;
				}
				else
				{
					return new DirectoryInfoWrapper(this.wrappedFileSystemInfo.Parent);
				}
			}
		}



		/// <summary>
		/// Gets the root directory.
		/// </summary>
		IBlobContainerInfo IBlobContainerInfo.Root
		{
			get
			{
				return new DirectoryInfoWrapper(this.wrappedFileSystemInfo.Root);
			}
		}



		/// <summary>
		/// Creates a subcontainer on the specified path, or returns null if the resulting name is too long.
		/// </summary>
		IBlobContainerInfo IBlobContainerInfo.CreateSubContainer(string path)
		{
			// The full path of the new folder must pass the same 200-character limit used for file
			// names. On failure the user has already seen a message.
			if (! FileInfoWrapper.CheckFileNameLength(this.FullName + path) )
				return null;
			return new DirectoryInfoWrapper(this.wrappedFileSystemInfo.CreateSubdirectory(path));
		}

		/// <summary>
		/// Returns all containers in the current directory.
		/// </summary>
		IBlobContainerInfo[] IBlobContainerInfo.GetContainers()
		{
			return ((IBlobContainerInfo)this).GetContainers("*.*");
		}

		/// <summary>
		/// Returns a collection of containers in the current directory matching a given search pattern.
		/// </summary>
		/// <param name="searchPattern">The search string to match against the names of directories.</param>
		/// <returns>An array of type DirectoryInfoWrapper matching the search criteria.</returns>
		IBlobContainerInfo[] IBlobContainerInfo.GetContainers(string searchPattern)
		{
			DirectoryInfo[] dirInfoArray = this.wrappedFileSystemInfo.GetDirectories(searchPattern);
			IBlobContainerInfo[] dirWrapArray = new IBlobContainerInfo[dirInfoArray.Length];
			for(int i=0;i<dirInfoArray.Length;i++)
			{
				dirWrapArray[i] = new DirectoryInfoWrapper(dirInfoArray[i]);
			}
			return dirWrapArray;
		}

		/// <summary>
		/// Returns a file list from the current directory.
		/// </summary>
		/// <returns>An array of type FileInfoWrapper.</returns>
		IBlobInfo[] IBlobContainerInfo.GetBlobs()
		{
			return ((IBlobContainerInfo)this).GetBlobs("*.*");
		}

		/// <summary>
		/// Returns the non-hidden files of the current directory matching the given search patterns, separated by ';'.
		/// </summary>
		/// <param name="searchPattern">The search string to match against the names of files.</param>
		/// <returns>An array of type FileInfoWrapper matching the search criteria.</returns>
		/// <exception cref="ArgumentNullException">If searchPattern is null.</exception>
		IBlobInfo[] IBlobContainerInfo.GetBlobs(string searchPattern)
		{
			if(searchPattern == null) 
			{
				throw new ArgumentNullException("searchPattern");
			}
		
			ArrayList AL = new ArrayList(); // Temporary list for collecting FileInfos
			ArrayList cleanFiles = new ArrayList();
			// Several patterns can be given, separated by ';', for example "*.mmdl; *.bak". A file
			// that matches more than one pattern is listed once for each match.
			string[] filters = searchPattern.Split(';');
			foreach(string filter in filters)
			{	
				AL.AddRange(this.wrappedFileSystemInfo.GetFiles(filter.Trim()));
			}
			foreach (FileInfo fi in AL)
			{
				// Hidden files are always left out.
				if ( (fi.Attributes & FileAttributes.Hidden ) != FileAttributes.Hidden )
					cleanFiles.Add( fi );
			}
				FileInfo[] fileInfoArr = new FileInfo[cleanFiles.Count ]; // Get FileInfo Array
			cleanFiles.CopyTo(fileInfoArr);
			IBlobInfo[] fileWrapArr = new IBlobInfo[fileInfoArr.Length]; // Temporary storage var
			for(int i=0;i<fileInfoArr.Length;i++) // Convert to wrapper array
			{
				fileWrapArr[i] = new FileInfoWrapper(fileInfoArr[i]);
			}
			return fileWrapArr;
		}


		/// <summary>
		/// Returns the files and containers in the current directory.
		/// </summary>
		IBlobStorageInfo[] IBlobContainerInfo.GetBlobStorageInfos()
		{
			return ((IBlobContainerInfo)this).GetBlobStorageInfos("*.*");
		}

		/// <summary>
		/// Returns the files and containers in the current directory matching the given search pattern.
		/// </summary>
		/// <param name="searchPattern">The search string to match against the names of files and containers.</param>
		/// <exception cref="ArgumentNullException">If searchPattern is null.</exception>
		IBlobStorageInfo[] IBlobContainerInfo.GetBlobStorageInfos(string searchPattern)
		{
			IBlobInfo[] bI = ((IBlobContainerInfo)this).GetBlobs(searchPattern);
			IBlobContainerInfo[] cI = ((IBlobContainerInfo)this).GetContainers(searchPattern);
			// Files come first in the result, followed by folders.
			IBlobStorageInfo[] sI = new IBlobStorageInfo[cI.Length + bI.Length];
			bI.CopyTo(sI,0);
			cI.CopyTo(sI,bI.Length);

			return sI;
		}

	}
}
