using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.Shared;

// What a wall gives the MCAD export (written from part 204's calls, as the IFC export's arguments
// are): the wall as a whole, the components it holds, and the errors met while exporting them.
namespace Daldaren.ServiceInterfaces.MCADExporter
{
    /// <summary>The kind of error met while exporting an entity.</summary>
    public enum MCADExceptionTypeEnum
    {
        InvalidMCADEntity
    }

    /// <summary>An error met while exporting an entity, as its export throws it.</summary>
    public class MCADExportException : Exception
    {
        public MCADExportException(string message, MCADExceptionTypeEnum type) : base(message)
        {
            Type = type;
        }

        public MCADExceptionTypeEnum Type { get; }
    }

    /// <summary>What an entity exports: its name, id, shape, colour and placement.</summary>
    public abstract class MCADExportArgs
    {
        protected MCADExportArgs(string name, Guid id)
        {
            Name = name;
            ID = id;
        }

        public string Name { get; set; }

        public Guid ID { get; set; }

        public Mesh Mesh { get; set; }

        public Color Color { get; set; }

        public Transform3D Transform { get; set; }
    }

    /// <summary>A component of a wall and the parts (members, obstructions) it exports.</summary>
    public class WallComponentMCADExportArgs : MCADExportArgs
    {
        private readonly List<object> parts = new List<object>();

        public WallComponentMCADExportArgs(string name, Guid id) : base(name, id)
        {
        }

        public WallComponentMCADExportArgs(string name, Guid id, Mesh mesh, Color? color, Transform3D transform) : base(name, id)
        {
            Mesh = mesh;
            Color = color ?? Color.Empty;
            Transform = transform;
        }

        public IEnumerable<object> Parts
        {
            get { return parts; }
        }

        public void Add(MCADExportArgs part)
        {
            parts.Add(part);
        }

        public void Add(PanelObstructionMCADExportArgs obstruction)
        {
            parts.Add(obstruction);
        }
    }

    /// <summary>A wall: its outline, and its components in order.</summary>
    public class WallCollectionMCADExportArgs : MCADExportArgs
    {
        private readonly List<MCADExportArgs> components = new List<MCADExportArgs>();
        private readonly List<string> errors = new List<string>();

        public WallCollectionMCADExportArgs(string name, Guid id) : base(name, id)
        {
        }

        public IEnumerable<MCADExportArgs> Components
        {
            get { return components; }
        }

        /// <summary>The errors met with the wall's components, one line each.</summary>
        public IEnumerable<string> Errors
        {
            get { return errors; }
        }

        public void Add(MCADExportArgs component)
        {
            components.Add(component);
        }

        /// <summary>Records the error an entity's export threw.</summary>
        public void AddError(IEntity entity, MCADExportException exception)
        {
            errors.Add(exception.Type + ": " + entity.EntityName + ", " + exception.Message);
        }

        /// <summary>Records an error: its kind and the names it concerns (those given, in order).</summary>
        public void AddError(string entityName, string objectName, string propertyName, string memberName, MCADExceptionTypeEnum type)
        {
            var names = new List<string>();
            foreach (string name in new[] { entityName, objectName, propertyName, memberName })
                if (!string.IsNullOrEmpty(name))
                    names.Add(name);
            errors.Add(type + ": " + string.Join(", ", names));
        }
    }
}
