/*
 * Part of the wood wall entity that does five jobs: it looks up nailing-library properties for
 * each nailing region type, exposes wall geometry and member lookups to nailing-region components,
 * keeps stud-alignment state in step with the IStudAlignmentEntity objects of the containing job,
 * builds XML comparison output, and holds the distributors used when a wall is broken or merged.
 * Library lookups fall back from the region's own entry to the subcomponent entry and then to the
 * panel sheathing fastener. Alignment state lives in Properties.CommonStudProps, which is replaced
 * as a whole on every change. A break first builds a shared header table, lets each entity record
 * its outcome in WallBreakData, and only then applies the recorded deletes, moves and additions,
 * so the source container is not changed while its InternalEntities are being enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Grouping;
using Daldaren.Shared.DisplayProperties.DocumentLocking;
using Daldaren.Shared.DisplayProperties.NailingRegions;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.LocalizedStrings;
using Daldaren.FramingPanels;
using Daldaren.Messenger;
using Daldaren.Persistence.Utilities;
using Daldaren.Utilities;
using Daldaren.ReportWindowUtilities;
using Daldaren.Interfaces;

using Daldaren.DesignInterface;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties.Auditing;
using LormeNix.Utilities.XmlComparison;
using Daldaren.Entity.Panels;
using Daldaren.FramingMaterials.Aggregator;
using Daldaren.FramingMaterials.Stacking;
using Daldaren.Entity.NailingRegionComponents;
using Daldaren.Utilities.Exceptions;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Tooling;
using Daldaren.Entity.ReportProcessInterface;
using Daldaren.Entity.Job.Views;
using Daldaren.Entity.Wall.Openings;
using Daldaren.Entity.Wall.Components.Headers;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Entity.JobAssadmin;
using Daldaren.Utilities.Standard;
using Daldaren.Entity.Wall.Components.Webbing;
using Daldaren.Entity.Wall;
using Daldaren.Entity.Wall.Components.Plates;
using Daldaren.Entity.Wall.Components.Studs;

namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall, IWoodWall, IInteractiveWoodWall, IProvideNailingRegionComponents
    {
        private static readonly float BottomPlateViewLabelOffsetAdjustment = Daldaren.Shared.Units.TolHalfInchToInternal;
        private static readonly float BottomPlateViewConnWallInflation = Daldaren.Shared.Units.TolThreeInchToInternal;

        /// <summary>
        /// Localized display name for this entity type, read once when the class is initialized.
        /// </summary>
        [NonSerialized]
        static readonly string _entityTypeName = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.WoodWallEntityTypeName);

        /// <summary>
        /// Resolves the nailing properties for one region type. The region's own library entry is
        /// returned only when it is a NailingRegionProperties with at least one fastener that is
        /// not None. Otherwise the fallback chain runs. For example, a KingStud entry whose
        /// fasteners are all None moves on to the subcomponent entry; if that is also all None, it
        /// moves on to the panel sheathing fastener; if that is None too, the result is null.
        /// </summary>
        Daldaren.Shared.DisplayProperties.NailingRegionProperties GetNailingRegionLibraryProperties(NailingRegionType nailingRegionType, WallNailingLibraryTemplate wallNailingLibraryTemplate)
        {
            bool foundAllNone = false;

            switch (nailingRegionType)
            {
                case NailingRegionType.JackStud:
                    var jackStudProperties = wallNailingLibraryTemplate.JackStudNailingProperties.Properties as NailingRegionProperties;
                    if (jackStudProperties != null && !jackStudProperties.AllFastenersAreNone)
                    {
                        return jackStudProperties;
                    }
                    foundAllNone = true;
                    break;

                case NailingRegionType.KingStud:
                    var kingStudProperties = wallNailingLibraryTemplate.KingStudNailingProperties.Properties as NailingRegionProperties;
                    if (kingStudProperties != null && !kingStudProperties.AllFastenersAreNone)
                    {
                        return kingStudProperties;
                    }
                    foundAllNone = true;
                    break;

                case NailingRegionType.TopPlate:
                    var topPlateProperties = wallNailingLibraryTemplate.TopPlateNailingProperties.Properties as NailingRegionProperties;
                    if (topPlateProperties != null && !topPlateProperties.AllFastenersAreNone)
                    {
                        return topPlateProperties;
                    }
                    foundAllNone = true;
                    break;

                case NailingRegionType.VeryTopPlate:
                    var veryTopPlateProperties = wallNailingLibraryTemplate.VeryTopPlateNailingProperties.Properties as NailingRegionProperties;
                    if (veryTopPlateProperties != null && !veryTopPlateProperties.AllFastenersAreNone)
                    {
                        return veryTopPlateProperties;
                    }
                    foundAllNone = true;
                    break;

                case NailingRegionType.BottomPlate:
                    var bottomPlateProperties = wallNailingLibraryTemplate.BottomPlateNailingProperties.Properties as NailingRegionProperties;
                    if (bottomPlateProperties != null && !bottomPlateProperties.AllFastenersAreNone)
                    {
                        return bottomPlateProperties;
                    }
                    foundAllNone = true;
                    break;

                case NailingRegionType.VeryBottomPlate:
                    var veryBottomPlateProperties = wallNailingLibraryTemplate.VeryBottomPlateNailingProperties.Properties as NailingRegionProperties;
                    if (veryBottomPlateProperties != null && !veryBottomPlateProperties.AllFastenersAreNone)
                    {
                        return veryBottomPlateProperties;
                    }
                    foundAllNone = true;
                    break;

                case NailingRegionType.Header:
                    var headerProperties = wallNailingLibraryTemplate.HeaderNailingProperties.Properties as NailingRegionProperties;
                    if (headerProperties != null && !headerProperties.AllFastenersAreNone)
                    {
                        return headerProperties;
                    }
                    foundAllNone = true;
                    break;

                case NailingRegionType.ConnectingWall:
                    var junctionProperties = wallNailingLibraryTemplate.JunctionNailingProperties.Properties as NailingRegionProperties;
                    if (junctionProperties != null && !junctionProperties.AllFastenersAreNone)
                    {
                        return junctionProperties;
                    }
                    foundAllNone = true;
                    break;

                case NailingRegionType.Sheathing:
                    var sheathingProperties = wallNailingLibraryTemplate.SheathingNailingProperties.Properties as NailingRegionProperties;
                    if (sheathingProperties != null && !sheathingProperties.AllFastenersAreNone)
                    {
                        return sheathingProperties;
                    }
                    break;

                case NailingRegionType.OpeningJackStud:
                case NailingRegionType.OpeningKingStud:
                    var openingNailingProperties = wallNailingLibraryTemplate.OpeningNailingProperties.Properties as NailingRegionProperties;
                    if (openingNailingProperties != null && !openingNailingProperties.AllFastenersAreNone)
                    {
                        return openingNailingProperties;
                    }
                    break;

                // Exterior has no entry of its own, so it goes straight to the subcomponent
                // fallback.
                case NailingRegionType.Exterior:
                    foundAllNone = true;
                    break;
            }


            // Only region types that set foundAllNone reach the subcomponent entry. Sheathing, the
            // two opening stud types and any unlisted type skip straight to the panel fastener.
            NailingRegionProperties subcomponentNailingProperties;
            if (foundAllNone)
            {
                subcomponentNailingProperties = wallNailingLibraryTemplate.SubcomponentNailingProperties.Properties as NailingRegionProperties;
                if (subcomponentNailingProperties != null && !subcomponentNailingProperties.AllFastenersAreNone)
                {
                    return subcomponentNailingProperties;
                }
            }

            // Last resort: the panel sheathing fastener is turned into region properties for the
            // requested type, and the type's enum name is used as the region name.
            var sheathingFastenerProps = wallNailingLibraryTemplate.PanelNailingProperties.Properties as SheathingFastenerProperties;
            if (sheathingFastenerProps != null && !sheathingFastenerProps.FastenerIsNone)
            {
                return NailingRegionProperties.New(sheathingFastenerProps, nailingRegionType, nailingRegionType.ToString());
            }

            // Null means no library source gave a fastener for this region type.
            return null;
        }


        /// <summary>
        /// Replaces a component's properties with library values. The component's existing region
        /// name and type are read first and carried into the new object, so only the fastener data
        /// changes.
        /// </summary>
        void SetNailingRegionLibraryProperties(NailingRegionComponent nailingRegionComponent, NailingRegionProperties nailingRegionProperties )
        {
            var name = nailingRegionComponent.Properties.RegionName;
            var type = nailingRegionComponent.Properties.RegionType;
            nailingRegionComponent.Properties = NailingRegionProperties.New(nailingRegionProperties, type, name);
        }

        /// <summary>
        /// Returns false when no template is selected, when the selected template is not a wall
        /// nailing template, or when it is the "no selection" placeholder found by its localized
        /// name. In all other cases the result reflects whether the template holds properties of
        /// the requested panel type.
        /// </summary>
        bool IProvideNailingRegionComponents.TryGetWallPanelNailingLibraryProperties(PanelNailingLibraryPropertiesType panelLibraryType, out NailingRegionProperties libraryNailingProperties)
        {
            libraryNailingProperties = null;
            var nailingLibraryTemplate = ((IProvideNailingRegionComponents)this).SelectedNailingLibraryTemplate;
            
            if (nailingLibraryTemplate != null)
            {
                var wallNailingLibraryTemplate = nailingLibraryTemplate as WallNailingLibraryTemplate;
                if (wallNailingLibraryTemplate != null && wallNailingLibraryTemplate.Name != Strings.Text(Strings.ID.WallNailing_TemplateWizard_NoSelectionText))
                {
                    libraryNailingProperties = NailingRegionProperties.Copy(wallNailingLibraryTemplate.GetContainedNailingRegionPropertiesOfType(panelLibraryType));
                }
            }

            return libraryNailingProperties != null;
        }

        /// <summary>
        /// The mirror line is computed by the shared nailing-region utility from this wall.
        /// </summary>
        public LineEq GetWallMirrorLine()
        {
            return WallNailingRegionComponentsUtility.GetWallMirrorLine(this);
        }

        public bool GetWallStartsAtRightEnd()
        {
            return StartsAtRightEnd;
        }

        public float GetWallLength()
        {
            return Length;
        }

        /// <summary>
        /// A lazy iterator, so the wall's entities are scanned each time the result is enumerated.
        /// Plates are split by IsTopPlate, and any plate that is not a top plate counts as a bottom
        /// plate. Every other type is matched against each wall member's Type.
        /// </summary>
        public IEnumerable<Guid> GetMemberIDsByType(MemberType type)
        {
            if (type == MemberType.TopPlate)
            {
                foreach (Plates p in Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter<Plates>((IEnumerable<IEntity>)(((Daldaren.ServiceInterfaces.EntityBase)this).Entities), true))
                {
                    if (p.IsTopPlate())
                    {
                        yield return p.ID;
                    }
                }
            }
            else if (type == MemberType.BottomPlate)
            {
                foreach (Plates p in Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter<Plates>((IEnumerable<IEntity>)(((Daldaren.ServiceInterfaces.EntityBase)this).Entities), true))
                {
                    if (!p.IsTopPlate())
                    {
                        yield return p.ID;
                    }
                }
            }
            else
            {
                foreach (IWoodWallMember w in Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter<IWoodWallMember>((IEnumerable<IEntity>)(((Daldaren.ServiceInterfaces.EntityBase)this).Entities), true))
                {
                    if (w.Type == type)
                    {
                        yield return w.ID;
                    }
                }
            }
        }

        public IExternalWoodWallComponent CreateExternalWoodWallComponent(LormeNix.DisplayProperties.PropertiesBase externalComponentProperties, List<IExternalWoodWallMember> entities)
        {
            return ExternalWoodWallComponentFactory.NewIMemberInstance(externalComponentProperties, entities);
        }

        /// <summary>
        /// The stud material comes from the wall's material picker.
        /// </summary>
        public NonDesignMaterialSelection WallStudMaterial
        {
            get { return Materials.StudMaterialPicker; }
        }

        /// <summary>
        /// In plan view the point is projected directly. In the bottom-plate elevation view, only
        /// the point's local wall X is kept: it is placed at Y 0, moved into plan coordinates, and
        /// then projected. Points from any other view are returned unchanged.
        /// </summary>
        public FPoint ProjectPointOnWallLine(FPoint point, ViewType viewType, WallJustification wallJustification)
        {
            if (viewType == ViewType.PlanView)
            {
                return GetProjectedPoint(point, wallJustification);
            }
            else if (viewType == ViewType.ElevationView_BottomPlate)
            {
                var elevPt = new FPoint(GetLocalWallXElevView(point), 0);
                var planPt = (FPoint)PlanViewTransformer.Move(elevPt);
                return GetProjectedPoint(planPt, wallJustification);
            }

            return point;
        }

        /// <summary>
        /// Picks the wall face for the justification: Exterior uses the right segment, Interior
        /// uses the left segment, and anything else uses the center segment. The point is projected
        /// onto the infinite line through that segment. If the foot lands beyond either end, it is
        /// constrained back onto the segment, so the result always lies on the wall.
        /// </summary>
        private FPoint GetProjectedPoint(FPoint point, WallJustification wallJustification)
        {
            LineSeg wallLine;
            switch (wallJustification)
            {
                case WallJustification.Exterior:
                    wallLine = RightSegment;
                    break;
                case WallJustification.Interior:
                    wallLine = LeftSegment;
                    break;
                default:
                    wallLine = CenterSegment;
                    break;
            }
            var wallLineEq = new LineEq(wallLine);

            var projectedPt = wallLineEq.Project(point);
            if (!wallLine.PointOn(projectedPt))
            {
                projectedPt = wallLine.ConstrainPoint(projectedPt, true);
            }
            return projectedPt;
        }

        /// <summary>
        /// The bottom plate height is the top edge of the bottom plates' material regions.
        /// </summary>
        public float GetBottomPlateHeight()
        {
            return (GetPlateComponent(false) as BottomPlates).MaterialRegions.TopMostY;
        }

        /// <summary>
        /// The top plate height is the lower edge of the top plates' material regions, so the two
        /// heights bound the open stud zone.
        /// </summary>
        public float GetTopPlateHeight()
        {
            return (GetPlateComponent(true) as TopPlates).MaterialRegions.BottomMostY;
        }

        /// <summary>
        /// The root node is named after the wall label. Without the Members flag it is returned
        /// with no children.
        /// </summary>
        public XmlComparableBase GetXmlWallOuput(XmlWallOutputTypes outputValueTypes)
        {
            var wallNode = new XmlComparableCollection(Label.Text);

            if (outputValueTypes.HasFlag(XmlWallOutputTypes.Members))
            {
                wallNode.Children.Add(GetXmlWallPieceMembers());
            }
           
            return wallNode;
        }

        /// <summary>
        /// Each wall member becomes a node named after its entity name, holding its selected
        /// material name and its polygon, so two walls can be compared member by member.
        /// </summary>
        private XmlComparableCollection GetXmlWallPieceMembers()
        {
            var membersNode = new XmlComparableCollection("Members");

            foreach (IWoodWallMember member in Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter<IWoodWallMember>(Entities))
            {

                var memberNode = new XmlComparableCollection(member.EntityName);


                memberNode.Children.Add(new XmlComparableString("Material",
                    member.GetMaterialSelection().MaterialSelection.SelectedMaterialName));

                memberNode.Children.Add(StructureXmlComparableFactory.Instance.CreatePolygonNode("Polygon", member.Poly));

                membersNode.Children.Add(memberNode);
            }

            return membersNode;
        }

        public IStudAlignmentEntity ShouldBeAlignedTo
        {
            get { return shouldBeAlignedTo; }
            set { shouldBeAlignedTo = value; }
        }
        public IStudAlignmentEntity ShouldLinkTo
        {
            get { return shouldLinkTo; }
            set { shouldLinkTo = value; }
        }

        /// <summary>
        /// A wall counts as aligned when its stud properties say Aligned, or when a pending
        /// ShouldBeAlignedTo target is set even though the properties do not yet say so.
        /// </summary>
        public bool IsAligned
        {
            get
            { return Properties.CommonStudProps.Alignment == Daldaren.Shared.DisplayProperties.CommonStudProperties.StudAlignment.Aligned || ShouldBeAlignedTo != null; }
        }

        /// <summary>
        /// Each New call returns a fresh CommonStudProperties with one property changed, so the
        /// four assignments are chained and each one builds on the result of the previous.
        /// Alignment switches the layout to maximum common spacing laid out from the center, and
        /// records the alignment entity's ID.
        /// </summary>
        public void AlignStuds(IStudAlignmentEntity alignmentEntity)
        {
            Properties.CommonStudProps = Daldaren.Shared.DisplayProperties.CommonStudProperties.New(Properties.CommonStudProps, Daldaren.Shared.DisplayProperties.CommonStudProperties.Property.Alignment, Daldaren.Shared.DisplayProperties.CommonStudProperties.StudAlignment.Aligned);
            Properties.CommonStudProps = Daldaren.Shared.DisplayProperties.CommonStudProperties.New(Properties.CommonStudProps, Daldaren.Shared.DisplayProperties.CommonStudProperties.Property.StudLayout, Daldaren.Shared.DisplayProperties.CommonStudProperties.StudLayout.MaximumCommonStudSpacing);
            Properties.CommonStudProps = Daldaren.Shared.DisplayProperties.CommonStudProperties.New(Properties.CommonStudProps, Daldaren.Shared.DisplayProperties.CommonStudProperties.Property.StudLayoutDirection, Daldaren.Shared.DisplayProperties.CommonStudProperties.StudLayoutDirection.Center);
            Properties.CommonStudProps = Daldaren.Shared.DisplayProperties.CommonStudProperties.New(Properties.CommonStudProps, Daldaren.Shared.DisplayProperties.CommonStudProperties.Property.AlignmentEntityID, alignmentEntity.ID);
        }

        /// <summary>
        /// UnAlign runs first, because StudAlignmentEntity finds the entity only while IsAligned is
        /// true, and that stops being true once Alignment is set to Independant, unless a
        /// ShouldBeAlignedTo target is pending. Returns false and changes nothing if the wall was
        /// not aligned.
        /// </summary>
        public bool UnAlignStuds()
        {
            if (IsAligned)
            {
                StudAlignmentEntity?.UnAlign(this);
                Properties.CommonStudProps = Daldaren.Shared.DisplayProperties.CommonStudProperties.New(Properties.CommonStudProps, Daldaren.Shared.DisplayProperties.CommonStudProperties.Property.Alignment, Daldaren.Shared.DisplayProperties.CommonStudProperties.StudAlignment.Independant);
                Properties.CommonStudProps = Daldaren.Shared.DisplayProperties.CommonStudProperties.New(Properties.CommonStudProps, Daldaren.Shared.DisplayProperties.CommonStudProperties.Property.AlignmentEntityID, Guid.Empty);
                Properties.CommonStudProps = Daldaren.Shared.DisplayProperties.CommonStudProperties.New(Properties.CommonStudProps, Daldaren.Shared.DisplayProperties.CommonStudProperties.Property.StudLayoutDirection, Daldaren.Shared.DisplayProperties.CommonStudProperties.StudLayoutDirection.Center);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives an empty string when the wall is unaligned, when no alignment entity is found, or
        /// when that entity's group name is null.
        /// </summary>
        public string AlignmentEntityName
        {
            get
            {
                if (IsAligned)
                {
                    return StudAlignmentEntity?.AlignmentGroup.Name ?? string.Empty;
                }
                return string.Empty;
            }
        }

        public bool IsReferenceWall
        {
            get
            {
                IStudAlignmentEntity alignmentEntity = null;
                return IsAlignmentReferenceWall(out alignmentEntity);
            }
        }

        /// <summary>
        /// Scans the job's stud-alignment entities and returns the first one that reports a link to
        /// this wall. It is false without a containing job.
        /// </summary>
        public bool IsAlignmentReferenceWall(out IStudAlignmentEntity alignmentEntity)
        {
            alignmentEntity = null;
            if (ContainingJob != null)
            {
                var stuedAlignableEntities = Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter(ContainingJob.Entities, false, typeof(IStudAlignmentEntity));
                foreach (IStudAlignmentEntity sE in stuedAlignableEntities)
                {
                    if (sE.IsLinkedToEntity(this))
                    {
                        alignmentEntity = sE;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when a change would affect walls aligned to this one. The reference line and
        /// primary side are compared exactly, and the three thicknesses within ToleranceDistance.
        /// For example, a sheathing thickness that moves by less than the tolerance is not treated
        /// as a change.
        /// </summary>
        public bool NewPropsWillChangeAlignedWalls(Daldaren.Shared.DisplayProperties.WoodWallProperties newProps)
        {
            return Properties.RefLine != newProps.RefLine
                || Properties.PrimarySide != newProps.PrimarySide
                 || Math.Abs(Properties.SheathingThickness - newProps.SheathingThickness) > Daldaren.Shared.Units.ToleranceDistance
                 || Math.Abs(Properties.CladdingThickness - newProps.CladdingThickness) > Daldaren.Shared.Units.ToleranceDistance
                 || Math.Abs(Properties.CladdingGap - newProps.CladdingGap) > Daldaren.Shared.Units.ToleranceDistance;
        }

        /// <summary>
        /// Entities are checked in job order, and the first one that either lists this wall in its
        /// alignment group or matches the stored AlignmentEntityID is returned. A group match also
        /// writes that entity's ID back into the stud properties, so reading this getter can change
        /// Properties.
        /// </summary>
        public IStudAlignmentEntity StudAlignmentEntity
        {
            get
            {
                if (IsAligned && this.ContainingJob != null)
                {
                    var studAlignableEntities = Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter(this.ContainingJob.Entities, false, typeof(IStudAlignmentEntity));
                    foreach (IStudAlignmentEntity sE in studAlignableEntities)
                    {                      
                        if (sE.AlignmentGroup.Contains(this.ID))
                        {
                            Properties.CommonStudProps = Daldaren.Shared.DisplayProperties.CommonStudProperties.New(Properties.CommonStudProps, Daldaren.Shared.DisplayProperties.CommonStudProperties.Property.AlignmentEntityID, sE.ID);
                            return sE;
                        }
                        else if(Properties.CommonStudProps.AlignmentEntityID == sE.ID)
                        {
                            return sE;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Explicit interface members forward to the wall's own implementations.
        /// </summary>
        float IInteractiveWoodWall.GetLocalWallXElevView(PointF elevPt)
        {
            return GetLocalWallXElevView(elevPt);
        }

        float IInteractiveWoodWall.GetActualLength()
        {
            return GetActualLength();
        }

        /// <summary>
        /// A comparison delegate that orders blocks by their starting edge in the wall's layout
        /// direction. When the wall starts at the right end, the start is GreatestX and larger X
        /// comes first. For example, GreatestX values of 50 and 30 return -1, which puts the 50
        /// block first. Otherwise SmallestX is used in ascending order.
        /// </summary>
        private int CompareBlocksAlongWall(IWoodWallMember block1, IWoodWallMember block2)
        {
            float block1Start = StartsAtRightEnd ? block1.GreatestX : block1.SmallestX;
            float block2Start = StartsAtRightEnd ? block2.GreatestX : block2.SmallestX;
            if (block1Start < block2Start)
            {
                return StartsAtRightEnd ? 1 : -1;
            }
            if (block1Start > block2Start)
            {
                return StartsAtRightEnd ? -1 : 1;
            }
            return 0;
        }

        /// <summary>
        /// Intersects the member's center line with the end vertical and formats the height of that
        /// point as a display distance string.
        /// </summary>
        private static string GetEndVerticalIntersectionHeight(IWoodWallMember member, ref WoodWall.EndVerticalInfo endInfo)
        {
            FPoint intersection = member.CenterLine.Intersect(endInfo.endVertical);
            return UnitsFactory.DefaultInstance.InternalToDisplayString(intersection.Y, Units.Type.Distance, false);
        }

        /// <summary>
        /// The null checks short-circuit, so the deeper header test only runs when the opening has
        /// a header with a polygon.
        /// </summary>
        private bool HasPossibleExtendedOrCantileveredHeader(OpeningAssembly opening)
        {
            return opening.Header != null && opening.Header.HeaderPoly != null && IsPossibleExtendedOrCantileveredHeader(opening);
        }

        /// <summary>
        /// Splits a wood wall's entities between the original wall and the new wall created by a
        /// break.
        /// </summary>
        public class WoodWallBreakDistributor : CommonWall.CommonWallBreakDistributor
        {

            /// <summary>
            /// The shared header table built here must exist while entities distribute themselves,
            /// and it is cleared once the break is finished. Entities only record their outcome in
            /// breakData during the loop; the recorded changes are applied afterwards in this
            /// order: deletes, moves, then additions.
            /// </summary>
            public void DistributeEntitiesOnBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
            {
                CreateSharedHeaderTable(source);

                foreach (IEntity entity in (((IEntityContainer)source).InternalEntities))
                {

                    DistributeEntityOnBreak(entity, source, destination, breakData);
                }

                // Entities that support ISimpleModify delete themselves. All others are just
                // removed from the source container.
                foreach (var entity in breakData.EntitiesToDelete)
                {
                    if (entity is ISimpleModify)
                    {
                        ((ISimpleModify)entity).Delete();
                    }
                    else
                    {
                        ((IEntityContainer)source).RemoveEntity(entity);
                    }

                }
                // A moved entity is removed from the source before being added to the destination,
                // so it is never held by both walls.
                foreach (var entity in breakData.EntitiesToMove)
                {
                    ((IEntityContainer)source).RemoveEntity(entity);
                    ((IEntityContainer)destination).AddEntity(entity);
                }

                foreach (var entity in breakData.EntitiesToAddToUs)
                {
                    ((IEntityContainer)source).AddEntity(entity);
                }

                // A single change notification is raised after all container edits are done.
                source.EntityChanged(source, EntityChangeType.Properties);
                ClearSharedHeaderTables();
            }


            /// <summary>
            /// An entity that can distribute itself gets the first chance. The base distributor
            /// handles it when it cannot, or when it reports that it did not handle itself.
            /// </summary>
            public void DistributeEntityOnBreak(IEntity entity, IWoodWall source, IWoodWall destination, WallBreakData breakData)
            {
                bool dealtWithEntity = false;
                IDistributableOnWoodWallBreak distributableEntity = entity as IDistributableOnWoodWallBreak;

                if (distributableEntity != null)
                {
                    dealtWithEntity = distributableEntity.DistributeOnWoodWallBreak(source, destination, breakData);
                }

                if (!dealtWithEntity)
                {
                    base.DistributeEntityOnBreak(entity, source, destination, breakData);
                }
            }

            /// <summary>
            /// Moves a component only when both of its extents are at or beyond the source's
            /// reference length, within tolerance, meaning it lies wholly on the far side of the
            /// break. For example, with a length of 120, extents 130 to 150 are queued to move and
            /// shifted by offsetAdjustment. Extents 100 to 130 return false and are left to the
            /// caller.
            /// </summary>
            public static bool DistributeComponentOnBreak(IWoodWallComponent component,
                IWoodWall source, IWoodWall destination, WallBreakData breakData)
            {
                float leftMostX, rightMostX;
                component.Extents(out leftMostX, out rightMostX);
                float wallLength = source.RefSegment.Length();
                if (FloatingPointExtensions.IsGreaterThanOrEqual(leftMostX, wallLength, Daldaren.Shared.Units.ToleranceDistance) &&
                    FloatingPointExtensions.IsGreaterThanOrEqual(rightMostX, wallLength, Daldaren.Shared.Units.ToleranceDistance))
                {
                    breakData.EntitiesToMove.Add(component);
                    component.TranslatePositionIntoNewWall(breakData.offsetAdjustment, false);
                    return true;
                }

                return false;
            }
        }

        public partial class WoodWallMergeDistributor : CommonWall.CommonWallMergeDistributor
        {

            /// <summary>
            /// After the base merge, accessory blockings are compared pairwise. When the first
            /// blocking of a pair absorbs the second, the second is removed from the wall and from
            /// the list. Decrementing i makes the outer loop retry the same blocking against what
            /// remains. For example, with [A, B, C], if A absorbs B, the list becomes [A, C] and A
            /// is then tried against C.
            /// </summary>
            public void DistributeEntitiesOnMerge(IWoodWall destination, ICollection<MergeRefSegData> others, WallMergeData mergeData)
            {
                base.DistributeEntitiesOnMerge(destination, others, mergeData);
                var accessoryBlockings = Daldaren.ServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType(destination.Entities, typeof(AccessoryBlocking), false);
                for (int i = 0; i < accessoryBlockings.Count - 1; i++)
                {
                    AccessoryBlocking accessory1 = accessoryBlockings[i] as AccessoryBlocking;
                    for (int j = i + 1; j < accessoryBlockings.Count; j++)
                    {
                        AccessoryBlocking accessory2 = accessoryBlockings[j] as AccessoryBlocking;
                        if (accessory1.MergedWith(accessory2))
                        {
                            destination.RemoveEntity(accessory2);
                            accessoryBlockings.RemoveAt(j);
                            --i;
                            break;
                        }
                    }
                }

            }

            /// <summary>
            /// Merges with a source that is not a wood wall go straight to the common distributor.
            /// Wood sources go to the wood-specific overload first, and only fall back to the base
            /// when that overload reports it did not handle the entity.
            /// </summary>
            protected override void DistributeEntityOnMerge(IEntity entity, IWall destination, IWall source, WallMergeData mergeData, bool reversed)
            {
                if (!(source is IWoodWall))
                {
                    base.DistributeEntityOnMerge(entity, destination, source, mergeData, reversed);
                    return;
                }


                if (!DistributeEntityOnMerge(entity, (IWoodWall)destination, (IWoodWall)source, mergeData, reversed))
                {
                    base.DistributeEntityOnMerge(entity, destination, source, mergeData, reversed);
                }
            }

        }
    }
}
