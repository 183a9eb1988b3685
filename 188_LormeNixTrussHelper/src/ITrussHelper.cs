using System;
using System.Collections.Generic;
using LormeNix.Analogs;
using LormeNix.Bearings;
using LormeNix.Defaults;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Loading;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace LormeNix.TrussHelper;

// LormeNix.BuildingCode (a namespace) would hide the building code enumeration here.
using BuildingCode = LormeNix.Defaults.BuildingCode;

/// <summary>
/// Helper functions that interact with a Truss
/// </summary>
/// <remarks>
/// This interface is used by a truss helper plugin
/// </remarks>
public interface ITrussHelper
{
    /// <summary>
    ///  Returns the member polygon adjusted for edges.
    /// </summary>
    /// <param name="member"> </param>
    /// <returns> </returns>
    Polygon2D GetNotchedMemberPolygon(IMember member);

    /// <summary>
    /// Returns the plies which a FabricatedItems.Member is in
    /// </summary>
    /// <param name="truss">The truss that contains the member</param>
    /// <param name="member">The FabricatedItems.Member to be queried</param>
    /// <returns>A list containing the plies</returns>
    List<int> GetMemberPlies(ITruss truss, IMember member);

    /// <summary>
    /// Returns the plies which a Pieces.PlatedConnections_Base is in
    /// </summary>
    /// <param name="truss">The truss that contains the plate</param>
    /// <param name="plate">The Pieces.PlatedConnections_Base to be queried</param>
    /// <returns>A list containing the plies</returns>
    List<int> GetPlatePlies(ITruss truss, IPlatedConnection plate);

    /// <summary>
    /// Returns the common materials within a truss, supporting some of our older designs that allow for multiple materials to be chosen
    /// </summary>
    /// <param name="truss"></param>
    /// <param name="topChordMaterial"></param>
    /// <param name="bottomChordMaterial"></param>
    /// <param name="webMaterial"></param>
    /// <param name="otherMaterial"></param>
    void GetCommonMaterials(ITruss truss, out IMaterial topChordMaterial, out IMaterial bottomChordMaterial, out IMaterial webMaterial, out IMaterial otherMaterial);

    /// <summary>
    /// Returns the center length of a member after backing off for nail height of the centering nails.
    /// </summary>
    /// <param name="truss">The truss that contains the member</param>
    /// <param name="member">The FabricatedItems.Member to be queried</param>
    /// <returns></returns>
    float GetMemberCenterLength(ITruss truss, ITrussMember member);

    /// <summary>
    /// Gets the length of the member to be used for costing purposes:
    /// Value is the true length of the member if: member is top and bottom chord, or is a contractor strut and a false end (top chord to top chord or bottom chord to bottom chord)
    /// Value is the true length of the member minus 2 times the nail length where the member end connects to a parent and the parent is not a top or bottom chord.
    /// An addition is made to the member length if there are blocking pieces on the attach point of the member.
    /// </summary>
    /// <param name="member">The ITrussMember to be queried</param>
    /// <returns></returns>
    float GetMemberOverallLength(ITrussMember member);

    /// <summary>
    /// Gets the valid EntityType for costing purposes.
    /// Values are top chord, bottom chord, vertical, diagonal, or invalid.
    /// </summary>
    /// <param name="truss">The truss that contains the member</param>
    /// <param name="member">The ITrussMember to be queried</param>
    /// <returns></returns>
    EntityTypeMember GetCostingMemberType(ITruss truss, ITrussMember member);

    /// <summary>
    /// Returns a bool indicating if a joint is a valid joint for the application of panel and uniform loads.
    /// To be valid, the member must have at least one attachment that is not an end cut attachment.
    /// </summary>
    /// <param name="joint">The IJoint2 to be queried</param>
    /// <returns></returns>
    bool IsValidPanelPoint(IJoint2 joint);

    /// <summary>
    /// Returns true if the two members overlap within the tolerance point.  Outputs a polygon representing the overlap area.
    /// </summary>
    /// <param name="member1">First members to be tested.</param>
    /// <param name="member2">Second member to be tested.</param>
    /// <param name="overlapPoly">A Polygon of the area the members overlap.</param>
    /// <returns></returns>
    bool DoMembersOverlap(IMember member1, IMember member2, out Polygon2D overlapPoly);

