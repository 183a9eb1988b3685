/*
 * Customizes the shared truss helper for the North American plugin with design and estimating
 * checks. It filters load case types by building code, flags members whose thickness differs from
 * the most common one, and reads web scarf lengths, end-cut type and height limits from facility
 * settings held in CachedSettings. It also detects damaged-section and scab repairs, highlights
 * plates by a JSI threshold, counts and labels joints, and decides span, auto-stub and flat use.
 * Most overrides accept ITruss but work on the concrete Truss.Truss and fall back to the base
 * class when the cast or a settings lookup yields null. Private helpers IsMemberMaterialIncluded
 * and IsScabFasteningMember serve the thickness check and GetScabFastening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using LormeNix.Truss;
using LormeNix.Parts;
using LormeNix.TrussUtils;
using LormeNix.Bearings;
using LormeNix.Analogs;
using LormeNix.DesignData;
using LormeNix.ModeledTruss;
using LormeNix.Geometry.Utilities;
using LormeNix.Materials.EngrProperties;
using LormeNix.Loading;
using LormeNix.ModeledTrussHelpers;
using LormeNix.TrussDesign;
using LormeNix.Analogs.Analysis;
using LormeNix.Truss.Interfaces.TrussHelper;
using LormeNix.DisplayProperties;
using LormeNix.Defaults.Display;
using LormeNix.Materials;
using LormeNix.JobManSettings;
using LormeNix.Defaults;
using LormeNix.EntityTypes;
using LormeNix.BuildingCode.NorthAmerica;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public partial class TrussHelper : AlmedexTrussHelpers
    {
        /// <summary>
        /// Builds the load case types a user may attach loads to, starting from the full enum and
        /// removing types by building code and tornado setting.
        /// </summary>
        public override IEnumerable<LormeNix.Loading.LoadCaseType> GetEngSupportedLoadCaseTypesForUserLoads(ITruss truss)
        {
            var trussObject = truss as Truss.Truss;
            if (trussObject == null)
            {
                // A non-Truss.Truss input yields null, not an empty list, so callers must
                // null-check the result.
                return null;
            }
            // Every LoadCaseType value starts in the list, so any enum value not removed below is
            // reported as supported.
            var returnValue = Enum.GetValues(typeof(LoadCaseType)).OfType<LoadCaseType>().ToList();
            

            // Canadian codes drop all the listed customer load cases and both tornado cases,
            // whatever IsTornadoLoadEnabled says.
            if (BuildingCodeSettingsUtilsNA.IsCanadianBuildingCode(trussObject.Defaults.BuildingCodeSettings.BuildingCode))
            {
                returnValue.Remove(LoadCaseType.Customer5);
                returnValue.Remove(LoadCaseType.Customer6);
                returnValue.Remove(LoadCaseType.Customer7);
                returnValue.Remove(LoadCaseType.Customer8);
                returnValue.Remove(LoadCaseType.LC21CustomerOpen);
                returnValue.Remove(LoadCaseType.LC20RoofCustomerNet);
                returnValue.Remove(LoadCaseType.LC19FloorCustomerOpen);
                returnValue.Remove(LoadCaseType.LC18FloorCustomerNet);
                returnValue.Remove(LoadCaseType.LC13CustomerWindPosOpen);
                returnValue.Remove(LoadCaseType.LC12CustomerWindNegOpen);
                returnValue.Remove(LoadCaseType.LC11CustomerWindPosNet);
                returnValue.Remove(LoadCaseType.LC10CustomerWindNegNet);
                returnValue.Remove(LoadCaseType.LC29CustomerLLOpen);
                returnValue.Remove(LoadCaseType.LC28CustomerDLOpen);
                returnValue.Remove(LoadCaseType.LC27CustomerLLNet);
                returnValue.Remove(LoadCaseType.LC26CustomerDLNet);
                returnValue.Remove(LoadCaseType.LC41CustomerWSDOpen);
                returnValue.Remove(LoadCaseType.LC40CustomerOpen);
                returnValue.Remove(LoadCaseType.LC39CustomerWSDNet);
                returnValue.Remove(LoadCaseType.LC38CustomerNet);
                returnValue.Remove(LoadCaseType.LC17CustomerLLOpen);
                returnValue.Remove(LoadCaseType.LC16CustomerDLOpen);
                returnValue.Remove(LoadCaseType.LC15CustomerLLNet);
                returnValue.Remove(LoadCaseType.LC14CustomerDLNet);
                returnValue.Remove(LoadCaseType.LC33CustomerEarthQuakeDownOpen);
                returnValue.Remove(LoadCaseType.LC32CustomerEarthQuakeUpOpen);
                returnValue.Remove(LoadCaseType.LC31CustomerEarthQuakeDownNet);
                returnValue.Remove(LoadCaseType.LC30CustomerEarthQuakeUpNet);
                returnValue.Remove(LoadCaseType.LC37CustomerSpecialCaseOpen);
                returnValue.Remove(LoadCaseType.LC36CustomerSpecialCaseNet);
                returnValue.Remove(LoadCaseType.LC35CustomerDLOpen);
                returnValue.Remove(LoadCaseType.LC34CustomerDLNet);
                returnValue.Remove(LoadCaseType.LC25CustomerRHOpen);
                returnValue.Remove(LoadCaseType.LC24CustomerRHNet);
                returnValue.Remove(LoadCaseType.LC23CustomerLLOpen);
                returnValue.Remove(LoadCaseType.LC22CustomerLLNet);
                returnValue.Remove(LoadCaseType.LC45CustomerCLOpen);
                returnValue.Remove(LoadCaseType.LC44CustomerDLOpen);
                returnValue.Remove(LoadCaseType.LC43CustomerCLNet);
                returnValue.Remove(LoadCaseType.LC42CustomerDLNet);
                returnValue.Remove(LoadCaseType.LC49CustomerMDROpen);
                returnValue.Remove(LoadCaseType.LC48CustomerLLROpen);
                returnValue.Remove(LoadCaseType.LC47CustomerMDRNet);
                returnValue.Remove(LoadCaseType.LC46CustomerLLRNet);
                returnValue.Remove(LoadCaseType.LC120TornadoPositive);
                returnValue.Remove(LoadCaseType.LC121TornadoNegative);
            }
            else if (!trussObject.Defaults.BuildingCodeSettings.LoadingStandard.IsTornadoLoadEnabled)
            {
                // Outside Canadian codes every customer case stays, and the two tornado cases go
                // only when the loading standard has tornado loading disabled.
                returnValue.Remove(LoadCaseType.LC120TornadoPositive);
                returnValue.Remove(LoadCaseType.LC121TornadoNegative);
            }
            return returnValue;
        }

        /// <summary>
        /// Returns if the member, based on the material used, is to be included in the
        ///  pieces estimate.
        /// </summary>
        private static bool IsMemberMaterialIncluded(Member member, MaterialInclusionFlags inclusionFlags = MaterialInclusionFlags.None)
        {
            // The layer test applies only when OnZeroLayer is passed; with the default None,
            // members on every layer pass this step.
            if (inclusionFlags.HasFlag(MaterialInclusionFlags.OnZeroLayer) && member.Layer != 0)    // layer 0
            {
                return false;
            }

            // Let's exclude repairs, brackets, etc.
            switch (member.MemberType)
            {
                case MemberType.LetInBracket:
                case MemberType.ScabRepair:
                case MemberType.TCLLRepair:
                case MemberType.TCDLRepair:
                case MemberType.BCLLRepair:
                case MemberType.BCDLRepair:
                case MemberType.WebRepair:
                case MemberType.Other:
                    return false;
            }

            // A polygon needs more than three points, so a triangle fails; Posi members and
            // members whose Exist is false are also excluded.
            return member.Polygon.Count > 3 && member.IsPosiMember == false && member.Exist;
        }


        /// <summary>
        /// Checks the thickness between truss members to see if they are all consistent or not.  Typically this is used to check that
        /// the estimate has reasonable values prior to running an estimate or flagging the estimate results as containing mismatched
        /// member thickness that should be called out.
        /// </summary>
        /// <param name="truss">
        /// The truss whose members are to be inspected for thickness errors.
        /// </param>
        /// <param name="mismatchedMembers">
        /// If this method returns true, then this contains all of the members that were found to have mismatched thicknesses with
        /// the most common thickness in the truss.
        /// </param>
        /// <returns>
        /// True if there are one or more truss members with incongruent thicknesses.  False if there are none.
        /// </returns>
        public override bool HasInconsistentMemberThickness(ITruss truss, out List<ITrussMember> mismatchedMembers)
        {
            // Stays null on the early false return; once grouping finds two or more thicknesses, a
            // non-null list is returned even if it ends up empty.
            mismatchedMembers = null;

            // A direct cast, so an ITruss that is not Truss.Truss throws InvalidCastException
            // instead of returning false.
            var trussObj = (Truss.Truss)truss;
            // Groups are keyed by exact float thickness, so nearly equal values form separate
            // groups that are reconciled by tolerance further down.
            var thicknesses = new Dictionary<float, List<ITrussMember>>();

            // Walks the member linked list from FirstTrussMember through NextMember until null.
            for (Member nextMember = trussObj.Pieces.FirstTrussMember; nextMember != null; nextMember = nextMember.NextMember)
            {
                // Only layer-0 members that pass the material filter, have a non-zero thickness
                // and are not gussets are grouped.
                if (IsMemberMaterialIncluded(nextMember, MaterialInclusionFlags.OnZeroLayer) &&
                    nextMember.MemberThickness != 0.0f &&
                    nextMember.MemberType != MemberType.Gusset)
                {
                    List<ITrussMember> memberList;
                    if (!thicknesses.TryGetValue(nextMember.MemberThickness, out memberList))
                    {
                        memberList = new List<ITrussMember>();

                        thicknesses.Add(nextMember.MemberThickness, memberList);
                    }

                    memberList.Add(nextMember);
                }
            }

            if (thicknesses.Count <= 1)
            {
                // No mismatches since there is only one or zero thicknesses in play here
                return false;
            }

            // Finds the thickness with the most members; the strict greater-than keeps the first
            // group enumerated when counts tie.
            float thicknessWithMostInstances = 0.0f;
            int maxInstanceCount = 0;
            foreach (var setting in thicknesses)
            {
                if (setting.Value.Count > maxInstanceCount)
                {
                    maxInstanceCount = setting.Value.Count;
                    thicknessWithMostInstances = setting.Key;
                }
            }


            mismatchedMembers = new List<ITrussMember>();
            foreach (var setting in thicknesses)
            {
                // Example: groups of 10, 2 and 1 members make the 10-member thickness the
                // reference; the other two are flagged unless within Tolerance.SixteenthInch of
                // it.
                if (!Tolerance.IsNearEqual(setting.Key, (float)thicknessWithMostInstances, Tolerance.SixteenthInch))
                {
                    mismatchedMembers.AddRange(setting.Value);
                }
            }

            // Can be false even with several groups, when every group lies within tolerance of the
            // most common thickness.
            return (mismatchedMembers.Count > 0);
        }

        public override bool HasMaxWebCutLength(IMember member, out float maxLength, IModeledTrussFrame modeledTrussFrame)
        {
            // Each lookup step yields null if its source is null, and any null leads to the base
            // implementation at the end.
            var facilitySettings = (CachedSettings != null) ? CachedSettings.GetFacilitySettingsForTruss(modeledTrussFrame) : null;
            var geometrySettings = (facilitySettings != null) ? facilitySettings.GeometrySettings : null;
            if (geometrySettings != null)
            {
                var webScarfLengths = geometrySettings.CutFlags.MaxWebScarfLen;

                // Depths in inches, converted to internal units inside the loop; index i pairs
                // with entry i of MaxWebScarfLen.
                float[] webSizes = { 2.5f, 3.5f, 4.5f, 5.5f, 7.25f, 9.25f, 11.25f };
                // The index pairing is used only when both arrays have the same length (seven);
                // otherwise the base result is used.
                if (webScarfLengths.Length == webSizes.Length)
                {
                    if (member.Material is IMemberMaterial webMemberMaterial)
                    {
                        var depth = webMemberMaterial.Depth;
                        // now find the closest webSize greater than or equal to the one of the main member's
                        for (int i=0;i< webSizes.Length; i++)
                        {
                            var currentSize = (float)Tolerance.ConvertFromInches(webSizes[i]);
                            // Picks the first size at or above the member depth, so a depth equal
                            // to the converted 3.5 takes MaxWebScarfLen[1], and one just above it
                            // takes [2].
                            if (depth < currentSize || Tolerance.IsNearEqual(depth, currentSize))
                            {
                                maxLength = webScarfLengths[i];
                                return true;
                            }
                        }
                    }

                }
            }

            // Reached when settings are missing, the material is not IMemberMaterial, or the depth
            // exceeds the largest converted size.
            return base.HasMaxWebCutLength(member, out maxLength, modeledTrussFrame);
        }

        public override bool IsWebEndCutDouble(Guid facilityId)
        {
            // Looks up settings by facility id, unlike the truss-based lookups in the neighbouring
            // methods.
            var facilitySettings = (CachedSettings != null) ? CachedSettings.GetFacilitySettingsForFacilityId(facilityId) : null;
            var geometrySettings = (facilitySettings != null) ? facilitySettings.GeometrySettings : null;
            if (geometrySettings != null)
            {
                // Double end cuts are reported only for DOUBLE_CUT_WEBS; any other end-cut type
                // gives false without consulting the base.
                return geometrySettings.WebEndCutType == EndCutTypeEnum.DOUBLE_CUT_WEBS;
            }
            
            return base.IsWebEndCutDouble(facilityId);
        }

        public override void GetMaxHeightSettings(out float maxTrussHeight, out float maxShippingHeight, IModeledTrussFrame modeledTrussFrame)
        {
            // Both limits stay 0 when settings cannot be found; there is no base fallback here.
            maxTrussHeight = 0.0f;
            maxShippingHeight = 0.0f;
            var facilitySettings = (CachedSettings != null) ? CachedSettings.GetFacilitySettingsForTruss(modeledTrussFrame) : null;
            var geometrySettings = (facilitySettings != null) ? facilitySettings.GeometrySettings : null;
            if (geometrySettings != null)
            {
                maxTrussHeight = geometrySettings.CutFlags.MaxTrussHeight;
                maxShippingHeight = geometrySettings.CutFlags.MaxShippingHeight;
            }
        }

        public override bool SupportsAutoStrongbacks
        {
            get
            {
                // This plugin never reports auto strongback support.
                return false;
            }
        }

        public override bool IsGussetDamagedSectionRepair(ITruss truss, IGusset gusset)
        {
            // Checks every member attached to the gusset for damage lying under the gusset.
            for (int i = 0; i < gusset.GetMemberArray().Count; i++)
            {
                WoodMember wmbr = gusset.GetMemberArray()[i].Member as WoodMember;
                if (wmbr != null && wmbr.DamageList != null)
                {
                    for (int j = 0; j < wmbr.DamageList.Count; j++)
                    {
                        var dam = wmbr.DamageList[j];
                        // Only damage of type DAMAGE_SECTION is considered; other damage kinds on
                        // the same member are skipped.
                        if (dam.DamageType == Damage.DAMAGE_TYPE.DAMAGE_SECTION)
                        {
                            DamageSection ds = (DamageSection)dam;
                            var midpoint = Point2DUtils.CalcMidpoint(ds.DamagePoint, ds.DamageEndPoint);
                            // The midpoint of the damaged span must fall inside the gusset's cut
                            // polygon; a section with only its ends under the gusset does not
                            // count.
                            if (Polygon2DUtils.IsPointInPolygon(midpoint, new Polygon2D(gusset.CutPolygon)))
                            {
                                return true;
                            }

                        }
                    }
                }
            }

            return false;
        }

        public override bool ShouldHighlightPlateBasedOnJSI(IPlateDesignResultItem designResult)
        {
            // Reads the program-wide engineering output settings; only the first output item
            // supplies the JSI threshold.
            var engineeringOutputCollectionSettings = (EngineeringOutputCollectionSettings)(ProgramSettings.GetProgramSetting(typeof(EngineeringOutputCollectionSettings)));
            var engineeringOutputSettingsItem = engineeringOutputCollectionSettings.EngineeringOutput.FirstOrDefault();

            if (engineeringOutputSettingsItem != null && designResult != null)
            {
                var JSISettingsValue = engineeringOutputSettingsItem.JSISetting;
                var plate = (PJoint)designResult.GetPlate();
                if(plate != null &&  plate.stress != null)
                {
                    // The comparison is strict, so a plate whose fJSI_QF1 equals the threshold is
                    // not highlighted.
                    if (plate.stress.fJSI_QF1 > JSISettingsValue)
                        return true;
                    else
                        return false;
                }
            }
            return false;
        }

        private bool IsScabFasteningMember(ScabFastening scabFastening, IMember member)
        {
            WoodMember woodMember1 = scabFastening.Member as WoodMember;
            WoodMember woodMember2 = scabFastening.Member2 as WoodMember;
            if (member != null)
            {
                // Members are compared by reference through object casts, and a match also
                // requires the fastening's member to be flagged IsScabRepair.
                if (woodMember1 != null && (woodMember1.IsScabRepair && (object)member == (object)woodMember1) || woodMember2 != null && woodMember2.IsScabRepair && (object)member == (object)woodMember2)
                {
                    return true;
                }
            }
            return false;
        }
        public override bool GetScabFastening(ITruss iTruss, IMember member, out IScabFastening foundScabFastening)
        {
            foundScabFastening = null;
            Truss.Truss truss = iTruss as Truss.Truss;
            // Any null along the truss, pieces, fastenings or lumber-repairs chain returns false
            // with a null result.
            if (truss != null && truss.Pieces != null && truss.Pieces.Fastenings != null && truss.Pieces.Fastenings.LumberRepairs != null)
            {
                ScabFastenings lumberRepairs = truss.Pieces.Fastenings.LumberRepairs;
                for (int index = 0; index < lumberRepairs.MemberFastenings.Count; ++index)
                {
                    // Each entry is cast directly to ScabFastening; the first one whose member
                    // matches is returned.
                    ScabFastening scabFastening = (ScabFastening)lumberRepairs.MemberFastenings[index];
                    if (IsScabFasteningMember(scabFastening, member))
                    {
                        foundScabFastening = scabFastening;
                        return true;
                    }
                }
            }
            return false;

        }

        public override float GetEndDistanceTension(IFastener fastener)
        {
            // Uses EndDistanceTension from the fastener's property record.
            return FastenerProperties.GetProperty(fastener).EndDistanceTension;
        }

        public override bool GetRepairMemberDimensions(ITruss truss, IMember mbr, out float depth, out float width)
        {
            depth = width = 0f;

            // Casting null gives null and a false return; a non-null IMember that is not a Member
            // throws.
            Member member = (Member)mbr;
            if (member != null)
            {
                // Depth is taken from the member's width and width from its thickness, so callers
                // receive them under those names.
                depth = GetMemberWidth(member);
                width = GetMemberThickness(member);
                return true;
            }

            return false;
        }
        public override bool IsCoreRefLineMember(IMember member)
        {
            var isCoreReferenceMember = false;
            if (member != null)
            {
                if (member is LineMember)
                {
                    var lineMember = member as LineMember;
                    if (lineMember != null)
                    {
                        // The label is uppercased before lookup, so only uppercase entries in
                        // coreRefLineMembers can ever match.
                        string lineMemberLabel = lineMember.InternalLabel.ToUpper();
                        isCoreReferenceMember = coreRefLineMembers.Contains(lineMemberLabel);
                    }
                }
            }
            return isCoreReferenceMember;
        }

        public bool IsTrussReservedReferenceMember(Member mp)
        {
            var isReferenceMember = false;

            // A member is reserved if it is a core reference line member, a Balk or a Chair.
            if (IsCoreRefLineMember(mp) ||
                mp.MemberType == MemberType.Balk ||
                mp.MemberType == MemberType.Chair)
            {
                isReferenceMember = true;
            }

            return isReferenceMember;
        }

        public override bool IsScabDamagedSectionRepair(ITruss iTruss, IMember iMember)
        {
            Truss.Truss truss = iTruss as Truss.Truss;
            // Direct cast; the given member supplies only the polygon to test against.
            Member mbr = (Member)iMember;

            // Scans every member from FirstMember, including the given member itself, so damage on
            // the repaired member also counts.
            for (Member m = truss.Pieces.FirstMember; m != null; m = m.NextMember)
            {
                WoodMember wmbr = m as WoodMember;
                if (wmbr != null && wmbr.DamageList != null)
                {
                    for (int j = 0; j < wmbr.DamageList.Count; j++)
                    {
                        var dam = wmbr.DamageList[j];
                        if (dam.DamageType == Damage.DAMAGE_TYPE.DAMAGE_SECTION)
                        {
                            DamageSection ds = (DamageSection)dam;
                            Point2D midpointDamage = Point2DUtils.CalcMidpoint(ds.DamagePoint, ds.DamageEndPoint);

                            // The damage midpoint counts if it is inside the polygon or within
                            // 0.01 of one of its edges.
                            if (Polygon2DUtils.IsPointInPolygon(midpointDamage, mbr.Polygon) || Polygon2DUtils.IsPointOnPolygonSegment(midpointDamage, mbr.Polygon, 0.01f))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Get the number of joints in a truss that fall into one of a list set of enumerable types.<para />
        /// This method is used to inspect the count of joint types where the joint types are proscribed by a
        /// consultant such as the case with complex framing trusses where certain joints can be whitelisted
        /// as desired in a truss in order to prevent the complex framing rules from kicking in.
        ///
        /// This only looks at joint information that is well defined within the base entity library.
        /// For example, "CHORD END JOINT" is a well known data point defined within this entity library allowing a
        /// consistent start searching point from which to find the right types of accurate matches. 
        /// </summary>
        /// <param name="truss">The truss in question to have its joints counted</param>
        /// <param name="jointTypes">The collections of joint type strings to be used in the matching process inspecting the truss</param>
        /// <returns>Returns the number of joints with a description that matches an entry within jointTypes.</returns>
        public override int GetJointQuantityOfTypes(ITruss truss, IEnumerable<string> jointTypes)
        {
            int jointCount = 0;
            var allPlates = truss.Pieces.Plates.AllPieces();
            foreach (IPlatedConnection conn in allPlates)
            {
                if (conn != null)
                {
                    bool okToCount = true;
                    // Merged plates that are not the master are skipped, so a merged group counts
                    // once through its master plate.
                    if (conn.IsMerged == true && conn.IsMergedMasterPlate == false)
                        okToCount = false;

                    if (okToCount)
                    {
                        if (conn.Plate != null) // if plate is valid
                        {
                            // Plates with an empty description are never counted, even if
                            // jointTypes contains an empty string.
                            if (conn.Description != string.Empty) // if plate has description attribute
                            {
                                // Matching uses default string equality, so case and spacing must
                                // match the description exactly.
                                if (jointTypes.Contains(conn.Description)) // if search value matches plate's description
                                    jointCount += 1;
                            }
                        }
                    }
                }
            }
            return jointCount;
        }

        public override SaveTrussDesignResultMode TrussDesignResultsStatus(ITruss truss)
        {
            var trussObj = truss as Truss.Truss;
            if (trussObj != null)
            {
                // With lean storage, an analysis model with no joints means results were never
                // computed.
                if (trussObj.DesignDataBuilder.LeanStorage == true)    // if leanstorage = true
                {
                    // if joints collection is empty then we have not computed the trusses' engineered results.
                    if ((trussObj.DesignDataBuilder != null) && (trussObj.AnalysisModel.joints.Count == 0))
                        return SaveTrussDesignResultMode.None;
                }

                // Designed trusses always report saveDesignResultsDamagedGussetAdjustment;
                // undesigned ones and non-Truss inputs report None.
                if (trussObj.DesignDataBuilder.bTrussDesigned == false)     // if trussdesigned is false
                    return SaveTrussDesignResultMode.None;
                else
                    return SaveTrussDesignResultMode.saveDesignResultsDamagedGussetAdjustment;
            }

            return SaveTrussDesignResultMode.None;
        }

        public override bool IsBearingBlock(ITrussMember member)
        {
            WoodMember wm = member as WoodMember;
            // True only for WoodMember instances with BearingBlock set.
            return wm != null && wm.BearingBlock;
        }

        public override string PlyToPlyConnectorEstimate(ITruss truss, List<IMemberFastening> memberFastenings, bool isBoltIdentifier, bool outputNailScrewCount, bool outputBoltCount, bool isImperialOutput, bool isImperialInternalUnits, ref int fastenerQuantity)
        {

            // Passes all arguments unchanged to the base estimate, including the fastener count by
            // reference.
            return base.PlyToPlyConnectorEstimate(truss, memberFastenings, isBoltIdentifier, outputNailScrewCount, outputBoltCount, isImperialOutput, isImperialInternalUnits, ref fastenerQuantity);
        }

        protected override bool AreMemberLoadsNull(ITruss iTruss)
        {
            var trussObject = iTruss as Truss.Truss;
            if (trussObject == null)
            {
                return true;
            }

            // Only the first member of the first panel of the first chord is inspected; First()
            // throws if any of these sequences is empty.
            var engMemberObject = trussObject.AnalysisModel.Chords.First().Panels.First().Members.First() as EngrMember;
            if (engMemberObject == null)
            {
                return true;
            }

            // Loads count as null when that member's loadsOP is null.
            return (engMemberObject.loadsOP == null);
        }

        protected override int GetNumberOfBolts(ITruss iTruss)
        {
            // The as-cast gives null for a non-Truss input, which makes the property access throw.
            return (iTruss as Truss.Truss).Pieces.Fastenings.NumberOfBolts;
        }

        protected override bool IsFlatUse(ITruss iTruss)
        {
            // Canadian engineering judges every qualifying top chord; other codes use the first
            // match by type.
            if (IsCanadianEngineering(iTruss))
            {
                bool returnValue = true;

                foreach (Member mp in iTruss.Pieces.Members.AllPieces())
                {
                    if (mp.IsPosiMember == false)
                    {
                        if (mp.MemberType == MemberType.TCLL || mp.MemberType == MemberType.TCDL || mp.MemberType == MemberType.TCSL)
                        {
                            if (mp.Exist && mp.IsStructural)
                            {
                                // Each qualifying non-Posi, existing, structural top chord
                                // overwrites the result, so the last one decides; with none the
                                // answer is true. Example: thickness 3.5 and depth 1.5 gives flat.
                                returnValue = (mp.MemberThickness > mp.MemberDepth);
                            }
                        }
                    }

                }

                return returnValue;
            }
            else
            {
                // Priority order: the first existing structural TCLL, then the first TCDL, then
                // the default top-chord orientation.
                foreach (Member mp in iTruss.Pieces.Members.AllPieces())
                {
                    if (mp.MemberType == MemberType.TCLL)
                    {
                        if (mp.Exist && mp.IsStructural)
                        {
                            return mp.MemberThickness > mp.MemberDepth;
                        }
                    }
                }

                foreach (Member mp in iTruss.Pieces.Members.AllPieces())
                {
                    if (mp.MemberType == MemberType.TCDL)
                    {
                        if (mp.Exist && mp.IsStructural)
                        {
                            return mp.MemberThickness > mp.MemberDepth;
                        }
                    }
                }
                {
                    // With no qualifying top chord, the material options' default orientation for
                    // the truss entity type decides.
                    EntityTypeMember mem = EntityTypeMember.TopChord;

                    return (iTruss as Truss.Truss).Defaults.MaterialOptions.GetDefaultOrientation((iTruss as Truss.Truss).EntityTypeId, mem);


                }

                
            }
        }
        /// <summary>
        /// Truss span. For attic truss (contains rafter members) the span is calculated as a
        /// horizontal distance between two farthestmost joints excluding joints merged to rafters
        /// </summary>
        public override float GetActualSpan(ITruss itruss)
        {
            Truss.Truss truss = itruss as Truss.Truss;
            // Local function capturing truss; short-circuit evaluation means it runs only after
            // truss is known to be non-null.
            bool IsRoofRafter()
            {
                return truss.StructureInformation.StackedRafter || truss.StructureInformation.SplicedRafter || truss.StructureInformation.SingleRafter;
            }

            // Lay-in gables, rafter structures of the three kinds and non-Truss inputs all fall
            // through to the base span.
            if (truss != null && !truss.StructureInformation.LayinGable && !IsRoofRafter())
            {
                
                return TrussHelperTrussUtils.GetSpan (truss);
            }

            return base.GetActualSpan(itruss);
        }

        /// <summary>
        /// Is Auto Stub is possible
        /// </summary>
        public override bool IsAutoStubPossible(ITruss itruss, out bool usedAutoStub)
        {
            Truss.Truss truss = itruss as Truss.Truss;
            if (truss != null)
            {
                // usedAutoStub is true only when auto stub is possible and the profile has been
                // altered.
                usedAutoStub = false;
                if (truss.StructureInformation.IsAutoStubPossible)
                {
                    usedAutoStub = truss.StructureInformation.HasAlteredProfile;
                }

                // The possibility flag is returned independently of usedAutoStub.
                return truss.StructureInformation.IsAutoStubPossible;
            }
            return base.IsAutoStubPossible(itruss, out usedAutoStub);
        }

        public override bool LookupJointIDFromLabel( string jointLabel, out int jointID)
        {
            //Check the base first
            if (string.IsNullOrWhiteSpace(jointLabel) == false)
            {
                
                // The label is uppercased and trimmed before the base lookup, so the base sees the
                // normalized form.
                jointLabel = jointLabel.ToUpper().Trim();

                if (base.LookupJointIDFromLabel(jointLabel, out jointID) == true)
                {
                    return true;
                }
              
                //Need to replicate Titanium joint labeling conversion
                if (jointLabel.Length < 3)
                {
                    //Check each of the characters for valid entry
                    if (jointLabel.All(c => char.IsLetter(c) == true))
                    {
                        //Convert each of the letter to ints and apply formula.
                        jointID = 0;
                        // Only one- or two-letter labels reach this loop; longer labels, or labels
                        // with digits or symbols, end with false and jointID 0.
                        for (int i = 0; i < jointLabel.Length; i++)
                        {
                            // Maps A to 1 through Z to 26 for uppercase ASCII letters.
                            int letterVal = jointLabel[i] - 65 + 1; //Capital A = 65
                            // Equivalent to jointID = 27 * jointID + letterVal; for example "A"
                            // gives 1, "Z" 26, "AA" 1 + 26 + 1 = 28, and "AB" 29.
                            jointID += 26 * jointID + letterVal;
                        }
                        return true;
                    }

                }
            }

            // Reached for null, empty or whitespace labels and for labels neither the base nor the
            // letter rule accepts.
            jointID = 0;
            return false;
        }
    }
}
