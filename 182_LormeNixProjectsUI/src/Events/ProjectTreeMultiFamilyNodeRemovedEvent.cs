using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.UI.Events;
using LormeNix.Projects.UI.Dialogs.MultiFamily;
using Prism.Events;

namespace LormeNix.Projects.UI.Events;

/// <summary>
/// An <see cref="PubSubEvent{TPayload}"/> representing that a list of nodes were removed from the multi family tree structure
/// </summary>
public sealed class ProjectTreeMultiFamilyNodeRemovedEvent : PubSubEvent<ProjectTreeMultiFamilyNodeRemovedEventArgs>
{

}

/// <summary>
/// The payload for the <see cref="ProjectTreeMultiFamilyNodeRemovedEvent"/>
/// </summary>
public sealed class ProjectTreeMultiFamilyNodeRemovedEventArgs : ShellAwareEventArgs
{
    /// <summary>
    /// ToList copies the nodes at construction, so later changes to the source do not show here; a
    /// null sequence throws.
    /// </summary>
    public ProjectTreeMultiFamilyNodeRemovedEventArgs(Guid shellId, IEnumerable<ProjectPlannerNode> nodes) : base(shellId)
    {
        RemovedNodes = nodes.ToList();
    }

    /// <summary>
    /// Gets the <see cref="ProjectPlannerNode"/> representing the nodes that were removed from the multi family tree structure
    /// </summary>
    public IReadOnlyCollection<ProjectPlannerNode> RemovedNodes { get; }
}
