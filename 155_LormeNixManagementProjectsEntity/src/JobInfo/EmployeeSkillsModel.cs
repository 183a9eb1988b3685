/*
 * Maps one skill of an employee, joining the employee to a selection list entry.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("BusinessMgmt.EmployeeSkills")]
    public sealed class EmployeeSkillsModel
    {
        public EmployeeModel Employee { get; private set; }

        [Column("EmployeesId")]
        [ForeignKey("Employee")]
        public Guid EmployeeId { get; private set; }

        [Column("EmployeeSkillsId")]
        [Key]
        public Guid Id { get; private set; }

        [Column("SelectionListsId")]
        [ForeignKey("Skill")]
        public Guid SelectionListId { get; private set; }

        public ApplicationSelectionListModel Skill { get; set; }
    }
}
