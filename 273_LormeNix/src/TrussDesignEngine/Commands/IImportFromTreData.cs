/*
 * Describes the data of an import of the kind named by ImportFromTreCommand.TreFileType. It covers
 * top and bottom chord points, the high left and right extremes, bearings, basics and heel
 * options, the shape and its variables, and floor details and zones. It also covers lumber
 * defaults, notes, dimensions and sheathings, and carries an error string.
 */
using System;
using System.Collections.Generic;
using LormeNix.Bearings;
using LormeNix.Defaults;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.DescriptiveTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.TrussBase;

namespace LormeNix.TrussDesignEngine.Commands
{
    public interface IImportFromTreData
    {
        ImportFromTreCommand.TreFileType FileType { get; }
        /// <summary>
        /// TcPoints and BcPoints are exposed as List instances, so a holder of this interface can
        /// change their contents.
        /// </summary>
        List<Point2D> TcPoints { get; }
        List<Point2D> BcPoints { get; }
        Point2D HighLeftExtreme { get; }
        Point2D HighRightExtreme { get; }
        IEnumerable<IBearing> BearingInfo { get; }
        IBasics Basics { get; }
        IHeelOptions HeelOptions { get; }
        ModeledTruss.DescriptiveTruss.ITrussShapeIdentifier Shape { get; }
        IEnumerable<ILineParameterVariable> ShapeVariables { get; }
        String ErrorString { get; }

        ITrussDetailCollection FloorDetails { get; }
        IEnumerable<IFloorZone> FloorZones { get; }
        Guid EntityTypeID { get; }
        List<TrussLumberDefaults> TrussLumberDefaults { get; }

        IEnumerable<IDrawingNote> DrawingNotes { get; }
        IEnumerable<IDimension> UserDimensions { get; }
        IEnumerable<IDimensionAngle> AngularDimensions { get; }

        IEnumerable<ISheathingData> Sheathings { get; }
    }
}
