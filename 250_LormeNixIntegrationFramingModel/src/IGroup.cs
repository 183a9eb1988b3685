/*
 * Describes a named group with optional application selection and cutting scheme ids, nested
 * subgroups, and its entity items both as a sequence and as a list.
 */
using System;
using System.Collections.Generic;
using LormeNix.FabricatedItems;

namespace LormeNix.Integration.FramingModel
{
    public interface IGroup
    {
        Guid Id { get; }
        string Name { get; }
        Guid? ApplicationSelectionID { get; }
        Guid? CuttingSchemeID { get; }
        IEnumerable<IGroup> Subgroups { get; }
        IEnumerable<IEntityItem> EntityItems { get; }
        IList<IEntityItem> ItemList { get; }
    }
}
