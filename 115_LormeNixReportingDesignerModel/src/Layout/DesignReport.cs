/*
 * Wraps a parsed report template as the root item of a layout designer document, serving either a
 * full report or a report block, depending on whether a block entity is supplied. The constructor
 * parses the stored template text, creates an empty section for anything the template lacks, wraps
 * each section in a design-side object, then loads owner-keyed settings, translations, context
 * types and error state. Property setters write through to the parsed definition, and for name and
 * description also to the stored entity, raising change notifications as they go. Saving runs the
 * other way: ToXml writes the design tree, BuildTemplate wraps it as a document, and
 * UpdateReportDefinitionEntity reparses that text to refresh the entity's flags, errors and
 * settings. Two nested memento types let the undo manager snapshot settings and translations as
 * XML strings and rebuild them later.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Localization;
using Res = LormeNix.Reporting.Resources.ReportingResourceHelper;
using DcpReportDefinitions = LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using DcpImageLibrary = LormeNix.Reporting.BusinessEntities.ImageLibrary;
using DcpSettings = LormeNix.Reporting.BusinessEntities.Settings;
using DcpReportSchemaDefinition = LormeNix.Reporting.ReportEngine.DataProvider.DataContextDefinition;
using DcpEntityDataProviderHelper = LormeNix.Reporting.BusinessManagers.Helpers.EntityDataProviderHelper;
using DcpReportingSettingsManager = LormeNix.Reporting.BusinessManagers.Settings.ReportingSettingsManagerBC;
using DcpReportingSecurityManager = LormeNix.Reporting.BusinessManagers.SecurityLogic.ReportingSecurityManager;
using DcpSecurityContext = LormeNix.Reporting.BusinessLogic.SecurityContext;
using DcpTranslationsManager = LormeNix.Reporting.BusinessManagers.ReportDefinitions.ReportTranslationManagerBC;
using DmAttribs = LormeNix.Reporting.DesignerModel.Attributes;
using DmConvert = LormeNix.Reporting.DesignerModel.Converters;
using DsbDataProviderHelper = LormeNix.Reporting.ReportEngine.DataProvider.DataProviderHelper;
using DsbReportEngineHelper = LormeNix.Reporting.Helper.ReportEngine.ReportEngineHelper;
using DsbValuePersistenceHelper = LormeNix.Reporting.ReportEngine.Helpers.ValuePersistenceHelper;

namespace LormeNix.Reporting.DesignerModel.Layout
{
   /// <summary>
   /// Root design item of a document. IsReportBlock depends only on whether a block entity was
   /// supplied to the constructor, and that one test decides which properties are shown in the
   /// grid, which values are searched, which comparison children are listed and which elements
   /// ToXml writes.
   /// </summary>
   [Serializable]
   public class DesignReport : VisualDesignItem, IDisposable
   {
      /// <summary>
      /// Holds one settings object per owner type and can write itself to, and rebuild itself from,
      /// an XML memento string. The owning DesignReport is kept so that settings rebuilt from a
      /// memento can be bound to its report definition.
      /// </summary>
      private class ReportDefinitionSettingsDictionary : Dictionary<DcpSettings.ReportingSettingsOwnerType,
                                                              Helper.Settings.ReportDefinitionSettings>,
                                                          Helpers.IDocumentMemento
      {
         /// <summary>
         /// Names used by the memento format: a root element that holds one child element per
         /// owner, each child carrying the owner type and the editable flag as attributes and that
         /// owner's settings XML as its raw content.
         /// </summary>
         private const string _rootXmlTag = "ReportDefinitionSettings";
         private const string _settingsByOwnerTag = "OwnedSettings";
         private const string _ownerAttribId = "Owner";
         private const string _isEditableAttribId = "IsEditable";

         /// <summary>
         /// Read only in RestoreFromMemento, where GetOwnerReport supplies the report definition
         /// that each rebuilt settings object is constructed with.
         /// </summary>
         private DesignReport _owner;

         public ReportDefinitionSettingsDictionary(DesignReport owner)
         {
            _owner = owner;
         }

         /// <summary>
         /// Replaces the contents with the Clone result of each source entry, keyed by the same
         /// owner type. Assigning the dictionary to itself is skipped, since Clear would otherwise
         /// empty the source before it is read; a null source leaves the dictionary empty.
         /// UpdateSharedControllingSettings runs in a second pass, only after every entry has been
         /// added.
         /// </summary>
         public void Assign(IDictionary<DcpSettings.ReportingSettingsOwnerType, Helper.Settings.ReportDefinitionSettings> settings)
         {
            if (this != settings)
            {
               Clear();

               if (settings != null)
               {
                  foreach (KeyValuePair<DcpSettings.ReportingSettingsOwnerType, Helper.Settings.ReportDefinitionSettings> pair in settings)
                  {
                     Helper.Settings.ReportDefinitionSettings container = pair.Value.Clone() as Helper.Settings.ReportDefinitionSettings;
                     Add(pair.Key, container);
                  }

                  foreach (KeyValuePair<DcpSettings.ReportingSettingsOwnerType, Helper.Settings.ReportDefinitionSettings> pair in this)
                  {
                     pair.Value.UpdateSharedControllingSettings();
                  }
               }
            }
         }

         /// <summary>
         /// Create a string version of the data that is stored in this object.
         /// </summary>
         /// <param name="context">This is application-defined until we move to a more general solution.</param>
         /// <returns></returns>
         public string BuildMemento(object context)
         {
            // An empty dictionary gives an empty string, not an empty root element.
            // RestoreFromMemento treats a blank string as nothing to restore, so an empty
            // dictionary round-trips to an empty one.
            if (Count == 0)
            {
               return String.Empty;
            }
            else
            {
               StringBuilder builder = new StringBuilder();

               using (XmlWriter xmlWriter = XmlWriter.Create(builder))
               {
                  xmlWriter.WriteStartElement(_rootXmlTag);

                  // A single wrapper is reused for every owner. Its OwnerType is set before each
                  // Save, and its SettingsXml is read back straight afterwards, before the next
                  // owner overwrites it.
                  DcpSettings.ReportingSettings wrapper = new DcpSettings.ReportingSettings();

                  foreach (KeyValuePair<DcpSettings.ReportingSettingsOwnerType, Helper.Settings.ReportDefinitionSettings> pair in this)
                  {
                     wrapper.OwnerType = pair.Key;
                     pair.Value.Save(wrapper);

                     xmlWriter.WriteStartElement(_settingsByOwnerTag);
                     // The owner is written with the enum's ToString, which Enum.TryParse reads
                     // back on restore. The editable flag is written with Boolean.ToString, giving
                     // True or False, which Boolean.TryParse reads back.
                     xmlWriter.WriteAttributeString(_ownerAttribId, pair.Key.ToString());
                     xmlWriter.WriteAttributeString(_isEditableAttribId, pair.Value.CanEdit.ToString());

                     // The settings XML is written raw, without escaping, so it becomes child
                     // markup of the owner element; RestoreFromMemento reads it back through
                     // InnerXml. Blank settings XML leaves the owner element empty, but the
                     // element is still written with its attributes.
                     if (!String.IsNullOrWhiteSpace(wrapper.SettingsXml))
                     {
                        xmlWriter.WriteRaw(wrapper.SettingsXml);
                     }

                     xmlWriter.WriteEndElement();
                  }

                  xmlWriter.WriteEndElement();
               }

               return builder.ToString();
            }
         }

         /// <summary>
         /// The memento is likely to be re-instantiated as another version of the undoable object. 
         /// </summary>
         /// <param name="memento">The string generated by a call to BuildMemento.</param>
         /// <param name="result"></param>
         public void RestoreFromMemento(string memento, Helpers.DocumentUpdateResult result)
         {
            // Clearing comes first, so a blank memento, or one whose root has a different name,
            // leaves the dictionary empty rather than keeping the entries it had before.
            Clear();

            if (!String.IsNullOrWhiteSpace(memento))
            {
               // A non-blank memento must parse as one XML fragment. Only a root named as in
               // BuildMemento is read; any other root is ignored.
               XmlNode root = ObservableItem.CreateRDLFragment(memento);

               if (root.LocalName == _rootXmlTag)
               {
                  ReportDefn ownerReport = _owner.GetOwnerReport();

                  // As in BuildMemento, one wrapper is reused: it is filled for each owner element
                  // and handed to a new settings object before the next element is read.
                  DcpSettings.ReportingSettings wrapper = new DcpSettings.ReportingSettings();

                  foreach (XmlNode childNode in root.ChildNodes)
                  {
                     // Text, whitespace and comment nodes are skipped, as are elements with other
                     // names; only owner elements are turned into settings.
                     if (childNode.NodeType == XmlNodeType.Element && childNode.LocalName == _settingsByOwnerTag)
                     {
                        XmlElement childElement = childNode as XmlElement;

                        bool isEditable;
                        // A missing or malformed IsEditable attribute gives false, so the rebuilt
                        // settings get CanEdit set to false.
                        if (!Boolean.TryParse((childNode as XmlElement).GetAttribute(_isEditableAttribId), out isEditable))
                        {
                           isEditable = false;
                        }

                        DcpSettings.ReportingSettingsOwnerType owner;
                        // An element whose Owner attribute does not parse as an owner type is
                        // skipped. Two elements with the same owner would make Dictionary.Add
                        // throw ArgumentException, so each owner must appear at most once in a
                        // memento.
                        if (Enum.TryParse(childElement.GetAttribute(_ownerAttribId), out owner))
                        {
                           wrapper.OwnerType = owner;
                           wrapper.SettingsXml = childNode.InnerXml;

                           // Each rebuilt settings object is constructed from the owner report
                           // definition and the wrapper as filled for this element, and the
                           // editable flag is applied to it after construction.
                           Helper.Settings.ReportDefinitionSettings settings = new Helper.Settings.ReportDefinitionSettings(ownerReport, wrapper);
                           settings.CanEdit = isEditable;
                           Add(owner, settings);
                        }
                     }
                  }
               }
            }
         }
      }

      private DcpReportDefinitions.ReportDefinition _reportEntity;
      private DcpReportDefinitions.ReportBlock _reportBlockEntity;
      /// <summary>
      /// Parsed form of the template that most property getters and setters read and write. It is
      /// set once, in the constructor; the ReportEntity setter parses a second report only to
      /// reload settings and does not replace this one.
      /// </summary>
      private LormeNix.Reporting.ReportEngine.Core.Report _rdlReport = null;

      /// <summary>
      /// Registries for layout item, grouping and data set names. The constructor links each of
      /// them to the other two.
      /// </summary>
      private LayoutItemNames _itemNames;
      private DesignGroupingNames _groupingNames;
      private DesignDataSetNames _dataSetNames;

      private bool _isModified;
      /// <summary>
      /// Live preview state flags: setting IsModified to true clears IsLivePreviewFresh, and
      /// setting IsLivePreviewFresh to true clears both the refresh and the rebuild flags.
      /// </summary>
      private bool _isLivePreviewFresh;
      private bool _livePreviewRefreshNeeded;
      private bool _livePreviewRebuildNeeded;
      /// <summary>
      /// Set by RefreshSharedSettings and cleared when Settings is assigned or when
      /// UpdateReportDefinitionEntity finishes; ProcessAnySettingsChanges reads it to decide
      /// whether the entity must be rebuilt.
      /// </summary>
      private bool _settingsDataModified;
      private DesignDataSetDefinitions _dataSetDefinitions;
      private DesignDataSourceDefinitions _dataSourceDefinitions;
      private DesignCode _designCode;
      private DesignModulesClasses _ModulesClasses;
      private DesignReportParameters _designReportParameters;
      private DesignReportSettingDefinitions _ReportSettingDefinitions;
      private DesignPrerequisiteCommand _DesignPrerequisiteCommand;
      private DesignStyleManager _styleManager;
      private DesignEmbeddedImages _embeddedImages;
      private DesignEmbeddedValueLists _embeddedValueLists;
      private DesignExpression _language;

      private ReportCategoryCollection _reportCategories;
      private ReportBlockCategoryCollection _blockCategories;

      private DesignReportPages _designReportPages;
      /// <summary>
      /// Created once in the constructor and afterwards refilled in place through Assign, so the
      /// reference returned by Settings stays the same object for the life of the document.
      /// </summary>
      private ReportDefinitionSettingsDictionary _settings = null;
      /// <summary>
      /// Owner types passed to the settings helper when a full report loads its settings; computed
      /// once in the constructor from the current security context.
      /// </summary>
      private DcpSettings.ReportingSettingsOwnerType[] _allowedOwners = null;

      /// <summary>
      /// Recomputed by UpdateTranslations: true when the parsed template has at least one
      /// localizable string.
      /// </summary>
      private bool _hasLocalization = false;
      private ReportTranslationsCollection _translations = null;

      private Helpers.UndoRedoManager _undoRedoManager;

      /// <summary>
      /// Filled from the parse log by UpdateDesignReportErrors, which the constructor calls before
      /// it returns; IncludesMaxPagesMessage searches this text.
      /// </summary>
      private string _accumulatedErrors = null;

      /// <summary>
      /// Highest severity found in the last log passed to UpdateDesignReportErrors.
      /// </summary>
      private int _maxErrorSeverity;

      private Helpers.RepairLog _repairLog;

      /// <summary>
      /// Read from the security manager for the report entity's id at the end of the constructor;
      /// the IsSecured setter changes it afterwards.
      /// </summary>
      private bool _isSecured = false;

      /// <summary>
      /// Needs a report entity even for a block, since its description, name and id are read here
      /// and its id is used for the security lookup. The order of steps matters: settings owners
      /// and name registries come first, then the template is parsed, then each missing section is
      /// created before its design wrapper is built, and context types and error state are set last
      /// because they read the finished data sources and the parse log.
      /// </summary>
      public DesignReport(DcpReportDefinitions.ReportDefinition reportEntity, DcpReportDefinitions.ReportBlock reportBlockEntity, Helpers.RepairLog repairLog )
         :base(null, null)
      {
         _isModified = false;
         _repairLog = repairLog;

         _settingsDataModified = false;
         // The allowed owner range depends on the current security context's user flag, so it is
         // fixed when the document is created and not recomputed later.
         _allowedOwners = DcpReportingSettingsManager.GetOwnerTypesRange(DcpSettings.ReportingSettingsOwnerType.User,
                                                                         true,
                                                                         DcpSecurityContext.Instance.IsLormeNixUser );
         _settings = new ReportDefinitionSettingsDictionary( this );

         // The three name registries are created together and each is then linked to the other
         // two, six links in all.
         _itemNames      = new LayoutItemNames();
         _groupingNames  = new DesignGroupingNames();
         _dataSetNames   = new DesignDataSetNames();

         _itemNames    .AddLinkedNamespace( _groupingNames );
         _itemNames    .AddLinkedNamespace( _dataSetNames );
         _dataSetNames.AddLinkedNamespace(_groupingNames);
         _dataSetNames.AddLinkedNamespace(_itemNames);
         _groupingNames.AddLinkedNamespace(_dataSetNames);
         _groupingNames.AddLinkedNamespace(_itemNames);

         // The undo manager is created before any section is wrapped, so it exists once the design
         // objects are built.
         _undoRedoManager = new Helpers.UndoRedoManager( this );

         _reportEntity             = reportEntity;
         _reportBlockEntity        = reportBlockEntity;
         string templateString;
         Guid blobId;
         // When a block entity is present it supplies both the template text and the id passed to
         // the parser; otherwise the report entity supplies both.
         if (_reportBlockEntity == null)
         {
            templateString = _reportEntity.Template;
            blobId = _reportEntity.Id;
         }
         else
         {
            templateString = _reportBlockEntity.Template;
            blobId = _reportBlockEntity.Id;
         }
         RDLParser parser          = new RDLParser( templateString, blobId );

         _rdlReport                = parser.Parse( false );
         // Negative-size errors are added to the parse log before the repair log copies it, so
         // they are included in this first update.
         _rdlReport.UpdateNegativeSizeErrors();

         // The repair log is updated twice: here with the parse results, and again at the end of
         // the constructor, after block validation and error collection have run.
         _repairLog.UpdateRdlErrors( _rdlReport.Log );

         // Sync Name and Description of ReportDefinition to RDLReport
         if (_reportEntity.Description != null)
         {
            _rdlReport.Description = _reportEntity.Description;
         }
         // Grouping names already present in the template are registered before any design wrapper
         // is created.
         _groupingNames.AddNamesFromRdlReport( _rdlReport );

         // Settings load before the definition is changed further; for a block this assigns an
         // empty sorted dictionary.
         LoadSettings( _rdlReport.ReportDefinition );

         ReportDefn reportDef = _rdlReport.ReportDefinition;
         // The block flag is set on the definition before the final layout pass, which receives
         // null as its argument.
         reportDef.IsReportBlock = IsReportBlock;
         reportDef.LayoutFinalPass( null );

         // From here on, each section the template lacks is replaced by a newly created empty one
         // before its design wrapper is built, so every wrapper is handed a non-null definition
         // object.
         if( reportDef.DataSourcesDefn == null )
         {
            reportDef.DataSourcesDefn = CreateRDLDataSourceDefinitions();
         }

         _dataSourceDefinitions    = new DesignDataSourceDefinitions( this, reportDef.DataSourcesDefn );

         // Sync Name and Description of ReportDefinition to RDLReport
         if (!String.IsNullOrEmpty(_reportEntity.Name) && String.IsNullOrEmpty(reportDef.Name))
         {
            reportDef.Name = _reportEntity.Name;
         }
         if (!String.IsNullOrEmpty(_reportEntity.Description) && String.IsNullOrEmpty(reportDef.Description))
         {
            reportDef.Description = _reportEntity.Description;
         }

         if( reportDef.DataSetsDefn == null )
         {
            reportDef.DataSetsDefn = CreateRDLDataSetDefinitions();
         }

         _dataSetDefinitions       = new DesignDataSetDefinitions( this, reportDef.DataSetsDefn );

         if( reportDef.Code == null )
         {
            reportDef.Code = CreateRDLCode();
         }

         _designCode               = new DesignCode( this, reportDef.Code );

         // ExSections must exist before its StyleManager is checked, and the StyleManager before
         // its LocalStyles, so these three checks must stay in this order.
         if( reportDef.ExSections == null )
         {
            reportDef.ExSections = CreateRDLExtendedReportDefinition();
         }

         if (reportDef.ExSections.StyleManager == null)
         {
            reportDef.ExSections.StyleManager = CreateRDLStyleManager();
         }

         if (reportDef.ExSections.StyleManager.LocalStyles == null)
         {
            reportDef.ExSections.StyleManager.LocalStyles = CreateRDLStyles();
         }
         _styleManager = new DesignStyleManager(this, reportDef.ExSections.StyleManager);

         if( reportDef.EmbeddedImages == null )
         {
            reportDef.EmbeddedImages = CreateRDLEmbeddedImages();
         }

         _embeddedImages = new DesignEmbeddedImages( this, reportDef.EmbeddedImages );

         if (reportDef.EmbeddedValueLists == null)
         {
            reportDef.EmbeddedValueLists = CreateRDLEmbeddedValueLists();
         }

         _embeddedValueLists = new DesignEmbeddedValueLists(this, reportDef.EmbeddedValueLists);

         if (reportDef.CodeModules == null)
         {
            reportDef.CodeModules = CreateRDLCodeModules();
         }

         if (reportDef.Classes == null)
         {
            reportDef.Classes = CreateRDLClasses();
         }

         // Code modules and classes share one design wrapper, so both sections are ensured first.
         _ModulesClasses = new DesignModulesClasses(this, reportDef.CodeModules, reportDef.Classes);

         if (reportDef.ReportParameters == null)
         {
            reportDef.ReportParameters = CreateRDLReportParameters();
         }

         _designReportParameters = new DesignReportParameters( this, reportDef.ReportParameters );

         // Setting definitions live inside ExSections, which is guaranteed to exist by this point.
         if (reportDef.ExSections.ReportSettingDefinitions == null )
         {
            reportDef.ExSections.ReportSettingDefinitions = CreateRDLReportSettingDefinitions();
         }

         _ReportSettingDefinitions = new DesignReportSettingDefinitions( this,reportDef.ExSections.ReportSettingDefinitions );
         // The prerequisite command wrapper is given the whole ExSections object, not one part of
         // it.
         _DesignPrerequisiteCommand = new DesignPrerequisiteCommand(this, reportDef.ExSections);

         if( reportDef.Language == null )
         {
            // A missing language is replaced by a new string-type expression.
            reportDef.Language = CreateRDLExpression( ExpressionType.String );
         }

         _language = new DesignExpression( this, reportDef.Language );

         if( reportDef.ReportPages == null )
         {
            reportDef.ReportPages = CreateRDLReportPages();
         }

         _designReportPages        = new DesignReportPages( this, reportDef.ReportPages );
         _reportCategories           = new ReportCategoryCollection();
         _blockCategories            = new ReportBlockCategoryCollection();

         string xmlTemplate = String.Empty;

         // The translations manager is fetched once and used to read the stored translations for
         // either the block or the report entity.
         DcpTranslationsManager manager = ManagerBCMapper.Instance.GetManagerBC<DcpTranslationsManager, DcpReportDefinitions.ReportTranslation>();

         // Only a block listens to its first page and that page's body, and only when there is at
         // least one page. The handlers turn block width and height notifications into page width
         // and body height notifications.
         if( IsReportBlock )
         {
            if (_designReportPages != null && _designReportPages.Count > 0)
            {
               _designReportPages[0].Body.PropertyChanged += OnBlockBodyChanged;
               _designReportPages[0].PropertyChanged      += OnBlockPageChanged;
            }

            xmlTemplate                   = _reportBlockEntity.Template;
            _translations                 = new ReportTranslationsCollection( manager.GetByReportBlock( _reportBlockEntity ) );

            // Block validation writes to the parse log here, after the pages exist, since it reads
            // the first page's width and body height.
            LogBlockDesignErrors( _rdlReport.Log );
         }
         else
         {
            xmlTemplate                   = _reportEntity.Template;
            _translations                 = new ReportTranslationsCollection( manager.GetByReportDefinition( _reportEntity ) );

            // For a full report, the entity's prerequisite command flag is refreshed from the
            // parsed extensions.
            _reportEntity.HasPrerequisiteCommandSettings = reportDef.ExSections.PrerequisiteCommandUsesSettings;
         }

         // Translation keys that no longer match any localizable string in the stored template are
         // removed right away.
         UpdateTranslations( xmlTemplate );

         // Context types are set only now, because the call reads the data source definitions and
         // the stored entity's context values, both of which are in place by this point.
         InitialiseSupportedContextTypes();

         // Error state comes from the parse log after block validation has added to it; the repair
         // log then takes the same final log.
         UpdateDesignReportErrors( _rdlReport.Log );
         _repairLog.UpdateRdlErrors( _rdlReport.Log );

         // The security flag is looked up by the report entity's id, for blocks as well as full
         // reports.
         _isSecured = DcpReportingSecurityManager.IsReportDefinitionSecured( _reportEntity.Id );
      }

      #region Properties

      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public override string DesignName
      {
         // The resource key depends on whether this document is a block or a full report.
         get { return Res.GetResourceString( IsReportBlock ? "DesignerModel_DesignReport_Block_DesignName" :
                                                             "DesignerModel_DesignReport_DesignName"       ); }
      }

      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public DcpReportDefinitions.ReportDefinition ReportEntity
      {
         get
         {
            return _reportEntity;
         }
         set
         {
            // A new entity gets the PropertyChanged subscription that the old one loses, and its
            // name and description are pushed into the parsed definition. Settings are then
            // reloaded from a fresh parse of the new entity's template. The entity passed to the
            // constructor is stored directly in the field, so it carries no subscription until an
            // entity is assigned here.
            if (_reportEntity != value)
            {
               if (_reportEntity != null)
               {
                  _reportEntity.PropertyChanged -= OnReportEntityPropertyChanged;
               }

               _reportEntity = value;

               if (_reportEntity != null)
               {
                  _reportEntity.PropertyChanged += OnReportEntityPropertyChanged;

                  _rdlReport.ReportDefinition.Name = value.Name;
                  _rdlReport.ReportDefinition.Description = value.Description;

                  OnPropertyChanged( "Name" );
                  OnPropertyChanged( "Description" );

                  // reparse the template because the ReportDefinition object
                  // has changed.  We load the settings just beforehand, so we
                  // must not wipe those away.
                  // Currently there is one scenario where the settings can't be
                  // loaded from their usual place, and that is when Save As is
                  // executed from Compare.
                  RDLParser parser = new RDLParser( _reportEntity.Template, _reportEntity.Id );
                  // The fresh parse is used only to feed LoadSettings; the parsed report behind
                  // all other properties stays as it was.
                  LormeNix.Reporting.ReportEngine.Core.Report report = parser.Parse( true );

                  LoadSettings( report.ReportDefinition );
               }

               // Raised for every real change, including setting the entity to null.
               OnNonDesignPropertyChanged("ReportEntity");
            }
         }
      }

      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public DcpReportDefinitions.ReportBlock ReportBlockEntity
      {
         get
         {
            return _reportBlockEntity;
         }
         set
         {
            if( _reportBlockEntity != value )
            {
               _reportBlockEntity = value;
               OnNonDesignPropertyChanged( "ReportBlockEntity" );
            }
         }
      }

      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public bool IsModified
      {
         get { return _isModified; }
         set
         {
            if( _isModified != value )
            {
               // Only a real change raises the notification, but the steps after it run on every
               // assignment.
               _isModified = value;
               OnNonDesignPropertyChanged( "IsModified" );
            }

            // Any change to the document will mean that the LivePreview is out of date.
            if( value )
            {
               IsLivePreviewFresh = false;
            }

            RaiseLivePreviewUpdateNeeded();
         }
      }

      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public bool IsLivePreviewFresh
      {
         get { return _isLivePreviewFresh; }
         set
         {
            if( _isLivePreviewFresh != value )
            {
               _isLivePreviewFresh = value;
               OnNonDesignPropertyChanged( "IsLivePreviewFresh" );
            }

            // Assigning true, even when it is already true, clears both pending preview requests.
            if( _isLivePreviewFresh == true )
            {
               LivePreviewRefreshNeeded = false;
               LivePreviewRebuildNeeded = false;
            }
         }
      }

      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public bool LivePreviewRefreshNeeded
      {
         get { return _livePreviewRefreshNeeded; }
         set
         {
            if( _livePreviewRefreshNeeded != value )
            {
               _livePreviewRefreshNeeded = value;
               OnNonDesignPropertyChanged( "LivePreviewRefreshNeeded" );
            }
         }
      }

      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public bool LivePreviewRebuildNeeded
      {
         get { return _livePreviewRebuildNeeded; }
         set
         {
            if( _livePreviewRebuildNeeded != value )
            {
               _livePreviewRebuildNeeded = value;
               OnNonDesignPropertyChanged( "LivePreviewRebuildNeeded" );
            }
         }
      }

      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public bool IsReportBlock
      {
         // The only test of the document kind used throughout the class: a block entity present
         // means a block.
         get { return (_reportBlockEntity != null); }
      }

      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public bool SettingsDataModified
      {
         get { return _settingsDataModified; }
         set
         {
            if( _settingsDataModified != value )
            {
               _settingsDataModified = value;
               OnNonDesignPropertyChanged( "SettingsDataModified" );
            }
         }
      }

      /// <summary>
      /// Defines whether the report/block is a built in user library entry.
      /// </summary>
      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public bool IsUserDefined
      {
         // Reads the flag from the block entity for a block and from the report entity otherwise.
         get { return (IsReportBlock ? _reportBlockEntity.IsUserDefined : _reportEntity.IsUserDefined); }
      }

      /// <summary>
      /// Defines whether the report/block can be saved.
      /// </summary>
      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public bool CanSave
      {
         // True for a user-defined entry, or whenever the current security context's user flag is
         // set, regardless of the entry.
         get { return IsUserDefined || DcpSecurityContext.Instance.IsLormeNixUser; }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_Name" )]
      [DmAttribs.Priority(0)]
      [DmAttribs.CategoryPriority(0)]
      [DmAttribs.Comparable(DmAttribs.ExpansionMode.VisibleOnly, false)]
      public string Name
      {
         get { return _rdlReport.ReportDefinition.Name; }
         set
         {
            // Null and unchanged values are ignored. A change goes to the parsed definition and,
            // when there is one, to the report entity.
            if((_rdlReport.ReportDefinition.Name != value) && (value != null) )
            {
               _rdlReport.ReportDefinition.Name = value;
               if (_reportEntity != null) _reportEntity.Name = value;
               OnPropertyChanged( "Name" );
            }
         }
      }

      [DmAttribs.Priority(30)]
      [DmAttribs.CategoryPriority(20)]
      [System.ComponentModel.Category("DesignerModel_CategoryName_Integration")]
      [System.ComponentModel.Description("DesignerModel_DesignReport_Description_Image")]
      public DcpImageLibrary.SharedImage Image
      {
         // Image and BlockImage read and write the same entity field and each notifies both names,
         // so the grid stays consistent whichever one RemoveInappropriateProperties leaves
         // visible.
         get { return _reportEntity.SharedImage; }
         set
         {
            if (_reportEntity.SharedImage != value)
            {
               _reportEntity.SharedImage = value;
               OnPropertyChanged("Image");
               OnPropertyChanged("BlockImage");
            }
         }
      }

      [DmAttribs.Priority(30)]
      [DmAttribs.CategoryPriority(20)]
      [System.ComponentModel.Category("DesignerModel_CategoryName_Integration")]
      [System.ComponentModel.Description("DesignerModel_DesignReport_Description_BlockImage")]
      public DcpImageLibrary.SharedImage BlockImage
      {
         get { return _reportEntity.SharedImage; }
         set
         {
            if (_reportEntity.SharedImage != value)
            {
               _reportEntity.SharedImage = value;
               OnPropertyChanged("Image");
               OnPropertyChanged("BlockImage");
            }
         }
      }

      [DmAttribs.Priority(39)]
      [System.ComponentModel.Category("DesignerModel_CategoryName_Integration")]
      [System.ComponentModel.Description("DesignerModel_DesignReport_Description_AllowedContextTypes")]
      public IList<DataContextType> AllowedContextTypes
      {
         // Comes from the data source definitions' context controller through its descriptor.
         get { return ContextTypesDescriptor.SelectedContextTypes; }
      }


      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public BusinessManagers.Helpers.ContextTypesDescriptor ContextTypesDescriptor
      {
         get { return DataSourceDefinitions.ContextController.ContextDescriptor; }
      }

      [DmAttribs.Priority(40)]
      [System.ComponentModel.Category("DesignerModel_CategoryName_Integration")]
      [System.ComponentModel.Description("DesignerModel_DesignReport_Description_PrimaryContextType")]
      [System.ComponentModel.DefaultValue( DataContextType.None )]
      [System.ComponentModel.TypeConverterAttribute( typeof( DmConvert.NullableContextTypeConverter ) )]
      public DataContextType PrimaryContextType 
      {
         // A null controller value reads as None. The setter does nothing while supported context
         // types are being updated; None clears the controller value to null and any other value
         // is stored. Example: controller null and None assigned: the nullable comparison None !=
         // null is true, the else branch finds the controller already null, so no change and no
         // event.
         get { return ( DataSourceDefinitions.ContextController.PrimaryContextType.GetValueOrDefault( DataContextType.None ) ); }
         set
         {
            if( !_updatingSupportedContext )
            {
               if( value != DataSourceDefinitions.ContextController.PrimaryContextType )
               {
                  if( value != DataContextType.None )
                  {
                     DataSourceDefinitions.ContextController.PrimaryContextType = value;
                     OnPropertyChanged( "PrimaryContextType" );
                  }
                  else if( DataSourceDefinitions.ContextController.PrimaryContextType != null )
                  {
                     DataSourceDefinitions.ContextController.PrimaryContextType = null;
                     OnPropertyChanged( "PrimaryContextType" );
                  }
               }
            }
         }
      }

      [DmAttribs.Priority(40)]
      [System.ComponentModel.Category("DesignerModel_CategoryName_Integration")]
      [System.ComponentModel.Description("DesignerModel_DesignReport_Description_BlockContextType")]
      [System.ComponentModel.DefaultValue(DataContextType.Command)]
      [System.ComponentModel.TypeConverterAttribute(typeof(DmConvert.NullableContextTypeConverter))]
      public DataContextType BlockContextType
      {
         // A null controller value reads as Command here. Unlike PrimaryContextType, the setter
         // stores whatever value it is given, None included, and never sets null.
         get { return (DataSourceDefinitions.ContextController.PrimaryContextType.GetValueOrDefault(DataContextType.Command)); }
         set
         {
            if (!_updatingSupportedContext)
            {
               if (value != DataSourceDefinitions.ContextController.PrimaryContextType)
               {
                  DataSourceDefinitions.ContextController.PrimaryContextType = value;
                  OnPropertyChanged("BlockContextType");
               }
            }
         }
      }

      [DmAttribs.Priority( 50 )]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Integration" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_SecondaryContextType" )]
      [System.ComponentModel.DefaultValue( DataContextType.None )]
      [System.ComponentModel.TypeConverterAttribute( typeof( DmConvert.NullableContextTypeConverter ) )]
      public DataContextType SecondaryContextType 
      {
         // Same rules as PrimaryContextType, applied to the controller's secondary context: null
         // reads as None, and assigning None clears it to null.
         get { return ( DataSourceDefinitions.ContextController.SecondaryContextType.GetValueOrDefault(DataContextType.None) ); }
         set
         {
            if( !_updatingSupportedContext )
            {
               if (value != DataSourceDefinitions.ContextController.SecondaryContextType)
               {
                  if( value != DataContextType.None )
                  {
                     DataSourceDefinitions.ContextController.SecondaryContextType = value;
                     OnPropertyChanged( "SecondaryContextType" );
                  }
                  else if( DataSourceDefinitions.ContextController.SecondaryContextType != null )
                  {
                     DataSourceDefinitions.ContextController.SecondaryContextType = null;
                     OnPropertyChanged( "SecondaryContextType" );
                  }
               }
            }
         }
      }

      [DmAttribs.Priority( 50 )]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Integration" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_AllowedParentContextTypes" )]
      [System.ComponentModel.TypeConverterAttribute( typeof( DmConvert.ContextTypeConverter ) )]
      public IList<DataContextType> AllowedParentContextTypes
      {
         // The parent context types the descriptor holds; UpdateAllowedParentContextTypes replaces
         // the list.
         get { return ContextTypesDescriptor.ParentSelectedContextTypes; }
      }

      [DmAttribs.Priority(55)]
      [System.ComponentModel.Category("DesignerModel_CategoryName_Integration")]
      [System.ComponentModel.Description("DesignerModel_DesignReport_Description_TargetRegion")]
      [System.ComponentModel.TypeConverterAttribute(typeof(DmConvert.TargetRegionConverter))]
      public DcpReportDefinitions.TargetRegion TargetRegion
      {
         // Without a block entity this reads as Body and assignments are ignored.
         get { return ((_reportBlockEntity != null) ? _reportBlockEntity.TargetRegion : DcpReportDefinitions.TargetRegion.Body); }
         set 
         {
            if ((_reportBlockEntity != null) && (_reportBlockEntity.TargetRegion != value))
            {
               _reportBlockEntity.TargetRegion = value;

               OnPropertyChanged("TargetRegion");
            }
         }
      }

      [DmAttribs.Priority( 56 )]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Integration" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_BlockType" )]
      [System.ComponentModel.TypeConverterAttribute(typeof(DmConvert.BlockLayoutTypeConverter))]
      public DcpReportDefinitions.BlockLayoutType BlockType
      {
         // Without a block entity this reads as Spanning and assignments are ignored.
         get { return ((_reportBlockEntity != null) ? _reportBlockEntity.BlockType : DcpReportDefinitions.BlockLayoutType.Spanning); }
         set 
         {
            if ((_reportBlockEntity != null) && (_reportBlockEntity.BlockType != value))
            {
               _reportBlockEntity.BlockType = value;

               OnPropertyChanged("BlockType");
            }
         }
      }

      [DmAttribs.Priority( 35 )]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Integration" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_ReportCategories" )]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.VisibleOnly )]
      public ReportCategoryCollection ReportCategories 
      {
         get { return _reportCategories; }
         set
         {
            if( _reportCategories != value )
            {
               _reportCategories = value;
               OnPropertyChanged( "ReportCategories" );
            }
         }
      }

      [DmAttribs.Priority( 35 )]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Integration" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_BlockCategories" )]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.VisibleOnly )]
      public ReportBlockCategoryCollection BlockCategories 
      {
         get { return _blockCategories; }
         set
         {
            if( _blockCategories != value )
            {
               _blockCategories = value;
               OnPropertyChanged( "BlockCategories" );
            }
         }
      }

      [DmAttribs.Priority( 70 )]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Integration" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_Settings" )]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.VisibleOnly )]
      [DmAttribs.Comparable( DmAttribs.ExpansionMode.NotVisible )]
      public IDictionary<DcpSettings.ReportingSettingsOwnerType, Helper.Settings.ReportDefinitionSettings> Settings
      {
         get
         {
            // The getter always returns the dictionary created in the constructor.
            return _settings;
         }
         set
         {
            // The value is copied into the existing dictionary through Assign instead of replacing
            // it, so assigning null empties it and assigning the same instance is skipped.
            // SettingsDataModified is reset by field, without its own notification.
            if( _settings != value )
            {
               _settings.Assign( value );
               _settingsDataModified = false;
               OnPropertyChanged( "Settings" );
            }
         }
      }

      [DmAttribs.Priority(80)]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Integration" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_DiscardTextActivePreviewChanges" )]
      [System.ComponentModel.DefaultValue( false )]
      public bool DiscardTextActivePreviewChanges 
      {
         get { return _rdlReport.ReportDefinition.DiscardTextActivePreviewChanges; }
         set
         {
            if( _rdlReport.ReportDefinition.DiscardTextActivePreviewChanges != value )
            {
               _rdlReport.ReportDefinition.DiscardTextActivePreviewChanges = value;
               OnPropertyChanged( "DiscardTextActivePreviewChanges" );
            }
         }
      }

      [DmAttribs.Priority( 90 )]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Integration" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_DoNotOverwrite" )]
      [System.ComponentModel.DefaultValue( true )]
      public bool DoNotOverwrite 
      {
         get { return _rdlReport.ReportDefinition.DoNotOverwrite; }
         set
         {
            if( _rdlReport.ReportDefinition.DoNotOverwrite != value )
            {
               _rdlReport.ReportDefinition.DoNotOverwrite = value;
               OnPropertyChanged( "DoNotOverwrite" );
            }
         }
      }

      [DmAttribs.Priority( 20 )]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_Author" )]
      [System.ComponentModel.DefaultValue( "" )]
      public string Author 
      {
         get { return _rdlReport.Author; }
         set
         {
            if( _rdlReport.Author != value )
            {
               _rdlReport.Author = value;
               OnPropertyChanged( "Author" );
            }
         }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignDataSourceDefinitions DataSourceDefinitions 
      {
         get { return _dataSourceDefinitions; }
         set
         {
            if( _dataSourceDefinitions != value )
            {
               _dataSourceDefinitions = value;
               OnPropertyChanged( "DataSourceDefinitions" );
            }
         }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignDataSetDefinitions DataSetDefinitions 
      {
         get { return _dataSetDefinitions; }
         set
         {
            if( _dataSetDefinitions != value )
            {
               _dataSetDefinitions = value;
               OnPropertyChanged( "DataSetDefinitions" );
            }
         }
      }

      [DmAttribs.Priority(80)]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_DesignCode" )]
      [DmAttribs.Comparable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignCode DesignCode
      {
         get { return _designCode; }
         private set
         {
            if( _designCode != value )
            {
               _designCode = value;
               OnPropertyChanged( "DesignCode" );
            }
         }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_Description" )]
      [System.ComponentModel.DefaultValue( "" )]
      [DmAttribs.Priority( 10 )]
      public string Description 
      {
         get { return _rdlReport.Description; }
         set
         {
            if( _rdlReport.Description != value )
            {
               _rdlReport.Description = value;

               if( _reportEntity != null )
               {
                  _reportEntity.Description = value;
               }

               OnPropertyChanged( "Description" );
            }
         }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_LocalStyles" )]
      [DmAttribs.Priority(30)]
      [DmAttribs.Comparable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignStyles LocalStyles
      {
         get { return ((_styleManager != null) ? _styleManager.LocalStyles : null); }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_EmbeddedImages" )]
      [DmAttribs.Priority(70)]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.VisibleOnly )]
      [DmAttribs.Comparable( DmAttribs.ExpansionMode.NotVisible )]
      public ObservableCollection<DesignEmbeddedImage> EmbeddedImages
      {
         get
         {
            return _embeddedImages;
         }
      }

      [System.ComponentModel.Category("DesignerModel_CategoryName_Report")]
      [System.ComponentModel.Description("DesignerModel_DesignReport_Description_EmbeddedValueLists")]
      [DmAttribs.Priority(75)]
      [DmAttribs.Expandable(DmAttribs.ExpansionMode.VisibleOnly)]
      [DmAttribs.Comparable(DmAttribs.ExpansionMode.NotVisible)]
      public ObservableCollection<DesignEmbeddedValueList> EmbeddedValueLists
      {
         get
         {
            return _embeddedValueLists;
         }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_ModulesClasses" )]
      [DmAttribs.Priority( 90 )]
      [DmAttribs.Comparable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignModulesClasses ModulesClasses 
      {
         get { return _ModulesClasses; }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_DesignReportParameters" )]
      [DmAttribs.Priority(50)]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.VisibleOnly )]
      [DmAttribs.Comparable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignReportParameters DesignReportParameters 
      {
         get { return _designReportParameters; }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_ReportSettingDefinitions" )]
      [DmAttribs.Priority(60)]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.VisibleOnly )]
      [DmAttribs.Comparable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignReportSettingDefinitions ReportSettingDefinitions 
      {
         get { return _ReportSettingDefinitions; }
      }

      [DmAttribs.Priority( 65 )]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_SettingAndParameterMode" )]
      [System.ComponentModel.DefaultValue( SettingAndParameterMode.SettingFinal )]
      [System.ComponentModel.TypeConverterAttribute( typeof( DmConvert.SettingAndParameterModeConverter ) )]
      public SettingAndParameterMode SettingAndParameterMode
      {
         get { return _rdlReport.ReportDefinition.SettingAndParameterMode; }
         set
         {
            if( _rdlReport.ReportDefinition.SettingAndParameterMode != value )
            {
               _rdlReport.ReportDefinition.SettingAndParameterMode = value;
               OnPropertyChanged( "SettingAndParameterMode" );
            }
         }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_PrerequisiteCommand" )]
      [DmAttribs.Priority(100)]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.VisibleOnly )]
      [DmAttribs.Comparable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignPrerequisiteCommand PrerequisiteCommand
      {
         get { return _DesignPrerequisiteCommand; }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public override double CanvasLeft 
      {
         get { return 0.0d; }
         set {}
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public override double CanvasTop
      {
         get { return 0.0d; }
         set {}
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public override double CanvasWidth
      {
         get { return 0.0d; }
         set {}
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public override double CanvasHeight
      {
         get { return 0.0d; }
         set {}
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignExpression Language 
      {
         get { return _language; }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_XML" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_DataElementName" )]
      [DmAttribs.Priority( 0 )]
      [DmAttribs.CategoryPriority( 99 )]
      [DmAttribs.Hint( DmAttribs.HintMode.FixedText, "Report" )]
      public string DataElementName 
      {
         get
         {
            return _rdlReport.ReportDefinition.OriginalDataElementName;
         }
         set
         {
            // Only a changed value is checked; one that is not a valid XML tag throws
            // ArgumentException and leaves the old value in place.
            if( _rdlReport.ReportDefinition.OriginalDataElementName != value )
            {
               if( !XmlUtil.IsValidXmlTag( value ) )
               {
                  throw new ArgumentException( Res.GetResourceString( "XmlDataElementName_InvalidInput" ) );
               }

               _rdlReport.ReportDefinition.OriginalDataElementName = value;
               OnPropertyChanged( "DataElementName" );
            }
         }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      [System.ComponentModel.Category( "DesignerModel_CategoryName_XML" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_DataSchema" )]
      [DmAttribs.Priority( 20 )]
      public string DataSchema 
      {
         get { return _rdlReport.ReportDefinition.DataSchema; }
         set
         {
            if( _rdlReport.ReportDefinition.DataSchema != value )
            {
               _rdlReport.ReportDefinition.DataSchema = value;
               OnPropertyChanged( "DataSchema" );
            }
         }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_XML" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_DataElementStyle" )]
      [DmAttribs.Priority( 10 )]
      [System.ComponentModel.DefaultValue( DataElementStyleEnum.AttributeNormal )]
      [System.ComponentModel.TypeConverterAttribute(typeof(DmConvert.DataElementStyleConverter))]
      public DataElementStyleEnum DataElementStyle 
      {
         get { return _rdlReport.ReportDefinition.DataElementStyle; }
         set
         {
            if( _rdlReport.ReportDefinition.DataElementStyle != value )
            {
               _rdlReport.ReportDefinition.DataElementStyle = value;
               OnPropertyChanged( "DataElementStyle" );
            }
         }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_XML" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_SuppressReportsElement" )]
      [DmAttribs.Priority( 15 )]
      [System.ComponentModel.DefaultValue( false )]
      public bool SuppressReportsElement 
      {
         get { return _rdlReport.ReportDefinition.SuppressReportsElement; }
         set
         {
            if( _rdlReport.ReportDefinition.SuppressReportsElement != value )
            {
               _rdlReport.ReportDefinition.SuppressReportsElement = value;
               OnPropertyChanged( "SuppressReportsElement" );
            }
         }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_XML" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_DataTransform" )]
      [DmAttribs.Priority( 30 )]
      public string DataTransform 
      {
         get { return _rdlReport.ReportDefinition.DataTransform; }
         set
         {
            if( _rdlReport.ReportDefinition.DataTransform != value )
            {
               _rdlReport.ReportDefinition.DataTransform = value;
               OnPropertyChanged( "DataTransform" );
            }
         }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_XML" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_DefaultXmlFileExtension" )]
      [DmAttribs.Priority( 30 )]
      public string DefaultXmlFileExtension 
      {
         get { return _rdlReport.ReportDefinition.DefaultXmlFileExtension; }
         set
         {
            if( _rdlReport.ReportDefinition.DefaultXmlFileExtension != value )
            {
               _rdlReport.ReportDefinition.DefaultXmlFileExtension = value;
               OnPropertyChanged( "DefaultXmlFileExtension" );
            }
         }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public bool HasUnits
      {
         // These flags read nullable entity values, with an unset value treated as false;
         // UpdateReportDefinitionEntity recomputes them.
         get { return (_reportEntity.UsesUnits.GetValueOrDefault(false)); }
      }      

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public bool HasLocalization
      {
         get
         {
            // While the document is modified, each read rebuilds and reparses the whole template
            // to refresh the flag; this also removes translation keys that are no longer used.
            if( IsModified )
            {
               UpdateLocalization();
            }

            return _hasLocalization;
         }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public bool HasCriCustomization
      {
         get { return _reportEntity.HasCriSettings.GetValueOrDefault(false); }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public bool HasReportSettings
      {
         get { return _reportEntity.HasSettings.GetValueOrDefault(false); }
      }      

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public bool HasPrerequisiteCommandSettings
      {
         get { return _reportEntity.HasPrerequisiteCommandSettings.GetValueOrDefault(false); }
      }


      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public override List<VisualDesignItem> VisualChildren
      {
         get
         {
            // A block exposes its first page body's children directly, skipping the page level; a
            // full report returns a new list of its pages on each read.
            if( IsReportBlock )
            {
               return _designReportPages[0].Body.VisualChildren;
            }
            else
            {
               List<VisualDesignItem> children = new List<VisualDesignItem>( _designReportPages );

               return children;
            }
         }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public LayoutItemNames DesignItemNames
      {
         get { return _itemNames; }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignGroupingNames DesignGroupingNames
      {
         get { return _groupingNames; }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignDataSetNames DataSetNames
      {
         get { return _dataSetNames; }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignStyleManager DesignStyleManager
      {
         get { return _styleManager; }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_LocaleTranslations" )]
      [DmAttribs.Priority( 105 )]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.VisibleOnly )]
      [DmAttribs.Hint( "DesignerModel_Hint_ReportTranslation" )]
      [DmAttribs.Comparable( DmAttribs.ExpansionMode.NotVisible )]
      public EntityCollection<DcpReportDefinitions.ReportTranslation> Translations
      {
         get { return _translations; }
         // The value is copied into the existing collection, which then sorts itself by locale;
         // the collection reference does not change.
         set
         {
            if( _translations != value )
            {
               _translations.Assign( value );
               OnPropertyChanged( "Translations" );
            }
         }
      }

      [System.ComponentModel.Category( "DesignerModel_CategoryName_Report" )]
      [DmAttribs.DisplayNameKey( "DesignerModel_PropertyName_Translations" )]
      [System.ComponentModel.Description( "DesignerModel_DesignReport_Description_LocaleTranslations" )]
      [DmAttribs.Priority( 105 )]
      [DmAttribs.Comparable( DmAttribs.ExpansionMode.VisibleOnly, false )]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public string TranslationLocales
      {
         // Locales of all translations, in sorted order, joined with a comma and a space.
         get { return _translations.ToString(); }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public override string ObjectTypeText
      {
         get
         {
            // A block reports its design name as its type text; a full report uses the base text.
            return IsReportBlock ? DesignName : base.ObjectTypeText;
         }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public DesignReportPages DesignReportPages
      {
         get
         {
            return _designReportPages;
         }
         set
         {
            if (_designReportPages != value)
            {
               _designReportPages = value;
               OnPropertyChanged("DesignReportPages");
            }
         }
      }

      [System.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
      [System.ComponentModel.Description("DesignerModel_DesignReport_Description_BlockWidth")]
      [DmAttribs.Priority( 20 )]
      [DmAttribs.CategoryPriority(20)]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.VisibleOnly )]
      public DesignRSize BlockWidth
      {
         // Block width and height come from the first page, so at least one page must exist when
         // they are read.
         get 
         {
            return _designReportPages[0].PageWidth;
         }
      }

      [System.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
      [System.ComponentModel.Description("DesignerModel_DesignReport_Description_BlockHeight")]
      [DmAttribs.Priority( 30 )]
      [DmAttribs.Expandable( DmAttribs.ExpansionMode.VisibleOnly )]
      public DesignRSize BlockHeight
      {
         get 
         {
            return _designReportPages[0].Body.BodyHeight;
         } 
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public int NameMaxLength
      {
         // A fixed limit; no value is read from the entity or the template.
         get { return 50; }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public Helpers.UndoRedoManager UndoRedo
      {
         get { return _undoRedoManager; }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public bool IncludesMaxPagesMessage
      {
         // Plain substring test of the accumulated error text against the engine's localized
         // message for reaching the maximum page count.
         get { return AccumulatedErrors.Contains(ReportEngine.Resources.EngineResourceHelper.GetResourceString("RDLEngine_Report_MaxPagesReached")); }
      }

      [System.ComponentModel.Category("DesignerModel_CategoryName_Report")]
      [System.ComponentModel.Description("DesignerModel_DesignReport_Description_IsSecured")]
      [DmAttribs.Priority(110)]
      public bool IsSecured
      {
         get { return _isSecured; }
         set
         {
            if( _isSecured != value )
            {
               _isSecured = value;
               OnPropertyChanged( "IsSecured" );
            }
         }
      }

      [DmAttribs.Expandable(DmAttribs.ExpansionMode.NotVisible)]
      public string AccumulatedErrors
      {
         get { return _accumulatedErrors; }
         set
         {
            if (_accumulatedErrors != value )
            {
               _accumulatedErrors = value;
               OnNonDesignPropertyChanged("AccumulatedErrors");
            }
         }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public int MaxErrorSeverity
      {
         get { return _maxErrorSeverity; }
         set
         {
            if( _maxErrorSeverity != value )
            {
               _maxErrorSeverity = value;
               OnNonDesignPropertyChanged( "MaxErrorSeverity" );
            }
         }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public Helpers.RepairLog RepairLog
      {
         get { return _repairLog; }
      }

      [DmAttribs.Expandable( DmAttribs.ExpansionMode.NotVisible )]
      public override string HelpContext 
      {
         get
         {
            return IsReportBlock ? "DesignBlock" : base.HelpContext;
         }
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Returns the RDL Report Definition loaded into the design report.
      /// </summary>
      /// <returns>A reference to the RDL Report Definition.</returns>
      /// <remarks>This should used for calculation of the layout size hence it 
      /// being marked as internal and not public.</remarks>
      internal ReportDefn GetReportDefinition()
      {
         return _rdlReport.ReportDefinition;
      }

      public Reporting.ReportEngine.DataProvider.IReportEnvironmentService CreateEnvironmentService()
      {
         // Returns the parsed report's EnvironmentService property; no new object is created in
         // this method.
         return _rdlReport.EnvironmentService;
      }

      public DesignCodeModule CreateDesignCodeModule()
      {
         // Builds an empty code module from a bare fragment and wraps it; the module is not added
         // to the report's module list here.
         XmlNode fragment = CreateRDLFragment( "<CodeModule />" );
         CodeModule module = new CodeModule( _rdlReport.ReportDefinition, null, fragment );
         return new DesignCodeModule( this, module );
      }

      public DesignReportClass CreateDesignReportClass()
      {
         // The class fragment starts with empty class and instance names for the caller to fill
         // in.
         XmlNode fragment = CreateRDLFragment( @"<Class>
              <ClassName />
              <InstanceName />
           </Class>" );
         ReportClass instance = new ReportClass( _rdlReport.ReportDefinition, null, fragment );
         return new DesignReportClass( this, instance );
      }

      public DesignEmbeddedImage CreateEmbeddedImage( string name, byte[] imageData )
      {
         // The name is placed in the Name attribute and the image bytes are Base64-encoded as the
         // element text; the MIME type is left empty.
         XmlNode fragment = CreateRDLFragment( String.Format( @"<EmbeddedImage Name=""{0}"">
            <MIMEType/>
            <ImageData>{1}</ImageData>
         </EmbeddedImage>", name, Convert.ToBase64String( imageData ) ) );

         EmbeddedImage image = new EmbeddedImage( _rdlReport.ReportDefinition, null, fragment );
         return new DesignEmbeddedImage( this, image );
      }

      /// <summary>
      /// Replaces the whole embedded image section: the given items are serialized into a new
      /// EmbeddedImages fragment, both the parsed definition and the design wrapper are replaced,
      /// and the drawing helper's cached embedded images for this document are flushed before the
      /// change is announced.
      /// </summary>
      public void UpdateEmbeddedImages( ICollection<DesignEmbeddedImage> updatedImages )
      {
         // Create a new RDL EmbeddedImages object to represent the new images
         XmlNode fragment = CreateRDLCollection( "EmbeddedImages", updatedImages );
         LormeNix.Reporting.ReportEngine.Core.EmbeddedImages rdlImages = new LormeNix.Reporting.ReportEngine.Core.EmbeddedImages(_rdlReport.ReportDefinition, null, fragment);

         _rdlReport.ReportDefinition.EmbeddedImages = rdlImages;
         _embeddedImages = new DesignEmbeddedImages( this, rdlImages );

         Helpers.DrawingHelper.FlushCachedEmbeddedImages( this );

         OnPropertyChanged( "EmbeddedImages" );
      }

      public DesignEmbeddedValueList CreateEmbeddedValueList( string name )
      {
         // The fragment declares a String data type and one empty ParameterValue; that item is
         // removed after parsing, so the new list starts with no values.
         XmlNode fragment = CreateRDLFragment( String.Format( @"<EmbeddedValueList Name=""{0}"">
            <DataType>String</DataType>
            <ParameterValues>
               <ParameterValue>
                  <Value/>
                  <Label/>
               </ParameterValue>
            </ParameterValues>
         </EmbeddedValueList>", name ) );

         EmbeddedValueList valueList = new EmbeddedValueList(_rdlReport.ReportDefinition, null, fragment);
         valueList.Values.Items.Clear();

         return new DesignEmbeddedValueList( this, valueList );
      }

      internal override void ToXml( XmlWriter writer )
      {
         // Writes the Report root in the RDL namespace and declares the designer prefix on it. The
         // element order below is the order the template text takes; the product's own extensions
         // are grouped in one element.
         writer.WriteStartElement( "Report", RdlPersistenceHelper.RDLNamespaceURI );
         writer.WriteAttributeString( "xmlns", RdlPersistenceHelper.ReportDesignerNamespace, null, RdlPersistenceHelper.ReportDesignerNamespaceURI );

         RdlPersistenceHelper.Serialize( writer, "Description", _rdlReport.Description );
         RdlPersistenceHelper.Serialize( writer, "Author", _rdlReport.Author );

         _dataSourceDefinitions.ToXml( writer );
         RdlPersistenceHelper.Serialize( writer, "Language", _language );
         _dataSetDefinitions.ToXml( writer );
         RdlPersistenceHelper.Serialize( writer, _designCode );
         RdlPersistenceHelper.Serialize( writer, _ModulesClasses );

         writer.WriteStartElement( "LormeNixExtensions" );

         _ReportSettingDefinitions.ToXml( writer );
         RdlPersistenceHelper.SerializeCollection( writer, "Styles", _styleManager.LocalStyles.Values );
         RdlPersistenceHelper.Serialize(writer, "ReportPrerequisiteCommand", _DesignPrerequisiteCommand);

         List<DataContextType> types = DataSourceDefinitions.ContextController.ContextDescriptor.ParentSelectedContextTypes;
         // Parent context types are joined into one text value, with Command passed as the extra
         // argument.
         RdlPersistenceHelper.Serialize( writer, "ParentRequiredContext", DataContextHelper.CreateMultiContextText( types ), DataContextType.Command.ToString() );

         writer.WriteEndElement(); // LormeNixExtensions

         _embeddedImages.ToXml( writer );
         _embeddedValueLists.ToXml(writer);

         RdlPersistenceHelper.Serialize( writer, "DataElementName", DataElementName );
         RdlPersistenceHelper.Serialize( writer, "DataElementStyle", DataElementStyle.ToString(), DataElementStyleEnum.AttributeNormal.ToString() );
         RdlPersistenceHelper.Serialize( writer, "SuppressReportsElement", SuppressReportsElement, false );
         RdlPersistenceHelper.Serialize( writer, "DataSchema", DataSchema );
         RdlPersistenceHelper.Serialize( writer, "DataTransform", DataTransform );
         RdlPersistenceHelper.Serialize(writer, "DefaultXmlFileExtension", DefaultXmlFileExtension);

         // The preview discard flag is written only for full reports, matching the grid, which
         // hides it for blocks.
         if( !IsReportBlock )
         {
            RdlPersistenceHelper.Serialize( writer, "DiscardTextActivePreviewChanges", _rdlReport.ReportDefinition.DiscardTextActivePreviewChanges, false );
         }

         RdlPersistenceHelper.Serialize( writer, "DoNotOverwrite", _rdlReport.ReportDefinition.DoNotOverwrite, false );
         RdlPersistenceHelper.Serialize( writer, "SettingAndParameterMode", SettingAndParameterMode.ToString() );

         RdlPersistenceHelper.Serialize( writer, _designReportParameters );

         _designReportPages.ToXml( writer );

         writer.WriteEndElement(); // Report
      }

      /// <summary>
      /// Three document paths are handled by replacing the matching field with the given value and
      /// then raising PropertyChanged with the full path name. Other paths go to the base class,
      /// and no event is raised here for them. A name that TrySplitPathElement cannot split is
      /// ignored.
      /// </summary>
      public override void SetNamedProperty( string name, object value )
      {
         bool raiseChange = true;

         string segment;
         int index;

         if( DocumentPathHelper.TrySplitPathElement( name, out segment, out index ) )
         {
            switch( segment )
            {
               case "ModulesClasses":
                  _ModulesClasses = value as DesignModulesClasses;
                  break;
               case "DesignReportParameters":
                  _designReportParameters  = value as DesignReportParameters;
                  break;
               case "PrerequisiteCommand":
                  _DesignPrerequisiteCommand = value as DesignPrerequisiteCommand;
                  break;
               default:
                  base.SetNamedProperty(name, value);
                  raiseChange = false;
                  break;
            }

            if( raiseChange )
            {
               OnPropertyChanged( name );
            }
         }
      }

      /// <summary>
      /// Saves the design into the report entity and refreshes what is derived from it. The
      /// template is rebuilt and reparsed into a separate report, whose log sets the error state
      /// and whose definition supplies the usage flags. The entity's name is copied only when the
      /// definition's name is not empty, while its description is always copied.
      /// </summary>
      public void UpdateReportDefinitionEntity()
      {
         _reportEntity.Template = BuildTemplate();

         RDLParser parser = new RDLParser( _reportEntity.Template, _reportEntity.Id );
         LormeNix.Reporting.ReportEngine.Core.Report tempReport = parser.Parse(false);

         // Block validation writes to the temporary parse log before error state is taken from
         // that log.
         if( IsReportBlock )
         {
            LogBlockDesignErrors( tempReport.Log );
         }

         UpdateDesignReportErrors( tempReport.Log );

         ReportDefn reportDef = tempReport.ReportDefinition;

         if( !string.IsNullOrEmpty( _rdlReport.ReportDefinition.Name ) )
         {
            _reportEntity.Name        = _rdlReport.ReportDefinition.Name;
         }
         _reportEntity.Description = _rdlReport.ReportDefinition.Description;

         bool usesUnits, usesLocalization, usesCriCustomization, usesSettings, usesPrerequisiteCommand;
         // Each usage flag comes from the freshly parsed definition, not from the in-memory one.
         DsbReportEngineHelper.LoadReportDefinitionNeeds(reportDef, out usesUnits, out usesLocalization,
                                                                    out usesCriCustomization, out usesSettings,
                                                                    out usesPrerequisiteCommand);

         _reportEntity.UsesUnits = usesUnits;
         _reportEntity.UsesLocalization = usesLocalization;
         _reportEntity.HasSettings = usesSettings;
         _reportEntity.HasCriSettings = usesCriCustomization;
         _reportEntity.HasPrerequisiteCommandSettings = usesPrerequisiteCommand;
         _reportEntity.MultiContext = DataContextHelper.CreateMultiContextText( ContextTypesDescriptor.SelectedContextTypes );
         _reportEntity.PrimaryRequiredDataContextType = DataSourceDefinitions.ContextController.PrimaryContextType;
         _reportEntity.SecondaryRequiredDataContextType = DataSourceDefinitions.ContextController.SecondaryContextType;

        // When any context types are selected and the primary is not one of them, the entity's
        // primary falls back to Command. Example: only Command selected and primary None:
        // Contains(None) is false, so the entity gets Command. With nothing selected, the
        // controller's value stays on the entity.
        if (ContextTypesDescriptor.SelectedContextTypes.Count > 0 && !ContextTypesDescriptor.SelectedContextTypes.Contains(PrimaryContextType))
           _reportEntity.PrimaryRequiredDataContextType = DataContextType.Command;

         // Each settings object is rebuilt against the freshly parsed definition, ordered by owner
         // type, and assigned back through Assign, which clones each entry once more.
         // SettingsDataModified is then cleared.
         SortedDictionary<DcpSettings.ReportingSettingsOwnerType, Helper.Settings.ReportDefinitionSettings> oldSettings =
            new SortedDictionary<DcpSettings.ReportingSettingsOwnerType, Helper.Settings.ReportDefinitionSettings>();

         foreach (KeyValuePair<DcpSettings.ReportingSettingsOwnerType, Helper.Settings.ReportDefinitionSettings> pair in _settings)
         {
            oldSettings[pair.Key] = new Helper.Settings.ReportDefinitionSettings( reportDef, pair.Value );
         }

         _settings.Assign( oldSettings );

         OnNonDesignPropertyChanged("Settings");
         _settingsDataModified = false;
      }

      public void UpdateReportBlockEntity()
      {
         // Only the template text is rebuilt for a block; no reparse, error update or flag update
         // happens here.
         _reportBlockEntity.Template = BuildTemplate();
      }

      public void UpdateLocalization()
      {
         UpdateTranslations( BuildTemplate() );
      }

      public void RefreshSharedParameters()
      {
         _rdlReport.ReportDefinition.RefreshSharedParameters();
      }

      public void RefreshSharedSettings()
      {
         _rdlReport.ReportDefinition.RefreshSharedSettings();
         // The flag is set by field, so no SettingsDataModified notification is raised;
         // ProcessAnySettingsChanges picks it up later.
         _settingsDataModified = true;
      }

      #region PropertyGrid Display

      // We need to override these methods to remove unwanted properties
      public override List<DesignProperty> GetDesignProperties()
      {
         // All three property lists, for the grid, comparison and the format painter, go through
         // the same filter, so a property hidden in one is hidden in all.
         return RemoveInappropriateProperties( base.GetDesignProperties() );
      }

      internal override List<DesignProperty> GetComparisonProperties( bool beingExpanded )
      {
         return RemoveInappropriateProperties( base.GetComparisonProperties( beingExpanded ) );
      }

      internal override List<DesignProperty> GetFormatPainterProperties()
      {
         return RemoveInappropriateProperties( base.GetFormatPainterProperties() );
      }

      /// <summary>
      /// Hides properties that do not apply to this kind of document. A block loses the report-only
      /// properties, and a report loses the block-only ones; IsSecured is hidden for every block
      /// and for a report when the security manager is not respecting permissions.
      /// </summary>
      private List<DesignProperty> RemoveInappropriateProperties( List<DesignProperty> properties )
      {
         // Only remove a property if the object type/security truly doesn't have it.
         // If it's just temporarily unavailable, the PropertyGridUserControl will handle it.
         if( IsReportBlock )
         {
            ObservableItem.RemoveProperty( properties, "ReportCategories", typeof( ReportCategoryCollection ) );
            ObservableItem.RemoveProperty( properties, "PrimaryContextType", typeof( DataContextType ) );
            ObservableItem.RemoveProperty( properties, "SecondaryContextType", typeof( DataContextType ) );
            ObservableItem.RemoveProperty(properties, "PrerequisiteCommand", typeof(DesignPrerequisiteCommand));
            ObservableItem.RemoveProperty( properties, "AllowedContextTypes", typeof( IList<DataContextType> ) );
            ObservableItem.RemoveProperty( properties, "Settings", typeof( IDictionary<DcpSettings.ReportingSettingsOwnerType, Helper.Settings.ReportDefinitionSettings> ) );
            ObservableItem.RemoveProperty( properties, "Image", typeof(DcpImageLibrary.SharedImage) );
            ObservableItem.RemoveProperty( properties, "IsSecured", typeof( bool ) );
            ObservableItem.RemoveProperty( properties, "DiscardTextActivePreviewChanges", typeof( bool ) );

            ObservableItem.RemoveProperty( properties, "DataTransform", typeof( string ) );
            ObservableItem.RemoveProperty( properties, "DefaultXmlFileExtension", typeof( string ) );
            ObservableItem.RemoveProperty( properties, "SuppressReportsElement", typeof( bool ) );
         }
         else
         {
            ObservableItem.RemoveProperty( properties, "BlockContextType", typeof( DataContextType ) );
            ObservableItem.RemoveProperty( properties, "BlockCategories", typeof( ReportBlockCategoryCollection ) );
            ObservableItem.RemoveProperty( properties, "TargetRegion", typeof( DcpReportDefinitions.TargetRegion ) );
            ObservableItem.RemoveProperty( properties, "BlockType", typeof( DcpReportDefinitions.BlockLayoutType ) );
            ObservableItem.RemoveProperty( properties, "BlockWidth", typeof( DesignRSize ) );
            ObservableItem.RemoveProperty( properties, "BlockHeight", typeof( DesignRSize ) );
            ObservableItem.RemoveProperty( properties, "AllowedParentContextTypes", typeof( IList<DataContextType> ) );
            ObservableItem.RemoveProperty(properties, "BlockImage", typeof(DcpImageLibrary.SharedImage));

            if( !DcpReportingSecurityManager.IsRespectingPermissions )
            {
               ObservableItem.RemoveProperty( properties, "IsSecured", typeof( bool ) );
            }
         }

         return properties;
      }

      #endregion PropertyGrid Display

      #region Difference Highlighting

      /// <summary>
      /// Children are listed in a fixed order: data sources that are not internal, local styles,
      /// parameters that are not shared, setting definitions that are not shared sorted by their
      /// sort order, images, value lists, code if populated, code modules that are not associated,
      /// classes, and for a full report a populated prerequisite command, followed by the base
      /// children.
      /// </summary>
      public override List<BaseDesignItem> GetComparisonChildren()
      {
         List<BaseDesignItem> children = new List<BaseDesignItem>();

         foreach( DesignDataSourceDefn data in DataSourceDefinitions )
         {
            if( !ReportEngine.Helpers.ReportingDataProvider.IsInternalDataSource( data.Name ) )
            {
               children.Add( data ); 
            }
         }

         children.AddRange( LocalStyles.Values );

         foreach (DesignReportParameter param in DesignReportParameters.Items)
         {
            if (!param.IsShared) children.Add(param);
         }

         List<DesignReportSettingDefinition> sortedSettings = new List<DesignReportSettingDefinition>(ReportSettingDefinitions.Values);
         sortedSettings.Sort(DesignReportSettingDefinition.CompareBySortOrder);

         foreach (DesignReportSettingDefinition setting in sortedSettings)
         {
            if (!setting.SharedSettingDefinitionId.HasValue) children.Add(setting);
         }

         children.AddRange( EmbeddedImages );
         children.AddRange(EmbeddedValueLists);

         if( DesignCode.IsPopulated )
         {
            children.Add( DesignCode );
         }

         foreach (DesignCodeModule module in ModulesClasses.CodeModules)
         {
            if (!module.IsAssociatedCodeModule) children.Add(module);
         }
         
         children.AddRange(ModulesClasses.ReportClasses);

         if( !IsReportBlock && PrerequisiteCommand.IsPopulated )
         {
            children.Add( PrerequisiteCommand );
         }
         
         children.AddRange( base.GetComparisonChildren() );

         return children;
      }
      #endregion Difference Highlighting

      #region Search
      /// <summary>
      /// Searches the document's own values and then each section; a searcher may set context
      /// values around a group so its results carry the collection item's name.
      /// </summary>
      internal override void PerformSearch( LormeNix.Reporting.DesignerModel.Search.BaseSearcher searcher )
      {
         searcher.Search( this, "Name", Name );
         searcher.Search( this, "Author", Author );
         searcher.Search( this, "Description", Description );

         foreach( DesignDataSourceDefn dataSource in DataSourceDefinitions )
         {
            if( dataSource.IsPopulated )
            {
               // Both context values are set before a data source is searched and removed after
               // it, so each result names the data source it came from.
               searcher.AddResultContextValue( "DataSourceName", dataSource.Name );
               searcher.AddResultContextValue("CollectionItemName", dataSource.Name );

               string provider = dataSource.ConnectionProperties.DataProvider;
               // Data sources using the provider name tested first are searched by name and by
               // provider name. A full report also searches every context type of each one, while
               // a block searches only the context controller's primary and parent types.
               if (provider == "LormeNix")
               {
                  searcher.Search( this, "DataSourceDefinitions", dataSource.Name );
                  string dataProviderName = LormeNix.Reporting.ReportEngine.DataProvider.DataProviderHelper.GetDataProviderName(
                                         dataSource.ConnectionProperties.ConnectString.Expression );
                  
                  searcher.Search( this, "DataSourceDefinitions", dataProviderName );

                  if (!IsReportBlock)
                  {
                     searcher.Search(this, "DataSourceDefinitions", dataSource.PrimaryContextType);
                     searcher.Search(this, "DataSourceDefinitions", dataSource.SecondaryContextType);

                     if (dataSource.ContextDescriptor.SelectedContextTypes != null)
                     {
                        foreach (DataContextType contextType in dataSource.ContextDescriptor.SelectedContextTypes)
                        {
                           searcher.Search(this, "DataSourceDefinitions", contextType);
                        }
                     }
                  }
                  else if (dataSource == _dataSourceDefinitions.ContextController)
                  {
                     searcher.Search(this, "DataSourceDefinitions", dataSource.PrimaryContextType);

                     if (dataSource.ContextDescriptor.ParentSelectedContextTypes != null)
                     {
                        foreach (DataContextType contextType in dataSource.ContextDescriptor.ParentSelectedContextTypes)
                        {
                           searcher.Search(this, "DataSourceDefinitions", contextType);
                        }
                     }
                  }
               }
               else if (provider != "Internal")
               {
                  searcher.Search( this, "DataSourceDefinitions", dataSource.Name );
                  searcher.Search( this, "DataSourceDefinitions", dataSource.ConnectionProperties.ConnectString.Expression );
               }

               searcher.TryRemoveResultContextValue( "DataSourceName" );
               searcher.TryRemoveResultContextValue("CollectionItemName");
            }
         }

         foreach( DesignDataSetDefn dataset in DataSetDefinitions )
         {
            dataset.PerformSearch( this, searcher );
         }

         if( LocalStyles != null && LocalStyles.Count > 0 )
         {
            foreach( string styleName in LocalStyles.Keys )
            {
               searcher.Search( this, "LocalStyles", styleName );
               SearchLocalStyle( LocalStyles[styleName], searcher );
            }
         }

         foreach( DesignEmbeddedImage image in EmbeddedImages )
         {
            if( image.IsPopulated )
            {
               searcher.Search( this, "EmbeddedImages", image.Name );
            }
         }

         foreach (DesignEmbeddedValueList list in EmbeddedValueLists)
         {
            if (list.IsPopulated)
            {
               list.PerformSearch( this, searcher );
            }
         }

         foreach( DesignCodeModule module in ModulesClasses.CodeModules )
         {
            searcher.Search( this, "ModulesClasses", module.CodeModule );
         }

         foreach( DesignReportClass reportClass in ModulesClasses.ReportClasses )
         {
            searcher.Search( this, "ModulesClasses", reportClass.InstanceName );
         }

         foreach (DesignReportParameter designReportParameter in DesignReportParameters.Items)
         {
            designReportParameter.PerformSearch( this, searcher );
         }

         foreach (DesignReportSettingDefinition designReportSettingDefinition in ReportSettingDefinitions.Values)
         {
            designReportSettingDefinition.PerformSearch( this, searcher );
         }

         foreach (DcpReportDefinitions.ReportTranslation trans in Translations)
         {
            if (trans.Translations != null && trans.Translations.Count > 0)
            {
               searcher.Search( this, "Translations", trans.Locale );

               foreach (string translatedText in trans.Translations.Values)
               {
                  searcher.Search( this, "Translations", translatedText );
               }
            }
         }

         searcher.Search( this, "DataElementName", DataElementName );
         searcher.Search( this, "DataElementStyle", DataElementStyle );
         searcher.Search( this, "SettingAndParameterMode", SettingAndParameterMode );

         // Block-only and report-only properties are searched here, matching the properties
         // RemoveInappropriateProperties leaves visible for each kind.
         if (IsReportBlock)
         {
            if (BlockImage != null)
            {
               searcher.Search( this, "BlockImage", BlockImage.EntityDisplayName );
            }

            searcher.Search(this, "BlockContextType", BlockContextType);

            if (ContextTypesDescriptor != null)
            {
               foreach (DataContextType contextType in AllowedParentContextTypes)
               {
                  searcher.Search(this, "AllowedParentContextTypes", contextType);
               }
            }

            foreach (DcpReportDefinitions.ReportBlockCategory category in BlockCategories)
            {
               searcher.Search(this, "BlockCategories", category.EntityDisplayName);
            }

            searcher.Search(this, "TargetRegion", TargetRegion);
            searcher.Search(this, "BlockType", BlockType);

            searcher.Search(this, "BlockWidth", BlockWidth);
            searcher.Search(this, "BlockHeight", BlockHeight);
         }
         else
         {
            if (Image != null)
            {
               searcher.Search( this, "Image", Image.EntityDisplayName );
            }

            if (ContextTypesDescriptor != null)
            {
               foreach (DataContextType contextType in AllowedContextTypes)
               {
                  searcher.Search(this, "AllowedContextTypes", contextType);
               }
            }

            if (PrimaryContextType != DataContextType.None)
            {
               searcher.Search(this, "PrimaryContextType", PrimaryContextType);
            }

            if (SecondaryContextType != DataContextType.None)
            {
               searcher.Search(this, "SecondaryContextType", SecondaryContextType);
            }

            foreach( DcpReportDefinitions.ReportDefinitionCategory reportCategory in ReportCategories )
            {
               searcher.Search( this, "ReportCategories", reportCategory.EntityDisplayName );
            }

            // Only settings objects that are not empty and can be edited are searched, and inside
            // them only initialised settings in groups that have any.
            foreach( Helper.Settings.ReportDefinitionSettings settingGroup in Settings.Values )
            {
               if (!settingGroup.IsEmpty && settingGroup.CanEdit)
               {
                  foreach (Helper.Settings.ReportDefinitionSettingGroup group in settingGroup.Groups)
                  {
                     if (group.HasInitialisedSettings)
                     {
                        foreach (Helper.Settings.ReportDefinitionSetting setting in group.Settings)
                        {
                           if (setting.IsInitialised)
                           {
                              searcher.Search(this, "Settings", setting.Value);
                           }
                        }
                     }
                  }
               }
            }

            searcher.Search( this, "DiscardTextActivePreviewChanges", DiscardTextActivePreviewChanges );
            searcher.Search( this, "DoNotOverwrite", DoNotOverwrite );

            // The prerequisite command is searched by the name of the first available command
            // whose id matches.
            List<LormeNix.Reporting.ReportEngine.DataCollation.ProcessingCommand> processingCommands = GetAvailableProcessingCommands();

            if (processingCommands != null)
            {
               foreach (LormeNix.Reporting.ReportEngine.DataCollation.ProcessingCommand processingCommand in processingCommands)
               {
                  if (processingCommand.Id == PrerequisiteCommand.CommandId)
                  {
                     searcher.Search(this, "PrerequisiteCommand", processingCommand.Name);
                     break;
                  }
               }
            }

            searcher.Search( this, "DataTransform", DataTransform );
            searcher.Search(this, "DefaultXmlFileExtension", DefaultXmlFileExtension);
            searcher.Search( this, "SuppressReportsElement", SuppressReportsElement );

            // IsSecured is searched only when permissions are respected, matching when the grid
            // shows it for a report.
            if( DcpReportingSecurityManager.IsRespectingPermissions )
            {
               searcher.Search( this, "IsSecured", IsSecured );
            }
         }

         base.PerformSearch( searcher );
      }

      /// <summary>
      /// Searches each style attribute under the LocalStyles path, including every border
      /// expression.
      /// </summary>
      internal void SearchLocalStyle( DesignStyle style, LormeNix.Reporting.DesignerModel.Search.BaseSearcher searcher )
      {
         searcher.Search( this, "LocalStyles", style.FontFamily );
         searcher.Search( this, "LocalStyles", style.FontSize );
         searcher.Search( this, "LocalStyles", style.FontWeight );
         searcher.Search( this, "LocalStyles", style.FontStyle );
         searcher.Search( this, "LocalStyles", style.TextDecoration );
         searcher.Search( this, "LocalStyles", style.TextAlign );
         searcher.Search( this, "LocalStyles", style.VerticalAlign );
         searcher.Search( this, "LocalStyles", style.Color );
         foreach (DesignExpression borderExpression in style.BorderSettings)
         {
            searcher.Search( this, "LocalStyles", borderExpression );
         }
         searcher.Search( this, "LocalStyles", style.PaddingLeft );
         searcher.Search( this, "LocalStyles", style.PaddingRight );
         searcher.Search( this, "LocalStyles", style.PaddingTop );
         searcher.Search( this, "LocalStyles", style.PaddingBottom );
         searcher.Search( this, "LocalStyles", style.LineHeight );
         searcher.Search( this, "LocalStyles", style.BackgroundColor );
         searcher.Search( this, "LocalStyles", style.BackgroundGradientType );
         searcher.Search( this, "LocalStyles", style.BackgroundGradientEndColor );
      }
      #endregion Search

      public void ProcessAnySettingsChanges()
      {
         // Rebuilds the report entity only when shared settings were refreshed since the last
         // rebuild.
         if( SettingsDataModified )
         {
            UpdateReportDefinitionEntity();
         }
      }

      public Dictionary<Guid, Reporting.ReportEngine.DataProvider.IDataProviderReportSetting> GetDataProviderSettings()
      {
         return DsbDataProviderHelper.GetDataProviderSettings(DcpEntityDataProviderHelper.GetDataProvidersFromReport(_reportEntity));
      }

      /// <summary>
      /// Collects value set names from every distinct design-time connection string of data sources
      /// using the tested provider name. A provider is loaded once for each distinct string, and
      /// one that fails to load is reported to the exception helper and skipped. Names from
      /// different providers are appended in turn, so one name can appear more than once.
      /// </summary>
      public List<string> GetStandardSelectFromValuesNames()
      {
         HashSet<string> visitedDataProvider = new HashSet<string>();
         List<string> valueSetNames = new List<string>();
         foreach (DesignDataSourceDefn dataSource in _dataSourceDefinitions)
         {
            if (dataSource.ConnectionProperties.DataProvider == "LormeNix")
            {
               // A connection string that evaluates to null at design time is skipped.
               object value = dataSource.ConnectionProperties.ConnectString.DesignTimeEvaluate(false);
               if (value != null)
               {
                  string connectionString = value.ToString();
                  if (visitedDataProvider.Add(connectionString))
                  {
                     Reporting.ReportEngine.DataProvider.IOutputDataProvider dataProvider;

                     try
                     {
                        dataProvider= Reporting.ReportEngine.DataProvider.DataProviderHelper.LoadDataProvider(value.ToString());
                     }
                     catch (Exception ex)
                     {
                        dataProvider = null;
                        Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                     }

                     Reporting.ReportEngine.DataProvider.IReportSettingsHelper settingsHelper = dataProvider as Reporting.ReportEngine.DataProvider.IReportSettingsHelper;
                     if (settingsHelper != null)
                     {
                        List<string> names = settingsHelper.SelectFromValuesSetsNames;
                        if (names != null)
                        {
                           valueSetNames.AddRange(names);
                        }
                     }
                  }
               }
            }
         }

         return valueSetNames;
      }

      /// <summary>
      /// Groups selection lists under the data source name. Value set names from a settings helper
      /// become lists with an empty Guid id and the Custom value type, and lists from a selection
      /// list provider are added after them. When two data sources share one connection string,
      /// only the first one gets an entry.
      /// </summary>
      public Dictionary<string, List<Reporting.ReportEngine.DataProvider.IExternalSelectionList>> GetStandardSelectionLists()
      {
         HashSet<string> visitedDataProvider = new HashSet<string>();
         Dictionary<string, List<Reporting.ReportEngine.DataProvider.IExternalSelectionList>> valueSetNames = new Dictionary<string, List<Reporting.ReportEngine.DataProvider.IExternalSelectionList>>();
         foreach (DesignDataSourceDefn dataSource in _dataSourceDefinitions)
         {
            if (dataSource.ConnectionProperties.DataProvider == "LormeNix")
            {
               object value = dataSource.ConnectionProperties.ConnectString.DesignTimeEvaluate(false);
               if (value != null)
               {
                  string connectionString = value.ToString();
                  if (visitedDataProvider.Add(connectionString))
                  {
                     Reporting.ReportEngine.DataProvider.IOutputDataProvider dataProvider;

                     try
                     {
                        dataProvider = Reporting.ReportEngine.DataProvider.DataProviderHelper.LoadDataProvider(value.ToString());
                     }
                     catch (Exception ex)
                     {
                        dataProvider = null;
                        Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                     }

                     Reporting.ReportEngine.DataProvider.IReportSettingsHelper settingsHelper = dataProvider as Reporting.ReportEngine.DataProvider.IReportSettingsHelper;
                     if (settingsHelper != null)
                     {
                        List<string> names = settingsHelper.SelectFromValuesSetsNames;
                        if (names != null)
                        {
                           valueSetNames.Add(dataSource.Name, new List<Reporting.ReportEngine.DataProvider.IExternalSelectionList>());
                           foreach (var selectionName in names)
                           {
                              // The empty Guid id is what later routes GetStandardSelectFromValues
                              // back to the settings helper for this list.
                              valueSetNames[dataSource.Name].Add(new Reporting.ReportEngine.DataProvider.BaseExternalSelectionList(
                                    Guid.Empty, selectionName, Reporting.ReportEngine.DataProvider.ExternalListValueType.Custom));
                           }
                        }
                     }

                     Reporting.ReportEngine.DataProvider.IExternalSelectionListProvider selectionProvider = dataProvider as Reporting.ReportEngine.DataProvider.IExternalSelectionListProvider;
                     if (selectionProvider != null)
                     {
                        IList<Reporting.ReportEngine.DataProvider.IExternalSelectionList> lists = selectionProvider.GetSelectionLists();
                        if (lists != null)
                        {
                           if (!valueSetNames.ContainsKey(dataSource.Name))
                           {
                              valueSetNames.Add(dataSource.Name, new List<Reporting.ReportEngine.DataProvider.IExternalSelectionList>());
                           }

                           foreach (var selectionList in lists)
                           {
                              valueSetNames[dataSource.Name].Add(selectionList);
                           }
                        }
                     }
                  }
               }
            }
         }

         return valueSetNames;
      }

      /// <summary>
      /// Merges the processing commands of every context manager found in the parsed report; the
      /// result is never null and is empty when no manager returns commands.
      /// </summary>
      public List<Reporting.ReportEngine.DataCollation.ProcessingCommand> GetAvailableProcessingCommands()
      {
         Dictionary<string, Reporting.ReportEngine.DataProvider.IContextManager> contextManagers = new Dictionary<string, Reporting.ReportEngine.DataProvider.IContextManager>();
         DsbDataProviderHelper.GetContextManagersMapFromReport(_rdlReport, contextManagers);

         List<LormeNix.Reporting.ReportEngine.DataCollation.ProcessingCommand> commands = new List<Reporting.ReportEngine.DataCollation.ProcessingCommand>();

         foreach (KeyValuePair<string, Reporting.ReportEngine.DataProvider.IContextManager> pair in contextManagers)
         {
            var managerCommands = pair.Value.GetProcessingCommands();
            if (managerCommands != null)
            {
               commands.AddRange(managerCommands);
            }
         }

         return commands;
      }

      /// <summary>
      /// Returns the first non-empty value set with this name from the data sources using the
      /// tested provider name, loading a provider again for each data source; when none matches, a
      /// new empty dictionary is returned.
      /// </summary>
      public Reporting.ReportEngine.DataProvider.SettingSelectFromValuesDictionary GetStandardSelectFromValues( string valueSetName )
      {
         foreach (DesignDataSourceDefn dataSource in _dataSourceDefinitions)
         {
            if (dataSource.ConnectionProperties.DataProvider == "LormeNix")
            {
               object value = dataSource.ConnectionProperties.ConnectString.DesignTimeEvaluate(false);
               if (value != null)
               {
                  Reporting.ReportEngine.DataProvider.IOutputDataProvider dataProvider;

                  try
                  {
                     dataProvider = Reporting.ReportEngine.DataProvider.DataProviderHelper.LoadDataProvider(value.ToString());
                  }
                  catch (Exception ex)
                  {
                     dataProvider = null;
                     Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                  }

                  Reporting.ReportEngine.DataProvider.IReportSettingsHelper settingsHelper = dataProvider as Reporting.ReportEngine.DataProvider.IReportSettingsHelper;
                  if (settingsHelper != null)
                  {
                     List<string> names = settingsHelper.SelectFromValuesSetsNames;
                     if (names != null && names.Contains(valueSetName))
                     {
                        Reporting.ReportEngine.DataProvider.SettingSelectFromValuesDictionary result =  settingsHelper.GetSelectFromValuesSet(valueSetName);
                        if (result != null && result.Count > 0)
                        {
                           return result;
                        }
                     }
                  }
               }
            }
         }

         return new Reporting.ReportEngine.DataProvider.SettingSelectFromValuesDictionary();
      }

      public Dictionary<string, Reporting.ReportEngine.DataProvider.ExternalSelectionListValue>
         GetStandardSelectFromValues( string dataSourceName,
                                      Reporting.ReportEngine.DataProvider.IExternalSelectionList selectionList,
                                      string configurationString )
      {
         // Keys the returned entries by the original key, not the value.
         return GetStandardSelectFromValues(dataSourceName, selectionList, configurationString, false);
      }

      public Dictionary<string, Reporting.ReportEngine.DataProvider.ExternalSelectionListValue>
         GetStandardSelectFromValues(string dataSourceName,
                                     Reporting.ReportEngine.DataProvider.IExternalSelectionList selectionList,
                                     string configurationString, bool useValueAsKey)
      {
         Reporting.ReportEngine.DataProvider.IOutputDataProvider dataProvider;
         if (TryLoadDesignTimeDataProvider(dataSourceName, out dataProvider) )
         {
            // An empty Guid id marks a list built from a settings helper name, as in
            // GetStandardSelectionLists; any other id is asked for from the selection list
            // provider together with the configuration string.
            if (selectionList.Id == Guid.Empty)
            {
               return GetSettingsHelperSelectFromValues( selectionList, dataProvider, useValueAsKey );
            }
            else // check IExternalSelectionListProvider is supported
            {
               Reporting.ReportEngine.DataProvider.IExternalSelectionListProvider provider = dataProvider as Reporting.ReportEngine.DataProvider.IExternalSelectionListProvider;
               if (provider != null)
               {
                  Dictionary<string, Reporting.ReportEngine.DataProvider.ExternalSelectionListValue> result = provider.GetValues(selectionList.Id, configurationString );
                  if (result != null)
                  {
                     return result;
                  }
               }
            }
         }

         // A data source that cannot be found or loaded, a provider without the needed interface,
         // or a null result all give a new empty dictionary.
         return new Dictionary<string, Reporting.ReportEngine.DataProvider.ExternalSelectionListValue>();
      }

      /// <summary>
      /// True only when the data source's provider loads and is not null and implements the
      /// configurable provider interface; otherwise the out value is null.
      /// </summary>
      public bool TryGetConfigurableSelectionListProvider(string dataSourceName, out Reporting.ReportEngine.DataProvider.IConfigurableExternalSelectionListProvider configurableListProvider)
      {
         Reporting.ReportEngine.DataProvider.IOutputDataProvider dataProvider;
         if (TryLoadDesignTimeDataProvider(dataSourceName, out dataProvider))
         {
            if (dataProvider != null)
            {
               configurableListProvider = dataProvider as Reporting.ReportEngine.DataProvider.IConfigurableExternalSelectionListProvider;
               return configurableListProvider != null;
            }
         }

         configurableListProvider = null;
         return false;
      }

      /// <summary>
      /// Matches the list by display name against the provider's value set names. The returned
      /// dictionary is always keyed by the set's original key, and the first argument of each value
      /// is either that key or the value. Example: pair ("1", "Red") gives
      /// ExternalSelectionListValue("Red", "1", "Red") with useValueAsKey, or ("1", "1", "Red")
      /// without.
      /// </summary>
      private Dictionary<string, Reporting.ReportEngine.DataProvider.ExternalSelectionListValue>
         GetSettingsHelperSelectFromValues( Reporting.ReportEngine.DataProvider.IExternalSelectionList selectionList,
                                            Reporting.ReportEngine.DataProvider.IOutputDataProvider dataProvider, 
                                            bool useValueAsKey )
      {
         Reporting.ReportEngine.DataProvider.IReportSettingsHelper settingsHelper = dataProvider as Reporting.ReportEngine.DataProvider.IReportSettingsHelper;
         if (settingsHelper != null) // if does not support then return empty string
         {
            List<string> names = settingsHelper.SelectFromValuesSetsNames;
            if (names != null && names.Contains(selectionList.DisplayName))
            {
               Reporting.ReportEngine.DataProvider.SettingSelectFromValuesDictionary result = settingsHelper.GetSelectFromValuesSet(selectionList.DisplayName);
               if (result != null && result.Count > 0)
               {
                  Dictionary<string, Reporting.ReportEngine.DataProvider.ExternalSelectionListValue> selectionListValues =
                     new Dictionary<string, Reporting.ReportEngine.DataProvider.ExternalSelectionListValue>();
                  foreach (KeyValuePair<string, string> pair in result)
                  {
                     string key = null;
                     if( useValueAsKey )
                     {
                        if( pair.Value != null )
                        {
                           key = pair.Value;
                        }
                        else if( !DsbValuePersistenceHelper.TryObjectToString( pair.Value, selectionList.ValueType.GetTypeCode(), out key ) )
                        {
                           key = pair.Value.ToString();
                        }
                     }
                     else
                     {
                        key = pair.Key;
                     }
                     selectionListValues.Add(pair.Key, new Reporting.ReportEngine.DataProvider.ExternalSelectionListValue(key, pair.Key, pair.Value));
                  }

                  return selectionListValues;
               }
            }
         }

         return new Dictionary<string,Reporting.ReportEngine.DataProvider.ExternalSelectionListValue>();
      }

      /// <summary>
      /// Returns false when the name is not found, the connection string evaluates to null, or
      /// loading throws, which is reported to the exception helper. A successful load returns true
      /// even if the loaded provider is null.
      /// </summary>
      private bool TryLoadDesignTimeDataProvider( string dataSourceName, out Reporting.ReportEngine.DataProvider.IOutputDataProvider dataProvider )
      {
         //if it's an embedded data source, we need to get the data provider from the data source definition.
         DesignDataSourceDefn dataSourceDefn;

         if (_dataSourceDefinitions.TryGetNamedDataSource(dataSourceName, out dataSourceDefn))
         {
            object value = dataSourceDefn.ConnectionProperties.ConnectString.DesignTimeEvaluate(false);
            if (value != null)
            {
               try
               {
                  dataProvider = Reporting.ReportEngine.DataProvider.DataProviderHelper.LoadDataProvider(value.ToString());
                  return true;
               }
               catch (Exception ex)
               {
                  dataProvider = null;
                  Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                  return false;
               }
            }
         }

         dataProvider = null;
         return false;
      }

      /// <summary>
      /// A data region, data set or grouping gives its name; any other object gives null, and
      /// callers skip null or empty names.
      /// </summary>
      private string DefineScopeName( object scope )
      {
         string scopeName = null;

         DesignDataRegion dataRegion = scope as DesignDataRegion;
         if( dataRegion != null )
         {
            scopeName = dataRegion.Name;
         }
         else
         {
            DesignDataSetDefn dataSet = scope as DesignDataSetDefn;
            if( dataSet != null )
            {
               scopeName = dataSet.Name;
            }
            else
            {
               DesignGrouping grouping = scope as DesignGrouping;
               if( grouping != null )
               {
                  scopeName = grouping.Name;
               }
            }
         }

         return scopeName;
      }

      /// <summary>
      /// Registers the scope under its name with its link, once only; a name already present or
      /// empty is ignored.
      /// </summary>
      public void AddAggregateScope( BaseDesignItem scope )
      {
         string scopeName = DefineScopeName(scope);
         ReportDefn reportDef = GetOwnerReport();
         if( (!String.IsNullOrEmpty( scopeName )) && (!reportDef.LUAggrScope.Contains( scopeName )) )
         {
            reportDef.LUAggrScope.Add( scopeName, scope.Link );
         }
      }

      public void RemoveAggregateScope( string scopeName )
      {
         ReportDefn reportDef = GetOwnerReport();
         if ((!String.IsNullOrEmpty(scopeName)) && (reportDef.LUAggrScope.Contains(scopeName)))
         {
            reportDef.LUAggrScope.Remove(scopeName);
         }
      }

      /// <summary>
      /// Does nothing unless both names are non-empty. The old name is removed, the new scope is
      /// registered, and textbox expressions that name the old scope are rewritten to the new one.
      /// </summary>
      public void ReplaceAggregateScope( string oldScopeName, BaseDesignItem newScope )
      {
         string newScopeName = DefineScopeName( newScope );

         if (!String.IsNullOrEmpty( oldScopeName ) && !String.IsNullOrEmpty( newScopeName ))
         {
            RemoveAggregateScope( oldScopeName );
            AddAggregateScope( newScope );
            ProcessScopeChange( oldScopeName, newScopeName );
         }
      }

      /// <summary>
      /// Re-keys an existing report item under the new name; nothing happens when either name is
      /// empty or the old name is not registered.
      /// </summary>
      public void ReplaceReportItemName( string oldReportItemName, string newReportItemName )
      {
         ReportDefn reportDef = GetOwnerReport();
         if (!String.IsNullOrEmpty(newReportItemName) && !String.IsNullOrEmpty(oldReportItemName)
            && reportDef.LUReportItems.Contains( oldReportItemName ))
         {
            ReportItem reportItem = reportDef.LUReportItems[oldReportItemName] as ReportItem;
            reportDef.LUReportItems.Remove( oldReportItemName );
            reportDef.LUReportItems.Add( newReportItemName, reportItem );
         }
      }

      public void RemoveReportItemName( string reportItemName )
      {
         ReportDefn reportDef = GetOwnerReport();
         if (!String.IsNullOrEmpty(reportItemName)
            && reportDef.LUReportItems.Contains( reportItemName ))
         {
            reportDef.LUReportItems.Remove( reportItemName );
         }
      }

      /// <summary>
      /// To be invoked after any selection changes have caused for DesignReportParameters to be updated with a new collection.
      /// Gives us an opportunity to recalculate our list of valid context types, by adding up the Context types of all the parameters
      /// and all the datasets/datasources.
      /// </summary>
      public void InitialiseSupportedContextTypes()
      {
         bool isDummy = DataSourceDefinitions.ContextController is Helpers.DummyContextController;
         Helpers.IDesignContextController context = DataSourceDefinitions.ContextController;

         if (!IsReportBlock)
         {
            if (!DcpReportSchemaDefinition.AreEqual(context.PrimaryContextType, _reportEntity.PrimaryRequiredDataContextType))
            {
               context.PrimaryContextType = _reportEntity.PrimaryRequiredDataContextType;
            }

            if (!DcpReportSchemaDefinition.AreEqual(context.SecondaryContextType, _reportEntity.SecondaryRequiredDataContextType))
            {
               context.SecondaryContextType = _reportEntity.SecondaryRequiredDataContextType;
            }

            if (!isDummy)
            {
               List<DataContextType> allowedList = new List<DataContextType>();
               allowedList.AddRange(DataContextHelper.DefineAllowedContextTypes(_reportEntity.MultiContext));

               context.ContextDescriptor.SelectedContextTypes = allowedList;
            }
         }
         else
         {
            if (!DcpReportSchemaDefinition.AreEqual(context.PrimaryContextType, _reportBlockEntity.RequiredDataContext))
            {
               context.PrimaryContextType = _reportBlockEntity.RequiredDataContext;
            }

            if (!DcpReportSchemaDefinition.AreEqual(context.SecondaryContextType, null))
            {
               context.SecondaryContextType = null;
            }

            if (!isDummy)
            {
               List<DataContextType> allowedParentList = new List<DataContextType>();
               allowedParentList.AddRange(_rdlReport.ReportDefinition.ExSections.ParentRequiredContextTypes);

               context.ContextDescriptor.ParentSelectedContextTypes = allowedParentList;
            }
         }

         UpdateSupportedContextTypes();
      }

      // This is called after a data source/set change/addition/removal that may
      // change the CONTEXT settings available.
      public void UpdateSupportedContextTypes()
      {
         // While this flag is true, the Primary, Block and Secondary context setters return
         // without doing anything; it is cleared before the deferred primary notification is
         // raised.
         _updatingSupportedContext = true;

         bool primChanged = false;
         DataContextType oldPrimaryContext = PrimaryContextType;
         // A block's secondary stays None, so only a full report has its secondary tested against
         // the refreshed supported types.
         DataContextType oldSecondaryContext = DataContextType.None;

         if (!IsReportBlock)
         {
            oldSecondaryContext = SecondaryContextType;
         }

         // Previous values are captured before the controller refreshes its supported types, so
         // they can be tested against the new set.
         DataSourceDefinitions.ContextController.RefreshSupportedContextTypes();

         if ((oldPrimaryContext != DataContextType.None) && (!BusinessManagers.Helpers.ContextTypesDescriptor.IsContextTypeSupported(ContextTypesDescriptor, oldPrimaryContext)))
         {
            if( IsReportBlock )
            {
               BlockContextType = DataContextType.Command;
               primChanged = true;
            }
            else
            {
               PrimaryContextType = DataContextType.Command;
               primChanged = true;
            }
         }

         if ((oldSecondaryContext != DataContextType.None) && (!BusinessManagers.Helpers.ContextTypesDescriptor.IsContextTypeSupported(ContextTypesDescriptor, oldSecondaryContext)))
         {
            SecondaryContextType = DataContextType.Command;
         }

         // The allowed-list notification matches the kind of document: parent types for a block,
         // own types for a full report.
         if (IsReportBlock)
         {
            OnPropertyChanged("AllowedParentContextTypes");
         }
         else
         {
            OnPropertyChanged("AllowedContextTypes");
         }

         OnPropertyChanged("ContextTypesDescriptor");

         _updatingSupportedContext = false;

         if( primChanged )
         {
            if( IsReportBlock )
            {
               OnPropertyChanged("BlockContextType");
            }
            else
            {
               OnPropertyChanged("PrimaryContextType");
            }
         }
      }

      /// <summary>
      /// A null or empty list clears the selection; any other list is copied in. A list with a
      /// single entry becomes the primary context type. With more entries, a primary that is not
      /// selectable sets the entity's primary, not the controller's, to Command. The reference
      /// comparison means passing the descriptor's own list does nothing.
      /// </summary>
      public void UpdateAllowedPrimaryContextTypes( IList<DataContextType> contextTypes )
      {
         if( contextTypes != ContextTypesDescriptor.SelectedContextTypes )
         {
            if (contextTypes != null && contextTypes.Count > 0)
            {
               bool primChanged = false;

               ContextTypesDescriptor.SelectedContextTypes = new List<DataContextType>(contextTypes);

               if (ContextTypesDescriptor.SelectedContextTypes.Count == 1)
               {
                  primChanged = true;
                  PrimaryContextType = ContextTypesDescriptor.SelectedContextTypes[0];
               }
               else if (!BusinessManagers.Helpers.ContextTypesDescriptor.IsContextTypeSelectable(ContextTypesDescriptor, PrimaryContextType))
               {
                  _reportEntity.PrimaryRequiredDataContextType = DataContextType.Command;
               }

               OnPropertyChanged("AllowedContextTypes");
               OnPropertyChanged("ContextTypesDescriptor");

               if (primChanged)
               {
                  OnPropertyChanged("PrimaryContextType");
               }
            }
            else
            {
               ContextTypesDescriptor.SelectedContextTypes = new List<DataContextType>();

               OnPropertyChanged("AllowedContextTypes");
               OnPropertyChanged("ContextTypesDescriptor");
               OnPropertyChanged("PrimaryContextType");
            }
         }
      }

      /// <summary>
      /// A null list becomes an empty one; the given list is copied, so later changes to it do not
      /// reach the descriptor.
      /// </summary>
      public void UpdateAllowedParentContextTypes( IList<DataContextType> contextTypes )
      {
         List<DataContextType> parentTypes = new List<DataContextType>();
         if( contextTypes != null )
         {
            parentTypes = new List<DataContextType>(contextTypes);
         }
         ContextTypesDescriptor.ParentSelectedContextTypes = parentTypes;

         OnPropertyChanged("AllowedParentContextTypes");
      }
      #endregion

      #region Event Handlers

      /// <summary>
      /// Mirrors name and description changes into the parsed report and re-raises them. Any
      /// property change on the entity, these two or any other, marks the document modified.
      /// </summary>
      private void OnReportEntityPropertyChanged( object sender, PropertyChangedEventArgs e )
      {
         if( _reportEntity != null )
         {
            switch( e.PropertyName )
            {
               case "Name":
                  _rdlReport.Name = _reportEntity.Name;
                  OnPropertyChanged( "Name" );
                  break;
               case "Description":
                  _rdlReport.Description = _reportEntity.Description;
                  OnPropertyChanged( "Description" );
                  break;
            }

            IsModified = true;
         }
      }

      /// <summary>
      /// Turns the block's height notification into a BodyHeight notification on the first page's
      /// body.
      /// </summary>
      private void OnBlockBodyChanged( object sender, PropertyChangedEventArgs args )
      {
         if (args.PropertyName == "BlockHeight")
         {
            if (_designReportPages != null && _designReportPages.Count > 0)
            {
               _designReportPages[0].Body.OnPropertyChanged("BodyHeight");
            }
         }
      }

      /// <summary>
      /// Turns the block's width notification into a PageWidth notification on the first page.
      /// </summary>
      private void OnBlockPageChanged(object sender, PropertyChangedEventArgs args)
      {
         if (args.PropertyName == "BlockWidth" && _designReportPages != null && _designReportPages.Count > 0)
         {
            _designReportPages[0].OnPropertyChanged("PageWidth");     
         }
      }
      #endregion

      #region Internal Methods

      /// <summary>
      /// Passes the data set change to the header, body and footer items of every page.
      /// </summary>
      internal void ProcessDataSetChange( DesignDataSetDefn originalDataSet, DesignDataSetDefn newDataSet )
      {
         foreach( DesignReportPage page in _designReportPages )
         {
            page.PageHeader.DesignItems.ProcessDataSetChange( originalDataSet, newDataSet );
            page.Body.DesignItems.ProcessDataSetChange( originalDataSet, newDataSet );
            page.PageFooter.DesignItems.ProcessDataSetChange( originalDataSet, newDataSet );
         }
      }

      /// <summary>
      /// Rewrites scope references across all pages as one undoable change when recording is
      /// active; the change context is released in the finally block even if rewriting throws.
      /// Nothing happens when either name is empty.
      /// </summary>
      internal void ProcessScopeChange( string oldScope, string newScope )
      {

         if (!String.IsNullOrEmpty( oldScope ) && !String.IsNullOrEmpty( newScope ))
         {
            Helpers.IDocumentChangeContext change = null;
            try
            {
               if (_undoRedoManager.IsRecording)
               {
                  change = _undoRedoManager.RecordChange(String.Empty, null, true);
               }

               Dictionary<string, string> oldSymbols = new Dictionary<string, string>();
               oldSymbols.Add( oldScope, newScope );

               foreach (DesignReportPage page in _designReportPages)
               {
                  UpdateScopeReferences( oldSymbols, page.PageHeader.VisualChildren, change );
                  UpdateScopeReferences( oldSymbols, page.Body.VisualChildren, change );
                  UpdateScopeReferences( oldSymbols, page.PageFooter.VisualChildren, change );
               }
            }
            finally
            {
               Reporting.SystemHelper.BaseDisposable.Release( ref change );
            }
         }
      }

      /// <summary>
      /// Walks the item tree depth first. Only textboxes whose value is not constant are rewritten,
      /// and only when remapping alters the expression. The change source is registered before the
      /// new expression is assigned. Children of every item, textbox or not, are visited.
      /// </summary>
      private void UpdateScopeReferences( Dictionary<string, string> symbolMapping,
                                          List<VisualDesignItem> items,
                                          Helpers.IDocumentChangeContext change )
      {
         if( items != null )
         {
            foreach( VisualDesignItem item in items )
            {
               DesignTextbox textbox = item as DesignTextbox;
               if( textbox != null )
               {
                  if( !textbox.Value.IsConstantExpression() )
                  {
                     string original = textbox.Value.Expression;
                     string updated = ExpressionHelper.RemapSymbols( original, symbolMapping, null, null, null, null );

                     if( original != updated )
                     {
                        if( change != null )
                        {
                           change.AddChangeSource( textbox.Value );
                        }
                        textbox.Value.Expression = updated;
                     }
                  }
               }

               UpdateScopeReferences( symbolMapping, item.VisualChildren, change );
            }
         }
      }
      
      /// <summary>
      /// A null new list means the list was removed; otherwise it was renamed. Parameters, setting
      /// definitions and page items that refer to the old name get the new one, and on removal
      /// their source types are reset. Example: a parameter whose valid values use the removed list
      /// gets an empty list name and ValueSourceType None. A list renamed to its own name returns
      /// at once.
      /// </summary>
      internal void ProcessEmbeddedValueListChange( DesignEmbeddedValueList originalList, DesignEmbeddedValueList newList )
      {
         string newName = newList == null ? String.Empty : newList.Name;
         if (String.CompareOrdinal(originalList.Name, newName) == 0)
         {
            return;
         }

         Helpers.IDocumentChangeContext change = null;
         try
         {
            if (UndoRedo.IsRecording)
            {
               change = UndoRedo.RecordChange(String.Empty, null, true);
            }

            if (change != null)
            {
               change.AddChangeSource(_designReportParameters);
            }

            foreach (DesignReportParameter reportParam in _designReportParameters.Items)
            {
               if (reportParam.ValidValues.EmbeddedListName == originalList.Name)
               {
                  reportParam.ValidValues.EmbeddedListName = newName;
                  if (newList == null)
                  {
                     reportParam.ValidValues.ValuesSourceType = ValueSourceType.None;
                  }
               }

               if (reportParam.DefaultValue.EmbeddedListName == originalList.Name)
               {
                  reportParam.DefaultValue.EmbeddedListName = newName;
                  if (newList == null)
                  {
                     reportParam.DefaultValue.ValueSourceType = ValueSourceType.None;
                     reportParam.DefaultValue.EmbeddedListValueName = String.Empty;
                  }
               }
            }

            if (change != null)
            {
               // Setting definitions are registered through a memento of their collection before
               // any of them is changed.
               change.AddMementoChangeSource(ReportSettingDefinitions.DesignParent, ReportSettingDefinitions);
            }

            foreach (DesignReportSettingDefinition settingDef in ReportSettingDefinitions.Values)
            {
               if (settingDef.UseEmbeddedSelectFromValues && settingDef.EmbeddedSelectFromValuesName == originalList.Name)
               {
                  settingDef.EmbeddedSelectFromValuesName = newName;
                  if (newList == null)
                  {
                     settingDef.UseEmbeddedSelectFromValues = false;
                  }
               }
            }

            foreach (DesignReportPage page in _designReportPages)
            {
               page.PageHeader.DesignItems.ProcessEmbeddedValueListChange(originalList, newList);
               page.Body.DesignItems.ProcessEmbeddedValueListChange(originalList, newList);
               page.PageFooter.DesignItems.ProcessEmbeddedValueListChange(originalList, newList);
            }
         }
         finally
         {
            Reporting.SystemHelper.BaseDisposable.Release( ref change );
         }
      }
      #endregion

      #region Private Methods

      /// <summary>
      /// Lets other design objects raise a property change on the report through the base
      /// notification method.
      /// </summary>
      internal void NotifyPropertyChanged( string propertyName )
      {
         OnPropertyChanged( propertyName );
      }

      // Update our page size if the size of an object on a page changes.
      internal void RefreshPageLayout()
      {
         foreach( DesignReportPage page in DesignReportPages )
         {
            page.OnCascadePropertyChanged( "CanvasWidth" );
         }
      }

      /// <summary>
      /// Orders translations by locale with an ordinal comparison; nulls sort after all non-null
      /// entries. The single instance is created on first use.
      /// </summary>
      internal class CompareByLocale : IComparer<DcpReportDefinitions.ReportTranslation>
      {
         private static CompareByLocale _instance =  null;

         private CompareByLocale()
         {
         }

         internal static CompareByLocale Instance
         {
            get
            {
               if (_instance == null)
               {
                  _instance = new CompareByLocale();
               }
               return _instance;
            }
         }

         public int Compare(DcpReportDefinitions.ReportTranslation lhs, DcpReportDefinitions.ReportTranslation rhs )
         {
            if (lhs == null && rhs == null) return 0;
            if (rhs == null) return -1;
            if (lhs == null) return 1;
            return String.CompareOrdinal(lhs.Locale, rhs.Locale);
         }
      }

      /// <summary>
      /// Translation list kept sorted by locale that can also write itself to, and rebuild itself
      /// from, an XML memento.
      /// </summary>
      private class ReportTranslationsCollection : EntityCollection<DcpReportDefinitions.ReportTranslation>,
                                                   Helpers.IDocumentMemento
      {
         private const string _rootXmlTag = "Translation";

         public ReportTranslationsCollection( IEnumerable<DcpReportDefinitions.ReportTranslation> translations )
         {
            if( translations != null )
            {
               AddRange( translations );
            }

            Sort(CompareByLocale.Instance);
         }

         /// <summary>
         /// The object casts make this a reference test, so assigning the collection to itself does
         /// not clear it before it is read.
         /// </summary>
         public void Assign( IEnumerable<DcpReportDefinitions.ReportTranslation> translations )
         {
            if( (Object)translations != (Object)this )
            {
               Clear();
               AddRange( translations );
               Sort(CompareByLocale.Instance);
            }
         }

         /// <summary>
         /// Always writes the root element, even for an empty collection, unlike the settings
         /// dictionary's memento.
         /// </summary>
         public string BuildMemento( object context )
         {
            StringBuilder sb = new StringBuilder();
            using( XmlWriter writer = XmlWriter.Create( sb ) )
            {
               writer.WriteStartElement( _rootXmlTag );
               foreach( var trans in this )
               {
                  trans.SaveToXml( writer );
               }
               writer.WriteEndElement();
            }
            return sb.ToString();
         }

         /// <summary>
         /// Rebuilds the list from the memento's child elements that carry an id. A translation the
         /// manager already knows is cloned before loading, an unknown id starts a new one, and
         /// only translations whose LoadXml succeeds are added. The list is sorted again at the
         /// end.
         /// </summary>
         public void RestoreFromMemento( string memento, Helpers.DocumentUpdateResult result )
         {
            Clear();
            if( !String.IsNullOrWhiteSpace( memento ) )
            {
               XmlNode root = ObservableItem.CreateRDLFragment( memento );
               if( root.LocalName == _rootXmlTag )
               {
                  var translationsManager = ManagerBCMapper.Instance.GetManagerBC
                     <DcpTranslationsManager, DcpReportDefinitions.ReportTranslation>();               

                  foreach( XmlNode node in root.ChildNodes )
                  {
                     var element = node as XmlElement;
                     Guid id = Guid.Empty;
                     if( element != null && Reporting.SystemHelper.XmlDomHelper.GetElementId( element, out id ) )
                     {
                        DcpReportDefinitions.ReportTranslation trans = translationsManager.Get( id, null, false );
                        if( trans == null )
                        {
                           trans = new DcpReportDefinitions.ReportTranslation();
                        }
                        else
                        {
                           trans = trans.Clone() as DcpReportDefinitions.ReportTranslation;
                        }

                        if( trans.LoadXml( node ) )
                        {
                           Add( trans );
                        }
                     }
                  }
               }

               Sort(CompareByLocale.Instance);
            }
         }

         public override string ToString()
         {
            List<string> locales = new List<string>( this.Count );
            foreach( var trans in this )
            {
               locales.Add( trans.Locale );
            }

            return string.Join( ", ", locales );
         }
      }

      /// <summary>
      /// Settings go through the Settings property and so through Assign; a block always gets an
      /// empty sorted dictionary, while a report loads them for the logged-in user and the allowed
      /// owners.
      /// </summary>
      private void LoadSettings( ReportDefn reportDef )
      {
         if( IsReportBlock )
         {
            Settings = new SortedDictionary<DcpSettings.ReportingSettingsOwnerType, Helper.Settings.ReportDefinitionSettings>();
         }
         else
         {
            Settings = Helper.Settings.ReportDefinitionSettingsHelper.GetSettings(
                                                                     BusinessManagers.Helpers.LoggedInUserHelper.UserId,
                                                                     _reportEntity,
                                                                     reportDef,
                                                                     _allowedOwners );
         }
      }

      /// <summary>
      /// The XML declaration is omitted, so WriteStartDocument adds nothing before the Report
      /// element and the result is just the report markup.
      /// </summary>
      internal string BuildTemplate()
      {
         StringBuilder builder = new StringBuilder();

         using( XmlWriter xmlWriter = XmlWriter.Create( builder, new XmlWriterSettings() { OmitXmlDeclaration = true } ) )
         {
            xmlWriter.WriteStartDocument();

            this.ToXml( xmlWriter );

            xmlWriter.WriteEndDocument();
         }

         return builder.ToString();
      }

      /// <summary>
      /// Prunes translation keys against the localizable strings of the parsed template. Example:
      /// strings contain only Title and a translation has Title and Footer, so Footer is removed.
      /// When there are no localizable strings at all, every translation is cleared and the change
      /// is announced even if they were already empty.
      /// </summary>
      private void UpdateTranslations( string template )
      {
         RDLParser parser = new RDLParser( template, IsReportBlock ? _reportBlockEntity.Id : _reportEntity.Id );
         LormeNix.Reporting.ReportEngine.Core.Report tempReport = parser.Parse();

         LocalizableTextDictionary strings = tempReport.ReportDefinition.LocalizableTextDictionary;
         _hasLocalization = strings.Count > 0;

         bool modified = false;

         foreach( DcpReportDefinitions.ReportTranslation trans in _translations )
         {
            if( _hasLocalization )
            {
               List<string> removeKeys = new List<string>();
               foreach( string key in trans.Translations.Keys )
               {
                  if( !strings.ContainsKey( key ) )
                  {
                     removeKeys.Add( key );
                  }
               }

               foreach( string key in removeKeys )
               {
                  modified = true;
                  trans.Translations.Remove( key );
               }
            }
            else
            {
               modified = true;
               trans.Translations.Clear();
            }
         }

         if( modified )
         {
            OnPropertyChanged( "Translations" );
         }
      }

      /// <summary>
      /// A first page whose body height or width is zero or less gets an error logged, with the
      /// severity value this method passes.
      /// </summary>
      private void LogBlockDesignErrors( ReportLog reportLog )
      {
         if (this.DesignReportPages != null && this.DesignReportPages.Count > 0)
         {
            if (this.DesignReportPages[0].Body.BodyHeight.LayoutValue <= 0)
            {
               reportLog.LogError( 8, Res.GetResourceString( "DesignReport_BlockValidation_ZeroBodyHeight" ) );
            }
            if (this.DesignReportPages[0].PageWidth.LayoutValue <= 0)
            {
               reportLog.LogError( 8, Res.GetResourceString( "DesignReport_BlockValidation_ZeroPageWidth" ) );
            }
         }
      }

      /// <summary>
      /// Sets both AccumulatedErrors and MaxErrorLevel.  This is a public overload that uses the Report object,
      /// since otherwise the MaxErrorLevel wouldn't be available.
      /// </summary>
      /// <param name="report"></param>
      public void UpdateDesignReportErrors( Reporting.ReportEngine.Core.Report report )
      {
         AccumulatedErrors = report.Log.GetAccumulatedErrors();
         MaxErrorSeverity = report.Log.MaxSeverity;
      }

      private void UpdateDesignReportErrors( ReportLog reportLog )
      {
         AccumulatedErrors = reportLog.GetAccumulatedErrors();
         MaxErrorSeverity = reportLog.MaxSeverity;
      }
      #endregion

      public event LivePreviewUpdateNeededEventHandler LivePreviewUpdateNeeded = null;
      public delegate void LivePreviewUpdateNeededEventHandler(object sender, EventArgs e );

      /// <summary>
      /// Fires with empty arguments when there is at least one subscriber; IsModified calls this on
      /// every assignment.
      /// </summary>
      public void RaiseLivePreviewUpdateNeeded()
      {
         if( LivePreviewUpdateNeeded != null )
         {
            LivePreviewUpdateNeeded( this, EventArgs.Empty );
         }
      }

      /// <summary>
      /// The finalizer passes false, and OnDisposing does its work only for true, so finalization
      /// releases nothing here.
      /// </summary>
      ~DesignReport()
      {
         if( !_isDisposed )
         {
            OnDisposing( false );
         }
      }

      /// <summary>
      /// Disposes the style manager once, marks the object disposed and removes it from
      /// finalization.
      /// </summary>
      public void Dispose()
      {
         if( !_isDisposed )
         {
            OnDisposing( true );

            _isDisposed = true;
            GC.SuppressFinalize( this );
         }
      }

      protected virtual void OnDisposing( bool disposing )
      {
         if( disposing )
         {
            if( _styleManager != null )
            {
               _styleManager.Dispose();
               _styleManager = null;
            }
         }
      }

      /// <summary>
      /// Set only by Dispose; the finalizer checks it.
      /// </summary>
      private bool _isDisposed = false;

      #region UpdateSupportedContextTypes temporary flag
      // Trying to indicate to self that we're in the middle of updating the CONTEXT .NET properties, so we shouldn't pick it up again.
      bool _updatingSupportedContext = false;

      #endregion UpdateSupportedContextTypes temporary flag
   }
}
