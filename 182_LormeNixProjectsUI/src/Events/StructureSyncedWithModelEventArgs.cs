/*
 * Payload for a structure synced with a model, carrying the manual component settings as an XML
 * string that is stored unparsed and unchecked; the structure id lives in the base class.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public sealed class StructureSyncedWithModelEventArgs : StructureModelOperationBaseEventArgs
    {
        private readonly string _manualComponentSettingsXML;

        public StructureSyncedWithModelEventArgs(Guid structureId, string manualComponentSettingsXML)
            : base(structureId)
        {
            _manualComponentSettingsXML = manualComponentSettingsXML;    
        }

        public string ManualComponentSettingsXML
        {
            get { return _manualComponentSettingsXML; }
        }
    }
}
