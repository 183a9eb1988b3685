/*
 * Resolves one elevation interference between two wall entities by applying a configured
 * resolution rule to one of them. The constructor stores the occurrence and, when either side is
 * an ExternalInterferenceMember, fixes the target, other entity and their types at once; for other
 * pairs entityType1 and entityType2 are only filled by CalculateEntityTypes or by a successful
 * generic match inside ComponentsMatch. ApplyMethod then chooses the target, may widen members to
 * their opening or beam pocket component, works out where the target sits relative to the other
 * entity, and dispatches to a rule that thins, swaps material, splits plates, deletes, moves,
 * mirrors or rebuilds. Rules that change the model mark the component resolved and replace
 * InterferenceOccurence with a recalculated occurrence. The overlap left afterwards decides the
 * return value. The type fields, overlap and targetPosition are shared state that these steps read
 * and overwrite in sequence.
 */
using System;
using System.Drawing;
using LormeNix.Settings;
using Daldaren.Entity;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using Region2D = Daldaren.Woodwall.Utilities.Region2D;

namespace Daldaren.Shared.DisplayProperties
{
    using Configuration = LormeNix.Settings.Configuration;
    // this is purely a helper class - it is not persistable in its own right...
    // it is a transient object created by the interference resolver just to
    // provide an approach to resolving a particular interference occurrence
	//
    internal class AutoInterference
    {
        /// <summary>
        /// Wall used for left/right comparisons through IsLeftOf, for the StartMostX and EndMostX
        /// limits that moves must stay within, and for reaching the containing job's settings and
        /// libraries. ApplyMethod takes a parameter with the same name, but every rule method reads
        /// this field as set by the constructor.
        /// </summary>
        public IWoodWall iWoodWall;

        /// <summary>
        /// Occurrence being resolved. Each rule that changes geometry replaces it with a freshly
        /// calculated occurrence. It becomes null when nothing interferes any more, when an emptied
        /// component is deleted, or when the new occurrence no longer matches the definition;
        /// CalculateOverlap then yields zero.
        /// </summary>
        private ElevationInterferenceOccurrence _interferenceOccurence;
        public ElevationInterferenceOccurrence InterferenceOccurence
        {
            get   
            { 
                return _interferenceOccurence; 
            }        
            set 
            { 
                _interferenceOccurence = value;
            }        
        }
        /// <summary>
        /// Classification of Entity1 and Entity2 of the occurrence, from ComponentType or from the
        /// external member. CheckForGenericMatch can overwrite one or both with BeamPocket or
        /// Opening. CalculateTarget and CalculateTypes read them afterwards.
        /// </summary>
        public AutoInterferenceComponentType entityType1;
        public AutoInterferenceComponentType entityType2;

        /// <summary>
        /// Entity the chosen rule changes, with otherEntity as the one it is resolved against. For
        /// internal interferences both are picked by CalculateTarget. MakeGeneric may then replace
        /// either with its parent component.
        /// </summary>
        public IEntity targetEntity;
        private IEntity otherEntity;

        // these types are also set to the wood wall component type for entities 
        // that are members of a common wall component...
        public AutoInterferenceComponentType targetType;
        public AutoInterferenceComponentType otherType;

        /// <summary>
        /// Where the target lies relative to the other entity: Left or Right for vertical
        /// definitions, Below or Above otherwise. It decides which side stays fixed when thinning
        /// and the sign of every move.
        /// </summary>
        public ComponentPosition targetPosition;
        /// <summary>
        /// Overlap depth used by the thinning, material and move rules. CalculateOverlap sets it to
        /// the smaller side of the occurrence's extents. MoveComponent and
        /// MoveComponentRelativeToMember overwrite it from component extents when the target lies
        /// left or right.
        /// </summary>
        public float overlap;
        /// <summary>
        /// Set to true by MarkComponentAsResolved whenever a rule changes the model; nothing in
        /// this class resets it.
        /// </summary>
        public bool wasComponentModified;
        //---------------------------------------------------------------
        // construction and initialization
        //
        // obviously the interference supplied has to exist...
        //
        public AutoInterference(ElevationInterferenceOccurrence anIinterferenceOccurence, IWoodWall anIWoodWall)
        {
            // Assigned through the property so that IsExternalInterference, called next, sees the
            // occurrence. For internal interferences the type fields keep their default values
            // here.
            InterferenceOccurence = anIinterferenceOccurence;
            iWoodWall = anIWoodWall;

            if( IsExternalInterference() )
            {
                InitializeDataForExternalInterference();
            }
        }
        /// <summary>
        /// designed to initialize only the necessary items for an external Interference
        /// </summary>
        private void InitializeDataForExternalInterference()
        {
            // The external side always becomes otherEntity and keeps the type the external member
            // reports, so the wall entity on the other side is the target. The else branch is the
            // mirror image for an external Entity2. If neither side is external, no field is set,
            // but the constructor only calls this when one side is.
            ExternalInterferenceMember extIntMemberEntity1 = this.InterferenceOccurence.Entity1 as ExternalInterferenceMember;
            if (extIntMemberEntity1 != null)
            {
                otherEntity = this.InterferenceOccurence.Entity1;
                entityType1 = extIntMemberEntity1.AutoInterferenceCompType; 
                otherType           = entityType1;

                targetEntity = this.InterferenceOccurence.Entity2;
                // A wall entity that ComponentType cannot classify falls back to its parent's
                // kind. For example, a member that sits directly under an OpeningAssembly and gets
                // Undefined becomes Opening.
                entityType2 = ComponentType(this.InterferenceOccurence.Entity2);
                if(entityType2 == AutoInterferenceComponentType.Undefined)
                {
                    entityType2 = CheckForGenericTypeParent(this.InterferenceOccurence.Entity2);
                }
                targetType = entityType2;
            }
            else
            {
                ExternalInterferenceMember extIntMemberEntity2 = this.InterferenceOccurence.Entity2 as ExternalInterferenceMember;
                if (extIntMemberEntity2 != null)
                {
                    otherEntity = this.InterferenceOccurence.Entity2;
                    entityType2 = extIntMemberEntity2.AutoInterferenceCompType; 
                    otherType           = entityType2;

                    targetEntity = this.InterferenceOccurence.Entity1;
                    entityType1 = ComponentType(this.InterferenceOccurence.Entity1);
                    if (entityType1 == AutoInterferenceComponentType.Undefined)
                    {
                        entityType1 = CheckForGenericTypeParent(this.InterferenceOccurence.Entity1);
                    }
                    targetType = entityType1;
                }
            }
        }

        /// <summary>
        /// Looks only at the entity's direct Parent, not at ParentComponent. It returns Undefined
        /// for any parent that is not an opening or a beam pocket.
        /// </summary>
        private AutoInterferenceComponentType CheckForGenericTypeParent(IEntity entity)
        {
            if (entity.Parent is OpeningAssembly)
            {
                return AutoInterferenceComponentType.Opening;
            }
            else if (entity.Parent is BeamPocket)
            {
                return AutoInterferenceComponentType.BeamPocket;
            }

            return AutoInterferenceComponentType.Undefined;
        }
        //---------------------------------------------------------------
        // module local methods
        //
        private static AutoInterferenceComponentType JunctionType(Junction junction)
        {
            AutoInterferenceComponentType componentType = AutoInterferenceComponentType.GenericJunction;
            if (junction.Template != null && junction.Template.JunctionProperties != null)
            {
                componentType = junction.Template.JunctionProperties.AutoInterferenceCompType;
            }
            return componentType;
        }
        
