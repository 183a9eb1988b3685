// The entity contracts that part 006's floor truss declares and no part holds. No file calls a
// member through them, nor tests an entity for them, except IHasPlies (the supporting beam's
// plies): each holds only what is called. Those whose name points at a namespace the truss
// imports and no other part holds stand there; the others stand beside the truss.
namespace Daldaren.ServiceInterfaces.Accessories
{
    /// <summary>
    /// An entity that accessories (hangers, blocking) may be put on.
    /// </summary>
    public interface IAllowAccessory
    {
    }
}

namespace Daldaren.ServiceInterfaces.MCADExporter
{
    /// <summary>
    /// An entity the mechanical CAD export writes out.
    /// </summary>
    public interface IExportMCAD
    {
    }
}

namespace Daldaren.ServiceInterfaces.MaterialSubstitution
{
    /// <summary>
    /// An entity whose materials the material substitution may replace.
    /// </summary>
    public interface IMaterialSubstitutionEntity
    {
    }
}

namespace Daldaren.Entity.ManualTrimming
{
    /// <summary>
    /// A floor member the manual floor trim may cut.
    /// </summary>
    public interface IAllowFloorTrim
    {
    }
}

namespace Daldaren.ModelGroups.CassetteOutput
{
    /// <summary>
    /// An entity that a cassette's elevation labels.
    /// </summary>
    public interface IHaveCassetteElevationLabel
    {
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// A member made of plies (a beam the truss bears on).
    /// </summary>
    public interface IHasPlies
    {
        int GetNumberOfPlies();
    }

    /// <summary>
    /// The floor truss as a structural of its floor.
    /// </summary>
    public interface IFloorTrussStructural
    {
    }

    /// <summary>
    /// A floor truss made as a blocking panel (its webs stand on its bottom edge, not on edge); no
    /// file holds such a truss.
    /// </summary>
    public interface IFloorTrussBlockingPanel
    {
    }

    /// <summary>
    /// An entity that may be selected in another application of the suite.
    /// </summary>
    public interface IInterAppSelectable
    {
    }

    /// <summary>
    /// A truss that the edit-and-sequence tool orders.
    /// </summary>
    public interface IEditAndSequenceTruss
    {
    }

    /// <summary>
    /// An entity labelled as one of a group.
    /// </summary>
    public interface IEntityGroupLabel
    {
    }

    /// <summary>
    /// An entity that may be moved by drag and drop as a whole.
    /// </summary>
    public interface IDragDropMoveEntity
    {
    }

    /// <summary>
    /// An entity of a floor's zones.
    /// </summary>
    public interface ISupportFloorZone
    {
    }

    /// <summary>
    /// An entity shown in the bird's-eye view.
    /// </summary>
    public interface IBirdsEyeViewDisplayer
    {
    }

    /// <summary>
    /// An entity the bird's-eye view aligns to.
    /// </summary>
    public interface IBirdsEyeViewAlignmentProvider
    {
    }

    /// <summary>
    /// An entity that load markers may be put on.
    /// </summary>
    public interface ILoadMarkerSupported
    {
    }

    /// <summary>
    /// An entity that gives out its infill areas.
    /// </summary>
    public interface IExposesInfillAreas
    {
    }

    /// <summary>
    /// An entity whose end details may leave an install gap.
    /// </summary>
    public interface IAllowEndDetailInstallGap
    {
    }

    /// <summary>
    /// An entity drawn with the building envelope in elevation.
    /// </summary>
    public interface IDrawElevationBuildingEnvelope
    {
    }

    /// <summary>
    /// An entity drawn in the background of an elevation.
    /// </summary>
    public interface IDrawInElevationBackground
    {
    }

    /// <summary>
    /// An entity whose elevation the user confirms before it is shown.
    /// </summary>
    public interface IUserConfirmedElevationDisplay
    {
    }

    /// <summary>
    /// A truss of metal web (strut) kind.
    /// </summary>
    public interface IPosiStrut
    {
    }

    /// <summary>
    /// An entity whose definition may be checked as valid.
    /// </summary>
    public interface IValidDefinition
    {
    }

    /// <summary>
    /// An entity compared with others of its kind.
    /// </summary>
    public interface IComparableEntity
    {
    }

    /// <summary>
    /// A truss whose members' material may be updated.
    /// </summary>
    public interface IUpdateTrussMemberMaterial
    {
    }

    /// <summary>
    /// A truss that gives out its material properties.
    /// </summary>
    public interface IExposeTrussMaterialProperties
    {
    }

    /// <summary>
    /// A member of a floor container that the IFC export writes out.
    /// </summary>
    public interface IExportIFCFloorContainerMember
    {
    }

    /// <summary>
    /// An entity that gives its own drawing mask switches.
    /// </summary>
    public interface ISwitchMaskProvider
    {
    }

    /// <summary>
    /// An entity with model data of the structural model.
    /// </summary>
    public interface IMDSMModelData
    {
    }
}
