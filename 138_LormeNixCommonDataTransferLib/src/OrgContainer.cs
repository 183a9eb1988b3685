/*
 * Holds the persisted data for one organization: a name attribute, a list of blocks and a list of
 * provider data entries. The list setters turn null into an empty list, so both lists stay
 * non-null and IsEmpty, GetBlock, Clear and ClearNonPersistedData use them without checks.
 * ClearNonPersistedData passes the call on to each block and provider after the base class clears
 * its own part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.DataTransferLib
{

    [PersistentlySerializable]
    public sealed class OrgContainer : PersistedData
    {
        
        private string _name;
        private List<BlockContainer> _blocks;
        private List<ProviderData> _providers;



        public OrgContainer()
        {
            this.Blocks = null;
            this.Providers = null;
        }
        
        public OrgContainer(OrgContainer copy)
        {
            if (copy == null) { throw new ArgumentNullException(nameof(copy)); }
            this.Name = copy.Name;
            // The copy gets new lists holding the same block and provider objects, so editing an
            // element through either container affects both, while adding or removing items does
            // not.
            this.Blocks = new List<BlockContainer>(copy.Blocks);
            this.Providers = new List<ProviderData>(copy.Providers);
        }
        
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        [XmlArrayItem("Block")]
        public List<BlockContainer> Blocks
        {
            get { return _blocks; }
            set { _blocks = value ?? new List<BlockContainer>(); }
        }
        
        [XmlArrayItem("Provider")]
        public List<ProviderData> Providers
        {
            get { return _providers; }
            set { _providers = value ?? new List<ProviderData>();}
        }
        
        public bool IsEmpty
        {
            get { return _blocks.Count == 0 && _providers.Count == 0; }
        }
        
        public BlockContainer GetBlock(BlockContainer.BlockType type)
        {
            // Returns the first block of the given type, or null when none matches.
            return _blocks.FirstOrDefault((item) => item.Type == type);
        }

        public override void Clear()
        {
            base.Clear();
            _name = null;
            _blocks.Clear();
            _providers.Clear();
        }

        public override void ClearNonPersistedData()
        {
            base.ClearNonPersistedData();
            foreach (var block in _blocks)
            { block.ClearNonPersistedData(); }
            foreach (var provider in _providers)
            { provider.ClearNonPersistedData(); }
        }
    }
}
