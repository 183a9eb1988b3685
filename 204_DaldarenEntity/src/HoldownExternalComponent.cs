/*
 * Holdown assembly component. Its children are holdown members plus studs that Fabricate generates
 * next to them. Fabricate removes every non-holdown child, then places adjacent studs on one side
 * of the first holdown and opposite studs, offset by the minimum clearance, on the other side. It
 * records each new stud's ID and role in a map that GetHoldownAssemblyStudType reads. Placement
 * and extents depend on the first holdown, mapped through the parent wall's plan-view transformer.
 * Display properties are built fresh on each read, and assigning them pushes top or bottom holdown
 * settings to each holdown. Option states carry a copy of the component properties and replace
 * them when applied.
 */
using EntityWoodWall.Interfaces;
using LormeNix.DisplayProperties;
using LormeNix.EntityType.BusinessEntities;
using ModeledWallEntity.Utilities.Extensions;
using Daldaren.Commonwall.Utilities;
using Daldaren.DesignEntity.Serialization;
using Daldaren.DUtil.Constants;
using Daldaren.DUtil.Geometry;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using Daldaren.Woodwall.Utilities;
using Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Entity
{
    /// <summary>
    /// Holdown component that also takes part in child selection rules, wall-break distribution and
    /// option tracking.
    /// </summary>
    [Serializable]
    internal class HoldownExternalComponent : ExternalWoodWallComponent, IHoldownExternalComponent, IDetermineChildrenSelectability, IDistributableOnWoodWallBreak, IOptionModify
    {
        /// <summary>
        /// Replaced by the display-properties setter, by CleanUpHoldownComponentData and by
        /// ApplyStateModifications.
        /// </summary>
        private HoldownComponentProperties _holdownComponentProperties;
        /// <summary>
        /// Rebuilt from InternalEntities on every access. Its order decides which holdown counts as
        /// "first" for placement and for the switch mask.
        /// </summary>
        private List<IHoldownWoodWallMember> HoldownMembers => InternalEntities.OfType<IHoldownWoodWallMember>().ToList();
        /// <summary>
        /// Reads ComponentDisplayProperties, whose getter here builds a new object, so every
        /// property below that uses it constructs one on each read.
        /// </summary>
        private DisplayHoldownComponentProperties HoldownComponentDisplayProperties => ComponentDisplayProperties as DisplayHoldownComponentProperties;

        /// <summary>
        /// Gets the minimum clearance
        /// </summary>
        public float MinimumClearance => HoldownComponentDisplayProperties?.ContainedProperties.MinimumClearance ?? Shared.Units.TolSixInchToInternal;
        /// <summary>
        /// Get if studs are placed adjacent to holdowns
        /// </summary>
        public bool PlaceAdjacentStuds => HoldownComponentDisplayProperties?.ContainedProperties.PlaceAdjacentStuds ?? true;
        /// <summary>
        /// Gets the adjacent stud ply
        /// </summary>
        public int AdjacentStudPly => AdjacentStudMaterial.SelectedMaterialPly;
        /// <summary>
        /// Gets if user has opted to select custom material for adjacentstud.
        /// </summary>
        public bool UseCustomAdjacentStudMaterial => _holdownComponentProperties.UseCustomAdjacentStudMaterial;

        /// <summary>
        /// Gets the adjacent stud material
        /// </summary>
        public NonDesignMaterialSelection AdjacentStudMaterial => HoldownComponentDisplayProperties?.ContainedProperties.AdjacentStudMaterial ?? NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, SuiteHelpers.Facilities.RootOrganization.Id);

        /// <summary>
        /// Gets if holdown assembly place studs opposite of holdown.
        /// </summary>
        public bool PlaceOppositeStuds => HoldownComponentDisplayProperties?.ContainedProperties.PlaceOppositeStuds ?? true;
        /// <summary>
        /// Gets the number of ply for the opposite stud
        /// </summary>
        public int OppositeStudPly => HoldownComponentDisplayProperties?.ContainedProperties.OppositeStudPly ?? 1;

        /// <summary>
        /// Gets the id / type map for studs inside the holdown assembly
        /// </summary>
        Dictionary<Guid, HoldownAssemblyStudType> _studTypeMap = new Dictionary<Guid, HoldownAssemblyStudType>();

        /// <summary>
        /// Creates a holdown external component with the given properties and wood wall members
        /// </summary>
        /// <param name="holdownComponentProperties">The properties of the component</param>
        /// <param name="entities">The wood wall members belonging to this</param>
        internal HoldownExternalComponent(HoldownComponentProperties holdownComponentProperties, IEnumerable<IExternalWoodWallMember> entities) : base(ExternalWoodWallComponentType.HoldownComponent, entities)
        {
            // Keeps a new HoldownComponentProperties built from the argument rather than the
            // caller's instance.
            _holdownComponentProperties = new HoldownComponentProperties(holdownComponentProperties);
        }

        protected HoldownExternalComponent(HoldownExternalComponent toCopy) : base(toCopy)
        {
            // The stud map is copied from the source instance, so clearing it in one
            // component's FabricateStud leaves the other untouched.
            _studTypeMap = new Dictionary<Guid, HoldownAssemblyStudType>(toCopy._studTypeMap);
            _holdownComponentProperties = new HoldownComponentProperties(toCopy._holdownComponentProperties);
        }

        /// <summary>
        /// Values of any other display type are ignored. Inverted holdowns take the top holdown
        /// settings and the others take the bottom settings, each wrapped in its own new
        /// DisplayHoldownProperties.
        /// </summary>
        private void SetHoldownComponentDisplayProperties(DisplayPropertiesBase displayProperties)
        {
            if (displayProperties is DisplayHoldownComponentProperties componentProps)
            {
                _holdownComponentProperties = componentProps.ContainedProperties;
                foreach (var holdown in HoldownMembers)
                {
                    DisplayHoldownProperties displayHoldownProperties;
                    if (holdown.Inverted)
                    {
                        displayHoldownProperties = new DisplayHoldownProperties(componentProps.TopHoldownProperties);                        
                    }
                    else
                    {
                        displayHoldownProperties = new DisplayHoldownProperties(componentProps.BottomHoldownProperties);                        
                    }
                    holdown.SetDisplayProperties(displayHoldownProperties);
                }
            }
        }

        /// <summary>
        /// Both has no single answer and returns null. Top searches the inverted holdowns and
        /// Bottom the non-inverted ones. The first match's Properties is returned, or null when
        /// none match.
        /// </summary>
        private HoldownProperties GetTopOrBottomHoldownProperties(AssociatedHoldownPlate associatedHoldownPlate)
        {
            if (associatedHoldownPlate == AssociatedHoldownPlate.Both)            
                return null;

            var findingInverted = associatedHoldownPlate == AssociatedHoldownPlate.Top;
            var division = new List<IHoldownEntity>();
            // Holdown members that do not implement IHoldownEntity are dropped by the filter and
            // never considered.
            division.AddRange(HoldownMembers.Filter<IHoldownEntity>().Where(h => h.Properties.Inverted == findingInverted).ToList());
            return division.FirstOrDefault()?.Properties;
        }

        /// <summary>
        /// Gets the extents to fit for this.
        /// </summary>
        /// <param name="start">The horizontal start extent</param>
        /// <param name="end">The horizontal end extent</param>
        public override void Extents(out float start, out float end)
        {
            // Without a holdown child the extents collapse to zero. Otherwise the holdown span is
            // computed first and then widened by the wall members.
            if (Entities.Contains(typeof(IHoldownWoodWallMember), true))
            {                
                GetHoldownExtents(out var holdownStart, out var holdownEnd);
                GetMemberExtents(holdownStart, holdownEnd, out start, out end);
            }
            else
            {
                start = 0;
                end = 0;
            }
        }

        private void GetHoldownExtents(out float start, out float end)
        {
            // Seeded with the extreme float values so the single computed holdown span always
            // replaces both bounds.
            start = float.MaxValue;
            end = float.MinValue;

            // Both values come from the first holdown, so ParentWall must be an
            // IElevationViewCommonWall and at least one holdown must exist.
            var holdownSign = HoldownPlacementSign;
            var holdownPlacement = HoldownPlacementLocation;
            var holdownDepth = 0f;
            foreach (var memberHoldown in HoldownMembers)
            {
                var memberHoldownMaterial = memberHoldown.HoldownMaterial.SelectedInstanceMaterial;
                var holdownMemberDepth = memberHoldownMaterial.ActualDepth * holdownSign;  // NOTE: ignores minimum clearance
                // Keeps the signed depth with the largest magnitude. For example, with sign -1 and
                // depths 3.5 and 5.5, the result is -5.5.
                if (Math.Abs(holdownMemberDepth) > Math.Abs(holdownDepth))
                {
                    holdownDepth = holdownMemberDepth;
                }
            }
            float holdownStart;
            float holdownEnd;
            // A positive sign extends from the placement toward larger X, and otherwise toward
            // smaller X. With placement 100 and depth -5.5, the span is 94.5 to 100. A zero sign
            // gives depth 0, so both ends equal the placement.
            if (holdownSign > 0)
            {
                holdownStart = holdownPlacement;
                holdownEnd = holdownStart + holdownDepth;
            }
            else
            {
                holdownEnd = holdownPlacement;
                holdownStart = holdownEnd + holdownDepth;
            }                        
            if (holdownStart.IsLessThan(start))
            {
                start = holdownStart;
            }
            if (holdownEnd.IsGreaterThan(end))
            {
                end = holdownEnd;
            }
        }

        /// <summary>
        /// Starts from the holdown span and widens it to cover the XExtents of each IWallMember
        /// child.
        /// </summary>
        private void GetMemberExtents(float oldStart, float oldEnd, out float start, out float end)
        {            
            start = oldStart;
            end = oldEnd;
            foreach (IWallMember member in this.Entities.Filter(true, typeof(IWallMember)))
            {
                member.XExtents(out var memberStart, out var memberEnd);
                if (memberStart.IsLessThan(start))
                {
                    start = memberStart;
                }
                if (memberEnd.IsGreaterThan(end))
                {
                    end = memberEnd;
                }
            }
        }

        public override Region2DCollection InterferenceDetectionRegions
        {
            get
            {
                // Computed once while the cached field is null, and returned unchanged on later
                // reads.
                if (interferenceDetectionRegions == null)
                {
                    interferenceDetectionRegions = new Region2DCollection();
                    // Combines the interference regions of each child that implements
                    // IWoodWallInterferenceMember.
                    var internalMembers = Entities.Filter<IWoodWallInterferenceMember>();
                    foreach (var internalMember in internalMembers)
                    {
                        interferenceDetectionRegions.Add(internalMember.GetInterferenceRegions());
                    }
                }
                return interferenceDetectionRegions;
            }
        }

        public override Region2DCollection ExternalMemberRegions
        {
            get
            {
                Region2DCollection externalMemberRegions = new Region2DCollection();
                // The foreach casts every external member to IHoldownWoodWallMember, so a member
                // of any other type throws InvalidCastException here.
                foreach (IHoldownWoodWallMember holdownMember in ExternalWoodWallMembers)
                {
                    externalMemberRegions.Add(new Region2DCollection(holdownMember.HoldownRegionPolygon));
                }
                return externalMemberRegions;
            }
        }

        public override string EntityName => Strings.Text(Strings.ID.IDS_HOLDOWN_EXTERNAL_COMPONENT_NAME);

        public override DisplayPropertiesBase ComponentDisplayProperties
        {
            get
            {
                // Top and bottom settings come from the first inverted and first non-inverted
                // holdown. Either is null when no such holdown exists.
                var topHoldownProperties = GetTopOrBottomHoldownProperties(AssociatedHoldownPlate.Top);
                var bottomHoldownProperties = GetTopOrBottomHoldownProperties(AssociatedHoldownPlate.Bottom);

                // Wraps the stored component properties in a new display object on every read.
                return new DisplayHoldownComponentProperties(_holdownComponentProperties, false)
                {
                    OnInput = false,
                    BottomHoldownProperties = bottomHoldownProperties,
                    TopHoldownProperties = topHoldownProperties,
                };
            }
            set
            {
                SetHoldownComponentDisplayProperties(value);
            }
        }        

        public override void Fabricate()
        {
            // Fabrication here only regenerates the assembly studs.
            FabricateStud();
        }

        public override IEntity CreateCopy()
        {
            // Uses the copy constructor, which copies the members, the stud map and the
            // properties.
            return new HoldownExternalComponent(this);
        }

        public override IModify Copy()
        {
            // Null if the copy does not implement IModify.
            return CreateCopy() as IModify;
        }

        public override Mask GetMemberSwitchMask(ViewType viewType)
        {
            // The view type is ignored, and only the first holdown's mask is used. First throws
            // InvalidOperationException when there are no holdown members.
            return HoldownMembers.First().SwitchMask;
        }

        public override void ShiftExternalMembersHorizontally(float distance)
        {
            // Holdowns move first, then every CommonWallMember child, so generated studs keep
            // their position relative to the holdown.
            foreach (var externalMember in HoldownMembers)
            {
                externalMember.ShiftHorizontally(distance);
            }

            //Shift any members in the compoennt.            
            foreach (var internalMember in this.GetAllEntitiesOfType(typeof(CommonWallMember), false))
            {
                ((CommonWallMember)internalMember).ShiftHorizontally(distance);
            }

            // Cleared after the shift, so a shift does not count as a user modification.
            UserModified = false;
        }

        /// <summary>
        /// Returns true to indicate this is optionable.
        /// </summary>
        public override bool Optionable => true;

        /// <summary>
        /// Gets the selection preferences for child entities.
        /// </summary>
        public SelectionPreferences ChildPreferences => new SelectionPreferences() { SelectParent = true, ContextSelectParent = true };

        /// <summary>
        /// Gets whether this parent can select the underlying child entities.
        /// </summary>
        public bool SelectParent => true;

        /// <summary>
        /// This creates and places studs in the holdown assembly.
        /// </summary>
        private void FabricateStud()
        {
            // With no holdowns nothing happens, and any existing studs stay in place.
            if (HoldownMembers.Count > 0)
            {
                // Old studs and their map entries are removed first, so calling Fabricate again
                // neither piles up studs nor leaves stale IDs in the map.
                ClearNonHoldowns();
                _studTypeMap.Clear();
                var holdownSign = HoldownPlacementSign;
                var holdownX = HoldownPlacementLocation;
                // The chosen material is used for both the adjacent and the opposite studs.
                var studMaterial = _holdownComponentProperties.UseCustomAdjacentStudMaterial ? AdjacentStudMaterial : _holdownComponentProperties.WallStudMaterial;
                if (PlaceAdjacentStuds)
                {
                    // Adjacent studs sit flush against the placement on the side opposite the
                    // sign. Opposite studs go on the sign side, pushed out by MinimumClearance.
                    PlaceStuds(holdownX, -holdownSign, AdjacentStudPly, studMaterial, HoldownAssemblyStudType.Adjacent);
                }
                if (PlaceOppositeStuds)
                {
                    PlaceStuds(holdownX, holdownSign, OppositeStudPly, studMaterial, HoldownAssemblyStudType.Opposite, MinimumClearance);
                }
            }
        }

        private void ClearNonHoldowns()
        {
            // Walks backward so that, if RemoveEntity shrinks InternalEntities, no unvisited entry
            // shifts under the index.
            for (var index = InternalEntities.Count - 1; index >= 0; index--)
                if (!(InternalEntities[index] is IHoldownWoodWallMember))
                    RemoveEntity(InternalEntities[index]);
        }

        private int HoldownPlacementSign
        {
            get
            {
                // Dereferences the first holdown directly, so callers must make sure one exists.
                // FabricateStud and Extents both check before reaching here.
                var holdown = HoldownMembers.FirstOrDefault();
                // Location and direction are mapped back into plan-view coordinates before the
                // sign is taken, and ParentWall must be an IElevationViewCommonWall for the cast.
                var plwLocation = ((IElevationViewCommonWall)ParentWall).PlanViewTransformer.Reverse(holdown.Location).Point2D();
                var plwDirection = ((IElevationViewCommonWall)ParentWall).PlanViewTransformer.Reverse(holdown.Direction).Point2D();
                return plwLocation.Sign(plwDirection);
            }
        }

        /// <summary>
        /// The plan-view X coordinate of the first holdown, used as the starting edge for studs and
        /// for the holdown span.
        /// </summary>
        private float HoldownPlacementLocation => ((IElevationViewCommonWall)ParentWall).PlanViewTransformer.Reverse(HoldownMembers.FirstOrDefault().Location).X;

        /// <summary>
        /// Lays out ply studs side by side, moving outward by one material width each time. For
        /// example, with location 100, sign 1, clearance 0.5, width 1.5 and ply 2, the studs span
        /// 100.5–102 and 102–103.5. With sign -1 and no clearance, they span 100–98.5 and 98.5–97.
        /// </summary>
        private void PlaceStuds(float locationX, int sign, int ply, MaterialSelectionBase studMaterial, HoldownAssemblyStudType studType, float minimumClearance = 0f)
        {
            var materialType = MemberType.King;
            var xOffset = locationX + minimumClearance * sign;
            var studMaterialWidth = CommonWallUtilities.GetMaterialWidth(studMaterial.SelectedInstanceMaterial) * sign;
            var studEnd = xOffset + studMaterialWidth;
            for (var index = 0; index < ply; index++)
            {
                var member = CreateStud(studMaterial, ref xOffset, ref studEnd, materialType, true);
                // Studs that fail to be created get no map entry, but the offset still advances,
                // so later plies still land further out.
                if (member != Guid.Empty)
                {
                    _studTypeMap.Add(member, studType);
                }
                xOffset = studEnd;
                studEnd += studMaterialWidth;
            }
        }

        /// <summary>
        /// Samples the top and bottom of the available regions at both stud edges, so the member's
        /// end lines follow the region outline, and builds on the primary side given by
        /// BuildOnPrimary.
        /// </summary>
        private Guid CreateStud(MaterialSelectionBase studMaterial, ref float startLoc, ref float endLoc, MemberType memberToCreate, bool studOut)
        {
            var topOfStudAtStart = AvailableRegions.GetTopMostPoint(startLoc);
            var topOfStudAtEnd = AvailableRegions.GetTopMostPoint(endLoc);
            var bottomOfStudAtStart = AvailableRegions.GetBtmMostPoint(startLoc);
            var bottomOfStudAtEnd = AvailableRegions.GetBtmMostPoint(endLoc);
            var member = CreateStudMember(studMaterial, startLoc, endLoc, topOfStudAtStart, topOfStudAtEnd, bottomOfStudAtStart, bottomOfStudAtEnd,
                BuildOnPrimary, memberToCreate);

            return member;
        }

        private Guid CreateStudMember(MaterialSelectionBase studMaterial, float left, float right, FPoint beginingTopOfStud, FPoint endTopOfStud, FPoint beginingBottomOfStud, FPoint endBottomOfStud, bool isPrimary, MemberType memberType)
        {
            // Stays Guid.Empty when the stud lies outside the available regions or the factory
            // returns null.
            var member = Guid.Empty;

            // Compares the smaller end against the start and the larger end against the end, so a
            // stud built with a negative sign, whose left is larger than its right, is tested correctly.
            if (Math.Min(left, right).IsGreaterThanOrEqual(AvailableRegions.StartMostX) && Math.Max(left, right).IsLessThanOrEqual(AvailableRegions.EndMostX))
            {
                // Only attempt to create the member if it is contained by the available regions.

                WallMemberProperties wallStudProperties = WallMemberProperties.NewInstance(studMaterial, memberType, MemberReduction.None, isPrimary, OrientationModification.None, WallMemberProductionStyle.Default);

                float midPoint = (left + right) * 0.5f; // Can use midpoint here since this is a stud.
                // Top and bottom are taken at the midpoint to form the vertical axis segment, from
                // the bottom up to the top.
                float studTop = AvailableRegions.GetTopMostPoint(midPoint).Y;
                float studBottom = AvailableRegions.GetBtmMostPoint(midPoint).Y;

                LineSeg lineSeg = new LineSeg(new FPoint(midPoint, studBottom), new FPoint(midPoint, studTop));
                // The end lines run through the heights sampled at the left and right edges, so
                // the stud's top and bottom can follow a sloped outline.
                LineEq topOfMemberLineEquation = new LineEq(new FPoint(left, beginingTopOfStud.Y), new FPoint(right, endTopOfStud.Y));
                LineEq bottomOfMemberLineEquation = new LineEq(new FPoint(left, beginingBottomOfStud.Y), new FPoint(right, endBottomOfStud.Y));
                
                // Created on the centerline reference with no member reduction. It only becomes a
                // child, and returns its ID, if the factory produces an entity.
                var entity = WoodWallMemberFactory.NewIMemberInstance(this, lineSeg, CommonWallProperties.WallReferenceLine.Centerline, topOfMemberLineEquation, bottomOfMemberLineEquation, wallStudProperties);
                if (entity != null)
                {
                    AddEntity(entity);
                    member = entity.ID;
                }
            }

            return member;
        }

        /// <summary>
        /// ctor used for deserialization.
        /// </summary>
        /// <param name="info"></param>	
        /// <param name="context"></param>	
        private HoldownExternalComponent(SerializationInfo info, StreamingContext context) { SerializeHelper.DataIn(this, info, context); }        

        /// <summary>
        /// Gets the properties that describe this component and are reflected in the wood wall components UI.
        /// This should be the same for al members of this same component.
        /// </summary>
        public HoldownComponentProperties HoldownExternalComponentProperties => _holdownComponentProperties;

        /// <summary>
        /// Gets the studtype for the given ientity
        /// </summary>
        /// <param name="entity">the entity to get the type for</param>
        /// <returns>The stud type</returns>
        public HoldownAssemblyStudType GetHoldownAssemblyStudType(IEntity entity)
        {
            var id = entity.ID;

            // Only studs placed by PlaceStuds are in the map. Holdowns and any other children
            // report Member.
            if(_studTypeMap.ContainsKey(id))
            {
                return _studTypeMap[id];
            }

            return HoldownAssemblyStudType.Member;
        }

        /// <summary>
        /// Clean up the data read from previous. This will be relocated to read.
        /// </summary>
        public void CleanUpHoldownComponentData()
        {            
            // Acts only on the first holdown, and only if it is also an IHoldownEntity. With no
            // holdowns nothing changes.
            if (HoldownMembers.FirstOrDefault() is IHoldownWoodWallMember holdownMember)
            {
                if (holdownMember is IHoldownEntity holdownEntity)
                {
                    // Passed by ref, so the restore call may replace the stored component
                    // properties before the holdown's own properties are stored into them.
                    holdownEntity.Properties.RestoreComponentPropertiesDataFromPreviousVersion(ref _holdownComponentProperties);
                    if (holdownMember.Inverted)
                    {
                        // An inverted holdown supplies the top settings and a non-inverted one the
                        // bottom settings, matching how the display setter pushes them back.
                        _holdownComponentProperties.TopHoldownProperties = holdownEntity.Properties;
                    }
                    else
                    {
                        _holdownComponentProperties.BottomHoldownProperties = holdownEntity.Properties;
                    }
                }
            }
        }

        public void MirrorHoldowns()
        {
            // Each holdown mirrors itself. Generated studs are not moved here.
            foreach (var mirrorHoldown in HoldownMembers)
                mirrorHoldown.MirrorHoldown();
        }

        public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            // Distribution is delegated entirely to the wall-break distributor, and its result is
            // returned.
            return WoodWall.WoodWallBreakDistributor.DistributeComponentOnBreak(this, source, destination, breakData);
        }

        #region IOptionalEntity

        /// <summary>
        /// Option tracking values are only stored and returned here, with no checks.
        /// </summary>
        string _changedInOption;
        public string ChangedInOption
        {
            get { return _changedInOption; }
            set { _changedInOption = value; }
        }

        OptionChangeType _changeTypeInOption = OptionChangeType.Unchanged;
        public OptionChangeType ChangeTypeInOption
        {
            get { return _changeTypeInOption; }
            set { _changeTypeInOption = value; }
        }

        public IOptionModifyState GetEntityState()
        {
            // The state holds a single entry: a new HoldownComponentProperties built from the
            // current one, keyed by the HoldownComponentProperties modification ID.
            HoldownComponentOptionState memberState = new HoldownComponentOptionState(this);

            OptionModifyPropertyData propertyData = new OptionModifyPropertyData(
                (int)HoldownComponentOptionState.ModificationID.HoldownComponentProperties,
                new HoldownComponentProperties(_holdownComponentProperties));
            memberState.Add(propertyData);

            return memberState;
        }

        public void ApplyStateModifications(IOptionModifyState newState)
        {
            HoldownComponentOptionState memberState = newState as HoldownComponentOptionState;
            // A state of any other type is ignored with no change and no notification.
            if (memberState != null)
            {   // This shouldn't be null, but just in case, don't crash
                bool modificationsMade = false;

                OptionModifyPropertyData propertyData = memberState[(int)HoldownComponentOptionState.ModificationID.HoldownComponentProperties] as OptionModifyPropertyData;
                // If the entry is missing, nothing changes and the parent is not notified.
                if (propertyData != null)
                {
                    modificationsMade = true;
                    // Because of the as cast, the stored properties become null if
                    // UpdateProperties returns any other type.
                    _holdownComponentProperties = propertyData.UpdateProperties(_holdownComponentProperties) as HoldownComponentProperties;
                }

                if (modificationsMade)
                {
                    // Parent is dereferenced directly, so it must be set when a modification is
                    // applied.
                    Parent.EntityChanged(this, EntityChangeType.UPDATE);
                }
            }
        }
        #endregion IOptionalEntity
    }

    /// <summary>
    /// Option state for the holdown component. Its entries are keyed by ModificationID, which has a
    /// single value for the component properties.
    /// </summary>
    [Serializable]
    public class HoldownComponentOptionState : OptionModifyState
    {
        public enum ModificationID
        {
            HoldownComponentProperties,
        }

        protected HoldownComponentOptionState()
        {
        }

        public HoldownComponentOptionState(IOptionModify entity)
            : base(entity)
        {
        }

        /// <summary>
        /// All fields are written through SerializeHelper.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Runs the parameterless constructor first, then fills fields through SerializeHelper.
        /// </summary>
        protected HoldownComponentOptionState(SerializationInfo info, StreamingContext context)
            : this()
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Nothing needs restoring after deserialization, so this is empty.
        /// </summary>
        public virtual void OnDeserialization(object sender)
        {
        }
    }
}
