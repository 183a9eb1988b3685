/*
 * Prism event carrying a structure's imported model, order transaction and pattern details.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class StructureImportedModelEvent : PubSubEvent<StructureImportedModelEventArgs>
    {
    }
}
