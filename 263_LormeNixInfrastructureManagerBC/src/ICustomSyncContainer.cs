using System.Collections;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
 /// <summary>
 /// Some parent entity is composed of different container (list/collection) of the same child entities
 /// </summary>
    public interface ICustomSyncContainer
    {
        /// <summary>
        /// Lets a parent that holds several lists of the same child type choose the list from the
        /// change itself, not from the child type alone.
        /// </summary>
        IList GetContainer(ChangedEntity changedEntity, BaseEntity parent);
    }

 }
