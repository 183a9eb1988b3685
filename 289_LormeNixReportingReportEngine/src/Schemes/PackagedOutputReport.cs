using System;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Defines an output report for use by a OutputReportGroup.
    /// </summary>
    public class PackagedOutputReport : IOutputReport<PackagedDeliveryTarget>, ICloneable
    {
        private Guid               _id;
        private PackagedDeliveryTarget _deliveryTarget;
        private string             _reportName;
        private Guid               _reportDefinitionId;
        private string             _reportDescription;
        private string             _template;
        private DataContextType? _primaryDataContextType;
        private DataContextType? _secondaryDataContextType;
        /// <summary>
        /// Declared nullable, so a report may have no multi-context value at all.
        /// </summary>
        private string?            _multiContext;

        /// <summary>
        /// The parameterless constructor leaves DeliveryDefinition null, so
        /// TryGetDeliveryDefinition returns false until a target is assigned.
        /// </summary>
        public PackagedOutputReport()
        {
        }

        /// <inheritdoc />
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <inheritdoc />
        public PackagedDeliveryTarget DeliveryDefinition
        {
            get { return _deliveryTarget; }
            set { _deliveryTarget = value; }
        }

        /// <inheritdoc />
        public PackagedDeliveryTarget? OverriddenDeliveryDefinition => null;

        /// <summary>
        /// The name of the report. This must be unique within the scheme.
        /// </summary>
        public string ReportName
        {
            get { return _reportName; }
            set { _reportName = value; }
        }

        /// <summary>
        /// Id of the ReportDefinition to load to provide the template.
        /// </summary>
        public Guid ReportDefinitionId
        {
            get { return _reportDefinitionId; }
            set { _reportDefinitionId = value; }
        }

        /// <summary>
        /// Descriptive text to help the user understand what the report is used for.
        /// </summary>
        public string ReportDescription
        {
            get { return _reportDescription; }
            set { _reportDescription = value; }
        }

        /// <inheritdoc />
        public string Template
        {
            get { return _template; }
            set { _template = value; }
        }

        /// <inheritdoc />
        public DataContextType? PrimaryDataContextType
        {
            get { return _primaryDataContextType; }
            set { _primaryDataContextType = value; }
        }

        /// <inheritdoc />
        public DataContextType? SecondaryDataContextType
        {
            get { return _secondaryDataContextType; }
            set { _secondaryDataContextType = value; }
        }

        /// <inheritdoc />
        public string? MultiContext
        {
            get { return _multiContext; }
            set { _multiContext = value; }
        }

        #region ICloneable

        /// <inheritdoc cref="ICloneable.Clone"/>
        public object Clone()
        {
            // The delivery target is cloned as well, so changes to the copy's target do not reach
            // this report; a null target stays null through the conditional access.
            var deliveryTarget = new PackagedOutputReport
                {
                    _id                         = _id, 
                    _deliveryTarget             = _deliveryTarget?.Clone() as PackagedDeliveryTarget,
                    _reportName                 = _reportName,
                    _reportDefinitionId         = _reportDefinitionId,
                    _reportDescription          = _reportDescription,
                    _template                   = _template,
                    _primaryDataContextType     = _primaryDataContextType,
                    _secondaryDataContextType   = _secondaryDataContextType,
                    _multiContext               = _multiContext,
                };

            return deliveryTarget; 
        }

        #endregion

        /// <summary>
        /// Try to find any delivery target that will apply to this report.
        /// </summary>
        /// <param name="deliveryDefinition">The PackagedDeliveryTarget we are currently using.</param>
        /// <returns>True if this report has a specific delivery target and it is deliveryDefinition, or false if not.</returns>
        public bool TryGetDeliveryDefinition(out PackagedDeliveryTarget deliveryDefinition)
        {
            // The out value is the stored target or null; the result is true exactly when it is
            // not null.
            deliveryDefinition = _deliveryTarget;
            return deliveryDefinition != null;
        }
    }
}
