/*
 * Builds a loading standard around one LoadingStandardPropertiesNBCC object. The factory accepts
 * only that properties type and wraps it. The standard then answers load case filtering, labeling,
 * wind and snow zone creation, pressure display settings and per-bearing load scaling from those
 * properties. Every helper object (nested filter, labeler, mode properties and zone factories)
 * reads the same properties instance, so settings written into its pressure mode configuration,
 * such as structure dimensions, are seen by all of them. Helpers kept on the standard are built
 * lazily and marked non-serialized, so only the properties travel through serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.LoadingDefinitions;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.LoadingStandards.NBCC;
using Daldaren.LoadingStandards.NBCC.Snow;
using Daldaren.LoadingStandards.NBCC.Snow.Balanced;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.LoadingStandards.NBCC.Wind;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.NBCC;
using Daldaren.ServiceInterfaces.Truss;
using Strings = Daldaren.LocalizedStrings.Strings;
using LoadCaseComponent = Daldaren.Engineering.LoadCaseComponent;
using LoadOrigin = Daldaren.Engineering.LoadOrigin;
using StructuralType = Daldaren.ServiceInterfaces.StructuralType;
using LoadingCaseType = Daldaren.ServiceInterfaces.LoadingCaseType;
using LoadingStandardParts = Daldaren.ServiceInterfaces.NBCC.LoadingStandardParts;
using NBCCSnowPressureCalculator = Daldaren.LoadingStandards.NBCC.Snow.NBCCSnowPressureCalculator;
using UnbalancedZoneTypeIndicator = Daldaren.LoadingStandards.NBCC.Snow.Unbalanced.UnbalancedZoneTypeIndicator;

namespace Daldaren.LoadingStandards.NBCC
{
  /// <summary>
  /// Creates NBCCLoadingStandard instances; callers either ask ArePropertiesSupported first or
  /// handle the null return of CreateLoadingStandard.
  /// </summary>
  public class NBCCLoadingStandardFactory : ILoadingStandardFactory
  {
    /// <summary>
    /// True only for a non-null instance of LoadingStandardPropertiesNBCC or a subclass of it; any
    /// other properties type yields false.
    /// </summary>
    public bool ArePropertiesSupported(LoadingStandardProperties properties)
    {
      return properties != null && properties is LoadingStandardPropertiesNBCC;
    }

    public ILoadingStandard CreateLoadingStandard(LoadingStandardProperties properties)
    {
      // Unsupported properties give null rather than an exception, so callers must check the
      // result.
      if (!this.ArePropertiesSupported(properties))
        return (ILoadingStandard) null;
      return (ILoadingStandard) new NBCCLoadingStandard((LoadingStandardPropertiesNBCC) properties);
    }
  }
}

namespace Daldaren.LoadingStandards.NBCC
{
  [Serializable]
  internal sealed class NBCCLoadingStandard : ILoadingStandard, IPersist, ISerializable
  {
    /// <summary>
    /// The only state meant to survive serialization; the fields below are caches rebuilt from it.
    /// </summary>
    private LoadingStandardPropertiesNBCC props;
    /// <summary>
    /// Non-serialized caches are null after deserialization and are recreated on first use by their
    /// getters, so code should go through the getters rather than read these fields directly.
    /// </summary>
    [NonSerialized]
    private ILoadCaseLabeler loadCaseLabeler;
    [NonSerialized]
    private NBCCLoadingStandardDataCalculator membersNBCCDataCalculator;
    [NonSerialized]
    private IPressureModeProperties windModeProperties;
    [NonSerialized]
    private IPressureModeProperties snowModeProperties;

    /// <summary>
    /// Rejects null so every later member can dereference Properties without further checks.
    /// </summary>
    public NBCCLoadingStandard(LoadingStandardPropertiesNBCC properties)
    {
      if (properties == null)
        throw new ArgumentNullException("properties");
      this.props = properties;
    }

    /// <summary>
    /// Deserialization constructor required by ISerializable; field restoration is delegated to
    /// SerializeHelper, paired with GetObjectData, which uses the same helper for output.
    /// </summary>
    private NBCCLoadingStandard(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      SerializeHelper.DataIn((object) this, info, context);
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      SerializeHelper.DataOut((object) this, info, context);
    }

    private LoadingStandardPropertiesNBCC Properties
    {
      get
      {
        return this.props;
      }
    }

    /// <summary>
    /// A new filter is built on every read, so it sees the properties as they are at that moment.
    /// </summary>
    private ILoadCaseFilter LoadCaseFilter
    {
      get
      {
        return (ILoadCaseFilter) new NBCCLoadingStandard.NBCCLoadCaseFilter(this.Properties);
      }
    }

    /// <summary>
    /// The labeler holds no state, so one lazily created instance is reused.
    /// </summary>
    private ILoadCaseLabeler LoadCaseLabeler
    {
      get
      {
        if (this.loadCaseLabeler == null)
          this.loadCaseLabeler = (ILoadCaseLabeler) new NBCCLoadingStandard.NBCCLoadCaseLabeler();
        return this.loadCaseLabeler;
      }
    }

    public string DisplayName
    {
      get
      {
        return this.Properties.LoadingStandardName;
      }
    }

    /// <summary>
    /// Fixed at zero, so plan north is never rotated for this standard.
    /// </summary>
    public float PlanNorthAngle
    {
      get
      {
        return 0.0f;
      }
    }

    public BuildingEnvelopeComposition BuildingEnvelopeCompositionForLoadApplication
    {
      get
      {
        return BuildingEnvelopeComposition.HighrisePanelizedMWFs;
      }
    }

    /// <summary>
    /// Built once on first read: Part4 when IsPart4 is set, otherwise Part9, with the commercial
    /// importance level passed as its integer enum value. Later changes to IsPart4 or to that
    /// importance level are not picked up by the cached calculator.
    /// </summary>
    public IMembersLoadingStandardDataCalculator MembersLoadingStandardDataCalculator
    {
      get
      {
        if (this.membersNBCCDataCalculator == null)
          this.membersNBCCDataCalculator = new NBCCLoadingStandardDataCalculator(!this.Properties.IsPart4 ? LoadingStandardParts.Part9 : LoadingStandardParts.Part4, Convert.ToInt32((object) this.Properties.ImportanceLevelCommercial));
        return (IMembersLoadingStandardDataCalculator) this.membersNBCCDataCalculator;
      }
    }

    /// <summary>
    /// Returns the multiplier for a plane load on one bearing. Only loads of Standard origin whose
    /// supporter exposes a member problem with NBCC member data are considered; anything else
    /// yields 1. Under Part 4 properties, snow coefficients are recorded into the member data, but
    /// the factor comes from the Part 9 check. Under Part 9 properties, snow on Part 4 members gets
    /// a Part9-to-Part4 factor. Unbalanced snow on Part 9 members is dropped (0) when unbalanced
    /// snow is off. Wind on Part 9 members is dropped when wind is considered only for Part 4.
    /// </summary>
    public float CalculateLoadScalingFactor(IPlaneLoad pl, IBearing brg)
    {
      // Side effect only: the captured coefficients stay on the member data, and control continues
      // to the Part 9 check, which returns 1 when it does not apply.
      if (pl.Origin == LoadOrigin.Standard && this.Properties.IsPart4 && brg.ISupporter is IExposesMemberProblem)
      {
        NBCCMembersLoadingStandardData loadingStandardData = ((IExposesMemberProblem) brg.ISupporter).MemberProblem.MembersLoadingStandardData as NBCCMembersLoadingStandardData;
        if (loadingStandardData != null)
        {
          if (pl.LoadCaseComponent == LoadCaseComponent.RoofSnow)
            this.CaptureSnowCoefficients(loadingStandardData, LoadingCaseType.Balanced, Polygon3DImmutable.Create(pl.LoadPositions, true));
          else if (LoadCaseComponentUtilities.IsSnowUnbalancedLoadType(pl.LoadCaseComponent))
            this.CaptureSnowCoefficients(loadingStandardData, LoadingCaseType.Unbalanced, Polygon3DImmutable.Create(pl.LoadPositions, true));
        }
      }
      if (pl.Origin == LoadOrigin.Standard && NBCCLoadingPropertyUtilities.IsLoadingStandardPart9(this.Properties) && brg.ISupporter is IExposesMemberProblem)
      {
        NBCCMembersLoadingStandardData data = ((IExposesMemberProblem) brg.ISupporter).MemberProblem.MembersLoadingStandardData as NBCCMembersLoadingStandardData;
        // Without NBCC member data there is nothing to scale against, so the load applies
        // unchanged.
        if (data == null)
          return 1f;
        if (pl.LoadCaseComponent == LoadCaseComponent.RoofSnow)
        {
          Polygon3DImmutable polygon3Dimmutable = Polygon3DImmutable.Create(pl.LoadPositions, true);
          // Coefficients are captured before any return, so the member data is updated even when
          // the factor ends up as 1.
          this.CaptureSnowCoefficients(data, LoadingCaseType.Balanced, polygon3Dimmutable);
          // Only members designed to Part 4 are rescaled; Part 9 members reach the final return of
          // 1. The calculator chosen here matches the one used in CaptureSnowCoefficients.
          if (data.LoadingStandardPart == LoadingStandardParts.Part4)
            return this.Properties.IsNBCC2025OrLater ? NBCC2025SnowPressureCalculator.Create(this.Properties).CalculateSnowLoadScalingFactorFromPart9ToPart4(polygon3Dimmutable, LoadingCaseType.Balanced, this.Properties.IsPart4Commercial2015) : NBCCSnowPressureCalculator.Create(this.Properties).CalculateSnowLoadScalingFactorFromPart9ToPart4(polygon3Dimmutable, LoadingCaseType.Balanced, this.Properties.IsPart4Commercial2015);
        }
        else if (LoadCaseComponentUtilities.IsSnowUnbalancedLoadType(pl.LoadCaseComponent))
        {
          Polygon3DImmutable polygon3Dimmutable = Polygon3DImmutable.Create(pl.LoadPositions, true);
          this.CaptureSnowCoefficients(data, LoadingCaseType.Unbalanced, polygon3Dimmutable);
          // A zero factor removes unbalanced snow from Part 9 members when it is not considered;
          // Part 4 members still receive it.
          if (data.LoadingStandardPart == LoadingStandardParts.Part9 && !this.Properties.ConsiderUnbalancedSnow)
            return 0.0f;
          if (data.LoadingStandardPart == LoadingStandardParts.Part4)
            return this.Properties.IsNBCC2025OrLater ? NBCC2025SnowPressureCalculator.Create(this.Properties).CalculateSnowLoadScalingFactorFromPart9ToPart4(polygon3Dimmutable, LoadingCaseType.Unbalanced, this.Properties.IsPart4Commercial2015) : NBCCSnowPressureCalculator.Create(this.Properties).CalculateSnowLoadScalingFactorFromPart9ToPart4(polygon3Dimmutable, LoadingCaseType.Unbalanced, this.Properties.IsPart4Commercial2015);
        }
        else if (pl.LoadCaseComponent == LoadCaseComponent.DeadLoad && ((ITrussTypingConnection) brg).SupportedEntity.StructureType == StructuralType.Truss && data.LoadingStandardPart == LoadingStandardParts.Part4)
        {
          // Raises dead load on Part 4 truss members to at least the Part 4 commercial minimum top
          // chord dead load. Example: a minimum of 0.5 and a job setting of 0.25 give 2, so the
          // load doubles. A job setting at or above the minimum gives a ratio of 1 or less, and 1
          // is returned, so dead load is never reduced.
          float num = new BuildingCodeSettingRangesNBCC_Part4Commercial().RoofTopChordDeadLoadMin / ((IEntity) brg).ContainingJob.EngineeringSetup.BuildingCode.RoofTopChordDeadLoad;
          return !(num > 1f) ? 1f : num;
        }
        else if (LoadCaseComponentUtilities.IsWindLoadType(pl.LoadCaseComponent) && this.Properties.ConsiderWindLoading == WindConsiderationOptions.OnlyPart4 && data.LoadingStandardPart == LoadingStandardParts.Part9)
          return 0.0f;
      }
      return 1f;
    }

    /// <summary>
    /// Computes snow pressure coefficients for the given case over the loaded polygon and stores
    /// them on the member data; null data or a null polygon leaves the data untouched. The
    /// 2025-or-later calculator also takes an unbalanced zone indicator: Overlapping for the
    /// unbalanced case, Downdrift otherwise. The older calculator takes the Part 4 commercial 2015
    /// flag instead.
    /// </summary>
    private void CaptureSnowCoefficients(NBCCMembersLoadingStandardData data, LoadingCaseType snowLoadingCase, Polygon3DImmutable poly)
    {
      if (data == null || poly == null)
        return;
      if (this.Properties.IsNBCC2025OrLater)
      {
        NBCCSnowPressureCoefficients pressureCoefficients = NBCC2025SnowPressureCalculator.Create(this.Properties).CalculatePressureCoefficients(snowLoadingCase, snowLoadingCase == LoadingCaseType.Unbalanced ? UnbalancedZoneTypeIndicator.Overlapping : UnbalancedZoneTypeIndicator.Downdrift, this.Properties.IsPart4, poly);
        NBCCLoadingStandard.SaveSnowCoefficients(data, pressureCoefficients);
      }
      else
      {
        NBCCSnowPressureCoefficients pressureCoefficients = NBCCSnowPressureCalculator.Create(this.Properties).CalculatePressureCoefficients(snowLoadingCase, this.Properties.IsPart4, this.Properties.IsPart4Commercial2015, poly);
        NBCCLoadingStandard.SaveSnowCoefficients(data, pressureCoefficients);
      }
    }

    /// <summary>
    /// Copies the calculated coefficients onto the member data, overwriting values left by earlier
    /// loads; Ce and Cr are always set to zero rather than copied.
    /// </summary>
    private static void SaveSnowCoefficients(NBCCMembersLoadingStandardData data, NBCCSnowPressureCoefficients coefficients)
    {
      if (data == null || coefficients == null)
        return;
      data.Ca = coefficients.Ca;
      data.Cb = coefficients.Cb;
      data.Ce = 0.0f;
      data.Cr = 0.0f;
      data.Cs = coefficients.Cs;
      data.Cw = coefficients.Cw;
      data.Ct = coefficients.Ct;
    }

    public Enum BuildingImportance
    {
      get
      {
        return (Enum) this.Properties.ImportanceLevel;
      }
    }

    /// <summary>
    /// Reacts only to composite display properties. When one of their children is the snow mode
    /// display and unbalanced snow is considered, the snow values on the properties are
    /// recalculated once from the current structure dimensions, and the loop stops.
    /// </summary>
    public void ModePropertiesUpdated(LormeNix.DisplayProperties.DisplayPropertiesBase dispProps)
    {
      if (!(dispProps is LormeNix.DisplayProperties.CompositeDisplayProperties compositeDisplayProperties))
        return;
      foreach (LormeNix.DisplayProperties.IDisplayProperties compositeProperty in compositeDisplayProperties.CompositeProperties)
      {
        if (compositeProperty is DisplayNBCCSnowModeProperties && this.Properties.ConsiderUnbalancedSnow)
        {
          this.CacheSnowModeProperties(this.Properties.GetPressureModeConfiguration().StructureDimensions);
          break;
        }
      }
    }

    public bool IsWindLoadingEnabled
    {
      get
      {
        return true;
      }
    }

    public bool IsUserWindLoadingEnabled
    {
      get
      {
        return this.Properties.IsUserWindLoadingEnabled;
      }
    }

    /// <summary>
    /// Fixed at false, matching the filter below, which never offers tornado load cases.
    /// </summary>
    public bool IsTornadoLoadingEnabled
    {
      get
      {
        return false;
      }
    }

    public LormeNix.DisplayProperties.DisplayPropertiesBase CreateWindModeDisplayProperties()
    {
      return (LormeNix.DisplayProperties.DisplayPropertiesBase) new DisplayNBCCWindModeProperties(this.Properties);
    }

    /// <summary>
    /// Created once and reused; it reads the shared properties on each access, so caching it does
    /// not freeze its values.
    /// </summary>
    public IPressureModeProperties WindModeProperties
    {
      get
      {
        if (this.windModeProperties == null)
          this.windModeProperties = (IPressureModeProperties) new NBCCLoadingStandard.WindPressureModeProperties(this.Properties);
        return this.windModeProperties;
      }
    }

    /// <summary>
    /// Stores the envelope's structural size on the shared pressure mode configuration before
    /// either zone factory is built. It then returns external zones followed by internal ones in a
    /// single list.
    /// </summary>
    public IEnumerable<WindZoneEntity> CreateWindZones(BuildingEnvelope buildingEnvelope)
    {
      this.Properties.GetPressureModeConfiguration().StructureDimensions = buildingEnvelope.StructuralSize;
      List<WindZoneEntity> windZoneEntityList = new List<WindZoneEntity>();
      windZoneEntityList.AddRange((IEnumerable<WindZoneEntity>) new External_MWF_WindZoneFactory(this.Properties).CreateZones(buildingEnvelope));
      windZoneEntityList.AddRange((IEnumerable<WindZoneEntity>) new Internal_MWF_WindZoneFactory(this.Properties).CreateZones(buildingEnvelope));
      return (IEnumerable<WindZoneEntity>) windZoneEntityList;
    }

    public bool IsSnowLoadingEnabled
    {
      get
      {
        return true;
      }
    }

    public LormeNix.DisplayProperties.DisplayPropertiesBase CreateSnowModeDisplayProperties()
    {
      return (LormeNix.DisplayProperties.DisplayPropertiesBase) new DisplayNBCCSnowModeProperties(this.Properties);
    }

    public IPressureModeProperties SnowModeProperties
    {
      get
      {
        if (this.snowModeProperties == null)
          this.snowModeProperties = (IPressureModeProperties) new NBCCLoadingStandard.SnowPressureModeProperties(this.Properties);
        return this.snowModeProperties;
      }
    }

    /// <summary>
    /// Recalculates and stores the snow values for this envelope's size first, then returns
    /// balanced zones followed by unbalanced ones.
    /// </summary>
    public IEnumerable<SnowZoneEntity> CreateSnowZones(BuildingEnvelope buildingEnvelope)
    {
      this.CacheSnowModeProperties(buildingEnvelope.StructuralSize);
      List<SnowZoneEntity> snowZoneEntityList = new List<SnowZoneEntity>();
      snowZoneEntityList.AddRange((IEnumerable<SnowZoneEntity>) new NBCCBalancedSnowZoneFactory(this.Properties).CreateZones(buildingEnvelope));
      snowZoneEntityList.AddRange((IEnumerable<SnowZoneEntity>) new NBCCUnbalancedSnowZoneFactory(this.Properties).CreateZones(buildingEnvelope));
      return (IEnumerable<SnowZoneEntity>) snowZoneEntityList;
    }

    /// <summary>
    /// Writes the structure dimensions into the pressure mode configuration before the calculator
    /// is created from the same properties. It then runs the calculator for the configured snow
    /// loading case with a null polygon, unlike CaptureSnowCoefficients, which passes the load's
    /// polygon. Finally it copies L, w, Lc, Cb and Cw onto the properties' named fields.
    /// </summary>
    private void CacheSnowModeProperties(StructuralSize structureDimensions)
    {
      this.Properties.GetPressureModeConfiguration().StructureDimensions = structureDimensions;
      if (this.Properties.IsNBCC2025OrLater)
      {
        NBCCSnowPressureCoefficients pressureCoefficients = NBCC2025SnowPressureCalculator.Create(this.Properties).CalculatePressureCoefficients(this.Properties.GetPressureModeConfiguration().SnowLoadingCase, this.Properties.GetPressureModeConfiguration().SnowLoadingCase == LoadingCaseType.Unbalanced ? UnbalancedZoneTypeIndicator.Overlapping : UnbalancedZoneTypeIndicator.Downdrift, this.Properties.IsPart4, (Polygon3DImmutable) null);
        this.Properties.LongRoofDim = pressureCoefficients.L;
        this.Properties.ShortRoofDim = pressureCoefficients.w;
        this.Properties.CharacteristicLength = pressureCoefficients.Lc;
        this.Properties.BasicSnowLoadFactor = pressureCoefficients.Cb;
        this.Properties.WindExposureFactor = pressureCoefficients.Cw;
      }
      else
      {
        NBCCSnowPressureCoefficients pressureCoefficients = NBCCSnowPressureCalculator.Create(this.Properties).CalculatePressureCoefficients(this.Properties.GetPressureModeConfiguration().SnowLoadingCase, this.Properties.IsPart4, this.Properties.IsPart4Commercial2015, (Polygon3DImmutable) null);
        this.Properties.LongRoofDim = pressureCoefficients.L;
        this.Properties.ShortRoofDim = pressureCoefficients.w;
        this.Properties.CharacteristicLength = pressureCoefficients.Lc;
        this.Properties.BasicSnowLoadFactor = pressureCoefficients.Cb;
        this.Properties.WindExposureFactor = pressureCoefficients.Cw;
      }
    }

    public bool IsPart4
    {
      get
      {
        return this.Properties.IsPart4;
      }
    }

    /// <summary>
    /// A new assembler, with a fresh filter, is built on each read.
    /// </summary>
    public LoadCaseAssembler LoadCaseAssembler
    {
      get
      {
        return new LoadCaseAssembler(this.LoadCaseFilter, this.LoadCaseLabeler);
      }
    }

    public override string ToString()
    {
      return this.DisplayName;
    }

    /// <summary>
    /// Decides which load case types the standard offers, using its own reference to the
    /// properties.
    /// </summary>
    private class NBCCLoadCaseFilter : ILoadCaseFilter
    {
      private LoadingStandardPropertiesNBCC props;

      public NBCCLoadCaseFilter(LoadingStandardPropertiesNBCC properties)
      {
        if (properties == null)
          throw new ArgumentNullException("properties");
        this.props = properties;
      }

      public bool IsLoadCaseTypeSupported(LoadCaseType type)
      {
        // Snow is offered only when the ground snow load, converted from suite units, is above
        // zero; a zero value hides it.
        if (type == LoadCaseType.Snow_S)
          return Shared.UnitsFactory.DefaultInstance.PressureFromSuite(this.props.GroundSnowLoad) > 0.0;
        // Primary wind cases, regular or alternative, are offered when they are not intercardinal;
        // intercardinal ones appear only when four wind directions are configured.
        if (LoadCaseTypeUtilities.IsPrimaryWindLoadCaseType(type) || LoadCaseTypeUtilities.IsAlternativePrimaryWindLoadCaseType(type))
          return !LoadCaseTypeUtilities.IsPrimaryWindIntercardinalLoadCaseType(type) && !LoadCaseTypeUtilities.IsAlternativePrimaryWindIntercardinalLoadCaseType(type) || this.Properties.WindDirectionCount == NumberOfWindDirections.Four;
        // The explicit cases are checked first. The default then admits any other standard type
        // except standby power, the two timber fire types and tornado types.
        switch (type)
        {
          case LoadCaseType.Rain_R:
          case LoadCaseType.Wind_W:
          case LoadCaseType.Earthquake_E:
          case LoadCaseType.Temperature_T:
            return true;
          case LoadCaseType.CladdingWind_Wa:
          case LoadCaseType.Tornado_SPGN_Vz:
          case LoadCaseType.Tornado_SPGN_Vr:
          case LoadCaseType.Tornado_Pdp:
          case LoadCaseType.Tornado_SPGN_Vrz:
          case LoadCaseType.Tornado_I_Vz:
          case LoadCaseType.Tornado_I_Vr:
          case LoadCaseType.Tornado_I_Vrz:
            return false;
          default:
            return LoadCaseTypeUtilities.IsStandardLoadCaseType(type) && type != LoadCaseType.StandbyPower_Pe && (!this.EC5OnlyStandardType(type) && !LoadCaseTypeUtilities.IsTornadoLoadCaseType(type));
        }
      }

      /// <summary>
      /// True only for TimberFire_Fa and TimberFire_Fm.
      /// </summary>
      private bool EC5OnlyStandardType(LoadCaseType type)
      {
        if (type != LoadCaseType.TimberFire_Fa)
          return type == LoadCaseType.TimberFire_Fm;
        return true;
      }

      private LoadingStandardPropertiesNBCC Properties
      {
        get
        {
          return this.props;
        }
      }
    }

    /// <summary>
    /// Prefixes primary wind case descriptions and help texts with a localized label; every other
    /// type uses the shared text unchanged.
    /// </summary>
    private class NBCCLoadCaseLabeler : ILoadCaseLabeler
    {
      public string GetLoadCaseTypeDescription(LoadCaseType type)
      {
        if (LoadCaseTypeUtilities.IsPrimaryWindLoadCaseType(type) || LoadCaseTypeUtilities.IsAlternativePrimaryWindLoadCaseType(type))
          return Strings.Text(Strings.ID.ID_NBCC_NBCCLoadingStandard_PrimaryWindLoadCase) + " " + LoadCaseTypeUtilities.GetDescription(type);
        return LoadCaseTypeUtilities.GetDescription(type);
      }

      public string GetLoadCaseTypeHelpText(LoadCaseType type)
      {
        // The help text's first letter is lowered so it reads on after the prefix.
        if (LoadCaseTypeUtilities.IsPrimaryWindLoadCaseType(type) || LoadCaseTypeUtilities.IsAlternativePrimaryWindLoadCaseType(type))
          return Strings.Text(Strings.ID.ID_NBCC_NBCCLoadingStandard_PrimaryWindLoadCase) + " " + ToLowerCase(LoadCaseTypeUtilities.GetHelpText(type));
        return LoadCaseTypeUtilities.GetHelpText(type);
      }

      /// <summary>
      /// Lowercases only the first character: "Load case" becomes "load case", a one-character
      /// string is lowered whole, and null or empty text is returned as is.
      /// </summary>
      private static string ToLowerCase(string text)
      {
        if (text == null || text == string.Empty)
          return text;
        return text.Substring(0, 1).ToLower() + (text.Length == 1 ? string.Empty : text.Substring(1));
      }
    }

    /// <summary>
    /// Pressure display settings for snow mode. Ground height is fixed at zero; the case type and
    /// wind direction are read from the pressure mode configuration on each access.
    /// </summary>
    private class SnowPressureModeProperties : IPressureModeProperties
    {
      private LoadingStandardPropertiesNBCC props;

      public SnowPressureModeProperties(LoadingStandardPropertiesNBCC properties)
      {
        if (properties == null)
          throw new ArgumentNullException("properties");
        this.props = properties;
      }

      public float GroundHeight
      {
        get
        {
          return 0.0f;
        }
      }

      public IPressureCaseType PressureCaseType
      {
        get
        {
          return this.Properties.GetPressureModeConfiguration().SnowPressureCaseType;
        }
      }

      public LormeNix.DisplayProperties.Direction WindDirection
      {
        get
        {
          return this.Properties.GetPressureModeConfiguration().UnbalancedSnowWindDirection;
        }
      }

      private LoadingStandardPropertiesNBCC Properties
      {
        get
        {
          return this.props;
        }
      }
    }

    /// <summary>
    /// Pressure display settings for wind mode, read from the shared pressure mode configuration on
    /// each access.
    /// </summary>
    private class WindPressureModeProperties : IPressureModeProperties
    {
      private LoadingStandardPropertiesNBCC properties;

      public WindPressureModeProperties(LoadingStandardPropertiesNBCC properties)
      {
        if (properties == null)
          throw new ArgumentNullException("properties");
        this.properties = properties;
      }

      public float GroundHeight
      {
        get
        {
          // Looks up the ground height stored for the current wind mode direction and converts it
          // from suite units to a distance.
          return Shared.UnitsFactory.DefaultInstance.DistanceFromSuite(this.Properties.GroundHeights[this.Properties.GetPressureModeConfiguration().WindModeWindDirection]);
        }
      }

      public IPressureCaseType PressureCaseType
      {
        get
        {
          return this.Properties.GetPressureModeConfiguration().WindPressureCaseType;
        }
      }

      public LormeNix.DisplayProperties.Direction WindDirection
      {
        get
        {
          return this.Properties.GetPressureModeConfiguration().WindModeWindDirection;
        }
      }

      private LoadingStandardPropertiesNBCC Properties
      {
        get
        {
          return this.properties;
        }
      }
    }
  }
}
