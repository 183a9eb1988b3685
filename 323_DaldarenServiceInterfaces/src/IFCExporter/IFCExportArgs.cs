using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Favorites;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;

// The arguments an entity gives the IFC export (IFCExporter.dll, part 035), which no part declares:
// written from the export's calls, with only the members it reads.
namespace Daldaren.ServiceInterfaces.IFCExporter
{
    /// <summary>
    /// What an entity exports: its id, name, display switches, shape, placement, colour, IFC type
    /// names and material, and the errors met while exporting it.
    /// </summary>
    public abstract class IFCExportArgs
    {
        private readonly List<string> errors = new List<string>();

        public Guid ID { get; set; }

        public string Name { get; set; }

        public Mask Mask { get; set; }

        /// <summary>
        /// Whether the view must show all of the mask's switches (not one of them).
        /// </summary>
        public bool VisibleFullMask { get; set; }

        public Mesh Mesh { get; set; }

        public Color Color { get; set; }

        public Transform3D Transform { get; set; }

        /// <summary>
        /// The name of the IFC type; blank gives the kind's name.
        /// </summary>
        public string TypeName { get; set; }

        public string ElementTypeName { get; set; }

        public MaterialIfcExportArgs Material { get; set; }

        /// <summary>
        /// The entity's tags (building, location) as the user labelled them.
        /// </summary>
        public List<IFCCreationTag> CreationTags { get; } = new List<IFCCreationTag>();

        /// <summary>
        /// The errors met with this entity and with the entities its arguments hold.
        /// </summary>
        public IEnumerable<string> Errors
        {
            get { return errors.Concat(Parts.SelectMany(p => p.Errors)); }
        }

        /// <summary>
        /// Records an error: its kind and the names it concerns (those given, in order).
        /// </summary>
        public void AddError(string entityName, string objectName, string propertyName, string memberName, IFCExceptionTypeEnum type)
        {
            var names = new[] { entityName, objectName, propertyName, memberName }.Where(n => !string.IsNullOrEmpty(n));
            errors.Add(type + ": " + string.Join(", ", names));
        }

        /// <summary>
        /// Records the error an entity's export met: the entity's kind and name, and the error's
        /// text and kind.
        /// </summary>
        public void AddError(IEntity entity, IFCExportException exception)
        {
            AddError(entity == null ? null : entity.EntityTypeName, entity == null ? null : entity.EntityName, exception.Message, null, exception.ExceptionType);
        }

        /// <summary>
        /// The arguments of the entities these arguments hold.
        /// </summary>
        protected virtual IEnumerable<IFCExportArgs> Parts
        {
            get { return Enumerable.Empty<IFCExportArgs>(); }
        }
    }

    /// <summary>
    /// Arguments that hold the arguments of other entities, in order.
    /// </summary>
    public abstract class IFCExportArgsCollection<T> : IFCExportArgs, IEnumerable<T> where T : IFCExportArgs
    {
        private readonly List<T> items = new List<T>();

        public void Add(T item)
        {
            items.Add(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected override IEnumerable<IFCExportArgs> Parts
        {
            get { return items; }
        }
    }

    /// <summary>
    /// A tag of an entity: its label and value.
    /// </summary>
    public class IFCCreationTag
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// A material of an exported entity and its ply count.
    /// </summary>
    public class MaterialIfcExportArgs
    {
        public string Material { get; set; }

        public int Ply { get; set; }
    }

    /// <summary>
    /// A layer of a layered material (wall, floor, roof): its material, description and thickness.
    /// </summary>
    public class MaterialLayerIFCExportArgs
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public float Thickness { get; set; }
    }

    /// <summary>
    /// The layers of a layered material, from the reference line outwards.
    /// </summary>
    public class MaterialLayerIFCExportArgsCollection
    {
        public List<MaterialLayerIFCExportArgs> Layers { get; } = new List<MaterialLayerIFCExportArgs>();

        public float OffsetFromReferenceLine { get; set; }
    }

    /// <summary>
    /// A connector (fastener) of the model.
    /// </summary>
    public class ConnectorIfcExportArgs : IFCExportArgs
    {
        public FastenerTypeEnum Type { get; set; }
    }

    /// <summary>
    /// How an export is made: schema, levels of detail, units, and the view and favourite
    /// properties it follows (none: every entity, no properties).
    /// </summary>
    public class IFCExportCreationArgs
    {
        public IFCExportCreationArgs(IFCVersion schemaVersion, IFCLOD trussLOD, IFCLOD wallLOD, IFCExportUnits exportUnits, VisibilityChecker selectedVisibilityChecker, FavoriteProperties selectedPropertyFilter)
        {
            SchemaVersion = schemaVersion;
            TrussLOD = trussLOD;
            WallLOD = wallLOD;
            ExportUnits = exportUnits;
            SelectedVisibilityChecker = selectedVisibilityChecker;
            SelectedPropertyFilter = selectedPropertyFilter;
        }

        public IFCVersion SchemaVersion { get; }

        public IFCLOD TrussLOD { get; }

        public IFCLOD WallLOD { get; }

        public IFCExportUnits ExportUnits { get; }

        public VisibilityChecker SelectedVisibilityChecker { get; }

        public FavoriteProperties SelectedPropertyFilter { get; }
    }

    /// <summary>
    /// An export failure of a given kind.
    /// </summary>
    public class IFCExportException : Exception
    {
        public IFCExportException(string message, IFCExceptionTypeEnum exceptionType)
            : base(message)
        {
            ExceptionType = exceptionType;
        }

        public IFCExceptionTypeEnum ExceptionType { get; }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.Interfaces
{
    /// <summary>
    /// An entity that exports itself to IFC.
    /// </summary>
    public interface IExportIFC
    {
        IFCExportArgs GetIFCExportArgs(IFCExportCreationArgs creationArgs);
    }

    /// <summary>
    /// A plane (roof, ceiling) that exports itself to IFC.
    /// </summary>
    public interface IExportPlaneIFC
    {
        Planes.PlaneIFCExportArgs GetPlaneIFCExportArgs();
    }
}

namespace Daldaren.ServiceInterfaces.Importing
{
    /// <summary>
    /// The kinds of wall openings.
    /// </summary>
    public enum IfcOpeningType
    {
        WINDOW,
        DOOR
    }
}
