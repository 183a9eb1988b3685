/*
 * Nests one tax rate group inside another, as a row of a join table. ParentTaxRateGroup is the
 * owning group, whose TaxRateGroupAssignments collection holds this row, and AssignedTaxRateGroup
 * is the child group whose types get pulled in. ListOrder gives the row's position among its
 * siblings.
 */
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.TaxRates
{
    [Table( "BusinessMgmt.TaxRateGroupGroups")]
    public class TaxRateGroupAssignment : ITaxRateGroupAssignment
    {
        [Column("TaxRateGroupGroupsId"), Key]
        public Guid Id { get; private set; }

        /// <summary>
        /// The child group's key. Its rate types are the ones that a parent's GetAllTaxRateTypes
        /// collects.
        /// </summary>
        [Column("TaxRateGroupsId"), ForeignKey("AssignedTaxRateGroup")]
        public Guid AssignedTaxRateGroupId { get; private set; }

        /// <summary>
        /// The group that contains this assignment. It maps to the inverse collection
        /// TaxRateGroupAssignments on TaxRateGroupModel.
        /// </summary>
        [Column("ParentTaxRateGroupsId"), ForeignKey("ParentTaxRateGroup")]
        public Guid ParentTaxRateGroupId { get; set; }

        [Column("ListOrder")]
        public int SequenceOrder { get; set; }

        public TaxRateGroupModel AssignedTaxRateGroup { get; private set; }
        /// <summary>
        /// Exposes the concrete navigation through the interface, and is what lets the group
        /// traversal descend into the child's own assignments.
        /// </summary>
        ITaxRateGroup ITaxRateGroupAssignment.AssignedTaxRateGroup => AssignedTaxRateGroup;
        public virtual TaxRateGroupModel ParentTaxRateGroup { get; private set; }
    }
}
