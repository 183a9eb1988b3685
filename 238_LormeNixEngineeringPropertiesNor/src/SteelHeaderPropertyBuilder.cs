/*
 * Maps one "EngProperties" row to a SteelHeaderProperties object for the multi-reference base
 * builder. That base class links the row to its materials, applies an optional DesignableTypes
 * column and serializes the values, so this class only supplies the column-to-property mapping.
 */
namespace LormeNix.EngineeringProperties.NorthAmerica
{
  using System;
  using System.Data;
  using System.Globalization;

  using LormeNix.EngineeringInterfaces;
  using LormeNix.MaterialManagement.BusinessInterfaces;

  [SupportsMaterialClassTypes(MaterialClassType.SteelHeader)]
  public sealed class SteelHeaderPropertyBuilder : SimpleEngineeringPropertiesBuilderFromMultiReference
  {
    #region method overrides
    public override MaterialClassType? PropertyType => null;

    public override string Description => $"North American SteelHeaderProperties Properties";
    /// <summary>
    /// The two flag columns are named without the "Is" prefix used by the properties.
    /// Convert.ToBoolean treats a boxed number as true when it is non-zero, and a text cell must
    /// read True or False.
    /// </summary>
    protected override IDesignValues CreateDesignValues(DataRow row)
    {
      var isMajorAxisBendingAllowed = Convert.ToBoolean(row["MajorAxisBendingAllowed"], CultureInfo.InvariantCulture);
      var isMinorAxisBendingAllowed = Convert.ToBoolean(row["MinorAxisBendingAllowed"], CultureInfo.InvariantCulture);
      // Only the two support lengths are read as Single, so they keep their fractions.
      var minimumEndSupportLength = Convert.ToSingle(row["MinimumEndSupportLength"], CultureInfo.InvariantCulture);
      var minimumIntermediateSupportLength = Convert.ToSingle(row["MinimumIntermediateSupportLength"], CultureInfo.InvariantCulture);
      // This and the following capacity columns are read as Int32 and then widened to float. A
      // double cell of 12.5 therefore arrives as 12 and one of 13.5 as 14, because Convert rounds
      // halves to even, and text such as "12.5" throws a FormatException.
      var positiveMomentCapacityResistanceM = Convert.ToInt32(row["PositiveMomentCapacityResistanceM"], CultureInfo.InvariantCulture);
      var negativeMomentCapacityResistanceM = Convert.ToInt32(row["NegativeMomentCapacityResistanceM"], CultureInfo.InvariantCulture);
      var shearCapacityResistanceV = Convert.ToInt32(row["ShearCapacityResistanceV"], CultureInfo.InvariantCulture);
      var bendingStiffnessEI = Convert.ToInt32(row["BendingStiffnessEI"], CultureInfo.InvariantCulture);
      var endReactionMinimum = Convert.ToInt32(row["EndReactionMinimum"], CultureInfo.InvariantCulture);
      var endReactionUplift = Convert.ToInt32(row["EndReactionUplift"], CultureInfo.InvariantCulture);
      var intermediateReaction = Convert.ToInt32(row["IntermediateReaction"], CultureInfo.InvariantCulture);
      var concentratedLoadCapacityOverLongSupports = Convert.ToInt32(row["ConcentratedLoadCapacityOverLongSupports"], CultureInfo.InvariantCulture);
      var linearLoadCapacityOverLongSupports = Convert.ToInt32(row["LinearLoadCapacityOverLongSupports"], CultureInfo.InvariantCulture);

      // DesignableTypes is not set here; the base class applies it afterwards from the row when
      // that column exists.
      return new SteelHeaderProperties
      {
        IsMajorAxisBendingAllowed = isMajorAxisBendingAllowed,
        IsMinorAxisBendingAllowed = isMinorAxisBendingAllowed,
        MinimumEndSupportLength = minimumEndSupportLength,
        MinimumIntermediateSupportLength = minimumIntermediateSupportLength,
        PositiveMomentCapacityResistanceM = positiveMomentCapacityResistanceM,
        NegativeMomentCapacityResistanceM = negativeMomentCapacityResistanceM,
        ShearCapacityResistanceV = shearCapacityResistanceV,
        BendingStiffnessEI = bendingStiffnessEI,
        EndReactionMinimum = endReactionMinimum,
        EndReactionUplift = endReactionUplift,
        IntermediateReaction = intermediateReaction,
        ConcentratedLoadCapacityOverLongSupports = concentratedLoadCapacityOverLongSupports,
        LinearLoadCapacityOverLongSupports = linearLoadCapacityOverLongSupports
    };
    }
    #endregion method overrides
  }
}