    /// <summary>
    /// Returns the Overall Truss Height.
    /// Overall Truss Height is defined as the length from the lowest point to the highest point of the truss,
    /// taking into account primary, secondary, or TerminalAnchor components.
    /// </summary>
    /// <param name="truss"></param>
    float GetOverallTrussHeight(ITruss truss);

    /// <summary>
    /// Returns the Truss Height.
    /// Truss Height is defined as the length from the lowest point to the highest point of the truss,
    /// not taking into account any gussets.
    /// </summary>
    /// <param name="truss"></param>
    float GetTrussHeight(ITruss truss);

    /// <summary>
    /// Returns whether the Truss is a foldable hinged plate truss.
    /// </summary>
    /// <param name="truss"></param>
    bool IsFoldableHingePlateTruss(ITruss truss);

    /// <summary>
    /// Returns the foldable hinged plate truss shipping height approximated by taking
    /// the distance between two lines (2x lumber width).
    /// </summary>
    /// <param name="truss"></param>
    float GetFoldedShippingHeight(ITruss truss);

    /// <summary>
    /// Returns the Truss Weight.
    /// Truss Weight is a projection of the Total Lumber Weight and the Total Plate Weight from the Truss.
    /// </summary>
    /// <param name="truss"></param>
    float GetTrussWeight(ITruss truss);

    /// <summary>
    /// Returns the Truss Carbon Store Weight.
    /// </summary>
    /// <param name="truss"></param>
    float GetTrussCarbonStoreWeight(ITruss truss);

    /// <summary>
    /// Returns the total timber volume of the truss.
    /// </summary>
    /// <param name="truss"></param>
    float GetTotalTrussTimberVolume(ITruss truss);

    /// <summary>
    /// Returns a Point2D representing the X and Y locations of the truss Engineering to Structure Adjustments, set through VBApp, to be used as offsets to exported geometry.
    /// Returns null if there aren't any engineering to structure adjustments.
    /// </summary>
    Point2D? GetEngineeringToStructureAdjustments(ITruss truss);

    /// <summary>
    /// Returns a collection of list items, where the name is the description of the attribute and the value is the value.
    /// </summary>
    IList<IEntityItemAttribute> GetRegionalTrussAttributes(ITruss truss);

    /// <summary>
    /// Returns a collection of list details
    /// </summary>
    IList<IEndDetailAttribute> GetRegionalTrussEndDetails(ITruss truss);

    /// <summary>
    /// Returns a sorted IList of truss in an order used by the Setup Details Report and Label Operation
    /// </summary>
    /// <param name="trussList"></param>
    /// <returns></returns>
    IList<int> CalculateSetupJoints(IList<ITruss> trussList);

    /// <summary>
    /// Returns the total area of the member sheathing on the specified side
    /// </summary>
    /// <param name="truss">The truss that contains the sheathing members</param>
    /// <param name="onFront">True for front, false for back</param>
    /// <returns></returns>
    float GetSheathingArea(ITruss truss, bool onFront);

    /// <summary>
    /// Returns the number of plies of sheathing on the specified side
    /// </summary>
    /// <param name="truss">The truss that contains the sheathing members</param>
    /// <param name="onFront">True for front, false for back</param>
    /// <returns></returns>
    int GetSheathingPlies(ITruss truss, bool onFront);

    /// <summary>
    /// Returns the how much material is required to manufacture the sheathing.
    /// </summary>
    /// <param name="truss">The truss that contains the sheathing members</param>
    /// <param name="onFront">True for front, false for back</param>
    /// <returns></returns>
    float GetSheathingQuantity(ITruss truss, bool onFront);

    /// <summary>
    /// Returns the sheathing coordinates, which may include sheathing cut-outs
    /// </summary>
    /// <param name="truss"></param>
    /// <param name="onFront"></param>
    /// <returns></returns>
    Polygon2D GetSheathingPoints(ITruss truss, bool onFront);

    /// <summary>
    /// Returns the Material of a Panel
    /// </summary>
    /// <param name="truss">The truss that contains the panel</param>
    /// <param name="onFront">True for front, false for back</param>
    /// <returns></returns>
    IMaterial GetSheathingMaterial(ITruss truss, bool onFront);

    /// <summary>
    /// Returns the number of pitch breaks on the top or bottom of the truss.
    /// </summary>
    /// <returns></returns>
    int GetPitchBreaks(ITruss truss, bool top);

