/*
 * Narrows the base structure group to a seal group, reports its business object type as SealGroup,
 * and links the one seal whose key is this group's key.
 */
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    public sealed class SealGroupModel : BaseStructureGroupModel
    {
        [InverseProperty(nameof(Items.SealModel.SealGroup))]
        public SealModel Seal { get; private set; }

        public override BusinessObjectType BusinessObjectType => BusinessObjectType.SealGroup;
    }
}
