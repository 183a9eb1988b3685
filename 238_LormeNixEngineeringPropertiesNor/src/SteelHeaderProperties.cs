/*
 * Holds the design values of a steel header: two flags that allow bending about the major and
 * minor axes, plus float lengths, moment and shear capacities, stiffness, reactions and load
 * capacities. Each setter stores its value through the base class's Set(ref field, value) rather
 * than writing the field directly. Equality is defined by a single static EqualityBuilder that
 * lists the backing fields, and the base class reads it through the EqualityBuilder override.
 * SteelHeaderPropertyBuilder fills these properties from a data row, and SteelHeaderProvider
 * returns them per material.
 */
namespace LormeNix.EngineeringProperties.NorthAmerica
{
  using LormeNix.EngineeringInterfaces;
  using LormeNix.Foundation.Utilities;
  using Newtonsoft.Json;
  using System;
  using System.Xml.Serialization;

  [Serializable]
  [LormeNix.Foundation.Utilities.Serialization.PersistentlySerializable]
  public sealed class SteelHeaderProperties : DesignValuesBase<SteelHeaderProperties>, ISteelHeaderProperties
  {
    public SteelHeaderProperties() : base(true)
    {}

    #region Fields
    private bool _isMajorAxisBendingAllowed;
    public bool IsMajorAxisBendingAllowed
    {
      get => _isMajorAxisBendingAllowed;
      // Every setter in this class goes through Set, so a new property should follow the same
      // pattern to behave like the others.
      set => Set(ref _isMajorAxisBendingAllowed, value);
    }

    private bool _isMinorAxisBendingAllowed;
    public bool IsMinorAxisBendingAllowed
    {
      get => _isMinorAxisBendingAllowed;
      set => Set(ref _isMinorAxisBendingAllowed, value);
    }

    private float _minimumEndSupportLength;
    public float MinimumEndSupportLength
    {
      get => _minimumEndSupportLength;
      set => Set(ref _minimumEndSupportLength, value);
    }

    private float _minimumIntermediateSupportLength;
    public float MinimumIntermediateSupportLength
    {
      get => _minimumIntermediateSupportLength;
      set => Set(ref _minimumIntermediateSupportLength, value);
    }

    private float _positiveMomentCapacityResistanceM;
    public float PositiveMomentCapacityResistanceM
    {
      get => _positiveMomentCapacityResistanceM;
      set => Set(ref _positiveMomentCapacityResistanceM, value);
    }

    private float _negativeMomentCapacityResistanceM;
    public float NegativeMomentCapacityResistanceM
    {
      get => _negativeMomentCapacityResistanceM;
      set => Set(ref _negativeMomentCapacityResistanceM, value);
    }

    private float _shearCapacityResistanceV;
    public float ShearCapacityResistanceV
    {
      get => _shearCapacityResistanceV;
      set => Set(ref _shearCapacityResistanceV, value);
    }

    private float _bendingStiffnessEI;
    public float BendingStiffnessEI
    {
      get => _bendingStiffnessEI;
      set => Set(ref _bendingStiffnessEI, value);
    }

    private float _endReactionMinimum;
    public float EndReactionMinimum
    {
      get => _endReactionMinimum;
      set => Set(ref _endReactionMinimum, value);
    }

    private float _endReactionUplift;
    public float EndReactionUplift
    {
      get => _endReactionUplift;
      set => Set(ref _endReactionUplift, value);
    }
    
    private float _intermediateReaction;
    public float IntermediateReaction
    {
      get => _intermediateReaction;
      set => Set(ref _intermediateReaction, value);
    }

    /// <summary>
    /// This property and the linear one after it are floats, yet the builder reads both from
    /// integer conversions, so any fractional part is gone before they arrive here.
    /// </summary>
    private float _concentratedLoadCapacityOverLongSupports;
    public float ConcentratedLoadCapacityOverLongSupports
    { 
      get => _concentratedLoadCapacityOverLongSupports;
      set => Set(ref _concentratedLoadCapacityOverLongSupports, value); 
    }

    private float _linearLoadCapacityOverLongSupports;
    public float LinearLoadCapacityOverLongSupports
    {
      get => _linearLoadCapacityOverLongSupports;
      set => Set(ref _linearLoadCapacityOverLongSupports, value);
    }
    #endregion

    #region EqualityBuilder
    /// <summary>
    /// Each of the thirteen backing fields is listed, so two instances compare equal only when
    /// every value matches. A field added to the class must also be added here, or differences in
    /// it will be ignored. The builder is static, so it is built once and shared by all instances.
    /// </summary>
    private static readonly EqualityBuilder<SteelHeaderProperties> _equalityBuilder =
      new EqualityBuilder<SteelHeaderProperties>()
        .With(ip => ip._concentratedLoadCapacityOverLongSupports)
        .With(ip => ip._linearLoadCapacityOverLongSupports)
        .With(ip => ip._bendingStiffnessEI)
        .With(ip => ip._intermediateReaction)
        .With(ip => ip._endReactionMinimum)
        .With(ip => ip._negativeMomentCapacityResistanceM)
        .With(ip => ip._positiveMomentCapacityResistanceM)
        .With(ip => ip._shearCapacityResistanceV)
        .With(ip => ip._endReactionUplift)
        .With(ip => ip._isMajorAxisBendingAllowed)
        .With(ip => ip._isMinorAxisBendingAllowed)
        .With(ip => ip._minimumEndSupportLength)
        .With(ip => ip._minimumIntermediateSupportLength);

    /// <summary>
    /// Both ignore attributes keep the equality helper out of JSON and XML output, so only the
    /// design values are serialized.
    /// </summary>
    [JsonIgnore]
    [XmlIgnore]
    protected override EqualityBuilder<SteelHeaderProperties> EqualityBuilder => _equalityBuilder;
    #endregion
  }
}
