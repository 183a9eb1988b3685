using Daldaren.Geometry;
using Daldaren.Shared;

// The edit, smart-move, simulator and selection contracts that the entity managers and entities
// share (written from part 190's callers; no part declares them). Members are added as callers are
// brought in: the managers' edit and dependency members as part 088's managers implement them.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The geometric edits the program offers on entities.
    /// </summary>
    public enum GeometricEditCommand
    {
        Delete,
        Shift,
        // The edits part 210's concrete manager decides itself.
        Move,
        RotateCounterClockwise,
        RotateClockwise,
        Mirror,
        Scale,
        Offset,
        ElevationOffset,
        PasteSpecial,
        Dolly,
        Stretch,
        // The edits part 088's framing managers answer for (the modify contract's own, the trims,
        // extends and joins of a plane's outline, and the material and view edits).
        Add,
        Union,
        Split,
        Extend,
        ExtendTo,
        ExtendToTwo,
        TrimViaLine,
        TrimViaTwoLines,
        TrimViaTwoCircles,
        SwitchEdges,
        FlipSecondaryEdges,
        AssignToLevel,
        Copy,
        Cut,
        Paste,
        Elevate,
        GeometricTransform,
        Pickup,
        RemoveMaterial,
        ViewProperties
    }

    /// <summary>
    /// What a smart move does to an entity joined to the one moved.
    /// </summary>
    public enum SmartMoveActionType
    {
        None,
        Move,
        Stretch,
        Extend,
        Delete,
        // Part 204: a wall scaled by a smart move.
        Scale
    }

    /// <summary>
    /// When an entity is rebuilt after a change, in the order of rebuilding.
    /// </summary>
    public enum BuildOrderType
    {
        Early,
        RegularRebuild,
        LateRebuild,
        // Part 004: auto-frame sets are rebuilt with the load-bearing entities, fill-gap sets last.
        LoadBearingEntity,
        Last,
        // Part 196: dimensions are rebuilt in no particular order.
        BuildOrderUndefined
    }

    /// <summary>
    /// An entity that can be edited (moved, deleted, ...).
    /// </summary>
    public partial interface IModify
    {
    }

    /// <summary>
    /// An entity whose geometry can be edited.
    /// </summary>
    public interface IGeometricModifyBase
    {
    }

    /// <summary>
    /// An entity that can be edited with the simple edits.
    /// </summary>
    public partial interface ISimpleModify
    {
    }

    /// <summary>
    /// An entity whose edits depend on a condition.
    /// </summary>
    public partial interface IConditionalModify
    {
    }

    /// <summary>
    /// An entity that can be shifted.
    /// </summary>
    public interface IAllowToShift
    {
    }

    /// <summary>
    /// A manager whose entities take the edits.
    /// </summary>
    public interface IManageModify
    {
        bool AssignToLevel(IModify myEntity, BribeLio level);

        IModify Copy(IModify myEntity);

        bool Cut(IModify myEntity);

        bool Elevate(IModify myEntity, float distance);

        bool GeometricTransform(IModify myEntity, ITransform transform);

        bool Paste(IModify myEntity, ITransform transform);
    }

    /// <summary>
    /// A manager whose entities take the simple edits.
    /// </summary>
    public interface IManageSimpleModify
    {
        bool Delete(ISimpleModify myEntity);
    }

    /// <summary>
    /// A manager whose entities' edits depend on a condition.
    /// </summary>
    public interface IManageConditionalModify
    {
    }

    /// <summary>
    /// A manager whose entities take the quick edits.
    /// </summary>
    public partial interface IManageQuickModify
    {
    }

    /// <summary>
    /// A manager whose entities can be shifted.
    /// </summary>
    public interface IManageAllowToShift
    {
    }

    /// <summary>
    /// A manager that acts on its entities' property changes.
    /// </summary>
    public interface IManagePropertyActions
    {
        /// <summary>
        /// Carries out a grid's action on the selected settings of the parent settings; false when
        /// the manager does not take the action (the next manager may).
        /// </summary>
        bool ExecuteAction(LormeNix.DisplayProperties.ObjectAction action, object[] selectedPropsArray, LormeNix.DisplayProperties.IDisplayProperties parentProps);
    }

    /// <summary>
    /// A manager that changes the view on its entities' property changes.
    /// </summary>
    public partial interface IManagePropertyActionViewChange
    {
    }

    /// <summary>
    /// A manager of template views.
    /// </summary>
    public interface IManageTemplateView
    {
    }

    /// <summary>
    /// A manager that can override a command's state.
    /// </summary>
    public interface ICanOverrideCommandState
    {
        bool OverridesEnabled(GeometricEditCommand cmdID);
    }

    /// <summary>
    /// An entity that smart move moves and stretches with the entities joined to it.
    /// </summary>
    public partial interface ISmartMove
    {
    }

    /// <summary>
    /// A smart-move entity made of other smart-move entities.
    /// </summary>
    public partial interface ISmartMoveComposite
    {
    }

    /// <summary>
    /// A line that can bound a hip infill at its top.
    /// </summary>
    public interface IAllowAsHipInfillTopExtentLine
    {
    }

    /// <summary>
    /// A line that can bound a hip infill at its bottom.
    /// </summary>
    public interface IAllowAsHipInfillBottomExtentLine
    {
    }

    /// <summary>
    /// A plane of the model (a roof plane).
    /// </summary>
    public partial interface IPlane
    {
    }

    /// <summary>
    /// A point entity.
    /// </summary>
    public interface IPointEx
    {
        Daldaren.Geometry.Point3D GetLocation();
    }

    /// <summary>
    /// A template shown in the simulator view.
    /// </summary>
    public partial interface IDisplayInSimulatorContainer : IEntity
    {
    }

    /// <summary>
    /// A member of a template shown in the simulator view.
    /// </summary>
    public partial interface IDisplayInSimulatorMember : IEntity
    {
    }

    /// <summary>
    /// A line of a simulator template that a member can be linked to.
    /// </summary>
    public partial class HighlightInSimulator
    {
    }

    /// <summary>
    /// A link of a member to a line of a simulator template.
    /// </summary>
    public partial class SimulatorLink
    {
    }

    /// <summary>
    /// What the program tells a manager when a view is about to close.
    /// </summary>
    public partial class ViewIsClosingArgs
    {
    }

    /// <summary>
    /// Holds off the library dialogs while it is held.
    /// </summary>
    public partial interface ILibraryDialogSuppressionLease
    {
    }

    /// <summary>
    /// Gives a lease that holds off the library dialogs.
    /// </summary>
    public interface IProvideLibraryDialogSuppression
    {
        ILibraryDialogSuppressionLease LibraryDialogSuppressionLease { get; }
    }
}

