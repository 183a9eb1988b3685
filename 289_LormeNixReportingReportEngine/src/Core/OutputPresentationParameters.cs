using System;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Describes parameters for generating output presentation formats (PDF, RTF, HTML...).
    /// </summary>
    public class OutputPresentationParameters
    {
        OutputPresentationType _presentationType;
        TargetType _targetType;
        string _tempFolder;
        CsvLineEnding _lineEnding;
        CsvQuoteMode _quoteMode;
        string _prefix;
        string _delimiter;
        bool _compressEtpImages;
        string _watermark;
        AutodeskLayout _autodeskLayout;
        int _autodeskMaxColumns;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputPresentationParameters"/> class.
        /// </summary>
        /// <param name="presentationType">The presentation output file type.</param>
        /// <param name="targetType">Describes the destination type for the rendered report.</param>
        /// <param name="tempFolder">The folder to use for temporary files.</param>
        public OutputPresentationParameters(OutputPresentationType presentationType, TargetType targetType, string tempFolder)
        {
            // Defaults are CRLF line endings, default quoting, empty prefix, delimiter and
            // watermark, compressed ETP images, and a single-column Autodesk layout limited to one
            // column.
            this._presentationType = presentationType;
            this._targetType = targetType;
            // The folder is stored as given; a null value is not checked.
            this._tempFolder = tempFolder;
            this._quoteMode = CsvQuoteMode.Default;
            this._prefix = String.Empty;
            this._delimiter = String.Empty;
            this._lineEnding = CsvLineEnding.CRLF;
            this._compressEtpImages = true;
            this._watermark = String.Empty;
            this._autodeskLayout = AutodeskLayout.SingleColumn;
            this._autodeskMaxColumns = 1;
        }

        /// <summary>
        /// Gets or sets the type of the presentation output file.
        /// </summary>
        /// <value>The type of the presentation output file.</value>
        public OutputPresentationType PresentationType
        {
            get { return _presentationType; }
            set { _presentationType = value; }
        }

        /// <summary>
        /// Gets or sets the target type for the output presentation file.
        /// </summary>
        /// <value>The target.</value>
        public TargetType TargetType
        {
            get { return _targetType; }
            set { _targetType = value; }
        }

        /// <summary>
        /// Gets or sets the temp folder to use to create any temporary files.
        /// </summary>
        /// <value>The temp folder.</value>
        public string TempFolder
        {
            get { return _tempFolder; }
            set { _tempFolder = value; }
        }

        /// <summary>
        /// Gets or sets the end of line indicator for the output. Valid for txt and csv outputs.
        /// </summary>
        /// <value>The line ending.</value>
        public CsvLineEnding LineEnding
        {
            get { return _lineEnding; }
            set { _lineEnding = value; }
        }

        /// <summary>
        /// Gets or sets the prefix for the output. Valid for txt and csv outputs.
        /// </summary>
        /// <value>The prefix.</value>
        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        /// <summary>
        /// Gets or sets the delimiter. Valid for txt and csv outputs.
        /// </summary>
        /// <value>The delimiter.</value>
        public string Delimiter
        {
            get { return _delimiter; }
            set
            {
                // The two-character text backslash-t, as typed in settings, becomes a real tab
                // character. Every other value, null included, is stored unchanged.
                if (value == "\\t")
                {
                    _delimiter = "\t";
                }
                else
                {
                    _delimiter = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the quote mode.
        /// </summary>
        /// <value>The quote mode.</value>
        public CsvQuoteMode QuoteMode
        {
            get { return _quoteMode; }
            set { _quoteMode = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ETP images should be compressed using JPEG.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [compress etp images]; otherwise, <c>false</c>.
        /// </value>
        public bool CompressEtpImages
        {
            get { return _compressEtpImages; }
            set { _compressEtpImages = value; }
        }

        /// <summary>
        /// Gets or sets the watermark.
        /// </summary>
        /// <value>The watermark.</value>
        public string Watermark
        {
            get { return _watermark; }
            set { _watermark = value; }
        }

        /// <summary>
        /// Gets or sets the Autodesk Format.
        /// </summary>
        /// <value>The Autodesk Format.</value>
        public AutodeskFormat AutodeskFormat { get; set; } = AutodeskFormat.DXF;

        /// <summary>
        /// Gets or sets the Autodesk Layout.
        /// </summary>
        /// <value>The Autodesk Layout.</value>
        public AutodeskLayout AutodeskLayout
        {
            get { return _autodeskLayout; }
            set { _autodeskLayout = value; }
        }

        /// <summary>
        /// Gets or sets the Autodesk Max Columns.
        /// </summary>
        /// <value>The Autodesk Max Columns.</value>
        public int AutodeskMaxColumns
        {
            get { return _autodeskMaxColumns; }
            // There is no range check; zero and negative values are stored as given.
            set { _autodeskMaxColumns = value; }
        }
    }
}
