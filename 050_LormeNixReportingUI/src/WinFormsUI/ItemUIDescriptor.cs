using System;
using System.Collections.Generic;

using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.UI.WinFormsUI
{
    /// <summary>
    /// Defines the set of information used to display a Report or Scheme in the WinFormsUI.
    /// </summary>
    public class ItemUIDescriptor : BaseUIDescriptor
    {
        /// <summary>
        /// A key that identifies the primary Data Provider for the wrapped item.
        /// </summary>
        public string PrimaryDataProviderKey { get { return _primaryDataProviderKey; } }

        /// <summary>
        /// Other Data Providers that are used by the wrapped item.
        /// </summary>
        public IList<string> OtherDataProviderKeys { get { return _otherDataProviderKeys; } }

        /// <summary>
        /// A collected of Context Types that the wrapped item will accept when generating output.
        /// </summary>
        public IList<DataContextType> AllowedContextTypes { get { return _allowedContextTypes; } }

        /// <summary>
        /// The Data Context Type when used as the Primary Data Context.
        /// </summary>
        public DataContextType DefaultPrimaryContextType { get { return _primaryContextType; } }

        /// <summary>
        /// The Data Context Type when used as the Secondary Data Context.
        /// </summary>
        public DataContextType SecondaryContextType { get { return _secondaryContextType; } }

        /// <summary>
        /// Attempts to retrieve the information for an Item (Report or Scheme) with a given ID.
        /// </summary>
        /// <param name="itemId">The ID for the Item.</param>
        /// <param name="uiDescriptor">The descriptor for the Item, or null if it could not be found.</param>
        /// <param name="error">A message describing the result.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public static bool TryGetItemUIData( Guid itemId, out ItemUIDescriptor uiDescriptor, out string error )
        {
            // An empty ID is rejected before querying either table.
            if ( itemId == Guid.Empty )
            {
                uiDescriptor = null;
                error = ReportingResourceHelper.GetResourceString( "WinFormsUI_Error_MustHaveId" );
                return false;
            }

            // Output Schemes are checked before Reports, so if both tables held the same ID the
            // Scheme would win.
            OutputScheme scheme = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().Get( itemId );
            if ( null != scheme )
            {
                uiDescriptor = new ItemUIDescriptor( scheme );
                error = ReportingResourceHelper.GetResourceString( "WinFormsUI_SchemeLoaded" );
                return true;
            }

            // Reached only when no Scheme matched this ID.
            ReportDefinition report = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get( itemId );
            if ( null != report )
            {
                uiDescriptor = new ItemUIDescriptor( report );
                error = ReportingResourceHelper.GetResourceString( "WinFormsUI_ReportLoaded" );
                return true;
            }

            uiDescriptor = null;
            error = ReportingResourceHelper.GetResourceString( "WinFormsUI_Error_MissingId" );
            return false;
        }

        /// <summary>
        /// The Scheme's thumbnail is optional; a Scheme with no shared image passes null bytes to
        /// the base.
        /// </summary>
        internal ItemUIDescriptor( OutputScheme scheme ) :
            base( scheme.Id, scheme.UiName, scheme.UiDescription, scheme.SharedImage?.ThumbnailBytes, scheme.GetType() )
        {
            List<string> dataProviderKeys = EntityDataProviderHelper.GetLormeNixDataProviderKeysFromScheme( scheme );
            InitializeDataProviderData( dataProviderKeys );

            List<DataContextType> allowedCtx = null;
            // The context types for a Scheme are worked out at runtime by the business logic,
            // which fills all three values through the ref arguments.
            OutputSchemeBC.GetRuntimeContextTypes( scheme, out allowedCtx, out _primaryContextType, out _secondaryContextType );
            _allowedContextTypes = allowedCtx;
        }

        internal ItemUIDescriptor( ReportDefinition report ) :
            base( report.Id, report.UiName, report.UiDescription, report.SharedImage?.ThumbnailBytes, report.GetType() )
        {
            List<string> dataProviderKeys = EntityDataProviderHelper.GetLormeNixDataProviderKeysFromReport( report );
            InitializeDataProviderData( dataProviderKeys );

            // A Report states its context types directly; a missing primary or secondary type
            // becomes Undefined rather than null.
            _allowedContextTypes = DataContextHelper.DefineAllowedContextTypes( report.MultiContext );
            _primaryContextType = report.PrimaryRequiredDataContextType.GetValueOrDefault( DataContextType.Null );
            _secondaryContextType = report.SecondaryRequiredDataContextType.GetValueOrDefault( DataContextType.Null );
        }

        /// <summary>
        /// The first key is the primary provider and the rest are "others". For example, keys {A,
        /// B, C} give primary A and others {B, C}. For {A} alone the primary is A and the others
        /// stay null. For an empty list both stay null, so callers must check for null rather than
        /// an empty list.
        /// </summary>
        private void InitializeDataProviderData( List<string> dataProviderKeys )
        {
            if ( 0 < dataProviderKeys.Count )
            {
                _primaryDataProviderKey = dataProviderKeys[0];

                // Special situation - we don't set the Others collection if we only have the Primary.
                if ( 1 < dataProviderKeys.Count )
                {
                    // The capacity excludes the primary key, which is already stored separately.
                    _otherDataProviderKeys = new List<string>( dataProviderKeys.Count - 1 );
                    for ( int idx = 1; idx < dataProviderKeys.Count; ++idx )
                    {
                        _otherDataProviderKeys.Add( dataProviderKeys[idx] );
                    }
                }
            }
        }

        private string _primaryDataProviderKey;
        private IList<string> _otherDataProviderKeys;
        private IList<DataContextType> _allowedContextTypes;
        private DataContextType _primaryContextType;
        private DataContextType _secondaryContextType;
    }
}
