/*
 * Reads a custom report item from its report-definition XML and resolves it to a plug-in through
 * Connector.Current, then renders it. Run draws the plug-in into a bitmap and gives it to an
 * IPresent. RunPage turns it into a page image, either a frozen WPF drawing or JPEG bytes, and
 * places it on the current page. FinalPass, Run and RunPage each call LoadCustomReportItem
 * themselves, apply a CriEnvironment where they render, and dispose the plug-in in a finally
 * block. The same file also holds a CustomProperty pair, string-to-enum parsers for data element
 * and data label settings, and the DataLabel definition parsed from XML.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    ///<summary>
    /// Defines CustomReportItem - defines items reported on the report
    ///</summary>
    [Serializable]
    public class CustomReportItem : Rectangle
    {  
        /// <summary>
        /// Format tag for the bitmap page images made in RunPage. It has to agree with the encoder
        /// picked there, which is the codec whose FormatDescription is "JPEG".
        /// </summary>
        static readonly private ImageFormat IMAGEFORMAT = ImageFormat.Jpeg;
        string _type;				// The name of the custom type
        /// <summary>
        /// Variant expression read from the StateSource element. FinalPass resolves it after the
        /// base item parts.
        /// </summary>
        Expression _stateSource;	// root of storing state

        /// <summary>
        /// Kept for the Node property. Being NonSerialized, it is null on a deserialized instance.
        /// </summary>
        [NonSerialized]
        readonly XmlNode _node;

        /// <summary>
        /// Set in FinalPass from whether the loaded plug-in implements IInteractiveCri. It is not
        /// serialized, so it reads false after deserialization until FinalPass sets it.
        /// </summary>
        [NonSerialized]
        bool _isInteractive;

        string _settingsDisplayName;

        /// <summary>
        /// Plug-in assembly path, relative to RdlEngineConfig.DirectoryLoadedFrom and unescaped.
        /// The constructor fills it and CreateOrUpdateCodeModule reads it.
        /// </summary>
        string _criAssemblyRelativeLocation;

        /// <summary>
        /// Only element children are examined. A "ReportItems" child makes this a container item,
        /// while an "AltReportItem" child leaves it simple. Unknown names go to the base class
        /// first and are logged at severity 4 only if it rejects them. After the loop, severity-8
        /// errors are logged for a missing Type or for a simple item whose alternate set does not
        /// hold exactly one item.
        /// </summary>
        internal CustomReportItem(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink, node, false)
        {   // Loop thru all the child nodes
            // Stays null when neither ReportItems nor AltReportItem appears, and is assigned to
            // ReportItems anyway. If both appear, the one read last wins.
            ReportItems ri = null;
            // Only a ReportItems element clears this flag. If ReportItems comes before
            // AltReportItem, ri holds the alternate set but the item still counts as a container.
            var isSimpleCri = true;
            _node = node;

            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNodeLoop.Name)
                {
                    case "Type":        // name of the CustomReportItem
                        _type = xNodeLoop.InnerText;
                        break;

                    case "StateSource":
                        _stateSource = new Expression(reportDefinition, this, xNodeLoop, ExpressionType.Variant);
                        break;

                    case "ReportItems":
                        ri = new ReportItems(reportDefinition, this, xNodeLoop);
                        isSimpleCri = false;
                        break;

                    case "AltReportItem":   // this should only occur once; because of throw-back to RDL we call this ReportItems
                        ri = new ReportItems(reportDefinition, this, xNodeLoop);
                        break;

                    case "SettingsDisplayName":       // optional - the name of the Cri settings menu item
                        _settingsDisplayName = xNodeLoop.InnerText;
                        break;

                    default:
                        if (ReportItemElement(xNodeLoop))           // try at ReportItem level
                            break;
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_CustomReportItem_UnknownElement"), xNodeLoop.Name));
                        break;
                }
            }

            {
                // see if assembly location used by the DataConnector for this type
                string assemblyLoc;
                if (!string.IsNullOrWhiteSpace(_type) && Connector.Current.TryGetCustomReportItemLocation(_type, out assemblyLoc))
                {
                    var assemblyLocUri = new Uri(assemblyLoc);
                    var loadedFromUri = new Uri(RdlEngineConfig.DirectoryLoadedFrom);
                    _criAssemblyRelativeLocation = Uri.UnescapeDataString(loadedFromUri.MakeRelativeUri(assemblyLocUri).ToString());
                }
                ReportItems = ri;       // may be null

                // A simple item with no AltReportItem at all passes this check, because ri is
                // null.
                if (isSimpleCri && ri != null && ri.Items.Count != 1)
                {
                    OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_CustomReportItem_AltReportItemRequirement"));
                }

                // Only null is tested here. An empty Type element yields "", which passes this
                // check but was skipped by the assembly lookup above.
                if (_type == null)
                {
                    OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_CustomReportItem_TypeElementRequired"));
                }
            }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public Expression StateSource
        {
            get { return _stateSource; }
            set { _stateSource = value; }
        }

        public string SettingsDisplayName
        {
            get { return _settingsDisplayName; }
            set { _settingsDisplayName = value; }
        }

        public bool IsInteractive
        {
            get { return _isInteractive; }
        }

        public XmlNode Node
        {
            get { return _node; }
        }

        public string CriAssemblyLocation
        {
            get { return _criAssemblyRelativeLocation; }
            set { _criAssemblyRelativeLocation = value; }
        }

        /// <summary>
        /// The plug-in is loaded only to inspect which interfaces it implements. Settings managers
        /// are registered under Name.Nm, units users turn on ApplyUnitsUsed, and interactivity is
        /// recorded. A load or inspection failure is logged at severity 4 and the item stays in the
        /// report.
        /// </summary>
        internal override void FinalPass()
        {
            base.FinalPass();           // do the ReportItem parts first

            // now continue with the rest
            if (_stateSource != null)
                _stateSource.FinalPass();

            ICustomReportItem cri = null;        // custom report item
            try
            {
                cri = Connector.Current.LoadCustomReportItem(_type);       
                if (cri is ICriSettingsManager)
                {
                    OwnerReport.CustomizableCris.Add(Name.Nm, this);
                    OwnerReport.SettingsItemNames.Add(Name.Nm);
                }

                if (cri is IUsesUnitsConversion)
                {
                    OwnerReport.ApplyUnitsUsed = true;
                }

                // Reached only when loading succeeded. After a failure the field keeps whatever
                // value it had before.
                _isInteractive = (cri is IInteractiveCri);
            }
            catch (Exception e)
            {
                string what = EngineResourceHelper.BuildCompleteExceptionMessage(e);
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_CustomReportItem_LoadFailed"), _type, what));
            }
            finally
            {
                // cri is null when LoadCustomReportItem threw, so there is nothing to dispose.
                if(cri != null)
                    cri.Dispose();
            }
        }

        #region Run
        /// <summary>
        /// Renders into a bitmap sized from the item's width and height, converted from points to
        /// pixels and reduced by padding. For example, a width that converts to 200 px with padding
        /// converting to 16 px gives a 184-px-wide bitmap. Any exception is logged at severity 8
        /// together with its stack trace.
        /// </summary>
        internal override void Run(IPresent ip, Row row)
        {
            base.Run(ip, row);      // lots of things are handled at the RI level

            Report r = ip.Report();
            ICustomReportItem cri = null;        // custom report item
            try
            {
                cri = Connector.Current.LoadCustomReportItem(_type);      
                CriEnvironment criEnv = new CriEnvironment(this, cri, r, row);
                criEnv.ApplyEnvironment(cri);
                #region Style Evaluation ...
                int horzPadding = 0;        // total padding in pixels used by the control
                int vertPadding = 0;
                // With no style the padding stays zero. Unlike RunPage, there is no fallback
                // default style, and the style info is not resolved recursively against the row.
                if (this.Style != null)
                {
                    StyleInfo controlStyleInfo = this.Style.GetStyleInfo();
                    horzPadding = RSize.ConvertTruncate(controlStyleInfo.PaddingLeft + controlStyleInfo.PaddingRight, RSizeUnit.Points, RSizeUnit.Pixels);
                    // Clamping a negative padding sum to zero keeps padding from ever enlarging
                    // the bitmap.
                    horzPadding = Math.Max(horzPadding, 0);
                    vertPadding = RSize.ConvertTruncate(controlStyleInfo.PaddingTop + controlStyleInfo.PaddingBottom, RSizeUnit.Points, RSizeUnit.Pixels);
                    vertPadding = Math.Max(vertPadding, 0);
                }
                #endregion

                var width = RSize.ConvertTruncate(WidthCalcPoints(r), RSizeUnit.Points, RSizeUnit.Pixels) - horzPadding;
                var height = RSize.ConvertTruncate(HeightOrOwnerHeight, RSizeUnit.Points, RSizeUnit.Pixels) - vertPadding;
                // The bitmap is disposed as soon as ip.CustomReportItem returns, so the presenter
                // can use it only during that call. new Bitmap throws ArgumentException when
                // padding leaves a width or height of zero or less, and the catch below logs it.
                using (Bitmap bmp = new Bitmap(width, height))
                {
                    cri.DrawImage(bmp);
                    ip.CustomReportItem(this, row, bmp);
                }
            }
            catch (Exception e)
            {
                string what = EngineResourceHelper.BuildCompleteExceptionMessage(e);
                r.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_CustomReportItem_HandlingException"), what, e.StackTrace));
                Connector.LogException(e);
            }
            finally
            {
                if(cri != null)
                    cri.Dispose();
            }
        }
        #endregion

        #region RunPage
        /// <summary>
        /// Hidden items produce nothing. Process-only plug-ins run DoProcess and add nothing to the
        /// page. All others become a PageImage, which is positioned, sized, and added to the
        /// current page unless it ends up excluded.
        /// </summary>
        internal override void RunPage(Pages pages, Row row)
        {
            Report r = pages.Report;
            if (IsHidden(pages.Report, row))
                return;

            ICustomReportItem cri = null;        // custom report item
            // Holds Height before a dynamic-size change so that finally can restore it. Null means
            // Height was not touched.
            RSize origHeight = null;
            try
            {
                cri = Connector.Current.LoadCustomReportItem(_type);
                CriEnvironment criEnv = new CriEnvironment(this, cri, r, row);
                criEnv.ApplyEnvironment(cri);
                IProcessOnlyCri processOnlyRI = cri as IProcessOnlyCri;
                if (processOnlyRI != null)
                {
                    processOnlyRI.DoProcess();
                    // Returning here happens before SetPagePositionBegin, so no page position is
                    // recorded. The finally block still disposes the plug-in.
                    return;
                }

                SetPagePositionBegin(pages);

                PageItem pi;
                // Determine the size of area available for a image
                #region Style Evaluation ...
                int horzPadding=0;        // total padding in pixels used by the control
                int vertPadding=0;
                Style s = Style;
                // Unlike Run, this falls back to the default output style and resolves style
                // recursively for the current row.
                if (s == null)      // when no style what do we use as defaults
                    s = LormeNix.Reporting.ReportEngine.Core.Style.GetOutputStyle(r.ReportDefinition, this, null);

                if(s != null)
                {
                    StyleInfo si = s.GetRecursiveStyleInfo(r, row, false);
                    horzPadding = RSize.ConvertTruncate(si.PaddingLeft + si.PaddingRight, RSizeUnit.Points, RSizeUnit.Pixels);
                    horzPadding = Math.Max(horzPadding, 0);
                    vertPadding = RSize.ConvertTruncate(si.PaddingTop + si.PaddingBottom, RSizeUnit.Points, RSizeUnit.Pixels);
                    vertPadding = Math.Max(vertPadding, 0);
                }
                #endregion


                int width = RSize.ConvertTruncate(WidthCalcPoints(r), RSizeUnit.Points, RSizeUnit.Pixels) - horzPadding;
                int height = RSize.ConvertTruncate(HeightOrOwnerHeight, RSizeUnit.Points, RSizeUnit.Pixels) - vertPadding;
                // Disposing the timer at the end of this block times the drawing for this plug-in
                // type.
                using (InstrumentationManager.Instance.CreateTimer(InstrumentationManager.Category.Internal, "Rendering CRI " + _type))
                {
                    ICreateWPFDrawing drawingCRI = cri as ICreateWPFDrawing;
                    if (drawingCRI != null)
                    {
                        IDynamicSizeCri dsc = drawingCRI as IDynamicSizeCri;
                        if (dsc != null)
                        {
                            dsc.SetCriSizeLimits((double.NaN), (double.NaN), (double.NaN), (double.NaN));
                        }

                        #region Start Created CRI Drawing

                        // The drawing is requested at 96 dpi with the padding-reduced size.
                        // Freezing makes the WPF drawing immutable, so it can be used from other
                        // threads.
                        var criDrawing = drawingCRI.CreateWPFDrawing(width, height, 96);
                        if (criDrawing != null)
                        {
                            criDrawing.Freeze();
                        }

                        #endregion

                        if (dsc != null)
                        {
                            #region Update the RI Size if necessary
                            double actualHeight;
                            double actualWidth; // currently not used
                            // The actual size is read after drawing, so it reflects what the
                            // plug-in drew. Only the height is used; the width passed on stays the
                            // padding-reduced value.
                            dsc.GetCriActualSize(out actualWidth, out actualHeight);

                            // Values are rounded up. Example: an actualHeight of 120.2 gives 121.
                            // If height was 100 with 8 px vertical padding, height becomes 129 and
                            // Height is rewritten in points for this rendering only.
                            var neededWidth = (int)Math.Ceiling(actualWidth);
                            var neededHeight = (int)Math.Ceiling(actualHeight);
                            if (neededHeight != height)
                            {
                                origHeight = Height;
                                height = neededHeight + vertPadding;
                                // Converts the pixel count back to a points string so a new RSize
                                // can be built from it.
                                var newHeight = RSize.Format(height, RSizeUnit.Pixels, RSizeUnit.Points);     // convert back to points
                                Height = new RSize(OwnerReport, this, newHeight, RelativeTo.Height);
                            }
                            #endregion
                        }

                        // After a resize, height includes the padding while width still excludes
                        // it.
                        var pageImage = new PageImage(LormeNixImageFormats.WpfDrawing, criDrawing, width, height, this);
                        // Only interactive plug-ins keep their CriEnvironment on the page image.
                        if (criEnv.IsInteractive)
                        {
                            pageImage.Environment = criEnv;
                        }

                        pi = pageImage;
                    }
                    else
                    {
                        // Create a bitmap and get the image bytes
                        MemoryStream ms = new MemoryStream();
                        using (Bitmap bm = new Bitmap(width, height))
                        {
                            cri.DrawImage(bm);

                            #region Find Encoder
                            // Scans the installed encoders for the one described as "JPEG" and
                            // asks for quality 100. If none matches, iciEncoder stays null, Save
                            // throws, and the catch below logs the error.
                            ImageCodecInfo[] eInfo = ImageCodecInfo.GetImageEncoders();
                            EncoderParameters eParms = new EncoderParameters(1);
                            eParms.Param[0] = new EncoderParameter(Encoder.Quality, 100L);
                            ImageCodecInfo iciEncoder = null;
                            for (int ic = 0; ic < eInfo.Length; ic++)
                            {
                                if (eInfo[ic].FormatDescription == "JPEG")
                                {
                                    iciEncoder = eInfo[ic];
                                    break;
                                }
                            }
                            #endregion

                            bm.Save(ms, iciEncoder, eParms);
                        }

                        byte[] ba = ms.ToArray();
                        ms.Close();
                        var pageImage = new PageImage(IMAGEFORMAT, ba, width, height, this);
                        // Clip keeps the image at the pixel size it was drawn at.
                        pageImage.Sizing = ImageSizingEnum.Clip; // make sure image is not resized
                        if (criEnv.IsInteractive)
                        {
                            pageImage.Environment = criEnv;
                        }

                        pi = pageImage;
                    }
                }

                // Position and style are applied before the minimum-spacing check, which may then
                // move the image.
                SetPagePositionAndStyle(r, pi, row, pages);

                // When the image and the item before this are on the same page and this
                //  item must be moved down so that the minimum space above this item is honored, we set
                //  the top of the image to zero.  Otherwise, the image is larger than the normal space
                //  between objects.
                if (EnforceMinimumSpaceRequirements(pages, r, row, pi) && YParents != null)
                    pi.Y = 0;

                // Final sizing can mark the item as excluded, which is checked next.
                SizeFinalPass(r, pi, pages, row);	// the final sizing passs

                // An excluded item returns before SetPagePositionEnd. The finally block still
                // restores Height and disposes the plug-in.
                if (pi.Excluded)                    // Check for completely excluded item
                    return;
                pages.CurrentPage.AddObject(pi);

                // Records the image's bottom edge as the item's end position.
                SetPagePositionEnd(pages, pi.Y + pi.H);
            }
            catch (Exception e)
            {
                string what = EngineResourceHelper.BuildCompleteExceptionMessage(e);
                // Logged at severity 8 but, unlike Run, without the stack trace.
                r.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_CustomReportItem_Exception"), what));
                Connector.LogException(e);
            }
            finally
            {
                // Restores Height so that a resize made for this row does not carry over into
                // later RunPage calls.
                if (origHeight != null)
                {
                    Height = origHeight;        // use the original size if modified
                }
                if(cri != null)
                    cri.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Created the code module entry if one does not already exist.
        /// </summary>
        internal void CreateOrUpdateCodeModule()
        {
            // Does nothing when no relative assembly location was found. Calling it repeatedly
            // adds at most one entry, because an associated module with an exactly equal path
            // string ends the method early.
            if (!string.IsNullOrWhiteSpace(_criAssemblyRelativeLocation))
            {
                if (OwnerReport.CodeModules != null)
                {
                    foreach (CodeModule mod in OwnerReport.CodeModules)
                    {
                        if (mod.IsAssociatedCodeModule && mod.CdModule == _criAssemblyRelativeLocation)
                            return;
                    }
                }
                else
                {
                    string codeModulesLoc = @"<CodeModules>
                              <CodeModule />
                           </CodeModules>";

                    var loadDoc = new XmlDocument();
                    loadDoc.LoadXml(codeModulesLoc);
                    CodeModules newCodeModules = new CodeModules(OwnerReport, null, loadDoc.DocumentElement);
                    // Removes the placeholder entry parsed from the template, so the only entry is
                    // the one appended below.
                    newCodeModules.Items.Clear();
                    OwnerReport.CodeModules = newCodeModules;
                }

                string codeModuleLoc = @"<CodeModule />";
                var workingDoc = new XmlDocument();
                workingDoc.LoadXml(codeModuleLoc);
                var newModule = new CodeModule(OwnerReport, null, workingDoc.DocumentElement);
                newModule.CdModule = _criAssemblyRelativeLocation;
                // Marking the module as associated is what lets the loop above recognize it on a
                // later call.
                newModule.IsAssociatedCodeModule = true;
                OwnerReport.CodeModules.Items.Add(newModule);
            }
        }
    }

    /// <summary>
    /// Plain pair of name and value expressions. Neither is evaluated here.
    /// </summary>
    internal class CustomProperty
    {
        Expression _name;
        Expression _value;

        internal CustomProperty(Expression name, Expression val)
        {
            _name = name;
            _value = val;
        }

        internal Expression Name
        {
            get { return _name; }
            set { _name = value; }
        }
        internal Expression Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    /// <summary>
    /// Used to style data elements when writing XML.
    /// </summary>
    public static class DataElementStyle
    {
        /// <summary>
        /// Get the <see cref="DataElementStyleEnum"/> from its string name.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DataElementStyleEnum GetStyle(string value)
        {
            // Passes a null log, so unrecognized names fall back silently.
            return GetStyle(value, null);
        }

        internal static DataElementStyleEnum GetStyle(string value, ReportLog reportLog)
        {
            DataElementStyleEnum des;
            // Enum.TryParse is case-sensitive here. It also accepts numeric strings, such as "1",
            // which parse even when no member has that value. A null value fails and falls back to
            // AttributeNormal.
            if (!Enum.TryParse(value, out des))
            {
                if (reportLog != null)
                    reportLog.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataElementStyle_UnknownElement"), value));
                des = DataElementStyleEnum.AttributeNormal;
            }
            return des;
        }
    }

    /// <summary>
    /// Used to style data instance elements when writing XML.
    /// </summary>
    public static class DataInstanceElementOutput
    {
        public static DataInstanceElementOutputEnum GetStyle(string style)
        {
            return GetStyle(style, null);
        }

        internal static DataInstanceElementOutputEnum GetStyle(string style, ReportLog reportLog)
        {
            // Names must match exactly, including case. Anything else, null included, yields
            // Output and is logged only when a log is supplied.
            switch (style)
            {
                case "Output":
                    return DataInstanceElementOutputEnum.Output;
                case "NoOutput":
                    return DataInstanceElementOutputEnum.NoOutput;
                default:
                    if (reportLog != null)
                        reportLog.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataInstanceElementOutput_UnknownElement"), style));
                    return DataInstanceElementOutputEnum.Output;
            }
        }
    }

    /// <summary>
    /// Used to define the position and orientation of a data label.
    /// </summary>
    [Serializable]
    class DataLabel : ReportLink
    {
        private Style _style;
        private Expression _value;
        private bool _visible;
        private DataLabelPositionEnum _position;
        private int _rotation;
        private RSize _offset;

        /// <summary>
        /// Position defaults to Auto; Visible stays false, Rotation 0 and Offset null unless their
        /// elements appear. Unlike CustomReportItem, unknown elements are ignored without logging.
        /// </summary>
        internal DataLabel(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink)
        {
            // Default to auto position and 0 degree rotation.
            _position = DataLabelPositionEnum.Auto;
            // Loop thru all the child nodes
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element)
                    continue;

                switch (xNodeLoop.Name)
                {
                    case "Style":
                        _style = LormeNix.Reporting.ReportEngine.Core.Style.GetOutputStyle(reportDefinition, this, xNodeLoop);
                        break;
                    case "Value":
                        _value = new Expression(reportDefinition, this, xNodeLoop, ExpressionType.Variant);
                        break;
                    case "Visible":
                        _visible = XmlUtil.Boolean(xNodeLoop.InnerText, OwnerReport.Log);
                        break;
                    case "Position":
                        _position = DataLabelPosition.GetStyle(xNodeLoop.InnerText, OwnerReport.Log);
                        break;
                    case "Rotation":
                        // Unlike Visible and Position, parse problems here are not passed to the
                        // report log.
                        _rotation = XmlUtil.Integer(xNodeLoop.InnerText);
                        break;
                    case "Offset":
                        // The offset size is measured relative to width.
                        _offset = new RSize(reportDefinition, this, xNodeLoop, RelativeTo.Width);
                        break;
                }
            }
        }

        internal Style Style
        {
            get { return _style; }
            set { _style = value; }
        }

        internal Expression Value
        {
            get { return _value; }
            set { _value = value; }
        }

        internal bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        internal DataLabelPositionEnum Position
        {
            get { return _position; }
            set { _position = value; }
        }

        internal int Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        internal RSize Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        /// <summary>
        /// Only style and value are resolved here; the offset is handled in LayoutFinalPass.
        /// </summary>
        internal override void FinalPass()
        {
            if (_style != null)
                _style.FinalPass();

            if (_value != null)
                _value.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            if (_offset != null)
                _offset.LayoutFinalPass();
        }
    }

    internal static class DataLabelPosition
    {
        /// <summary>
        /// Unlike the other parsers, the log is dereferenced without a null check whenever the name
        /// is unknown, including a null name. Callers must pass a log.
        /// </summary>
        internal static DataLabelPositionEnum GetStyle(string position, ReportLog reportLog)
        {
            switch (position)
            {
                case "Auto":
                    return DataLabelPositionEnum.Auto;
                case "Top":
                    return DataLabelPositionEnum.Top;
                case "TopLeft":
                    return DataLabelPositionEnum.TopLeft;
                case "TopRight":
                    return DataLabelPositionEnum.TopRight;
                case "Left":
                    return DataLabelPositionEnum.Left;
                case "Center":
                    return DataLabelPositionEnum.Center;
                case "Right":
                    return DataLabelPositionEnum.Right;
                case "BottomRight":
                    return DataLabelPositionEnum.BottomRight;
                case "Bottom":
                    return DataLabelPositionEnum.Bottom;
                case "BottomLeft":
                    return DataLabelPositionEnum.BottomLeft;
                case "Outside":
                    return DataLabelPositionEnum.Outside;
                default:
                    reportLog.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataLablePosition_UnknownElement"), position));
                    return DataLabelPositionEnum.Auto;
            }
        }
    }
}