    /// <summary>
    /// Given a building code for region load combinations, return the valid deflection cases.
    /// </summary>
    /// <param name="buildingCode">Building code</param>
    /// <param name="trusses">Truss load combinations (as opposed to wall load combos)</param>
    /// <returns></returns>
    List<DeflectionCase> GetAvailableLoadCombinationTemplates(
        int buildingClass, int buildingCode, int structuralApplication, bool trusses,
        DeflectionCriteria deflectionCriteria, int buildingCodeType);

    /// <summary>
    /// Reconciles the deflection limits with the building code, adding missing limits and removing those that are no longer valid.
    /// </summary>
    /// <param name="deflectionLimits">The list of deflection limits that are on the components</param>
    /// <param name="buildingCode">The building code</param>
    void ReconcileDeflectionLimitsWithBuildingCodes(List<DeflectionLimits> deflectionLimits, int buildingCode,
        int structuralApplication, bool trusses, DeflectionCriteria deflectionCriteria, int buildingCodeType);

    /// <summary>
    /// Returns the material text for a truss.  It returns an empty string instead of null.
    /// </summary>
    /// <param name="truss"></param>
    /// <returns></returns>
    string GetTrussMaterialText(ITruss truss);

    /// <summary>
    /// Returns information about the camber data
    /// </summary>
    IEnumerable<ICamberInfo> GetCamberInfo(ITruss truss);

    /// <summary>
    /// Returns cost information about the truss
    /// </summary>
    ICostInformation GetCostInformation(ITruss truss);

    /// <summary>
    /// Basically returns the most positive camber value in the camber collection (for top chords)
    /// and the most negative camber value in the camber collection (for bottom chords)
    /// </summary>
    float GetMaximumAppliedCamber(ITruss truss, bool onBottomChord);

    /// <summary>
    /// Returns a string description of the applied loading
    /// </summary>
    string GetLoadingDescription(ITruss truss);

    /// <summary>
    /// Returns the most important errors of the truss.
    /// </summary>
    /// <param name="truss"></param>
    IEnumerable<string> GetMostImportantErrors(ITruss truss);

    /// <summary>
    /// Returns the most important warnings of the truss.
    /// </summary>
    /// <param name="truss"></param>
    IEnumerable<string> GetMostImportantWarnings(ITruss truss);

    /// <summary>
    /// Returns a collection of all the available load cases for the truss object.
    /// </summary>
    /// <param name="truss"></param>
    IEnumerable<string> GetAllAvailableLoadCases(ITruss truss);

    /// <summary>
    /// Returns the user load directions that are additionally invalid for the given building codes.
    /// </summary>
    IEnumerable<LoadApplicationDirection> GetAdditionalInvalidUserLoadOrientations(IEnumerable<BuildingCode> buildingCodes);

    /// <summary>
    /// Returns the load case types supported by the design engine for user loads.
    /// </summary>
    IEnumerable<LoadCaseType> GetEngSupportedLoadCaseTypesForUserLoads(ITruss truss);

    /// <summary>
    /// Whether the design engine implements user loading.
    /// </summary>
    bool ImplementsDesignEngineUserLoading { get; }

    /// <summary>
    /// Returns the member quantity based on style:
    /// Value is top chord member quantity if style is TopChords, bottom chord member quantity if style is BottomChords, overall member quantity otherwise.
    /// </summary>
    /// <param name="truss">The truss that contains the member</param>
    /// <param name="whichMembers">The TrussHelperMemberCountOption to be queried</param>
    /// <returns></returns>
    int GetMemberQuantity(ITruss truss, TrussHelperMemberCountOption whichMembers);

    /// <summary>
    /// Returns whether or not similar plate labels are suppressed in Run Optimization. Also outputs the maximum similar plates setting.
    /// </summary>
    bool AreSimilarPlateLabelsSuppressed(ITruss truss, ISettingsContainer<ICommonJobSettings> jobSettings, out int maximum);

    /// <summary>
    /// Returns a polygon representing the underlying member geometry and a PosiStyle representing the direction of the PosiStrut.
    /// </summary>
    /// <param name="member">The member to be tested.</param>
    /// <param name="polygon">The member's polygon.</param>
    /// <param name="posiStyle">The PosiEnd1 or PosiEnd2 direction of the PosiStrut.</param>
    void GetMemberPolygonAndPosiStrutInfo(ITrussMember member, out Polygon2D polygon, out PosiStyle posiStyle);

    /// <summary>
    /// Returns BraceGeometryInfo structures representing the start and stop points of chord or web braces.
    /// </summary>
    IEnumerable<IBraceDrawingInfo> GetBraceDrawingInfo(ITruss truss, TrussBracedMemberType memberType);

