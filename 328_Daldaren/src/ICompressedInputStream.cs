using System;
using System.Collections.Generic;
using System.IO;

namespace Daldaren
{
	namespace Compression
	{
		/// <summary>
		/// Callers seek to an entry before reading from ZipStream.
		/// </summary>
		public interface ICompressedInputStream : IDisposable
		{
			#region Public interface

			/// <summary>
			/// The compressed input stream that is being read.
			/// </summary>
			Stream ZipStream
			{
				get;
			}
			/// <summary>
			/// Retrieve the names of the entries in the zip input stream.
			/// </summary>
			/// <returns>List of zip entry names.</returns>
			List<string> GetZipEntryNames();

			/// <summary>
			/// Seek the zip input stream to the named zip entry.
			/// </summary>
			/// <param name="zipEntryName">The name of the zip entry.</param>
			/// <param name="extraData">The extra data saved with the zip entry.</param>
			/// <returns>True if successful, else false.</returns>
			bool SeekToZipEntry(string zipEntryName, out byte[] extraData);

			#endregion
		}
	}
}
