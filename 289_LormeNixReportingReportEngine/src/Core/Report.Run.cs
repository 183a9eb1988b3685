using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    public partial class Report
    {
        /// <summary>
        /// Sets the parameter values and gets the rows of every data set of the definition.
        /// </summary>
        public void RunGetData(IDictionary parameters)
        {
            SetParameters(parameters);
            _runtimeParameterValuesAvailable = true;

            if (_reportDefinition.DataSetsDefn != null)
            {
                foreach (DataSetDefn dataSet in _reportDefinition.DataSetsDefn.Items.Values)
                    dataSet.GetData(this);
            }
        }

        /// <summary>
        /// Gives the parameters new values without reading the data again (the designer's live
        /// preview, where a parameter change touches no query).
        /// </summary>
        public void ReplaceParameterValues(IDictionary parameters)
        {
            SetParameters(parameters);
            _runtimeParameterValuesAvailable = true;
        }

        /// <summary>
        /// Gets the data for the run of a job (whose id the data providers are given), with the
        /// values the user typed over the rows of a data set in active preview put in place of
        /// the values read, matched by field and row.
        /// </summary>
        public void RunGetData(IDictionary parameters, Guid outputJobId, ActivePreviewDataStore previewData)
        {
            OutputJobId = outputJobId;
            RunGetData(parameters);
            if (previewData == null || _reportDefinition.DataSetsDefn == null)
                return;
            foreach (DataSetDefn dataSet in _reportDefinition.DataSetsDefn.Items.Values)
            {
                Rows rows = dataSet.GetRows(this);
                ActivePreviewDataMap map = rows == null || dataSet.Name == null ? null : previewData.ExtractDataSetData(dataSet.Name.Nm, rows.DataSetCheckValue, this);
                if (map == null || dataSet.Fields == null)
                    continue;
                foreach (string fieldName in map.Names)
                {
                    Field field = dataSet.Fields[fieldName];
                    if (field == null)
                        continue;
                    foreach (KeyValuePair<string, object> value in map[fieldName])
                    {
                        if (int.TryParse(value.Key, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index) && index >= 0 && index < rows.Data.Count && field.ColumnNumber < rows.Data[index].Data.Length)
                            rows.Data[index].Data[field.ColumnNumber] = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// The job the run's data is read for, which the data providers are told; empty outside
        /// a job.
        /// </summary>
        public Guid OutputJobId { get; private set; }

        /// <summary>
        /// The errors and warnings logged in the run.
        /// </summary>
        public List<string> ErrorItems { get { return _log.ErrorItems; } }

        /// <summary>
        /// Gives each named parameter its value; a name the definition lacks is logged.
        /// </summary>
        private void SetParameters(IDictionary parameters)
        {
            if (parameters == null)
                return;
            foreach (DictionaryEntry entry in parameters)
            {
                string name = entry.Key as string;
                ReportParameter parameter = _reportDefinition.ReportParameters == null ? null : _reportDefinition.ReportParameters.FindReportParameterByName(name);
                if (parameter == null)
                {
                    _log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_QueryParameter_UnknownName"), name));
                    continue;
                }
                try
                {
                    parameter.SetRuntimeValue(this, entry.Value);
                }
                catch (ArgumentException ex)
                {
                    _log.LogError(8, ex.Message);
                }
            }
        }

        /// <summary>
        /// Resolves the sizes of the definition for this run: page margins given by expressions
        /// first, then every relative size.
        /// </summary>
        public void LayoutFinalPass()
        {
            if (_reportDefinition.ReportPages == null)
                return;
            foreach (ReportPage page in _reportDefinition.ReportPages.Items)
                page.LayoutFinalPass(this);
        }

        /// <summary>
        /// Lays the report out into pages, starting at StartPageNumber.
        /// </summary>
        public Pages BuildPages()
        {
            Pages pages = new Pages(this, _startPageNumber);
            HookPageCompleted(pages);
            pages.SuppressIfEmpty = SuppressEmptyPages;
            _pages = pages;
            _pageNumber = _startPageNumber;
            pages.NextOrNew();
            _currentPage = pages.CurrentPage;
            _reportDefinition.RunPage(pages);

            // Headers and footers run last, once the number of pages is known.
            foreach (ReportPage reportPage in _reportDefinition.ReportPages.Items)
            {
                if (reportPage.IsHidden(this))
                    continue;
                if (reportPage.PageHeader != null)
                    reportPage.PageHeader.RunPage(pages);
                if (reportPage.PageFooter != null)
                    reportPage.PageFooter.RunPage(pages);
            }
            // The last page is complete once its header and footer are drawn.
            if (PageCompleted != null && pages.PageCount > 0)
                pages.OnPreviousPageCompleted(false);
            _pageNumber = pages.PageCount == 0 ? _startPageNumber : _startPageNumber + pages.PageCount - 1;
            _totalPages = pages.PageCount;
            return pages;
        }

        /// <summary>
        /// Renders the report in the format the parameters name: text formats are written as the
        /// items run, the others from the pages laid out first.
        /// </summary>
        public void RunRender(IStreamGen streamGenerator, OutputPresentationParameters presentationParameters)
        {
            if (streamGenerator == null)
                throw new ArgumentException(EngineResourceHelper.GetResourceString("RDLEngine_Report_IStreamGenArgumentException"));
            if (presentationParameters == null)
                throw new ArgumentNullException(nameof(presentationParameters));

            IPresent presenter = CreatePresenter(streamGenerator, presentationParameters);
            try
            {
                presenter.Start();
                if (presenter.IsPagingNeeded())
                {
                    Pages pages = BuildPages();
                    presenter.RunPages(pages);
                }
                else
                {
                    _reportDefinition.Run(presenter);
                }
                presenter.End();
            }
            finally
            {
                (presenter as IDisposable)?.Dispose();
            }
        }

        private IPresent CreatePresenter(IStreamGen streamGenerator, OutputPresentationParameters parameters)
        {
            switch (parameters.PresentationType)
            {
                case OutputPresentationType.CSV:
                    RenderCsv csv = new RenderCsv(this, streamGenerator);
                    if (!string.IsNullOrEmpty(parameters.Delimiter))
                        csv.Delimiter = parameters.Delimiter;
                    csv.QuoteMode = parameters.QuoteMode;
                    csv.LineEnding = parameters.LineEnding;
                    return csv;
                case OutputPresentationType.HTML:
                case OutputPresentationType.MHTML:
                    RenderHtml html = new RenderHtml(this, streamGenerator);
                    html.TargetType = parameters.TargetType;
                    html.TempFolder = parameters.TempFolder;
                    return html;
                case OutputPresentationType.ETP:
                    RenderEtp etp = new RenderEtp(this, streamGenerator);
                    etp.Watermark = parameters.Watermark;
                    etp.CompressImages = parameters.CompressEtpImages;
                    return etp;
                case OutputPresentationType.Autodesk:
                    return new RenderAutodesk(this, parameters, GetTargetFileName(streamGenerator), false);
                case OutputPresentationType.XML:
                    return new RenderXml(this, streamGenerator);
                case OutputPresentationType.PDF:
                    RenderPdf pdf = new RenderPdf(this);
                    pdf.WaterMark = parameters.Watermark;
                    pdf.SetStream(streamGenerator);
                    return pdf;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Report_Exception"), parameters.PresentationType));
            }
        }

        private static string GetTargetFileName(IStreamGen streamGenerator)
        {
            OneFileStreamGen fileStream = streamGenerator as OneFileStreamGen;
            return fileStream == null ? null : fileStream.FileName;
        }

        /// <summary>
        /// Writes the page sets of several reports into one new PDF document.
        /// </summary>
        public static void RunRenderPdfPages(Report firstReport, string title, string subject, IStreamGen streamGenerator, IList<Pages> pageSets,
            int horizontalMargin, int verticalMargin, int imageQualityLevel, string author, string creator, string watermark)
        {
            RenderPdf pdf = CreatePdfRenderer(firstReport, title, subject, horizontalMargin, verticalMargin, imageQualityLevel, author, creator, watermark);
            pdf.SetStream(streamGenerator);
            pdf.ProcessPageSets(pageSets, null);
        }

        /// <summary>
        /// Adds the page sets of several reports to the end of an existing PDF file.
        /// </summary>
        public static void RunAppendRenderPdfPages(Report firstReport, string title, string subject, string targetFileName, IList<Pages> pageSets,
            int horizontalMargin, int verticalMargin, int imageQualityLevel, string author, string creator, string watermark)
        {
            RenderPdf pdf = CreatePdfRenderer(firstReport, title, subject, horizontalMargin, verticalMargin, imageQualityLevel, author, creator, watermark);
            pdf.SetFullPath(targetFileName);
            pdf.ProcessPageSets(pageSets, null);
        }

        private static RenderPdf CreatePdfRenderer(Report firstReport, string title, string subject, int horizontalMargin, int verticalMargin,
            int imageQualityLevel, string author, string creator, string watermark)
        {
            RenderPdf pdf = firstReport == null ? new RenderPdf(title, subject) : new RenderPdf(firstReport);
            pdf.HorizontalMargin = horizontalMargin;
            pdf.VerticalMargin = verticalMargin;
            pdf.ImageQualityLevel = imageQualityLevel;
            pdf.Author = author;
            pdf.Creator = creator;
            pdf.WaterMark = watermark;
            return pdf;
        }

        /// <summary>
        /// Writes the page sets of several reports into one new ETP file.
        /// </summary>
        /// <summary>
        /// Writes the page sets of this report into one PDF document. The PDF renderer embeds
        /// each font it uses whole and keeps images at their own resolution, and it writes no
        /// printer (PCL) pages, so the font-embedding limit, the default image resolution and the
        /// empty-PCL-page switch of print output have nothing to act on here.
        /// </summary>
        public void RunRenderPdfPages(IStreamGen streamGenerator, IList<Pages> pageSets, int imageQualityLevel, int embeddedRasterImageDefaultDpi,
            int maxFontEmbedding, string author, string creator, string watermark, bool suppressEmptyPcl)
        {
            RenderPdf pdf = CreatePdfRenderer(this, Name, Description, 0, 0, imageQualityLevel, author, creator, watermark);
            pdf.SetStream(streamGenerator);
            pdf.ProcessPageSets(pageSets, null);
        }

        public void RunRenderEtpPages(IStreamGen streamGenerator, IList<Pages> pageSets, OutputPresentationParameters presentationParameters)
        {
            RenderEtp etp = new RenderEtp(this, streamGenerator);
            RunEtpPageSets(etp, pageSets, presentationParameters);
        }

        /// <summary>
        /// Writes the pages of an existing ETP file and then the page sets into a new one.
        /// </summary>
        public void RunRenderAppendEtpPages(IStreamGen streamGenerator, ReaderEtp etpReader, IList<Pages> pageSets, OutputPresentationParameters presentationParameters)
        {
            RenderEtp etp = new RenderEtp(this, streamGenerator, etpReader);
            RunEtpPageSets(etp, pageSets, presentationParameters);
        }

        private static void RunEtpPageSets(RenderEtp etp, IList<Pages> pageSets, OutputPresentationParameters presentationParameters)
        {
            if (presentationParameters != null)
            {
                etp.Watermark = presentationParameters.Watermark;
                etp.CompressImages = presentationParameters.CompressEtpImages;
            }
            etp.Start();
            foreach (Pages pages in pageSets)
                etp.RunPages(pages);
            etp.End();
        }
    }
}
