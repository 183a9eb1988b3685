using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Security;
using System.Text;
using System.Windows;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using System.Linq;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    /// <summary>
    /// Represents a subreport report item on the DesignCanvas.
    /// </summary>
    [Serializable]
    internal class DesignSubreport : LayoutDesignItem
    {
        // The description of the design time Subreport definition - either a block or a full report.
        private Subreport _rdlSubreport;
        private BaseEntity _subReportDefinition;
        private DesignExpression _noRows;
        private DesignSubreportParameters _parameters;
        private string _settingsDisplayName;
        private IDictionary _parameterDefinitions;
        private DesignPrecalculatedValues _beforeCalculatedValues;
        private DesignPrecalculatedValues _afterCalculatedValues;

        public DesignSubreport(BaseDesignItem parent, Subreport rdlSubreport)
            : base(parent, rdlSubreport)
        {
            _rdlSubreport = rdlSubreport;
            _settingsDisplayName = _rdlSubreport.SettingsDisplayName;
            if (rdlSubreport.ReportDefn == null)
            {
                // FinalPass is run only when the parsed definition is not yet available. Without
                // it, ParameterDefinitions and parameter initialisation below would see no report
                // parameters.
                rdlSubreport.FinalPass(); // To get the report definition
            }
            if ((rdlSubreport.ReportDefn != null) && (rdlSubreport.ReportDefn.ReportParameters != null))
            {
                _parameterDefinitions = rdlSubreport.ReportDefn.ReportParameters.Items;
            }

            // Missing optional RDL children are created up front, so the design wrappers and ToXml
            // can assume they are never null.
            if (_rdlSubreport.NoRows == null)
            {
                _rdlSubreport.NoRows = CreateRDLExpression(ExpressionType.String);
            }
            _noRows = new DesignExpression(this, _rdlSubreport.NoRows);

            if (_rdlSubreport.Parameters == null)
            {
                _rdlSubreport.Parameters = CreateRDLSubreportParameters();
            }
            _parameters = new DesignSubreportParameters(this, _rdlSubreport.Parameters);

            if (_rdlSubreport.BeforeCalculatedValues == null)
            {
                _rdlSubreport.BeforeCalculatedValues = CreateRDLPrecalculatedValues();
            }
            _beforeCalculatedValues = new DesignPrecalculatedValues(this, _rdlSubreport.BeforeCalculatedValues, "BeforePrecalculatedValues");

            if (_rdlSubreport.AfterCalculatedValues == null)
            {
                _rdlSubreport.AfterCalculatedValues = CreateRDLPrecalculatedValues();
            }
            _afterCalculatedValues = new DesignPrecalculatedValues(this, _rdlSubreport.AfterCalculatedValues, "AfterPrecalculatedValues");

            // Get the definition to set the linked definition (if we can). This will happen when a
            // new report item is created and when reloading from RDL.
            if (_rdlSubreport.ReportId != Guid.Empty)
            {
                if (_rdlSubreport.Source == SubreportSourceEnum.Database)
                {
                    var subReportDef = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(_rdlSubreport.ReportId);
                    if (subReportDef != null)
                    {
                        _subReportDefinition = subReportDef;
                        if (subReportDef.Name != _rdlSubreport.ReportName)
                        {
                            _rdlSubreport.ReportName = subReportDef.Name;
                        }
                    }
                }
                else if (_rdlSubreport.Source == SubreportSourceEnum.BlockInstance)
                {
                    var subReportBlock = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().Get(_rdlSubreport.ReportId);
                    if (subReportBlock != null)
                    {
                        _subReportDefinition = subReportBlock;
                        if (subReportBlock.Name != _rdlSubreport.ReportName)
                        {
                            _rdlSubreport.ReportName = subReportBlock.Name;
                        }
                    }
                }

                // Parameters are only synchronised when the target could be resolved. When the
                // lookup returns null, the existing parameters are kept as they are.
                if (_subReportDefinition != null)
                {
                    InitialiseSubreportParameters();
                }

                // This marks the settings data as modified so that the manifest is saved again
                // with this linked subreport.
                DesignReport designReport = GetDesignReport();
                if (designReport != null)
                {
                    designReport.SettingsDataModified = true;
                }
            }
        }

        #region Designer specific properties, including those from the RDL

        /// <summary>
        /// Gets the name of the report the subreport refers.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public string ReportName
        {
            get { return _rdlSubreport.ReportName; }
            set
            {
                if (_rdlSubreport.ReportName != value)
                {
                    _rdlSubreport.ReportName = value;
                    OnPropertyChanged("ReportName");
                }
            }
        }

        /// <summary>
        /// Gets the collection of subreport parameters for the subreport.
        /// </summary>
        [Priority(20)]
        [CategoryPriority(15)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignSubreport_Description_Parameters")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignSubreportParameter> Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data fetched from the database
        /// should be merged together.
        /// </summary>
        [Priority(30)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignSubreport_Description_MergeTransactions")]
        [DefaultValue(true)]
        [LivePreview(LivePreviewPropertyMode.DataRebuild)]
        public bool MergeTransactions
        {
            get { return _rdlSubreport.MergeTransactions; }
            set
            {
                if (_rdlSubreport.MergeTransactions != value)
                {
                    _rdlSubreport.MergeTransactions = value;
                    OnPropertyChanged("MergeTransactions");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the subreport data should
        /// be retrieved even if there are no detail rows in the parent report.
        /// </summary>
        [Priority(35)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignSubreport_Description_AlwaysLoadData")]
        [DefaultValue(false)]
        [LivePreview(LivePreviewPropertyMode.DataRebuild)]
        public bool AlwaysLoadData
        {
            get { return _rdlSubreport.AlwaysLoadData; }
            set
            {
                if (_rdlSubreport.AlwaysLoadData != value)
                {
                    _rdlSubreport.AlwaysLoadData = value;
                    OnPropertyChanged("AlwaysLoadData");
                }
            }
        }

        /// <summary>
        /// Gets the message displayed when there are no rows to process.
        /// </summary>
        /// <remarks>This reflects the property available in DesignReportItem,
        /// but with an expression value instead of a simple string.</remarks>
        [Priority(40)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDataRegion_Description_NoRows")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression NoRows
        {
            get { return _noRows; }
        }

        /// <summary>
        /// Gets the collection of precalculated values generated before running the Subreport.
        /// </summary>
        [Priority(50)]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignSubreport_Description_BeforePrecalculatedValues")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        public DesignPrecalculatedValues BeforePrecalculatedValues
        {
            get { return _beforeCalculatedValues; }
        }

        /// <summary>
        /// Gets the collection of precalculated values generated after running the Subreport.
        /// </summary>
        [Priority(60)]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignSubreport_Description_AfterPrecalculatedValues")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        public DesignPrecalculatedValues AfterPrecalculatedValues
        {
            get { return _afterCalculatedValues; }
        }

        /// <summary>
        /// Gets a value indicating where the source of the underlying report is.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public SubreportSourceEnum Source
        {
            get { return _rdlSubreport.Source; }
            set
            {
                if (_rdlSubreport.Source != value)
                {
                    _rdlSubreport.Source = value;
                    OnPropertyChanged("Source");
                }
            }
        }

        /// <summary>
        /// Gets a guid that refers to the underlying report.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public Guid ReportID
        {
            get { return _rdlSubreport.ReportId; }
            set
            {
                if (_rdlSubreport.ReportId != value)
                {
                    _rdlSubreport.ReportId = value;

                    // Clearing the id also drops the linked definition, so SubReport falls back to
                    // the stored ReportName. Any source other than ReportBlock is looked up as a
                    // full report definition, and a successful lookup forces Source to Database.
                    if (value == Guid.Empty)
                    {
                        _subReportDefinition = null;
                    }
                    else if (_rdlSubreport.Source == SubreportSourceEnum.BlockInstance)
                    {
                        var subReportBlock = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().Get(value);
                        _subReportDefinition = subReportBlock;
                        if (subReportBlock != null)
                        {
                            // Here ReportName is updated to match the linked block, and
                            // "ReportName" is raised below. When the lookup fails, the definition
                            // becomes null while the id stays set.
                            _rdlSubreport.ReportName = subReportBlock.Name;
                            Source = SubreportSourceEnum.BlockInstance;
                        }
                    }
                    else
                    {
                        var subReportDef = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(value);
                        _subReportDefinition = subReportDef;
                        if (subReportDef != null)
                        {
                            _rdlSubreport.ReportName = subReportDef.Name;
                            Source = SubreportSourceEnum.Database;
                        }
                    }
                    // SubReport is derived from the linked definition, so listeners are told about
                    // it along with the id.
                    OnPropertyChanged("ReportID");
                    OnPropertyChanged("SubReport");
                    OnPropertyChanged("ReportName");
                }
            }
        }

        /// <summary>
        /// Gets the actual underlying report that the ReportID refers to.
        /// </summary>
        [Priority(10)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignSubreport_Description_SubReport")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [DesignReadOnly(true)]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public string SubReport
        {
            get {
                // The linked definition's current name is preferred. The RDL ReportName is used
                // only when no definition was resolved.
                if (_subReportDefinition is ReportDefinition definition)
                {
                    return definition.Name;
                }

                if (_subReportDefinition is ReportBlock report)
                {
                    return report.Name;
                }

                return _rdlSubreport.ReportName;
            }
        }

        /// <summary>
        /// Gets the DrawCommands that draw this item onto the design surface.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override ICollection<DrawCommand> DrawingCommands
        {
            get
            {
                List<DrawCommand> commands = new List<DrawCommand>();

                // Make a note of the maximum canvas size.
                Rect designSize = new Rect(0, 0, CanvasWidth, CanvasHeight);

                // Resolve the actual values of style properties.
                StyleInfo resolvedStyle = ResolvedStyle;
                DrawingHelper.ApplyDefaultTextStyles(resolvedStyle);

                // Get the background.
                DrawingHelper.AppendBackgroundCommands(commands, this, resolvedStyle);
                
                // Show the name of the subreport. This message is inconsistent with others, but better
                // than being blank.
                string message = string.Format(
                    ReportingResourceHelper.GetResourceString(
                        _rdlSubreport.Source == SubreportSourceEnum.BlockInstance
                            ? "DesignerModel_ReportBlockTitleFormat"
                            : "DesignerModel_SubreportTitle"), ReportName);
                commands.Add(PageDrawing.CreateDesignTimeStringDrawCommand(resolvedStyle, designSize, message));
                
                // Get the border.
                DrawingHelper.AppendBorderCommands(commands, this, resolvedStyle);

                return commands;
            }
        }

        /// <summary>
        /// Gets or sets the name of the subreport used when displaying settings.
        /// </summary>
        [Category("DesignerModel_CategoryName_Design")]
        [Description("DesignerModel_DesignSubreport_Description_SettingsDisplayName")]
        [Priority(4)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public string SettingsDisplayName
        {
            get
            {
                return _settingsDisplayName;
            }

            set
            {
                if (_settingsDisplayName != value)
                {
                    // Changing the display name marks the report settings as modified, since the
                    // name is stored with the settings data.
                    _settingsDisplayName = value;
                    DesignReport designReport = GetDesignReport();
                    if (designReport != null)
                    {
                        designReport.SettingsDataModified = true;
                    }

                    OnPropertyChanged("SettingsDisplayName");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public IDictionary ParameterDefinitions
        {
            get
            {
                return _parameterDefinitions;
            }
        }

        #endregion Designer specific properties, including those from the RDL

        #region DesignItem members

        /// <summary>
        /// Creates a new instance using the specified creation parameters.
        /// </summary>
        /// <param name="createParams">The CreationParameters containing the creation settings.</param>
        /// <returns>The new instance, initialized with the specified creation parameters.</returns>
        protected new static DesignSubreport CreateInstance(CreationParameters createParams)
        {
            // Strings don't need localizing because they are set after this function returns

            string subreportName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignSubreport_DefaultName");
            // The generated fragment always uses the Database source. The report name is
            // XML-escaped before formatting, but the id is inserted as given.
            string rdlFragmentFormat = @"<Subreport Name=""{0}"">
            <ReportName>{1}</ReportName>
            <Source>Database</Source>
            <ReportId>{2}</ReportId>
         </Subreport>";
            DesignSubreport ret = null;
            string[] reportIdAndName = createParams.ExtraParameters as string[];

            // ExtraParameters must be a string array holding the id and then the name. If either
            // is missing or empty, null is returned and no item is created.
            if (reportIdAndName != null && reportIdAndName.Length > 1)
            {
                string reportId = reportIdAndName[0];
                string reportName = SecurityElement.Escape(reportIdAndName[1]);
                if (!string.IsNullOrEmpty(reportId) && !string.IsNullOrEmpty(reportName))
                {
                    DesignReport designReport = createParams.VisualParent.GetDesignReport();
                    if (designReport != null)
                    {
                        // The default name is made unique among the item names already in the
                        // report before it is written into the fragment.
                        subreportName = designReport.DesignItemNames.GenerateName(subreportName, false);
                    }

                    XmlNode rdlNode = CreateRDLFragment(string.Format(rdlFragmentFormat, subreportName, reportName, reportId));
                    Subreport rdlSubreport = new Subreport(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, rdlNode);
                    // FinalPass runs here before construction so the constructor can read the
                    // target's parameters.
                    rdlSubreport.FinalPass();

                    ret = new DesignSubreport(createParams.VisualParent, rdlSubreport);
                    ret.InitialiseCreatedItem(createParams);
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the design-time specific properties associated with this object. 
        /// </summary>
        /// <returns>A list of DictionaryEntry objects representing the properties associated with the instance.</returns>
        /// <remarks>
        /// The 'Tag' within each property is the entry name within the resource files.
        /// Currently the parser will check this entry name for runtime properties, and localize the 'Name' with the resource file value.
        /// </remarks>
        public override List<DesignProperty> GetDesignProperties()
        {
            return RemoveNonSubreportProperties(base.GetDesignProperties());
        }

        /// <summary>
        /// Gets the properties used for live preview of the item.
        /// </summary>
        /// <returns>A list of the properties of this item that are
        /// able to be included in a live preview.</returns>
        public override List<DesignProperty> GetLivePreviewProperties()
        {
            return RemoveNonSubreportProperties(base.GetLivePreviewProperties());
        }

        /// <summary>
        /// Gets the DesignProperties that need to be used for comparison between reports.
        /// </summary>
        /// <param name="beingExpanded">True if this item is already expanded.</param>
        /// <returns>A collection of the properties that the comparison engine should compare.</returns>
        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            return RemoveNonSubreportProperties(base.GetComparisonProperties(beingExpanded));
        }

        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            return RemoveNonSubreportProperties(base.GetFormatPainterProperties());
        }

        /// <summary>
        /// Text-category and padding properties from the base class do not apply to a subreport
        /// placeholder. The same filter is used for the property grid, live preview, comparison and
        /// the format painter.
        /// </summary>
        private static List<DesignProperty> RemoveNonSubreportProperties(List<DesignProperty> properties)
        {
            // Remove the base class properties that are not relevant for subreports.
            RemoveCategoryProperties(properties, "DesignerModel_CategoryName_Text");
            RemoveProperty(properties, "PaddingLeft", typeof(DesignExpression));
            RemoveProperty(properties, "PaddingRight", typeof(DesignExpression));
            RemoveProperty(properties, "PaddingTop", typeof(DesignExpression));
            RemoveProperty(properties, "PaddingBottom", typeof(DesignExpression));

            return properties;
        }

        /// <summary>
        /// Gets the child objects that should be considered for comparison.
        /// </summary>
        /// <returns>The child objects that need to be compared.</returns>
        public override List<BaseDesignItem> GetComparisonChildren()
        {
            List<BaseDesignItem> ret = base.GetComparisonChildren();
            // Parameters go first, ahead of the base children. Only populated precalculated values
            // are compared, so empty placeholder rows never show up as differences.
            ret.InsertRange(0, Parameters);
            foreach (var value in BeforePrecalculatedValues)
            {
                if (value.IsPopulated)
                {
                    ret.Add(value);
                }
            }

            foreach (var value in AfterPrecalculatedValues)
            {
                if (value.IsPopulated)
                {
                    ret.Add(value);
                }
            }
            return ret;
        }

        #endregion DesignItem members

        #region Public Methods

        /// <summary>
        /// Creates a new, default subreport parameter.
        /// </summary>
        /// <returns>A fully initialized DesignSubreportParameter.</returns>
        /// <remarks>The parameter is not added to the Parameters collection.</remarks>
        public DesignSubreportParameter CreateParameter(string parameterName)
        {
            // The parameter name is formatted straight into XML without escaping. The new
            // parameter is returned with an empty value.
            XmlNode xmlNode = CreateRDLFragment(string.Format(@"<Parameter Name=""{0}""><Value/></Parameter>", parameterName));
            SubreportParameter rdlNode = new SubreportParameter(GetOwnerReport(), Link, xmlNode);
            return new DesignSubreportParameter(this, rdlNode);
        }

        /// <summary>
        /// Called when the parameter collection is updated.
        /// </summary>
        /// <param name="updatedParameters">The updated collection of parameters.</param>
        /// <remarks>This should probably not be called outside of the UpdateParameterCommand class.</remarks>
        public void UpdateParameters(ICollection<DesignSubreportParameter> updatedParameters)
        {
            StringBuilder rdlFragment = new StringBuilder();
            // Expected types are captured before serialization because they are not part of the
            // written parameter XML.
            Dictionary<string,ExpressionType> paramaterValueTypes = new Dictionary<string, ExpressionType>();
            using (XmlWriter writer = XmlWriter.Create(rdlFragment))
            {
                writer.WriteStartElement("Parameters");
                foreach (DesignSubreportParameter childItem in updatedParameters)
                {
                    childItem.ToXml(writer);
                    paramaterValueTypes.Add(childItem.Name, childItem.Value.ExpectedType);
                }

                writer.WriteEndElement();
            }

            XmlNode node = CreateRDLFragment(rdlFragment.ToString());
            SubReportParameters rdlParameters = new SubReportParameters(GetOwnerReport(), Link, node);

            // The RDL node and the design collection are replaced together so that both describe
            // the same parameters. Any earlier reference to Parameters held by a caller goes stale
            // after this point.
            _rdlSubreport.Parameters = rdlParameters;
            _parameters = new DesignSubreportParameters(this, rdlParameters);

            foreach (var childItem in _parameters)
            {
                // Rebuilding from the XML fragment loses the expected type that each edited
                // parameter carried, so it is restored by name. The dictionary Add above throws if
                // two updated parameters share a name.
                if (paramaterValueTypes.TryGetValue(childItem.Name, out var expressionType))
                {
                    childItem.Value.UpdateExpressionType(expressionType);
                }
            }

            OnPropertyChanged("Parameters");
        }

        #endregion Public Methods

        #region ObservableItem members

        /// <summary>
        /// Serializes the object to the specified writer, in RDL XML.
        /// </summary>
        /// <param name="writer">The XmlWriter to which the object will be serialized.</param>
        internal override void ToXml(XmlWriter writer)
        {
            // Open the element
            writer.WriteStartElement("Subreport");
            base.ToXml(writer);

            // Now some children
            writer.WriteElementString("ReportName", _rdlSubreport.ReportName);
            // ReportId is written only for the Database and ReportBlock sources and only when it
            // is set. Source is omitted for Inline, which is treated as the value implied when the
            // element is absent.
            if (_rdlSubreport.Source == SubreportSourceEnum.Database || _rdlSubreport.Source == SubreportSourceEnum.BlockInstance)
            {
                if (_rdlSubreport.ReportId != Guid.Empty)
                {
                    writer.WriteElementString("ReportId", _rdlSubreport.ReportId.ToString());
                }
            }

            if (_rdlSubreport.Source != SubreportSourceEnum.External)
            {
                writer.WriteElementString("Source", _rdlSubreport.Source.ToString());
            }

            // Lastly some children that need properties make sure the properties are populated
            RdlPersistenceHelper.Serialize(writer, "NoRows", _noRows);
            RdlPersistenceHelper.Serialize(writer, "MergeTransactions", _rdlSubreport.MergeTransactions);
            RdlPersistenceHelper.Serialize(writer, "AlwaysLoadData", _rdlSubreport.AlwaysLoadData);
            // SettingsDisplayName uses an empty string as its default.
            RdlPersistenceHelper.Serialize(writer, "SettingsDisplayName", _settingsDisplayName, string.Empty);
            RdlPersistenceHelper.SerializeCollection(writer, "BeforePrecalculatedValues", _beforeCalculatedValues);
            RdlPersistenceHelper.SerializeCollection(writer, "AfterPrecalculatedValues", _afterCalculatedValues);
            // Parameters are written last and are always emitted, because the constructor
            // guarantees they exist.
            _parameters.ToXml(writer);
            
            // And close the element
            writer.WriteEndElement();
        }

        internal override void PerformSearch(BaseSearcher searcher)
        {
            searcher.Search(this, "MergeTransactions", MergeTransactions);
            searcher.Search(this, "AlwaysLoadData", AlwaysLoadData);
            searcher.Search(this, "NoRows", NoRows);
            searcher.Search(this, "SubReport", SubReport);
            searcher.Search(this, "SettingsDisplayName", SettingsDisplayName);

            // Only populated parameters are searched. Precalculated values are all searched,
            // whether or not they are populated.
            foreach (var param in Parameters)
            {
                if (param.IsPopulated)
                {
                    searcher.Search(this, "Parameters", param.Name);
                    searcher.Search(this, "Parameters", param.Value);
                }
            }
            
            foreach (var value in BeforePrecalculatedValues)
            {
                searcher.Search(this, "BeforePrecalculatedValues", value.ValueName);
                searcher.Search(this, "BeforePrecalculatedValues", value.ValueExpression);
            }

            foreach (var value in AfterPrecalculatedValues)
            {
                searcher.Search(this, "AfterPrecalculatedValues", value.ValueName);
                searcher.Search(this, "AfterPrecalculatedValues", value.ValueExpression);
            }

            base.PerformSearch(searcher);
        }

        #endregion ObservableItem members

        private void InitialiseSubreportParameters()
        {
            if ((_rdlSubreport.ReportDefn != null) && (_rdlSubreport.ReportDefn.ReportParameters != null))
            {
                ReportParameters parameters = _rdlSubreport.ReportDefn.ReportParameters;

                int insertIndex = 0;
                // Parameters carrying an Id are skipped, and they do not advance insertIndex. New
                // subreport parameters therefore land at the position of the target's id-less
                // parameters, in the target's order. Existing ones are kept where they are and
                // only have their expression type refreshed.
                foreach (ReportParameter reportParameter in parameters)
                {
                    if (reportParameter.Id == null)
                    {
                        bool insertNewItem = false;
                        // Matching is by name only. A subreport parameter whose name is no longer
                        // in the target is left in the collection rather than removed.
                        DesignSubreportParameter subreportParameter = _parameters.FindSubreportParameterByName(reportParameter.Name.Nm);
                        if (subreportParameter == null)
                        {
                            subreportParameter = CreateParameter(reportParameter.Name.Nm);
                            insertNewItem = true;
                        }

                        // This maps the target's data type onto the expression type of the value.
                        // Any type code not listed here, such as Single, Byte or Object, leaves
                        // the existing expression type unchanged.
                        switch (reportParameter.DataTypeCode)
                        {
                            case TypeCode.String:
                            case TypeCode.Char:
                                subreportParameter.Value.UpdateExpressionType(ExpressionType.String);
                                break;
                            case TypeCode.Boolean:
                                subreportParameter.Value.UpdateExpressionType(ExpressionType.Boolean);
                                break;
                            case TypeCode.Int16:
                            case TypeCode.Int32:
                            case TypeCode.Int64:
                                subreportParameter.Value.UpdateExpressionType(ExpressionType.Integer);
                                break;
                            case TypeCode.Double:
                            case TypeCode.Decimal:
                                subreportParameter.Value.UpdateExpressionType(ExpressionType.Double);
                                break;
                            case TypeCode.DateTime:
                                subreportParameter.Value.UpdateExpressionType(ExpressionType.Date);
                                break;
                        }

                        if (insertNewItem)
                        {
                            _parameters.Insert(insertIndex, subreportParameter);
                        }

                        insertIndex ++;
                    }
                }
            }
        }

        /// <summary>
        /// Performs any actions needed prior to the RDLFragment being deleted.
        /// </summary>
        public override void Delete()
        {
            // We need to mark the report manifest as dirty so that the subreport is saved correctly.
            DesignReport designReport = GetDesignReport();
            if (designReport != null)
            {
                designReport.SettingsDataModified = true;
            }

            // Fix for handling life time of report contained in subreport element.
            // Subreport constructor is storing self reference on its own created report,
            // which must be removed, otherwise subreport rdl fragments life time cannot be finished.

            if (_rdlSubreport.OwnerReport != null)
            {
                _rdlSubreport.OwnerReport.ContainedSubReports.Remove(_rdlSubreport);
            }

            base.Delete();
        }
    }
}
