/*
 * Maps one DataRow of IShapeEWP design data onto a new IShapeEWPProperties object through the
 * CreateDesignValues override of SimpleEngineeringPropertiesBuilderFromMultiReference. The class
 * also names the material class it serves and gives a plain description. Numbers are parsed with
 * the invariant culture, so a text cell such as "1.5" reads the same under any thread culture. Two
 * columns are rescaled as they are read.
 */
using System;
using System.Data;
using System.Globalization;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.Builder.Interfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// The attribute and PropertyType both name IShapeEWP, so they should change together if the
    /// builder is pointed at another material class.
    /// </summary>
    [SupportsMaterialClassTypes(MaterialClassType.IShapeEWP)]
    public sealed class IShapeEWPPropertyBuilder : SimpleEngineeringPropertiesBuilderFromMultiReference
    {
        public override MaterialClassType? PropertyType
        {
            get { return MaterialClassType.IShapeEWP; }
        }

        public override string Description
        {
            get { return "North American IShapeEWPProperties Properties"; }
        }

        /// <summary>
        /// Reading a column name the row lacks throws ArgumentException, and Convert.ToSingle or
        /// Convert.ToInt32 throw InvalidCastException on a DBNull cell. Every column read here must
        /// therefore be present and filled in each row. EvaluationNumber is the one exception,
        /// because DBNull.ToString() yields an empty string.
        /// </summary>
        protected override IDesignValues CreateDesignValues(DataRow row)
        {
            // AllowHoles and AllowWetUse are true only when the stored integer is exactly 1, so 0,
            // 2 and -1 all give false; a double cell of 1.4 rounds to 1 and still sets the flag.
            // LinearLoadCapacityOverLongSupports is divided by 12 and MomentCapacityResistanceM is
            // multiplied by 12 as they are read. A stored 240 becomes 20, and a stored 50 becomes
            // 600, so the row and the object hold those two values on different scales.
            var ret = new IShapeEWPProperties
            {
                AllowHoles = Convert.ToInt32(row["AllowHoles"], CultureInfo.InvariantCulture) == 1,
                BendingStiffnessEI = Convert.ToSingle(row["BendingStiffnessEI"], CultureInfo.InvariantCulture),
                ConcentratedLoadCapacityOverLongSupports = Convert.ToSingle(row["ConcentratedLoadCapacityOverLongSupports"], CultureInfo.InvariantCulture),
                EndReactionWithOUTWebStiffenersIntermediateValue = Convert.ToSingle(row["EndReactionWithOUTWebStiffenersIntermediateValue"], CultureInfo.InvariantCulture),
                EndReactionWithOUTWebStiffenersMaximum = Convert.ToSingle(row["EndReactionWithOUTWebStiffenersMaximum"], CultureInfo.InvariantCulture),
                EndReactionWithOUTWebStiffenersMinimum = Convert.ToSingle(row["EndReactionWithOUTWebStiffenersMinimum"], CultureInfo.InvariantCulture),
                EndReactionWithWebStiffenersIntermediateValue = Convert.ToSingle(row["EndReactionWithWebStiffenersIntermediateValue"], CultureInfo.InvariantCulture),
                EndReactionWithWebStiffenersMaximum = Convert.ToSingle(row["EndReactionWithWebStiffenersMaximum"], CultureInfo.InvariantCulture),
                EndReactionWithWebStiffenersMinimum = Convert.ToSingle(row["EndReactionWithWebStiffenersMinimum"], CultureInfo.InvariantCulture),
                EndSupportLengthConsiderationIntermediateValue = Convert.ToSingle(row["EndSupportLengthConsiderationIntermediateValue"], CultureInfo.InvariantCulture),
                EndSupportLengthConsiderationMaximum = Convert.ToSingle(row["EndSupportLengthConsiderationMaximum"], CultureInfo.InvariantCulture),
                EndSupportLengthConsiderationMinimum = Convert.ToSingle(row["EndSupportLengthConsiderationMinimum"], CultureInfo.InvariantCulture),
                IntermediateReactionWithOUTWebStiffenersMaximum = Convert.ToSingle(row["IntermediateReactionWithOUTWebStiffenersMaximum"], CultureInfo.InvariantCulture),
                IntermediateReactionWithOUTWebStiffenersMinimum = Convert.ToSingle(row["IntermediateReactionWithOUTWebStiffenersMinimum"], CultureInfo.InvariantCulture),
                IntermediateReactionWithWebStiffenersMaximum = Convert.ToSingle(row["IntermediateReactionWithWebStiffenersMaximum"], CultureInfo.InvariantCulture),
                IntermediateReactionWithWebStiffenersMinimum = Convert.ToSingle(row["IntermediateReactionWithWebStiffenersMinimum"], CultureInfo.InvariantCulture),
                IntermediateSupportLengthConsiderationMaximum = Convert.ToSingle(row["IntermediateSupportLengthConsiderationMaximum"], CultureInfo.InvariantCulture),
                IntermediateSupportLengthConsiderationMinimum = Convert.ToSingle(row["IntermediateSupportLengthConsiderationMinimum"], CultureInfo.InvariantCulture),
                LinearLoadCapacityOverLongSupports = Convert.ToSingle(row["linearLoadCapacityOverLongSupports"], CultureInfo.InvariantCulture)/12.0f,
                MinimumEndSupportLength = Convert.ToSingle(row["MinimumEndSupportLength"], CultureInfo.InvariantCulture),
                MinimumIntermediateSupportLength = Convert.ToSingle(row["MinimumIntermediateSupportLength"], CultureInfo.InvariantCulture),
                MomentCapacityResistanceM = Convert.ToSingle(row["MomentCapacityResistanceM"], CultureInfo.InvariantCulture) * 12.0f,
                ShearCapacityResistanceV = Convert.ToSingle(row["ShearCapacityResistanceV"], CultureInfo.InvariantCulture),
                ShearStiffnessCoeffK = Convert.ToSingle(row["ShearStiffnessCoeffK"], CultureInfo.InvariantCulture),
                AxialStiffnessOfJoist = Convert.ToSingle(row["AxialStiffnessOfJoist"], CultureInfo.InvariantCulture),
                ShearModulusG = Convert.ToSingle(row["ShearModulusG"], CultureInfo.InvariantCulture),
                AllowWetUse = Convert.ToInt32(row["AllowWetUse"], CultureInfo.InvariantCulture) == 1,
                MaxPlies = Convert.ToInt32(row["MaxPlies"], CultureInfo.InvariantCulture),
                EvaluationNumber = row["EvaluationNumber"].ToString(),
                MaxSideLoad = Convert.ToSingle(row["MaxSideLoad"], CultureInfo.InvariantCulture),
            };
            // Members not listed in the initializer keep whatever default IShapeEWPProperties
            // gives them.
            return ret;
        }
    }
}
