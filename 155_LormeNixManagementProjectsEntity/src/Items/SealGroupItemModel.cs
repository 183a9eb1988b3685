/*
 * Marks a group item that belongs to a seal group and exposes its one seal item, which uses this
 * item's key as its own.
 */
using LormeNix.Management.Projects.EntityFramework.Models.BaseModels;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    public sealed class SealGroupItemModel : BaseStructureGroupItemModel<SealGroupModel>
    {
        [InverseProperty(nameof(SealItemModel.SealGroupItem))]
        public SealItemModel SealItem { get; private set; }
    }
}
