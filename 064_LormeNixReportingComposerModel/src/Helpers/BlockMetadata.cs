using System;
using System.Collections.Generic;
using System.Diagnostics;

using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// The BlockMetadata holds data that identifies a Report-Block, normally used to populate an explorer item.
    /// It is assumed to be immutable while retrieved from the report-block, and will need a refresh if the template changes.
    /// </summary>
    public class BlockMetadata : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Created on first use and shared by every metadata instance whose block could not be
        /// found.
        /// </summary>
        private static ReportBlock _missingBlockEntity;

        /// <summary>
        /// A shared empty set returned when the definition has no shared settings; callers must not
        /// add to it.
        /// </summary>
        private static readonly HashSet<Guid> _emptySharedSettingIds = new HashSet<Guid>();

        private Guid _id;
        private ReportBlock _entity;
        private ReportDefn _blockDefinition;
        private IContextManager _primaryContextManager;
        private List<DataContextType> _requiredParentContextTypes;

        private Dictionary<string, BlockParameter> _parameters;
        private double _physicalWidth = double.NaN;
        private double _physicalHeight = double.NaN;
        private string _relativeHeightText;
        private RSizeExpression _relativeHeightExpression;

        private bool _usesUnits;
        private bool _usesLocalization;
        private bool _hasBlockSettings;
        private bool _hasCustomizableCris;
        private bool _isDeleted;
        private bool _hasErrors;

        /// <summary>
        /// Return a shared instance of our so-call missing value, to be used by any BlockMetadata instance not found into a DataTable instance.
        /// This seems to be intended for display purposes, so a user can tell the difference between a healthy Catalog and a poorly synchronized one.
        /// </summary>
        private static ReportBlock MissingBlockEntity
        {
            get
            {
                if (_missingBlockEntity == null)
                {
                    // Guid.Empty keeps the placeholder apart from any real block id.
                    _missingBlockEntity = new ReportBlock(
                                    Guid.Empty,
                                    ReportingResourceHelper.GetResourceString("BlockMetadata_MissingBlock_DisplayName"),
                                    ReportingResourceHelper.GetResourceString("BlockMetadata_MissingBlock_Description"),
                                    string.Empty,
                                    null,
                                    TargetRegion.AnyRegion,
                                    BlockLayoutType.Spanning,
                                    DataContextType.None,
                                    true,
                                    true,
                                    null);
                    _missingBlockEntity.SharedImage = WindowHelper.CreateSharedImageFromGdiPlusIcon(System.Drawing.SystemIcons.Warning);
                }
                return _missingBlockEntity;
            }
        }

        public Guid ReportBlockId
        {
            get { return _id; }
        }

        public ReportBlock BlockEntity
        {
            get
            {
                return _entity;
            }
            private set
            {
                // The change notification uses the property name BlockEntity.
                UpdateProperty<ReportBlock>(nameof(BlockEntity), ref _entity, value);
            }
        }

        public ReportDefn BlockDefinition
        {
            get { return _blockDefinition; }
        }

        public IContextManager PrimaryContextManager
        {
            get { return _primaryContextManager; }
            private set
            {
                UpdateProperty<IContextManager>(nameof(PrimaryContextManager), ref _primaryContextManager, value);
            }
        }

        public List<DataContextType> RequiredParentContextTypes
        {
            get { return _requiredParentContextTypes; }
        }

        public double PhysicalWidth
        {
            get
            {
                if (!double.IsNaN(_physicalWidth))
                {
                    return _physicalWidth;
                }

                // If we don't know, take a reasonable guess:
                return 6 * 16.0;
            }
            private set
            {
                UpdateProperty<double>(nameof(PhysicalWidth), ref _physicalWidth, value);
            }
        }

        public double PhysicalHeight
        {
            get
            {
                if (!double.IsNaN(_physicalHeight))
                {
                    return _physicalHeight;
                }

                // If we don't know, take a reasonable guess:
                return 6 * 16.0;
            }
            private set
            {
                UpdateProperty<double>(nameof(PhysicalHeight), ref _physicalHeight, value);
            }
        }

        public ICollection<BlockParameter> Parameters
        {
            // The dictionary only holds parameters without an Id, so shared parameters never show
            // up here.
            get { return _parameters.Values; }
        }

        public HashSet<Guid> SharedSettingIds
        {
            get
            {
                if (_blockDefinition != null && _blockDefinition.SharedSettingIdsReferenced != null)
                {
                    return _blockDefinition.SharedSettingIdsReferenced;
                }

                // Returned when there is no definition or it references no shared settings, so
                // UsesSharedSettings is false instead of failing.
                return _emptySharedSettingIds;
            }
        }

        public bool UsesUnits
        {
            get { return _usesUnits; }
            private set
            {
                UpdateProperty<bool>(nameof(UsesUnits), ref _usesUnits, value);
            }
        }

        public bool UsesLocalization
        {
            get { return _usesLocalization; }
            private set
            {
                UpdateProperty<bool>(nameof(UsesLocalization), ref _usesLocalization, value);
            }
        }

        /// <summary>
        /// Test whether this report block renders user settings
        /// </summary>
        public bool HasSettings
        {
            get { return _hasBlockSettings; }
            private set
            {
                UpdateProperty<bool>(nameof(HasSettings), ref _hasBlockSettings, value);
            }
        }

        public bool UsesSharedSettings
        {
            get { return this.SharedSettingIds.Count > 0; }
        }

        public bool HasCustomizableCris
        {
            get { return _hasCustomizableCris; }
            private set
            {
                UpdateProperty<bool>(nameof(HasCustomizableCris), ref _hasCustomizableCris, value);
            }
        }

        public bool IsDeleted
        {
            get { return _isDeleted; }
            private set
            {
                UpdateProperty<bool>(nameof(IsDeleted), ref _isDeleted, value);
            }
        }

        public bool HasErrors
        {
            get { return _hasErrors; }
            private set
            {
                UpdateProperty<bool>(nameof(HasErrors), ref _hasErrors, value);
            }
        }

        internal RSizeExpression RelativeHeightExpression
        {
            get { return _relativeHeightExpression; }
        }

        private string RelativeHeightText
        {
            get
            {
                return _relativeHeightText;
            }
            set
            {
                // The expression is re-parsed only when the text changes.
                if (_relativeHeightText != value)
                {
                    _relativeHeightText = value;

                    // Force our cached Expression to regenerate itself.  This will allow us to defer its cost if we never use it
                    if (!string.IsNullOrEmpty(_relativeHeightText))
                    {
                        // The parser replaces the cached instance with the parsed expression.
                        RSizeParser.Instance.Parse(_relativeHeightText, out _relativeHeightExpression);
                    }
                    else
                    {
                        _relativeHeightExpression = null;
                    }

                    OnPropertyChanged(nameof(RelativeHeightExpression));
                }
            }
        }

        /// <summary>
        /// The main constructor for a BlockMetadata, which initialises a report-block by:
        /// 1. Retrieving a complete copy of the ReportBlock entity;
        /// 2. Initialising ourself by calling Refresh(), which initialises our RdlDefinition.
        /// </summary>
        /// <param name="reportBlockId"></param>
        public BlockMetadata(Guid reportBlockId)
        {
            _id = reportBlockId;

            _parameters = new Dictionary<string, BlockParameter>();
            _requiredParentContextTypes = new List<DataContextType>();

            // Loads and parses the block at once, so a new instance already has its entity, size
            // and parameters.
            Refresh();
        }

        public double GetBlockHeight(double pageWidth, double pageHeight)
        {
            // A relative height is worked out from the page size given; otherwise the fixed or
            // fallback height is returned.
            if (_relativeHeightExpression != null)   // This has been presented as a relative size.
            {
                // Don't create anything unless we need it...
                ComposerSizeScope scope = ComposerSizeScope.Instance;
                // The relative expression is evaluated in points, so the page size is converted
                // into points and the result converted back to design units.
                scope.PageWidth = RSize.ConvertDouble(pageWidth, RSizeUnit.WpfUnits, RSizeUnit.Points);
                scope.PageHeight = RSize.ConvertDouble(pageHeight, RSizeUnit.WpfUnits, RSizeUnit.Points);

                double calculatedRel = _relativeHeightExpression.EvaluateRelative(null, RelativeTo.Height, scope);

                return RSize.ConvertDouble(calculatedRel, RSizeUnit.Points, RSizeUnit.WpfUnits);
            }

            return this.PhysicalHeight;
        }

        /// <summary>
        /// Create a ReportDefinitionSettings wrapper class for the settings defined in this report,
        /// e.g. parameters that the user can customize or report shared settings that we can look for an implement.
        /// </summary>
        /// <returns>Builds a new exposing structure that is easier to traverse that the definition.</returns>
        public ReportDefinitionSettings CreateDefaultSettings()
        {
            return new ReportDefinitionSettings(this.BlockDefinition, null, null);
        }

        /// <summary>
        /// Reload the entire structure from the entity manager.
        /// This is a slow operation, so use it when loading the ReportAuthor for the first time, not every time something might have changed.
        /// </summary>
        public bool Refresh()
        {
            // BlockEntity may be null after this call when the id is not found, which the branch
            // below handles.
            BlockEntity = ((RootEntityManagerBC<ReportBlock, ReportBlockManagerBC>)ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>()).Get(_id, null, false);

            // This will give us back all of the linked datasource and embedded report translations if they're missing in the entity itself.
            ReportDefinitionManagerBC.RealiseTemplatesForEntity<ReportBlock>(null, BlockEntity, false);

            // A block without a template is handled the same as a missing one.
            if (_entity != null && !string.IsNullOrEmpty(_entity.Template))
            {
                // Set through the property, so a change notification is raised when a block comes back
                // from deleted.
                IsDeleted = false;
                try
                {
                    RDLParser rdlParser = new RDLParser(_entity.Template, _entity.Id);

                    // Parse for Editor mode since we may not have valid data properties etc.
                    Report blockDefinition = rdlParser.Parse(true);
                    _blockDefinition = blockDefinition.ReportDefinition;

                    // Only errors are important here, not warnings which are helpful to the user but don't affect the include-ability of the report block.
                    HasErrors = _blockDefinition.ErrorMaxSeverity > 4;

                    RefreshFromBlockTemplate();
                }
                catch (Exception ex)
                {
                    // A parse failure leaves the earlier definition and sizes in place and still
                    // returns true when the entity exists.
                    System.Diagnostics.Trace.WriteLine("Error parsing RDL: " + ex.Message);
                }
            }
            else
            {
                // We failed to find the block we need, so mark it for deletion.
                BlockEntity = MissingBlockEntity;
                PhysicalWidth = Double.NaN;
                PhysicalHeight = Double.NaN;
                RelativeHeightText = null;
                PrimaryContextManager = null;
                _requiredParentContextTypes.Clear();
                OnPropertyChanged("RequiredParentContextTypes");
                IsDeleted = true;
            }

            // After a missing block, _entity holds the placeholder and the block is marked deleted,
            // so this returns false for it.
            return _entity != null && !_isDeleted;
        }

        /// <summary>
        /// Look up a parameter that's in our collection as identified by its name.
        /// </summary>
        /// <param name="name">The name of the parameter for which we want the object.</param>
        /// <param name="parameter">A caller supplied reference to a variable that we will populate with the found data.</param>
        /// <returns>True if we've found a valid parameter.</returns>
        public bool TryGetParameter(string name, out BlockParameter parameter)
        {
            return _parameters.TryGetValue(name, out parameter);
        }

        /// <summary>
        /// Initialises various values from the block template.
        /// </summary>
        private void RefreshFromBlockTemplate()
        {
            // The four flags are written straight into the fields, so the notifications below have
            // to be raised by hand.
            ReportEngineHelper.LoadReportDefinitionNeeds(_blockDefinition, out _usesUnits, out _usesLocalization, out _hasCustomizableCris, out _hasBlockSettings);

            OnPropertyChanged(nameof(UsesUnits));
            OnPropertyChanged(nameof(UsesLocalization));
            OnPropertyChanged(nameof(HasCustomizableCris));
            OnPropertyChanged(nameof(HasSettings));
            // Raised here because UsesSharedSettings is computed from the definition just parsed.
            OnPropertyChanged(nameof(UsesSharedSettings));

            // Assume the Geometry of the first page, since that should be the only page...
            if (_blockDefinition.ReportPages.Items.Count > 0)
            {
                ReportPage rPage = _blockDefinition.ReportPages.Items[0];

                // A report's Width is either a WPF Units size or (rarely) an "R" relative size: a percentage of either Page or Report.
                // Of course this doesn't actually handle the second case.
                if (ComposerSize.TryParseWpfUnitsSize(rPage.PageWidth.Original, out double newWidth))
                {
                    PhysicalWidth = newWidth;
                }
                else
                {
                    PhysicalWidth = double.NaN;
                }

                // We need to calculate our actual height based on the fixed, relative and autosized components of the Body area,
                // but we do not use the header and footer areas in calculating our height as we try to set the height of a copy of the
                // report-block into a potentially greater final report: here we're trying to find out how big our report actually is when
                // the fill area is collapsed to zero.
                if (rPage.Body != null)
                {
                    // The body height may be an "R" relative size, which is used occasionally.
                    if (ComposerSize.IsRelativeSize(rPage.Body.Height.Original))
                    {
                        PhysicalHeight = double.NaN;
                        RelativeHeightText = rPage.Body.Height.Original;
                    }

                    // Or WPF Units normally:
                    else if (ComposerSize.TryParseWpfUnitsSize(rPage.Body.Height.Original, out newWidth))
                    {
                        PhysicalHeight = newWidth;
                        RelativeHeightText = null;
                    }
                    else
                    {
                        // Something we didn't understand:
                        PhysicalHeight = double.NaN;
                        RelativeHeightText = null;
                    }
                }
            }

            if (_blockDefinition.DataSourcesDefn != null)
            {
                // Find out how to attribute the current context...
                foreach (DataSourceDefn datasource in _blockDefinition.DataSourcesDefn.Items.Values)
                {
                    // Only an external data source using the LormeNix provider can supply the
                    // primary context manager.
                    if (!ReportingDataProvider.IsInternalDataSource(datasource.Name.Nm) &&
                        datasource.ConnectionProperties != null &&
                        datasource.ConnectionProperties.DataProvider == "LormeNix")
                    {
                        string connectString = datasource.ConnectionProperties.ConnectstringValue;

                        if (!string.IsNullOrWhiteSpace(connectString))
                        {
                            try
                            {
                                // A load failure is reported but does not stop the scan; the first
                                // data source that yields a manager wins.
                                PrimaryContextManager = DataProviderHelper.LoadContextManager(connectString);
                            }
                            catch (Exception ex)
                            {
                                PrimaryContextManager = null;
                                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                            }

                            if (PrimaryContextManager != null)
                            {
                                break;
                            }
                        }
                    }
                }

            }

            _parameters.Clear();
            if (_blockDefinition.ReportParameters != null)
            {
                foreach (ReportParameter rdlParameter in _blockDefinition.ReportParameters.Items.Values)
                {
                    // If it has an Id, it's a shared parameter which we don't want to display. Similarily, we have hundreds of public parameters
                    // that the user doesn't need to know about, but which are needed.
                    if (!rdlParameter.Id.HasValue)
                    {
                        BlockParameter parameter = new BlockParameter(rdlParameter);
                        // Dictionary.Add throws on a repeated name, so _parameters is cleared
                        // above before each reload.
                        _parameters.Add(parameter.Name, parameter);
                    }
                }
            }

            if (_blockDefinition.ExSections != null)
            {
                if (_blockDefinition.ExSections.ParentRequiredContextTypes != null)
                {
                    // The list is replaced only when the template declares parent context types;
                    // otherwise the previous list is kept.
                    this._requiredParentContextTypes.Clear();
                    this._requiredParentContextTypes.AddRange(_blockDefinition.ExSections.ParentRequiredContextTypes);
                    OnPropertyChanged("RequiredParentContextTypes");
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        private bool UpdateProperty<T>(string name, ref T currentValue, T updateValue)
        {
            // The null check comes first so Equals is never called on a null current value.
            if (currentValue == null)
            {
                if (updateValue == null)
                {
                    return false;
                }
                else
                {
                    currentValue = updateValue;
                    OnPropertyChanged(name);
                    return true;
                }
            }

            if (currentValue.Equals(updateValue))
            {
                return false;
            }

            currentValue = updateValue;
            OnPropertyChanged(name);
            return true;
        }

        public override string ToString()
        {
            if (_entity != null)
            {
                return _entity.Name;
            }
            return "(deleted ReportBlock)";
        }

        /// <summary>
        /// Expose an event to notify the desginer if a property has changed, e.g. provoked by a call to Refresh.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
