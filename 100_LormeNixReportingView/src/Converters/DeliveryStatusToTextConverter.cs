namespace LormeNix.Reporting.View.Converters
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows.Data;

    using LormeNix.Reporting.BusinessEntities.Output;
    using LormeNix.Reporting.Resources;

    #endregion Using Directives

    #region Class DeliveryStatusToTextConverter

    /// <summary>
    /// Converts a delivery status to its display text.
    /// </summary>
    [ValueConversion(typeof(DeliveryStatus), typeof(string))]
    public class DeliveryStatusToTextConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts the delivery status to the localized text.
        /// </summary>
        /// <param name="value">The delivery status.</param>
        /// <param name="targetType">Target type of the value.</param>
        /// <param name="parameter">Parameters for the converter.</param>
        /// <param name="culture">User culture.</param>
        /// <returns>The text for the status.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-DeliveryStatus value makes the unboxing cast throw; only the enum
            // itself is accepted.
            switch ((DeliveryStatus)value)
            {
                // Each status maps to a resource key named "DeliveryStatus_" plus the member name.
                case DeliveryStatus.NotStarted:
                    return ReportingResourceHelper.GetResourceString("DeliveryStatus_NotStarted");
                case DeliveryStatus.InProgress:
                    return ReportingResourceHelper.GetResourceString("DeliveryStatus_InProgress");
                case DeliveryStatus.Waiting:
                    return ReportingResourceHelper.GetResourceString("DeliveryStatus_Waiting");
                case DeliveryStatus.Completed:
                    return ReportingResourceHelper.GetResourceString("DeliveryStatus_Completed");
                case DeliveryStatus.Cancelled:
                    return ReportingResourceHelper.GetResourceString("DeliveryStatus_Cancelled");
                case DeliveryStatus.Failed:
                    return ReportingResourceHelper.GetResourceString("DeliveryStatus_Failed");
                // Adding a status without a case here shows it as not started.
                case DeliveryStatus.FinalDeliveryPending:
                    return ReportingResourceHelper.GetResourceString("DeliveryStatus_FinalDeliveryPending");
                default:
                    // Values outside the listed members, such as a cast integer, display as not
                    // started.
                    return ReportingResourceHelper.GetResourceString("DeliveryStatus_NotStarted");
            }
        }

        /// <summary>
        /// Do nothing on reverse conversion.
        /// </summary>
        /// <param name="value">Given value.</param>
        /// <param name="targetType">Target type of the value.</param>
        /// <param name="parameter">Parameters for the converter.</param>
        /// <param name="culture">User culture.</param>
        /// <returns>Unchanged value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion Methods
    }
    #endregion Class DeliveryStatusToTextConverter
}
