using System;
using System.Collections.Generic;

// Core types that no part declares, written from this assembly's callers with only the members
// they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The assembler of floor systems for the finite-element analysis.
    /// </summary>
    public interface IFEMSystemsAssembler
    {
        /// <summary>
        /// The floor performance report's rows, one per level, from the manager's floor
        /// performance settings (part 134's engineering process manager gives them as its LevelList).
        /// </summary>
        List<Daldaren.Shared.FloorPerformanceReportPropertiesData> CreateFloorPerformanceReportPropertiesLevelList(IEngineeringProcessManager mgr);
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
    public partial interface ITrussDesignData
    {
        /// <summary>
        /// Whether the truss is one of the production trusses.
        /// </summary>
        bool IsProductionTruss { get; }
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
        // Part 204's holdown assemblies: no stud, the studs adjacent to the holdown, those opposite
        // it, and the member it holds.
        None,
        Adjacent,
        Opposite,
        Member,
    }

    /// <summary>
    /// A case of wind or snow pressure on a zone.
    /// </summary>
    public interface IPressureCase
    {
        IPressureCaseType PressureCaseType { get; }

        IPressureZoneType PressureZoneType { get; }

        Daldaren.Geometry.Polygon3DImmutable Polygon { get; }

        IPressureZoneDivision[] GetPressureZoneDivisions(float pressureMagnitude = 0);
    }

    /// <summary>
    /// The base of the zones that carry a pressure (snow, wind).
    /// </summary>
    [Serializable]
    public abstract class PressureZoneEntity : EntityBase, System.Runtime.Serialization.ISerializable
    {
        protected PressureZoneEntity(Daldaren.Geometry.Polygon3DImmutable polygon, IPressureCase[] pressureCases, EntityCollection supporters)
        {
            Polygon = polygon;
            PressureCases = pressureCases;
            Supporters = supporters;
        }

        protected PressureZoneEntity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            Polygon = (Daldaren.Geometry.Polygon3DImmutable)info.GetValue("Polygon", typeof(Daldaren.Geometry.Polygon3DImmutable));
            PressureCases = (IPressureCase[])info.GetValue("PressureCases", typeof(IPressureCase[]));
            Supporters = (EntityCollection)info.GetValue("Supporters", typeof(EntityCollection));
        }

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Polygon", Polygon);
            info.AddValue("PressureCases", PressureCases);
            info.AddValue("Supporters", Supporters);
        }

        /// <summary>
        /// The zone's outline.
        /// </summary>
        public Daldaren.Geometry.Polygon3DImmutable Polygon { get; }

        /// <summary>
        /// The pressures on the zone.
        /// </summary>
        public IPressureCase[] PressureCases { get; }

        /// <summary>
        /// The entities that carry the zone.
        /// </summary>
        public EntityCollection Supporters { get; }
        /// <summary>
        /// The zone's values as the property grid shows them.
        /// </summary>
        public abstract LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplayProperties();

        /// <summary>
        /// Registers the zone's line enumeration and its default colours with the mask registry.
        /// </summary>
        public abstract override bool RegisterLocalMaskEnums();
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// A truss of the model; a truss carries a label.
    /// </summary>
    public partial interface IBasicTruss : IEntityLabel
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
    public partial interface ITrussTypingConnection
    {
    }

    /// <summary>
    /// A truss of a group of trusses.
    /// </summary>
    public partial interface IGroupedTruss
    {
        /// <summary>
        /// The truss's span (part 207's quote file writes it as the truss's length).
        /// </summary>
        float BaseSpan { get; }
    }
}

namespace Daldaren.ServiceInterfaces.FloorSystems
{
    /// <summary>
    /// A point of a floor system's finite-element model.
    /// </summary>
    [Serializable]
    public partial class FEMPoint
    {
    }
}

namespace Daldaren.ServiceInterfaces.Options
{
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
    public partial class ConsolidationGroup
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
        /// <summary>
        /// Whether a job is open.
        /// </summary>
        bool HasValidJobOpen();

