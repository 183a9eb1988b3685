using System;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.ServiceInterfaces.Importing
{
    /// <summary>
    /// The data an imported production item (a wall member, a part of an opening) was read with:
    /// what the item is.
    /// </summary>
    [Serializable]
    public abstract class ImportProductionArgsBase : EntityImportArgs
    {
        /// <summary>
        /// What an imported item is. A plain wall member carries its member type's value
        /// (Daldaren.Member.MemberType, which the wall component reads it as); the parts of a rough
        /// opening are numbered after every member type.
        /// </summary>
        public enum EntityType
        {
            rough_opening_header = 1 << 16,
            rough_opening_kingstud,
            rough_opening_trimmer
        }

        public EntityType Type { get; set; }
    }
}