namespace Daldaren.ServiceInterfaces.DependencyTracking
{
    /// <summary>
    /// A manager whose entities depend on other entities.
    /// </summary>
    public interface IManageDependOnOthers
    {
        bool DependenciesChanged(IDependOnOthers entity, IEntityChangeToken[] changes);

        DependencyReplacementResult ReplaceDependencies(IDependOnOthers entity, DependencyMap dependencyMap);

        void OnDependencyChecksComplete();
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A smart-move entity that is an area.
    /// </summary>
    public interface ISmartMoveArea : ISmartMove
    {
        /// <summary>
        /// The area's side of the given index.
        /// </summary>
        LineSeg GetLineSegment(int index);

        /// <summary>
        /// The index of the area's side nearest the hit.
        /// </summary>
        int GetClosestSegmentIndexForSmartMove(HitTestDetail detail);
    }

    /// <summary>
    /// A smart-move entity that finds its own joined entities (not through the connections).
    /// </summary>
    public interface ISmartMoveAdvanced : ISmartMove
    {
        /// <summary>
        /// Whether the entity can be selected itself (else its highlight object stands for it).
        /// </summary>
        bool AllowSelection { get; }

        /// <summary>
        /// What is highlighted in the entity's place, or null.
        /// </summary>
        ISmartMove GetHighlightObject { get; }

        /// <summary>
        /// Whether the entity is joined to the one moved (so the smart move takes it).
        /// </summary>
        bool CheckConnection(ISmartMove movedEntity, bool includeAdvanced, IJobPortalEx jobPortal);
    }

    /// <summary>
    /// A part of a smart-move entity, moved with its parent.
    /// </summary>
    public interface ISmartMoveChild
    {
    }

    /// <summary>
    /// A manager whose entities smart move moves.
    /// </summary>
    public partial interface IManageSmartMove
    {
    }

    /// <summary>
    /// The manager of worklines.
    /// </summary>
    public partial interface IWorklineManager
    {
        /// <summary>
        /// Makes a framing set's work line along the line at the height, and its work point at the
        /// point (part 088's template work lines and points); the entity made.
        /// </summary>
        IEntity CreateFramingSetWorkLine(Daldaren.Geometry.LineSeg line, float height);

        IEntity CreateFramingSetWorkPoint(Daldaren.Geometry.FPoint point);
    }

    /// <summary>
    /// A simple workline.
    /// </summary>
    public interface IWorklineSimple
    {
        /// <summary>
        /// The work line in 3D.
        /// </summary>
        Daldaren.Geometry.LineSeg3D WorklineLineSeg3D { get; }
    }

    /// <summary>
    /// A planar section of the model (a plane of a roof or wall).
    /// </summary>
    public partial interface IPlanerSection
    {
    }

    /// <summary>
    /// A view router that knows its job's information.
    /// </summary>
    public partial interface IJobInformationProvider
    {
        IView CurrentView { get; }
    }

    /// <summary>
    /// An entity that depends on other entities.
    /// </summary>
    public partial interface IDependOnOthers
    {
    }

    /// <summary>
    /// A simulator member linked in a special way.
    /// </summary>
    public partial interface ILinkSpecialInSimulator
    {
    }

    /// <summary>
    /// How a hit test looks: whether it ignores the selection settings, and the halo distance.
    /// </summary>
    public partial class HitTestPreferences
    {
        public bool IgnoreSelectionSetting { get; set; }

        public float HaloTolerance { get; set; }
    }

    public partial class ViewIsClosingArgs
    {
        public Daldaren.Shared.ViewType ViewType { get; set; }

        public object ViewedEntity { get; set; }
    }
}
