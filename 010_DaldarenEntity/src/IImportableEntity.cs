using Daldaren.ServiceInterfaces.Importing;
using System.Collections.Generic;
namespace Daldaren.Entity
{
    /// <summary>
    /// Implemented by imported items; the tag list is replaceable through the setter.
    /// </summary>
    public interface IImportableEntity
    {
        // Metadata created or extracted during importing
        List<CreationTagData> CreationTags { get; set; }
    }
}
