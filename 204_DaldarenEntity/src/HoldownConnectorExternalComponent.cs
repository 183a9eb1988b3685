/*
 * Manages a holdown connector assembly in a wood wall: a group of holdown members plus the studs
 * that are generated around them. Fabricate first removes every non-holdown entity, then rebuilds
 * adjacent and opposite studs from the first holdown's plan position and records each new stud's
 * ID and role in _studTypeMap. Extents and region getters measure the holdowns and wall members
 * the component holds. The component's properties move in three ways: through
 * ComponentDisplayProperties, which wraps them with the top and bottom holdown properties and,
 * when set, passes those down to each holdown; through GetEntityState and ApplyStateModifications
 * for options; and through the copy and serialization constructors.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.DesignInterface;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.SuiteHelpers;
using LormeNix.DisplayProperties;
using Daldaren.Shared;
using Daldaren.Commonwall.Utilities;

namespace Daldaren.Entity
{
    [Serializable]
    internal class HoldownConnectorExternalComponent : ExternalWoodWallComponent, IHoldownConnectorExternalComponent, IOptionModify
    {
        #region IHoldownConnectorExternalComponent

        /// <summary>
        /// The constructors build new property objects from their argument, but the
        /// display-property setter and ApplyStateModifications store the object they receive or
        /// produce directly.
        /// </summary>
        private HoldownConnectorComponentProperties _holdownConnectorComponentProperties;
        /// <summary>
        /// Each read filters InternalEntities into a new list, so loops over it are not affected
        /// when entities are added or removed during the loop.
        /// </summary>
        private List<IHoldownWoodWallMember> HoldownMembers => InternalEntities.OfType<IHoldownWoodWallMember>().ToList();

        /// <summary>
        /// Each read goes through ComponentDisplayProperties, which builds a new display object and
        /// searches for the top and bottom holdowns. The six-inch tolerance is used only when that
        /// object is not the holdown display type.
        /// </summary>
        public float MinimumClearance => (HoldownConnectorComponentDisplayProperties != null) ?
            HoldownConnectorComponentDisplayProperties.ContainedProperties.MinimumClearance :
            Units.TolSixInchToInternal;

        /// <summary>
        /// Defaults to true when no holdown display properties are available; PlaceOppositeStuds
        /// below follows the same rule.
        /// </summary>
        public bool PlaceAdjacentStuds => (HoldownConnectorComponentDisplayProperties == null) ||
                                          HoldownConnectorComponentDisplayProperties.ContainedProperties.PlaceAdjacentStuds;

        private DisplayHoldownConnectorComponentProperties HoldownConnectorComponentDisplayProperties =>
            ComponentDisplayProperties as DisplayHoldownConnectorComponentProperties;

        /// <summary>
        /// The ply count comes from the adjacent stud material selection itself, unlike
        /// OppositeStudPly, which has its own setting and falls back to 1.
        /// </summary>
        public int AdjacentStudPly => AdjacentStudMaterial.SelectedMaterialPly;
        public bool UseCustomAdjacentStudMaterial => _holdownConnectorComponentProperties.UseCustomAdjacentStudMaterial;

        /// <summary>
        /// The fallback creates a new wall-member material selection for the root organization on
        /// every read.
        /// </summary>
        public NonDesignMaterialSelection AdjacentStudMaterial => (HoldownConnectorComponentDisplayProperties != null) ?
            HoldownConnectorComponentDisplayProperties.ContainedProperties.AdjacentStudMaterial :
            NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, Facilities.RootOrganization.Id);

        public bool PlaceOppositeStuds => (HoldownConnectorComponentDisplayProperties == null) ||
                                          HoldownConnectorComponentDisplayProperties.ContainedProperties.PlaceOppositeStuds;

        public int OppositeStudPly =>
            (HoldownConnectorComponentDisplayProperties != null) ?
                HoldownConnectorComponentDisplayProperties.ContainedProperties.OppositeStudPly : 1;
        /// <summary>
        /// Maps the ID of each stud created by FabricateStud to its role, Adjacent or Opposite. It
        /// is cleared at the start of each fabrication, so it only describes the most recent set of
        /// studs.
        /// </summary>
        private Dictionary<Guid, HoldownAssemblyStudType> _studTypeMap = new Dictionary<Guid, HoldownAssemblyStudType>();

        internal HoldownConnectorExternalComponent
        (
            HoldownConnectorComponentProperties holdownConnectorComponentProperties,
            IEnumerable<IExternalWoodWallMember> entities
        )
            : base(ExternalWoodWallComponentType.HoldownConnectorAssembly, entities)
        {
            _holdownConnectorComponentProperties = new HoldownConnectorComponentProperties(holdownConnectorComponentProperties);
        }

        protected HoldownConnectorExternalComponent(HoldownConnectorExternalComponent toCopy)
            : base(toCopy)
        {
            // The dictionary is copied from the source component rather than shared, so
            // fabricating either component leaves the stud types of the other intact.
            _studTypeMap = new Dictionary<Guid, HoldownAssemblyStudType>(toCopy._studTypeMap);
            _holdownConnectorComponentProperties = new HoldownConnectorComponentProperties(toCopy._holdownConnectorComponentProperties);
        }

        /// Takes over the component properties and hands the top or bottom holdown properties
        /// to each holdown, depending on whether it is inverted.
        private void SetHoldownConnectorComponentDisplayProperties(DisplayPropertiesBase displayProperties)
        {
            var holdComponentsProps = displayProperties as DisplayHoldownConnectorComponentProperties;
            // Display properties of any other type are ignored, and the component and its holdowns
            // keep their current properties.
            if (holdComponentsProps != null)
            {
                _holdownConnectorComponentProperties = holdComponentsProps.ContainedProperties;
                foreach(var hold in HoldownMembers)
                {
                    if(hold.Inverted)
                    {
                        var displayHoldownProperties = new DisplayHoldownConnectorProperties(holdComponentsProps.TopHoldownProperties);
                        hold.SetDisplayProperties(displayHoldownProperties);
                    }
                    else
                    {
                        var displayHoldownProperties = new DisplayHoldownConnectorProperties(holdComponentsProps.BottomHoldownProperties);
                        hold.SetDisplayProperties(displayHoldownProperties);
                    }
                }
            }
        }

        private HoldownConnectorProperties GetTopOrBottomHoldownProperties(
            AssociatedHoldownConnectorPlate associatedHoldownConnectorPlate)
        {
            // BothTopAndBottom cannot be narrowed to one side, so no properties are returned for
            // it.
            if(associatedHoldownConnectorPlate == AssociatedHoldownConnectorPlate.BothTopAndBottom)
            {
                return null;
            }

            // TopPlate selects inverted holdowns, and any other value selects non-inverted ones.
            // For example, a component with only one non-inverted holdown yields null for TopPlate
            // and that holdown's properties for BottomPlate.
            var inverted = (associatedHoldownConnectorPlate == AssociatedHoldownConnectorPlate.TopPlate);
            var holdowns = new List<IHoldownConnector>();
            holdowns.AddRange(HoldownMembers.Filter<IHoldownConnector>(false).Where(h => h.Properties.Inverted == inverted).ToList());
            var holdown = holdowns.FirstOrDefault();
            return holdown?.Properties;
        }

        public override void Extents(out float start, out float end)
        {
           // Without a holdown member the extents collapse to 0..0. With one, the holdown span is
           // computed first and then widened to cover the wall members.
           if(Entities.Contains(typeof(IHoldownWoodWallMember), true))
            {
                GetHoldownExtents(out start, out end);
                GetMemberExtents(start, end, out start, out end);
            }
            else
            {
                start = 0;
                end = 0;
            }
        }

        /// <summary>
        /// Builds the span from the first holdown's X location toward the placement side, using the
        /// largest material depth among the holdowns. Example: sign -1, location 100 and depths 3
        /// and 3.5 give holdownWidth -3.5, so endHold is 100 and startHold is 96.5.
        /// </summary>
        private void GetHoldownExtents(out float start, out float end)
        {
            start = float.MaxValue;
            end = float.MinValue;
            var sign = HoldownPlacementSign;
            var location = HoldownPlacementLocation;

            var holdownWidth = 0.0f;
            foreach (IHoldownWoodWallMember hold in HoldownMembers)
            {
                var actualDepth = hold.HoldownMaterial.SelectedInstanceMaterial.ActualDepth * sign;
                // The depth already carries the sign, so magnitudes are compared to find the
                // deepest holdown on either side.
                if (Math.Abs(actualDepth) > Math.Abs(holdownWidth))
                {
                    holdownWidth = actualDepth;
                }
            }

            float startHold, endHold;
            if (sign > 0)
            {
                startHold = location;
                endHold = startHold + holdownWidth;
            }
            else
            {
                endHold = location;
                startHold = endHold + holdownWidth;
            }
            // start and end begin at float.MaxValue and float.MinValue, so the holdown span always
            // replaces them here.
            if (startHold.IsLessThan(start, Units.ToleranceDistance))
            {
                start = startHold;
            }

            if (endHold.IsGreaterThan(end, Units.ToleranceDistance))
            {
                end = endHold;
            }
        }

        /// <summary>
        /// Grows the given range to include the X extents of every IWallMember. A member edge
        /// replaces the current bound only when it lies beyond it by more than ToleranceDistance.
        /// </summary>
        private void GetMemberExtents(float oldStart, float oldEnd, out float start, out float end)
        {
            start = oldStart;
            end = oldEnd;
            foreach (var entity in Entities.Filter(true, typeof(IWallMember)))
            {
                float entityStart, entityEnd;
                ((IWallMember)entity).XExtents(out entityStart, out entityEnd);
                if (entityStart.IsLessThan(start, Units.ToleranceDistance))
                {
                    start = entityStart;
                }
                if (entityEnd.IsGreaterThan(end, Units.ToleranceDistance))
                {
                    end = entityEnd;
                }
            }
        }

        public override Region2DCollection InterferenceDetectionRegions
        {
            get
            {
                // The regions are built only when the field is null, and a non-null value is
                // returned as is on later reads.
                if (interferenceDetectionRegions == null)
                {
                    interferenceDetectionRegions = new Region2DCollection();
                    foreach (var member in Entities.Filter<IWoodWallInterferenceMember>(false))
                        interferenceDetectionRegions.Add(member.GetInterferenceRegions());
                }
                return interferenceDetectionRegions;
            }
        }

        public override Region2DCollection ExternalMemberRegions
        {
            get
            {
                // Rebuilt on every read. The foreach casts each external member to
                // IHoldownWoodWallMember, so a member of any other type throws
                // InvalidCastException.
                var col = new Region2DCollection();
                foreach (IHoldownWoodWallMember member in this.ExternalWoodWallMembers)
                {
                    col.Add(new Region2DCollection(member.HoldownRegionPolygon));
                }

                return col;
            }
        }
        #endregion IHoldownConnectorExternalComponent

        #region IExternalWoodWallComponent
        public override string EntityName => Strings.Text(Strings.ID.HoldownConnector);

        public override DisplayPropertiesBase ComponentDisplayProperties
        {
            get
            {
                // A new display object is built on every read, with OnInput false and the top and
                // bottom holdown properties looked up again; either can be null.
                var holdownTopProps = GetTopOrBottomHoldownProperties(AssociatedHoldownConnectorPlate.TopPlate);
                var holdownBottomProps = GetTopOrBottomHoldownProperties(AssociatedHoldownConnectorPlate.BottomPlate);
                return new DisplayHoldownConnectorComponentProperties
                           (
                               _holdownConnectorComponentProperties, false
                           )
                {
                    OnInput = false,
                    BottomHoldownProperties = holdownBottomProps,
                    TopHoldownProperties = holdownTopProps
                };
            }
            set { SetHoldownConnectorComponentDisplayProperties(value); }
        }

        public override void Fabricate()
        {
            FabricateStud();
        }

        public override IEntity CreateCopy()
        {
            return new HoldownConnectorExternalComponent(this);
        }

        public override IModify Copy()
        {
            return CreateCopy() as IModify;
        }

        /// <summary>
        /// Ignores viewType and uses the first holdown's mask; First throws
        /// InvalidOperationException when the component holds no holdown.
        /// </summary>
        public override Mask GetMemberSwitchMask(ViewType viewType)
        {
            return HoldownMembers.First().SwitchMask;
        }

        /// <summary>
        /// Moves the holdowns and every CommonWallMember entity by the same distance, then clears
        /// UserModified.
        /// </summary>
        public override void ShiftExternalMembersHorizontally(float distance)
        {
            foreach(var member in HoldownMembers)
            {
                member.ShiftHorizontally(distance);
            }
            foreach (var entity in this.GetAllEntitiesOfType(typeof(CommonWallMember), false))
            {
                ((CommonWallMember)entity).ShiftHorizontally(distance);
            }

            UserModified = false;
        }
        #endregion IExternalWoodWallComponent


        #region IOptionModify

        public override bool Optionable => true;
        #endregion

        #region ISelectable

        /// <summary>
        /// Creates new preferences on each read, so selecting a child member selects this component
        /// instead, including in context selection.
        /// </summary>
        public SelectionPreferences ChildPreferences => new SelectionPreferences
        {
            SelectParent = true,
            ContextSelectParent = true,
        };
        public bool SelectParent => true;
        #endregion

        #region private functions

        /// creates the Studs for the assembly.
        private void FabricateStud()
        {
            // Does nothing when there is no holdown, so existing studs and the stud map are kept.
            if (HoldownMembers.Count > 0)
            {
                ClearNonHoldowns();
                _studTypeMap.Clear();

                // Adjacent studs go on the side opposite the sign, and opposite studs go on the
                // sign's side after the minimum clearance; both use the same material. Example:
                // location 50, sign +1, stud width 1.5, adjacent ply 2 and clearance 6 give
                // adjacent studs 50→48.5 and 48.5→47, and one opposite stud 56→57.5.
                var sign = HoldownPlacementSign;
                var location = HoldownPlacementLocation;
                // The custom adjacent material is used only when the flag is set; otherwise the
                // wall's stud material is used.
                var defaultAdjacentStudMaterial = this._holdownConnectorComponentProperties.UseCustomAdjacentStudMaterial ?
                    this.AdjacentStudMaterial : this._holdownConnectorComponentProperties.WallStudMaterial;
                if (PlaceAdjacentStuds)
                {
                    PlaceStuds(location, -sign, AdjacentStudPly, defaultAdjacentStudMaterial, HoldownAssemblyStudType.Adjacent);
                }

                if (PlaceOppositeStuds)
                {
                    PlaceStuds(location, sign, OppositeStudPly, defaultAdjacentStudMaterial, HoldownAssemblyStudType.Opposite,
                        MinimumClearance);
                }
            }
        }

        private void ClearNonHoldowns()
        {
            // Walks backward, so if RemoveEntity shrinks the list, the indices still to be visited
            // stay valid.
            for(var i = InternalEntities.Count - 1; i >= 0; i--)
            {
                if(InternalEntities[i] is IHoldownWoodWallMember == false)
                {
                    RemoveEntity(InternalEntities[i]);
                }
            }
        }

        /// <summary>
        /// Maps the first holdown's location and direction back out of the plan-view transform and
        /// compares them to choose the side. It needs at least one holdown and a ParentWall.
        /// </summary>
        private int HoldownPlacementSign
        {
            get
            {
                var holdownMember = HoldownMembers.FirstOrDefault();
                var ph = holdownMember.Location;
                var planPt = ParentWall.PlanViewTransformer.Reverse(ph).Point2D();

                var p = holdownMember.Direction;
                var direction = ParentWall.PlanViewTransformer.Reverse(p);
                var planPt2 = direction.Point2D();
                return planPt.Sign(planPt2);
            }
        }

        /// <summary>
        /// The X coordinate of the first holdown's location after reversing the plan-view
        /// transform; stud and extent placement start from this position.
        /// </summary>
        private float HoldownPlacementLocation => ParentWall.PlanViewTransformer.Reverse(HoldownMembers.FirstOrDefault().Location).X;

        /// Places ply studs side by side, starting at the given location plus the clearance in the direction of sign.
        private void PlaceStuds(float locationX, int sign, int ply, MaterialSelectionBase studMaterial, HoldownAssemblyStudType studType, float minimumClearance = 0.0f)
        {
            var memberType = MemberType.Stud;
            // width is signed, so each following stud starts where the previous one ended and
            // moves in the sign's direction.
            var placeAtX = locationX + (minimumClearance * sign);
            var width = studMaterial.SelectedInstanceMaterial.GetMaterialWidth() * sign;
            var endLoc = placeAtX + width;
            for (var i = 0; i < ply; i++)
            {
                var id = CreateStud(studMaterial, ref placeAtX, ref endLoc, memberType, true);
                // A stud that falls outside the available region returns Guid.Empty and is not
                // recorded, but the position still advances for the next ply.
                if (id != Guid.Empty)
                {
                    _studTypeMap.Add(id, studType);
                }
                placeAtX = endLoc;
                endLoc = endLoc + width;
            }
        }

        /// <summary>
        /// Samples the top-most and bottom-most points at both stud edges so the stud can follow
        /// sloped plates. The ref parameters are passed on unchanged.
        /// </summary>
        private Guid CreateStud(MaterialSelectionBase studMaterial, ref float startLoc, ref float endLoc, MemberType memberToCreate, bool studOut)
        {
            var tsp = AvailableRegions.GetTopMostPoint(startLoc);
                var aep1 = AvailableRegions.GetTopMostPoint(endLoc);

            var btG = AvailableRegions.GetBtmMostPoint(startLoc);
                var aep2 = AvailableRegions.GetBtmMostPoint(endLoc);

            return CreateStudMember(studMaterial, startLoc, endLoc, tsp, aep1, btG, aep2, BuildOnPrimary, memberToCreate);
        }


        private Guid CreateStudMember(MaterialSelectionBase studMaterial, float left, float right, FPoint beginingTopOfStud, FPoint endTopOfStud,FPoint beginingBottomOfStud, FPoint endBottomOfStud, bool isPrimary, MemberType memberType)
        {
            /// if this member should be created within the AR
            var wallMemberId = Guid.Empty;
            // Min and Max make the check work for studs laid in either direction. Both edges must
            // lie within StartMostX..EndMostX, within tolerance, or nothing is created.
            if ((Math.Min(left, right).IsGreaterThanOrEqual(AvailableRegions.StartMostX, Units.ToleranceDistance) == true) &&
                (Math.Max(left, right).IsLessThanOrEqual(AvailableRegions.EndMostX, Units.ToleranceDistance) == true))
            {
                var wallMemberProps = Daldaren.Shared.DisplayProperties.WallMemberProperties.NewInstance(studMaterial, memberType,
                    MemberReduction.StraightCut, isPrimary, OrientationModification.None,WallMemberProductionStyle.Standard);

                // The member's centre line is vertical at the stud's midpoint and runs from the
                // region's bottom to its top at that X.
                var centerOfBreakLocation = (left + right) * 0.5f;

                var startLocationTopY = AvailableRegions.GetTopMostPoint(centerOfBreakLocation).Y;
                var startLocationBtmY = AvailableRegions.GetBtmMostPoint(centerOfBreakLocation).Y;
                var lineSeg = new LineSeg(new FPoint(centerOfBreakLocation, startLocationBtmY),
                                          new FPoint(centerOfBreakLocation, startLocationTopY));
                // The top and bottom lines pass through the sampled edge heights, so a sloped
                // plate gives a sloped stud end.
                var line = new LineEq(new FPoint(left, beginingTopOfStud.Y), new FPoint(right, endTopOfStud.Y));
                var bottomLine = new LineEq(new FPoint(left, beginingBottomOfStud.Y), new FPoint(right, endBottomOfStud.Y));
                var member = WoodWallMemberFactory.NewIMemberInstance(this, lineSeg, Daldaren.Shared.DisplayProperties.CommonWallProperties.WallReferenceLine.Center, line, bottomLine, wallMemberProps);

                if (member != null)
                {
                    AddEntity(member);
                    wallMemberId = member.ID;
                }
            }
            // Guid.Empty means no stud was added, either because it lay outside the region or
            // because the factory returned null.
            return wallMemberId;
        }
        #endregion private functions

        #region serialization constructors

        private HoldownConnectorExternalComponent(SerializationInfo info, StreamingContext context) => SerializeHelper.DataIn(this, info, context);

        #endregion serialization constructors
        #region IHoldownConnectorExternalComponent
        public HoldownConnectorComponentProperties HoldownConnectorExternalComponentProperties => _holdownConnectorComponentProperties;
        #endregion

        #region IHoldownConnectorExternalComponent

        /// Returns the stud type of an entity that is managed by this object.
        public HoldownAssemblyStudType GetHoldownAssemblyStudType(IEntity entity)
        {
            var id = entity.ID;
            if(_studTypeMap.ContainsKey(id))
            {
                return _studTypeMap[id];
            }
            else
            {
                return HoldownAssemblyStudType.None;
            }
        }

        public void CleanUpHoldownComponentData()
        {
        }

        /// mirrors all of the holdowns in this component.
        public void MirrorHoldowns()
        {
            // Only the holdown members are mirrored; the generated studs are not changed here.
            foreach(var hold in HoldownMembers)
            {
                hold.MirrorHoldown();
            }
        }

        #endregion


        public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            return WoodWall.WoodWallBreakDistributor.DistributeComponentOnBreak(this, source, destination, breakData);
        }

        public string ChangedInOption
        {
            get => _changedInOption;
            set => _changedInOption = value;
        }
        private string _changedInOption;

        public OptionChangeType ChangeTypeInOption
        {
            get => _changeTypeInOption;
            set => _changeTypeInOption = value;
        }
        private OptionChangeType _changeTypeInOption;

        public IOptionModifyState GetEntityState()
        {
            // The snapshot stores a new properties object built from the current ones, under the
            // HoldownComponentProperties key cast to int.
            var optionState = new HoldownComponentOptionState(this);

            optionState.Add(new OptionModifyPropertyData(
                (int)HoldownComponentOptionState.ModificationID.HoldownComponentProperties,
                new HoldownConnectorComponentProperties(_holdownConnectorComponentProperties)));

            return optionState;
        }

        public void ApplyStateModifications(IOptionModifyState newState)
        {
            // Any other state type is ignored. When the property entry is present, the properties
            // are replaced with the updated result and the parent is notified of a property
            // change.
            if (newState is HoldownComponentOptionState state)
            {
                var propertyData = state[(int)HoldownComponentOptionState.ModificationID.HoldownComponentProperties] as OptionModifyPropertyData;
                var updated = propertyData != null;

                if (propertyData != null)
                    _holdownConnectorComponentProperties = propertyData.UpdateProperties(_holdownConnectorComponentProperties) as HoldownConnectorComponentProperties;

                if (updated)
                    Parent.EntityChanged(this,
                       EntityChangeType.Properties
                       );
            }
        }
    }
}
