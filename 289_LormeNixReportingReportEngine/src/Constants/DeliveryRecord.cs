namespace LormeNix.Reporting.ReportEngine.Constants
{
	public enum CsvDelimiterType
	{
		/// <summary>
		/// Tab matches DeliveryConstants.TabDelimiter, and None matches NoDelimiter.
		/// </summary>
		Character = 0,
		Tab,
		None,
		Space,
	}

	public enum CsvLineEnding
	{
		CRLF,
		LF
	}

	public enum CsvQuoteMode
	{
		Default,
		AlwaysQuote,
		NeverQuote
	}

	public enum ImageCompression
	{
		/// <summary>
		/// High means the most compression, not the highest quality; see GetImageQualityLevel.
		/// </summary>
		High = 0,
		Medium,
		Low
	}

	public enum FileType
	{
		/// <summary>
		/// Values count up from 0, so new members go at the end to keep stored numbers stable.
		/// </summary>
		Pdf = 0,
		Html,
		Xml,
		Csv,
		Etp,
		Xlsx,
		Dxf,
		Autodesk,
		None,
	}

	public enum PrinterSelectionType
	{
		UseTheWindowsDefaultPrinter = 0,
		UseASpecificPrinter,
		AnyPrinterThatSupports,
		UseASpecificLogicalPrinter,
		PromptUserForPrinter,
		AnyPrinterThatMatches,
	}

	public enum TargetType
	{
		/// <summary>
		/// Inherit is 0 and so is the default for an unset target.
		/// </summary>
		Inherit = 0,
		Printer,
		File,
		EmailAttach,
		EmailBody,
		None,
		EmailDistribution,
		DataContext,
		AzureBlobStorage,
		SharePoint,
		OutputBinOnly,
		MediaFile,
	}

	public enum FileNameType
	{
		UseFileNameAsEntered = 0,
		AppendSequenceNumber,
		AppendDate,
		AppendDateAndTime
	}

	public enum FileExistsAction
	{
		OverwriteTheExistingFile = 0,
		FailTheProcessingOfTheReport,
		AppendTheNewData
	}

	public enum FileOpenWithType
	{
		Nothing = 0,
		/// <summary>
		/// The explicit zero makes Nothing the default value of this enum.
		/// </summary>
		PhysicalProgram, // This command option and its "path" are stored in database settings, however "Physical" vs "Logical" was Delphi implementation detail
		LogicalProgram, // This command option and its "path" are stored in database settings
		AssociatedProgram,
	}
}
