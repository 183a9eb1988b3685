using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;

// The members of the entity, view, simulator and smart-move contracts that part 190's assistants
// call (written from their callers; no part declares them).
namespace Daldaren.ServiceInterfaces
{
    public partial interface IEntityContainer
    {
        /// <summary>
        /// The entities held of the type (searched into when recursive).
        /// </summary>
        EntityCollection GetAllEntitiesOfType(Type type, bool recursive);
    }

    public partial class BribeLio : IEntityContainer
    {
        public EntityCollection GetAllEntitiesOfType(Type type, bool recursive)
        {
            return Entities.GetAllEntitiesOfType(type, recursive);
        }
    }

    public partial interface IModify : IEntity
    {
    }

    public partial interface IManageSmartMove
    {
        /// <summary>
        /// Applies a smart move's edit to one of the manager's entities; true when the entity took it (part
        /// 088's manager answers so; the smart move manager does not read it).
        /// </summary>
        bool SmartMoveEdit(ISmartMove entity, SmartMoveEditInfo editInfo);
    }

    public partial interface IWorklineManager
    {
        void CreateWorkline(LineSeg line);
    }

    public partial interface IPlanerSection
    {
        Plane3D PlaneEqn { get; }
    }

    public partial class HitTestPreferences
    {
        /// <summary>
        /// The lines the hit test looks for.
        /// </summary>
        public Mask DesiredMask { get; set; }
    }

    public partial class EntityCollection
    {
        public EntityCollection()
        {
        }

        public EntityCollection(IEnumerable<IEntity> entities)
        {
            foreach (IEntity entity in entities)
                Add(entity);
        }

        public IEntity this[int index]
        {
            get { return (IEntity)InnerList[index]; }
        }
    }

    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The entities of any of the types (searched into when filterForSave, as a save walks
        /// them; part 204's custom component names the flag).
        /// </summary>
        public static IEnumerable<IEntity> Filter(this IEnumerable<IEntity> entities, bool filterForSave, params Type[] types)
        {
            return entities.Filter(filterForSave, entity => types.Any(type => type.IsInstanceOfType(entity)));
        }

        /// <summary>
        /// The entities the filter keeps (searched into when recursive; part 332 hands a predicate).
        /// </summary>
        public static IEnumerable<IEntity> Filter(this IEnumerable<IEntity> entities, bool recursive, Predicate<IEntity> filter)
        {
            return Walk(entities, recursive).Where(entity => filter(entity)).ToList();
        }
    }

    /// <summary>
    /// The primitives last drawn for an entity, one buffer per view type.
    /// </summary>
    public class LastDrawnPrimitiveBuffers
    {
        private readonly Dictionary<ViewType, PrimitiveBuffer> buffers = new Dictionary<ViewType, PrimitiveBuffer>();

        /// <summary>
        /// The buffer last drawn in the view type, or null.
        /// </summary>
        public PrimitiveBuffer GetBuffer(ViewType viewType)
        {
            return buffers.TryGetValue(viewType, out PrimitiveBuffer buffer) ? buffer : null;
        }

        public void SetBuffer(ViewType viewType, PrimitiveBuffer buffer)
        {
            buffers[viewType] = buffer;
        }
    }

    public abstract partial class EntityBase
    {
        // What a view last drew is not saved with the entity (a job file holds entities).
        [NonSerialized]
        private LastDrawnPrimitiveBuffers lastDrawnPrimitives;

        public LastDrawnPrimitiveBuffers LastDrawnPrimitives => lastDrawnPrimitives ?? (lastDrawnPrimitives = new LastDrawnPrimitiveBuffers());
    }

    public partial interface IDisplayInSimulatorContainer : IEntityContainer
    {
        /// <summary>
        /// The template's own members.
        /// </summary>
        EntityCollection InternalEntities { get; }

        /// <summary>
        /// The lines of the template a member can be linked to.
        /// </summary>
        List<HighlightInSimulator> PossibleHighlight { get; }

        /// <summary>
        /// Shows the line (null: none) as the one the cursor is at.
        /// </summary>
        void SetHighlight(HighlightInSimulator highlight);

        string GetDefaultMemberName(PropertiesBase propertiesToApplyNameTo);

        /// <summary>
        /// Whether the other template holds the same members as this one.
        /// </summary>
        bool EquivalentContainer(IDisplayInSimulatorContainer other);

        /// <summary>
        /// Makes the members anew from their links.
        /// </summary>
        void FabricateSimulatorMembers();
    }

    public partial interface IDisplayInSimulatorMember
    {
        bool DependsOn(IEntity entity);

        bool CanMembersInterfere(IDisplayInSimulatorMember other);

        List<PolygonN> InterferenceDetectionPolys { get; }

        List<SimulatorLink> GetUnlinkableLines(Enum linkBeingDragged);

        DisplayPropertiesBase DisplayProperties { get; set; }

        /// <summary>
        /// The member's handles, by the link each redefines.
        /// </summary>
        Dictionary<Enum, FPoint> RedefineCenterPoints { get; }
    }

