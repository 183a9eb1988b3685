/*
 * Defines the inputs of a bracing layout revision form: a reminder label plus three vertical text
 * fields for the previous job number, the changes and the truss numbers. The public getters and
 * the validation step all go through GetStringProperty, which finds a field by its PropertyId
 * number in a PropertyCollection. UpdateProperties runs the base update first and then marks the
 * previous job number and the changes as required.
 */
using LormeNix.Aegis.TransferCenterPlugin.Properties;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using System.Collections.Generic;
using System.Windows.Controls;

namespace LormeNix.Aegis.TransferCenterPlugin.PropertyManagers
{
    sealed class BracingLayoutRevisionPropertyManager : PropertyManager
    {
        /// <summary>
        /// Members take the implicit values 0, 1 and 2 and are cast with (int) both for creation
        /// and for lookup, so their order fixes the ids.
        /// </summary>
        internal enum PropertyId
        {
            PreviousJobNumber,
            Changes,
            TrussNumber
        }

        public static string GetPreviousJobNumber(PropertyCollection properties)
        {
            return GetStringPropertyValue(properties, PropertyId.PreviousJobNumber);
        }

        public static string GetChanges(PropertyCollection properties)
        {
            return GetStringPropertyValue(properties, PropertyId.Changes);
        }

        public static string GetTrussNumber(PropertyCollection properties)
        {
            return GetStringPropertyValue(properties, PropertyId.TrussNumber);
        }

        public override List<IProperty> CreateProperties(Scheme scheme, SchemeFactors schemeFactors)
        {
            List<IProperty> list = new List<IProperty>();

            list.Add(new LabelProperty { Name = Resources.BracingLayoutRevision_AttachmentReminder });

            list.Add(new TextProperty<string>((int)PropertyId.PreviousJobNumber)
            {
                Name = Resources.BracingLayoutRevision_PreviousJob,
                Orientation = Orientation.Vertical
            });

            list.Add(new TextProperty<string>((int)PropertyId.Changes)
            {
                Name = Resources.Changes,
                Orientation = Orientation.Vertical,
                MaxLines = 5
            });

            // The truss numbers field is never passed to ValidateStringProperty, so it may stay
            // empty.
            list.Add(new TextProperty<string>((int)PropertyId.TrussNumber)
            {
                Name = Resources.BracingLayoutRevision_TrussNumbers,
                Orientation = Orientation.Vertical
            });

            return list;
        }

        public override void UpdateProperties(JobInfo jobInfo, Scheme scheme, SchemeFactors schemeFactors, bool refresh)
        {
            base.UpdateProperties(jobInfo, scheme, schemeFactors, refresh);

            ValidateStringProperty(jobInfo.Properties, PropertyId.PreviousJobNumber);
            ValidateStringProperty(jobInfo.Properties, PropertyId.Changes);
        }

        private static void ValidateStringProperty(PropertyCollection properties, PropertyId propertyId)
        {
            TextProperty<string> textProperty = GetStringProperty(properties, propertyId);
            // Null and empty both count as missing, while a value of only whitespace passes.
            if (string.IsNullOrEmpty(textProperty.Value))
            {
                textProperty.ValidationError = Resources.ValidationError_Required;
            }
        }

        private static TextProperty<string> GetStringProperty(PropertyCollection properties, PropertyId propertyId)
        {
            // The direct cast throws InvalidCastException when the id holds another property type;
            // the getters and the validation share this lookup, so each expects the field to
            // exist.
            return (TextProperty<string>)properties.Find((int)propertyId);
        }

        private static string GetStringPropertyValue(PropertyCollection properties, PropertyId propertyId)
        {
            return GetStringProperty(properties, propertyId).Value;
        }
    }
}
