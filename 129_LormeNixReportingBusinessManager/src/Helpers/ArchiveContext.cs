using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Settings;
using System.Collections.Generic;
using System.Linq;
using System;
using LormeNix.Reporting.BusinessManagers.Printers;


namespace LormeNix.Reporting.BusinessManagers.Helpers
{

    /// <summary>
    /// Records package items added into an archive and the dependancies between items
    /// </summary>
    public class ArchiveContext
    {
        private Dictionary<Guid, OutputScheme> _outputSchemes;
        private Dictionary<string, StyleInstance> _reportStyles;
        private Dictionary<Guid, SharedImage> _sharedImages;
        private Dictionary<Guid, ReportBlock> _reportBlocks;
        private Dictionary<Guid, ReportDefinition> _reportDefinitions;
        private Dictionary<Guid, ReportTranslation> _reportTranslations;
        private Dictionary<Guid, ReportingSettings> _reportingSettings;
        private Dictionary<Guid, ReportParameterDefinition> _reportParameters;
        private Dictionary<Guid, OutputLogicalProgram> _logicalPrograms;
        private Dictionary<Guid, OutputLogicalPrinter> _logicalPrinters;
        private Dictionary<Guid, ReportingLanguage> _languages;
        private Dictionary<string, ReportingLanguage> _languageByLocale;
        private Dictionary<Guid, ReportDefinitionCategory> _reportCategories;
        private Dictionary<Guid, ReportBlockCategory> _blockCategories;
        private Dictionary<Guid, SchemeCategory> _schemeCategories;
        private Dictionary<Guid, List<Guid>> _schemeCategoryRelations;
        private Dictionary<Guid, List<Guid>> _reportCategoryRelations;
        private Dictionary<Guid, List<Guid>> _blockCategoryRelations;
        private HashSet<Guid> _diagramStyleIds;
        private HashSet<Guid> _viewportDefinitionIds;
        private string _frameImageSettingsXml;
        private HashSet<Guid> _memberDiagramStyleIds;
        private string _memberImageSettingsXml;
        private List<EntityDependancies> _dependancies;
        private bool _hasDuplicates;
        private Dictionary<string, StyleInstance> _styleCache;