        /// <summary>
        /// Stops the command that is running; true when the handler let it go (the main program's
        /// file command handler, like every local command handler, answers so).
        /// </summary>
        bool AbortCommand();

        /// <summary>
        /// Closes the program.
        /// </summary>
        void CloseApplication();
    }
}

namespace Daldaren.ServiceInterfaces.FabricationView
{
    /// <summary>
    /// An entity that draws itself in a fabrication view.
    /// </summary>
    public interface IDrawFabricationView : IEntity
    {
        /// <summary>
        /// The side from which the entity's fabrication view looks.
        /// </summary>
        Daldaren.Shared.Graphics3D.ViewOrientation GetOrthogonalViewOrientation();
    }

}

namespace Daldaren.ServiceInterfaces.OrthogonalConnection
{
    internal static class NamespaceMarker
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
        /// <summary>
        /// The reduced outline at the face (start) and at the reduction's depth (end).
        /// </summary>
        public MXFReductionInfo(Daldaren.Geometry.Point3DArray startCoordinates, Daldaren.Geometry.Point3DArray endCoordinates)
        {
            StartCoordinates = startCoordinates;
            EndCoordinates = endCoordinates;
        }

        public Daldaren.Geometry.Point3DArray StartCoordinates { get; }

        public Daldaren.Geometry.Point3DArray EndCoordinates { get; }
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
        /// <summary>
        /// The kind of object the conversion imports.
        /// </summary>
        public ImportObjectType ObjectType { get; set; }
    }

    /// <summary>
    /// The kinds of object an IFC conversion imports.
    /// </summary>
    public enum ImportObjectType
    {
        CADElement
    }
}

namespace LormeNix.Utilities.XmlComparison
{
    /// <summary>
    /// The base of values compared as XML.
    /// </summary>
    [Serializable]
    public abstract class XmlComparableBase
    {
        /// <summary>
        /// The name the value is compared and listed under.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A float's part of a hash code.
        /// </summary>
        protected int HashFloat(float value)
        {
            return value.GetHashCode();
        }

        /// <summary>
        /// Whether the other value holds the same content.
        /// </summary>
        public abstract bool ContentEquals(XmlComparableBase comparable);
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An error or warning that the hub reports on a job.
    /// </summary>
    [Serializable]
    public class HubErrorAndWarning
    {
    }

    /// <summary>
    /// The settings of a holdown connector: whether it hangs from the top plate.
    /// </summary>
    [Serializable]
    public class HoldownConnectorProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public HoldownConnectorProperties()
        {
        }

        public HoldownConnectorProperties(HoldownConnectorProperties source)
        {
            Inverted = source.Inverted;
        }

        public override void InitializeDefaultValues()
        {
        }

        public bool Inverted { get; set; }
    }

    /// <summary>
    /// The settings of a holdown connector's component outside the wall: the clearance kept free
    /// beside its connectors, the studs placed next to and opposite them (with their material and
    /// plies) and the wall's stud material.
    /// </summary>
    [Serializable]
    public class HoldownConnectorComponentProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public HoldownConnectorComponentProperties()
        {
            InitializeDefaultValues();
        }

        public HoldownConnectorComponentProperties(HoldownConnectorComponentProperties source)
        {
            MinimumClearance = source.MinimumClearance;
            PlaceAdjacentStuds = source.PlaceAdjacentStuds;
            UseCustomAdjacentStudMaterial = source.UseCustomAdjacentStudMaterial;
            AdjacentStudMaterial = source.AdjacentStudMaterial;
            WallStudMaterial = source.WallStudMaterial;
            PlaceOppositeStuds = source.PlaceOppositeStuds;
            OppositeStudPly = source.OppositeStudPly;
        }

        /// <summary>A six inch clearance, with studs placed on both sides (one ply opposite).</summary>
        public override void InitializeDefaultValues()
        {
            MinimumClearance = Daldaren.Shared.Units.TolSixInchToInternal;
            PlaceAdjacentStuds = true;
            PlaceOppositeStuds = true;
            OppositeStudPly = 1;
        }

        public float MinimumClearance { get; set; }

        public bool PlaceAdjacentStuds { get; set; }

