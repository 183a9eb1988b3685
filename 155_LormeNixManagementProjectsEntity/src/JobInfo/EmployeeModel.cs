/*
 * Maps an employee tied to a personnel record, with an active flag, an optional facility and a set
 * of skills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("BusinessMgmt.Employees")]
    public sealed class EmployeeModel
    {
        [InverseProperty("Employee")]
        public ICollection<EmployeeSkillsModel> Skills { get; private set; }

        [Column("FacilitiesId")]
        public Guid? FacilityId { get; private set; }

        [Column("EmployeesId")]
        [Key]
        public Guid Id { get; private set; }

        [Column("IsActive")]
        public bool IsActive { get; private set; }

        [Column("PersonnelId")]
        [ForeignKey("Personnel")]
        public Guid PersonnelId { get; private set; }

        public PersonnelModel Personnel { get; private set; }

    }
}
