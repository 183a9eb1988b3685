using System;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.ServiceInterfaces.Importing.Plane
{
    /// <summary>
    /// An imported roof or ceiling plane: its pitch.
    /// </summary>
    [Serializable]
    public class PlaneImportArgs : EntityImportArgs
    {
        public float Pitch { get; set; }
    }
}
