/*
 * Business component for employee skills, a child entity, with a factory that builds one from a
 * selection list item.
 */
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.BC;
using System;

namespace LormeNix.Administration.BusinessLogic.UserManagement
{
  public class EmployeeSkillBC : ChildEntityBC<EmployeeSkill>
  {
    public static EmployeeSkill CreateEmployeeSkill(ApplicationSelectionListItem skill)
    {
      // A null item gives null; otherwise the skill gets a fresh Guid.
      if (skill != null)
      {
        return new EmployeeSkill(Guid.NewGuid(), skill.Id)
        {
          Skill = skill
        };
      }

      return null;
    }
  }
}
