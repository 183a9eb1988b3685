/*
 * Supplies the drop-down choices for a background image source property. The static constructor
 * builds two localized lists once: all six source kinds, and the same kinds without Inherited.
 * GetStandardValues chooses between these two lists on each call, based on the object being
 * edited. Both collections are static, so every property grid that uses this converter shares
 * them.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using System.ComponentModel;
namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Converter to run the background image source property.
    /// </summary>
    class BackgoundImageSourceConverter : BaseNamedValueConverter
    {
        /// <summary>
        /// Six entries in the order written below; each pairs a localized display name with its
        /// enum value.
        /// </summary>
        private static TypeConverter.StandardValuesCollection _standardValues;
        /// <summary>
        /// Holds the same entries as the full list, in the same order, but with Inherited removed.
        /// </summary>
        private static TypeConverter.StandardValuesCollection _noInheritStandardValues;

        static BackgoundImageSourceConverter()
        {
            _standardValues = CreateLocalizedObjectStandardValues(new object[,] {
                { StyleBackgroundImageSourceEnum.Inherited, "DesignerModel_ImageSourceEnum_Inherited"},
                { StyleBackgroundImageSourceEnum.Shared, "DesignerModel_ImageSourceEnum_Shared"},
                { StyleBackgroundImageSourceEnum.External, "DesignerModel_ImageSourceEnum_External"},
                { StyleBackgroundImageSourceEnum.Embedded, "DesignerModel_ImageSourceEnum_Embedded"},
				{ StyleBackgroundImageSourceEnum.Database, "DesignerModel_ImageSourceEnum_Database"},
				{ StyleBackgroundImageSourceEnum.None, "DesignerModel_ImageSourceEnum_None"}
            });
            List<NamedSelectFromValue> valid = new List<NamedSelectFromValue>();
            // The cast back to the enum works because every entry created above holds a
            // StyleBackgroundImageSourceEnum; any other value type would throw here.
            foreach (NamedSelectFromValue n in _standardValues)
            {
                if (((StyleBackgroundImageSourceEnum)n.Value) != StyleBackgroundImageSourceEnum.Inherited)
                    valid.Add(n);
            }
            _noInheritStandardValues = new TypeConverter.StandardValuesCollection(valid);
        }

        /// <summary>
        /// Returns a collection of standard values for the data type this type converter is designed for
        /// when provided with a format context.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A null context, or an instance of another type, gets all six choices.
            if (context != null)
            {
                DesignStyleBackgroundImage desb = context.Instance as DesignStyleBackgroundImage;
                // Inherited is hidden only when the edited DesignStyleBackgroundImage has a
                // non-null OverrideInheritHintText.
                if (desb != null && desb.OverrideInheritHintText != null)
                    return _noInheritStandardValues;
            }
            return _standardValues;
        }

    }
}
