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
			// The buffer holds the whole stream, so memory use grows with file size.
			_contents = new byte[len];

			var ar = ReaderStream.BeginRead(_contents, 0, (int)len, null, null);
			ReaderStream.Read(_contents, 0, (int)len);
			ReaderStream.EndRead(ar);
		}
	}
}
