/*
 * Wraps an RDL CustomReportItem node for the designer and keeps its report items, state expression
 * and settings display name, which ToXml writes back as RDL. To draw it on the design surface, it
 * creates a live instance of the implementation type and pushes in the item's custom property
 * values, each converted to the type declared on the implementation's properties object. It then
 * turns that instance's output into draw commands, as either a WPF Drawing or a bitmap. The item
 * is its own ICustomTypeDescriptor and appends a CriPropertyDescriptor for each implementation
 * property, so a property grid edits those values as design expressions. Construction and deletion
 * keep a per-type count on the report's code module entry for the implementing assembly, and both
 * mark the report's settings data as modified.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.IO;
using System.Reflection;
using System.Xml;

using Rdl = LormeNix.Reporting.ReportEngine.Core;
using System.Drawing.Imaging;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    using LormeNix.Reporting.ReportEngine.DataProvider;
    using LormeNix.Reporting.BusinessManagers.Helpers;
    using LormeNix.Reporting.DesignerModel.Attributes;
    using LormeNix.Reporting.DesignerModel.Facade;
    using LormeNix.Reporting.DesignerModel.Helpers;
    using LormeNix.Reporting.ReportEngine.CustomReportItems;
    using LormeNix.Reporting.ReportEngine.Units;
    using LormeNix.Reporting.Resources;
    using LormeNix.Reporting.Services.PageProcessingService.Drawing;

    /// <summary>
    /// An user defined custom report item
    /// </summary>
    [Serializable]
    public class DesignCustomReportItem : LayoutDesignItem, ICustomTypeDescriptor
    {
        #region Private

        /// <summary>
        /// The Rdl CustomReportItem node
        /// </summary>
        private Rdl.CustomReportItem _rdlCustomReportItem;

        /// <summary>
        /// The type descriptor that describes properties of the cri, typically from introspection
        /// on the implementation assembly
        /// </summary>
        private CriUiDescriptor _criUiDescriptor;

        /// <summary>
        /// Cached of the custom properties on the cri implementation
        /// </summary>
        private object _custom;

        /// <summary>
        /// Cached filtered property descriptions
        /// </summary>
        PropertyDescriptorCollection _propertyDescriptions;

        /// <summary>
        /// A design expression of the custom report item state.  This value is stored in the 
        /// Rdl.CustomReportItem.StateSource
        /// </summary>
        DesignExpression _stateSource;

        /// <summary>
        /// Friendly name to display for settings
        /// </summary>
        string _settingsDisplayName;

        /// <summary>
        /// The relative location of the assembly that implements the cri
        /// </summary>
        private string _criAssemblyRelativeLocation;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignCustomReportItem"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="rdlCustomReportItem">The RDL custom report item.</param>
        public DesignCustomReportItem(BaseDesignItem parent, Rdl.CustomReportItem rdlCustomReportItem)
            : base(parent, rdlCustomReportItem)
        {
            // The order matters: the report items collection is ensured and initialised first,
            // then the state expression is created, and the code module count is updated last.
            _rdlCustomReportItem = rdlCustomReportItem;

            // Every custom report item instance must have a report items collection available due to 
            // custom report items being able to contain sub items
            if (_rdlCustomReportItem.ReportItems == null)
                _rdlCustomReportItem.ReportItems = CreateRDLReportItems();
            // Initialise with this known report items collection
            InitialiseReportItems(_rdlCustomReportItem.ReportItems);

            // Flags the owning report's settings data as modified. It does nothing while
            // GetDesignReport returns null.
            NotifySettingChanges();

            // State value to avoid potential null ref for State usage
            if (_rdlCustomReportItem.StateSource == null)
                _rdlCustomReportItem.StateSource = CreateRDLExpression(Rdl.ExpressionType.Variant);
            // The StateSource node is never null at this point, so the StateSource property and
            // ToXml can use this wrapper without null checks.
            _stateSource = new DesignExpression(this, _rdlCustomReportItem.StateSource);
            // The display name is read from RDL only here. After this, the SettingsDisplayName
            // setter changes only the field, and ToXml writes the field.
            _settingsDisplayName = _rdlCustomReportItem.SettingsDisplayName;
            // This relative assembly location is the key that CreateOrUpdateCodeModule and
            // DeleteOrUpdateCodeModule use to find the report's code module entry.
            _criAssemblyRelativeLocation = _rdlCustomReportItem.CriAssemblyLocation;

            // cri code assembly must be in task
            CreateOrUpdateCodeModule();
        }


        #region Public Properties

        /// <summary>
        /// Gets the cri type fully qualified name.  For example, "Test.Reporting.DesignerApplication_201093201338.SimpleColorCri,WpfApplication3_201093201338"
        /// </summary>
        /// <value>The cri type.</value>
        [Category("DesignerModel_CategoryName_Design")]
        [Description("DesignerModel_CustomReportItem_Description_CriType")]
        [MergableProperty(false)]
        [CategoryPriority(0)]
        [Priority(5)]
        [Expandable(ExpansionMode.VisibleOnly)]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public CriUiDescriptor CriType
        {
            get
            {
                // Built lazily from the RDL Type string on first access and then cached. The code
                // module bookkeeping reads CriType.CriType from this descriptor as the per-type
                // count key.
                if (_criUiDescriptor == null)
                    _criUiDescriptor = CriUiDescriptor.CreateCriDescriptor(_rdlCustomReportItem.Type);
                return _criUiDescriptor;
            }
        }

        /// <summary>
        /// Gets the state source.
        /// </summary>
        /// <value>The state source.</value>
        [Category("DesignerModel_CategoryName_Design")]
        [Description("DesignerModel_CustomReportItem_Description_StateSource")]
        [Priority(6)]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignExpression StateSource
        {
            get { return _stateSource; }
        }

        /// <summary>
        /// Gets the settings localized display name.
        /// </summary>
        /// <value>The settings display name.</value>
        [Category("DesignerModel_CategoryName_Design")]
        [Description("DesignerModel_CustomReportItem_Description_SettingsDisplayName")]
        [Priority(4)]
        [Expandable(ExpansionMode.VisibleOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public string SettingsDisplayName
        {
            get { return _settingsDisplayName; }
            set
            {
                // Acts only on a real change. It then marks the report's settings as modified and
                // raises PropertyChanged, so setting the same string twice does neither.
                if (_settingsDisplayName != value)
                {
                    _settingsDisplayName = value;
                    NotifySettingChanges();
                    OnPropertyChanged("SettingsDisplayName");
                }
            }
        }

        #endregion

        #region ObservableItem Overrides

        [Expandable(ExpansionMode.NotVisible)]
        public override ICollection<DrawCommand> DrawingCommands
        {
            get
            {
                // A new list is built on every read, in this order: background, custom item
                // content, then border. The border is therefore always drawn over the content.
                List<DrawCommand> commands = new List<DrawCommand>();
                
                // Use the resolved style to get correct drawing information
                var style = ResolvedStyle;

                DrawingHelper.AppendBackgroundCommands( commands, this, style);

                // The cri is drawn into the border/size rectangle minus the
                // padding potentially specified on the CRI element
                var boundaryRect = new Rect(0, 0, CanvasWidth, CanvasHeight);
                // The content area is the full canvas rectangle shrunk by the padding in the
                // resolved style. Background and border still use the whole item.
                var constrainedRect = DrawingHelper.AdjustRectangleForPadding(boundaryRect, style);

                // Content is skipped when either side is under one unit. The bitmap path casts to
                // int, so a width of 0.6 would become a zero-width Bitmap, which System.Drawing
                // rejects.
                if (constrainedRect.Width >= 1 && constrainedRect.Height >= 1)
                {
                    try
                    {
                        // A new implementation instance is created and disposed for every
                        // rendering. No instance is kept between redraws.
                        using (var cri = CreateCRIInstance())
                        {
                            if (cri != null)
                            {
                                // Ask the cri whether it can support WPF Drawing type.  This is preferred
                                // as we can keep the design native
                                Drawing renderedCri = null;
                                // The WPF path is tried first. If the instance does not implement
                                // IDesignTimeWPFDrawing, or returns null, the GDI bitmap path
                                // below is used instead.
                                if (cri is IDesignTimeWPFDrawing)
                                {
                                    renderedCri = ((IDesignTimeWPFDrawing)cri).CreateDesignTimeWPFDrawing(constrainedRect.Width, constrainedRect.Height);
                                }
                                if (renderedCri == null)
                                {
                                    byte[] outputRender = null;
                                    // The bitmap size is the content rectangle truncated to whole
                                    // units. For example, 150.7 by 40.2 gives a 150 by 40 bitmap.
                                    using (System.Drawing.Bitmap imageRender = new System.Drawing.Bitmap((int)constrainedRect.Width, (int)constrainedRect.Height))
                                    {
                                        cri.DrawDesignerImage(imageRender);
                                        using (var memStream = new MemoryStream())
                                        {
                                            // The bitmap is encoded as BMP bytes, and these bytes
                                            // are what the ImageDrawCommand carries.
                                            imageRender.Save(memStream, ImageFormat.Bmp);
                                            outputRender = memStream.ToArray();
                                        }
                                    }
                                    if (outputRender != null)
                                    {
                                        var imagePt = new Point(0, 0);
                                        commands.Add(new ImageDrawCommand(outputRender, constrainedRect, constrainedRect, imagePt, 1, 1));
                                    }
                                }
                                else
                                {
                                    // Make the created drawing free-threaded
                                    renderedCri.Freeze();

                                    // Use an Rdl PageImage instance to hold the drawing instance as we already have the three
                                    // dimensions of the drawing content.
                                    var dummyImage = new Rdl.PageImage(Rdl.LormeNixImageFormats.WpfDrawing, renderedCri, (int)constrainedRect.Width, (int)constrainedRect.Height, this.ReportItem);
                                    // The page image is sized from the full boundary rectangle,
                                    // not the padded one, converted from inches to points. For
                                    // example, a 2-inch-wide canvas gives a W of 144 points.
                                    dummyImage.W = Rdl.RSize.Convert(boundaryRect.Width, Rdl.RSizeUnit.Inches, Rdl.RSizeUnit.Points);
                                    dummyImage.H = Rdl.RSize.Convert(boundaryRect.Height, Rdl.RSizeUnit.Inches, Rdl.RSizeUnit.Points);
                                    // Ensure fit to rectangle AND out fit to proportions
                                    dummyImage.Sizing = Rdl.ImageSizingEnum.Fit;
                                    // The resolved style is attached to the page image so the page
                                    // drawing code has it when it builds the image command.
                                    dummyImage.SI = style;
                                    commands.Add(PageDrawing.CreateImageDrawCommand(dummyImage));
                                }
                            }
                        }
                    } 
                    catch (Exception e)
                    {
                        // Any failure while creating or rendering the item is logged to trace
                        // output and not rethrown, so one faulty implementation cannot break the
                        // designer's draw loop.
                        System.Diagnostics.Trace.WriteLine(e);
                        // Clearing also removes the background commands added earlier. After a
                        // failure, only the border commands appended below remain.
                        commands.Clear();
                    }

                }
                DrawingHelper.AppendBorderCommands(commands, this, style);

                return commands;
            }
        }

        #endregion

        /// <summary>
        /// Creates a new instance of CustomReportItem at the designated location if an only if
        /// the context of creation will allow it based on the Visual Parent.
        /// </summary>
        /// <param name="createParams">The create params.</param>
        /// <returns>The newly created instance if the context allowed it</returns>
        protected new static DesignCustomReportItem CreateInstance(CreationParameters createParams)
        {
            // The localized default name is only a seed. It is made unique below when a report is
            // available.
            var defaultName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignCustomReportItem_DefaultName");
            // ExtraParameters must hold the implementation type name as a string. Anything else
            // gives null here, and creating the instance then depends on the helper's handling of
            // null.
            var criType = createParams.ExtraParameters as string;

            DesignCustomReportItem designItem = null;
            try
            {
                // This instance is temporary. It supplies the data-region flag for naming and the
                // RDL XML template, and is disposed before the method returns.
                using (var criInstance = EntityCustomReportItemHelper.CreateCustomReportItem(criType))
                {
                    var report = createParams.VisualParent.GetDesignReport();
                    // The data-region flag is passed to the name generator together with the seed
                    // name. Without a report, the plain resource name is used.
                    if (report != null)
                        defaultName = report.DesignItemNames.GenerateName(defaultName, criInstance.IsDataRegion());

                    // Create a minimal Rdl CustomReportItem type with the required Type attribute & element.
                    // This will act as the hook in which we can provide designer live preview functionality.
                    XmlElement elementContent = ObservableItem.CreateRDLFragment(string.Format(criInstance.GetCustomReportItemXml(), criType)) as XmlElement;
                    // The template from the implementation gets the type name through
                    // string.Format, and the element's Name attribute is set to the generated name
                    // before the RDL object is built from it.
                    elementContent.SetAttribute("Name", defaultName);
                    var rdlItem = new Rdl.CustomReportItem(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, elementContent);
                    // FinalPass is run on the RDL object before it is wrapped, so the designer
                    // item's constructor sees a completed node.
                    rdlItem.FinalPass();

                    // The constructor also registers the assembly's code module count. Creating
                    // the item through this path therefore updates the report's modules.
                    designItem = new DesignCustomReportItem(createParams.VisualParent, rdlItem);
                    designItem.InitialiseCreatedItem(createParams, false);

                    // Max of one cell width
                    double maxAllowedWidth = LayoutDesignItem.CalculateMaxAllowedWidth(createParams, designItem.Width.LayoutValue);
                    // Both limits are calculated from the creation context. Width is clamped when
                    // FillParentBoundaries is set or the width is too large, so with that flag a
                    // width of 1 and a limit of 2 grows to 2. Height is only ever reduced, so a
                    // height of 3 with a limit of 2 becomes 2.
                    double maxAllowedHeight = LayoutDesignItem.CalculateMaxAllowedHeight(createParams, designItem.Height.LayoutValue);
                    // Make minimal match the constraints
                    if (createParams.FillParentBoundaries || designItem.Width.LayoutValue > maxAllowedWidth)
                        designItem.Width.LayoutValue = maxAllowedWidth;

                    if (designItem.Height.LayoutValue > maxAllowedHeight)
                    {
                        designItem.Height.LayoutValue = maxAllowedHeight;
                    }
                }
            }
            catch (Exception e)
            {
                // If the exception happens before the constructor finishes, the method returns
                // null. If it happens later, the item is still returned, but without the size
                // limits applied.
                System.Diagnostics.Trace.WriteLine(e);
            }
            return designItem;
        }

        #region Rdl Expression Identifiers

        /// <summary>
        /// Writes the current instance to the writer as RDL compatible specification
        /// </summary>
        /// <param name="writer">The writer that will save the RDL content</param>
        internal override void ToXml(XmlWriter writer)
        {
            // Start of CustomReportItem tag
            writer.WriteStartElement("CustomReportItem");
            // The base class writes the shared report item content inside the CustomReportItem
            // element before the Type, StateSource and SettingsDisplayName elements.
            base.ToXml(writer);
            RdlPersistenceHelper.Serialize(writer, "Type", _rdlCustomReportItem.Type);
            RdlPersistenceHelper.Serialize(writer, "StateSource", _stateSource);
            // The display name is written from the field, so edits made through the
            // SettingsDisplayName property are what get saved.
            RdlPersistenceHelper.Serialize(writer, "SettingsDisplayName", _settingsDisplayName, string.Empty);
            // We only want to serialise custom properties out if we've been loaded from RDL,  this is due
            // to design properties being bound to _rdlCustomReportItem's custom props, so if we've been loaded from RDL
            // we cannot serialize out what we know about the properties because the underlying props are the ones to serialize.
            if (!CustomProperties.IsPopulated)
                CustomProperties.ToXml(writer);
            // End of CustomReportItem
            writer.WriteEndElement();
        }

        /// <summary>
        /// Searching follows the same visibility rule as the property list: StateSource is searched
        /// only for interactive items. The custom properties and the base item content are searched
        /// last.
        /// </summary>
        internal override void PerformSearch(Search.BaseSearcher searcher)
        {
            searcher.Search(this, "CriType", CriType.DisplayName);
            if (_rdlCustomReportItem.IsInteractive)
                searcher.Search(this, "StateSource", StateSource);
            searcher.Search(this, "SettingsDisplayName", SettingsDisplayName);
            CustomProperties.PerformSearch(this, searcher);
            base.PerformSearch(searcher);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a list of properties that are relevant for this specific type of design item
        /// </summary>
        /// <returns></returns>
        public override List<DesignProperty> GetDesignProperties()
        {
            // The same filter is applied to the property lists for the property grid, live preview
            // and the format painter, so all three hide the same properties.
            return RemoveInappropriateProperties(base.GetDesignProperties());
        }

        /// <summary>
        /// Gets a list of properties that are relevant for this specific type of design item during live preview
        /// </summary>
        /// <returns></returns>
        public override List<DesignProperty> GetLivePreviewProperties()
        {
            return RemoveInappropriateProperties(base.GetLivePreviewProperties());
        }

        /// <summary>
        /// Gets a collection of properties that are relevant for this specific type of design item
        /// in the context of copying / applying formatting using the FormatPainter
        /// </summary>
        /// <returns></returns>
        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            return RemoveInappropriateProperties(base.GetFormatPainterProperties());
        }

        /// <summary>
        /// Changes the list it is given and returns that same list. It removes the Text category,
        /// NamedStyle and LineHeight, and also StateSource when the item is not interactive.
        /// </summary>
        private List<DesignProperty> RemoveInappropriateProperties(List<DesignProperty> properties)
        {
            ObservableItem.RemoveCategoryProperties(properties, "DesignerModel_CategoryName_Text");
            ObservableItem.RemoveProperty(properties, "NamedStyle", typeof(string));
            ObservableItem.RemoveProperty(properties, "LineHeight", typeof(DesignExpression));
            if (!_rdlCustomReportItem.IsInteractive)
                ObservableItem.RemoveProperty(properties, "StateSource", typeof(DesignExpression));
            return properties;
        }

        #endregion

        #region CreateICustomReportItemInstance

        /// <summary>
        /// Creates an instance of this Cri type appropriately initialised.
        /// </summary>
        protected internal ICustomReportItem CreateCRIInstance()
        {
            // The caller owns and must dispose the returned instance. The result is null when
            // creation fails. If configuring fails after creation, the instance is returned only
            // partly configured.
            ICustomReportItem cri = null;
            try
            {
                cri = EntityCustomReportItemHelper.CreateCustomReportItem(_rdlCustomReportItem.Type);
                if (cri != null)
                {
                    // The converted property values are pushed only when there is at least one.
                    // They are set before any services are handed over.
                    IDictionary<string, object> settingsDictionary = CreatePropertiesDictionary(cri);
                    if (settingsDictionary != null && settingsDictionary.Count > 0)
                        cri.SetProperties(settingsDictionary);

                    // Acquire other services via the report
                    ObservableItem item;
                    DesignReport report = null;
                    // The environment service comes from the nearest DesignReport ancestor. It is
                    // given only when such an ancestor exists and the instance implements
                    // IUsesReportEnvironment.
                    if (TryFindAncestor(typeof(DesignReport), out item))
                        report = item as DesignReport;
                    var usesReportEnvironment = cri as IUsesReportEnvironment;
                    if (usesReportEnvironment != null && report != null)
                    {
                        var reportEnvService = report.CreateEnvironmentService();
                        usesReportEnvironment.AcquireReportEnvironment(reportEnvService);
                    }
                    var uses = cri as IUsesUnitsConversion;
                    if (uses != null)
                    {
                        // Each call creates a new units service from the default native and output
                        // unit sets.
                        var unitsService = new CriUnitsService(UnitsManager.LoadDefaultNativeUnitsSet(),
                                                               UnitsManager.LoadDefaultOutputUnitsSet());
                        uses.AcquireCriUnitsService(unitsService);
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e);
            }
            return cri;
        }

        /// <summary>
        /// Starts from the name-to-value dictionary of the item's custom properties. Any entry
        /// whose name matches a property on the implementation's properties object is replaced by
        /// its value converted to that property's type. Entries with no matching property keep
        /// their original value.
        /// </summary>
        private IDictionary<string, object> CreatePropertiesDictionary(ICustomReportItem cri)
        {
            var settings = CustomProperties.CreatePropertiesDictionary();
            if (cri != null)
            {
                // Building the properties object is costly, so it is cached in _custom and shared
                // with GetProperties.
                if (_custom == null)
                {
                    _custom = GetCriCustomProperties(cri);
                }

                // Override any type conversions available on the cri implementation type
                foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(_custom, true))
                {
                    if (settings.ContainsKey(p.Name))
                    {
                        try
                        {
                            var converter = TypeDescriptor.GetConverter(p.PropertyType);
                            // A null entry throws here and lands in the catch block, so it ends up
                            // with the type's default value.
                            var value = settings[p.Name].ToString();
                            // Conversion goes through the string form. For example, "12" for an
                            // Int32 property becomes 12.
                            object convertedValue = converter.ConvertFromString(value);
                            settings[p.Name] = convertedValue;
                        }
                        catch (Exception)
                        {
                            // A value that cannot be converted falls back to the type's default.
                            // For example, "abc" for an Int32 property becomes 0.
                            settings[p.Name] = DefaultForType(p.PropertyType);
                        }
                    }
                }
            }
            return settings;
        }

        /// <summary>
        /// Value types get their zero-initialised value, such as 0 for int or false for bool.
        /// Reference types get null.
        /// </summary>
        static object DefaultForType(Type targetType)
        {
            return targetType.IsValueType ? Activator.CreateInstance(targetType) : null;
        }

        /// <summary>
        /// Returns null when the instance is null or _custom is already set. Callers only call it
        /// while _custom is still null.
        /// </summary>
        private object GetCriCustomProperties(ICustomReportItem cri)
        {
            // Get the properties from the cri (this is expensive) being instantiated
            object p = null;
            if (cri != null)
            {
                if (_custom == null)
                {
                    // The configuration passed in is an empty element with no namespace. The
                    // properties object therefore comes from the implementation alone, not from
                    // any stored settings.
                    XmlNode configNode = new XmlDocument().CreateNode(XmlNodeType.Element, "EmptyNode", string.Empty);  // Make sure no namespaces are included
                    p = cri.GetPropertiesInstance(configNode);
                    // Registers the properties object with TypeDescriptor as an object associated
                    // with this design item.
                    TypeDescriptor.CreateAssociation(this, p);
                }
            }
            return p;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        public override void Delete()
        {
            // The code module count is decremented first, while the report is still reachable. The
            // item is then removed from the owner report's customizable list by its name.
            DeleteOrUpdateCodeModule();
            if (_rdlCustomReportItem.OwnerReport != null)
                _rdlCustomReportItem.OwnerReport.CustomizableCris.Remove(_rdlCustomReportItem.Name.Nm);
            // The settings change is flagged before base.Delete runs, so the report is still found
            // through this item.
            NotifySettingChanges();
            base.Delete();
        }

        /// <summary>
        /// Reverses the counting done by CreateOrUpdateCodeModule. For example, counts of {A:2}
        /// become {A:1}, and {A:1} becomes empty, which removes the whole module entry.
        /// </summary>
        private void DeleteOrUpdateCodeModule()
        {
            // cri code assembly must be in task
            var report = GetDesignReport();
            // Search for a simple reference to the code assembly and reduce the count for the cri type
            for (var cix = 0; cix < report.ModulesClasses.CodeModules.Count; cix++)
            {
                // The loop uses an index so the entry can be removed with RemoveAt. The break
                // right after stops the loop from continuing over the changed collection.
                var codeModule = report.ModulesClasses.CodeModules[cix];
                if (codeModule.CodeModule == _criAssemblyRelativeLocation && codeModule.AssociatedCriCounts != null && codeModule.AssociatedCriCounts.ContainsKey(CriType.CriType))
                {
                    // Only the first module that matches both the assembly location and the type
                    // key is decremented.
                    codeModule.AssociatedCriCounts[CriType.CriType]--;
                    if (codeModule.AssociatedCriCounts[CriType.CriType] == 0)
                        codeModule.AssociatedCriCounts.Remove(CriType.CriType);
                    // Remove the assembly from the task if the specific one we're after has a zero count
                    if (codeModule.AssociatedCriCounts.Count == 0)
                        report.ModulesClasses.CodeModules.RemoveAt(cix);
                    // Exits after the first match, so each deletion lowers exactly one count by
                    // one.
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Callers run this on construction, on display name changes and on deletion, so the report
        /// knows its settings data has changed.
        /// </summary>
        private void NotifySettingChanges()
        {
            var report = GetDesignReport();
            if (report != null)
                report.SettingsDataModified = true;
        }

        /// <summary>
        /// Nothing happens when the assembly location is null or whitespace. Otherwise the code
        /// module entry for that location is either found and its count for this type raised, or
        /// created.
        /// </summary>
        private void CreateOrUpdateCodeModule()
        {
            if (!string.IsNullOrWhiteSpace(_criAssemblyRelativeLocation))
            {
                bool foundInRefs = false;

                // cri code assembly must be in task
                var report = GetDesignReport();

                // Find duplicate code modules and increment count
                foreach (var cm in report.ModulesClasses.CodeModules)
                {
                    // Only entries that have a count dictionary and the same relative location
                    // count as a match. The first such entry is used.
                    if (cm.AssociatedCriCounts != null && cm.CodeModule == _criAssemblyRelativeLocation)
                    {
                        // A type seen for the first time in an existing module starts at 0 and is
                        // raised to 1 on the next line. A second item of the same type makes the
                        // count 2.
                        if (!cm.AssociatedCriCounts.ContainsKey(_rdlCustomReportItem.Type))
                            cm.AssociatedCriCounts.Add(_rdlCustomReportItem.Type, 0);
                        cm.AssociatedCriCounts[_rdlCustomReportItem.Type]++;
                        foundInRefs = true;
                        break;
                    }
                }

                if (foundInRefs == false)
                {
                    // Code assembly not already referenced
                    var cm = report.CreateDesignCodeModule();
                    // A new module entry is created only when no matching one exists, and its
                    // count for this type starts at 1.
                    cm.CodeModule = _criAssemblyRelativeLocation; // must be a relative location
                    cm.AssociatedCriCounts = new Dictionary<string, int>();
                    cm.AssociatedCriCounts.Add(CriType.CriType, 1);
                    report.ModulesClasses.CodeModules.Add(cm);
                }
            }
        }

        #region ICustomTypeDescriptor Implementation

        /// <summary>
        /// Every standard member passes true for noCustomTypeDesc. This returns the class's own
        /// metadata without calling back into this ICustomTypeDescriptor.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// The attribute filter is ignored. Callers get the same collection as the parameterless
        /// overload.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        /// <summary>
        /// The collection is cached only after it has been built without error. A call that failed
        /// is tried again from scratch on the next request.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            if (_propertyDescriptions != null)
                return _propertyDescriptions;

            // Starts with an empty collection that can be added to, then copies in the class's own
            // properties.
            PropertyDescriptorCollection descriptors = new PropertyDescriptorCollection(null);
            // Normal properties
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this,true))
            {
                descriptors.Add(pd);
            }

            // Add CustomReportItem properties
            ICustomReportItem cri = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter w = XmlWriter.Create(sb))
                {
                    // The custom properties are written to an XML string. Implementation
                    // properties are added only when that output contains a CustomProperties
                    // element.
                    CustomProperties.ToXml(w);
                }
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(sb.ToString());
                XmlNodeList xnl = doc.GetElementsByTagName("CustomProperties");
                // The XmlNodeList indexer returns null for a missing index, so an empty result
                // skips the implementation properties instead of throwing.
                if (xnl != null && xnl[0] != null)
                {
                    // A temporary instance is created here to reach the properties object and
                    // optional UI data. The finally block disposes it.
                    cri = EntityCustomReportItemHelper.CreateCustomReportItem(_rdlCustomReportItem.Type);
                    var dataPropDescriptions = cri as ICriDesignerUiData;
                    if (_custom == null)
                        _custom = GetCriCustomProperties(cri);
                    foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(_custom, true))
                    {
                        var customProperty = CustomProperties.FindProperty(p.Name);
                        // Each implementation property is paired, by name, with the custom
                        // property that holds its value expression, plus any UI data the
                        // implementation provides.
                        descriptors.Add(new CriPropertyDescriptor(_custom, p, this, customProperty, dataPropDescriptions));
                    }
                }
                // Only reached when nothing above threw. After a failure, the returned collection
                // may hold just the standard properties and is not cached.
                _propertyDescriptions = descriptors;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e);
            }
            finally
            {
                if (cri != null)
                    cri.Dispose();
            }
            return descriptors;
        }

        /// <summary>
        /// This item is reported as the owner of every property, including the implementation ones.
        /// CriPropertyDescriptor ignores the component argument anyway.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion

        #region CriPropertyDescriptor

        /// <summary>
        /// Shows one implementation property in the property grid. Its value is read and written as
        /// the matching DesignCustomProperty's expression. Reset and ShouldSerialize are passed on
        /// to the implementation's properties object.
        /// </summary>
        public class CriPropertyDescriptor : PropertyDescriptor
        {
            DesignCustomReportItem _designCri;
            PropertyDescriptor _propDescriptor;
            DesignCustomProperty _designProperty;
            System.Attribute[] _attributes;
            object _component;
            readonly string _uiDataCategory;
            readonly string _uiDataDisplayName;
            readonly string _uiDataDescription;
            IDictionary<string, string> _localizedEnumValueNames;

            /// <summary>
            /// The base class gets no attributes, because AttributeArray returns the array built
            /// here.
            /// </summary>
            internal CriPropertyDescriptor(object component, PropertyDescriptor propDescriptor, DesignCustomReportItem designCri, DesignCustomProperty propData, ICriDesignerUiData uiData)
                : base(propDescriptor.Name, null)
            {
                _designCri = designCri;
                _designProperty = propData;
                // Category, description and display name come from ICriDesignerUiData only when
                // the implementation provides it. Otherwise the getters below fall back to the
                // base values.
                if (uiData != null)
                {
                    _uiDataCategory = uiData.PropertyCategory(propDescriptor.Name);
                    _uiDataDescription = uiData.PropertyDescription(propDescriptor.Name);
                    _uiDataDisplayName = uiData.PropertyDisplayName(propDescriptor.Name);
                }
                // Copies the original attributes and adds two more. For example, three attributes
                // give an array of five, with category priority 20 at index 3 and live preview
                // refresh at index 4.
                _attributes = new Attribute[propDescriptor.Attributes.Count + 2];
                propDescriptor.Attributes.CopyTo(_attributes, 0);
                _attributes[propDescriptor.Attributes.Count] = new LormeNix.Reporting.DesignerModel.Attributes.CategoryPriorityAttribute(20);
                _attributes[propDescriptor.Attributes.Count + 1] = new LormeNix.Reporting.DesignerModel.Attributes.LivePreviewAttribute( LivePreviewPropertyMode.Refresh);
                
                _propDescriptor = propDescriptor;
                _component = component;
                var t = propDescriptor.PropertyType;
                // The expression type is chosen by the CLR type's short name only. For example,
                // any type named Color maps to the Color expression type. Non-enum types that
                // match none of these cases leave the expression type unchanged.
                switch (t.Name)
                {
                    case "String":
                        _designProperty.Value.UpdateExpressionType(Rdl.ExpressionType.String);
                        break;
                    case "Boolean":
                        _designProperty.Value.UpdateExpressionType(Rdl.ExpressionType.Boolean);
                        break;
                    case "Int16":
                    case "Int32":
                    case "Int64":
                        _designProperty.Value.UpdateExpressionType(Rdl.ExpressionType.Integer);
                        break;
                    case "Double":
                        _designProperty.Value.UpdateExpressionType(Rdl.ExpressionType.Double);
                        break;
                    case "RSize":
                        _designProperty.Value.UpdateExpressionType(Rdl.ExpressionType.ReportUnit);
                        break;
                    case "Color":
                        _designProperty.Value.UpdateExpressionType(Rdl.ExpressionType.Color);
                        break;
                    default:
                        if (t.IsEnum)
                        {
                            // Enums also record the localized value names, when UI data is
                            // available, and pass the enum type along with the expression type.
                            if (uiData != null)
                                _localizedEnumValueNames = uiData.PropertyEnumNames(t);
                            _designProperty.Value.UpdateExpressionType(Rdl.ExpressionType.Enum, t);
                        }
                        break;
                }
            }

            /// <summary>
            /// Without a localized map, the result is the enum value's name. With a map, the result
            /// is the mapped name, or null when the value is missing: Red with {Red: Rouge} gives
            /// Rouge.
            /// </summary>
            public string LookupLocalizedEnumName(object enumValue)
            {
                var enumName = enumValue.ToString();
                if (_localizedEnumValueNames != null)
                {
                    if (_localizedEnumValueNames.ContainsKey(enumName))
                        return _localizedEnumValueNames[enumName];
                    else
                        return null;
                }
                else
                    return enumName;
            }

            /// <summary>
            /// The getter always returns the array built in the constructor. A value given to the
            /// setter reaches the base class but is not what this getter returns.
            /// </summary>
            protected override Attribute[] AttributeArray
            {
                get
                {
                    return _attributes;
                }
                set
                {
                    base.AttributeArray = value;
                }
            }
            public override bool CanResetValue(object component)
            {
                return _propDescriptor.CanResetValue(component);
            }
            public override Type ComponentType
            {
                get { return _propDescriptor.ComponentType; }
            }

            /// <summary>
            /// The component is ignored. The value is the DesignExpression wrapper, not the live
            /// value on the properties object.
            /// </summary>
            public override object GetValue(object component)
            {
                return _designProperty.Value;
            }
            public override bool IsReadOnly
            {
                get { return _propDescriptor.IsReadOnly; }
            }
            public override Type PropertyType
            {
                // Reports the expression wrapper's runtime type rather than the underlying
                // property's type, so the grid edits an expression.
                get { return _designProperty.Value.GetType(); }
            }
            public override TypeConverter Converter
            {
                // The converter comes from the underlying property's type, even though
                // PropertyType reports the expression wrapper.
                get { return _propDescriptor.Converter; }
            }
            public override void ResetValue(object component)
            {
                _propDescriptor.ResetValue(_component);
            }
            /// <summary>
            /// Null clears a non-empty expression. Any other value is stored as its string form. A
            /// redraw is triggered only on a real change, so writing 5 over the expression "5" does
            /// nothing.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                // Expressions LivePreviewAttribute takes
                // care of reapplying expression results
                if (value == null && !string.IsNullOrEmpty(_designProperty.Value.Expression))
                {
                    _designProperty.Value.Expression = string.Empty;
                    _designCri.OnDesignVisualChanged();
                }
                else
                {
                    // Null with an already empty expression reaches here as an empty string and
                    // matches, so nothing changes.
                    var tempValue = value == null ? string.Empty : value.ToString();
                    if (_designProperty.Value.Expression != tempValue)
                    {
                        _designProperty.Value.Expression = tempValue;
                        _designCri.OnDesignVisualChanged();
                    }
                }
            }
            public override bool ShouldSerializeValue(object component)
            {
                return _propDescriptor.ShouldSerializeValue(_component);
            }
            public override string Category
            {
                get
                {
                    // The CategoryAttribute value from the copied attributes is used whenever the
                    // implementation gives no category.
                    return string.IsNullOrEmpty(_uiDataCategory) ? base.Category : _uiDataCategory;
                }
            }
            public override string DisplayName
            {
                get
                {
                    // An empty or missing localized display name falls back to the base display
                    // name, which is the property name.
                    return string.IsNullOrEmpty(_uiDataDisplayName) ? base.DisplayName : _uiDataDisplayName;
                }
            }
            public override string Description
            {
                get
                {
                    // The description falls back the same way when the UI data gives none.
                    return string.IsNullOrEmpty(_uiDataDescription) ? base.Description : _uiDataDescription;
                }
            }
        }

        #endregion
    }
}
