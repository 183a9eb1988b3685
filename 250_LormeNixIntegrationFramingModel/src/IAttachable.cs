/*
 * Describes an item attached to a parent entity: the parent's id, whether it is factory fitted,
 * fastener only or nailed, its material and its connection details.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.FramingModel
{
    public interface IAttachable : IModelEntityItem, IEntityItem
    {
        Guid AttachedParentId { get; }
        bool IsFactoryFitted { get; }
        bool IsFastenerOnly { get; }
        bool IsNailed { get; }
        IMaterial Material { get; }
        IAttachmentDetails AttachmentDetails { get; }
    }
}
