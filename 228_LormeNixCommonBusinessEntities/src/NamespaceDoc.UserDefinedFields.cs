namespace LormeNix.Common.BusinessEntities.Calendars
{
    /// <summary>
    /// The user-defined fields' data access (part 074) imports this namespace and calls none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Calendars.Conditions
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Calendars.WorkstationAutoAssignTimings
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Calendars.WorkstationClosures
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ReportDefinitions
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ReportDefinitions.ReportBlocks
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.SalesDeliveryAreaControls
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.SalesDeliveryAreaControls.Exceptions
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ScheduledEvents
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ScheduledEvents.Actions
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ScheduledEvents.Actions.Emails
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ScheduledEvents.Conditions
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Selections
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.SelectionSources
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Triggers
{
    /// <summary>
    /// The same for this namespace, imported by the user-defined fields' data access.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Organization
{
    /// <summary>
    /// The same for this namespace, imported by the common business controllers (part 122).
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