        public bool UseCustomAdjacentStudMaterial { get; set; }

        public Daldaren.Materials.NonDesignMaterialSelection AdjacentStudMaterial { get; set; }

        public Daldaren.Materials.NonDesignMaterialSelection WallStudMaterial { get; set; }

        public bool PlaceOppositeStuds { get; set; }

        public int OppositeStudPly { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.AutoDimension
{
    /// <summary>
    /// The truss dimension settings an entity carries.
    /// </summary>
    [Serializable]
    public class TrussDimensionSettingsEntity
    {
    }
}

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// An item of the search-and-view model data.
    /// </summary>
    public partial class ModelData
    {
    }

    /// <summary>
    /// The material of an item of the search-and-view model data.
    /// </summary>
    public partial class ModelDataMaterial
    {
    }

    /// <summary>
    /// A linear framing member of the search-and-view model data (part 087's solids fill it).
    /// </summary>
    public class ModelDataLinearFraming : ModelData
    {
        public string LinearFramingType { get; set; }

        public string Material { get; set; }

        public float Length { get; set; }

        public int Plies { get; set; }

        /// <summary>
        /// The name of the set that holds the member (part 004's outlooker set).
        /// </summary>
        public string Container { get; set; }
    }

    /// <summary>
    /// A roof truss of the search-and-view model data (part 004's outlooker truss fills it).
    /// </summary>
    public class ModelDataRoofTruss : ModelData
    {
        public string Type { get; set; }

        public float Span { get; set; }

        public float Height { get; set; }

        public float Pitch { get; set; }

        public int Ply { get; set; }

        public string SetNumber { get; set; }

        public bool Gable { get; set; }

        public bool Girder { get; set; }

        public string TopChordMaterial { get; set; }

        public string BottomChordMaterial { get; set; }

        public string WebMaterial { get; set; }
    }

    /// <summary>
    /// The page of model data that a provider has moved to.
    /// </summary>
    public partial class ModelDataPageChangedEventArgs : EventArgs
    {
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The arguments of a machine export.
    /// </summary>
    [Serializable]
    public class ExportArgs
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// The arguments of a wall's machine export: its name and the members it is framed of.
    /// </summary>
    [Serializable]
    public class WallExportArgs : ExportArgs
    {
        public List<MemberExportArgs> WallMembers { get; set; } = new List<MemberExportArgs>();
    }

    /// <summary>
    /// How a wall is built: framed in place, or as panels in a shop; a member may be cut from a
    /// cut list or a work order.
    /// </summary>
    public enum FabricationType
    {
        Undefined = 0,
        Panelized,
        FieldFramed,
        ShopBuilt,
        MemberOfPanelsPrefabricated,
        CutList,
        WorkOrder,
        // Part 004's (and 204's) name for a member that is fabricated (made for the job).
        Fabricated,
        // Part 004: a member listed as a length of stock lumber.
        LinearStockLumber,
        // How an opening's header is made, in the opening material lists (part 204), beside Fabricated.
        FactoryFabricated,
        NA,
    }

    /// <summary>
    /// The arguments of a member's machine export.
    /// </summary>
    [Serializable]
    public class MemberExportArgs
    {
        public string Name { get; set; }

        /// <summary>
        /// The kind of member, as the export writes it.
        /// </summary>
        public string Type { get; set; }

        public Daldaren.Geometry.PolygonN FrontFace { get; set; }

        public Daldaren.Geometry.PolygonN BackFace { get; set; }

        public int Ply { get; set; }

        public bool Structural { get; set; }

        public float Thickness { get; set; }

        public float OverallLength { get; set; }

        /// <summary>
        /// The timber the member is cut from, when the export creates timbers.
        /// </summary>
        public TimberExportArgs Timber { get; set; }
    }

    /// <summary>
    /// The timber a member of a machine export is cut from.
    /// </summary>
    [Serializable]
    public class TimberExportArgs
    {
        public string Name { get; set; }

        public float Height { get; set; }

        public float Thickness { get; set; }

        public string Grade { get; set; }

        public string Species { get; set; }
    }
}
