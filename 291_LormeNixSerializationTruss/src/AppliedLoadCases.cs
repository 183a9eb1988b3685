/*
 * Rules for which load cases are applied, from all cases to load-type conditions, with implicit
 * values 0 to 6.
 */
using LormeNix.Serialization.Truss;

namespace LormeNix.Serialization.Truss
{
    public enum AppliedLoadCases
    {
        AllLoadCases,
        UserDefined,
        UnbalancedLoadCases,
        IfLoadTypeExist,
        IfMemberContainsLoadType,
        IfMemberContainsLiveLoad,
        AllLoadCasesMaxLoad
    }
}
