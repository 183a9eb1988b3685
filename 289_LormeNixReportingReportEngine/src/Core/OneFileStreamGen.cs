using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Streams of one output file: the main file, and further files beside it (images of an HTML
    /// page) named after it with a number ("report_1.png"). Without overwrite an existing main
    /// file is refused.
    /// </summary>
    public class OneFileStreamGen : IStreamGen
    {
        private readonly string _fileName;
        private readonly bool _overwrite;
        private readonly IPageItemRasterizer _pageItemRasterizer;
        private readonly List<Stream> _otherStreams = new List<Stream>();
        private Stream _mainStream;
        private TextWriter _textWriter;
        private BinaryWriter _binaryWriter;

        public string FileName
        {
            get { return _fileName; }
        }

        public OneFileStreamGen(string fileName, bool overwrite, IPageItemRasterizer pageItemRasterizer)
        {
            _fileName = fileName;
            _overwrite = overwrite;
            _pageItemRasterizer = pageItemRasterizer;
        }

        public Stream GetStream()
        {
            if (_mainStream == null)
            {
                if (!_overwrite && File.Exists(_fileName))
                    throw new IOException(string.Format(CultureInfo.CurrentCulture, EngineResourceHelper.GetResourceString("RDLEngine_OneFileStreamGen_FileExists"), _fileName));
                _mainStream = new FileStream(_fileName, FileMode.Create, FileAccess.Write);
            }
            return _mainStream;
        }

        public TextWriter GetTextWriter()
        {
            return _textWriter ?? (_textWriter = new StreamWriter(GetStream(), new UTF8Encoding(false)));
        }

        public BinaryWriter GetBinaryWriter()
        {
            return _binaryWriter ?? (_binaryWriter = new BinaryWriter(GetStream()));
        }

        public Stream GetIOStream(out string relativeName, string extension)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(_fileName));
            string baseName = Path.GetFileNameWithoutExtension(_fileName);
            string ext = extension.StartsWith(".", StringComparison.Ordinal) ? extension : "." + extension;
            int number = _otherStreams.Count + 1;
            while (File.Exists(Path.Combine(folder, baseName + "_" + number.ToString(CultureInfo.InvariantCulture) + ext)))
                number++;
            relativeName = baseName + "_" + number.ToString(CultureInfo.InvariantCulture) + ext;
            Stream stream = new FileStream(Path.Combine(folder, relativeName), FileMode.CreateNew, FileAccess.Write);
            _otherStreams.Add(stream);
            return stream;
        }

        public void CloseMainStream()
        {
            _textWriter?.Flush();
            _binaryWriter?.Flush();
            _mainStream?.Close();
            _textWriter = null;
            _binaryWriter = null;
            _mainStream = null;
        }

        public IPageItemRasterizer GetPageItemRasterizer()
        {
            return _pageItemRasterizer;
        }

        public void Dispose()
        {
            CloseMainStream();
            foreach (Stream stream in _otherStreams)
                stream.Dispose();
            _otherStreams.Clear();
        }
    }
}
