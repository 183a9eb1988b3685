/*
 * Payload naming only the structure whose import pattern changed; StructureId comes from
 * StructureModelOperationBaseEventArgs.
 */
using System;
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class StructureImportPatternChangedEventArgs : StructureModelOperationBaseEventArgs
    {
        public StructureImportPatternChangedEventArgs(Guid structureId)
            :base(structureId)
        {
            
        }
    }
}
