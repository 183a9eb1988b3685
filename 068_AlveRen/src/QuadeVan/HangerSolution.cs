/*
 * Wraps a list of HangerModel entries as one protobuf-net message. The list is created once and
 * has no setter, so deserialization appends into it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;




namespace QuadeVan
{
    [ProtoContract]
    [Serializable]
    public class HangerSolution : IExtensible
    {

        private readonly List<HangerModel> _hangers = new List<HangerModel>();

        private IExtension extensionObject;

        [ProtoMember(1)]
        public List<HangerModel> hangers
        {
            get { return _hangers; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
