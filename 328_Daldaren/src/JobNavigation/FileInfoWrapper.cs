using System;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Wraps a FileInfo as a blob so callers can work with files through the storage interfaces;
	/// the same FileInfo is also held by the base class.
	/// </summary>
	public class FileInfoWrapper : FileSystemInfoWrapper, IBlobInfo, IBlobStorageInfo
	{
		#region fields
		public const int MaxFileNameLength = 200;
		#endregion

		#region Filestuff checks
		public static bool CheckFileNameLength(string fName)
		{
			return CheckFileNameLength(fName, 0);
		}

		/// <summary>
		/// Returns true when the name is at most 200 plus offset characters; otherwise it shows a
		/// message and returns false. A positive offset allows longer names, so with an offset of
		/// 10 a 210-character name passes.
		/// </summary>
		public static bool CheckFileNameLength(string fName, int offset)
		{
			const int maxFileNameLength = 200;
			bool  ret = (fName.Length <= maxFileNameLength + offset);
			if (!ret)
			{
				// The message reports the limit plus offset that was actually checked.
				MessageBox.Show(string.Format(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Job_InvalidNameTyped), maxFileNameLength + offset, fName.Length));
			}
			return ret;
		}
		#endregion

		protected FileInfo wrappedFileSystemInfo;

		public override string Name
		{
			get{ return wrappedFileSystemInfo.Name;}
			// Renaming moves the file into the same directory under the new name, so the value
			// must be a bare file name.
			set
			{
                wrappedFileSystemInfo.MoveTo(wrappedFileSystemInfo.Directory.FullName + "\\" + value);
			}
		}

		private static void AssertMessage(string msg) 
		{
			StackTrace st = new StackTrace();
			string methodName = st.GetFrame(0).GetMethod().Name;
		}



		public Stream OpenRead()
		{
			return wrappedFileSystemInfo.OpenRead();

		}

		public Stream OpenWrite()
		{
			return wrappedFileSystemInfo.OpenWrite();
		}


		public override void MoveTo(IBlobContainerInfo destination)
		{
            MoveTo(destination, this.Name);
		}

		/// <summary>
		/// The move is done as copy then delete, so it works with any container that can create a
		/// blob. The whole file is read into memory first.
		/// </summary>
		public override void MoveTo(IBlobContainerInfo destination, string newName)
		{
			Stream from = OpenRead();
			byte[] contents;
			try
			{
				from.Position=0;
				contents = new byte[from.Length];
				// The read length is cast to int, so only files under 2 GB fit in one array.
				from.Read(contents,0,(int)from.Length);
				from.Flush();
			}
			finally
			{
				from.Close();
			}
			destination.CreateBlob(newName,contents);
			// The source is deleted only after CreateBlob returns. If the write throws, the
			// original stays in place.
			Delete();
		}
		public void Create()
		{
			wrappedFileSystemInfo.Create().Close();
		}

		/// <summary>
		/// Initializes a new instance of the FileInfoWrapper class on the specified path.
		/// </summary>
		/// <param name="path">The file location.</param>
		/// <exception cref="ArgumentNullException">If the argument is null.</exception>
		[FileIOPermission(SecurityAction.Demand, Unrestricted=true)]
		public FileInfoWrapper(string path) 
		{
			if(path == null) 
			{
				throw new ArgumentNullException("path");
			}
			// Both this field and the base field must point to the same FileInfo, or base members
			// would act on a different object.
			this.wrappedFileSystemInfo = new FileInfo(path);
			base.ef = this.wrappedFileSystemInfo;
		}

		/// <summary>
		/// Initializes a new instance of the FileInfoWrapper class wrapping the specified <see cref="System.IO.FileInfo"/>.
		/// </summary>
		/// <param name="infoToWrap">The <see cref="System.IO.FileInfo"/> to wrap.</param>
		/// <exception cref="ArgumentNullException">If the argument is null.</exception>
		[FileIOPermission(SecurityAction.Demand, Unrestricted=true)]
		public FileInfoWrapper(FileInfo infoToWrap) 
		{
			if(infoToWrap == null) 
			{
				throw new ArgumentNullException("infoToWrap");
			}
			this.wrappedFileSystemInfo=infoToWrap;
			base.ef = infoToWrap;
		}

		/// <summary>
		/// Gets a string representing the directory's full path.
		/// </summary>
		public string DirectoryName
		{
			get{return wrappedFileSystemInfo.DirectoryName;}
		}

		/// <summary>
		/// Gets the size, in bytes, of the current file.
		/// </summary>
		public long Length
		{
			get{return wrappedFileSystemInfo.Length;}
		}

		/// <summary>
		/// Gets an instance of a parent directory.
		/// </summary>
		IBlobContainerInfo IBlobInfo.Directory
		{
			// A new wrapper is built on every access, so callers should not compare the results by
			// reference.
			get{return new DirectoryInfoWrapper(this.wrappedFileSystemInfo.Directory);}
		}

		/// <summary>
		/// Gets an instance of a parent directory.
		/// </summary>
		private DirectoryInfo Directory
		{
			get{return this.wrappedFileSystemInfo.Directory;}
		}

		/// <summary>
		/// Copies the file into a container, keeping its name and prohibiting overwriting.
		/// </summary>
		/// <param name="container">The container to copy to.</param>
		/// <returns>A new file.</returns>
		public IBlobInfo CopyTo(IBlobContainerInfo container)
		{
			return CopyTo(container, this.Name, false);
		}


		/// <summary>
		/// Copies the file into a container, keeping its name.
		/// </summary>
		/// <param name="container">The container to copy to.</param>
		/// <param name="overWrite">true if the destination file can be overwritten; otherwise, false.</param>
		/// <returns>A new file.</returns>
		public IBlobInfo CopyTo(IBlobContainerInfo container, bool overWrite)
		{
			return CopyTo(container, this.Name, overWrite);
		}


		/// <summary>
		/// Copies the file into a container under a new name, prohibiting overwriting.
		/// </summary>
		/// <param name="container">The container to copy to.</param>
		/// <param name="newName">The name of the new file.</param>
		/// <returns>A new file.</returns>
		public IBlobInfo CopyTo(IBlobContainerInfo container, string newName)
		{
			return CopyTo(container, newName, false);
		}


		/// <summary>
		/// Copies the file into a container under a new name. Not implemented; always throws.
		/// </summary>
		/// <param name="container">The container to copy to.</param>
		/// <param name="newName">The name of the new file.</param>
		/// <param name="overWrite">true if the destination file can be overwritten; otherwise, false.</param>
		public  IBlobInfo CopyTo(IBlobContainerInfo container, string newName, bool overWrite)
		{
			throw new Exception("No implementation yet.");
		}
	}
}
