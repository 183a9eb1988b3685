using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using LormeNix.Reporting.BusinessEntities.Connection;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Helpers;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessEntities.Output.CollationFlow;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.Helper.Output
{
    /// <summary>
    /// Defines the requirements to evaluate a OutputScheme at runtime.
    /// </summary>
    public class OutputSchemeRuntimeRequirements
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so RefreshSchemeData always re-reads
        /// this same scheme instance.
        /// </summary>
        private OutputScheme _scheme;

        /// <summary>
        /// Gets the OutputScheme associated with these requirements.
        /// </summary>
        public OutputScheme Scheme
        {
            get { return _scheme; }
        }

        #region DataContext

        private IOutputDataProvider _primaryDataProvider;
        private IContextManager _primaryContextManager;

        private string _otherDataProviderNames;

        private List<string> _connectionStrings;

        /// <summary>
        /// Gets or sets the primary DataProvider to be used.
        /// <remarks>Default is gotten from the OutputScheme.</remarks>
        /// </summary>
        public IOutputDataProvider PrimaryDataProvider
        {
            get { return _primaryDataProvider; }
            set { _primaryDataProvider = value; }
        }

        /// <summary>
        /// Gets the primary DataProvider key.
        /// </summary>
        public string PrimaryDataProviderKey
        {
            get
            {
                if (_primaryDataProvider != null)
                {
                    // The key is the runtime type's full name, so two providers of the same class
                    // share a key; it is empty when no provider was found.
                    return _primaryDataProvider.GetType().ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the primary ContextManager to be used.
        /// <remarks>Default is gotten from the OutputScheme.</remarks>
        /// </summary>
        public IContextManager PrimaryContextManager
        {
            get { return _primaryContextManager; }
            set { _primaryContextManager = value; }
        }

        /// <summary>
        /// Gets or sets the other DataProvider names.
        /// <remarks>Default is empty.</remarks>
        /// </summary>
        public string OtherDataProviderNames
        {
            get { return _otherDataProviderNames; }
            set { _otherDataProviderNames = value; }
        }

        /// <summary>
        /// Gets or sets the connection strings to the primary data provider, and to the plug-ins, if applicable.
        /// <remarks>Default is empty.</remarks>
        /// </summary>
        public List<string> ConnectionStrings
        {
            get { return _connectionStrings; }
            set { _connectionStrings = value; }
        }

        /// <summary>
        /// Gets or sets the allowed context types.
        /// </summary>
        public IList<DataContextType> AllowedContextTypes
        {
            get { return _allowedContextTypes; }
            set { _allowedContextTypes = value; }
        }
        private IList<DataContextType> _allowedContextTypes;

        /// <summary>
        /// Gets or sets the inferred primary context type.
        /// </summary>
        public DataContextType InferredPrimaryContextType
        {
            get { return _inferredPrimaryContextType; }
            set { _inferredPrimaryContextType = value; }
        }
        private DataContextType _inferredPrimaryContextType;

        /// <summary>
        /// Gets or sets the inferred secondary context type.
        /// </summary>
        public DataContextType InferredSecondaryContextType
        {
            get { return _inferredSecondaryContextType; }
            set { _inferredSecondaryContextType = value; }
        }
        private DataContextType _inferredSecondaryContextType;

        /// <summary>
        /// Gets an indicator (<c>true</c> / <c>false</c>) if this scheme has a valid secondary context.
        /// </summary>
        public bool HasSecondaryContext
        {
            // Zero is checked as well as None because a default or unset enum value also means
            // there is no secondary context.
            get { return !((InferredSecondaryContextType == DataContextType.None) || (InferredSecondaryContextType == 0)); }
        }

        private bool _needsSecondaryContextInput;

        /// <summary>
        /// Gets an indicator(<c>true</c> / <c>false</c>) if this scheme needs secondary contextual input.
        /// It has a valid secondary context type and is NOT suppressed.
        /// </summary>
        public bool NeedsSecondaryContextInput
        {
            get { return _needsSecondaryContextInput; }
        }

        /// <summary>
        /// Gets an (<c>true</c> / <c>false</c>) indicating if this scheme allows for multiple (more than one) data contexts to be selected for Print, Email, etc.
        /// </summary>
        public bool AllowMultiplePrimarySelection
        {
            // Always true; nothing in this class restricts multiple primary selection.
            get { return true; }
        }
        #endregion DataContext

        /// <summary>
        /// Constructs an OutputSchemeRuntimeRequirements for the given OutputScheme.
        /// </summary>
        /// <param name="scheme"></param>
        public OutputSchemeRuntimeRequirements(OutputScheme scheme)
        {
            // refresh any Obsolete Flow or Graphic File information, update it to the latest version
            if(scheme.ObsoleteCollationFlow != null)
            {
                // The obsolete flow is upgraded before the refresh so that RefreshCollationFlow
                // works on the current format and not the obsolete one.
                OutputSchemeManagerBC.UpgradeCollationFlowToXml(scheme);
            }
            
            OutputSchemeManagerBC.RefreshCollationFlow(scheme, false);

            // The scheme must be stored before the two initializers below, because both read
            // _scheme.
            _scheme = scheme;

            // Load ConnectionStrings with at least an empty string.
            _connectionStrings = new List<string>();

            // Initialize data contexts and providers
            InitializeContextTypes();
            // This must run after the list above is created, because it appends connection strings
            // to it.
            InitializeDataProviderData();

            // Initialized _needsSecondaryContextInput
            _needsSecondaryContextInput = (HasSecondaryContext && !scheme.SuppressSecondaryContext);
        }

        /// <summary>
        /// This pulls data from the OutputScheme to update all of the
        /// required data on this object.  Useful if the OutputScheme
        /// is not constant over the whole life-time of this object.
        /// </summary>
        public void RefreshSchemeData()
        {
            // Recalculate allowed types
            InitializeContextTypes();
            _needsSecondaryContextInput = (HasSecondaryContext && !_scheme.SuppressSecondaryContext);

            // Initialize data providers
            InitializeDataProviderData();
        }

        /// <summary>
        /// Recalculate the required differences between the current RFR
        /// and the givenscheme to determine possible nulls, contexts and
        /// ViewDescriptorFiles.
        /// </summary>
        private void InitializeContextTypes()
        {
            // On refresh the allowed types, the inferred types and the secondary context flag are
            // recomputed from the scheme as it stands now.
            List<DataContextType> allowedContextTypes;
            DataContextType primaryContextType, secondaryContextType;

            OutputSchemeBC.GetRuntimeContextTypes(_scheme,
                                                                   out allowedContextTypes,
                                                                   out primaryContextType, out secondaryContextType);

            UpdateContextData(allowedContextTypes, primaryContextType, secondaryContextType);
        }

        /// <summary>
        /// Update the context data based on the updated DataContextTypes, and calculates all
        /// of the required information about the DataContext.
        /// </summary>
        /// <param name="allowedContextTypes">List of all allowable DataContextTypes based on the
        /// given OutputScheme's flow and graphic file information.</param>
        /// <param name="primaryContextType">The required primary DataContextType.</param>
        /// <param name="secondaryContextType">The inferred secondary DataContextType.</param>
        private void UpdateContextData(List<DataContextType> allowedContextTypes, DataContextType primaryContextType, DataContextType secondaryContextType)
        {
            // Ensure that appropriate reports exist for each type.
            if ((allowedContextTypes == null) || allowedContextTypes.Count == 0)
            {
                // A null or empty list is replaced by one holding only the primary type, or left
                // empty if the primary is None.
                if (allowedContextTypes == null)
                {
                    allowedContextTypes = new List<DataContextType>();
                }

                if (primaryContextType != DataContextType.None)
                {
                    allowedContextTypes.Add(primaryContextType);
                }
            }

            // If the two types are the same, then don't allow a secondary context.
            // e.g. we don't need a hub run in a run context scheme.
            if (primaryContextType == secondaryContextType)
            {
                // A secondary context equal to the primary is dropped, so HasSecondaryContext is
                // false whenever the two match.
                secondaryContextType = DataContextType.None;
            }

            AllowedContextTypes = allowedContextTypes;
            InferredPrimaryContextType = primaryContextType;
            InferredSecondaryContextType = secondaryContextType;
        }

        /// <summary>
        /// Initializes the DataProvider and associated selection data.
        /// </summary>
        private void InitializeDataProviderData()
        {
            List<string> connectionStrings;
            // Only the first provider becomes primary; the rest are only listed by display name in
            // OtherDataProviderNames.
            List<IOutputDataProvider> primaryDataProviders = EntityDataProviderHelper.GetDataProvidersFromScheme(_scheme, out connectionStrings);
            ConnectionStrings.Clear();

            if (primaryDataProviders.Count > 0)
            {
                PrimaryDataProvider = primaryDataProviders[0];

                // Using the PrimaryDataProvider, load the ContextManager and add the connection strings.
                PrimaryContextManager = DataProviderHelper.LoadDataProviderContextManager(primaryDataProviders[0]);
                ConnectionStrings.AddRange(connectionStrings);

                if (primaryDataProviders.Count > 1)
                {
                    StringBuilder primaryDataProviderDisplayNames = new StringBuilder();

                    // The loop starts at 1 because index 0 is the primary provider. With three
                    // providers A, B, C and a list separator of ",", the result is "B, C".
                    for (int rdpi = 1; rdpi < primaryDataProviders.Count; rdpi++)
                    {
                        if (primaryDataProviderDisplayNames.Length > 0)
                        {
                            primaryDataProviderDisplayNames.Append(CultureInfo.CurrentUICulture.TextInfo.ListSeparator);
                            primaryDataProviderDisplayNames.Append(" "); // ...add a space for readability.
                        }

                        primaryDataProviderDisplayNames.Append(DataProviderHelper.GetDataProviderDisplayName(primaryDataProviders[rdpi]));
                    }

                    OtherDataProviderNames = primaryDataProviderDisplayNames.ToString();
                }
                else
                {
                    OtherDataProviderNames = string.Empty;
                }
            }
            else
            {
                // With no providers, the fields are reset so a refresh does not leave stale values
                // from an earlier scheme state.
                PrimaryDataProvider = null;
                PrimaryContextManager = null;
                OtherDataProviderNames = string.Empty;
            }
        }
    }
}
