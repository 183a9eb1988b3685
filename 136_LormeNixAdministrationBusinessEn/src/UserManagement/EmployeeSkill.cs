/*
 * Links an employee skill record to a selection-list skill by Guid, with an optional loaded
 * ApplicationSelectionListItem for the skill itself; both setters raise a change event only when
 * the new value differs from the stored one.
 */
using System;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.UserManagement
{
    [Serializable]
    public class EmployeeSkill : BaseEntity
    {
        private Guid _skillId;
        [Associate("_skillId")]
        private ApplicationSelectionListItem _skill;

        public Guid SkillId
        {
            get { return _skillId; }
            set
            {
                if (!_skillId.Equals(value))
                {
                    _skillId = value;
                    this.OnPropertyChanged("SkillId");
                }
            }
        }

        public ApplicationSelectionListItem Skill
        {
            get { return _skill; }
            // Only code in this assembly can set it, and setting it does not update SkillId.
            internal set
            {
                if (_skill != value)
                {
                    _skill = value;
                    OnPropertyChanged("Skill");
                }
            }
        }

        public EmployeeSkill()
        { }
        public EmployeeSkill(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// The timestamp may be omitted, leaving the default SqlBinary value.
        /// </summary>
        public EmployeeSkill(Guid id, Guid skillId, System.Data.SqlTypes.SqlBinary timeStamp = default)
            : base(id)
        {
            _skillId = skillId;
            TimeStamp = timeStamp;
        }
    }
}
