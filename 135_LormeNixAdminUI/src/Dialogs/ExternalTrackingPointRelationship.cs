/*
 * Holds one display row that links a production name to a management tracking point. When the row
 * is built, the point's level is turned from a nullable BusinessObjectType into display text.
 */
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.UI.Converters;
using System.Globalization;

namespace LormeNix.Admin.UI.Dialogs
{
    public class ExternalTrackingPointRelationship
    {
        private readonly string _productionName;
        private readonly string _managementTrackingPointLevel;
        private readonly string _managementTrackingPointName;

        public ExternalTrackingPointRelationship(string productionName, BusinessObjectType? managementTrackingPointLevel,                                     string managementTrackingPointName)
        {
            this._productionName = productionName;
            // When no level is given, the text stays null rather than empty, so a bound cell shows
            // nothing.
            if (managementTrackingPointLevel != null)
            {
                // GetType on the boxed nullable returns the enum type itself, which is passed as
                // both the target type and the parameter; the converter's result is then turned
                // into a string with ToString.
                this._managementTrackingPointLevel =
                    new EnumToDisplayConverter()
                        .Convert(managementTrackingPointLevel, managementTrackingPointLevel.GetType(),
                                 managementTrackingPointLevel.GetType(), CultureInfo.CurrentCulture).ToString();
            }
            this._managementTrackingPointName = managementTrackingPointName;
        }

        public string ProductionName
        {
            get { return this._productionName; }
        }

        public string ManagementTrackingPointLevel
        {
            get { return this._managementTrackingPointLevel; }
        }

        public string ManagementTrackingPointName
        {
            get { return this._managementTrackingPointName; }
        }
    }
}