        /// <summary>
        /// Maps an entity to the type used by resolution definitions. A member's MemberType is
        /// checked first, and for jamb and header stud types its parent component refines the
        /// result. For example, a StudJamb under EndStuds or StartStuds gives EndStud, and a
        /// StudJamb under a Junction gives the junction template's type. Unlisted member types give
        /// Undefined, and so do combinations that no branch covers, such as a HeaderJackStudOut
        /// outside any opening or beam pocket.
        /// </summary>
        private static AutoInterferenceComponentType ComponentType(IEntity entity)
        {
            AutoInterferenceComponentType componentType = AutoInterferenceComponentType.Undefined;
            if (entity is WoodWallMember)
            {
                WoodWallMember member = entity as WoodWallMember;
                switch (member.Type)
                {
                    case MemberType.HeaderJackStudOut :
                        if (member.ParentComponent is OpeningAssembly)
                        {
                            componentType = AutoInterferenceComponentType.OpeningJack;
                        }
                        else if (member.ParentComponent is BeamPocket)
                        {
                            componentType = AutoInterferenceComponentType.BeamPocketJack;
                        }
                        break;
                    case MemberType.HeaderKingStudOut :
                        if (member.ParentComponent is OpeningAssembly)
                        {
                            componentType = AutoInterferenceComponentType.OpeningKing;
                        }
                        else if (member.ParentComponent is BeamPocket)
                        {
                            componentType = AutoInterferenceComponentType.BeamPocketKing;
                        }
                        break;
                    case MemberType.Header :
                        componentType = AutoInterferenceComponentType.Header;
                        break;
                    // The parent tests run in order and the first that holds wins. A strip-bracing
                    // member only counts as StripBracingVerticalEndStud when it is vertical;
                    // otherwise it falls through to the gang box test and then stays Undefined.
                    case MemberType.StudJamb  :
                    case MemberType.StudJambOut :
                        if (member.ParentComponent is PitchBreak)
                        {
                            componentType = AutoInterferenceComponentType.PitchBreak;
                        }
                        else if (member.ParentComponent is EndStuds || member.ParentComponent is StartStuds)
                        {
                            componentType = AutoInterferenceComponentType.EndStud;
                        }
                        else if (member.ParentComponent is CriticalStuds)
                        {
                            componentType = AutoInterferenceComponentType.CriticalStud;
                        }
                        else if (member.ParentComponent is Junction)
                        {
                            componentType = JunctionType((member.ParentComponent as Junction));
                        }
                        else if (member.ParentComponent is CommonStuds)
                        {
                            componentType = AutoInterferenceComponentType.CommonStud;
                        }
                        else if (member.ParentComponent is StripBracingComponent
                                 && member.IsVertical)
                        {
                            componentType = AutoInterferenceComponentType.StripBracingVerticalEndStud;
                        }
                        else if (member.ParentComponent is GangBoxComponent)
                        {
                            componentType = AutoInterferenceComponentType.Gangbox;
                        }
                        break;
                    // Plain studs are classed as CriticalStud whatever their parent, unlike jambs,
                    // whose parent decides.
                    case MemberType.Stud :
                    case MemberType.StudOut :
                        componentType = AutoInterferenceComponentType.CriticalStud;
                        break;
                    case MemberType.BottomPlate2x :
                    case MemberType.BottomPlate3x :
                    case MemberType.BottomPlate4x :
                    case MemberType.BottomPlate3xPlus :
                        componentType = AutoInterferenceComponentType.BottomPlate;
                        break;
                    case MemberType.Miscellaneous :
                        componentType = AutoInterferenceComponentType.PortalFrame;
                        break;
                    // Tests the direct Parent rather than ParentComponent. A girder post anywhere
                    // else stays Undefined.
                    case MemberType.HeaderGirderPost :
                        if (member.Parent is WoodWallHeader)
                        {
                            componentType = AutoInterferenceComponentType.PortalFrame;
                        }
                        break;
                    case MemberType.TrimerJackFlush :
                    case MemberType.TrimerKingFlush :
                    case MemberType.TrimerHeaderFlush :
                        if (member.ParentComponent is Junction)
                        {
                            componentType = JunctionType((member.ParentComponent as Junction));
                        }
                        break;
                    case MemberType.CommonStud:
                    case MemberType.CommonStudOut:
                    case MemberType.CommonStudJackLower :
                        componentType = AutoInterferenceComponentType.CommonStudMember;
                        break;
                    case MemberType.Usp :
                        componentType = AutoInterferenceComponentType.Usp;
                        break;
                    default: break;
                }
            }
            else if (entity is WoodWallComponentEntity)
            {
                // Among whole components only openings and beam pockets are classified; any other
                // component is Undefined.
                WoodWallComponentEntity component = entity as WoodWallComponentEntity;
                if (component is OpeningAssembly)
                {
                    componentType = AutoInterferenceComponentType.Opening;
                }
                else if (component is BeamPocket)
                {
                    componentType = AutoInterferenceComponentType.BeamPocket;
                }
            }
            else
            {
                // Anything that is neither a member nor a component reports its own type when it
                // is an external surrogate, and otherwise stays Undefined.
                ExternalInterferenceMember extIntSurrogate = entity as ExternalInterferenceMember;
                if (extIntSurrogate != null)
                {
                    componentType = extIntSurrogate.AutoInterferenceCompType;
                }
            }
            return componentType;
        }
        /// <summary>
        /// The type match is symmetric, so a definition for A=Header, B=CommonStud also matches the
        /// pair (CommonStud, Header). A matched junction side is then filtered by the definition's
        /// Corner/Tee setting against the nearest IJunction that FindParent returns. Passing a null
        /// entity gives a null junction, which skips that side's filter.
        /// </summary>
        private static bool SimpleComponentMatch(AutoInterferenceDefinition defn, AutoInterferenceComponentType componentType1, IEntity comp1, AutoInterferenceComponentType componentType2, IEntity comp2)
        {
            bool match = (defn.ComponentA == componentType1 && defn.ComponentB == componentType2) ||
                         (defn.ComponentA == componentType2 && defn.ComponentB == componentType1);
            if(match)
            {
                IJunction junction1 = comp1 == null ? null : comp1.FindParent<IJunction>();
                IJunction junction2 = comp2 == null ? null : comp2.FindParent<IJunction>();
                // Each definition side is paired with the entity whose type it equals. When both
                // types are equal, side A goes with entity 1 and side B with entity 2.
                IJunction junctionA = defn.ComponentA == componentType1 ? junction1 : junction2;
                IJunction junctionB = defn.ComponentB == componentType2 ? junction2 : junction1;
                // With Corner required, a tee junction fails the match; with Tee required, a
                // corner junction fails; Both accepts either.
                if(AutoInterferenceDefinition.IsJunction(defn.ComponentA) && junctionA != null && defn.ComponentAJunction != JunctionTypeToApplyTo.Both)
                {
                    if(defn.ComponentAJunction == JunctionTypeToApplyTo.Corner && !junctionA.IsCornerType)
                    {
                        match = false;
                    }
                    else if(defn.ComponentAJunction == JunctionTypeToApplyTo.Tee && junctionA.IsCornerType)
                    {
                        match = false;
                    }
                }
                if(AutoInterferenceDefinition.IsJunction(defn.ComponentB) && junctionB != null && defn.ComponentBJunction != JunctionTypeToApplyTo.Both)
                {
                    if(defn.ComponentBJunction == JunctionTypeToApplyTo.Corner && !junctionB.IsCornerType)
                    {
                        match = false;
                    }
                    else if(defn.ComponentBJunction == JunctionTypeToApplyTo.Tee && junctionB.IsCornerType)
                    {
                        match = false;
                    }
                }
            }
            return match;
        }
        /// <summary>
        /// Tries the generic type in place of Entity1's type, then in place of Entity2's, then on
        /// both sides, and the first success wins. The generic side passes a null entity, so its
        /// junction filter is skipped. A success overwrites the matching type field(s), which
        /// steers later target selection.
        /// </summary>
        private bool CheckForGenericMatch(AutoInterferenceDefinition defn, AutoInterferenceComponentType genericType)
        {
            if (SimpleComponentMatch(defn, genericType, null, entityType2, InterferenceOccurence.Entity2))
            {
                entityType1 = genericType;
                return true;
            }
            else if (SimpleComponentMatch(defn, entityType1, InterferenceOccurence.Entity1, genericType, null))
            {
                entityType2 = genericType;
                return true;
            }
            else if (SimpleComponentMatch(defn, genericType, null, genericType, null))
            {
                entityType1 = genericType;
                entityType2 = genericType;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Centre of the bounding region when one exists. Otherwise the x is the midpoint of the
        /// component's extents and the y is half the wall's TopHeight minus BottomHeight; for a
        /// wall from 0 to 2400 that is 1200. With neither source the result is the (MaxValue,
        /// MaxValue) point.
        /// </summary>
        private static FPoint CentreLocationComponent(WoodWallComponentEntity component)
        {
            FPoint location = new FPoint(float.MaxValue, float.MaxValue);
            if (component.Regions != null && (component.Regions.BoundingRegion != null))
            {
                Region2D region = component.Regions.BoundingRegion;
                location = new FPoint((region.XStart + region.XEnd) / 2.0f, (region.YBtm + region.YTop) / 2.0f);
            }
            else if (component.ParentWall != null)
            {
                float y = (component.ParentWall.TopHeight - component.ParentWall.BottomHeight) / 2.0f;
                float x0,x1;
                component.Extents(out x0, out x1);
                location = new FPoint((x0 + x1)/2.0f, y);
            }
            return location;
        }
        /// <summary>
        /// Members use their polygon centre and components go through CentreLocationComponent. Any
        /// other entity gets (MaxValue, MaxValue), whose Y is never below a real centre, so in Y
        /// comparisons such an entity is never the lower one.
        /// </summary>
        private static FPoint CentreLocation(IEntity entity)
        {
            FPoint location = new FPoint(float.MaxValue, float.MaxValue);
            if (entity is WoodWallMember)
            {
                location = (entity as WoodWallMember).Poly.Centre();
            }
            else if (entity is WoodWallComponentEntity)
            {
                location = CentreLocationComponent(entity as WoodWallComponentEntity);
            }
            return location;
        }
        /// <summary>
        /// Any two junction types are treated as compatible. A definition written for one junction
        /// kind therefore still orders a pair whose junction has a different configured type.
        /// </summary>
        private static bool IsDefinitionTypeCompatibleWithComponentType(AutoInterferenceComponentType definitionType, AutoInterferenceComponentType componentType)
        {
            if ((AutoInterferenceDefinition.IsJunction(definitionType)) &&
                 AutoInterferenceDefinition.IsJunction(componentType))
            {
                return true;
            }
            return definitionType == componentType;
        }
        /// <summary>
        /// External interferences keep the target chosen in the constructor. Otherwise a first and
        /// second entity are picked. Equal types are ordered by position: the left one first for
        /// vertical types, the lower one first for the rest. Different types are ordered so that
        /// the first is compatible with ComponentA. For example, with A=Header, B=CommonStud,
        /// Entity1 a common stud and Entity2 a header, the third branch makes Entity2 first.
        /// ApplyTo First makes the first the target; any other ApplyTo value swaps them.
        /// </summary>
        private bool CalculateTarget(AutoInterferenceDefinition defn, AutoInterferenceMethod method)
        {
            if (IsExternalInterference())
                return true;

            IEntity tempTarget;
            IEntity tempOther;

            if(entityType1 == entityType2)
            {
                FPoint point1 = CentreLocation(InterferenceOccurence.Entity1);
                FPoint point2 = CentreLocation(InterferenceOccurence.Entity2);
                if(AutoInterferenceUtilities.IsVertical(entityType1))
                {
                    if(iWoodWall.IsLeftOf(point1.X, point2.X))
                    {
                        tempTarget = InterferenceOccurence.Entity1;
                        tempOther = InterferenceOccurence.Entity2;
                    }
                    else
                    {
                        tempTarget = InterferenceOccurence.Entity2;
                        tempOther = InterferenceOccurence.Entity1;
                    }
                }
                else
                {
                    if(point1.Y < point2.Y)
                    {
                        tempTarget = InterferenceOccurence.Entity1;
                        tempOther = InterferenceOccurence.Entity2;
                    }
                    else
                    {
                        tempTarget = InterferenceOccurence.Entity2;
                        tempOther = InterferenceOccurence.Entity1;
                    }
                }
            }
            else if (IsDefinitionTypeCompatibleWithComponentType(defn.ComponentA, entityType1) &&
                     IsDefinitionTypeCompatibleWithComponentType(defn.ComponentB, entityType2))
            {
                tempTarget = InterferenceOccurence.Entity1;
                tempOther = InterferenceOccurence.Entity2;
            }
            else if (IsDefinitionTypeCompatibleWithComponentType(defn.ComponentA, entityType2) &&
                     IsDefinitionTypeCompatibleWithComponentType(defn.ComponentB, entityType1))
            {
                tempTarget = InterferenceOccurence.Entity2;
                tempOther = InterferenceOccurence.Entity1;
            }
            else
            {
                // No ordering fits the definition; ApplyMethod then returns true without applying
                // any rule.
                return false;   // fail
            }
            if (method.ApplyTo == ApplyToType.First)
            {
                targetEntity = tempTarget;
                otherEntity = tempOther;
            }
            else
            {
                targetEntity = tempOther;
                otherEntity = tempTarget;
            }
            return true;
        }
        /// <summary>
        /// Copies entityType1 and entityType2 into targetType and otherType according to which side
        /// the target came from. When the target is a component and Entity1 is a member, the target
        /// counts as Entity1's side if it is that member's parent component; in every other
        /// unmatched case Entity2's types go to the target.
        /// </summary>
        private void CalculateTypes()
        {
            if (IsExternalInterference())
                return;

            bool useEnt1 = (targetEntity == InterferenceOccurence.Entity1);
            if( targetEntity is IWoodWallComponent && InterferenceOccurence.Entity1 is IWoodWallMember )
            {
                useEnt1 = (targetEntity == (InterferenceOccurence.Entity1 as IWoodWallMember).ParentComponent);
            }
            if (useEnt1)
            {
                targetType = entityType1;
                otherType = entityType2;
            }
            else
            {
                targetType = entityType2;
                otherType = entityType1;
            }
        }
        /// <summary>
        /// A member typed BeamPocket or Opening is replaced by its parent component, so the rule
        /// acts on the whole assembly. Non-members and other types are left as they are, and the
        /// result reports whether a replacement happened.
        /// </summary>
        private static bool MakeGeneric(ref IEntity entity, AutoInterferenceComponentType entityType)
        {
            bool returnValue = false;
            
            WoodWallMember member = entity as WoodWallMember;
            if (member != null && entityType == AutoInterferenceComponentType.BeamPocket)
            {
                entity = member.ParentComponent;
                returnValue = true;
            }
            if (member != null && entityType == AutoInterferenceComponentType.Opening)
            {
                entity = member.ParentComponent;
                returnValue = true;
            }
            return returnValue;
        }
        /// <summary>
        /// The non-short-circuit | makes both calls run, so target and other can both be lifted.
        /// The overlap is only recomputed when at least one changed, and that recomputation can
        /// also replace InterferenceOccurence with a combined component occurrence.
        /// </summary>
        private void MakeEntitiesGeneric()
        {
            if (MakeGeneric(ref targetEntity, targetType) |
                MakeGeneric(ref otherEntity, otherType))
            {
                CalculateOverlap();
            }
        }
        /// <summary>
        /// Orientation comes from the definition's ComponentA, not from the target's own type.
        /// Equal Y centres count as Above, and IsLeftOf decides Left or Right, so the result
        /// follows the wall's own left/right sense.
        /// </summary>
        private void CalculateTargetPosition(AutoInterferenceDefinition defn)
        {
            FPoint point1 = CentreLocation(targetEntity);
            FPoint point2 = CentreLocation(otherEntity);

            if(AutoInterferenceUtilities.IsVertical(defn.ComponentA))
            {
                targetPosition = iWoodWall.IsLeftOf(point1.X, point2.X) ? ComponentPosition.Left : ComponentPosition.Right;
            }
            else
            {
                targetPosition = point1.Y < point2.Y ? ComponentPosition.Below : ComponentPosition.Above;
            }
        }
        /// <summary>
        /// Returns the entity itself when it is a component, or a member's parent component;
        /// anything else, or a member whose parent is not a WoodWallComponentEntity, gives null.
        /// </summary>
        private static WoodWallComponentEntity ComponentEntity(IEntity entity)
        {
            WoodWallComponentEntity component = null;
            if (entity is WoodWallComponentEntity)
            {
                component = entity as WoodWallComponentEntity;
            }
            else if (entity is WoodWallMember)
            {
                component = (entity as WoodWallMember).ParentComponent as WoodWallComponentEntity;
            }
            return component;
        }
        /// <summary>
        /// Flags the owning component so it is treated as resolved and drops its cached
        /// interference results so later detection measures the changed geometry.
        /// wasComponentModified is set even when no component is found.
        /// </summary>
        private void MarkComponentAsResolved(IEntity entity)
        {
            WoodWallComponentEntity component = ComponentEntity(entity);
            if (component != null)
            {
                component.IsAutoInterferenceResolved = true;
                component.ClearInterferenceDetectionCache();
            }
            wasComponentModified = true;
        }
        /// <summary>
        /// For each member of the component, the entity's centre is projected onto the member's
        /// axis. A vertical member uses the point at its own X and the entity's Y, with horizontal
        /// distance; others use the entity's X and the member's Y, with vertical distance. Only
        /// members whose polygon contains that projected point qualify, and the nearest wins. For
        /// example, entity centre (100, 50) and vertical member centre (130, 40) test point (130,
        /// 50) at distance 30. The result is null if none qualifies.
        /// </summary>
        private static WoodWallMember ClosestMemberAboveOrBelow(IWoodWallComponent component, IEntity entity)
        {
            WoodWallMember closest = null;
            float closestDist = float.MaxValue;
            FPoint location = CentreLocation(entity);
            foreach(IEntity ent in EntityEnumerableUtilities.GetAllEntitiesOfType(component, typeof(WoodWallMember), true))
            {
                WoodWallMember member = ent as WoodWallMember;
                FPoint location2 = CentreLocation(member);
                float dist;
                FPoint location3;
                if(AutoInterferenceUtilities.IsVertical(ComponentType(member)))
                {
                    location3 = new FPoint(location2.X, location.Y);
                    dist = Math.Abs(location.X - location2.X);
                }
                else
                {
                    location3 = new FPoint(location.X, location2.Y);
                    dist = Math.Abs(location.Y - location2.Y);
                }
                if(member.Poly.IsPointInside(location3))
                {
                    if(dist < closestDist)
                    {
                        closest = member;
                        closestDist = dist;
                    }
                }
            }
            return closest;
        }
        /// <summary>
        /// A member entity is returned as it is. For a component entity, that component's members
        /// are searched for the one nearest targetComponent's centre.
        /// </summary>
        private static WoodWallMember ClosestMember(IWoodWallComponent targetComponent, IEntity entity)
        {
            WoodWallMember targetMember = null;
            if (entity is WoodWallMember)
            {
                targetMember = entity as WoodWallMember;
            }
            else if (entity is WoodWallComponentEntity)
            {
                targetMember = ClosestMemberAboveOrBelow(entity as WoodWallComponentEntity, targetComponent);
            }
            return targetMember;
        }
        /// <summary>
        /// Finds the interference that remains between the changed component and the other entity.
        /// For a member, the nearest qualifying member of the component is tested against it
        /// directly. For a component, all interferences are gathered and the resolver picks the one
        /// closest to the current occurrence. The parameter shadows the otherEntity field. A null
        /// result ends the resolution: callers assign it to InterferenceOccurence.
        /// </summary>
        private ElevationInterferenceOccurrence ReCalculateInterferenceWithComponent(IWoodWallComponent targetComponent, IEntity otherEntity)
        {
            ElevationInterferenceOccurrence replacement = null;
            if (otherEntity is WoodWallMember)
            {
                WoodWallMember member = otherEntity as WoodWallMember;
                WoodWallMember targetMember = null;
                if(member != null)
                {
                    targetMember = ClosestMemberAboveOrBelow(targetComponent, member);
                }
                
                if(targetMember != null)
                {
                    InterferenceDetector.Interferes(member, targetMember, out replacement);
                }
            }
            else if (otherEntity is IWoodWallComponent)
            {
                IWoodWallComponent targetComponent2 = otherEntity as IWoodWallComponent;
                EntityCollection interferingOccurrences;
                if(InterferesWith(targetComponent, targetComponent2, out interferingOccurrences))
                {
                    replacement = AutoInterferenceResolver.ClosestOccurance(interferingOccurrences, InterferenceOccurence);
                }
            }

            return replacement;
        }
        /// <summary>
        /// Callers capture the member's start and end lines before thinning or moving it and pass
        /// them here, so the ends are re-extended to the original cut lines. Null or horizontal cut
        /// lines are skipped.
        /// </summary>
        private void UpdateEndLines(WoodWallMember member, LineEq startCutLine, LineEq endCutLine)
        {
            if(endCutLine != null && !endCutLine.IsHorizontal())
            {
                UpdateEndLine(member, endCutLine, false);
            }
            if(startCutLine != null && !startCutLine.IsHorizontal())
            {
                UpdateEndLine(member, startCutLine, true);
            }
        }
        /// <summary>
        /// Works only for a target member inside a Junction. It finds the first flush trimmer
        /// member and the first StudJamb in that junction. It thins every flush trimmer sharing the
        /// trimmer's centre X by the overlap, keeping the side away from the other entity fixed,
        /// then shifts members nearer the other entity by the overlap. For example, ThinWidth 89
        /// and overlap 20 give a block width of 69. Nothing changes when the remaining width is not
        /// above tolerance or no flush trimmer exists.
        /// </summary>
        private void ThinBlock()
        {
            WoodWallMember member = targetEntity as WoodWallMember;
            if(member == null)
            {
                return;
            }
            
            if(!(member.ParentComponent is Junction))
            {
                return;
            }
            WoodWallMember blockMember = null;
            WoodWallMember commonStud = null;
            foreach(WoodWallMember ent in EntityEnumerableUtilities.GetAllEntitiesOfType(member.ParentComponent, typeof(WoodWallMember), true))
            {
                // The continue stops a member just taken as the trimmer from also being tested as
                // the block; the loop stops once both are found.
                if(commonStud == null)
                {
                    if(ent.Type == MemberType.TrimerJackFlush || ent.Type == MemberType.TrimerKingFlush)
                    {
                        commonStud = ent as WoodWallMember;
                        continue;
                    }
                }
                if(blockMember == null)
                {
                    if(ent.Type == MemberType.StudJamb)
                    {
                        blockMember = ent as WoodWallMember;
                    }
                }
                if(commonStud != null && blockMember != null)
                {
                    break;
                }
            }
            
            if(commonStud == null)
            {
                return;
            }
            
            float blockWidth = commonStud.Properties.ThinWidth - overlap;
            if(blockWidth > Units.ToleranceDistance)
            {
                ThinWidthFixedSideType fixedSide = ThinWidthFixedSideType.Center;
                float current_left_edge = commonStud.Poly.Left();
                float current_right_edge = commonStud.Poly.Right();
                float other = CentreLocation(otherEntity).X;
                // When the other entity is nearer the left edge the right edge stays fixed, and
                // vice versa, so the width is removed from the side facing the interference.
                if(Math.Abs(current_left_edge - other) < Math.Abs(current_right_edge - other))
                {
                    fixedSide = ThinWidthFixedSideType.Right;
                }
                else
                {
                    fixedSide = ThinWidthFixedSideType.Left;
                }
                float commonStudCentre = commonStud.Poly.Centre().X;
                foreach (WoodWallMember ent in EntityEnumerableUtilities.GetAllEntitiesOfType(member.ParentComponent, typeof(WoodWallMember), true))
                {
                    if(ent.Type == MemberType.TrimerJackFlush || ent.Type == MemberType.TrimerKingFlush)
                    {
                        // Only trimmers whose centre lies within tolerance of the first one's are
                        // thinned, and each keeps its own end cuts through UpdateEndLines.
                        if(Math.Abs((ent as WoodWallMember).Poly.Centre().X - commonStudCentre) < Shared.Units.ToleranceDistance)
                        {
                            WoodWallMember csentity = ent as WoodWallMember;
                            LineEq startLine = new LineEq(csentity.StartSegment);
                            LineEq endLine = new LineEq(csentity.EndSegment);                        
                            csentity.Thin(false, csentity.Properties.ThinDepth, blockWidth, csentity.Properties.ThinDepthFixedSide, fixedSide, csentity.Properties.MaterialPicker, csentity.Properties.MbrOrientationModification);
                            UpdateEndLines(csentity, startLine, endLine);
                        }
                    }
                }

                // Moves are signed by the fixed side. The members moved are those whose centre
                // lies closer to the other entity than the trimmer centre did before thinning, and
                // their ends are re-cut to the block's original lines. Those lines are null when
                // no StudJamb was found, so UpdateEndLines then skips them.
                float move = fixedSide == ThinWidthFixedSideType.Left ? -overlap : overlap;                
                float blockDist = Math.Abs(commonStudCentre - other);
                LineEq blockStartLine = null;
                LineEq blockEndLine = null;
                if(blockMember != null)
                {
                    blockStartLine = new LineEq(blockMember.StartSegment);
                    blockEndLine = new LineEq(blockMember.EndSegment);
                }
                
                foreach (IEntity ent in EntityEnumerableUtilities.GetAllEntitiesOfType(member.ParentComponent, typeof(WoodWallMember), true))
                {
                    if(Math.Abs((ent as WoodWallMember).Poly.Centre().X - other) < blockDist)
                    {
                        WoodWallMember moveMember = ent as WoodWallMember;
                        moveMember.HorizontalTransform(move, false);
                        UpdateEndLines(moveMember, blockStartLine, blockEndLine);
                    }
                }
                
                MarkComponentAsResolved(targetEntity);
                InterferenceOccurence = AutoInterferenceResolver.ReCalculateInterference(InterferenceOccurence);
            }
        }
        /// <summary>
        /// Reduces the target member's width by the overlap and keeps its depth, depth side,
        /// material and orientation. For example, ThinWidth 38 and overlap 10 leave 28. Nothing
        /// happens unless the result is above tolerance.
        /// </summary>
        private void ThinOverlappingMember()
        {
            WoodWallMember member = targetEntity as WoodWallMember;
            if(member == null)
            {
                return;
            }
            float Width = member.Properties.ThinWidth - overlap;
            if (Width > Units.ToleranceDistance)
            {
                ThinWidthFixedSideType thinWidthFixedSide = ThinWidthFixedSideType.Center;
                // Left or Above keeps the Left side fixed, and Right or Below keeps the Right side
                // fixed. Any other position leaves Center.
                switch (targetPosition)
                {
                    case ComponentPosition.Left:
                    case ComponentPosition.Above : 
                        thinWidthFixedSide = ThinWidthFixedSideType.Left;
                        break;
                    case ComponentPosition.Right : 
                    case ComponentPosition.Below : 
                        thinWidthFixedSide = ThinWidthFixedSideType.Right;
                        break;
                }
                
                LineEq startLine = new LineEq(member.StartSegment);
                LineEq endLine = new LineEq(member.EndSegment);

                member.Thin(false, member.Properties.ThinDepth, Width, member.Properties.ThinDepthFixedSide, thinWidthFixedSide, member.Properties.MaterialPicker, member.Properties.MbrOrientationModification);
                UpdateEndLines(member, startLine, endLine);
                
                MarkComponentAsResolved(targetEntity);
                InterferenceOccurence = AutoInterferenceResolver.ReCalculateInterference(InterferenceOccurence);
            }
        }
        /// <summary>
        /// Applies only when both entities are members and the target is one of the four bottom
        /// plate types. The plate interference settings are only checked for existence here. The
        /// wall splits its plates at the other member's polygon, and the remaining interference is
        /// then searched between the target's original component and the other entity.
        /// </summary>
        private void BreakPlate()
        {
            WoodWallMember target = targetEntity as WoodWallMember;
            WoodWallMember other = otherEntity as WoodWallMember;
            if(target == null || other == null)
            {
                return;
            }
            if(!(target.Type == MemberType.BottomPlate3x || target.Type == MemberType.BottomPlate2x || target.Type == MemberType.BottomPlate4x || target.Type == MemberType.BottomPlate3xPlus))
            {
                return;
            }
            IWoodWallComponent component = target.ParentComponent;
            if(component == null)
            {
                return;
            }
            PlateInterferenceSettings plateInterSettings = iWoodWall.ContainingJob.CreatePropertiesType<DisplayPlateInterferenceSettings>().Properties;
            WoodWall woodWall = iWoodWall as WoodWall;
            if(woodWall != null && plateInterSettings != null)
            {
                woodWall.SplitPlates(other.Poly, false);
                MarkComponentAsResolved(targetEntity);
                InterferenceOccurence = ReCalculateInterferenceWithComponent(component, otherEntity);
                if( ProgramConfiguration.IsCurrentConfiguration(Configuration.CommonWallSupported) )
                {
                    // we now need to break the Common Wall Bottom Plate as well - this 
                    // matches the above code so we can simply repeate it.
                    //
                    CommonWallMember cwOther = otherEntity as CommonWallMember;
                    // Extra handling applies only when the other member is a Miscellaneous common
                    // wall member and the target's parent holds more than one entity.
                    if( cwOther != null && cwOther.Type == MemberType.Miscellaneous && targetEntity.Parent.Entities.Count(false) > 1 )
                    {
                        // get all the top plates...
                        foreach(IEntity ent in targetEntity.Parent.Entities)
                        {
                            CommonWallMember topPlate = ent as CommonWallMember;
                            if( topPlate != null && topPlate.Type == MemberType.BottomPlate3x && topPlate.Poly.Overlaps(cwOther.Poly))
                            {
                                // check whether this top plate is under the split bottom one - if so remove it by thinning it
                                // away - if not we can simply delete it...
                                // indicated by p1 and p2 being ~the same height -------
                                float heightDiff = topPlate.TopHeight - cwOther.TopHeight;
                                // Equal heights within tolerance delete the overlapping plate;
                                // otherwise its depth is thinned by the height difference, keeping
                                // the left sides fixed.
                                if ( heightDiff.IsZero(Units.ToleranceDistance) )
                                {
                                    topPlate.Delete();
                                }
                                else
                                {
                                    topPlate.Thin(true, topPlate.Properties.ThinDepth, heightDiff, ThinDepthFixedSideType.Left, ThinWidthFixedSideType.Left, topPlate.Properties.MaterialPicker, OrientationModification.None);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches by name within the given picker's own lists and returns the first list whose
        /// name equals the selected one, or null if none does.
        /// </summary>
        private static Daldaren.Materials.ConsiderList FindConsiderList(Daldaren.Materials.ConsiderList selectedConsiderList, Daldaren.Materials.MaterialSelectionBase materialPicker)
        {
            Daldaren.Materials.ConsiderList considerList = null;
            foreach(Daldaren.Materials.ConsiderList cl in materialPicker.ConsiderLists)
            {
                if(cl.Name == selectedConsiderList.Name)
                {
                    considerList = cl;
                    break;
                }
            }
            return considerList;
        }
        /// <summary>
        /// Searches the list the member currently has selected for a narrower material.
        /// </summary>
        private void NextMaterialInSameConsiderList()
        {
            WoodWallMember member = targetEntity as WoodWallMember;
            if(member == null)
            {
                return;
            }
            Daldaren.Materials.ConsiderList considerList = FindConsiderList(member.Properties.MaterialPicker.SelectedInventoryConsiderList, member.Properties.MaterialPicker);
            if(considerList != null)
            {
                NextMaterialInConsiderList(considerList);
            }
        }
        /// <summary>
        /// Looks up the alternate list chosen in the plate interference settings, but by name among
        /// the member's own picker lists. Nothing happens when the settings or that list are
        /// missing.
        /// </summary>
        private void NextMaterialInAlternateConsiderList()
        {
            WoodWallMember member = targetEntity as WoodWallMember;
            if(member == null)
            {
                return;
            }
            PlateInterferenceSettings plateInterSettings = iWoodWall.ContainingJob.CreatePropertiesType<DisplayPlateInterferenceSettings>().Properties;
            if(plateInterSettings == null)
            {
                return;
            }
            Daldaren.Materials.ConsiderList considerList = FindConsiderList(plateInterSettings.AlternateConsiderListPicker.SelectedInventoryConsiderList, member.Properties.MaterialPicker);
            if(considerList != null)
            {
                NextMaterialInConsiderList(considerList);
            }
        }
        /// <summary>
        /// Gives the corner that must stay put when the member's size changes: left-top for Above,
        /// left-bottom for Below and Left, right-bottom for Right. Any other position gives (0, 0).
        /// </summary>
        private static FPoint ReferencePointOnFixedSide(WoodWallMember targetMember, ComponentPosition targetPosition)
        {
            FPoint point = new FPoint(0, 0);
            switch (targetPosition)
            {
                case ComponentPosition.Above:
                    point = new FPoint(targetMember.Poly.Left(), targetMember.Poly.Top());
                    break;
                case ComponentPosition.Below:
                    point = new FPoint(targetMember.Poly.Left(), targetMember.Poly.Bottom());
                    break;
                case ComponentPosition.Left:
                    point = new FPoint(targetMember.Poly.Left(), targetMember.Poly.Bottom());
                    break;
                case ComponentPosition.Right:
                    point = new FPoint(targetMember.Poly.Right(), targetMember.Poly.Bottom());
                    break;
            }
            return point;
        }
        /// <summary>
        /// Takes the first licensed material, in the list's order, that is narrower than the member
        /// and narrower by at least the overlap, allowing tolerance. For example, with width 89 and
        /// overlap 20, a 64 material qualifies (reduction 25), but a 70 one (reduction 19) only
        /// does if tolerance is at least 1. The swap only happens for a NonDesignMaterialSelection
        /// picker.
        /// </summary>
        private void NextMaterialInConsiderList(Daldaren.Materials.ConsiderList considerList)
        {
            WoodWallMember targetMember = targetEntity as WoodWallMember;
            if(targetMember == null)
            {
                return;
            }
            Daldaren.Materials.IMaterial firstMatchingMaterial = null;
            foreach(Daldaren.Materials.IMaterial material in considerList.LicensedMaterials)
            {
                // take the first thinner material (against the target)...
                if(material.ActualWidth < targetMember.FabricationWidth && targetMember.FabricationWidth - material.ActualWidth + Units.ToleranceDistance >= overlap)
                {
                    firstMatchingMaterial = material;
                    break;
                }
            }
            
            Daldaren.Materials.NonDesignMaterialSelection matPicker = targetMember.Properties.MaterialPicker as Daldaren.Materials.NonDesignMaterialSelection;
            Daldaren.Materials.NonDesignMaterialSelection newMaterialSelection = null;
            if(matPicker != null && firstMatchingMaterial != null)
            {
                newMaterialSelection = Daldaren.Materials.NonDesignMaterialSelection.NewInstance(matPicker, considerList, firstMatchingMaterial.InventoryMaterial, matPicker.SelectedMaterialIsFlat);               
            }
            if (newMaterialSelection != null)
            {
                // The reference corner is measured before and after the property swap, and the
                // member is translated by the difference so that the corner returns to its place.
                // For example, a corner moving from (100, 0) to (112, 0) gives a move of (-12, 0).
                // The X is negated for walls that start at the right end.
                FPoint original = ReferencePointOnFixedSide(targetMember, targetPosition);
                targetMember.Properties = WallMemberProperties.NewInstance(targetMember.Properties, newMaterialSelection);
                FPoint moved = ReferencePointOnFixedSide(targetMember, targetPosition);
                FPoint move = original - moved;
                if(targetMember.ParentWall.StartsAtRightEnd)
                {
                    move = new FPoint(-move.X, move.Y);
                }
                
                Transform trans = new Transform();
                trans.Translate(move);

                targetMember.GeometricTransform(trans);
                MarkComponentAsResolved(targetEntity);
                InterferenceOccurence = AutoInterferenceResolver.ReCalculateInterference(InterferenceOccurence);
            }
        }
        /// <summary>
        /// Uses only the first occurrence found between the two components. It returns whichever of
        /// its entities belongs to targetComponent's internal entities, as a member. The result is
        /// null when there is no interference, no component for the entity, or the entity is not a
        /// member.
        /// </summary>
        private static WoodWallMember GetMemberInterfering(IWoodWallComponent targetComponent, IEntity entity)
        {
            WoodWallMember targetMember = null;
            WoodWallComponentEntity component = ComponentEntity(entity);
            if (targetComponent != null && component != null)
            {
                EntityCollection occurrenceCollection;
                if (InterferesWith(targetComponent, component, out occurrenceCollection))
                {
                    if (occurrenceCollection.Count > 0)
                    {
                        ElevationInterferenceOccurrence occurrence = occurrenceCollection[0] as ElevationInterferenceOccurrence;
                        if (occurrence != null)
                        {
                            if (targetComponent.InternalEntities.Contains(occurrence.Entity1))
                            {
                                targetMember = occurrence.Entity1 as WoodWallMember;
                            }
                            else if (targetComponent.InternalEntities.Contains(occurrence.Entity2))
                            {
                                targetMember = occurrence.Entity2 as WoodWallMember;
                            }
                        }
                    }
                }
            }
            return targetMember;
        }
        /// <summary>
        /// Static method from IWoodWallComponent::InterferesWith that compares a simple 2 wallcomponents
        /// </summary>
        public static bool InterferesWith(IWoodWallComponent component1,
                                          IWoodWallComponent component2,
                                          out EntityCollection interferingOccurences)
        {
            bool interferenceFound = false;
            if (component1 == component2)
            {
                interferingOccurences = new EntityCollection();

                EntityCollection allInterferenceMembers = component1.GetAllEntitiesOfType(typeof(IWoodWallInterferenceMember), true);

                for (int i = 0; i < allInterferenceMembers.Count; i++)
                {
                    IWoodWallInterferenceMember member1 = allInterferenceMembers[i] as IWoodWallInterferenceMember;
                    if (member1 != null)
                    {
                        for (int j = i + 1; j < allInterferenceMembers.Count; j++)
                        {
                            IWoodWallInterferenceMember member2 = allInterferenceMembers[j] as IWoodWallInterferenceMember;

                            ElevationInterferenceOccurrence interferingOccurence;
                            if (member2 != null &&
                                InterferenceDetector.Interferes(member1, member2, out interferingOccurence))
                            {
                                interferingOccurences.Add(interferingOccurence);
                                interferenceFound = true;
                            }
                        }
                    }
                }
            }
            else
            {
                interferenceFound = component1.InterferesWith(component2, out interferingOccurences);
            }

            return interferenceFound;
        }
        /// <summary>
        /// Deletes the target member, using DeleteBlock when the component is a blocking row, and
        /// then keeps deleting whatever member of the component still interferes with the other
        /// entity's component. The loop ends only when GetMemberInterfering returns null; if the
        /// other entity has no component, only the target is deleted.
        /// </summary>
        private void RemoveOverlappingMember()
        {
            WoodWallMember member = targetEntity as WoodWallMember;
            if(member == null)
            {
                return;
            }
            IWoodWallComponent component = member.ParentComponent;
            if(component == null)
            {
                return;
            }

            while (member != null)
            {
                // remove this one (it is indicated by the target position)
                //
                IBlockingRow blockingRow = component as IBlockingRow;
                if(blockingRow != null)
                {
                    blockingRow.DeleteBlock(member);
                }
                else if (member != null)
                {
                    member.Delete();
                }
                member = GetMemberInterfering(component, otherEntity);
            }
            MarkComponentAsResolved(component);

            // A component emptied by the deletions is itself deleted when it supports
            // ISimpleModify, and the occurrence is cleared. Otherwise the remaining interference
            // is recalculated.
            if (component.InternalEntities.Count == 0 && component is ISimpleModify)
            {
                (component as ISimpleModify).Delete();
                InterferenceOccurence = null;
            }
            else
            {
                InterferenceOccurence = ReCalculateInterferenceWithComponent(component, otherEntity);
            }
        }
        /// <summary>
        /// Shifts the target member's whole component by the overlap. For a left or right target
        /// facing a member in another component, the overlap is first recomputed from the two
        /// components' extents. For example, target 100–250 and fixed 200–400 with the target Left
        /// give overlap 50 and a move of -50, or +50 when the wall starts at the right end.
        /// </summary>
        private void MoveComponent(ref bool runAgain)
        {
            WoodWallMember targetMember = targetEntity as WoodWallMember;
            if(targetMember == null)
            {
                return;
            }
            IWoodWallComponent targetComponent = targetMember.ParentComponent;
            if(targetComponent == null)
            {
                return;
            }
            
            WoodWallMember fixedMember = otherEntity as WoodWallMember;
            if (fixedMember != null && fixedMember.ParentComponent != null)
            {
                IWoodWallComponent fixedComponent = fixedMember.ParentComponent;
                float move_left, move_right, fixed_left, fixed_right;
                targetComponent.Extents(out move_left, out move_right);
                fixedComponent.Extents(out fixed_left, out fixed_right);
                if(targetPosition == ComponentPosition.Left)
                {
                    overlap = move_right - fixed_left;
                }
                else if(targetPosition == ComponentPosition.Right)
                {
                    overlap = fixed_right - move_left;
                }
            }
            
            float move = 0.0f;
            switch (targetPosition)
            {
                case ComponentPosition.Above :
                    move = overlap;
                    break;
                case ComponentPosition.Below : 
                    move = -overlap;
                    break;
                case ComponentPosition.Left :
                    move = targetMember.ParentWall.StartsAtRightEnd ? overlap : -overlap;
                    break;
                case ComponentPosition.Right : 
                    move = targetMember.ParentWall.StartsAtRightEnd ? -overlap : overlap;
                    break;
            }
            
            float component_left, component_right;
            targetComponent.Extents(out component_left, out component_right);
            
            // The move is abandoned when either end of the component would leave the wall's
            // start-most or end-most X by more than tolerance.
            if (component_left + move < iWoodWall.StartMostX - Shared.Units.ToleranceDistance)
            {
                return;
            }
            if (component_right + move > iWoodWall.EndMostX + Shared.Units.ToleranceDistance)
            {
                return;
            }
            bool moved = false;
            // Components that implement IShiftInWall do their own shift within the wall's local
            // start and end and report whether they moved. Others are shifted only when the target
            // member's type is vertical.
            IShiftInWall shiftComponent = targetComponent as IShiftInWall; // roof tile battens
            if(shiftComponent != null)
            {
                moved = shiftComponent.Shift(move, iWoodWall.LocalStartX, iWoodWall.LocalEndX);
            }
            else
            {
                if(AutoInterferenceUtilities.IsVertical(ComponentType(targetMember)))
                {
                    targetComponent.Shift(move);
                    moved = true;
                }
            }
            if (moved)
            {
                //fix bug in fabricate for moving headers in a pitchbreak
                targetComponent.Fabricate();
                // runAgain asks the caller for another pass, because a moved component can create
                // new interferences with neighbours.
                MarkComponentAsResolved(targetComponent);
                InterferenceOccurence = ReCalculateInterferenceWithComponent(targetComponent, otherEntity);
                runAgain = true;
            }
        }
        /// <summary>
        /// Differs from MoveComponent in three ways. targetPosition is recomputed here from the
        /// component's centre against the other entity, using targetType's orientation. The overlap
        /// is measured against the fixed member's own extents rather than its component's. A fixed
        /// member without a parent component is allowed.
        /// </summary>
        private void MoveComponentRelativeToMember( ref bool runAgain)
        {
            WoodWallMember targetMember = targetEntity as WoodWallMember;
            if(targetMember == null)
            {
                return;
            }
            IWoodWallComponent targetComponent = targetMember.ParentComponent;
            if(targetComponent == null)
            {
                return;
            }
            FPoint point1 = CentreLocation(targetComponent);
            FPoint point2 = CentreLocation(otherEntity);
            if(AutoInterferenceUtilities.IsVertical(targetType))
            {
                targetPosition = iWoodWall.IsLeftOf(point1.X, point2.X) ? ComponentPosition.Left : ComponentPosition.Right;
            }
            else
            {
                targetPosition = point1.Y < point2.Y ? ComponentPosition.Below : ComponentPosition.Above;
            }

            WoodWallMember fixedMember = otherEntity as WoodWallMember;
            if (fixedMember != null)
            {
                float move_left, move_right, fixed_left, fixed_right;
                targetComponent.Extents(out move_left, out move_right);
                fixedMember.Extents(out fixed_left, out fixed_right);
                if(targetPosition == ComponentPosition.Left)
                {
                    overlap = move_right - fixed_left;
                }
                else if(targetPosition == ComponentPosition.Right)
                {
                    overlap = fixed_right - move_left;
                }
            }

            float move = 0.0f;
            switch (targetPosition)
            {
                case ComponentPosition.Above :
                    move = overlap;
                    break;
                case ComponentPosition.Below : 
                    move = -overlap;
                    break;
                case ComponentPosition.Left :
                    move = targetMember.ParentWall.StartsAtRightEnd ? overlap : -overlap;
                    break;
                case ComponentPosition.Right : 
                    move = targetMember.ParentWall.StartsAtRightEnd ? -overlap : overlap;
                    break;
            }
            
            float component_left, component_right;
            targetComponent.Extents(out component_left, out component_right);
            
            if (component_left + move < iWoodWall.StartMostX - Shared.Units.ToleranceDistance)
            {
                return;
            }
            if (component_right + move > iWoodWall.EndMostX + Shared.Units.ToleranceDistance)
            {
                return;
            }
            bool moved = false;
            IShiftInWall shiftComponent = targetComponent as IShiftInWall; // roof tile battens
            if(shiftComponent != null)
            {
                moved = shiftComponent.Shift(move, iWoodWall.LocalStartX, iWoodWall.LocalEndX);
            }
            else
            {
                if(AutoInterferenceUtilities.IsVertical(ComponentType(targetMember)))
                {
                    targetComponent.Shift(move);
                    moved = true;
                }
            }
            if (moved)
            {
                //fix bug in fabricate for moving headers in a pitchbreak
                targetComponent.Fabricate();
                MarkComponentAsResolved(targetComponent);
                InterferenceOccurence = ReCalculateInterferenceWithComponent(targetComponent, otherEntity);
                runAgain = true;
            }
        }
        /// <summary>
        /// Rebuilds the target's nearest Junction inside the buildable region the wall reports for
        /// it, after sorting and cleaning that region. The interference is recalculated while the
        /// rebuilt members exist, before the junction is reset a second time.
        /// </summary>
        private void ReevaluateJunctionNailingSurface( ref bool runAgain)
        {
            WoodWallMember nailedMember = targetEntity as WoodWallMember;
            if(nailedMember == null)
            {
                return;
            }
            Junction targetJunction = nailedMember.FindParent<Junction>();
            if(targetJunction == null)
            {
                return;
            }
            Region2DCollection regionCol = (targetJunction.ParentWall as WoodWall).GetAutoJunctionBuildableRegion(targetJunction);
            regionCol.SortAndClean();
            targetJunction.ResetForRebuild();
            targetJunction.AvailableRegions = regionCol;
            targetJunction.Fabricate();
            MarkComponentAsResolved(targetJunction);
            runAgain = true;
            InterferenceOccurence = ReCalculateInterferenceWithComponent(targetJunction, otherEntity);
            targetJunction.ResetForRebuild();
        }

        /// <summary>
        /// Moves only the target member horizontally, by the overlap with the same sign rules as
        /// the component moves. The bounds check uses the member's own extents, and its end cuts
        /// are restored to the lines captured before the move.
        /// </summary>
        private void MoveMember(ref bool runAgain)
        {
            WoodWallMember targetMember = targetEntity as WoodWallMember;
            if(targetMember == null)
            {
                return;
            }

            float move = 0.0f;
            switch (targetPosition)
            {
                case ComponentPosition.Above :
                    move = overlap;
                    break;
                case ComponentPosition.Below : 
                    move = -overlap;
                    break;
                case ComponentPosition.Left :
                    move = targetMember.ParentWall.StartsAtRightEnd ? overlap : -overlap;
                    break;
                case ComponentPosition.Right : 
                    move = targetMember.ParentWall.StartsAtRightEnd ? -overlap : overlap;
                    break;
            }

            float move_left, move_right;
            targetMember.Extents(out move_left, out move_right);
            
            if (move_left + move < iWoodWall.StartMostX - Shared.Units.ToleranceDistance)
            {
                return;
            }
            if (move_right + move > iWoodWall.EndMostX + Shared.Units.ToleranceDistance)
            {
                return;
            }
            LineEq startLine = new LineEq(targetMember.StartSegment);
            LineEq endLine = new LineEq(targetMember.EndSegment);
            
            targetMember.HorizontalTransform(move, false);
            UpdateEndLines(targetMember, startLine, endLine);
            
            MarkComponentAsResolved(targetEntity);
            InterferenceOccurence = AutoInterferenceResolver.ReCalculateInterference(InterferenceOccurence);
            runAgain = true;
        }
        /// <summary>
        /// Switches the target's junction to the template named in the method's
        /// ReplaceJunctionProperties, adjusts its width and refabricates it. Nothing happens when
        /// the properties, the template selection or the simulator library are missing. When the
        /// junction already uses that template, it returns early and runAgain is left unchanged.
        /// </summary>
        private void ReplaceJunction(ref bool runAgain, AutoInterferenceMethod method)
        {
            WoodWallMember member = targetEntity as WoodWallMember;
            if(member == null)
            {
                return;
            }
            Junction junction = member.ParentComponent as Junction;
            if(junction == null)
            {
                return;
            }
            if(!(method.RuleSpecificProps is ReplaceJunctionProperties))
            {
                return;
            }
            string replacementJunction = (method.RuleSpecificProps as ReplaceJunctionProperties).ReplacementJunction;
            JunctionTemplateSelection jts = JunctionTemplateSelection.NewInstance(replacementJunction);
            JunctionSimulatorTemplateCollection jstc =  iWoodWall.ContainingJob.CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
            if(jts == null || jstc == null)
            {
                return;
            }
            if(junction.Properties.TemplateSelector.SelectedTemplate == replacementJunction)
            {
                //nothing to be done
                return;
            }
            junction.Properties.SetTemplateSelector(jts, jstc); 
            junction.WidthAdjustDuringFabrication(true);
            junction.Fabricate();
            MarkComponentAsResolved(junction);
            InterferenceOccurence = ReCalculateInterferenceWithComponent(junction, otherEntity);
            runAgain = true;
        }

        private void MirrorJunction(ref bool runAgain)
        {
            if(!(targetEntity is WoodWallMember))
            {
                return;
            }
            WoodWallComponentEntity component = ComponentEntity(targetEntity);
            if(component == null)
            {
                return;
            }
            
            if(!(component is Junction))
            {
                return;
            }
            /**
             * Mirror the junction and check if it still interferes
             * If it interferes, set it back to the original
             * If not, leave it mirrored
             * 
             * The reason we need to check is because mirroring a junction can
             * cause interference with wall components but not detected 
             * until after two rounds of validation
             */
            component.Mirror();
            // The overlap is recomputed from the recalculated occurrence; a null occurrence gives
            // zero, so the mirrored form is kept. runAgain is set only when the mirror is kept.
            component.Fabricate();
            InterferenceOccurence = ReCalculateInterferenceWithComponent(component, otherEntity);
            CalculateOverlap();
            if(overlap > Shared.Units.ToleranceDistance)
            {
                //mirroring introduced new interference - undo the mirror to preserve the origional interference
                component.Mirror();
                component.Fabricate();
                InterferenceOccurence = ReCalculateInterferenceWithComponent(component, otherEntity);
                return;
            }
            else
            {
                MarkComponentAsResolved(component);
                runAgain= true;
            }
        }
        // reduce a member interference to a component interference if
        // possible...
        private static ElevationInterferenceOccurrence ComponentInterference(ElevationInterferenceOccurrence InterferenceOccurence)
        {
            // Each side is lifted to its component: a member to its parent component, a component
            // as it is, and anything else to null, which gives a null result. All interferences
            // between the two components are merged. The depth is the largest occurrence Depth and
            // the region is the union of their extents; for example, x ranges 0–10 and 20–30 merge
            // to 0–30. The new occurrence keeps the original two entities.
            ElevationInterferenceOccurrence replacementInterferenceOccurrence = null;
            
            IWoodWallComponent component1 = InterferenceOccurence.Entity1 as IWoodWallComponent;
            if(InterferenceOccurence.Entity1 is IWoodWallMember)
            {
                component1 = (InterferenceOccurence.Entity1 as IWoodWallMember).ParentComponent;
            }
            
            IWoodWallComponent component2 = InterferenceOccurence.Entity2 as IWoodWallComponent;
            if(InterferenceOccurence.Entity2 is IWoodWallMember)
            {
                component2 = (InterferenceOccurence.Entity2 as IWoodWallMember).ParentComponent;
            }
            
            if (component1 != null && component2 != null)
            {
                EntityCollection interferenceOccurrences;
                if(InterferesWith(component1, component2, out interferenceOccurrences))
                {
                    float overlap = 0.0f;
                    FRect rect = null;
                    foreach (ElevationInterferenceOccurrence occ in interferenceOccurrences)
                    {
                        overlap = Math.Max(occ.Depth, overlap);
                        float left, right, top, bottom;
                        occ.GetExtents(out left, out right, out top, out bottom);
                        FRect newRect = new FRect(left, bottom, right, top);
                        if (rect == null)
                        {
                            rect = newRect;
                        }
                        else
                        {
                            rect.UnionRect(newRect);
                        }
                    }
                    PolygonN poly = new PolygonN(rect);
                    replacementInterferenceOccurrence = new ElevationInterferenceOccurrence(InterferenceOccurence.Entity1,
                                                                                            InterferenceOccurence.Entity2,
                                                                                            poly, overlap);

                }
            }
            return replacementInterferenceOccurrence;
        }
        /// <summary>
        /// When either side is a generic component type, the single member occurrence is replaced
        /// by the merged component occurrence, which may be null. That way the overlap covers the
        /// whole assembly.
        /// </summary>
        private void AdjustOverlapForGenericComponents()
        {
            if (targetEntity == null || otherEntity == null || IsExternalInterference())
            {
                return;
            }
            if (AutoInterferenceUtilities.IsGenericComponent(targetType) ||
                AutoInterferenceUtilities.IsGenericComponent(otherType))
            {
                InterferenceOccurence = ComponentInterference(InterferenceOccurence);
            }
        }
        /// <summary>
        /// Reclassifies the entities after a rule. The occurrence is dropped when it no longer
        /// matches the definition, so the following CalculateOverlap gives zero and the
        /// interference counts as resolved for this definition. ComponentsMatch may also rewrite
        /// the type fields here.
        /// </summary>
        private void UpdateAfterRunningRule( AutoInterferenceDefinition defn )
        {
            if (InterferenceOccurence != null)
            {
                CalculateEntityTypes();
                if (!ComponentsMatch(defn))
                {
                    InterferenceOccurence = null;
                }
            }
        }

        private void UpdateEndLine(WoodWallMember member, LineEq cutLine, bool startEnd)
        {
            LineSeg memberLine = startEnd ? member.StartSegment : member.EndSegment;
            
            // A horizontal member end is only extended when the cut line actually crosses it;
            // non-horizontal ends are always extended.
            if(memberLine.IsHorizontal(Units.ToleranceAngle))
            {
                // we don't want to randomly force a horizontal end cut 
                if (memberLine.Intersect(cutLine))
                {
                    member.ExtendToLine(cutLine, startEnd);
                }
            }
            else
            {
                member.ExtendToLine(cutLine, startEnd);
            }
        }
        private bool IsExternalInterference()
        {
            // A null occurrence counts as not external.
            if (InterferenceOccurence != null)
            {
                if (InterferenceOccurence.Entity1 is ExternalInterferenceMember ||
                    InterferenceOccurence.Entity2 is ExternalInterferenceMember)
                        return true;
            }
            return false;
        }
        //---------------------------------------------------------------
        // public methods
        // 
        public void CalculateOverlap()
        {
            // Resets to zero first, so a null occurrence, including one cleared by the generic
            // adjustment, leaves no overlap.
            overlap = 0.0f;
            if (InterferenceOccurence != null)
            {
                AdjustOverlapForGenericComponents();
                if (InterferenceOccurence == null)
                {
                    return;
                }
                float left, right, top, bottom;
                InterferenceOccurence.GetExtents(out left, out right, out top, out bottom);
                // The overlap is the smaller extent of the occurrence. For example, left 0, right
                // 40, top 100 and bottom 110 give a 40 by 10 size and an overlap of 10.
                SizeF size = new SizeF(right - left, bottom - top);
                overlap = Math.Min(size.Width, size.Height);
            }
        }
        public void CalculateEntityTypes()
        {
            // External interferences keep the types assigned in the constructor.
            if(IsExternalInterference())
                return;
            entityType1 = ComponentType(InterferenceOccurence.Entity1);
            entityType2 = ComponentType(InterferenceOccurence.Entity2);
        }
        public bool ComponentsMatch(AutoInterferenceDefinition defn)
        {
            // Exact types are tried first. If a side is a beam pocket kind or an opening kind, the
            // generic BeamPocket and then Opening forms are tried. A generic success overwrites
            // the type fields as a side effect.
            if (SimpleComponentMatch(defn, entityType1, InterferenceOccurence.Entity1, entityType2, InterferenceOccurence.Entity2))
            {
                return true;
            }
            
            if (AutoInterferenceUtilities.IsBeamPocket(entityType1) || AutoInterferenceUtilities.IsBeamPocket(entityType2))
            {
                if (CheckForGenericMatch(defn, AutoInterferenceComponentType.BeamPocket))
                {
                    return true;
                }
            }
            if (AutoInterferenceUtilities.IsOpening(entityType1) || AutoInterferenceUtilities.IsOpening(entityType2))
            {
                if (CheckForGenericMatch(defn, AutoInterferenceComponentType.Opening))
                {
                    return true;
                }
            }
            
            return false;
        }
        public bool ApplyMethod(IWoodWall iWoodWall, AutoInterferenceDefinition defn, AutoInterferenceMethod method, ref bool runAgain  )
        {
            // Disabled rules return false at once, so the caller sees no remaining overlap and
            // nothing changes.
            if (method.ResolutionRule == ResolutionRuleType.Disable)
            {
                return false;
            }
            
            if(!CalculateTarget(defn, method))
            {
                return true;
            }

            // The order matters: types must follow the chosen target before MakeEntitiesGeneric
            // reads them. Position is only computed once the target is known to be a member.
            CalculateTypes();
            MakeEntitiesGeneric();
            
            if(!(targetEntity is WoodWallMember))
            {
                return true;
            }
            CalculateTargetPosition(defn);
            
            IWoodWallMember targetMember = targetEntity as IWoodWallMember;
            IWoodWallMember otherMember = otherEntity as IWoodWallMember;

            switch (method.ResolutionRule)
            {
                case ResolutionRuleType.ThinBlock :
                    ThinBlock();
                    break;
                case ResolutionRuleType.ThinOverlappingMember :
                    ThinOverlappingMember();
                    break;
                case ResolutionRuleType.SaveDownConsiderList :
                    NextMaterialInSameConsiderList();
                    break;
                case ResolutionRuleType.SaveDownAlternateConsiderList :
                    NextMaterialInAlternateConsiderList();
                    break;
                case ResolutionRuleType.BreakPlate :
                    BreakPlate();
                    break;
                case ResolutionRuleType.RemoveOverlappingMember :
                    RemoveOverlappingMember();
                    break;
                case ResolutionRuleType.ReplaceJunction :
                    ReplaceJunction(ref runAgain, method);
                    break;
                case ResolutionRuleType.MoveComponent :
                    // Component moves are skipped when both entities are members of the same
                    // component, since shifting it would move both sides together.
                    if (targetMember != null)
                    {
                        if(otherMember == null || targetMember.ParentComponent != otherMember.ParentComponent)
                        {
                            MoveComponent(ref runAgain);
                        }
                    }
                    break;
                case ResolutionRuleType.MoveComponentRelativeToMember:
                    if (targetMember != null)
                    {
                      if(otherMember == null || targetMember.ParentComponent != otherMember.ParentComponent)
                      {
                          MoveComponentRelativeToMember(ref runAgain);
                      }
                    }
                    break;
                case ResolutionRuleType.MirrorJunction : 
                    MirrorJunction(ref runAgain);
                    break;
                case ResolutionRuleType.MoveMember :
                    MoveMember(ref runAgain);
                    break;
                case ResolutionRuleType.ReevaluateJunctionNailingSurface :
                    ReevaluateJunctionNailingSurface(ref runAgain);
                    break;
                default :
                    break;
            }
            // The return value is true while the remaining overlap exceeds tolerance, and false
            // once the occurrence is gone or now touches within tolerance.
            UpdateAfterRunningRule(defn);
            CalculateOverlap();
            return (overlap > Units.ToleranceDistance);
        }
        /// <summary>
        /// Acts only when otherEntity is an external member, which only the constructor sets.
        /// Disable maps the occurrence's interference points to None and RemoveExternalInterference
        /// maps them to Removed on the external entity. Every other rule returns false.
        /// </summary>
        public bool ApplyExternalInterferenceMethod(IWoodWall woodwall, AutoInterferenceMethod method)
        {
            bool bApplied = false;
            ExternalInterferenceMember targetMember = otherEntity as ExternalInterferenceMember;
            if (targetMember != null)
            {
                switch (method.ResolutionRule)
                {
                    case ResolutionRuleType.Disable:
                        targetMember.ExternalInterferenceEntity.MapInterferenceType(InterferenceOccurence.InterferencePoints, InterferenceType.None);
                        bApplied = true;
                        break;
                    case ResolutionRuleType.RemoveExternalInterference:
                        targetMember.ExternalInterferenceEntity.MapInterferenceType(InterferenceOccurence.InterferencePoints, InterferenceType.Removed);
                        bApplied = true;
                        break;
                    default:
                        break;
                }
            }
            return bApplied;
        }
    }

}
