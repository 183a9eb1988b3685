/*
 * Turns one row from the ReactionsNA.xlsx spreadsheet into a stored engineering-properties record.
 * CreateItem reads eight numeric columns into a MaxReactionsAndLoadValues object, serialises it to
 * XML, and wraps that XML with the row's design code and material id. PropertyType is null and the
 * attribute lists no class types, so the builder names no material class.
 */
using System;
using System.Data;
using System.Globalization;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.Builder.Interfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    [SupportsMaterialClassTypes]
    public sealed class MaxReactionsAndLoadValuesBuilder : SimpleEngineeringPropertiesBuilderFromSpreadsheet
    {
        #region IEngineeringPropertiesSetup implementations

        public override MaterialClassType? PropertyType
        {
            get { return null; }
        }

        public override string SourceString
        {
            get { return "ReactionsNA.xlsx"; }
        }

        public override string Description
        {
            get { return "North America Reactions properties"; }
        }

        #endregion

        #region private methods

        protected override IEngineeringPropertiesData CreateItem(DataSet dataset, DataRow dr)
        {
            // Column names are shorter than the property names and do not all match them.
            // EndReactionShortBearing fills EndReactionShortBearingWidth, and
            // EndReactionLongBearing fills EndReactionLongBearingWidth. A DBNull cell makes
            // Convert.ToSingle throw, so one empty cell fails the whole row.
            float maxLoad = Convert.ToSingle(dr["MaxLoading"], CultureInfo.InvariantCulture);
            float acLoad = Convert.ToSingle(dr["AccessoryLoading"], CultureInfo.InvariantCulture);
            float ir_l_bnws = Convert.ToSingle(dr["IntermReacLongBearNoWebStiff"], CultureInfo.InvariantCulture);
            float er_l_bnws = Convert.ToSingle(dr["EndReacLongBearNoWebStiff"], CultureInfo.InvariantCulture);
            float er_s_bnws = Convert.ToSingle(dr["EndReacShortBearNoWebStiff"], CultureInfo.InvariantCulture);
            float er_bw = Convert.ToSingle(dr["EndReactionShortBearing"], CultureInfo.InvariantCulture);
            float er_bl = Convert.ToSingle(dr["EndReactionLongBearing"], CultureInfo.InvariantCulture);
            float maxlen = Convert.ToSingle(dr["MaxLength"], CultureInfo.InvariantCulture);
            var metricProp = new MaxReactionsAndLoadValues
            {
                MaxLoading = maxLoad,
                AccessoryLoading = acLoad,
                IntermediateReactionLongBearingNoWebStiff = ir_l_bnws,
                EndReactionLongBearingNoWebStiff = er_l_bnws,
                EndReactionShortBearingNoWebStiff = er_s_bnws,
                EndReactionShortBearingWidth = er_bw,
                EndReactionLongBearingWidth = er_bl,
                MaxLength = maxlen,
            };

            // ToXml also returns a type name string through its out parameter, which is stored as
            // DesignValuesTypeName next to the XML.
            string xml = metricProp.ToXml(out var assemblyName);
            // DesignCode is an integer cast straight to DesignStandard, with no range check.
            // MaterialsId must hold Guid text; an empty or malformed cell makes new Guid throw
            // FormatException.
            return new EngineeringPropertiesData
            {
                DesignCode = (DesignStandard)Convert.ToInt32(dr["DesignCode"], CultureInfo.InvariantCulture),
                MaterialId = new Guid(Convert.ToString(dr["MaterialsId"], CultureInfo.InvariantCulture)),
                DesignValuesXml = xml,
                DesignValuesTypeName = assemblyName,
                DesignableTypes = metricProp.DesignableTypes
            };
        }
        #endregion
    }
}
