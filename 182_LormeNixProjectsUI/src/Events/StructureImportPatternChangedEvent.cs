/*
 * Prism event naming a structure whose import pattern changed.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class StructureImportPatternChangedEvent : PubSubEvent<StructureImportPatternChangedEventArgs>
    {
       
    }
}
