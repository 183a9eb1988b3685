/*
 * Carries one provider's persisted payload: its id as an XML attribute and a memory blob, plus a
 * group tree and selected data ids that are excluded from XML and data-contract serialization.
 * ClearNonPersistedData nulls those two excluded members after the base class's own clearing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.DataTransferLib
{

    [PersistentlySerializable]
    public class ProviderData : PersistedData
    {
        private Guid _id;
        private MemoryBlob _blob;
        private DataTransferGroupNode _groupNode;
        private IEnumerable<ISelectedItem<string>> _selectedDataIds;



        [XmlAttribute]
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        public MemoryBlob Blob
        {
            get { return _blob; }
            set { _blob = value; }
        }
        
        /// <summary>
        /// Left out of serialized output, so this and SelectedDataIds are null after a round trip
        /// through serialization.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public DataTransferGroupNode GroupNode
        { get { return _groupNode; } set { _groupNode = value;} }
        
        [XmlIgnore]
        [IgnoreDataMember]
        public IEnumerable<ISelectedItem<string>> SelectedDataIds
        {
            get { return _selectedDataIds; }
            set { _selectedDataIds = value; }
        }

        public override void ClearNonPersistedData()
        {
            base.ClearNonPersistedData();
            this.GroupNode = null;
            this.SelectedDataIds = null;
        }
    }
}
