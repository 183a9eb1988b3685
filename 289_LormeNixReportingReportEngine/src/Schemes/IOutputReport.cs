using LormeNix.Reporting.ReportEngine.DataContext;
using System;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Description for IOutputReport.
    /// </summary>
    /// <typeparam name="TDeliveryDefinition"> The delivery definition type<br />
    /// </typeparam>
    /// <seealso cref="ICloneable"/>
    public interface IOutputReport<TDeliveryDefinition> : ICloneable
        where TDeliveryDefinition : class, IDeliveryDefinition
    {
        #region Properties
        /// <summary>
        /// Gets property Id. The unique identifier.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets property ReportName. The report name.
        /// </summary>
        string ReportName { get; }

        /// <summary>
        /// Gets property ReportDescription. The description of the report
        /// </summary>
        string ReportDescription { get; }

        /// <summary>
        /// Gets or sets DeliveryDefinition. The definition governing the delivery of the file from this report
        /// </summary>
        TDeliveryDefinition DeliveryDefinition { get; set; }

        /// <summary>
        /// Gets OverriddenDeliveryDefinition. The transformed version of DeliveryDefinition
        /// </summary>
        TDeliveryDefinition OverriddenDeliveryDefinition { get; }

        /// <summary>
        /// Gets or sets ReportDefinitionId. The id of the related report definition
        /// </summary>
        Guid ReportDefinitionId { get; set; }

        /// <summary>
        /// Gets property Template. The template to use. (optional depending on <see cref="LormeNix.Reporting.ReportEngine.Definitions.UiRequirements" />
        /// </summary>
        string Template { get; }

        /// <summary>
        /// Gets the primary context type for the report.
        /// </summary>
        DataContextType? PrimaryDataContextType { get; }

        /// <summary>
        /// Gets the secondary context type for the report (Not Allowed in an <see cref="OutputReport" />).
        /// </summary>
        DataContextType? SecondaryDataContextType { get; }

        /// <summary>
        /// Gets a comma-separated string of all data context types supported by this package.
        /// </summary>
        /// <remarks>
        /// This will either be a single item repeated twice if <see cref="UiRequirements" />.<see cref="LormeNix.Reporting.ReportEngine.Definitions.UiRequirements.CollationFlow" /> is <see cref="CollationFlow.Multiple" />,
        /// or of the form "{<see cref="PrimaryDataContextType" />},{<see cref="SecondaryDataContextType" />}".
        /// </remarks>
        string MultiContext { get; }
        #endregion

        #region Method Definition
        /// <summary>
        /// Gets the delivery definition contained in this instance.
        /// </summary>
        /// <param name="deliveryDefinition">Returns the scheme delivery definition if available</param>
        /// <returns>True if scheme delivery definition is available in this instance, otherwise false if we should revert to report defaults</returns>
        bool TryGetDeliveryDefinition(out TDeliveryDefinition deliveryDefinition);
        #endregion
    }
}
