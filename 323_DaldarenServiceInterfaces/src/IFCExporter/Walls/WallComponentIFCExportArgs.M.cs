using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces.Importing;

namespace Daldaren.ServiceInterfaces.IFCExporter.Walls
{
    // The forms part 204's wall components (and a wall's obstructions) make their export
    // arguments by.
    public partial class WallComponentIFCExportArgs
    {
        public WallComponentIFCExportArgs()
        {
        }

        /// <summary>
        /// A component of the given name, switch mask and id, carrying the tags its importer put
        /// on it (each under its kind's name).
        /// </summary>
        public WallComponentIFCExportArgs(string name, Mask mask, Guid id, IEnumerable<CreationTagData> creationTags)
        {
            Name = name;
            Mask = mask;
            ID = id;
            if (creationTags != null)
            {
                foreach (CreationTagData tag in creationTags)
                {
                    if (tag != null)
                        CreationTags.Add(new IFCCreationTag { Name = tag.GetType().Name, Value = tag });
                }
            }
        }

        /// <summary>As above, placed by the given transform (null: where its parent is).</summary>
        public WallComponentIFCExportArgs(string name, Mask mask, Guid id, IEnumerable<CreationTagData> creationTags, Transform3D transform)
            : this(name, mask, id, creationTags)
        {
            Transform = transform;
        }
    }
}