    /// <summary>
    /// Removes the design connection of the given file.
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    bool RemoveDesignConnection(string fileName);

    /// <summary>
    /// Returns whether there are different tributary loads at the ends.
    /// </summary>
    bool IsNonStandardBearingCondition(ITruss truss);

    /// <summary>
    /// Returns whether or not the length of a slider can be edited (the design has a height that can be increased).
    /// Also outputs the minimum SliderLength (DesignMinHeight) that can be supported by the design.
    /// </summary>
    bool AllowSliderLengthEdits(ITruss truss, out float minSliderLength);

    /// <summary>
    /// Returns whether a given truss contains top/bottom chord and web members of different thickness. If true,
    /// mismatchedMembers will be an initialized list with the members meeting this condition.
    /// </summary>
    bool HasInconsistentMemberThickness(ITruss truss, out List<ITrussMember> mismatchedMembers);

    /// <summary>
    /// Returns basic simple bevel information about a TrussMember.
    /// </summary>
    /// <remarks>Only specific for Simple type bevels</remarks>
    void GetMemberSimpleBevelInformation(ITruss truss, IMember member,
        out double end1Angle1, out double end1Angle2, out double end1Offset1, out double end1Offset2,
        out BevelType end1Type, out double end2Angle1, out double end2Angle2, out double end2Offset1,
        out double end2Offset2, out BevelType end2Type);

    /// <summary>
    /// Set the passed userEngineeringSettings at the passed facilityId.
    /// </summary>
    void SetUserEngineeringSettings(Guid facilityId, IUserEngineeringSettings userEngineeringSettings);

    /// <summary>
    /// Get the IUserEngineeringSettings at the passed facilityId.
    /// </summary>
    IUserEngineeringSettings GetUserEngineeringSettings(Guid facilityId);

    /// <summary>
    /// Returns whether or not a truss contains any unique members (builder-defined or TrussType-defined).
    /// </summary>
    bool TrussContainsUniqueProperties(ITruss truss);

    /// <summary>
    /// Returns TrussConnectionChordType based on whether or not the position of the bearing of a truss is top chord, bottom chord, or in between the two.
    /// </summary>
    TrussConnectionChordType GetConnectedChordType(Guid modeledTrussId, ITruss truss, IBearing bearing);

    /// <summary>
    /// Returns whether or not a truss has an overhang at the passed ply.
    /// </summary>
    bool PlyWithOverhang(ITruss truss, int ply);

    /// <summary>
    /// Returns if the passed member is the left most top chord on the truss.
    /// </summary>
    bool IsLeftMostTopChord(ITruss truss, IMember member);

    /// <summary>
    /// Returns if the passed member is the right most top chord on the truss.
    /// </summary>
    bool IsRightMostTopChord(ITruss truss, IMember member);

    /// <summary>
    /// Returns all of the real truss members on the truss which are comprised of top/bottom chords, webs, shorten braces, and any bottom chord strongbacks.
    /// </summary>
    IEnumerable<ITrussMember> GetActualTrussMembers(ITruss truss);

    /// <summary>
    /// Returns all of the truncated top chord members.
    /// </summary>
    IEnumerable<ITrussMember> GetTruncatedTopChordMembers(ITruss truss);

    /// <summary>
    ///  Returns true if the web has a maximum cut length, as well as the max cut length itself.
    /// </summary>
    bool HasMaxWebCutLength(IMember member, out float maxLength, IModeledTrussFrame modeledTrussFrame);

    /// <summary>
    /// Returns true if the company setting WebEndCutDoubleLength is checked. Otherwise returns false.
    /// </summary>
    bool IsWebEndCutDouble(Guid facilityID);

    /// <summary>
    /// Returns the maximum truss height and shipping height settings for this selected product (facilityType).
    /// </summary>
    void GetMaxHeightSettings(out float maxTrussHeight, out float maxShippingHeight, IModeledTrussFrame modeledTrussFrame);

    /// <summary>
    /// Returns the left most top chord member.
    /// </summary>
    IMember GetLeftMostTopChordMember(ITruss truss);

    /// <summary>
    /// Returns the right most top chord member.
    /// </summary>
    IMember GetRightMostTopChordMember(ITruss truss);

