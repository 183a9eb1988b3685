/*
 * Base for the components of a wood-framed wall that own a collection of member entities and act
 * on them as one unit. A component finds its wall by walking up its parent chain. Its geometric,
 * drawing, export, weight and carbon queries are answered by iterating its child members. It
 * records the user's added or removed design marks and non-structural marks as entries keyed on a
 * member type and a polygon, and later matches them against rebuilt members to restore design
 * groups and non-structural flags. Interference-detection regions are cached until
 * ClearInterferenceDetectionCache is called, and the non-serialized region caches are recreated
 * empty on demand after loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.ModeledWall;
using LormeNix.Settings;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;
using Daldaren.Commonwall.Utilities;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.ServiceInterfaces.IFCExporter.Interfaces;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Importing.Wall;
using Daldaren.ServiceInterfaces.MCADExporter;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity;

[Serializable]
public abstract partial class WoodWallComponentEntity : EntityBase, IWoodWallComponent, IWallComponent, IBelongInWall, IEntity, ICloneable, ISupportedModes, IEntityID, IEntityContainer, IEntityParent, ISelectable, IDraw, IModify, IGeometricModifyBase, IPersist, ISerializable, IDeserializationCallback, IDistributableOnWoodWallMerge, IShiftInWall, IAttachToLayer, INeedWallBoundaryValidation, IExportSubComponentIFC, IExposesWeight, IExportSubComponentMCAD, IContainCreationTagData, ICarbonStoreMass
{
    /// <summary>
    /// Written into FileSerializedVersion; OnDeserialization compares a loaded value with Current
    /// to decide whether older connection-object lists need upgrading.
    /// </summary>
    private enum SerializedVersion : byte
    {
        Current = 1
    }

    /// <summary>
    /// Not serialized; AvailableRegions recreates it empty on first read, so that property never
    /// returns null.
    /// </summary>
    [NonSerialized]
    private Region2DCollection availableRegions;

    /// <summary>
    /// Backing store for _regions; not serialized and recreated empty on first read.
    /// </summary>
    [NonSerialized]
    private Region2DCollection regions;

    /// <summary>
    /// Design marks for members the user added or removed, read through the lazy property that
    /// creates the list and raises an UPDATE change on first access.
    /// </summary>
    private List<DesignableMarkedEntity> userModifedDesignableEntities;

    /// <summary>
    /// Marks for members flagged non-structural, matched against rebuilt members by
    /// CheckNonStructuralDesignableEntities.
    /// </summary>
    private List<DesignableMarkedEntity> nonStructuralMarkedEntities;

    private ConnectionObjectList connectionObjects;

    private bool userModified;

    private bool isAutoInterferenceResolved;

    private List<CreationTagData> _creationTags;

    /// <summary>
    /// Cache filled by InterferenceDetectionRegions or ForceInterferenceRegionsToMemberRegions;
    /// null means it must be rebuilt, which ClearInterferenceDetectionCache forces.
    /// </summary>
    [NonSerialized]
    protected Region2DCollection interferenceDetectionRegions;

    /// <summary>
    /// Child entities, created lazily by InternalEntities; the copy constructor replaces it with a
    /// collection of deep copies.
    /// </summary>
    private EntityCollection entities;

    /// <summary>
    /// Set to Current on construction and again before writing, so a saved file carries the current
    /// version; only a loaded older file holds a lower value.
    /// </summary>
    private int FileSerializedVersion;

    public abstract int SortValue { get; }

    public abstract bool CanBeBroken { get; }

    public abstract bool CanBeAutoBroken { get; }

    public abstract WoodWallComponent ComponentTypeName { get; }

    public IWall ParentWall => parentWall;

    /// <summary>
    /// Resolves the wall by walking up: a component nested in another component defers to that
    /// parent, a portal wood component goes through its shear component, and otherwise the direct
    /// parent is used if it is a wood wall, else null.
    /// </summary>
    protected virtual IWoodWall parentWall
    {
        get
        {
            if (Parent is WoodWallComponentEntity parent)
            {
                return parent.parentWall;
            }

            if (Parent is PortalWoodComponent portalWood)
            {
                return ((ShearComponent)portalWood).ParentWall as WoodWall;
            }

            return Parent as IWoodWall;
        }
    }

    public float WallStartOffset => 0;

    public virtual Region2DCollection AvailableRegions
    {
        get
        {
            if (availableRegions == null)
            {
                availableRegions = new Region2DCollection();
            }

            return availableRegions;
        }
        set => availableRegions = value;
    }

    /// <summary>
    /// When the component is user modified, each read empties the stored regions and refills them
    /// from UserModifiedRegions, which defaults to the member material regions, so this getter
    /// changes _regions; the result is wrapped in a new collection on every call.
    /// </summary>
    public virtual Region2DCollection Regions
    {
        get
        {
            if (UserModified)
            {
                ((CollectionBase)_regions).Clear();
                _regions.Add(UserModifiedRegions);
            }

            return new Region2DCollection(_regions);
        }
    }

    protected Region2DCollection _regions
    {
        get
        {
            if (regions == null)
            {
                regions = new Region2DCollection();
            }

            return regions;
        }
        set => regions = value;
    }

    /// <summary>
    /// Creating the list raises an UPDATE change, so the first read on a component without marks
    /// notifies listeners even when the caller only counts or clears.
    /// </summary>
    private List<DesignableMarkedEntity> UserModifedDesignableEntities
    {
        get
        {
            if(userModifedDesignableEntities == null)
            {
                userModifedDesignableEntities = new List<DesignableMarkedEntity>();
                EntityChanged(this, EntityChangeType.UPDATE);
            }
            return userModifedDesignableEntities;
        }
    }

    private List<DesignableMarkedEntity> NonStructuralMarkedEntities
    {
        get
        {
            if (nonStructuralMarkedEntities == null)
            {
                nonStructuralMarkedEntities = new List<DesignableMarkedEntity>();
                EntityChanged(this, EntityChangeType.UPDATE);
            }

            return nonStructuralMarkedEntities;
        }
    }

    /// <summary>
    /// Built fresh on each read from the regions of every IWoodWallMember that GetAllEntitiesOfType
    /// finds, so it always follows the members as they are now.
    /// </summary>
    public virtual Region2DCollection MaterialRegions
    {
        get
        {
            Region2DCollection regions = new Region2DCollection();
            ArrayList list = new ArrayList();
            IEnumerable<IEntity> entitiesOfType = EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IWoodWallMember), true);
            foreach (IWoodWallMember item in entitiesOfType)
            {
                list.Add(item.Regions);
            }

            regions.Add(list);
            return regions;
        }
    }

    public virtual Region2DCollection UserModifiedRegions => MaterialRegions;

    /// <summary>
    /// Same member regions as MaterialRegions but added through __AddFast; the interference cache
    /// falls back on it when the component's own regions are not used.
    /// </summary>
    protected Region2DCollection DirtyMemberRegions
    {
        get
        {
            Region2DCollection regions = new Region2DCollection();
            IEnumerable<IEntity> entitiesOfType = EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IWoodWallMember), true);
            foreach (IWoodWallMember item in entitiesOfType)
            {
                regions.__AddFast(item.Regions);
            }

            return regions;
        }
    }

    public virtual int LateFabricationSortValue => SortValue;

    public virtual bool LateFabricationFlag => false;

    /// <summary>
    /// True only when the component is in a job and its direct parent is a locked CommonWall; a
    /// component nested inside another component reports false.
    /// </summary>
    public bool IsInLockedWall
    {
        get
        {
            if (ContainedInJob && Parent is CommonWall commonWall && commonWall.IsLocked)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Created on first read as a SurfaceLessConnectionObjectList, raising an UPDATE change; the
    /// copy constructor builds a plain ConnectionObjectList instead.
    /// </summary>
    public ConnectionObjectList ConnectionObjects
    {
        get
        {
            if (connectionObjects == null)
            {
                connectionObjects = new SurfaceLessConnectionObjectList();
                EntityChanged(this, EntityChangeType.UPDATE);
            }

            return connectionObjects;
        }
    }

    /// <summary>
    /// Setting true always sticks; setting false is ignored for ManuallyAddedPieces, which stay
    /// user modified. Every set, even an ignored one, clears the parent wall's design info, and
    /// that step assumes the parent wall is a WoodWall.
    /// </summary>
    public virtual bool UserModified
    {
        get
        {
            return userModified;
        }
        set
        {
            if (value || (!value && !(this is ManuallyAddedPieces)))
            {
                userModified = value;
            }

            if (ParentWall != null)
            {
                ((WoodWall)ParentWall).ClearWallDesignInfo();
            }
        }
    }

    public bool IsAutoInterferenceResolved
    {
        get
        {
            return isAutoInterferenceResolved;
        }
        set
        {
            isAutoInterferenceResolved = value;
        }
    }

    public EntityLabelAppCat LabelApplicationCategory => EntityLabelAppCat.WallComponent;

    public List<CreationTagData> CreationTags
    {
        get
        {
            return _creationTags;
        }
        set
        {
            _creationTags = value;
        }
    }

    public bool UserModifiedDesignableEntitiesExist()
    {
        return UserModifedDesignableEntities.Count > 0;
    }

    public void ClearUserModifiedDesignableEntities()
    {
        UserModifedDesignableEntities.Clear();
    }

    /// <summary>
    /// With no member this records or cancels a component-level mark; the toggling rule is in
    /// AddOrRemoveUserModifiedDesignableEntity.
    /// </summary>
    public void AddUserModifiedDesignableEntity(IModeledWallMember member = null)
    {
        AddOrRemoveUserModifiedDesignableEntity(true, member);
    }

    /// <summary>
    /// For critical studs, beam pockets, junctions and outer stud assemblies (the last keyed on the
    /// IJunction type), a change to their own type wipes all marks at once. Otherwise marks are
    /// pruned one by one by which member types changed, and blocking and junction-style component
    /// marks are always kept.
    /// </summary>
    public void RemoveUserDesignableEntities(List<DesignMembersProperties.MemberType> changedTypes)
    {
        if (this is CriticalStuds && changedTypes.Contains(DesignMembersProperties.MemberType.CriticalStuds) || ((this is BeamPocket && changedTypes.Contains(DesignMembersProperties.MemberType.BeamPocket)) ||
            ((this is IJunction && changedTypes.Contains(DesignMembersProperties.MemberType.IJunction)) || this is OuterStudAssembly && changedTypes.Contains(DesignMembersProperties.MemberType.IJunction))))
        {
            UserModifedDesignableEntities.Clear();
            return;
        }

        // Walks backwards so RemoveAt never shifts an entry that has yet to be visited.
        for (int start = UserModifedDesignableEntities.Count - 1; start > -1; start--)
        {
            switch (UserModifedDesignableEntities[start].EntityMemberType)
            {
                case EntityTypeMember.AutomaticBlocking:
                case EntityTypeMember.AccessoryBlocking:
                case EntityTypeMember.SeamBlocking:
                case EntityTypeMember.JComponent:
                case EntityTypeMember.KComponent:
                case EntityTypeMember.VComponent:
                case EntityTypeMember.XComponent:
                case EntityTypeMember.CornerXComponent:
                case EntityTypeMember.CornerFillerComponent:
                    break;
                case EntityTypeMember.BeamPocket:
                    if (changedTypes.Contains(DesignMembersProperties.MemberType.Junction))
                    {
                        UserModifedDesignableEntities.RemoveAt(start);
                    }

                    break;
                case EntityTypeMember.GableEndJackStud:
                case EntityTypeMember.GableEndJackStudModified:
                    if (changedTypes.Contains(DesignMembersProperties.MemberType.JackStud))
                    {
                        UserModifedDesignableEntities.RemoveAt(start);
                    }

                    break;
                case EntityTypeMember.GableKingStud:
                case EntityTypeMember.GableKingStudModified:
                    if (changedTypes.Contains(DesignMembersProperties.MemberType.KingStud))
                    {
                        UserModifedDesignableEntities.RemoveAt(start);
                    }

                    break;
                case EntityTypeMember.CriticalStud:
                    if (changedTypes.Contains(DesignMembersProperties.MemberType.CriticalStuds))
                    {
                        UserModifedDesignableEntities.RemoveAt(start);
                    }

                    break;
                case EntityTypeMember.StudHorSubcomponent:
                case EntityTypeMember.StudVertSubcomponent:
                    if (changedTypes.Contains(DesignMembersProperties.MemberType.StudSubComponent))
                    {
                        UserModifedDesignableEntities.RemoveAt(start);
                    }

                    break;
                case EntityTypeMember.Opening:
                case EntityTypeMember.OpeningHeaderSpine:
                    if (changedTypes.Contains(DesignMembersProperties.MemberType.Openings))
                    {
                        UserModifedDesignableEntities.RemoveAt(start);
                    }

                    break;
                case EntityTypeMember.LateFabricatedPiece:
                case EntityTypeMember.LateFabricatedPieceSpine:
                    if (changedTypes.Contains(DesignMembersProperties.MemberType.ManuallyAddedPieces))
                    {
                        UserModifedDesignableEntities.RemoveAt(start);
                    }

                    break;
                case EntityTypeMember.PortalFramingWoodLeftComp:
                case EntityTypeMember.PortalFramingWoodRightComp:
                    if (changedTypes.Contains(DesignMembersProperties.MemberType.PortalFraming))
                    {
                        UserModifedDesignableEntities.RemoveAt(start);
                    }

                    break;
            }
        }
    }

    public void RemoveUserModifiedDesignableEntity(IModeledWallMember member = null)
    {
        AddOrRemoveUserModifiedDesignableEntity(false, member);
    }


    /// <summary>
    /// Marks act as toggles: if a mark with the opposite direction exists for the same target, it
    /// is removed so the two cancel; otherwise a mark in this direction is added unless an equal
    /// one is present. Without a member, any opposite mark matches and the new mark is a BeamPocket
    /// entry with no polygon. With a member, a match needs the same member type and a polygon equal
    /// to the member's Poly.
    /// </summary>
    private void AddOrRemoveUserModifiedDesignableEntity(bool added, IModeledWallMember member = null)
    {
        int index = -1;
        if (member == null)
        {
            index = UserModifedDesignableEntities.FindIndex(delegate(DesignableMarkedEntity ent)
            {
                if (ent.Added != added)
                {
                    return true;
                }

                return false;
            });
        }
        else
        {
            PolygonN memPoly = ((CommonWallMember)member).Poly;
            index = UserModifedDesignableEntities.FindIndex(delegate(DesignableMarkedEntity ent)
            {
                if (ent.EntityMemberType != member.EntityMemberType || !ent.Polygon.Equals(memPoly))
                {
                    return false;
                }

                if (ent.Added != added)
                {
                    return true;
                }

                return false;
            });
        }

        if (index > -1)
        {
            UserModifedDesignableEntities.RemoveAt(index);
        }
        else
        {
            if (member == null)
            {
                DesignableMarkedEntity addedEntity = new DesignableMarkedEntity(EntityTypeMember.BeamPocket, null, added);
                if (!UserModifedDesignableEntities.Contains(addedEntity))
                {
                    UserModifedDesignableEntities.Add(addedEntity);
                }
            }
            else
            {
                // Members that are not WoodWallMember are not recorded, so adding or removing them
                // leaves the list untouched.
                WoodWallMember woodMember = member as WoodWallMember;
                if (woodMember != null)
                {
                    PolygonN memberPoly = GetMemberPolygon(woodMember);

                    DesignableMarkedEntity addedEntity = new DesignableMarkedEntity(GetDesignableMemberType(member), memberPoly, added);
                    if (!UserModifedDesignableEntities.Contains(addedEntity))
                    {
                        UserModifedDesignableEntities.Add(addedEntity);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marking stores a type-plus-polygon entry once; unmarking removes the first entry whose type
    /// and polygon equal the member's own type and Poly. Members that are not WoodWallMember are
    /// ignored in both directions.
    /// </summary>
    public void AddOrRemoveNonStructuralDesignableEntities(IModeledWallMember member, bool nonstructural)
    {
        WoodWallMember woodMember = member as WoodWallMember;
        if (woodMember != null)
        {
            PolygonN memberPoly = GetMemberPolygon(woodMember);

            DesignableMarkedEntity tempEntity = new DesignableMarkedEntity(GetDesignableMemberType(member), memberPoly, nonstructural);
            if (nonstructural)
            {
                if (!NonStructuralMarkedEntities.Contains(tempEntity))
                {
                    NonStructuralMarkedEntities.Add(tempEntity);
                }
            }
            else
            {
                int index = -1;
                PolygonN compPoly = ((CommonWallMember)member).Poly;
                index = NonStructuralMarkedEntities.FindIndex(delegate(DesignableMarkedEntity ent)
                {
                    if (ent.EntityMemberType == member.EntityMemberType && ent.Polygon.Equals(compPoly))
                    {
                        return true;
                    }

                    return false;
                });
                if (index > -1)
                {
                    NonStructuralMarkedEntities.RemoveAt(index);
                }
                   
            }
        }
    }

    /// <summary>
    /// Members whose parent is a beam pocket or critical studs are recorded under the BeamPocket
    /// type whatever their own type; all other members keep their own EntityMemberType.
    /// </summary>
    private EntityTypeMember GetDesignableMemberType(IModeledWallMember member)
    {
        WoodWallMember woodMem = (WoodWallMember)member;
        if (((EntityBase)woodMem).Parent is BeamPocket)
        {
            return EntityTypeMember.BeamPocket;
        }
        else if (((EntityBase)woodMem).Parent is CriticalStuds)
        {
            return EntityTypeMember.BeamPocket;
        }
        return member.EntityMemberType;
    }

    /// <summary>
    /// Builds the polygon a mark is keyed on, and IsNewMemberInOldLists rebuilds it the same way so
    /// stored and current polygons are comparable.
    /// </summary>
    private PolygonN GetMemberPolygon(WoodWallMember woodMember)
    {
        PolygonN memberPoly;
        // For a beam pocket member both x arguments are the pocket's centre measured from its
        // bottom-start x, so the shape has no width: centre 100 with start 94 gives x 6, spanning
        // the pocket's top and bottom.
        if (((EntityBase)woodMember).Parent is BeamPocket)
        {
            BeamPocket parent = ((EntityBase)woodMember).Parent as BeamPocket;
            memberPoly = new PolygonN(new FRect(parent.BeamRegion.CenterX - parent.BeamRegion.BtmStartPt.X, parent.BeamRegion.TopEndPt.Y, parent.BeamRegion.CenterX - parent.BeamRegion.BtmStartPt.X, parent.BeamRegion.BtmEndPt.Y));
        }
        else if (woodMember.ParentComponent != null)
        {
            float start;
            float end;
            woodMember.ParentComponent.Extents(out start, out end);
            memberPoly = woodMember.Poly;
            // For critical studs the key is a vertical line at the studs' centre over the member's
            // height, so every stud of the group shares one x.
            if (woodMember.ParentComponent is CriticalStuds criticalStuds)
            {
                memberPoly = new PolygonN(new FRect(criticalStuds.Center, memberPoly.Top(), criticalStuds.Center, memberPoly.Bottom()));
                return memberPoly;
            }
            // Each point is shifted by the parent component's start: a stud at x 50 in a component
            // starting at 48 is keyed at x 2, so the key keeps matching after the whole component
            // moves along the wall.
            PolygonN decPoly = new PolygonN();
            int i = 0;
            while(i < memberPoly.Points.Length)
            {
                FPoint fPoint = memberPoly.Points[i];
                fPoint = new FPoint(fPoint.X - start, fPoint.Y);
                decPoly.AddPoint(fPoint);
                i++;
            }
            memberPoly = decPoly;
        }
        else
        {
            memberPoly = ((CommonWallMember)woodMember).Poly;
        }

        return memberPoly;
    }

    /// <summary>
    /// Reconciles marks with the current members: each mark is tested against every
    /// IModeledWallMember under the component, the first match goes to the added or removed list by
    /// the mark's direction, and marks with no match are dropped as stale. The design-group helper
    /// is then called only for a non-empty list.
    /// </summary>
    public void CheckUserModifiedDesignableEntities()
    {
        List<IModeledWallMember> addedMembers = new List<IModeledWallMember>();
        List<IModeledWallMember> removedMembers = new List<IModeledWallMember>();
        // Backwards so removing the current mark does not skip the one after it.
        for (int i = UserModifedDesignableEntities.Count - 1; i > -1; i--)
        {
            DesignableMarkedEntity member = UserModifedDesignableEntities[i];
            bool isNewMemberInOldList = false;
            IEnumerable<IEntity> modMembers = EntityEnumerableUtilities.Filter(entities, true, typeof(IModeledWallMember));
            foreach (IModeledWallMember newMember in modMembers)
            {
                isNewMemberInOldList = IsNewMemberInOldLists(newMember, member);
                if (!isNewMemberInOldList)
                {
                    continue;
                }
                if (member.Added)
                {
                    addedMembers.Add(newMember);
                }
                else
                {
                    removedMembers.Add(newMember);
                }
                break;
            }
            if (!isNewMemberInOldList)
            {
                //if it doesn't already exist then it's old and needs to be removed
                UserModifedDesignableEntities.Remove(member);
            }
        }

        if (addedMembers.Count > 0)
        {
            WallDesignGroupingHelper.AddDesignGroups(addedMembers);
        }
        if (removedMembers.Count > 0)
        {
            WallDesignGroupingHelper.RemoveDesignGroups(removedMembers);
        }
    }

    /// <summary>
    /// This methos is used to check validity of non structural members when while fixing interferences
    /// </summary>
    public void CheckNonStructuralDesignableEntities()
    {
        // Assumes the parent wall is an IWoodWall exposing a member problem, since the casts throw
        // otherwise. Each mark's first matching member is added to that wall model's
        // NonStructuralMembers, so the flag carries over to rebuilt members; unmatched marks are
        // dropped.
        IModeledWall modeledWall = ((IExposesMemberProblem)(IWoodWall)ParentWall).MemberProblem as IModeledWall;
        for (int i = NonStructuralMarkedEntities.Count - 1; i > -1; i--)
        {
            DesignableMarkedEntity member = NonStructuralMarkedEntities[i];
            bool isNewMemberInOldList = false;
            foreach (IModeledWallMember newMember in EntityEnumerableUtilities.Filter(entities, true, typeof(IModeledWallMember)))
            {
                isNewMemberInOldList = IsNewMemberInOldLists(newMember, member);
                if (!isNewMemberInOldList)
                {
                    continue;
                }
                modeledWall.NonStructuralMembers.Add(newMember);
                break;
            }
            if (!isNewMemberInOldList)
            {
                //if it doesn't already exist then it's old and needs to be removed
                NonStructuralMarkedEntities.Remove(member);
            }
        }
    }

    /// <summary>
    /// A member matches a mark only with the same designable type and only as a WoodWallMember. A
    /// mark without a polygon matches any such member. For a vertical or horizontal member, left
    /// and right must agree within tolerance and the mark's top or bottom must fall inside the
    /// member's vertical span widened by the tolerance, so a stud that was trimmed or extended
    /// still matches.
    /// </summary>
    private bool IsNewMemberInOldLists(IModeledWallMember newMember, DesignableMarkedEntity member)
    {
        if (member.EntityMemberType != GetDesignableMemberType(newMember))
        {
            return false;
        }
        WoodWallMember wmem = newMember as WoodWallMember;
        if (wmem == null)
        {
            return false;
        }

        PolygonN polyBefore = GetMemberPolygon(wmem);

        // For example, a mark spanning x 2 to 3.5 and y 0 to 92 matches a member spanning x 2 to
        // 3.5 and y 0 to 96, because the mark's bottom 0 lies between the member's bottom minus
        // tolerance and its top plus tolerance.
        if (member.Polygon == null || ((wmem.IsVertical || wmem.IsHorizontal) && (Math.Abs(member.Polygon.Left() - polyBefore.Left()) < Units.ToleranceDistance && Math.Abs(member.Polygon.Right() - polyBefore.Right()) < Units.ToleranceDistance) && ((member.Polygon.Bottom() < polyBefore.Top() + Units.ToleranceDistance && member.Polygon.Bottom() > polyBefore.Bottom() - Units.ToleranceDistance) || (member.Polygon.Top() < polyBefore.Top() + Units.ToleranceDistance && member.Polygon.Top() > polyBefore.Bottom() - Units.ToleranceDistance))))
        {
            return true;
        }

        // Last test: the raw member types must match and the mark's polygon must compare == to the
        // member's own Poly.
        if (member.EntityMemberType == newMember.EntityMemberType && member.Polygon == wmem.Poly)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes the given regions from the stored component regions, doing nothing when none are
    /// stored.
    /// </summary>
    public void RemoveRegions(Region2DCollection regions)
    {
        if (_regions != null && !_regions.IsEmpty())
        {
            _regions.Remove(regions);
        }
    }

    public virtual void Shift(float distance)
    {
        ShiftMembersHorizontally(distance);
    }

    public virtual void AddConnectionObject(ConnectionObject connObj)
    {
        ConnectionObjects.Add(connObj);
    }

    /// <summary>
    /// Removes only the first connection object that Equal reports as matching; breaking right
    /// after RemoveAt stops the loop from going on over a list it just changed.
    /// </summary>
    public virtual void RemoveConnectionObject(ConnectionObject connObj)
    {
        int index = 0;
        foreach (ConnectionObject existingConnObj in ConnectionObjects)
        {
            if (connObj.Equal(existingConnObj))
            {
                ConnectionObjects.RemoveAt(index);
                break;
            }
            index++;
        }
    }

    /// <summary>
    /// Plates, outer stud assemblies and common studs count as foundation components, which
    /// DistributeOnWoodWallMerge leaves to the caller.
    /// </summary>
    public bool IsFoundationComponent()
    {
        return this is Plates || this is OuterStudAssembly || this is CommonStuds;
    }

    /// <summary>
    /// True only if x lies inside the span of the member material regions by more than the
    /// tolerance: with regions from 10 to 40, x 25 passes while x 10 or 40 fails. A component
    /// without member regions always fails.
    /// </summary>
    public virtual bool BreakLocationCheck(float xLocation)
    {
        Region2DCollection backupRegions = MaterialRegions;
        if (backupRegions.Count > 0 && backupRegions.StartMostX < xLocation - Units.ToleranceDistance && backupRegions.EndMostX > xLocation + Units.ToleranceDistance)
        {
            return true;
        }

        return false;
    }

    public virtual void ClearInterferenceDetectionCache()
    {
        interferenceDetectionRegions = null;
    }

    /// <summary>
    /// Fills the cache from the current member regions, skipping the type-based choice the getter
    /// makes; an existing cache is kept as it is.
    /// </summary>
    internal void ForceInterferenceRegionsToMemberRegions()
    {
        if (interferenceDetectionRegions == null)
        {
            interferenceDetectionRegions = DirtyMemberRegions;
        }
    }

    /// <summary>
    /// Built once and reused until the cache is cleared. Junctions, blocking, manually added
    /// pieces, openings, custom and user-modified components use the current member regions. Other
    /// components use Regions, falling back to member regions when that is empty, and common studs
    /// also append their fostered members' regions.
    /// </summary>
    public virtual Region2DCollection InterferenceDetectionRegions
    {
        get
        {
            //construct all these region of members, since DirtyMemberRegions updates dynamically.
            if (interferenceDetectionRegions == null)
            {
                if (this is Junction || this is IBlockingComponent || this is ManuallyAddedPieces || this is IOpeningAssembly || this is CustomComponent || UserModified)
                {
                    interferenceDetectionRegions = DirtyMemberRegions;
                    return interferenceDetectionRegions;
                }

                interferenceDetectionRegions = Regions;
                if (interferenceDetectionRegions.IsEmpty())
                {
                    interferenceDetectionRegions = DirtyMemberRegions;
                }
                if (this is CommonStuds)
                {
                    //individual members used instead; smaller regions.
                    interferenceDetectionRegions += ((CommonStuds)this).GetRegionsForFosteredMembers();

                }
            }
           
            return interferenceDetectionRegions;
        }
    }

    /// <summary>
    /// Two-stage test: the cached region sets are compared first, and only if they intersect is
    /// every interference member here tested against every member of the other component, so the
    /// cost grows with the product of both member counts. The result is true when at least one
    /// occurrence was collected.
    /// </summary>
    public virtual bool InterferesWith(IWoodWallComponent otherComponent, out EntityCollection interferingOccurences)
    {
        interferingOccurences = new EntityCollection();

        //Variable interference detection regions region_1, region_2 are instantiated since they are computed dynamically.
        Region2DCollection region_1 = InterferenceDetectionRegions;
        Region2DCollection region_2 = otherComponent.InterferenceDetectionRegions;
        if (region_1.Intersects(region_2))
        {
            IEnumerable<IWoodWallInterferenceMember> thisEntities = EntityEnumerableUtilities.Filter<IWoodWallInterferenceMember>(Entities, true);
            IEnumerable<IWoodWallInterferenceMember> otherEntities = EntityEnumerableUtilities.Filter<IWoodWallInterferenceMember>(otherComponent.Entities, true);
            foreach (IWoodWallInterferenceMember thisEnt in thisEntities)
            {
                foreach (IWoodWallInterferenceMember otherEnt in otherEntities)
                {
                    ElevationInterferenceOccurrence occurrence;
                    bool didIntersect = InterferenceDetector.Interferes(thisEnt, otherEnt, out occurrence);
                    if (didIntersect)
                    {
                        interferingOccurences.Add(occurrence);
                    }
                }
            }
        }

        bool foundInterference = interferingOccurences.Count > 0;
        return foundInterference;
    }

    /// <summary>
    /// External components move their members through their own method and return; others shift
    /// every CommonWallMember that GetAllEntitiesOfType finds under the component.
    /// </summary>
    protected void ShiftMembersHorizontally(float distance)
    {
        ExternalWoodWallComponent externalComponent = this as ExternalWoodWallComponent;
        if (externalComponent != null)
        {
            externalComponent.ShiftExternalMembersHorizontally(distance);
            return;
        }

        IEnumerable<IEntity> members = EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(CommonWallMember), true);
        foreach (CommonWallMember member in members)
        {
            member.ShiftHorizontally(distance);
        }
    }

    /// <summary>
    /// Creating the collection raises an UPDATE change, so the first read on a component without
    /// children notifies listeners.
    /// </summary>
    public EntityCollection InternalEntities
    {
        get
        {
            if (entities == null)
            {
                entities = new EntityCollection();
                EntityChanged(this, EntityChangeType.UPDATE);
            }

            return entities;
        }
    }

    /// <summary>
    /// Returns false when the entity is not a child or when the parent wall is locked; otherwise it
    /// detaches the entity, raises the removal and clears its parent. A present parent wall is
    /// assumed to be an ISimpleWall.
    /// </summary>
    public virtual bool RemoveEntity(IEntity e)
    {
        if (InternalEntities.Contains(e))
        {
            if (ParentWall == null || !((ISimpleWall)ParentWall).IsLocked)
            {
                InternalEntities.Remove(e);
                EntityRemoved(e);
                e.Parent = null;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A duplicate is rejected without side effects; the parent is set and the add raised only for
    /// a new child.
    /// </summary>
    public bool AddEntity(IEntity e)
    {
        if (AddEntityWithoutSettingParentContainer(e))
        {
            e.Parent = this;
            EntityAdded(e);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Adds to the children without setting Parent or raising an add; returns false for a child
    /// already present.
    /// </summary>
    public bool AddEntityWithoutSettingParentContainer(IEntity e)
    {
        if (!InternalEntities.Contains(e))
        {
            InternalEntities.Add(e);
            return true;
        }

        return false;
    }

    public IEntity FindClosestOfType(ref HitTestDetail detail)
    {
        return EntityEnumerableUtilities.FindClosestOfType(Entities, ref detail);
    }

    /// <summary>
    /// Takes the smallest start and largest end over all wall members' x extents: members spanning
    /// 10 to 12 and 30 to 31.5 give 10 and 31.5. A component without wall members reports 0 and 0.
    /// </summary>
    public virtual void Extents(out float start, out float end)
    {
        if (InternalEntities.Count > 0 && EntityEnumerableUtilities.Contains(Entities, typeof(IWallMember), true))
        {
            start = float.MaxValue;
            end = float.MinValue;

            IEnumerable<IEntity> filteredEnts =
                EntityEnumerableUtilities.Filter(Entities, true, typeof (IWallMember));
            foreach (IWallMember wallMember in filteredEnts)
            {
                wallMember.XExtents(out var wms, out var wme);
                if (wms < start)
                {
                    start = wms;
                }

                if (wme > end)
                {
                    end = wme;
                }
            }
        }
        else
        {
            start = 0f;
            end = 0f;
        }
    }

    public WoodWallComponentEntity()
    {
        FileSerializedVersion = (byte)SerializedVersion.Current;
    }

    /// <summary>
    /// Wraps the given regions in a new collection before storing them.
    /// </summary>
    public WoodWallComponentEntity(Region2DCollection sourceAvailableRegions)
    {
        FileSerializedVersion = (byte)SerializedVersion.Current;
        AvailableRegions = new Region2DCollection(sourceAvailableRegions);
    }

    /// <summary>
    /// Copies the flags, then copies children through CreateCopy; children that are neither
    /// IBelongInWall nor IBelongInSimpleWall, or whose copy is null, are left out, and AddEntity
    /// parents each copy to the new component.
    /// </summary>
    protected WoodWallComponentEntity(WoodWallComponentEntity componentToCopy)
        : base(componentToCopy)
    {
        FileSerializedVersion = (byte)SerializedVersion.Current;
        userModified = componentToCopy.userModified;
        buildOnPrimary = componentToCopy.buildOnPrimary;
        isAutoInterferenceResolved = componentToCopy.isAutoInterferenceResolved;
        entities = new EntityCollection();
        foreach (IEntity entity in componentToCopy.InternalEntities)
        {
            if (entity is IBelongInWall entityToCopy)
            {
                IEntity newEntity = entityToCopy.CreateCopy();
                if (newEntity != null)
                {
                    AddEntity(newEntity);
                }
            }
            else if (entity is IBelongInSimpleWall belongInSimpleWall)
            {
                IEntity newEntity2 = belongInSimpleWall.CreateCopy();
                if (newEntity2 != null)
                {
                    AddEntity(newEntity2);
                }
            }
        }

        // The new list holds the same connection objects as the source rather than copies.
        connectionObjects = new ConnectionObjectList();
        foreach (ConnectionObject connectionObject in componentToCopy.ConnectionObjects)
        {
            connectionObjects.Add(connectionObject);
        }

        // Mark lists are copied into new lists only when non-empty; otherwise they stay null and
        // are created lazily on first read.
        if (componentToCopy.userModifedDesignableEntities != null && componentToCopy.userModifedDesignableEntities.Count > 0)
        {
            userModifedDesignableEntities = new List<DesignableMarkedEntity>(componentToCopy.userModifedDesignableEntities);
        }

        if (componentToCopy.nonStructuralMarkedEntities != null && componentToCopy.nonStructuralMarkedEntities.Count > 0)
        {
            nonStructuralMarkedEntities = new List<DesignableMarkedEntity>(componentToCopy.nonStructuralMarkedEntities);
        }
    }

    /// <summary>
    /// Applies the horizontal transform with the given distance and direction flag to every
    /// CommonWallMember child.
    /// </summary>
    public virtual void TranslatePositionIntoNewWall(float distance, bool reversed)
    {
        foreach (IEntity member in EntityEnumerableUtilities.Filter(Entities, true, typeof(CommonWallMember)))
        {
            ((CommonWallMember)member).HorizontalTransform(distance, reversed);
        }
    }

    public virtual void Fabricate()
    {
    }

    public virtual DisplayPropertiesBase ComponentDisplayProperties
    {
        get
        {
            return null;
        }
        set
        {
        }
    }

    /// <summary>
    /// Walks backwards so removal does not skip entries. A material layer component removes
    /// nothing, and in a locked wall RemoveEntity refuses each child.
    /// </summary>
    public virtual void Clear()
    {
        for (int i = InternalEntities.Count - 1; i >= 0; i--)
        {
            if (!(this is IMaterialLayer))
            {
                RemoveEntity(InternalEntities[i]);
            }
        }
    }

    /// <summary>
    /// Sub-components always have their members cleared, and are removed as well only when
    /// clearSubComponents is set; other children except material layers go through
    /// RemoveWallEntity. Material layers that are not user modified are then cleared in place.
    /// </summary>
    public void ClearMembers(bool clearSubComponents)
    {
        for (int j = InternalEntities.Count - 1; j >= 0; j--)
        {
            if (InternalEntities[j] is IWallSubComponent wallSubComponent)
            {
                wallSubComponent.ClearMembers();
                if (clearSubComponents)
                {
                    RemoveWallEntity(InternalEntities[j]);
                }
            }
            else if (!(InternalEntities[j] is IMaterialLayer))
            {
                RemoveWallEntity(InternalEntities[j]);
            }
        }

        // Each material layer is assumed to be a WoodWallComponentEntity so that UserModified can
        // be read.
        foreach (IMaterialLayer materialLayer in EntityEnumerableUtilities.Filter<IMaterialLayer>((IEnumerable<IEntity>)InternalEntities, false))
        {
            if (!((WoodWallComponentEntity)(object)materialLayer).UserModified)
            {
                materialLayer.Clear();
            }
        }
    }

    /// <summary>
    /// Replaces each fostered member with a native member built from it; the new one is added
    /// before the fostered one is removed.
    /// </summary>
    internal void ConvertFosteredMembersToNativeMembers()
    {
        foreach (IFosteredWoodWallMember fosteredMember in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IFosteredWoodWallMember), false))
        {
            IWoodWallMember newMember = WoodWallMemberFactory.NewIMemberInstance(fosteredMember);
            AddEntity(newMember);
            RemoveEntity(fosteredMember);
        }
    }
    /// <summary>
    /// Makes every fostered member's foster parent its original parent component and raises an
    /// update for each.
    /// </summary>
    internal void AssumeOringinalParentComponentOfFosteredMembers()
    {
        foreach (IFosteredWoodWallMember fosteredMember in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IFosteredWoodWallMember), false))
        {
            fosteredMember.SetFosterParentAsOriginalParentComponent();
            EntityChanged((IEntity)fosteredMember, EntityChangeType.UPDATE);
        }
    }

    /// <summary>
    /// Only IBelongInWall entities and WoodWallHeader are removed; any other child stays.
    /// </summary>
    private void RemoveWallEntity(IEntity ent)
    {
        if (ent is IBelongInWall || ent is WoodWallHeader)
        {
            RemoveEntity(ent);
        }
    }

    public virtual void UpdateForWallStartChange(float extendLength)
    {
    }

    public virtual void UpdateForWallEndChange(float extendLength)
    {
    }

    /// <summary>
    /// Builds a member from imported data. Design material selection is used only for jack studs;
    /// the picker is then refilled from the legacy list name, material name and ID.
    /// </summary>
    public virtual IWallMember ImportWallMember(WallMemberImportArgs importArgs)
    {
        MaterialSelectionBase materialPicker;
        switch ((MemberType)importArgs.Type)
        {
            case MemberType.Jack:
                materialPicker = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);
                break;
            case MemberType.StripBrace:
                materialPicker = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Bracing_WallStripBracing, base.FacilityAccessor.FacilityID);
                break;
            case MemberType.DesignedBlocking:
                materialPicker = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);
                break;
            default:
                materialPicker = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);
                break;
        }

        materialPicker = materialPicker.Copy_RepopulateFromLegacyData(importArgs.MatInfo.ConsiderListName, importArgs.MatInfo.MaterialName, importArgs.MatInfo.MaterialID);
        WallMemberProperties wProps = WallMemberProperties.NewInstance(materialPicker, (MemberType)importArgs.Type, MemberReduction.AutoReduction, useFabricationSide: true, importArgs.DistFromFront, OrientationModification.None, WallMemberProductionStyle.Standard, importArgs.Depth, importArgs.Width);
        Polygon4 memberPoly = importArgs.ElevPoly;
        // Corners 2 and 1 give one face line and corners 3 and 0 the other, while 2 to 3 is the
        // rough centre line.
        LineEq flRefLn = new LineEq(memberPoly[2], memberPoly[1]);
        LineEq brRefLn = new LineEq(memberPoly[3], memberPoly[0]);
        LineSeg roughLine = new LineSeg(memberPoly[2], memberPoly[3]);
        LineEq centerLine = new LineEq(roughLine);
        // The reference side depends on which side of the rough centre line corner 1 lies, by the
        // sign of the line equation.
        CommonWallProperties.WallReferenceLine refPos = ((centerLine.Evaluate(memberPoly[1]) < 0f) ? CommonWallProperties.WallReferenceLine.BottomTopLeft : CommonWallProperties.WallReferenceLine.Right);

        Plane3DArray equalPlanes;
        Plane3DArray notEqualPlanes;
        // A user-defined material replaces the picker with one holding a rectangle material of the
        // imported width and depth; either way the properties are rebuilt with this component's
        // BuildOnPrimary side.
        if (importArgs.MatInfo.UDM.IsUserDefinedMaterial)
        {
            IInventoryUserDefinedRectangleMaterial userDefinedMaterial = DataMap.BuildNewUserDefinedRectangleMaterialForWall("A1B5B6B2-89F6-48ef-8DD5-D95EB299E402", "UDM", importArgs.MatInfo.UDM.Width, importArgs.MatInfo.UDM.Depth);
            wProps = WallMemberProperties.NewInstance(NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID).Copy_SetSelectedMaterial(MaterialsFactory.CreateMaterialInstance(userDefinedMaterial)), wProps.MaterialMemberType, MemberReduction.AutoReduction, BuildOnPrimary, wProps.OffsetFromFabricationSide);
        }
        else
        {
            wProps = WallMemberProperties.NewInstance(wProps.MaterialPicker, wProps.MaterialMemberType, MemberReduction.AutoReduction, BuildOnPrimary, wProps.OffsetFromFabricationSide);
        }

        equalPlanes = new Plane3DArray();
        notEqualPlanes = new Plane3DArray();

        // Angled ends are turned back from plan view into vertical planes: the left angle goes
        // into the not-equal set, the right angle into the equal set.
        if (importArgs.LeftAngle != null)
        {
            Plane3D converterPos = ((IElevationViewCommonWall)parentWall).PlanViewTransformer.Reverse(importArgs.LeftAngle).VerticalPlane();
            notEqualPlanes.Add(converterPos);
        }

        if (importArgs.RightAngle != null)
        {
            Plane3D converterPos2 = ((IElevationViewCommonWall)parentWall).PlanViewTransformer.Reverse(importArgs.RightAngle).VerticalPlane();
            equalPlanes.Add(converterPos2);
        }

        // GetReferenceLine can adjust both face lines through ref while it picks the centre line;
        // they become the member's single top and bottom planes.
        centerLine = CommonWallMember.GetReferenceLine(roughLine, refPos, wProps, ref flRefLn, ref brRefLn);
        LineEqArray topPlanes = new LineEqArray();
        LineEqArray btmPlanes = new LineEqArray();
        topPlanes.Add(flRefLn);
        btmPlanes.Add(brRefLn);
        IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(this, centerLine, topPlanes, btmPlanes, equalPlanes, notEqualPlanes, wProps);
        // The member is added only when the factory returns one; null means nothing was imported.
        if (member != null)
        {
            AddEntity(member);
            return member;
        }
        return null;
    }

    public virtual void ResetForRebuild()
    {
    }

    /// <summary>
    /// Toggles the build side; only a user-modified component flips its members directly here.
    /// </summary>
    public virtual void Flip()
    {
        BuildOnPrimary = !BuildOnPrimary;


        if (UserModified)
        {
            IEnumerator enumerator = EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IWoodWallMember), true).GetEnumerator();
            while (enumerator.MoveNext())
            {
                ((IWoodWallMember)enumerator.Current).Flip();
            }
        }
    }

    /// <summary>
    /// Mirrors the properties, then, for user-modified components only, reflects the members about
    /// a line perpendicular to the wall at the extents' midpoint: extents 10 to 30 mirror about x
    /// 20.
    /// </summary>
    public virtual void Mirror()
    {
        Extents(out var start, out var end);
        MirrorProps();
        if (UserModified)
        {
            FPoint mirrorPoint = (FPoint)((IElevationViewCommonWall)parentWall).PlanViewTransformer.Move(new PointF((start + end) / 2f, 0f));
            ApplyManualTransform(mirrorPoint);
        }
    }

    /// <summary>
    /// Reflects stored mark polygons about a line perpendicular to the wall so the marks follow
    /// mirrored members; marks without a polygon are left alone.
    /// </summary>
    internal void MirrorUserModifiedDesignableEntities()
    {
        Extents(out var start, out var end);
        FPoint mirrorPoint = (FPoint)((IElevationViewCommonWall)parentWall).PlanViewTransformer.Move(new PointF((end - start) / 2f, 0f));
        Transform transform = new Transform();
        LineEq line2 = ((ISimpleWall)parentWall).RefLine.Perpendicular(((ISimpleWall)parentWall).RefLine.Project(mirrorPoint));
        transform.Mirror(((IElevationViewCommonWall)parentWall).PlanViewTransformer.Reverse(line2));
        foreach (DesignableMarkedEntity item in UserModifedDesignableEntities)
        {
            if (item.Polygon != null)
            {
                item.Polygon = transform.TransformPolygon(item.Polygon);
            }
        }
    }
    
    [Obsolete("Obsolete: Please use Extents(float start, float end)", false)]
    public virtual void CalculateLR(out float left, out float right)
    {
        this.Extents(out left, out right);
    }

    protected virtual void MirrorProps()
    {
    }

    /// <summary>
    /// The mirror line is the wall reference line's perpendicular through the projection of
    /// centerPoint, converted back from plan view; every IWoodWallMember found is mirrored by it.
    /// </summary>
    protected virtual void ApplyManualTransform(FPoint centerPoint)
    {
        Transform transform = new Transform();
        LineEq line2 = ((ISimpleWall)parentWall).RefLine.Perpendicular(((ISimpleWall)parentWall).RefLine.Project(centerPoint));
        transform.Mirror(((IElevationViewCommonWall)parentWall).PlanViewTransformer.Reverse(line2));
        IEnumerator enumerator = EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IWoodWallMember), false).GetEnumerator();
        while (enumerator.MoveNext())
        {
            IWoodWallMember member = (IWoodWallMember)enumerator.Current;
            member.Mirror(transform);
        }
    }

    public virtual bool BuildOnPrimary
    {
        get
        {
            return buildOnPrimary;
        }
        set
        {
            buildOnPrimary = value;
        }
    }

    /// <summary>
    /// Defaults to true; the copy constructor copies it from the source.
    /// </summary>
    private bool buildOnPrimary = true;

    /// <summary>
    /// Reads all state through SerializeHelper; the non-serialized region caches stay null and are
    /// recreated on first use.
    /// </summary>
    private WoodWallComponentEntity(SerializationInfo info, StreamingContext context)
    {
        SerializeHelper.DataIn(this, info, context);
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        FileSerializedVersion = (byte)SerializedVersion.Current;
        SerializeHelper.DataOut(this, info, context);
    }

    /// <summary>
    /// Connection objects loaded from a file older than the current version are wrapped in a
    /// SurfaceLessConnectionObjectList, the same type the lazy getter creates.
    /// </summary>
    public virtual void OnDeserialization(object sender)
    {
        if (FileSerializedVersion < (byte)SerializedVersion.Current && connectionObjects != null)
        {
            connectionObjects = new SurfaceLessConnectionObjectList(connectionObjects);
        }
    }

    /// <summary>
    /// Returns an empty buffer when there is no parent wall, and in bottom plate view when the
    /// component drew nothing. In last-drawn view visible child primitives take the component's
    /// switch mask, and elevation view sets a draw-order hint. Label primitives are added
    /// afterwards, so a labelled component can still emit a group without member primitives.
    /// </summary>
    public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
    {
        DrawingBuffer buffer = new DrawingBuffer();
        GroupPrimitive gp = new GroupPrimitive(ID);
        if (parentWall == null)
        {
            return buffer;
        }
        GetComponentDrawingPrimitives(ref gp, viewType, args);
        if (gp.Primitives.Count > 0)
        {
            Mask componentMask = GetSwitchMask(viewType);
            Mask memMask = GetMemberSwitchMask(viewType);
            if (viewType == ViewType.LastDrawn)
            {
                SetAllChildMasksHidden(ref gp, componentMask);
            }
            gp.SetMaskFromPrimitives();
            if (viewType == ViewType.Elevation)
            {
                gp.DrawOrderHint = SetDrawOrderHintForElevationView(gp);
            }
        }
        else if (viewType == ViewType.BottomPlateView)
        {
            return buffer;
        }

        if (this is IEntityLabel)
        {
            ((IEntityLabel)this).AddLabelPrimitives(gp, viewType, args);
        }

        buffer.Add(gp);
        return buffer;
    }

    /// <summary>
    /// Studs, critical studs and beam pockets draw as verticals, plates and openings as plates.
    /// Strip braces use the blocking hint when a member is FTAO strapping, otherwise the lowest
    /// hint among their primitives. Other components start at SpineBaseLevel and take the lowest
    /// hint found, so one low-ranked primitive sets the whole group.
    /// </summary>
    private Primitive.DrawingOrderHint SetDrawOrderHintForElevationView(GroupPrimitive gp)
    {
        Primitive.DrawingOrderHint orderHint = Primitive.DrawingOrderHint.Plate;
        switch (ComponentTypeName)
        {
            case WoodWallComponent.BeamPocket:
            case WoodWallComponent.CommonStuds:
            case WoodWallComponent.CriticalStud:
            case WoodWallComponent.StartStud:
            case WoodWallComponent.EndStud:
                orderHint = Primitive.DrawingOrderHint.Vertical;
                break;
            case WoodWallComponent.BottomPlate:
            case WoodWallComponent.TopPlate:
                orderHint = Primitive.DrawingOrderHint.Plate;
                break;
            case WoodWallComponent.StripBrace:
                {
                    orderHint = Primitive.DrawingOrderHint.WoodBlocking;
                    if (IsComponentIncludeFTAOMember())
                    {
                        break;
                    }
                    // For example, if the blocking hint had value 5 and the primitives 7 and 3,
                    // the result would be 3; if every primitive ranks above 5 the blocking hint
                    // stays.
                    int lowestVal = (int)orderHint;
                    foreach (Primitive primitive in gp.Primitives)
                    {
                        if ((int)primitive.DrawOrderHint < lowestVal)
                        {
                            lowestVal = (int)primitive.DrawOrderHint;
                        }
                    }
                    orderHint = (Primitive.DrawingOrderHint)lowestVal;
                    break;
                }
            case WoodWallComponent.Opening:
                orderHint = Primitive.DrawingOrderHint.Plate;
                break;
            default:
                {
                    orderHint = Primitive.DrawingOrderHint.SpineBaseLevel;
                    foreach (Primitive primitive in gp.Primitives)
                    {
                        if ((int)primitive.DrawOrderHint < (int)orderHint)
                        {
                            orderHint = primitive.DrawOrderHint;
                        }
                    }
                    break;
                }
        }

        return orderHint;
    }

    /// <summary>
    /// Only the first strip brace member found decides the result; false when there is none.
    /// </summary>
    private bool IsComponentIncludeFTAOMember()
    {
        foreach (var entity in InternalEntities)
        {
            if (entity is IStripBraceMember member)
            {
                return member.Properties.IsFTAOStrapping;
            }
        }

        return false;
    }

    private void SetAllChildMasks(ref GroupPrimitive gp, Mask mask)
    {
        foreach (Primitive prim in gp.Primitives)
        {
            prim.Mask = mask;
            if (prim is GroupPrimitive)
            {
                GroupPrimitive childGroup = prim as GroupPrimitive;
                SetAllChildMasks(ref childGroup, mask);
            }
        }
    }
    /// <summary>
    /// Recursively applies the mask to every primitive except those already carrying the full
    /// hidden mask, so hidden parts stay hidden.
    /// </summary>
    private void SetAllChildMasksHidden(ref GroupPrimitive gp, Mask mask)
    {
        foreach (Primitive prim in gp.Primitives)
        {
            if ((prim.Mask & DrawingMaskCache.HiddenMask) != DrawingMaskCache.HiddenMask)
            {
                prim.Mask = mask;
            }     
            if (prim is GroupPrimitive)
            {
                GroupPrimitive childGroup = prim as GroupPrimitive;
                SetAllChildMasksHidden(ref childGroup, mask);
            }
        }
    }

    /// <summary>
    /// Only building, detail, elevation and last-drawn views draw members; other views get no
    /// primitives here.
    /// </summary>
    protected virtual void GetComponentDrawingPrimitives(ref GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
    {
        try
        {
            switch (viewType)
            {
                case ViewType.Building:
                case ViewType.Detail:
                case ViewType.Elevation:
                case ViewType.LastDrawn:
                    AddMemberPrimitives(ref gp, viewType, args);
                    break;
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Chooses a member's colour: common studs and opening trimmers ask their component; blocking
    /// or dwang members in building view take the junction block colour unless the component is a
    /// blocking component; fostered members owned by another component take that component's
    /// colour. Otherwise the given mask is kept.
    /// </summary>
    protected Mask GetWoodWallMemberColorMask(IWoodWallMember iwm, ViewType viewType, Mask mask)
    {
        Mask returnMask = mask;
        if (this is CommonStuds)
        {
            returnMask = ((CommonStuds)this).GetStudColorMask(viewType, iwm);
        }
        else if (this is OpeningAssembly && ((IWallMember)iwm).Type == MemberType.Trim)
        {
            returnMask = ((OpeningAssembly)this).UpdateTrimmerColorMask(viewType, iwm, mask);
        }
        else if((((IWallMember)iwm).Type == MemberType.Blocking || ((IWallMember)iwm).Type == MemberType.Dwang) && (!(this is AutomaticBlocking || this is AccessoryBlocking || this is SeamBlocking) && viewType == ViewType.Building))
        {
            returnMask = DrawingMaskCache.JunctionBlockColor;
        }
        else if (iwm is IFosteredWoodWallMember && ((iwm as IFosteredWoodWallMember).OriginalParentComponent != null) && ((iwm as IFosteredWoodWallMember).OriginalParentComponent != this))
        {
            returnMask = (iwm as IFosteredWoodWallMember).OriginalParentComponent.GetColorMask(viewType);
        }
        return returnMask;
    }
    
    /// <summary>
    /// Draws a wood member with its chosen colour, or a sub-component with its own colours, and
    /// stores the buffer as the last-drawn primitives that hit tests read later; other drawables
    /// are skipped.
    /// </summary>
    protected void AddMemberPrimitive(IDraw idraw, ref GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args, Mask mask)
    {
        DrawingBuffer buffer;
        WoodWallMember member = idraw as WoodWallMember;
        if (member != null)
        {
            Mask baseMask = GetWoodWallMemberColorMask(member, viewType, mask);
            buffer = member.GetDrawingBuffer(viewType, args, baseMask);
            ((EntityBase)member).LastDrawnPrimitives.SetBuffer(viewType, buffer);
        }
        else
        {
            WoodWallSubComponent memCollection = (idraw as WoodWallSubComponent);
            if (memCollection != null)
            {
                buffer = memCollection.GetDrawingBuffer(viewType, args);
                memCollection.LastDrawnPrimitives.SetBuffer(viewType, buffer);
            }
            else
            {
                return;
            }
        }
        if (buffer.Count > 0)
        {
                gp.Primitives.AddRange((IEnumerable<Primitive>)buffer);
        }

    }

    /// <summary>
    /// Colour precedence for members: auto-interference-resolved components in elevation view, then
    /// steel material, thinned, 45-degree corner filler, cavity fillers lying fully inside
    /// openings, then the component colour. Labels are skipped; other drawables draw themselves and
    /// store their buffer only when it is non-empty.
    /// </summary>
    protected virtual void AddMemberPrimitives(ref GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
    {
        Mask mask = this.GetColorMask(viewType);
        Mask thinnedColor = DrawingMaskCache.WoodWallMemberThinned;
        Mask interferenceColor = DrawingMaskCache.WoodWallMemberAutoInterferenceResolved;
        Mask _45DegreeCornerFillerColor = DrawingMaskCache.WoodWallMember45DegreeCornerFiller;

        IEnumerable<IEntity> filteredEnts = EntityEnumerableUtilities.Filter(InternalEntities, false, typeof(IDraw));
        List<IDraw> cavityFillersCompletelyContainedByOpenings = null;
        Mask cavityFillerMask = Mask.Zero;
        // Only in building view are cavity-filler members fully inside openings collected, to be
        // drawn with the extra switch mask.
        if (this is WallCavityFiller && viewType == ViewType.Building)
        {
            WallCavityFiller cavityFillerComponent = (WallCavityFiller)this;
            cavityFillersCompletelyContainedByOpenings = cavityFillerComponent.ListOfCavityFillersFullyContainedByOpenings(filteredEnts);
            cavityFillerMask = cavityFillerComponent.SwitchMaskForWoodWallMembersOverlappingWithOpenings;
        }

        foreach (IDraw idraw in filteredEnts)
            {
                if (idraw is WoodWallMember || idraw is IWoodWallSubComponent)
                {
                    if (IsAutoInterferenceResolved && viewType == ViewType.Elevation)
                    {
                        AddMemberPrimitive(idraw, ref gp, viewType, args, interferenceColor);
                    }
                    else if (idraw is WoodWallMember asWoodWallMember)
                    {
                        Mask memberColorMask;
                        if ((asWoodWallMember.Properties.MaterialPicker.SelectedInventoryMaterial ).MaterialType == MaterialType.SteelMaterial)
                        {
                            AddMemberPrimitive(idraw, ref gp, viewType, args, DrawingMaskCache.SteelMemberColor);
                        }
                        else if (asWoodWallMember.Properties.IsThinned)
                        {
                            AddMemberPrimitive(idraw, ref gp, viewType, args, thinnedColor);
                        }
                        else if (asWoodWallMember.Properties.MaterialMemberType == MemberType._45DegreeCornerFillerMemberType)
                        {
                            AddMemberPrimitive(idraw, ref gp, viewType, args, _45DegreeCornerFillerColor);
                        }
                        else if (cavityFillersCompletelyContainedByOpenings != null && cavityFillersCompletelyContainedByOpenings.Contains(idraw))
                        {
                            WoodWallMember memberToDraw = (WoodWallMember)idraw;
                            memberColorMask = GetWoodWallMemberColorMask(memberToDraw, viewType, mask);
                            DrawingBuffer buffer = memberToDraw.GetDrawingBuffer(viewType, args, memberColorMask, cavityFillerMask);

                            ((EntityBase)memberToDraw).LastDrawnPrimitives.SetBuffer(viewType, buffer);
                            if (buffer != null && buffer.Count > 0)
                            {
                                gp.Primitives.AddRange(buffer);
                            }
                        }
                        else
                        {
                            AddMemberPrimitive(idraw, ref gp, viewType, args, mask);
                        }
                    }
                    else
                    {
                        AddMemberPrimitive(idraw, ref gp, viewType, args, mask);
                    }
                }
                else
                {
                    if (idraw is ILabel)
                    {
                        continue;
                    }

                    DrawingBuffer memberPrimitives = idraw.GetDrawingBuffer(viewType, args);
                    if (memberPrimitives.Count > 0)
                    {
                        gp.Primitives.AddRange(memberPrimitives);
                        ((EntityBase)idraw).LastDrawnPrimitives.SetBuffer(viewType, memberPrimitives);
                    }
                }
            }
    }

    /// <summary>
    /// Orders by bottom y, highest first: a member with bottom 20 comes before one with bottom 10.
    /// </summary>
    private int SortMembersByBottom(IWoodWallMember a, IWoodWallMember b)
    {
        return b.Regions.BottomMostY.CompareTo(a.Regions.BottomMostY);
    }

    /// <summary>
    /// Collects members that are vertical, corner fillers or not as deep as the wall is thick,
    /// including those inside sub-components, while sub-component header members are gathered to be
    /// shaded as overall headers. Members are drawn in bottom order, their group primitives
    /// flattened into one group, and the header shading is added last.
    /// </summary>
    public virtual DrawingBuffer GetBottomPlateViewDrawingBuffer(DrawingBufferArgs args)
    {
        DrawingBuffer bottomPlateViewBuffer = new DrawingBuffer();

        GroupPrimitive gp = new GroupPrimitive(ID);

        Mask commonMemberMask = this.GetColorMask(ViewType.Building);
        List<IWoodWallMember> woodWallMembersToSort = new List<IWoodWallMember>();

        // Header members of sub components are drawn as overall headers.
        HeaderPolygonHelpers headerPolygons = new HeaderPolygonHelpers();

        IEnumerable<IEntity> filteredEnts = EntityEnumerableUtilities.Filter(Entities, false, typeof(IDraw));
        foreach (IEntity entity in filteredEnts)
        {
            if (entity is WoodWallMember mem)
            {
                // A horizontal member whose fabrication depth equals the wall thickness is left
                // out.
                if (mem.IsVertical || mem.Type == MemberType.CornerFiller || !(Math.Abs(((ISimpleWall)parentWall).Thickness - mem.FabricationDepth) < float.Epsilon))
                {
                    woodWallMembersToSort.Add(mem);
                }
            }
            else if (entity is IWoodWallSubComponent subComponent)
            {
                IEnumerable<IEntity> subEntities = EntityEnumerableUtilities.Filter(((IEntityParent)subComponent).Entities, true, typeof(WoodWallMember));
                foreach (WoodWallMember childMem in subEntities)
                {
                    if (childMem == null)
                    {
                        continue;
                    }

                    if ((childMem.Parent is IHeader) || HeaderPolygonHelper.IsHeaderMemberType(childMem.Type))
                    {
                        headerPolygons.Add(childMem);
                    }
                    else if (childMem.IsVertical || childMem.Type == MemberType.CornerFiller || !(Math.Abs(((ISimpleWall)parentWall).Thickness - childMem.FabricationDepth) < float.Epsilon))
                    {
                        woodWallMembersToSort.Add(childMem);
                    }
                }
            }
        }

        woodWallMembersToSort.Sort(new Comparison<IWoodWallMember>(this.SortMembersByBottom));
        foreach (IWoodWallMember member in woodWallMembersToSort)
        {
            PrimitiveBuffer memberDrawing = member.GetBottomPlateViewDrawingBuffer(commonMemberMask);
            if (memberDrawing.Count > 0)
            {
                foreach (Primitive primitive in memberDrawing)
                {
                    ProcessPrimitive(primitive, gp);
                }
            }
        }

        headerPolygons.GetDrawingBuffer(parentWall, DrawingMaskCache.BPVHeaderShading, gp);

        if (gp.Primitives.Count > 0)
        {
            gp.SetMaskFromPrimitives();
            bottomPlateViewBuffer.Add(gp);
        }

        return bottomPlateViewBuffer;
    }

    protected virtual PrimitiveBuffer GetLabelBottomPlateViewDrawingBuffer()
    {
        return null;
    }

    /// <summary>
    /// Flattens nested groups so the bottom plate view group holds plain primitives only.
    /// </summary>
    private void ProcessPrimitive(Primitive source, GroupPrimitive dest)
    {
        if (source is GroupPrimitive asGroupPrim)
        {
            foreach (Primitive prim in PrimitiveBuffer.FlattenPrimitives(asGroupPrim.Primitives, keepGroups: false))
            {
                dest.Primitives.Add(prim);
            }
        }
        else
        {
            dest.Primitives.Add(source);
        }
    }

    /// <summary>
    /// Locked-wall, user-modified and manually added components take the locked colour first;
    /// critical studs then choose the stud-subcomponent, post or critical-studs colour;
    /// auto-interference-resolved components use their colour in elevation view only. Without an
    /// override the view decides, detail view by the wall's load-bearing and field-framed state.
    /// </summary>
    public virtual Mask GetColorMask(ViewType viewType)
    {
        Mask returnVal = DrawingMaskCache.WoodWallMemberPlan;
        bool isOverridePresent = false;
        if (IsInLockedWall || UserModified || this is ManuallyAddedPieces)
        {
            returnVal = DrawingMaskCache.WoodWallMemberLocked;
            isOverridePresent = true;
        }
        else if (this is CriticalStuds)
        {
            isOverridePresent = true;
            var csComponent = this as CriticalStuds;
            if (csComponent.IsStudSubcomponent)
            {
                returnVal = DrawingMaskCache.StudSubcomponentColor;
            }
            else if (csComponent.IsPost)
            {
                returnVal = DrawingMaskCache.InWallPostColor;
            }
            else
            {
                returnVal = DrawingMaskCache.CriticalStudsColor;
            }
        }
        else if (IsAutoInterferenceResolved && viewType == ViewType.Elevation)
        {
            returnVal = DrawingMaskCache.WoodWallMemberAutoInterferenceResolved;
            isOverridePresent = true;
        }

        if (!isOverridePresent)
        {
            switch (viewType)
            {
                case ViewType.Elevation:
                case ViewType.LastDrawn:
                    returnVal = DrawingMaskCache.WoodWallMemberElevation;
                    break;
                case ViewType.Detail:
                    returnVal = DrawingMaskCache.Wall(((ISimpleWall)parentWall).IsLoadBearing, parentWall.IsFieldFramed);
                    break;
                default:
                    returnVal = DrawingMaskCache.WoodWallMemberPlan;
                    break;
            }
        }

        return returnVal;
    }

    public virtual Mask GetSwitchMask(ViewType viewType)
    {
        return GetMemberSwitchMask(viewType);
    }

    /// <summary>
    /// Member views use the load-bearing and field-framed overload, which in this class returns the
    /// wall's switch mask; other views use the wall's switch mask directly. The parent wall must be
    /// a WoodWall.
    /// </summary>
    public virtual Mask GetMemberSwitchMask(ViewType viewType)
    {
        switch (viewType)
        {
            case ViewType.Building:
            case ViewType.Detail:
            case ViewType.Elevation:
            case ViewType.LastDrawn:
                return GetMemberSwitchMask(((ISimpleWall)parentWall).IsLoadBearing, parentWall.IsFieldFramed);
            default:
                return ((WoodWall)parentWall).SwitchMask;
        }
    }

    protected virtual Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
    {
        return ((WoodWall)parentWall).SwitchMask;
    }

    public override string EntityName => String.Empty;

    public override string EntityTypeName => "WoodWallComponent";

    public override bool RegisterLocalMaskEnums()
    {
        return false;
    }

    /// <summary>
    /// Shows the type name, followed by a dash and the entity name whenever the two differ.
    /// </summary>
    public override void UpdateEntityInfo(EntityInfo entityInfo)
    {
        string typeName = this.EntityTypeName;
        string name = this.EntityName;
        string nameSuffic = name != typeName ? " - " + name : string.Empty;
        entityInfo.Name = typeName + nameSuffic;
    }

    public HitTestConstraintType HitTestConstraint => HitTestConstraintType.Top;

    /// <summary>
    /// Only components in a job are hit, and only in detail or building view, tested against the
    /// primitives stored by their last drawing, so a component not yet drawn in that view cannot be
    /// hit. ClosestEnd is set only when the hit beats the best distance so far; other cases return
    /// float.MaxValue.
    /// </summary>
    public virtual float HitTest(ref HitTestDetail detail)
    {
        float bestD = detail.ClosestDistance, detD = float.MaxValue;
        if (this.ContainedInJob)
        {
            if (detail.ViewType == ViewType.Detail || detail.ViewType == ViewType.Building)
            {
                detD = this.HitTestLastDrawnPrimitiveBuffer(ref detail);
                if (detD < bestD)
                    detail.ClosestEnd = ClosestEnd(detail);
            }
        }
        return detD;
    }

    protected virtual HitTestDetail.End ClosestEnd(HitTestDetail detail) { return HitTestDetail.End.None; }
    /// <summary>
    /// Gives a segment from wall bottom height to top height for the picked entity: the first
    /// child's centre segment for start studs, end studs and junctions, the first two plan points
    /// for critical studs, the start segment for beam pockets. A sloped pitch break gives a level
    /// segment at top height one material width each side of its pitch location. Anything else
    /// returns an empty segment.
    /// </summary>
    public virtual LineSeg3D LineSegment(EntitySegment entitySegment)
    {
        if (this.parentWall == null)
            return new LineSeg3D();
        IEntity hit = entitySegment.SelectedEntity as IEntity;
        if (hit is StartStuds || hit is EndStuds || hit is Junction)
        {
            if (InternalEntities.Count >= 1)
            {
                var stud = InternalEntities[0] as WoodWallMember;
                if (stud != null && stud.CenterSegment != null)
                    return new LineSeg3D(new Point3D(stud.CenterSegment.StartPoint.X, stud.CenterSegment.StartPoint.Y, ((IStructural)parentWall).BottomHeight),
                                         new Point3D(stud.CenterSegment.EndPoint.X, stud.CenterSegment.EndPoint.Y, ((IStructural)parentWall).TopHeight));
            }
        }
        else if (hit is CriticalStuds)
        {
            CriticalStuds stud = hit as CriticalStuds;
            if (stud.PlanPolygon() != null)
            {
                PolygonN p = new PolygonN(stud.PlanPolygon());
                if (p.NumPoints >= 2)
                    return new LineSeg3D(new Point3D(p[0].X, p[0].Y, ((IStructural)parentWall).BottomHeight), new Point3D(p[1].X, p[1].Y, ((IStructural)parentWall).TopHeight));
            }
        }
        else if (hit is BeamPocket)
        {
            BeamPocket beamPocket = hit as BeamPocket;
            if (beamPocket.BeamPocketRegion != null && beamPocket.BeamPocketRegion.StartSeg != null)
                return new LineSeg3D(new Point3D(beamPocket.BeamPocketRegion.StartSeg.StartPoint.X, beamPocket.BeamPocketRegion.StartSeg.StartPoint.Y, ((IStructural)parentWall).BottomHeight),
                                         new Point3D(beamPocket.BeamPocketRegion.StartSeg.EndPoint.X, beamPocket.BeamPocketRegion.StartSeg.EndPoint.Y, ((IStructural)parentWall).TopHeight));
        }
        else if (hit is SlopedPitchBreak)
        {
            SlopedPitchBreak slopedPitchBreak = hit as SlopedPitchBreak;
            if (slopedPitchBreak.Properties.StudMaterialSelector.SelectedInstanceMaterial != null)
                return new LineSeg3D(
                    new Point3D(this.parentWall.StartSegment.StartPoint.X + slopedPitchBreak.PitchLocation - CommonWallUtilities.GetMaterialWidth(slopedPitchBreak.Properties.StudMaterialSelector.SelectedInstanceMaterial),
                    this.parentWall.StartSegment.StartPoint.Y, ((IStructural)parentWall).TopHeight),
                    new Point3D(this.parentWall.StartSegment.StartPoint.X + slopedPitchBreak.PitchLocation + CommonWallUtilities.GetMaterialWidth(slopedPitchBreak.Properties.StudMaterialSelector.SelectedInstanceMaterial),
                    this.parentWall.StartSegment.StartPoint.Y, ((IStructural)parentWall).TopHeight));
        }
        return new LineSeg3D();
    }

    /// <summary>
    /// Same limits as HitTest: in-job components only, in detail or building view, tested against
    /// the last-drawn primitives.
    /// </summary>
    public virtual bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
    {
        bool isHit = false;
        if (this.ContainedInJob)
        {
            if (detail.ViewType == ViewType.Detail || detail.ViewType == ViewType.Building)
            {
                if (base.LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
                {
                    isHit = true;
                }
            }
        }
        return isHit;
    }

    /// <summary>
    /// Same limits as HitTest, with onlyInside passed through to the last-drawn rectangle test.
    /// </summary>
    public virtual bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
    {
        bool isHit = false;
        if (this.ContainedInJob)
        {
            if (detail.ViewType == ViewType.Detail || detail.ViewType == ViewType.Building)
            {
                if (base.RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
                {
                    isHit = true;
                }
            }
        }
        return isHit;
    }

    public override SelectionFilter SelectionCategory => SelectionFilter.WoodWallComponent;

    /// <summary>
    /// The parent is selected instead of this component when any of the detail, last-drawn or NoTTC
    /// flags is set in the view.
    /// </summary>
    public override SelectionPreferences GetSelectionPreferences(ViewType viewType)
    {
        var sp = base.GetSelectionPreferences(viewType);

        if ((viewType & (ViewType.Detail | ViewType.LastDrawn | ViewType.NoTTC)) != 0)
            sp.SelectParent = true;

        return sp;
    }

    /// <summary>
    /// Non-foundation components are handed to the common wall merge helper and report true;
    /// foundation components report false untouched.
    /// </summary>
    public virtual bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
    {
        if (!this.IsFoundationComponent())
        {
            CommonWall.CommonWallMergeDistributor.DistributeComponentOnMerge(this, destination, source, mergeData, reversed);
            return true;
        }
        return false;
    }

    public virtual bool GeometricTransform(ITransform transform)
    {
        return false;
    }

    /// <summary>
    /// Distance along the line from its first point to the foot of the perpendicular through pt.
    /// </summary>
    private float OffsetDistance(LineSeg line, FPoint pt)
    {
        FPoint line1 = line[0];
        LineEq lineEq = new LineEq(line);
        LineEq line2 = lineEq.Perpendicular(pt);
        FPoint line3 = lineEq.Intersect(line2);
        return line1.Distance(line3);
    }

    public virtual bool Cut()
    {
        return false;
    }

    public virtual IModify Copy()
    {
        return null;
    }

    public virtual bool Elevate(float distance)
    {
        return false;
    }

    public bool AssignToLevel(BribeLio level)
    {
        return false;
    }

    /// <summary>
    /// Moves the component by distance and always marks it user modified. If the moved end falls
    /// before the wall start, the moved start beyond the wall end, or either lies within a
    /// sixteenth inch less tolerance of that limit, it is snapped to a wall end instead: extents 10
    /// to 20 moved by -25 with the wall from 0 give end -5, so it shifts by -10 to the start.
    /// Always returns true.
    /// </summary>
    public virtual bool Shift(float distance, float wallStart, float wallEnd)
    {
        float left;
        float right;
        this.Extents(out left, out right);
        float distStart = left + distance;
        float distEnd = right + distance;

        if ((distEnd < wallStart) || Math.Abs(distEnd - wallStart) < (Units.TolSixteenthInchToInternal - Units.ToleranceDistance) || (distStart > wallEnd) || Math.Abs(distStart - wallEnd) < (Units.TolSixteenthInchToInternal - Units.ToleranceDistance))
        {
            // The snap goes to the start when the moved start is before the wall start, otherwise
            // to the end.
            WallInputEnd invalidEnd = distStart < wallStart ? WallInputEnd.FromStart : WallInputEnd.FromEnd;
            this.UpdateLocationToEndOfWall(invalidEnd, wallStart, wallEnd);

            this.UserModified = true;
        }
        else
        {
            this.UserModified = true;
            this.Shift(distance);
        }
        return true;
    }

    public virtual bool ShiftEnabled(ViewType viewType)
    {
        return true;
    }

    public virtual bool CanBePartiallyMovedOutsideWall()
    {
        return true;
    }

    public override bool CanLayerIndependently => true;

    public override IAttachToLayer ParentEntityForLayering => Parent as IAttachToLayer;

    /// <summary>
    /// Shifts so the chosen edge sits on the wall limit: left 12 with wall start 0 shifts by -12,
    /// right 200 with wall end 240 shifts by 40.
    /// </summary>
    public virtual void UpdateLocationToEndOfWall(WallInputEnd gotoEnd, float wallStartX, float wallEndX)
    {
        float dist = 0;
        float left;
        float right;
        this.Extents(out left, out right);

        switch (gotoEnd)
        {
            case WallInputEnd.FromStart:
                dist = wallStartX - left;
                break;
            case WallInputEnd.FromEnd:
                dist = wallEndX - right;
                break;
        }
        Shift(dist);
    }

    /// <summary>
    /// Only user-modified components with at least one child need boundary validation.
    /// </summary>
    public virtual bool NeedsValidation => this.UserModified && this.InternalEntities.Count > 0;

    /// <summary>The plan checker's kinds of this component (none; junctions and outer studs name theirs).</summary>
    public virtual string[] PlanCheckerAvailableSubTypes => new string[0];

    /// <summary>The index of this component's kind among PlanCheckerAvailableSubTypes.</summary>
    public virtual int PlanCheckerInstanceSubType => 0;

    /// <summary>The mask the plan checker draws the component with: the wall members' plan lines.</summary>
    public virtual Mask UseEntityMask => Types.MaskDetail(FamilyType.WoodWall, WoodWallLineID.WoodWallMemberPlan);

    /// <summary>The segment the plan checker highlights: the wall's reference segment.</summary>
    public virtual LineSeg RefSegForPlanCheckerHighlight => ParentWall?.RefSegment ?? new LineSeg();

    /// <summary>
    /// Names the export by EntityName, or the label type when that is blank. Building elements with
    /// an empty mesh are skipped, while sub-components are always added with their own export data.
    /// </summary>
    public virtual WallComponentIFCExportArgs GetIFCExportArgs(Transform3D parentTransform, IFCLOD lod)
    {
        string entName = !string.IsNullOrWhiteSpace(EntityName) ? EntityName : this.EntityLabelType;
        Mask switchMask = GetSwitchMask(ViewType.Detail);
        var args = new WallComponentIFCExportArgs(entName, switchMask, this.ID, CreationTags);
        args.Transform = parentTransform;

        foreach (IDraw member in EntityEnumerableUtilities.Filter(this.InternalEntities, false, typeof(IDraw)))
        {
            if (member is IExportBuildingElementIFC item)
            {
                var elementArgs = item.GetIFCExportArgs(parentTransform, lod);
                if (elementArgs.Mesh.Faces.Count > 0)
                {
                    args.Add(elementArgs);
                }
            }
            else if (member is IExportSubComponentIFC asSubComponent)
            {
                var SubComponentArgs = asSubComponent.GetIFCExportArgs(parentTransform, lod);
                args.Add(SubComponentArgs);
            }

        }

        return args;
    }

    /// <summary>
    /// Gathers members like the IFC export, but names the export by EntityName even when it is
    /// empty.
    /// </summary>
    public virtual WallComponentMCADExportArgs GetMCADExportArgs(Transform3D parentTransform)
    {
        WallComponentMCADExportArgs args = new WallComponentMCADExportArgs(EntityName, this.ID);
        args.Transform = parentTransform;

        foreach (IDraw member in EntityEnumerableUtilities.Filter(this.InternalEntities, false, typeof(IDraw)))
        {
            if (member is IExportBuildingElementMCAD item)
            {
                var elementArgs = item.GetMCADExportArgs(parentTransform);
                if (elementArgs.Mesh.Faces.Count > 0)
                {
                    args.Add(elementArgs);
                }
            }
            else if (member is IExportSubComponentMCAD asSubComponent)
            {
                var SubComponentArgs = asSubComponent.GetMCADExportArgs(parentTransform);
                args.Add(SubComponentArgs);
            }
        }

        return args;
    }

    /// <summary>
    /// Sums mass per child kind, each child counted by the first kind it matches: truss headers
    /// through their truss helper, members by material, width, depth and longest length,
    /// sub-components over their members, headers by header width, strip braces with the FTAO or
    /// metal brace material, stud ties, bottom plate packers, and material layers over the whole
    /// wall length.
    /// </summary>
    public float GetActualWeight()
    {
        float weight = 0;
        MaterialSelectionBase memberMaterialPicker;
        foreach (IEntity entity in this.InternalEntities)
        {
            if (entity is WoodWallTrussHeader trussHeader)
            {
                ITruss truss;
                ITrussHelper helper = trussHeader.GetTrussHelper(out truss);
                if (helper != null && truss != null)
                {
                    weight += helper.GetTrussWeight(truss);
                }
            }
            else if (entity is IWoodWallMember iwwm)
            {
                weight += this.CalculateWoodWallMemberWeight(iwwm);
            }
            else if (entity is IWoodWallSubComponent componentMembers)
            {
                foreach (IWoodWallMember member in componentMembers.InternalEntities.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
                {
                    weight += this.CalculateWoodWallMemberWeight(member);
                }
            }
            else if (entity is IContainHeaderInfo iChi)
            {
                memberMaterialPicker = iChi.GetHeaderDisplayProperties().HeaderMaterial;
                weight += this.CalculateMaterialWeight(memberMaterialPicker, iChi.HeaderWidth);
            }
            else if (entity is IStripBraceMember iSbm)
            {
                if (iSbm.Properties.IsFTAOStrapping)
                    memberMaterialPicker = iSbm.Properties.StripFTAOMaterialSelector;
                else
                    memberMaterialPicker = iSbm.Properties.MetalBraceMaterialSelector;
                weight += this.CalculateMaterialWeight(memberMaterialPicker, iSbm.GetStripLength());
            }
            else if (entity is IStudTieMember iStTm)
            {
                memberMaterialPicker = iStTm.Properties.StudTieMaterialSelector;
                weight += this.CalculateMaterialWeight(memberMaterialPicker, iStTm.GetLongestLength());
            }
            else if (entity is IBottomPlatePackerMember ibppm)
            {
                memberMaterialPicker = (ibppm.MemberDisplayProperties as DisplayBottomPlatePackerProperties).DisplayBottomPlateMaterial.MaterialSelectionBase;
                _ = this.ParentWall.WallProperties;
                weight += this.CalculateMaterialWeight(memberMaterialPicker, ibppm.Material.Length);
            }
            else if (entity is IMaterialLayer imatLay)
            {
                memberMaterialPicker = imatLay.LayerMaterial;
                weight += this.CalculateMaterialWeight(memberMaterialPicker, this.parentWall.WallLength);
            }
        }
        // Blocking components add one block length of blocking material, but only when the wall
        // has wood wall properties.
        if(this is IBlockingComponent ibc)
        {
            WoodWallProperties iwwp = this.ParentWall.WallProperties as WoodWallProperties;
            memberMaterialPicker = ibc.Properties.BlockingMaterialSelector;
            if (iwwp != null)
                weight += this.CalculateMaterialWeight(memberMaterialPicker, iwwp.BlockLength);
        }
        return weight;
    }

    /// <summary>
    /// Weight from the selected inventory material's actual width and depth over the given length,
    /// converted from force to mass.
    /// </summary>
    private float CalculateMaterialWeight(MaterialSelectionBase mat, float length)
    {
        IInventoryMaterial invMat = mat.SelectedInventoryMaterial;
        return Units.ConvertForceToMass(ProductWeightHelper.Instance.CalculateWeight(mat, invMat.ActualWidth, invMat.ActualDepth, length));
    }

    /// <summary>
    /// Uses the member's fabrication depth rather than the material depth, so a member fabricated
    /// shallower weighs less.
    /// </summary>
    private float CalculateWoodWallMemberWeight(IWoodWallMember woodWallMember)
    {
        MaterialSelectionBase memberMaterialPicker = woodWallMember.Properties.MaterialPicker;
        float length = woodWallMember.GetLongestLength();
        return Units.ConvertForceToMass(ProductWeightHelper.Instance.CalculateWeight(memberMaterialPicker, memberMaterialPicker.SelectedInstanceMaterial.ActualWidth, woodWallMember.FabricationDepth, length));
    }

    /// <summary>
    /// Follows GetActualWeight's per-kind sum with carbon mass; unlike the weight, blocking
    /// components add nothing extra and no force-to-mass conversion is applied.
    /// </summary>
    public float GetCarbonStoreMass()
    {
        float carbonStoreMass = 0;
        MaterialSelectionBase memberMaterialPicker;
        foreach (IEntity entity in this.InternalEntities)
        {
            if (entity is WoodWallTrussHeader trussHeader)
            {
                ITruss truss;
                ITrussHelper helper = trussHeader.GetTrussHelper(out truss);
                if (helper != null && truss != null)
                {
                    carbonStoreMass += helper.GetTrussCarbonStoreWeight(truss);
                }
            }
            else if (entity is IWoodWallMember iwwm)
            {
                carbonStoreMass += CalculateWoodWallMemberCarbonStoreMass(iwwm);
            }
            else if (entity is IWoodWallSubComponent componentMembers)
            {
                foreach (IWoodWallMember member in componentMembers.InternalEntities.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
                {
                    carbonStoreMass += CalculateWoodWallMemberCarbonStoreMass(member);
                }
            }
            else if (entity is IContainHeaderInfo iChi)
            {
                memberMaterialPicker = iChi.GetHeaderDisplayProperties().HeaderMaterial;
                carbonStoreMass += ProductWeightHelper.Instance.CalculateCarbonMass(memberMaterialPicker, iChi.HeaderWidth);
            }
            else if (entity is IStripBraceMember iSbm)
            {
                if (iSbm.Properties.IsFTAOStrapping)
                    memberMaterialPicker = iSbm.Properties.StripFTAOMaterialSelector;
                else
                    memberMaterialPicker = iSbm.Properties.MetalBraceMaterialSelector;
                carbonStoreMass += ProductWeightHelper.Instance.CalculateCarbonMass(memberMaterialPicker, iSbm.GetStripLength());
            }
            else if (entity is IStudTieMember iStTm)
            {
                memberMaterialPicker = iStTm.Properties.StudTieMaterialSelector;
                carbonStoreMass += ProductWeightHelper.Instance.CalculateCarbonMass(memberMaterialPicker, iStTm.GetLongestLength());
            }
            else if (entity is IBottomPlatePackerMember ibppm)
            {
                memberMaterialPicker = (ibppm.MemberDisplayProperties as DisplayBottomPlatePackerProperties).DisplayBottomPlateMaterial.MaterialSelectionBase;
                _ = this.ParentWall.WallProperties;
                carbonStoreMass += ProductWeightHelper.Instance.CalculateCarbonMass(memberMaterialPicker, ibppm.Material.Length);
            }
            else if (entity is IMaterialLayer imatLay)
            {
                memberMaterialPicker = imatLay.LayerMaterial;
                carbonStoreMass += ProductWeightHelper.Instance.CalculateCarbonMass(memberMaterialPicker, this.parentWall.WallLength);
            }
        }
        return carbonStoreMass;
    }

    /// <summary>
    /// Carbon mass from the material's actual width, the member's fabrication depth and its longest
    /// length.
    /// </summary>
    private float CalculateWoodWallMemberCarbonStoreMass(IWoodWallMember woodWallMember)
    {
        MaterialSelectionBase memberMaterialPicker = woodWallMember.Properties.MaterialPicker;
        float length = woodWallMember.GetLongestLength();
        return ProductWeightHelper.Instance.CalculateCarbonMass(memberMaterialPicker, memberMaterialPicker.SelectedInstanceMaterial.ActualWidth, woodWallMember.FabricationDepth, length);
    }

    public abstract void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial);
    public abstract IEntity CreateCopy();
}
