/*
 * Gathers the top-level settings of one truss design: counts, span, slopes and spacing, status and
 * warning enums, ply limits, certification and review flags, alternate spacings, web options,
 * fabrication-set arrays, girder and MDSM data, rep-stress flags, and nested DetailBasics, end and
 * quantity-control objects. The parameterless constructor leaves all of them null. The other
 * constructor takes all 53 values in declaration order and stores each unchanged, with no range or
 * cross-field checks, so MinPlies may exceed MaxPlies. Nested objects and arrays are kept by
 * reference.
 */
using System;

namespace LormeNix.Serialization.Truss {
  public sealed class Basics {
    public int? Quantity { get; set; }

    public float? Span { get; set; }

    public float? TopSlope { get; set; }

    public float? BottomSlope { get; set; }

    public float? Spacing { get; set; }

    public GirderLoadingMethod? Girder { get; set; }

    public TrussStatus? TrussStatus { get; set; }

    public TrussWarning? TrussWarning { get; set; }

    public bool? AtticVersaTruss { get; set; }

    public DetailBasics DetailBasics { get; set; }

    /// <summary>
    /// LeftEnd and RightEnd are separate references; nothing here copies one end into the other,
    /// whatever BRightMatchLeft holds.
    /// </summary>
    public TrussEndInfo LeftEnd { get; set; }

    public TrussEndInfo RightEnd { get; set; }

    public string TrussType { get; set; }

    /// <summary>
    /// MaxPlies, MinPlies and Plies are independent nullable counts; Plies is not clamped to the
    /// range the other two give.
    /// </summary>
    public int? MaxPlies { get; set; }

    public int? MinPlies { get; set; }

    public int? Plies { get; set; }

    public bool? NonCertified { get; set; }

    public bool? DesignIndeterminate { get; set; }

    public bool? ConnectorDesignIndeterminate { get; set; }

    public bool? ValidationRequired { get; set; }

    public bool? IsReviewed { get; set; }

    public bool? IsDesignByOthers { get; set; }

    public int? UserLevel { get; set; }

    public int? NumberOfRoofSetupTrusses { get; set; }

    public int? NumberOfFloorSetupTrusses { get; set; }

    /// <summary>
    /// Both alternate spacings are stored whether ShowAlternateSpacing is true, false or null.
    /// </summary>
    public float? AlternateSpacing1 { get; set; }

    public float? AlternateSpacing2 { get; set; }

    public bool? ShowAlternateSpacing { get; set; }

    public TrussDesignConnectionStatusEnum? DesignConnectionStatus { get; set; }

    public bool? Turboweb { get; set; }

    public bool? TurbowebSquare { get; set; }

    public bool? OptimizeWebsAutomatically { get; set; }

    public float? TowCantLimit { get; set; }

    public float? TowMoveLimit { get; set; }

    /// <summary>
    /// FabSetAll and NumFabSet are plain arrays held by reference; their lengths are not tied to
    /// each other or to Quantity, and they stay null after the parameterless constructor.
    /// </summary>
    public int[] FabSetAll { get; set; }

    public int[] NumFabSet { get; set; }

    public bool? SquareCutRoofWebs { get; set; }

    public string Level { get; set; }

    public bool? BRightMatchLeft { get; set; }

    /// <summary>
    /// MdsmQuantity and PliesOnMDSMTruss sit beside the Mdsm flag; a false or null Mdsm does not
    /// reset them.
    /// </summary>
    public bool? Mdsm { get; set; }

    public int? MdsmQuantity { get; set; }

    public int? PliesOnGirder { get; set; }

    public int? PliesOnMDSMTruss { get; set; }

    public int? GirderCount { get; set; }

    public bool? UseToeNails { get; set; }

    public string ConditionName { get; set; }

    public RepStressIncreasingStatusEnum? RepStressStatus { get; set; }

    public bool? UserDefinedRepStress { get; set; }

    /// <summary>
    /// RepStress, UserDefinedRepStress and AdditionalRepStress are stored apart from
    /// RepStressStatus; none of them is derived from another.
    /// </summary>
    public bool? RepStress { get; set; }

    public bool? AdditionalRepStress { get; set; }