    /// <summary>
    /// Returns relevant alternate poped shipping height geometry and data.
    /// </summary>
    bool GetAlternateShippingInformation(ITruss truss, out LineSeg2D baseLineSeg, out Point2D vertex, out Point2D startPoint, out Point2D endPoint, out float alternateHeight, out float alternateLength);

    /// <summary>
    /// Returns relevant alternate poped data.
    /// </summary>
    Tuple<float, float, float> GetAlternateShippingInformation(ITruss truss);

    /// <summary>
    /// Returns true if strongbacks are supported via the TrussDesignerType, otherwise false.
    /// </summary>
    bool SupportsAutoStrongbacks { get; }

    /// <summary>
    /// Returns TrussProductionInformation about a truss object.
    /// </summary>
    IProductionInformation GetTrussProductionInformation(ITruss truss, int selectedQuantity);

    /// <summary>
    /// Returns TrussInformation about a truss object.
    /// </summary>
    IInformation GetTrussInformation(ITruss truss, int selectedQuantity);

    /// <summary>
    ///  Returns whether a plate should be highlighted based on its JSI result relative to an engineering setting.
    /// </summary>
    bool ShouldHighlightPlateBasedOnJSI(IPlateDesignResultItem designResult);

    /// <summary>
    /// Returns whether the passed member has scab fastening.
    /// </summary>
    bool GetScabFastening(ITruss truss, IMember member, out IScabFastening scabFastening);

    /// <summary>
    /// Returns the end distance in tension of the given fastener.
    /// </summary>
    float GetEndDistanceTension(IFastener fastener);

    /// <summary>
    /// Returns the dimensions of the given member if it is a repair member.
    /// </summary>
    bool GetRepairMemberDimensions(ITruss truss, IMember member, out float depth, out float width);

    /// <summary>
    /// Returns whether or not the given truss is a repair truss.
    /// </summary>
    bool IsRepairTruss(ITruss truss);

    /// <summary>
    /// Returns whether or not the given truss is a passing repair truss.
    /// </summary>
    bool IsRepairTrussPassing(ITruss truss);

    /// <summary>
    /// For each damaged section location, returns whether or not the given gusset overlaps with the damaged section geometry.
    /// </summary>
    bool IsGussetDamagedSectionRepair(ITruss truss, IGusset gusset);

    /// <summary>
    /// For each damaged section location, returns whether or not the given member is a scab over a member overlapping with the damaged section geometry.
    /// </summary>
    bool IsScabDamagedSectionRepair(ITruss truss, IMember member);

    /// <summary>
    /// Returns the number of joints that are of any of the passed JointTypes.
    /// </summary>
    int GetJointQuantityOfTypes(ITruss truss, IEnumerable<string> jointTypes);

    /// <summary>
    /// Returns whether or not the modeled truss frame was successfully re-synced.
    /// </summary>
    bool SyncModeledTrussWithTrussObject(IModeledTruss modeledTruss);

    /// <summary>
    /// Returns any truss design id's (strings) that do not exist as tru files in the passed management structure.
    /// Deprecated.  Use GetMislabelledTrussesFromJob instead.
    /// </summary>
    [Obsolete("GetMislabelledTrusses is deprecated, please use GetMislabelledTrussesFromJob instead.")]
    IEnumerable<string> GetMislabelledTrusses(Guid managementStructureID);

    /// <summary>
    /// Returns any truss design id's (strings) that do not exist as tru files in the passed job.
    /// </summary>
    IEnumerable<string> GetMislabelledTrussesFromJob(Guid jobID);

    /// <summary>
    /// Returns true if this member is a core reference line.
    /// </summary>
    bool IsCoreRefLineMember(IMember member);

    /// <summary>
    /// Returns the current status of the TrussDesignResultMode as a SaveTrussDesignResultMode.
    /// </summary>
    SaveTrussDesignResultMode TrussDesignResultsStatus(ITruss truss);

    /// <summary>
    ///  Helper to change a truss's/object's name not in standard way form the interface
    ///  but from the library application.  Rarely should you need to call this function.
    /// </summary>
    void ChangeTrussObjectNameFromTrussLibraryApplication(ITruss truss, string updatedLabel);

    /// <summary>
    /// Returns true if there are reference drag loads to add to a truss object.
    /// </summary>
    /// <param name="truss">Reference to a truss object</param>
    /// <param name="dragLoads">Reference to a list of drag loads</param>
    /// <returns></returns>
    bool GetDragLoads(ITruss truss, out List<DragLoadData> dragLoads);

