using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// The material cost substitutor the projects shell registers for its screens; it is the
    /// dashboard's substitutor (part 028 registers that one), which holds no members yet.
    /// </summary>
    public class MaterialCostSubstitutorUI : MaterialCostSubstitutor
    {
    }
}
