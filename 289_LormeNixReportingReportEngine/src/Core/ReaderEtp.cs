/*
 * Reads the whole stream from the FileReader base into one byte array, exposed through Contents.
 */
using System;
using System.Runtime;

namespace LormeNix.Reporting.ReportEngine.Core
{
	public class ReaderEtp : FileReader
	{
		private byte[] _contents;

		public ReaderEtp(String fileName)
			: base(fileName)
		{
		}

		public byte[] Contents
		{
			get { return _contents; }
		}

		protected override void Read()
		{
			var len = ReaderStream.Length;
			_contents = new byte[len];

			var offset = 0;
			// Read can return fewer bytes than asked, so the loop continues; a zero return before
			// len bytes arrive throws EndOfStreamException.
			while (offset < len)
			{
				var n = ReaderStream.Read(_contents, offset, (int)len - offset);
				if (n == 0)
					throw new System.IO.EndOfStreamException();
				offset += n;
			}
		}
	}
}