        /// <summary>
        /// Gets an enumerable collection of schemes added to the context
        /// </summary>
        public ICollection<OutputScheme> Schemes
        {
            get { return _outputSchemes.Values; }
            set
            {
                // The manager is fetched only when there is something to check. Other setters
                // fetch it even for an empty collection.
                if (value.Count > 0)
                {
                    OutputSchemeManagerBC outputSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();

                    foreach (OutputScheme scheme in value)
                    {
                        // Setters are additive and skip ids already held. The first instance of an
                        // id wins, and later copies with the same id are ignored, not checked
                        // again for duplicates.
                        if (!_outputSchemes.ContainsKey(scheme.Id))
                        {
                            _outputSchemes[scheme.Id] = scheme;

                            //Create A dependancy for the scheme
                            AddDependancy(null, scheme);

                            //Check if the scheme item imported already exists in the system
                            OutputScheme currentScheme = outputSchemeManagerBC.Get(scheme.Id, null, false);

                            if (currentScheme != null)
                            {
                                //Record this as a duplicate Scheme for future user resolution
                                ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, currentScheme, false);
                                AddDuplicateEntity(scheme, currentScheme);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of images added to the context
        /// </summary>
        public ICollection<SharedImage> SharedImages
        {
            get
            {
                return _sharedImages.Values;
            }
            set
            {
                if (value.Count > 0)
                {
                    SharedImageManagerBC sharedImageManagerBC = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>();

                    foreach (SharedImage image in value)
                    {
                        if (!_sharedImages.ContainsKey(image.Id))
                        {
                            _sharedImages[image.Id] = image;

                            //Check if a shared image with id already exists in the system
                            SharedImage currentImag = sharedImageManagerBC.Get(image.Id, null, false);

                            if (currentImag != null)
                            {
                                //Record this as a duplicate Image for future user resolution
                                AddDuplicateEntity(image, currentImag);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of report blocks added to the context
        /// </summary>
        public ICollection<ReportBlock> ReportBlocks
        {
            get { return _reportBlocks.Values; }
            set
            {
                // Unlike Schemes and SharedImages, there is no Count check, so a null value throws
                // here; the same holds for the other setters.
                ReportBlockManagerBC reportBlockManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();

                foreach (ReportBlock block in value)
                {
                    if (!_reportBlocks.ContainsKey(block.Id))
                    {
                        _reportBlocks.Add(block.Id, block);

                        //Check if a report block with id already exists in the system
                        ReportBlock currentBlock = reportBlockManagerBC.Get(block.Id, null, false);

                        if (currentBlock != null)
                        {
                            //Record this as a duplicate block for future user resolution
                            ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, currentBlock, false);
                            AddDuplicateEntity(block, currentBlock);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of report definitions added to the context
        /// </summary>
        public ICollection<ReportDefinition> ReportDefinitions
        {
            get { return _reportDefinitions.Values; }
            set
            {
                ReportDefinitionManagerBC reportDefinitionManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();

                foreach (ReportDefinition report in value)
                {
                    if (!_reportDefinitions.ContainsKey(report.Id))
                    {
                        _reportDefinitions[report.Id] = report;

                        //Check if a report definition with id already exists in the system
                        ReportDefinition currentReport = reportDefinitionManagerBC.Get(report.Id, null, false);

                        if (currentReport != null)
                        {
                            //Record this as a duplicate report for future user resolution
                            ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, currentReport, false);
                            AddDuplicateEntity(report, currentReport);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of translations added to the context
        /// </summary>
        public ICollection<ReportTranslation> ReportTranslations
        {
            get { return _reportTranslations.Values; }
            set
            {
                ReportTranslationManagerBC reportTranslationManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>();
                foreach (ReportTranslation translation in value)
                {
                    if (!_reportTranslations.ContainsKey(translation.Id))
                    {
                        _reportTranslations[translation.Id] = translation;

                        //Check if a report definition translation already exists in the system
                        ReportTranslation currentMatch = reportTranslationManagerBC.Get(translation.Id, null, false);

                        if (currentMatch != null)
                        {
                            //Record this as a duplicate translation for future user resolution
                            AddDuplicateEntity(translation, currentMatch);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of reporting settings added to the context
        /// </summary>
        public ICollection<ReportingSettings> ReportingSettings
        {
            get { return _reportingSettings.Values; }
            set
            {
                ReportingSettingsManagerBC reportingSettingsManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
                foreach (ReportingSettings settings in value)
                {
                    if (!_reportingSettings.ContainsKey(settings.Id))
                    {
                        _reportingSettings[settings.Id] = settings;

                        ReportingSettings currentSettings = reportingSettingsManagerBC.Get(settings.Id, null, false);

                        if (currentSettings != null)
                        {
                            //Record this as a duplicate settings for future user resolution
                            AddDuplicateEntity(settings, currentSettings);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of standalone report definitions added to the context, e.g. those not associated with a scheme 
        /// </summary>
        public ICollection<ReportDefinition> StandAloneReportDefinitions
        {
            get
            {
                List<ReportDefinition> standAloneReports = new List<ReportDefinition>();
                // Top level entries are those recorded with a null parent. A report added both
                // standalone and under a scheme still counts here.
                foreach (BaseEntity child in GetDependantEntities(null))
                {
                    ReportDefinition report = child as ReportDefinition;

                    if (report != null)
                    {
                        standAloneReports.Add(report);
                    }
                }

                return standAloneReports;
            }
        }

        /// <summary>
        /// Gets an enumerable collection of standalone report blocks added to the context, e.g. those not associated with a report definition 
        /// </summary>
        public ICollection<ReportBlock> StandAloneReportBlocks
        {
            get
            {
                List<ReportBlock> standAloneBlocks = new List<ReportBlock>();
                // Only blocks recorded with a null parent are standalone. A block reached through
                // a report sits under that report's entry instead.
                foreach (BaseEntity child in GetDependantEntities(null))
                {
                    ReportBlock block = child as ReportBlock;

                    if (block != null)
                    {
                        standAloneBlocks.Add(block);
                    }
                }

                return standAloneBlocks;
            }
        }

        /// <summary>
        /// Gets an enumerable collection of report parameters added to the context
        /// </summary>
        public ICollection<ReportParameterDefinition> ReportParameters
        {
            get { return _reportParameters.Values; }
            set
            {
                ReportParameterDefinitionManagerBC reportParamManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();

                foreach (ReportParameterDefinition reportParam in value)
                {
                    if (!_reportParameters.ContainsKey(reportParam.Id))
                    {
                        _reportParameters[reportParam.Id] = reportParam;

                        //Check if a report parameter with id already exists in the system
                        ReportParameterDefinition currentParam = reportParamManagerBC.Get(reportParam.Id, null, false);

                        if (currentParam != null)
                        {
                            //Record this as a duplicate report parameter for future user resolution
                            AddDuplicateEntity(reportParam, currentParam);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of logical programs added to the context
        /// </summary>
        public ICollection<OutputLogicalProgram> LogicalPrograms
        {
            get { return _logicalPrograms.Values; }
            set
            {
                OutputLogicalProgramManagerBC logicalProgamManagerBC = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>();

                foreach (OutputLogicalProgram logicalProgram in value)
                {
                    if (!_logicalPrograms.ContainsKey(logicalProgram.Id))
                    {
                        _logicalPrograms[logicalProgram.Id] = logicalProgram;

                        //Check if a logical program with id already exists in the system
                        OutputLogicalProgram currentProgram = logicalProgamManagerBC.Get(logicalProgram.Id, null, false);

                        if (currentProgram != null)
                        {
                            //Record this as a duplicate logical program for future user resolution
                            AddDuplicateEntity(logicalProgram, currentProgram);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of logical printer added to the context
        /// </summary>
        public ICollection<OutputLogicalPrinter> LogicalPrinters
        {
            get { return _logicalPrinters.Values; }
            set
            {
                foreach (OutputLogicalPrinter logicalPrinters in value)
                {
                    if (!_logicalPrinters.ContainsKey(logicalPrinters.Id))
                    {
                        _logicalPrinters[logicalPrinters.Id] = logicalPrinters;

                        //Check if a logical printer with id already exists in the system
                        OutputLogicalPrinter currentMatch = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>().Get(logicalPrinters.Id, null, false);

                        if (currentMatch != null)
                        {
                            //Record this as a duplicate logical printer for future user resolution
                            AddDuplicateEntity(logicalPrinters, currentMatch);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of styles added to the context
        /// </summary>
        public ICollection<StyleInstance> ReportStyles
        {
            get { return _reportStyles.Values; }
            set
            {
                // Assigning styles replaces the whole set instead of merging. A null value clears
                // all styles.
                _reportStyles.Clear();

                if (value != null)
                {
                    foreach (StyleInstance styleInst in value)
                    {
                        // Styles are keyed by name, so a later style with the same name replaces
                        // an earlier one, and no duplicate check is made against the system.
                        _reportStyles[styleInst.Name] = styleInst;
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of languages added to the context
        /// </summary>
        public ICollection<ReportingLanguage> ReportingLanguages
        {
            get { return _languages.Values; }
            set
            {
                // Languages are replaced, not merged. Languages added earlier by AddTranslation
                // are dropped.
                _languages.Clear();

                foreach (ReportingLanguage language in value)
                {
                    if (!_languages.ContainsKey(language.Id))
                    {
                        _languages.Add(language.Id, language);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a flag to determine if duplicate entities have been added to the archive, e.g. entities whose id already exists in the system
        /// </summary>
        public bool HasDuplicateEntities
        {
            get
            {
                return _hasDuplicates;
            }
        }

        /// <summary>
        /// Gets a flag to determine if the archive has reporting settings
        /// </summary>
        public bool HasReportingSettings
        {
            get
            {
                return _reportingSettings.Count > 0;
            }
        }

        /// <summary>
        /// Gets a flag to determine if the archive has report styles
        /// </summary>
        public bool HasStyles
        {
            get
            {
                // The null check is defensive; the constructor always creates the dictionary and
                // the setter never sets it to null.
                return _reportStyles != null && _reportStyles.Count > 0;
            }
        }

        /// <summary>
        /// Gets a flag to determine if the archive has shared images
        /// </summary>
        public bool HasSharedImages
        {
            get
            {
                return _sharedImages.Count > 0;
            }
        }

        /// <summary>
        /// Gets a flag to determine if the archive has categories
        /// </summary>
        public bool HasCategory
        {
            get
            {
                return _blockCategories.Count > 0 || _reportCategories.Count > 0 || _schemeCategories.Count > 0;
            }
        }

        /// <summary>
        /// Gets a collection of language by their Locale as Dictionary values
        /// </summary>
        internal Dictionary<string, ReportingLanguage> LanguageByLocale
        {
            get
            {
                // The system languages are read once, the first time they are needed. When two
                // languages share a locale, the last one read wins.
                if (_languageByLocale == null)
                {
                    //Create a collection of the languages in the system keyed by locale
                    _languageByLocale = new Dictionary<string, ReportingLanguage>();

                    ReportingLanguageManagerBC reportingLanguageManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>();

                    foreach (ReportingLanguage language in reportingLanguageManagerBC.GetReportingLanguages())
                    {
                        _languageByLocale[language.Locale] = language;
                    }
                }

                return _languageByLocale;
            }
        }
        
        /// <summary>
        /// Gets an enumerable collection of report categories added to the context
        /// </summary>
        public ICollection<ReportDefinitionCategory> ReportCategories
        {
            get { return _reportCategories.Values; }
            set
            {
                ReportDefinitionCategoryManagerBC reportDefinitionCategoryManagerBC = ManagerBCMapper.Instance.
                    GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();

                foreach (ReportDefinitionCategory category in value)
                {
                    if (!_reportCategories.ContainsKey(category.Id))
                    {
                        _reportCategories[category.Id] = category;

                        //Check if a report category with this Id already exists in the system
                        ReportDefinitionCategory currentCategory = reportDefinitionCategoryManagerBC.Get(category.Id, null, false);

                        if (currentCategory != null)
                        {
                            //Record this as a duplicate report category for future user resolution
                            AddDuplicateEntity(category, currentCategory);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of block categories added to the context
        /// </summary>
        public ICollection<ReportBlockCategory> BlockCategories
        {
            get { return _blockCategories.Values; }
            set
            {
                ReportBlockCategoryManagerBC reportBlockCategoryManagerBC = ManagerBCMapper.Instance.
                    GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>();

                foreach (ReportBlockCategory category in value)
                {
                    if (!_blockCategories.ContainsKey(category.Id))
                    {
                        _blockCategories.Add(category.Id, category);

                        //Check if a report block category with Id already exists in the system
                        ReportBlockCategory currentCategory = reportBlockCategoryManagerBC.Get(category.Id, null, false);

                        if (currentCategory != null)
                        {
                            //Record this as a duplicate block category for future user resolution
                            AddDuplicateEntity(category, currentCategory);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of scheme categories added to the context
        /// </summary>
        public ICollection<SchemeCategory> SchemeCategories
        {
            get { return _schemeCategories.Values; }
            set
            {

                SchemeCategoryManagerBC schemeCategoryManagerBC = ManagerBCMapper.Instance.
                    GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();

                foreach (SchemeCategory category in value)
                {
                    if (!_schemeCategories.ContainsKey(category.Id))
                    {
                        _schemeCategories[category.Id] = category;

                        //Check to see if the category Id is already in use
                        SchemeCategory currentCategory = schemeCategoryManagerBC.Get(category.Id, null, false);

                        if (currentCategory != null)
                        {
                            //Record this as a duplicate scheme category for future user resolution
                            AddDuplicateEntity(category, currentCategory);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a collection of scheme categories as dictionaries with SchemeId as keys
        /// </summary>
        public Dictionary<Guid, List<Guid>> SchemeCategoryRelations
        {
            get { return _schemeCategoryRelations; }
            // Assigning replaces the dictionary by reference. A null value makes AddCategories and
            // RemoveItem throw.
            set { _schemeCategoryRelations = value; }
        }

        /// <summary>
        /// Gets or sets a collection of report categories as dictionaries with ReportId as keys
        /// </summary>
        public Dictionary<Guid, List<Guid>> ReportCategoryRelations
        {
            get { return _reportCategoryRelations; }
            set { _reportCategoryRelations = value; }
        }

        /// <summary>
        /// Gets or sets a collection of block categories as dictionaries with BlockId as keys
        /// </summary>
        public Dictionary<Guid, List<Guid>> BlockCategoryRelations
        {
            get { return _blockCategoryRelations; }
            set { _blockCategoryRelations = value; }
        }

        /// <summary>
        /// Gets an enumerable collection of report diagram styles added to the context
        /// </summary>
        public ICollection<Guid> DiagramStyleIds
        {
            get { return _diagramStyleIds; }
        }

        /// <summary>
        /// Gets an enumerable collection of report Viewport Definition added to the context
        /// </summary>
        public ICollection<Guid> ViewportDefinitionIds
        {
            get { return _viewportDefinitionIds; }
        }

        /// <summary>
        /// Gets or sets the report frame image settings
        /// </summary>
        public string FrameImageSettingsXml
        {
            get { return _frameImageSettingsXml; }
            set { _frameImageSettingsXml = value; }
        }

        /// <summary>
        /// Gets per item report diagram style
        /// </summary>
        public ICollection<Guid> MemberDiagramStyleIds
        {
            get { return _memberDiagramStyleIds; }
        }

        /// <summary>
        /// Gets or sets the report member item image settings
        /// </summary>
        public string MemberImageSettingsXml
        {
            get { return _memberImageSettingsXml; }
            set { _memberImageSettingsXml = value; }
        }

        /// <summary>
        /// Gets dependancy relationships for entities in the archive
        /// </summary>
        internal List<EntityDependancies> Dependancies
        {
            get { return _dependancies; }
        }

        /// <summary>
        /// Gets collection of report blocks as dictionary with id as key
        /// </summary>
        internal Dictionary<Guid, ReportBlock> ReportBlocksMap
        {
            // Gives the live dictionary, so changes made by callers show up directly in the
            // context.
            get { return _reportBlocks; }
        }

        /// <summary>
        /// Gets collection of report definitions as dictionary with id as key
        /// </summary>
        internal Dictionary<Guid, ReportDefinition> ReportDefinitionsMap
        {
            get { return _reportDefinitions; }
        }

        /// <summary>
        /// Gets collection of report styles as dictionary with name as key
        /// </summary>
        internal Dictionary<string, StyleInstance> ReportStylesMap
        {
            get { return _reportStyles; }
        }

        /// <summary>
        /// Gets collection of report categories as dictionary with id as key
        /// </summary>
        internal Dictionary<Guid, ReportDefinitionCategory> ReportCategoriesMap
        {
            get { return _reportCategories; }
        }

        /// <summary>
        /// Gets collection of block categories as dictionary with id as key
        /// </summary>
        internal Dictionary<Guid, ReportBlockCategory> BlockCategoriesMap
        {
            get { return _blockCategories; }
        }

        /// <summary>
        /// Gets collection of scheme categories as dictionary with id as key
        /// </summary>
        internal Dictionary<Guid, SchemeCategory> SchemeCategoriesMap
        {
            get { return _schemeCategories; }
        }

        public ArchiveContext()
        {
            _outputSchemes = new Dictionary<Guid, OutputScheme>();
            _reportStyles = new Dictionary<string, StyleInstance>();
            _sharedImages = new Dictionary<Guid, SharedImage>();
            _reportBlocks = new Dictionary<Guid, ReportBlock>();
            _reportDefinitions = new Dictionary<Guid, ReportDefinition>();
            _reportTranslations = new Dictionary<Guid, ReportTranslation>();
            _reportingSettings = new Dictionary<Guid, ReportingSettings>();
            _reportParameters = new Dictionary<Guid, ReportParameterDefinition>();
            _logicalPrograms = new Dictionary<Guid, OutputLogicalProgram>();
            _logicalPrinters = new Dictionary<Guid, OutputLogicalPrinter>();
            _languages = new Dictionary<Guid, ReportingLanguage>();
            _reportCategories = new Dictionary<Guid, ReportDefinitionCategory>();
            _blockCategories = new Dictionary<Guid, ReportBlockCategory>();
            _schemeCategories = new Dictionary<Guid, SchemeCategory>();
            _diagramStyleIds = new HashSet<Guid>();
            _viewportDefinitionIds = new HashSet<Guid>();
            _memberDiagramStyleIds = new HashSet<Guid>();
            _schemeCategoryRelations = new Dictionary<Guid, List<Guid>>();
            _reportCategoryRelations = new Dictionary<Guid, List<Guid>>();
            _blockCategoryRelations = new Dictionary<Guid, List<Guid>>();
            _dependancies = new List<EntityDependancies>();
            // All collections start empty and non-null. Only _languageByLocale and _styleCache are
            // built lazily on first use.
            _hasDuplicates = false;
        }

        /// <summary>
        /// Translates imported entities of different types into correct relationships to other imported entities
        /// </summary>
        public void RealizeImportedEntities()
        {
            foreach (OutputScheme scheme in _outputSchemes.Values)
            {
                //Realize scheme relationships with other imported entities
                SharedImage schemeImage;
                if (TryResolveEntity(scheme.SharedImageId, _sharedImages, out schemeImage))
                {
                    scheme.SharedImage = schemeImage;
                }

                //Realize relationships with Delivery Definition instances
                RealizeDeliveryDefinition(scheme.DeliveryDefinition);

                // Each output report's delivery definition is resolved as well as the scheme's
                // own.
                foreach (OutputReport output in scheme.OutputReports)
                {
                    RealizeDeliveryDefinition(output.DeliveryDefinition);

                    ReportDefinition reportDefinition;
                    if (TryResolveEntity(output.ReportDefinitionId, _reportDefinitions, out reportDefinition))
                    {
                        output.ReportDefinition = reportDefinition;
                    }
                }
            }

            foreach (ReportDefinition report in _reportDefinitions.Values)
            {
                //Realize report relationships with other imported entities
                SharedImage reportImage;
                if (TryResolveEntity(report.SharedImageId, _sharedImages, out reportImage))
                {
                    report.SharedImage = reportImage;
                }
            }

            foreach (ReportBlock block in _reportBlocks.Values)
            {
                //Realize block relationships with other imported entities
                SharedImage blockImage;
                if (TryResolveEntity(block.SharedImageId, _sharedImages, out blockImage))
                {
                    block.SharedImage = blockImage;
                }
            }

            foreach (SchemeCategory schemeCat in _schemeCategories.Values)
            {
                //Realize Scheme category relationship with other imported entities
                SharedImage image;
                if (TryResolveEntity(schemeCat.SharedImageId, _sharedImages, out image))
                {
                    schemeCat.SharedImage = image;
                }
            }

            foreach (ReportDefinitionCategory reportCat in _reportCategories.Values)
            {
                //Realize Report category relationship with other imported entities
                SharedImage image;
                if (TryResolveEntity(reportCat.SharedImageId, _sharedImages, out image))
                {
                    reportCat.SharedImage = image;
                }
            }

            foreach (ReportBlockCategory blockCat in _blockCategories.Values)
            {
                //Realize Block category relationship with other imported entities
                SharedImage image;
                if (TryResolveEntity(blockCat.SharedImageId, _sharedImages, out image))
                {
                    blockCat.SharedImage = image;
                }
            }
        }

        /// <summary>
        /// Adds a scheme to the dependancy map of the archive context
        /// </summary>
        /// <param name="scheme">The scheme to be added</param>
        public void AddScheme(OutputScheme scheme)
        {
            if (scheme != null)
            {
                // Unlike AddReport, a scheme already present is skipped completely; schemes are
                // only ever recorded as top level items.
                if (!_outputSchemes.ContainsKey(scheme.Id))
                {
                    _outputSchemes[scheme.Id] = scheme;

                    AddDependancy(null, scheme);

                    //Identify any new dependancies for import from the scheme added
                    OutputSchemeManagerBC.FindPackageDependancies(scheme, this);
                }
            }
        }

        /// <summary>
        /// Adds a report definition to the dependancy map of the archive context
        /// </summary>
        /// <param name="report">The report definition to be added</param>
        public void AddReport(ReportDefinition report)
        {
            AddReport(null, report);
        }

        /// <summary>
        /// Adds a report block to the dependancy map of the archive context
        /// </summary>
        /// <param name="block">The report block to be added</param>
        public void AddReportBlock(ReportBlock block)
        {
            AddReportBlock(null, block);
        }

        /// <summary>
        /// Adds a report translation to the dependancy map of the archive context
        /// </summary>
        /// <param name="translation">The report definition translation to be added</param>
        public void AddTranslation(ReportTranslation translation)
        {
            AddTranslation(null, translation);
        }

        /// <summary>
        /// Adds a report definition category to the dependancy map of the archive context
        /// </summary>
        /// <param name="category">The report definition category to be added</param>
        public void AddReportCategory(ReportDefinitionCategory category)
        {
            if (category != null)
            {
                if (!_reportCategories.ContainsKey(category.Id))
                {
                    _reportCategories[category.Id] = category;
                    AddDependancy(null, category);

                    ReportDefinitionCategoryManagerBC.FindPackageDependancies(category, this);
                }
            }
        }

        /// <summary>
        /// Adds a report block category to the dependancy map of the archive context
        /// </summary>
        /// <param name="category">The report block category to be added</param>
        public void AddBlockCategory(ReportBlockCategory category)
        {
            if (category != null)
            {
                if (!_blockCategories.ContainsKey(category.Id))
                {
                    _blockCategories.Add(category.Id, category);
                    AddDependancy(null, category);

                    ReportBlockCategoryManagerBC.FindPackageDependancies(category, this);
                }
            }
        }

        /// <summary>
        /// Adds a scheme category to the dependancy map of the archive context
        /// </summary>
        /// <param name="category">The scheme category to be added</param>
        public void AddSchemeCategory(SchemeCategory category)
        {
            if (category != null)
            {
                if (!_schemeCategories.ContainsKey(category.Id))
                {
                    _schemeCategories[category.Id] = category;
                    AddDependancy(null, category);

                    SchemeCategoryManagerBC.FindPackageDependancies(category, this);
                }
            }
        }

        /// <summary>
        /// Adds categories associated with the schemes and reports currently in the context dependancy map
        /// </summary>
        public void AddCategories()
        {
            //Add scheme Categories
            SchemeCategoryManagerBC schemeCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();
            foreach (OutputScheme scheme in _outputSchemes.Values)
            {
                List<SchemeCategory> schemeCategories = schemeCategoryManagerBC.GetCategoriesByScheme(scheme);

                // AddSchemeCategory ignores categories already held, so a category shared by
                // several schemes is added once but listed in each scheme's relation.
                foreach (SchemeCategory schemeCat in schemeCategories)
                {
                    AddSchemeCategory(schemeCat);
                }

                //Add category dependency for scheme
                _schemeCategoryRelations[scheme.Id] = schemeCategories.Select(cat => cat.Id).ToList();
            }

            //Add Report Categories
            ReportDefinitionCategoryManagerBC reportCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
            foreach (ReportDefinition report in _reportDefinitions.Values)
            {
                List<ReportDefinitionCategory> reportCategories = reportCategoryManagerBC.GetCategoriesByReportDefinition(report);
                foreach (ReportDefinitionCategory reportCat in reportCategories)
                {
                    AddReportCategory(reportCat);
                }

                //Add category dependency for report definition
                _reportCategoryRelations[report.Id] = reportCategories.Select(cat => cat.Id).ToList();
            }

            //Add Block Cartegories
            ReportBlockCategoryManagerBC blockCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>();
            foreach (ReportBlock block in _reportBlocks.Values)
            {
                // This is enumerated twice, once for adding and once for the id list, so a lazy
                // sequence would be evaluated twice.
                IEnumerable<ReportBlockCategory> blockCategories = blockCategoryManagerBC.GetCategoriesByReportBlock(block);
                foreach (ReportBlockCategory blockCat in blockCategories)
                {
                    AddBlockCategory(blockCat);
                }

                //Add category dependency for block
                _blockCategoryRelations[block.Id] = blockCategories.Select(cat => cat.Id).ToList();
            }
        }

        /// <summary>
        /// Gets a flag to determine if any schemes, reports, blocks or translations have been added to the context
        /// </summary>
        /// <returns>True if the context holds any of these items</returns>
        public bool IsPopulated()
        {
            // Settings, images, styles and categories on their own do not count as populated.
            return _outputSchemes.Count > 0 || _reportDefinitions.Count > 0 || _reportBlocks.Count > 0 || _reportTranslations.Count > 0;
        }

        /// <summary>
        /// Resolves the relationships of an imported delivery definition with existing or imported entities
        /// </summary>
        /// <param name="importedDeliveryDef">The imported delivery definition</param>
        private void RealizeDeliveryDefinition(DeliveryDefinition importedDeliveryDef)
        {
            if (importedDeliveryDef != null)
            {
                OutputLogicalPrinter printer;
                if (TryResolveEntity(importedDeliveryDef.OutputLogicalPrinterId, _logicalPrinters, out printer))
                {
                    importedDeliveryDef.OutputLogicalPrinter = printer;
                }

                OutputLogicalProgram program;
                if (TryResolveEntity(importedDeliveryDef.OutputLogicalProgramId, _logicalPrograms, out program))
                {
                    importedDeliveryDef.OutputLogicalProgram = program;
                }

                ReportingUnitSet unit;
                // Units and required page sizes are never carried in the archive, so only system
                // instances can be linked.
                if (TryResolveEntity<ReportingUnitSet>(importedDeliveryDef.UnitId, null, out unit))
                {
                    importedDeliveryDef.Unit = unit;
                }

                ReportingLanguage language;
                if (TryResolveEntity(importedDeliveryDef.LanguageId, _languages, out language))
                {
                    importedDeliveryDef.Language = language;
                }

                ReportingRequiredPageSize pageSize;
                if (TryResolveEntity<ReportingRequiredPageSize>(importedDeliveryDef.PrinterRequirePageSizeId, null, out pageSize))
                {
                    importedDeliveryDef.PrinterRequirePageSize = pageSize;
                }
            }
        }

        /// <summary>
        /// Resolves an entity by id, first from the system and then from the imported entities
        /// </summary>
        /// <typeparam name="T">The type of entity to resolve</typeparam>
        /// <param name="id">The id of the entity</param>
        /// <param name="importedEntities">The imported entities of the type, may be null</param>
        /// <param name="entity">The resolved entity</param>
        /// <returns>True if the entity was resolved</returns>
        private bool TryResolveEntity<T>(Guid? id, Dictionary<Guid, T> importedEntities, out T entity) where T : BaseEntity
        {
            // The system copy takes precedence. The imported dictionary is consulted only when the
            // system has no entity with this id, so an import never overrides an existing link
            // target.
            entity = default(T);

            if (id.HasValue)
            {
                Type entityType = typeof(T);
                // The manager is looked up by the type's short name. A type with no registered
                // root manager falls back to the imported entities only.
                IRootEntityManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC(entityType.Name) as IRootEntityManagerBC;

                if (managerBC != null)
                {
                    entity = managerBC.Get(id.Value, null) as T;
                }

                if (entity == null && importedEntities != null)
                {
                    // With a null dictionary, e.g. for units and page sizes, only the system
                    // lookup is tried.
                    return importedEntities.TryGetValue(id.Value, out entity);
                }

                return entity != null;
            }

            // A null id resolves to nothing, and the caller leaves the navigation property
            // unchanged.
            return false;
        }

        /// <summary>
        /// Adds a report definition to the dependancy map of the archive context
        /// </summary>
        /// <param name="parent">The entity the report depends on, null for a standalone report</param>
        /// <param name="report">The report definition to be added</param>
        internal void AddReport(BaseEntity parent, ReportDefinition report)
        {
            if (report != null)
            {
                // FindPackageDependancies runs only the first time a report id is seen, which
                // stops repeat or cyclic references from walking the report again. The parent link
                // below is still recorded on every call.
                if (!_reportDefinitions.ContainsKey(report.Id))
                {
                    _reportDefinitions[report.Id] = report;

                    //Identify any new dependancies for import from the report added
                    ReportDefinitionManagerBC.FindPackageDependancies(report, this);
                }

                // This runs even for a report that is already known, so one report can be listed
                // under several parents, e.g. two schemes.
                AddDependancy(parent, report);
            }
        }

        /// <summary>
        /// Adds a report block to the dependancy map of the archive context
        /// </summary>
        /// <param name="parent">The report definition the block belongs to, null for a standalone block</param>
        /// <param name="block">The report block to be added</param>
        internal void AddReportBlock(ReportDefinition parent, ReportBlock block)
        {
            if (block != null)
            {
                // As with reports, the dependancy walk runs once per block id, while every parent
                // that uses the block is recorded.
                if (!_reportBlocks.ContainsKey(block.Id))
                {
                    _reportBlocks.Add(block.Id, block);

                    //Identify any new dependancies for import from the block added
                    ReportBlockManagerBC.FindPackageDependancies(block, this);
                }

                AddDependancy(parent, block);
            }
        }

        /// <summary>
        /// Adds a report translation and its language to the dependancy map of the archive context
        /// </summary>
        /// <param name="parent">The report definition or block the translation belongs to</param>
        /// <param name="translation">The translation to be added</param>
        internal void AddTranslation(BaseLormeNixOwnedEntity parent, ReportTranslation translation)
        {
            // A null parent records the translation as a top level item. A non-null parent that is
            // neither a report definition nor a block is ignored entirely.
            if (parent != null)
            {
                //Translations are only recorded against report definitions and blocks
                ReportDefinition parentReport = parent as ReportDefinition;
                ReportBlock parentBlock = parent as ReportBlock;

                if (parentReport == null && parentBlock == null)
                {
                    return;
                }
            }

            if (translation != null)
            {
                ReportingLanguage language = null;

                // language stays null when the translation was already recorded, so a repeat call
                // adds only the parent link, not the language link again.
                if (!_reportTranslations.ContainsKey(translation.Id))
                {
                    _reportTranslations[translation.Id] = translation;

                    // The language comes from the locale lookup in the system, not from the
                    // archive. A translation whose locale has no matching system language gets no
                    // language dependancy.
                    if (LanguageByLocale.TryGetValue(translation.Locale, out language) && !_languages.ContainsKey(language.Id))
                    {
                        // Languages are keyed by id, so two translations with the same locale add
                        // the language once.
                        _languages.Add(language.Id, language);
                    }
                }

                AddDependancy(parent, translation);

                // The translation is the parent here, so the language is found by the
                // translation's id and not by the report's id.
                if (language != null)
                {
                    AddDependancy(translation, language);
                }
            }
        }

        /// <summary>
        /// Adds reporting settings to the dependancy map of the archive context
        /// </summary>
        /// <param name="parent">The entity the settings belong to</param>
        /// <param name="settings">The settings to be added</param>
        internal void AddReportingSettings(BaseEntity parent, ReportingSettings settings)
        {
            if (settings != null)
            {
                // Settings, printers, programs, images and parameters are walked no further here.
                // Only the first instance per id is kept, while every parent link is recorded.
                if (!_reportingSettings.ContainsKey(settings.Id))
                {
                    _reportingSettings[settings.Id] = settings;
                }

                AddDependancy(parent, settings);
            }
        }

        /// <summary>
        /// Adds a logical printer to the dependancy map of the archive context
        /// </summary>
        /// <param name="parent">The scheme the printer belongs to</param>
        /// <param name="printer">The logical printer to be added</param>
        internal void AddLogicalPrinter(OutputScheme parent, OutputLogicalPrinter printer)
        {
            if (printer != null)
            {
                if (!_logicalPrinters.ContainsKey(printer.Id))
                {
                    _logicalPrinters[printer.Id] = printer;
                }

                AddDependancy(parent, printer);
            }
        }

        /// <summary>
        /// Adds a logical program to the dependancy map of the archive context
        /// </summary>
        /// <param name="parent">The scheme the program belongs to</param>
        /// <param name="program">The logical program to be added</param>
        internal void AddLogicalProgram(OutputScheme parent, OutputLogicalProgram program)
        {
            if (program != null)
            {
                if (!_logicalPrograms.ContainsKey(program.Id))
                {
                    _logicalPrograms[program.Id] = program;
                }

                AddDependancy(parent, program);
            }
        }

        /// <summary>
        /// Adds a shared image to the dependancy map of the archive context
        /// </summary>
        /// <param name="parent">The entity using the image</param>
        /// <param name="image">The shared image to be added</param>
        internal void AddSharedImage(BaseEntity parent, SharedImage image)
        {
            if (image != null)
            {
                if (!_sharedImages.ContainsKey(image.Id))
                {
                    _sharedImages[image.Id] = image;
                }

                AddDependancy(parent, image);
            }
        }

        /// <summary>
        /// Adds a report parameter to the dependancy map of the archive context
        /// </summary>
        /// <param name="parent">The entity using the parameter</param>
        /// <param name="param">The report parameter to be added</param>
        internal void AddReportParameter(BaseEntity parent, ReportParameterDefinition param)
        {
            if (param != null)
            {
                if (!_reportParameters.ContainsKey(param.Id))
                {
                    _reportParameters[param.Id] = param;
                }

                AddDependancy(parent, param);
            }
        }

        /// <summary>
        /// Adds a global report style to the dependancy map of the archive context
        /// </summary>
        /// <param name="parent">The entity using the style</param>
        /// <param name="styleName">The name of the style</param>
        internal void AddReportStyle(BaseEntity parent, string styleName)
        {
            // Global styles are loaded once per context on first use. Later changes to the system
            // styles are not seen by this context.
            if (_styleCache == null)
            {
                _styleCache = ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, ReportStyleSheet>().GetGlobalStyles();
            }

            StyleInstance style;
            // A style name that is not a global style is ignored, so neither the style nor a
            // dependancy is recorded.
            if (_styleCache.TryGetValue(styleName, out style))
            {
                if (!_reportStyles.ContainsKey(styleName))
                {
                    _reportStyles.Add(styleName, style);
                }

                // Styles are tracked by name, as string child items, because they have no entity
                // id here.
                AddDependancy(parent, styleName);
            }
        }

        /// <summary>
        /// Adds a diagram style used by an entity to the context
        /// </summary>
        /// <param name="parent">The entity using the diagram style</param>
        /// <param name="diagramStyle">The diagram style</param>
        internal void AddDependantDiagramStyle(BaseEntity parent, DataMoverDiagramStyle diagramStyle)
        {
            // Only the id is kept. The parent is not recorded, so these ids carry no dependancy
            // link.
            _diagramStyleIds.Add(diagramStyle.EntityId);
        }

        /// <summary>
        /// Adds a viewport definition used by an entity to the context
        /// </summary>
        /// <param name="parent">The entity using the viewport definition</param>
        /// <param name="viewport">The viewport definition</param>
        internal void AddDependantViewportDefinition(BaseEntity parent, DataMoverViewportDefinition viewport)
        {
            _viewportDefinitionIds.Add(viewport.EntityId);
        }

        /// <summary>
        /// Adds a member diagram style used by an entity to the context
        /// </summary>
        /// <param name="parent">The entity using the member diagram style</param>
        /// <param name="diagramStyle">The member diagram style</param>
        internal void AddDependantMemberDiagramStyle(BaseEntity parent, DataMoverMemberDiagramStyle diagramStyle)
        {
            _memberDiagramStyleIds.Add(diagramStyle.EntityId);
        }

        /// <summary>
        /// Records an archived entity that already exists in the system
        /// </summary>
        /// <param name="entity">The archived entity</param>
        /// <param name="existingInstance">The instance already in the system</param>
        internal void AddDuplicateEntity(BaseEntity entity, BaseEntity existingInstance)
        {
            // A null on either side is ignored and leaves the duplicate flag unchanged.
            if (entity != null && existingInstance != null)
            {
                EntityDependancies duplicate = new EntityDependancies(entity, existingInstance);
                // _dependancies is kept sorted by parent id so BinarySearch works; every insert
                // must go through ~index, and a plain Add would break later lookups.
                int index = _dependancies.BinarySearch(duplicate);

                if (index < 0)
                {
                    // ~index is the insertion point BinarySearch returns on a miss, e.g. -3
                    // becomes 2, which keeps the list ordered.
                    _dependancies.Insert(~index, duplicate);
                }
                else
                {
                    // An entry for this id already exists, because a dependancy entry for the same
                    // parent was added earlier. The existing instance is attached to that one
                    // shared entry, so there is at most one entry per parent id.
                    _dependancies[index].ExistingInstance = existingInstance;
                }

                // Once set, the flag never clears, even if the duplicate item is later removed
                // with RemoveItem.
                _hasDuplicates = true;
            }
        }

        /// <summary>
        /// Records a child entity as dependant on a parent entity
        /// </summary>
        /// <param name="parent">The parent entity, null for top level items</param>
        /// <param name="child">The dependant entity</param>
        public void AddDependancy(BaseEntity parent, BaseEntity child)
        {
            if (child != null)
            {
                // A new entry is built only for the search and is kept only when no entry exists
                // yet for this parent id.
                EntityDependancies dependancy = new EntityDependancies(parent);
                // The search compares only ParentEntityId, so a top level entry (null parent,
                // Guid.Empty) and an entity whose id is Guid.Empty share one entry.
                int index = _dependancies.BinarySearch(dependancy);

                if (index < 0)
                {
                    _dependancies.Insert(~index, dependancy);
                }
                else
                {
                    dependancy = _dependancies[index];
                }

                // Children go on the entry found in the list, not on the search key, so repeat
                // calls for one parent collect into one set.
                dependancy.AddChildEntity(child);
            }
        }

        /// <summary>
        /// Records a child item identified by a string as dependant on a parent entity
        /// </summary>
        /// <param name="parent">The parent entity, null for top level items</param>
        /// <param name="childId">The identifier of the dependant item</param>
        public void AddDependancy(BaseEntity parent, string childId)
        {
            if (!string.IsNullOrEmpty(childId))
            {
                EntityDependancies dependancy = new EntityDependancies(parent);
                int index = _dependancies.BinarySearch(dependancy);

                if (index < 0)
                {
                    _dependancies.Insert(~index, dependancy);
                }
                else
                {
                    dependancy = _dependancies[index];
                }

                dependancy.AddChildItem(childId);
            }
        }

        /// <summary>
        /// Gets the entities dependant on a parent entity
        /// </summary>
        /// <param name="parentEntity">The parent entity, null for top level items</param>
        /// <returns>The dependant entities</returns>
        internal ICollection<BaseEntity> GetDependantEntities(BaseEntity parentEntity)
        {
            List<BaseEntity> dependants = new List<BaseEntity>();
            EntityDependancies search = new EntityDependancies(parentEntity);
            int index = _dependancies.BinarySearch(search);

            if (index >= 0)
            {
                // A copy is returned, so callers can add to the context while iterating the
                // result.
                dependants.AddRange(_dependancies[index].DependantEntities);
            }

            return dependants;
        }

        /// <summary>
        /// Gets the identifiers of items dependant on a parent entity
        /// </summary>
        /// <param name="parentEntity">The parent entity, null for top level items</param>
        /// <returns>The dependant item identifiers</returns>
        internal ICollection<string> GetDependantIds(BaseEntity parentEntity)
        {
            List<string> dependantIds = new List<string>();
            EntityDependancies search = new EntityDependancies(parentEntity);
            int index = _dependancies.BinarySearch(search);

            if (index >= 0)
            {
                // Gives string child items such as style names, kept apart from entity children.
                dependantIds.AddRange(_dependancies[index].DependantIds);
            }

            return dependantIds;
        }

        /// <summary>
        /// Removes a package item from the archive context
        /// </summary>
        /// <param name="itemWrapper">The wrapper of the package item to remove</param>
        internal void RemoveItem(PackageItemWrapper itemWrapper)
        {
            // For styles the dictionary key is the style name, so that branch uses
            // EntityDisplayName instead of this id.
            Guid entityId = itemWrapper.PackageItem.Item.EntityId;

            // Removal touches only the typed collection and its category relations. Dependancy
            // entries and duplicate records for the item stay in _dependancies.
            if (itemWrapper.Type == typeof(OutputScheme))
            {
                _outputSchemes.Remove(entityId);
                _schemeCategoryRelations.Remove(entityId);
            }
            else if (itemWrapper.Type == typeof(StyleInstance))
            {
                _reportStyles.Remove(itemWrapper.PackageItem.Item.EntityDisplayName);
            }
            else if (itemWrapper.Type == typeof(SharedImage))
            {
                _sharedImages.Remove(entityId);
            }
            else if (itemWrapper.Type == typeof(ReportBlock))
            {
                _reportBlocks.Remove(entityId);
                _blockCategoryRelations.Remove(entityId);
            }
            else if (itemWrapper.Type == typeof(ReportDefinition))
            {
                _reportDefinitions.Remove(entityId);
                _reportCategoryRelations.Remove(entityId);
            }
            else if (itemWrapper.Type == typeof(ReportTranslation))
            {
                _reportTranslations.Remove(entityId);
            }
            else if (itemWrapper.Type == typeof(ReportingSettings))
            {
                _reportingSettings.Remove(entityId);
            }
            else if (itemWrapper.Type == typeof(ReportParameterDefinition))
            {
                _reportParameters.Remove(entityId);
            }
            else if (itemWrapper.Type == typeof(OutputLogicalProgram))
            {
                _logicalPrograms.Remove(entityId);
            }
            else if (itemWrapper.Type == typeof(OutputLogicalPrinter))
            {
                _logicalPrinters.Remove(entityId);
            }
            else if (itemWrapper.Type == typeof(ReportingLanguage))
            {
                _languages.Remove(entityId);
            }
            else if (itemWrapper.Type == typeof(ReportDefinitionCategory))
            {
                RemoveOrReplaceCategory(entityId, _reportCategories);
            }
            else if (itemWrapper.Type == typeof(ReportBlockCategory))
            {
                RemoveOrReplaceCategory(entityId, _blockCategories);
            }
            else if (itemWrapper.Type == typeof(SchemeCategory))
            {
                RemoveOrReplaceCategory(entityId, _schemeCategories);
            }
        }

        /// <summary>
        /// Replaces a category with its cloned instance if one exists, otherwise removes it
        /// </summary>
        /// <typeparam name="T">The category type</typeparam>
        /// <param name="categoryId">The id of the category</param>
        /// <param name="categoryDictionary">The categories of the type held by the context</param>
        private void RemoveOrReplaceCategory<T>(Guid categoryId, Dictionary<Guid, T> categoryDictionary) where T : BaseEntity
        {
            BaseEntity clonedCategory;
            // A cloned category takes the place of the original under the same id instead of being
            // dropped, so relations that hold this category id still point at an entry.
            if (PackageTreeHelper.ClonedCategoryCache.TryGetValue(categoryId, out clonedCategory))
            {
                // The cast relies on the cache holding a clone of the same category type as the
                // dictionary; a different type throws InvalidCastException.
                categoryDictionary[categoryId] = (T)clonedCategory;
                return;
            }

            categoryDictionary.Remove(categoryId);
        }

        /// <summary>
        /// Records the entities and items dependant on a parent entity
        /// </summary>
        internal class EntityDependancies : IComparable<EntityDependancies>
        {
            private BaseEntity _parentEntity;
            private BaseEntity _existingEntity;
            private HashSet<BaseEntity> _dependantEntities;
            private HashSet<string> _dependantIds;

            public EntityDependancies(BaseEntity entity)
                : this(entity, null)
            {
            }

            public EntityDependancies(BaseEntity entity, BaseEntity existing)
            {
                _parentEntity = entity;
                _existingEntity = existing;
                _dependantEntities = new HashSet<BaseEntity>();
                _dependantIds = new HashSet<string>();
            }

            /// <summary>
            /// Gets the id of the parent entity, or an empty id for top level items
            /// </summary>
            public Guid ParentEntityId
            {
                get
                {
                    if (_parentEntity != null)
                    {
                        return _parentEntity.Id;
                    }

                    // Top level items, those with a null parent, share Guid.Empty as their sort
                    // key, so all of them collect in one entry.
                    return Guid.Empty;
                }
            }

            /// <summary>
            /// Gets the parent entity
            /// </summary>
            public BaseEntity ParentEntity
            {
                get { return _parentEntity; }
            }

            /// <summary>
            /// Gets or sets the instance of the parent entity already in the system
            /// </summary>
            public BaseEntity ExistingInstance
            {
                get { return _existingEntity; }
                set { _existingEntity = value; }
            }

            /// <summary>
            /// Adds a dependant entity
            /// </summary>
            /// <param name="child">The dependant entity</param>
            public void AddChildEntity(BaseEntity child)
            {
                // The HashSet already ignores duplicates. Entity equality follows BaseEntity's
                // Equals, so two distinct instances with the same id are kept only if that Equals
                // treats them as different.
                if (!_dependantEntities.Contains(child))
                {
                    _dependantEntities.Add(child);
                }
            }

            /// <summary>
            /// Adds a dependant item identifier
            /// </summary>
            /// <param name="id">The identifier of the dependant item</param>
            public void AddChildItem(string id)
            {
                if (!_dependantIds.Contains(id))
                {
                    _dependantIds.Add(id);
                }
            }

            /// <summary>
            /// Gets the dependant entities
            /// </summary>
            public ICollection<BaseEntity> DependantEntities
            {
                get { return _dependantEntities; }
            }

            /// <summary>
            /// Gets the dependant item identifiers
            /// </summary>
            public ICollection<string> DependantIds
            {
                get { return _dependantIds; }
            }

            public int CompareTo(EntityDependancies Rhs)
            {
                // Ordering is by parent id alone; the existing instance and the children play no
                // part, which is why a duplicate record and a dependancy record for the same id
                // land on the same entry.
                return ParentEntityId.CompareTo(Rhs.ParentEntityId);
            }
        }
    }
}
