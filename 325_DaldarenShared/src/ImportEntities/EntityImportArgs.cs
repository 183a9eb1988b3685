using System;

namespace Daldaren.Shared.ImportEntities
{
    /// <summary>
    /// The data an imported (traced) entity was read with; each kind of import derives its own
    /// args from it (ServiceInterfaces, Daldaren.ServiceInterfaces.Importing).
    /// </summary>
    [Serializable]
    public abstract class EntityImportArgs
    {
    }
}
