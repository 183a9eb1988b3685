using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Geometry;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.Settings;
using static Daldaren.Shared.Units;

namespace LormeNix.PlugIn.PanelExportShared
{
    /// <summary>
    /// A floor panel file writer (part 171's WUP writers): FileAssembler hands it each floor panel
    /// of a job in turn, header first, and each Write... appends that part of the panel to the
    /// writer's text (ObjectWriterBase._output). A write answers false where it could not write
    /// everything it was given. The panel objects are in the writer's DistanceUnitType, which the
    /// export reads before it builds them.
    /// </summary>
    public interface IFloorPanelWriter
    {
        /// <summary>The extension of the files the writer writes (without the dot).</summary>
        string Extension { get; }

        /// <summary>The unit of the distances the writer writes: the panel objects are built in it.</summary>
        LengthUnits DistanceUnitType { get; }

        /// <summary>The panel's header: the file version, the software, the job and the panel's extent.</summary>
        bool WriteHeader(FloorPanelObj panel, SchemeDef options, string softwareVersion, string jobID);

        bool WriteJoists(IEnumerable<FloorMemberObj> joists);

        bool WriteTrusses(IEnumerable<FloorMemberObj> trusses);

        bool WriteAccessories(IEnumerable<FloorMemberObj> accessories);

        bool WriteBeams(IEnumerable<FloorMemberObj> beams);

        bool WriteDecking(IEnumerable<FloorMemberObj> decking);

        /// <summary>The lines of nails that fasten the decking to the members under it.</summary>
        bool WriteNailing(IEnumerable<NailingLineObj> nailings, SchemeDef options);

        bool WriteLiftingPoints(IEnumerable<LiftingPointObj> liftingPoints, SchemeDef options);

        /// <summary>The cuts along the panel's perimeter (its decking outline), where the scheme asks for perimeter trimming.</summary>
        bool WritePerimeterRoutLines(PolygonN perimeterRoutLines, IEnumerable<FloorMemberObj> decking, SchemeDef options);

        /// <summary>The obstructions cut through the panel, from the height zCoord (the panel's top).</summary>
        bool WriteObstructions(IEnumerable<ObstructionObj> obstructions, SchemeDef options, float zCoord);
    }
}
