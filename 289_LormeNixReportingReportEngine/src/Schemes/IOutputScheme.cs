using LormeNix.Reporting.ReportEngine.Definitions;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Description for IOutputScheme.
    /// </summary>
    public interface IOutputScheme<TOutputReport, TDeliveryDefinition>
        where TOutputReport : class, IOutputReport<TDeliveryDefinition>
        where TDeliveryDefinition : class, IDeliveryDefinition
    {
        #region Properties

        /// <summary>
        /// Unique Identifier for the Output Scheme
        /// </summary> 
        Guid Id { get; }

        /// <summary>
        /// A name for the Output Scheme
        /// </summary>  
        string Name { get; set; }

        /// <summary>
        /// A description for the Output Scheme
        /// </summary>  
        string Description { get; set; }

        /// <summary>
        /// The definition governing the delivery of this file
        /// </summary>  
        TDeliveryDefinition DeliveryDefinition { get; set; }

        /// <summary>
        /// The transformed version of DeliveryDefinition
        /// </summary>  
        TDeliveryDefinition OverriddenDeliveryDefinition { get; }

        /// <summary>
        /// The configured output reports 
        /// </summary>  
        IReadOnlyList<TOutputReport> OutputReports { get; }

        /// <summary>
        /// The configured output reports in sorted order
        /// </summary>  
        IReadOnlyList<TOutputReport> SortedOutputReports { get; }

        /// <summary>
        /// Output Scheme can support both a Primary and a Secondary context. Setting this to true will mean only the primary context for the output report is is respected.
        /// </summary>
        bool SuppressSecondaryContext { get; set; }
        #endregion

        #region Method Definitions
        /// <summary>
        /// Indicates whether this instance represents a client-supplied <see cref="ReportDefinition" />.
        /// </summary>
        bool IsReportWrapper();

        /// <summary>
        /// Determines whether the target <see cref="IOutputReport{TDeliveryDefinition}"/> is associated with an existing <see cref="ReportDefinition"/>.
        /// </summary>
        /// <param name="outputReportId">The identifier of the target <see cref="IOutputReport{TDeliveryDefinition}"/>.</param>
        /// <param name="outputReport">If the target <see cref="IOutputReport{TDeliveryDefinition}"/> exists, returns it; otherwise returns <c>null</c>.</param>
        /// <returns><c>true</c> if a match was found; otherwise, <c>false</c>.</returns>
        bool TryGetOutputReportById(Guid outputReportId, out TOutputReport outputReport);

        /// <summary>
        /// Gets the delivery definition contained in this instance.
        /// </summary>
        /// <param name="deliveryDefinition">Returns the scheme delivery definition if available</param>
        /// <returns>True if scheme delivery definition is available in this instance, otherwise false if we should revert to report defaults</returns>
        bool TryGetDeliveryDefinition(out TDeliveryDefinition deliveryDefinition);

        #endregion
    }
}
