/*
 * Implements IFileHandler as a thin pass-through to System.IO on the local file system. It is
 * exposed as one shared instance through Instance, because the constructor is private.
 */
using System.IO;

namespace LormeNix.Reporting.ReportEngine.Core.Render
{
	public sealed class BasicFileHandler : IFileHandler
	{
		#region STATIC
		private static BasicFileHandler _instance = new BasicFileHandler();

		public static BasicFileHandler Instance { get { return _instance; } }

		private BasicFileHandler()
		{

		}
		#endregion //STATIC

		#region IFileHandler Members

		public bool Exists(string targetFile)
		{
			return File.Exists(targetFile);
		}

		public string ReadAllText(string sourceFile)
		{
			return File.ReadAllText(sourceFile);
		}

		public void WriteAllText(string targetFile, string contents)
		{
			File.WriteAllText(targetFile, contents);
		}

		public void CopyToTarget(string sourceFile, string targetFile)
		{
			// This defaults to no overwrite, so File.Copy throws an IOException when targetFile
			// already exists.
			this.CopyToTarget(sourceFile, targetFile, false);
		}

		public void CopyToTarget(string sourceFile, string targetFile, bool overwrite)
		{
			File.Copy(sourceFile, targetFile, overwrite);
		}

		public void Delete(string targetFile)
		{
			File.Delete(targetFile);
		}

		public StreamReader GetStreamReader(string sourceFile)
		{
			// Opens the file and hands the reader to the caller, who must dispose of it.
			// GetStreamWriter works the same way, truncating the file unless appendToTarget is
			// true.
			return new StreamReader(sourceFile);
		}

		public StreamWriter GetStreamWriter(string targetFile, bool appendToTarget)
		{
			return new StreamWriter(targetFile, appendToTarget);
		}

		public IStreamGen GetStreamGenerator(string targetFile, bool overwrite, IPageItemRasterizer pageItemRasterizer)
		{
			return new OneFileStreamGen(targetFile, overwrite, pageItemRasterizer);
		}

		#endregion //IFileHandler Members
	}
}
