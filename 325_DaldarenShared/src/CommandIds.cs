namespace Daldaren.Shared
{
    /// <summary>
    /// Command ids every manager shares: the root of a manager's top menu, which only holds its
    /// sub-commands (part 047). No manager's command collection hands it out (those start above
    /// 100000).
    /// </summary>
    public static class GlobalStrings
    {
        public const int CmdIDRootTopMenu = 1;
    }

    /// <summary>
    /// The views a command step names by id: the plan workspace is the plan view (part 047).
    /// </summary>
    public static class CommandIds
    {
        public const ViewType ViewId_LormeNixPlanWorkspace = ViewType.PlanView;
    }
}
