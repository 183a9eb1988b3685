using System;

// Core types that no part declares, written from this assembly's callers with only the members
// they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The assembler of floor systems for the finite-element analysis.
    /// </summary>
    public interface IFEMSystemsAssembler
    {
    }

    /// <summary>
    /// The assembler of floor systems for the open-web analysis.
    /// </summary>
    public interface IOAFSystemAssembler
    {
    }

    /// <summary>
    /// The design data of a truss.
    /// </summary>
    public interface ITrussDesignData
    {
    }

    /// <summary>
    /// An element that resists lateral loads vertically (a shear panel, a portal).
    /// </summary>
    public interface IVerticalLateralElement
    {
    }

    /// <summary>
    /// The kinds of shear panel.
    /// </summary>
    public enum VerticalLateralShearPanelType
    {
    }

    /// <summary>
    /// The studs a holdown assembly fastens to.
    /// </summary>
    public enum HoldownAssemblyStudType
    {
    }

    /// <summary>
    /// A case of wind or snow pressure on a zone.
    /// </summary>
    public interface IPressureCase
    {
    }

    /// <summary>
    /// The base of the zones that carry a pressure (snow, wind).
    /// </summary>
    [Serializable]
    public class PressureZoneEntity
    {
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// A truss of the model.
    /// </summary>
    public interface IBasicTruss
    {
    }

    /// <summary>
    /// A cassette (a prebuilt group of floor trusses).
    /// </summary>
    public interface ICassette
    {
    }

    /// <summary>
    /// A bearing as truss typing reads it.
    /// </summary>
    public interface ITrussTypingBearing
    {
    }

    /// <summary>
    /// A connection as truss typing reads it.
    /// </summary>
    public interface ITrussTypingConnection
    {
    }

    /// <summary>
    /// A truss of a group of trusses.
    /// </summary>
    public interface IGroupedTruss
    {
    }
}

namespace Daldaren.ServiceInterfaces.FloorSystems
{
    /// <summary>
    /// A point of a floor system's finite-element model.
    /// </summary>
    [Serializable]
    public class FEMPoint
    {
    }
}

namespace Daldaren.ServiceInterfaces.Options
{
    /// <summary>
    /// The groups of an option's trusses.
    /// </summary>
    public interface IOptionGroupCollection
    {
    }

    /// <summary>
    /// A selection of an option.
    /// </summary>
    public interface IOptionSelection
    {
    }

    /// <summary>
    /// The connections of a job, as an option saves and restores them.
    /// </summary>
    [Serializable]
    public class ConnectionTable
    {
    }

    /// <summary>
    /// A group of consolidated parts.
    /// </summary>
    [Serializable]
    public class ConsolidationGroup
    {
    }

    /// <summary>
    /// The material of an entity, as an option's differential counts it.
    /// </summary>
    public interface IMaterialData
    {
    }

    /// <summary>
    /// The material of a member, as an option's differential counts it.
    /// </summary>
    [Serializable]
    public class MemberMaterialData
    {
    }

    /// <summary>
    /// What an option's activation changes.
    /// </summary>
    public enum ActivationChangeType
    {
    }
}

namespace Daldaren.ServiceInterfaces.ApplicationUI
{
    /// <summary>
    /// Runs the program's file commands.
    /// </summary>
    public interface IFileCommandHandler
    {
    }
}

namespace Daldaren.ServiceInterfaces.FabricationView
{
    /// <summary>
    /// An entity that draws itself in a fabrication view.
    /// </summary>
    public interface IDrawFabricationView
    {
    }

    /// <summary>
    /// The side from which a fabrication view looks.
    /// </summary>
    public enum ViewOrientation
    {
    }
}

namespace Daldaren.ServiceInterfaces.OrthogonalConnection
{
    /// <summary>
    /// An entity that makes its orthogonal connections.
    /// </summary>
    public interface ICreateOrthogonalConnections
    {
    }
}

namespace Daldaren.ServiceInterfaces.SettingsUpdate
{
    /// <summary>
    /// A program setting that changed.
    /// </summary>
    public interface IDaldarenChangedApplicationSetting
    {
    }
}

namespace Daldaren.ServiceInterfaces.AddIn_Interfaces.MXFExport
{
    /// <summary>
    /// A reduction of a member in the machine export.
    /// </summary>
    [Serializable]
    public class MXFReductionInfo
    {
    }

    /// <summary>
    /// The arguments of a machine export.
    /// </summary>
    [Serializable]
    public class ExportArgs
    {
    }

    /// <summary>
    /// The arguments of a member's machine export.
    /// </summary>
    [Serializable]
    public class MemberExportArgs
    {
    }
}

namespace Daldaren.ServiceInterfaces.Importing.IFCConversionParameters
{
    /// <summary>
    /// The arguments of an IFC conversion.
    /// </summary>
    [Serializable]
    public class IFCConversionArgsBase
    {
    }
}

namespace LormeNix.Utilities.XmlComparison
{
    /// <summary>
    /// The base of values compared as XML.
    /// </summary>
    [Serializable]
    public class XmlComparableBase
    {
    }
}