    public partial interface ILinkSpecialInSimulator
    {
        bool AllowedToLink(IDisplayInSimulatorMember member, Enum linkBeingDragged);
    }

    public partial class SimulatorLink
    {
        /// <summary>
        /// The entity the link is to.
        /// </summary>
        public IEntity LinkedEntity { get; set; }

        /// <summary>
        /// The lines of the linked entity the link follows.
        /// </summary>
        public List<LineSeg> LinkLines { get; } = new List<LineSeg>();

        /// <summary>
        /// Whether the link is to an entity and its lines.
        /// </summary>
        public bool CanLinkBeResolved
        {
            get { return LinkedEntity != null && ResolvedLines.Count > 0; }
        }

        public List<LineSeg> GetLinkLines()
        {
            return ResolvedLines;
        }

        /// <summary>
        /// Whether the other link is to the same entity along the same lines.
        /// </summary>
        public bool EquivalentLines(SimulatorLink other)
        {
            if (other == null || !ReferenceEquals(LinkedEntity, other.LinkedEntity) || LinkLines.Count != other.LinkLines.Count)
                return false;
            for (int i = 0; i < LinkLines.Count; i++)
            {
                if (!(LinkLines[i][0].Equal(other.LinkLines[i][0], LinkLines[i].Tolerance) && LinkLines[i][1].Equal(other.LinkLines[i][1], LinkLines[i].Tolerance)))
                    return false;
            }
            return true;
        }
    }

    public partial class HighlightInSimulator
    {
        /// <summary>
        /// What linking to the line links to.
        /// </summary>
        public SimulatorLink Link { get; set; }

        public LineSeg MySeg { get; set; }

        /// <summary>
        /// Whether the line is taken as endless (a line equation).
        /// </summary>
        public bool CreateEquation { get; set; }

        /// <summary>
        /// Whether the line is a member's core line (picked along its whole extension).
        /// </summary>
        public bool IsCoreLine { get; set; }

        /// <summary>
        /// The outline of the member the line belongs to.
        /// </summary>
        public PolygonN MemberPoly { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityBase
    {
        /// <summary>
        /// Copies of the primitives the entity draws in the view, in the highlight's color.
        /// </summary>
        public virtual IEnumerable<Primitive> GetHighlightPrimitives(Mask highlightMask, ViewType viewType)
        {
            PrimitiveBuffer highlight = new PrimitiveBuffer();
            foreach (Primitive primitive in GetDrawingBuffer(viewType, DrawingBufferArgs.Default).Primitives)
            {
                Primitive copy = primitive.CreateCopy();
                copy.ColorMask = highlightMask;
                highlight.Add(copy);
            }
            return highlight;
        }

        /// <summary>
        /// Whether a pick of the entity selects its parent instead; by default it does not.
        /// </summary>
        public virtual bool ShouldSelectParentInstead()
        {
            return false;
        }

        /// <summary>
        /// Whether the entity can be picked in the view; by default in every view (the wall's parts
        /// narrow it: a plate row only in elevation).
        /// </summary>
        public virtual bool ValidViewForSelection(ViewType view)
        {
            return true;
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityBase
    {
        /// <summary>
        /// Makes the entity drawn in the view type only (see ViewTypeCreatedIn).
        /// </summary>
        public void SetViewCreatedIn(ViewType viewType)
        {
            ViewTypeCreatedIn = viewType;
        }
    }

    public abstract partial class EntityManagerBase
    {
        /// <summary>
        /// The manager's command of the id (its sub-commands searched too), or null.
        /// </summary>
        public Command FindCommand(int commandID)
        {
            return FindCommand(AllValidCommands, commandID);
        }

        /// <summary>
        /// The manager's command of the definition's identity (its sub-commands searched too), or null.
        /// </summary>
        public Command FindCommand(Guid commandGuid)
        {
            return FindCommand(AllValidCommands, command => command.Definition?.CommandGuid == commandGuid);
        }

        private static Command FindCommand(CommandArray commands, Func<Command, bool> match)
        {
            foreach (Command command in commands)
            {
                if (match(command))
                    return command;
                Command sub = FindCommand(command.SubCommands, match);
                if (sub != null)
                    return sub;
            }
            return null;
        }

        private static Command FindCommand(CommandArray commands, int commandID)
        {
            foreach (Command command in commands)
            {
                if (command.CommandID == commandID)
                    return command;
                Command sub = FindCommand(command.SubCommands, commandID);
                if (sub != null)
                    return sub;
            }
            return null;
        }
    }

    /// <summary>
    /// The command a manager holds while none of its own runs: it starts nothing and has no steps.
    /// </summary>
    public class NoCommand : BaseCommand
    {
        public NoCommand(int commandID, IJobPortalEx jobPortal)
            : base(commandID, jobPortal, null)
        {
        }

        public override bool StartCommand(ViewType viewType)
        {
            return false;
        }

        public override CommandStep GetNextCommandStep()
        {
            return null;
        }
    }
}
