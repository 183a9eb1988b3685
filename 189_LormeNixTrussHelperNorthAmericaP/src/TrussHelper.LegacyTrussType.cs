/*
 * Builds a truss-type description (ITrussTypeData) from a truss's defaults, its entity-type
 * properties and its member geometry. SetUsageAndRegionData sets Usage, which
 * SetTrussTypeBasicData reads to set its roof, floor and wall flags. SetTrussTypeBasicData
 * replaces truss.EntityTypeResults, and SetTrussTypeExtraData reads that object, so basic data
 * must come first. SetMemberSegmentData dereferences BasicTrussTypeData and resets both chord
 * plane lists. SetLegacyTrussTypeData needs both basic and extra data attached, and it overrides
 * the region, set type and gable values written before it, so it fits last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.BuildingCode;
using LormeNix.Defaults;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Objects.Defaults;
using LormeNix.Objects.Parts;
using LormeNix.Pieces;
using LormeNix.Truss;
using LormeNix.Truss.Helpers;
using LormeNix.Truss.Helpers.Interfaces;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public partial class TrussHelper : AlmedexTrussHelpers
    {
        /// <summary>
        /// Applies fixed overrides for the legacy truss-type enum on top of the data already built.
        /// Values written here replace the region from SetUsageAndRegionData and the set type or
        /// gable type from SetTrussTypeExtraData.
        /// </summary>
        private static void SetLegacyTrussTypeData(Truss.Truss truss, TrussTypeEnum trussType, ITrussTypeData trussTypeData)
        {
            // The girder flag is written before the validity check below, so it is still updated
            // when the truss type is unknown or the basic data is incomplete.
            if (trussTypeData.ExtraTrussTypeData != null)
            {
                if (truss.Defaults.Basics.Girder != GirderLoadingMethod.None)
                {
                    trussTypeData.ExtraTrussTypeData.GirderProperty = true;
                }
                else
                {
                    trussTypeData.ExtraTrussTypeData.GirderProperty = false;
                }
            }

            // Every switch case writes through TrussClass or ExtraTrussTypeData, so the method
            // stops if either is missing or the type is not a real legacy type.
            if (trussType <= TrussTypeEnum.Unknown || trussTypeData.BasicTrussTypeData == null ||
                trussTypeData.BasicTrussTypeData.TrussClass == null || trussTypeData.ExtraTrussTypeData == null)
            {
                return;
            }
            
            switch (trussType)
            {
                case TrussTypeEnum.TT_VALLEY:
                    trussTypeData.BasicTrussTypeData.TrussClass.IsValley = true;
                    break;

                // Hip has no statements, so it falls through and is handled exactly like HipJack.
                case TrussTypeEnum.Hip:

                case TrussTypeEnum.HipJack:
                    trussTypeData.BasicTrussTypeData.TrussClass.IsJackTruss = true;
                    trussTypeData.ExtraTrussTypeData.EntitySetType = EntitySetType.OneGroupEntitySet;
                    trussTypeData.ExtraTrussTypeData.EntitySetNumber = 1;
                    // Passing false here, where the gable cases pass true, is the only difference
                    // in how jack trusses call SetSupportingEntityData.
                    SetSupportingEntityData(truss, trussTypeData, false);
                    break;

                case TrussTypeEnum.Hood:
                    trussTypeData.Region = EntityLocationRegion.Overhang;
                    trussTypeData.BasicTrussTypeData.TrussClass.IsSingleMember = true;
                    break;

                case TrussTypeEnum.FiftyCutligToRidge:
                    trussTypeData.Region = EntityLocationRegion.BearingArea;
                    trussTypeData.BasicTrussTypeData.TrussClass.IsSingleMember = true;
                    break;

                // The planar bottom-chord plane is appended to the existing list.
                // SetMemberSegmentData assigns a fresh list, so this plane survives only if that
                // method runs before this one.
                case TrussTypeEnum.FlatBottomTruss:
                    IPlaneData plane = (IPlaneData)EntityTypeManager.CreateDataObjectFromInterfaceName("IPlaneData");
                    plane.Type = PlaneType.Planar;
                    trussTypeData.BottomChordPlaneData.Add(plane);
                    trussTypeData.BasicTrussTypeData.TrussClass.IsTruss = true;
                    break;

                case TrussTypeEnum.GableItemType1:
                    trussTypeData.ExtraTrussTypeData.EntitySetType = EntitySetType.OneSideEntitySet;
                    trussTypeData.ExtraTrussTypeData.GableType = GableType.FullGable;
                    trussTypeData.BasicTrussTypeData.TrussClass.IsGable = true;
                    SetSupportingEntityData(truss, trussTypeData, true);
                    break;

                case TrussTypeEnum.GableItemType2:
                    trussTypeData.ExtraTrussTypeData.EntitySetType = EntitySetType.OneSideEntitySet;
                    trussTypeData.ExtraTrussTypeData.GableType = GableType.FullGable;
                    trussTypeData.BasicTrussTypeData.TrussClass.IsGable = true;
                    break;

                case TrussTypeEnum.GableItemType3:
                    trussTypeData.ExtraTrussTypeData.EntitySetType = EntitySetType.OneSideEntitySet;
                    trussTypeData.ExtraTrussTypeData.GableType = GableType.PartialGable;
                    trussTypeData.BasicTrussTypeData.TrussClass.IsGable = true;
                    SetSupportingEntityData(truss, trussTypeData, true);
                    break;

                // This type is recognised but deliberately left with the values already set.
                case TrussTypeEnum.GableItemType4:
                    break;
            }
        }

        /// <summary>
        /// Region is derived from Usage, so Usage has to be assigned first.
        /// </summary>
        private static void SetUsageAndRegionData(Truss.Truss truss, ITrussTypeData trussTypeData)
        {
            trussTypeData.Usage = GetTrusseUsageCategory(truss);
            trussTypeData.Region = GetEntityLocationRegion(trussTypeData.Usage);
        }

        /// <summary>
        /// Creates the basic classification data and attaches it only at the end. If the data
        /// object cannot be created, any existing BasicTrussTypeData is left untouched.
        /// </summary>
        private static void SetTrussTypeBasicData(Truss.Truss truss, ITrussTypeData trussTypeData)
        {
            if (truss != null && trussTypeData != null)
            {
                ITrussTypeBasicData basicTrussTypeData = EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeBasicData") as ITrussTypeBasicData;

                if (basicTrussTypeData != null)
                {
                    // A new results object replaces whatever was on the truss. The property checks
                    // below and SetTrussTypeExtraData both read this instance.
                    EntityTypeResults entityTypeResults = new EntityTypeResults();
                    truss.EntityTypeResults = entityTypeResults;

                    if (entityTypeResults != null)
                    {
                        basicTrussTypeData.IsSupportEntity = truss.IsGirder;
                        // TrussClass is expected to be filled here, before the class-based
                        // overrides below read it.
                        SetTrussTypeClassData(truss, basicTrussTypeData);
                        basicTrussTypeData.IsStructuralComponent = entityTypeResults.IsPropertySet(EntityTypeProperty.StructuralComponent);
                        basicTrussTypeData.SupportsRoofMaterial = (trussTypeData.Usage == EntityTypeUsageCategory.Roof);
                        basicTrussTypeData.SupportsCeilingMaterial = entityTypeResults.IsPropertySet(EntityTypeProperty.SupportsCeilingMaterial);
                        basicTrussTypeData.SupportsFloorMaterial = (trussTypeData.Usage == EntityTypeUsageCategory.Floor);
                    }

                    if (basicTrussTypeData.TrussClass != null)
                    {
                        // Class overrides run after the property-based values. For example, a
                        // valley truss whose results report ceiling support still ends with
                        // SupportsCeilingMaterial false.
                        if (basicTrussTypeData.TrussClass.IsLayinGable == true || basicTrussTypeData.TrussClass.IsBlocking == true)
                        {
                            basicTrussTypeData.IsStructuralComponent = false;
                        }

                        if (basicTrussTypeData.TrussClass.IsValley == true)
                        {
                            basicTrussTypeData.SupportsCeilingMaterial = false;
                        }

                        if (basicTrussTypeData.TrussClass.IsVergeSprocket == true)
                        {
                            basicTrussTypeData.SupportsRoofMaterial = true;
                        }
                    }

                    // Usage holds one category, so at most one of these three flags is true.
                    basicTrussTypeData.IsPartOfRoof = (trussTypeData.Usage == EntityTypeUsageCategory.Roof);
                    basicTrussTypeData.IsPartOfFloor = (trussTypeData.Usage == EntityTypeUsageCategory.Floor);
                    basicTrussTypeData.IsPartOfWall = (trussTypeData.Usage == EntityTypeUsageCategory.Wall);
                    trussTypeData.BasicTrussTypeData = basicTrussTypeData;
                }
            }
        }

        /// <summary>
        /// Collects the chord geometry and the member information. The caller's flag is cleared
        /// first, so it is true only if a vertical web is found in this pass.
        /// </summary>
        private static void SetMemberSegmentData(Truss.Truss truss, ITrussTypeData trussTypeData, ref bool containsVerticalWebs)
        {
            containsVerticalWebs = false;

            if (truss != null && trussTypeData != null)
            {
                float maxDepth = 0.0f;
                bool hasBottomChordSegment = false;
                bool containsStructuralMember = false;
                List<EntityTypeMember> usedMemberTypes = null;
                // Tracks members already grouped with a splice partner, so each spliced chord
                // yields a single segment.
                MemberCollection memberCollection = new MemberCollection();

                List<LineSeg2D> topChordSegments = new List<LineSeg2D>();
                List<LineSeg2D> bottomChordSegments = new List<LineSeg2D>();

                var members = (MemberList)truss.Pieces.Members;

                if (members != null)
                {
                    usedMemberTypes = new List<EntityTypeMember>();

                    for (int i = 0; i < members.Count; ++i)
                    {
                        Member member = members[i];

                        // Members with fewer than three points are ignored entirely, including for
                        // the structural and member-type tallies.
                        if (member.Points < 3)
                        {
                            continue;
                        }

                        // Structural status and member types are gathered before the solid check,
                        // so non-solid members still contribute to both.
                        containsStructuralMember |= member.IsStructural;

                        if (member.EntityMemberType != EntityTypeMember.None && usedMemberTypes.Contains(member.EntityMemberType) == false)
                        {
                            usedMemberTypes.Add(member.EntityMemberType);
                        }

                        if (member.IsSolidMember == false)
                        {
                            continue;
                        }

                        // Verticality is tested only on the member's first line.
                        if (member.IsSolidMember && member.Exist && member.Points > 2 && Lines.IsLineVertical(member.Line[0]) && member.MemberType == MemberType.Web)
                        {
                            containsVerticalWebs = true;
                        }

                        if (memberCollection.Contains(member))
                        {
                            continue;
                        }

                        // Spliced pieces are merged into one outer segment when they are colinear.
                        // Otherwise the member's own outer segment is used, and the member is
                        // added so it is marked as consumed.
                        List<Member> relatedMembers = GetRelatedSpliceMembers(member, truss.Pieces);
                        LineSeg2D segment = GetColinearMembersOuterSegment(relatedMembers);

                        if (segment == null)
                        {
                            segment = GetMemberOuterSegment(member);

                            if (segment != null)
                            {
                                relatedMembers.Add(member);
                            }
                        }

                        if (segment == null)
                        {
                            continue;
                        }

                        // Every piece of the group is recorded here, so later pieces of the same
                        // splice hit the Contains check and are skipped.
                        memberCollection.AddRange(relatedMembers);
                        // Chords whose horizontal extent is under one unit are left out. For
                        // example, a segment from X 10.0 to X 10.5 has an extent of 0.5 and is
                        // skipped. Block and end-vertical members are also excluded.
                        if ((member.MemberType == MemberType.TopChord || member.MemberType == MemberType.PiggybackTopChord) &&
                            IsBlockOrEndVertical(member) == false && Math.Abs(segment.point1.X - segment.point2.X) >= 1.0f)
                        {
                            topChordSegments.Add(segment);
                            maxDepth = Math.Max(maxDepth, member.MemberDepth);

                            // A piggyback top chord sets this flag, which is passed on to the
                            // top-chord chaining together with the deepest top-chord depth.
                            if (member.MemberType == MemberType.PiggybackTopChord)
                            {
                                hasBottomChordSegment = true;
                            }
                        }

                        if (member.MemberType == MemberType.BottomChord)
                        {
                            bottomChordSegments.Add(segment);
                        }
                    }

                    var topChordSegmentsList = new List<ITrussChordData>();

                    // The segments are ordered from left to right before being turned into chord
                    // records. Null entries from the chaining are dropped.
                    foreach(LineSeg2D segment in GetSegmentChainFromLeftToRight(topChordSegments, hasBottomChordSegment, maxDepth))
                    {
                        if (segment!=null)
                        {
                            ITrussChordData topChordData = EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussChordData") as ITrussChordData;
                            topChordData.StartPoint = segment.Start;
                            topChordData.EndPoint = segment.End;
                            topChordSegmentsList.Add(topChordData);
                        }
                    }

                    var bottomChordSegmentsList = new List<ITrussChordData>();
                    foreach (LineSeg2D segment in GetSegmentChainFromLeftToRight(bottomChordSegments))
                    {
                        if (segment != null)
                        {
                            ITrussChordData bottomChordData = EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussChordData") as ITrussChordData;
                            bottomChordData.StartPoint = segment.Start;
                            bottomChordData.EndPoint = segment.End;
                            bottomChordSegmentsList.Add(bottomChordData);
                        }
                    }

                    // This overwrites the structural flag set from the entity properties with what
                    // the members show. Layin gables and blocking stay non-structural.
                    var trussClass = trussTypeData.BasicTrussTypeData.TrussClass;
                    // This line throws if BasicTrussTypeData is null, so SetTrussTypeBasicData
                    // must have succeeded first.
                    trussTypeData.BasicTrussTypeData.IsStructuralComponent = containsStructuralMember &&
                        !(trussClass != null && (trussClass.IsLayinGable == true || trussClass.IsBlocking == true));

                    // An empty tally leaves any existing MemberTypes in place instead of clearing
                    // them.
                    if (usedMemberTypes != null && usedMemberTypes.Count > 0)
                    {
                        trussTypeData.MemberTypes = usedMemberTypes;
                    }

                    // Both plane lists are replaced, which discards any planes added earlier.
                    trussTypeData.TopChordPlaneData = new List<IPlaneData>();
                    trussTypeData.TopChordData = topChordSegmentsList;
                    trussTypeData.BottomChordPlaneData = new List<IPlaneData>();
                    trussTypeData.BottomChordData = bottomChordSegmentsList;

                    // Enabled piggyback reference lines add one planar bottom-chord plane to the
                    // list just created.
                    if (truss.Modifications.PiggyBackReferenceLines.Enabled)
                    {
                        IPlaneData planeData = (IPlaneData)EntityTypeManager.CreateDataObjectFromInterfaceName("IPlaneData");
                        planeData.Type = PlaneType.Planar;
                        trussTypeData.BottomChordPlaneData.Add(planeData);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the extra type data from the settings and the entity-type results. The new object
        /// is attached only at the end, so trussTypeData.ExtraTrussTypeData keeps its previous
        /// value during the calls to SetSupportingEntityData and SetSupportedEntityData.
        /// </summary>
        private static void SetTrussTypeExtraData(Truss.Truss truss, ITrussTypeData trussTypeData, bool containsVerticalWebs)
        {
            if (truss != null && trussTypeData != null)
            {
                EntityTypeResults entityTypeResults = truss.EntityTypeResults;
                ITrussTypeExtraData trussTypeExtraData = EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeExtraData") as ITrussTypeExtraData;

                // Without results from SetTrussTypeBasicData, none of the fields below are filled,
                // yet the bare object is still attached at the end.
                if (trussTypeExtraData != null && entityTypeResults != null)
                {
                    // Configured jack spans are used only when there are exactly four entries. Any
                    // other length, or null, falls back to the built-in four-value range.
                    if (truss.Defaults.GeneralSettings.DynamicJackSpans != null && truss.Defaults.GeneralSettings.DynamicJackSpans.Length == 4)
                    {
                        trussTypeExtraData.DynamicJackSpanRange = truss.Defaults.GeneralSettings.DynamicJackSpans;
                    }
                    else
                    {
                        float[] defaultDynamicJackSpans = { 16.0f, 84.0625f, 96.0625f, 144.0625f };
                        trussTypeExtraData.DynamicJackSpanRange = defaultDynamicJackSpans;
                    }

                    trussTypeExtraData.DesignSpacing = truss.Defaults.Basics.Spacing;
                    // The span is always kept positive. A span of 0 or less is replaced by
                    // Tolerance.Distance.
                    trussTypeExtraData.Span = truss.Span > 0.0f ? truss.Span : Tolerance.Distance;
                    trussTypeExtraData.EntitySetNumber = 0;
                    trussTypeExtraData.SlopeNotEqualToRoofSlope = entityTypeResults.IsPropertySet(EntityTypeProperty.VariableSlopeGable);
                    trussTypeExtraData.GableType = GableType.None;
                    trussTypeExtraData.SupportedGablePercentage = 0.78f;

                    // A room is recognised either from the entity property or from the
                    // agricultural room-storage application type.
                    trussTypeExtraData.ContainsRoom =
                        entityTypeResults.IsPropertySet(EntityTypeProperty.ProvidesRoom) ||
                        truss.Defaults.GeneralSettings.TrussApplicationType == TrussApplicationType.TrussWithAgricultureRoomStorageCertification;

                    trussTypeExtraData.ContainsVerticalWebs = containsVerticalWebs;

                    // Both gable framing properties make this a one-side set. Only full framing,
                    // not framing-only, also records supporting-entity data.
                    if (entityTypeResults.IsPropertySet(EntityTypeProperty.GableEndFramed)
                        || entityTypeResults.IsPropertySet(EntityTypeProperty.GableEndFramingOnly))
                    {
                        trussTypeExtraData.EntitySetType = EntitySetType.OneSideEntitySet;

                        // Scissor studs mark a partial gable. Without them the gable is treated as
                        // full.
                        if (entityTypeResults.IsPropertySet(EntityTypeProperty.IncludesScissorStuds))
                        {
                            trussTypeExtraData.GableType = GableType.PartialGable;
                        }
                        else
                        {
                            trussTypeExtraData.GableType = GableType.FullGable;
                        }

                        if (entityTypeResults.IsPropertySet(EntityTypeProperty.GableEndFramed))
                        {
                            SetSupportingEntityData(truss, trussTypeData, true);
                        }
                    }
                    else
                    {
                        trussTypeExtraData.EntitySetType = EntitySetType.None;
                    }

                    trussTypeExtraData.ContainsStrappedGableStuds = false;

                    // Strapped gable framing is checked last, so it overrides the one-side set
                    // chosen above and starts set numbering at 1.
                    if (entityTypeResults.IsPropertySet(EntityTypeProperty.StrappedGableEndFramed))
                    {
                        trussTypeExtraData.EntitySetType = EntitySetType.OneGroupEntitySet;
                        trussTypeExtraData.EntitySetNumber = 1;
                    }

                    if (truss.Defaults.Basics.Girder != GirderLoadingMethod.None)
                    {
                        SetSupportedEntityData(truss, trussTypeData);
                    }
                }

                trussTypeData.ExtraTrussTypeData = trussTypeExtraData;
            }
        }

        /// <summary>
        /// Runs only when no supported-entity data exists yet, so repeated calls do not add
        /// duplicate connections.
        /// </summary>
        private static void SetSupportedEntityData(Truss.Truss truss, ITrussTypeData trussTypeData)
        {
            if (truss != null && trussTypeData != null)
            {
                if (trussTypeData.SupportedEntityData == null || trussTypeData.SupportedEntityData.Count < 1)
                {
                    trussTypeData.SupportedEntityData = new List<IEntityConnection>();

                    if (truss.Defaults.Basics.Girder != GirderLoadingMethod.None)
                    {
                        IEntityConnection girderConnection = (IEntityConnection)EntityTypeManager.CreateDataObjectFromInterfaceName("IEntityConnection");
                        // The connection uses a fixed distance and a newly created, empty
                        // basic-data object as the connected entity, not data from another truss.
                        girderConnection.DistanceToNextSupportOnConnectedEntity = 99999f;
                        girderConnection.ConnectedEntity = (ITrussTypeBasicData)EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeBasicData");
                        trussTypeData.SupportedEntityData.Add(girderConnection);
                    }
                }
            }
        }
    }
}
