using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The multi family phase look-ups the projects screens (part 182) call: a project's phases
    /// and a phase by its database id, handed on to the phase DAC (117) and its stored procedures.
    /// </summary>
    public partial class MultiFamilyPhaseManagerBC
    {
        public List<MultiFamilyPhase> GetMultiFamilyPhasesByProjectId(long projectId)
        {
            return ((MultiFamilyPhaseDAC)DAC).GetMultiFamilyPhasesByProjectId(projectId);
        }

        public MultiFamilyPhase GetMultiFamilyPhaseByPhaseId(long phaseId)
        {
            return ((MultiFamilyPhaseDAC)DAC).GetMultiFamilyPhaseByPhaseId(phaseId);
        }
    }

    /// <summary>
    /// The multi family level look-ups the projects screens (part 182) call: a phase's levels and
    /// a level by its database id, handed on to the level DAC (117) and its stored procedures.
    /// </summary>
    public partial class MultiFamilyLevelManagerBC
    {
        public List<MultiFamilyLevel> GetMultiFamilyLevelsByPhaseId(long phaseId)
        {
            return ((MultiFamilyLevelDAC)DAC).GetMultiFamilyLevelsByPhaseId(phaseId);
        }

        public MultiFamilyLevel GetMultiFamilyLevelByLevelId(long levelId)
        {
            return ((MultiFamilyLevelDAC)DAC).GetMultiFamilyLevelByLevelId(levelId);
        }
    }
}