    /// <summary>
    /// Returns if the member is a bearing block.
    /// </summary>
    bool IsBearingBlock(ITrussMember member);

    /// <summary>
    /// Calculates the end vertical quantity.
    /// </summary>
    byte CalculateEndVerticalQty(ITrussPieces pieces);

    /// <summary>
    /// Returns the number of splices.
    /// </summary>
    byte GetSplices(ITruss truss, TrussHelperMemberCountOption trussOption);

    /// <summary>
    /// Returns all infill areas of a truss.
    /// </summary>
    List<IInfill> GetInfillAreas(ITruss truss);

    /// <summary>
    /// Returns nail and bolt fasteners as A and B respectively, with their corresponding part counts (anywhere they occur on a truss).
    /// </summary>
    string PlyToPlyConnectorEstimate(ITruss truss, List<IMemberFastening> memberFastenings, bool isBoltIdentifier, bool outputNailScrewCount, bool outputBoltCount, bool isImperialOutput, bool isImperialInternalUnits, ref int fastenerQuantity);

    /// <summary>
    /// Returns whether the two truss building code states are the same.
    /// </summary>
    bool BuildingCodeDisplayPropertiesEqual(IModeledTrussFrame truss, IModeledTrussFrame trussToCompare);

    /// <summary>
    /// Changes the ID to the truss that the modeled truss uses to create its geometry.
    /// </summary>
    void ChangeLibraryTrussID(ITruss truss, Guid libraryTrussID);

    /// <summary>
    /// Returns the span after removing top or bottom chord cutouts. Should only be used for display purposes.
    /// For computing a TL truss's cost, use the TrueSpan.
    /// </summary>
    float GetActualSpan(ITruss truss);

    /// <summary>
    /// Returns whether the truss should use an auto stub member. In true, the truss uses an auto stub member, otherwise false.
    /// </summary>
    bool IsAutoStubPossible(ITruss truss, out bool usedAutoStub);

    /// <summary>
    /// Retrieves the Joint id from the given joint label, so that we can accurately identify the joints that belong to the same position on adjacent trusses.
    /// </summary>
    bool LookupJointIDFromLabel(string jointLabel, out int jointID);

    /// <summary>
    /// Returns dictionary of where the key is the joint ID, and the value is the JSI for that joint on the truss. This should reflect
    /// any current design results in the truss.
    /// </summary>
    Dictionary<int, float> GetTrussJSIs(ITruss itruss);

    /// <summary>
    /// Returns true if the user is considered a professional user.
    /// </summary>
    bool IsProfessionalUser();

    /// <summary>
    /// Applies engineering setting design conditions by id and sets design status if different. Then updates the design tag
    /// returns true if the design condition id changed.
    /// </summary>
    bool ApplyNewDesignCondition(IDesignTruss truss, Guid idToApply, out Guid previouslyAppliedID, out string currentDesignTag);

    /// <summary>
    /// Sets the last library date and user on the truss object.
    /// </summary>
    bool SetLastLibraryDateAndUser(ITruss iTruss, DateTime lastEditDate, string lastEditUser);

    /// <summary>
    /// Gets the last library date and user on the truss object.
    /// </summary>
    bool GetLastLibraryDateAndUser(ITruss iTruss, out DateTime lastEditDate, out string lastEditUser);

    /// <summary>
    /// Returns the point with the greatest X from the top chord members with either flat or non-flat cut ends.
    /// </summary>
    Point2D GetDimensionMeasuringPoint(ITruss iTruss);

    /// <summary>
    /// Returns true if the truss has flat cut ends, false otherwise.
    /// </summary>
    bool HasFlatCutEndTopChord(ITruss iTruss, bool isLeftEnd, out Point2D spanMeasuringPoint);

    /// <summary>
    /// Collects the truss span ends, with left most X and right most X
    /// </summary>
    bool GetTrussSpanEnds(ITruss iTruss, out float leftMostX, out float rightMostX);

    /// <summary>
    ///  Sets the production quantity for a truss.  Recalculated and displayed in the Truss Sales Plan.
    /// </summary>
    bool SetProductionQuantity(IDesignTruss truss, int Quantity);

    /// <summary>
    ///  Returns whether or not the truss is an "Open" or "Partial" Block Trim Truss.
    /// </summary>
    bool IsTrimmableEndBlockTruss(ITruss truss, out bool bLeftEndBlock, out bool bRightEndBlock);
}