    /// <summary>
    /// QuantityControl refers to a separate object and is null after the parameterless constructor.
    /// </summary>
    public QuantityCalculation QuantityControl { get; set; }

    public int? AugmentingQutantiy { get; set; }

    public string LdgFileName { get; set; }

    public Basics() {
    }

    /// <summary>
    /// Argument order matches property order exactly. With 53 positional parameters, many of them
    /// the same type, swapped arguments still compile, so named arguments are the reliable way to
    /// call this constructor.
    /// </summary>
    public Basics(int? quantity, float? span, float? topSlope, float? bottomSlope, float? spacing, GirderLoadingMethod? girder, TrussStatus? trussStatus, TrussWarning? trussWarning, bool? atticVersaTruss, DetailBasics detailBasics, TrussEndInfo leftEnd, TrussEndInfo rightEnd, string trussType, int? maxPlies, int? minPlies, int? plies, bool? nonCertified, bool? designIndeterminate, bool? connectorDesignIndeterminate, bool? validationRequired, bool? isReviewed, bool? isDesignByOthers, int? userLevel, int? numberOfRoofSetupTrusses, int? numberOfFloorSetupTrusses, float? alternateSpacing1, float? alternateSpacing2, bool? showAlternateSpacing, TrussDesignConnectionStatusEnum? designConnectionStatus, bool? turboweb, bool? turbowebSquare, bool? optimizeWebsAutomatically, float? towCantLimit, float? towMoveLimit, int[] fabSetAll, int[] numFabSet, bool? squareCutRoofWebs, string level, bool? bRightMatchLeft, bool? mdsm, int? mdsmQuantity, int? pliesOnGirder, int? pliesOnMDSMTruss, int? girderCount, bool? useToeNails, string conditionName, RepStressIncreasingStatusEnum? repStressStatus, bool? userDefinedRepStress, bool? repStress, bool? additionalRepStress, QuantityCalculation quantityControl, int? augmentingQutantiy, string ldgFileName) {
      Quantity = quantity;
      Span = span;
      TopSlope = topSlope;
      BottomSlope = bottomSlope;
      Spacing = spacing;
      Girder = girder;
      TrussStatus = trussStatus;
      TrussWarning = trussWarning;
      AtticVersaTruss = atticVersaTruss;
      DetailBasics = detailBasics;
      LeftEnd = leftEnd;
      RightEnd = rightEnd;
      TrussType = trussType;
      MaxPlies = maxPlies;
      MinPlies = minPlies;
      Plies = plies;
      NonCertified = nonCertified;
      DesignIndeterminate = designIndeterminate;
      ConnectorDesignIndeterminate = connectorDesignIndeterminate;
      ValidationRequired = validationRequired;
      IsReviewed = isReviewed;
      IsDesignByOthers = isDesignByOthers;
      UserLevel = userLevel;
      NumberOfRoofSetupTrusses = numberOfRoofSetupTrusses;
      NumberOfFloorSetupTrusses = numberOfFloorSetupTrusses;
      AlternateSpacing1 = alternateSpacing1;
      AlternateSpacing2 = alternateSpacing2;
      ShowAlternateSpacing = showAlternateSpacing;
      DesignConnectionStatus = designConnectionStatus;
      Turboweb = turboweb;
      TurbowebSquare = turbowebSquare;
      OptimizeWebsAutomatically = optimizeWebsAutomatically;
      TowCantLimit = towCantLimit;
      TowMoveLimit = towMoveLimit;
      FabSetAll = fabSetAll;
      NumFabSet = numFabSet;
      SquareCutRoofWebs = squareCutRoofWebs;
      Level = level;
      BRightMatchLeft = bRightMatchLeft;
      Mdsm = mdsm;
      MdsmQuantity = mdsmQuantity;
      PliesOnGirder = pliesOnGirder;
      PliesOnMDSMTruss = pliesOnMDSMTruss;
      GirderCount = girderCount;
      UseToeNails = useToeNails;
      ConditionName = conditionName;
      RepStressStatus = repStressStatus;
      UserDefinedRepStress = userDefinedRepStress;
      RepStress = repStress;
      AdditionalRepStress = additionalRepStress;
      QuantityControl = quantityControl;
      AugmentingQutantiy = augmentingQutantiy;
      LdgFileName = ldgFileName;
    }
  }
}
