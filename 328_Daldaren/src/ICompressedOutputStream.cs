using System;
using System.IO;

namespace Daldaren
{
	namespace Compression
	{
		/// <summary>
		/// SetNextZipEntry must be called before each entry's data is written to ZipStream.
		/// </summary>
		public interface ICompressedOutputStream : IDisposable
		{
			#region Public interface

			/// <summary>
			/// The compressed output stream that is being written into.
			/// </summary>
			Stream ZipStream
			{
				get;
			}
			/// <summary>
			/// Prepare the zip output stream for the next zip entry to be written.
			/// </summary>
			/// <param name="zipEntryName">The name of the zip entry.</param>
			/// <param name="extraData">The extra data to save with the zip entry.</param>
			void SetNextZipEntry(string zipEntryName, byte[] extraData);

			#endregion
		}
	}
}
