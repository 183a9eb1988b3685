using System;
using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
	/// <summary>
	/// Describes how the results should be delivered to the output.
	/// </summary>
	public class PackagedDeliveryOptions
	{
		#region Public Properties
		/// <summary>
		/// Returns the type of delivery options desired.
		/// </summary>
		public OutputPresentationType PresentationType
		{
			get { return _presentationType; }
		}

		/// <summary>
		/// The option to set when the user wants to override the file extension.
		/// </summary>
		public string FileExtension
		{
			get { return _fileExtension; }
		}

		/// <summary>
		/// The author of the PDF document to be generated.
		/// </summary>
		public string PdfDocumentAuthor
		{
			get { return _pdfDocumentAuthor; }
		}

		/// <summary>
		/// The program name (creator) generating the PDF document.
		/// </summary>
		public string PdfDocumentCreator
		{
			get { return _pdfDocumentCreator; }
		}

		/// <summary>
		/// Gets a value indicating the comma separated value (CSV) delimiter.
		/// </summary>
		/// <value>
		/// The type of the CSV delimiter.
		/// </value>
		public CsvDelimiterType CsvDelimiterType
		{
			get { return _csvDelimiterType; }
		}

		/// <summary>
		/// Gets the CSV delimiter.
		/// </summary>
		/// <value>
		/// The CSV delimiter.
		/// </value>
		public string CsvDelimiter
		{
			get { return _csvDelimiter; }
		}

		/// <summary>
		/// Gets the comma separated value (CSV) quote mode descripes wheither to quote non-numberic values.
		/// </summary>
		/// <value>
		/// The quote mode.
		/// </value>
		public CsvQuoteMode CsvQuoteMode
		{
			get { return _csvQuoteMode; }
		}

		/// <summary>
		/// Gets the line ending style used in comma separated value (CSV) files.
		/// </summary>
		/// <value>
		/// The line ending style.
		/// </value>
		public CsvLineEnding CsvLineEnding
		{
			get { return _csvLineEnding; }
		}

		/// <summary>
		/// The Engineering Text Presentation (ETP) compress images option, which tells the ETP to compress its included bitmaps or not when delivering an ETP from a model.
		/// </summary>
		public bool EtpCompressImages
		{
			get { return _etpCompressImages; }
		}

		/// <summary>
		/// Gets or sets the initial page number to use in output when applicable.
		/// </summary>
		/// <value>The initial page number.</value>
		public int? InitialPageNumber
		{
			get { return _initialPageNumber; }
			set { _initialPageNumber = value; }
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
		/// Get or set the option to suppress empty pages from being generated in a report.
		/// </summary>
		/// <value>
		/// True to supress empty pages; false to include them.
		/// </value>
		public bool SuppressEmptyPages
		{
			get { return _suppressEmptyPages; }
			set { _suppressEmptyPages = value; }
		}
		#endregion Public Properties

		// for internal server use
		internal static PackagedDeliveryOptions CreateDeliveryOptionsDefault()
		{
			return CreateDeliveryOptionsPdf( null, null );
		}

		internal static PackagedDeliveryOptions CreateDeliveryOptionsPdf( string documentAuthor, string documentCreator )
		{
			PackagedDeliveryOptions options = new PackagedDeliveryOptions( OutputPresentationType.PDF );
			// Every factory except the XML one fills the extension from the default table, so the
			// table must hold an entry for each presentation type or the lookup throws.
			options._fileExtension = _defaultFileExtentions[OutputPresentationType.PDF];
			options._pdfDocumentAuthor = documentAuthor;
			options._pdfDocumentCreator = documentCreator;
			return options;
		}

		/// <summary>
		/// Creates the delivery options XML.
		/// </summary>
		/// <param name="fileExtension">The optional file extension.</param>
		/// <returns></returns>
		internal static PackagedDeliveryOptions CreateDeliveryOptionsXml( string fileExtension )
		{
			// With no explicit extension the field stays null, so ResolveFileExtension can fall
			// back to the report's own extension.
			PackagedDeliveryOptions options = new PackagedDeliveryOptions( OutputPresentationType.XML );
			if(!string.IsNullOrEmpty(fileExtension))
            {
				options._fileExtension = fileExtension;
            }
			return options;
		}

		/// <summary>
		/// Creates the delivery options CSV.
		/// </summary>
		/// <param name="delimiterType">Describes how the delimiter should be found if it's not a new-line.</param>
		/// <param name="delimiter">The delimiter for the columns in the CSV.  If the delimiter is a null or empty string, a comma is used.</param>
		/// <param name="quoteMode">The quoting to use for string data in the file.</param>
		/// <param name="lineEnding">The line ending to be used.</param>
		/// <param name="fileExtension">The optional file extension.</param>
		/// <returns></returns>
		internal static PackagedDeliveryOptions CreateDeliveryOptionsCsv( CsvDelimiterType delimiterType, string delimiter, CsvQuoteMode quoteMode, CsvLineEnding lineEnding, string fileExtension )
		{
			PackagedDeliveryOptions options = new PackagedDeliveryOptions( OutputPresentationType.CSV );
			if ( String.IsNullOrEmpty( fileExtension ) )
                 options._fileExtension = _defaultFileExtentions[OutputPresentationType.CSV];
            else
                 options._fileExtension = fileExtension;
            options._csvDelimiterType = delimiterType;
			// The delimiter is stored only for the Character type; for Tab and None it stays null
			// and the type alone chooses it later.
			if(delimiterType == CsvDelimiterType.Character)
            {
				if (String.IsNullOrEmpty(delimiter))
				{
					options._csvDelimiter = ",";
				}
				else
				{
					options._csvDelimiter = delimiter;
				}
			}
			
			options._csvQuoteMode = quoteMode;
			options._csvLineEnding = lineEnding;
			return options;
		}

		/// <summary>
		/// Creates the delivery options ETP.
		/// </summary>
		/// <param name="compressImages">Identifies whether to compress images or not.</param>
		/// <returns></returns>
		internal static PackagedDeliveryOptions CreateDeliveryOptionsEtp( bool compressImages )
		{
			PackagedDeliveryOptions options = new PackagedDeliveryOptions( OutputPresentationType.ETP );
			options._fileExtension = _defaultFileExtentions[OutputPresentationType.ETP];
			options._etpCompressImages = compressImages;
			return options;
		}

		internal static PackagedDeliveryOptions CreateDeliveryOptionsHtml()
		{
			PackagedDeliveryOptions options = new PackagedDeliveryOptions(OutputPresentationType.HTML);
			options._fileExtension = _defaultFileExtentions[OutputPresentationType.HTML];
			return options;
		}

		internal static PackagedDeliveryOptions CreateDeliveryOptionsExcel()
		{
			PackagedDeliveryOptions options = new PackagedDeliveryOptions(OutputPresentationType.Excel);
			options._fileExtension = _defaultFileExtentions[OutputPresentationType.Excel];
			return options;
		}

		#region Internal Methods
		private PackagedDeliveryOptions( OutputPresentationType presentationType )
		{
			_presentationType = presentationType;
		}

		/// <summary>
		/// The sub type of the delivery.
		/// </summary>
		/// <value>The sub type of the delivery.</value>
		public string DeliverySubType
		{
			get
			{
				// Throws KeyNotFoundException for any presentation type missing from the sub-type
				// table.
				return _deliverySubTypes[_presentationType];
			}
		}

		/// <summary>
		///  Based on the PresentationType and what has been set in the DeliveryOptions, this method will find the appropriate file extension.
		///  Note that if FileExtension has been set, it will take that over the default value.
		/// </summary>
		/// <param name="reportXmlFileExtension"></param>
		/// <returns>The file extension of the report file.</returns>
		internal string ResolveFileExtension( string reportXmlFileExtension )
		{
			// Order of precedence: an explicit extension, then the report's XML extension, then
			// "xml". This applies only to XML; other types return the stored extension, even if it
			// is null.
			if ( _presentationType == OutputPresentationType.XML && String.IsNullOrEmpty(_fileExtension) )
				return String.IsNullOrEmpty( reportXmlFileExtension ) ? _defaultFileExtentions[OutputPresentationType.XML] : reportXmlFileExtension;

			return _fileExtension;
		}

		internal OutputPresentationParameters PopulatePresentationParameters()
		{
			// Only the watermark and the CSV and ETP options are copied; the PDF author and
			// creator, the initial page number and SuppressEmptyPages are not passed on here.
			OutputPresentationParameters presentation = new OutputPresentationParameters( _presentationType, TargetType.File, String.Empty );
			presentation.Watermark = _watermark;

			if ( _presentationType == OutputPresentationType.CSV )
			{
				// A delimiter type outside these three cases leaves the delimiter at whatever the
				// constructor set.
				switch(_csvDelimiterType)
                {
					case CsvDelimiterType.Character:
						presentation.Delimiter = _csvDelimiter;
						break;
					case CsvDelimiterType.Tab:
						presentation.Delimiter = "\t";
						break;
					case CsvDelimiterType.None:
						presentation.Delimiter = string.Empty;
						break;
				}
				presentation.QuoteMode = _csvQuoteMode;
                presentation.LineEnding = _csvLineEnding;
			}
			else if ( _presentationType == OutputPresentationType.ETP )
			{
				presentation.CompressEtpImages = _etpCompressImages;
			}

			return presentation;
		}

		static Dictionary<OutputPresentationType, string> _defaultFileExtentions = new Dictionary<OutputPresentationType, string>
		{
			{ OutputPresentationType.PDF, "pdf" },
			{ OutputPresentationType.XML, "xml" },
			{ OutputPresentationType.CSV, "csv" },
			{ OutputPresentationType.ETP, "etp" },
			{ OutputPresentationType.HTML, "htm" },
			{ OutputPresentationType.Excel, "xlsx" }
		};

		static Dictionary<OutputPresentationType, string> _deliverySubTypes = new Dictionary<OutputPresentationType, string>
		{
			{ OutputPresentationType.PDF, "Pdf" },
			{ OutputPresentationType.XML, "Xml" },
			{ OutputPresentationType.CSV, "Csv" },
			{ OutputPresentationType.ETP, "Etp" },
			{ OutputPresentationType.HTML, "Html" },
			{ OutputPresentationType.Excel, "Xlsx" }
		};
		#endregion Internal Methods

		private OutputPresentationType _presentationType;

		private string _fileExtension;

		// pdf options
		private string _pdfDocumentAuthor;
		private string _pdfDocumentCreator;

		// csv options
		private CsvDelimiterType _csvDelimiterType;
		private string _csvDelimiter;
		private CsvQuoteMode _csvQuoteMode;
		private CsvLineEnding _csvLineEnding;

		// etp options
		private bool   _etpCompressImages;

		// pdf, etp options
		private int? _initialPageNumber;

		// pdf, etp, csv, xml options
		private string _watermark;

		//pdf, etp options
		private bool _suppressEmptyPages;
	}
}
