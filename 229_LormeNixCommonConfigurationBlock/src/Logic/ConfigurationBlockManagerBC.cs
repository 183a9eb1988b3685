/*
 * Builds, finds and changes configuration blocks attached to a tree of organizations. Writes
 * (insert, delete, merge, move, validate) go through TransactionManager to ConfigurationBlockBC,
 * and only when no broken rules come back do they update the in-memory Blocks lists. Lookups work
 * on the loaded tree. They walk up through Parent or through the cached organization found by
 * ParentId, down through ChildOrganizations, or both. Block type ids come from Config.Settings,
 * either by element name or by element type. A process-wide Instance is shared with
 * OrganizationManagerBC, which calls GetByOrganization while it realizes each organization. In
 * turn, Get resolves the root through the organization provider.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;
using LormeNix.Common.ConfigurationBlockComponent.Utility;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities.Caching;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

#endregion

namespace LormeNix.Common.ConfigurationBlockComponent.Logic {
    public sealed class ConfigurationBlockManagerBC : IConfigurationBlockManagerBC {
        /// <summary>
        /// Holds the most recently constructed manager. The public constructor overwrites it, so
        /// the last one built is what Instance returns.
        /// </summary>
        static private ConfigurationBlockManagerBC _instance;
        static public ConfigurationBlockManagerBC Instance {
            get {
                // Lazy creation goes through the private chain of constructors, which itself
                // assigns _instance via the setter.
                if (_instance == null)
                    _instance = new ConfigurationBlockManagerBC();
                return _instance;
            }
            private set => _instance = value;
        }

        private readonly IEntityCacheFactory _cacheFactory = EntityCacheFactory.Instance;

        private readonly IOrganizationProvider _organizationProvider;
        private readonly IConfigurationBlockAwareModel _configurationBlockAwareModel;

        /// <summary>
        /// Builds the block from the organization's id, then sets the back-reference so the new
        /// block knows its owner.
        /// </summary>
        public static IConfigurationBlock Create(IOrganization organization, Block blockDefinition) {
            var block = Create(organization.Id, blockDefinition);
            block.Organization = organization;
            return block;
        }

        /// <summary>
        /// Instantiates one element per definition entry by its assembly-qualified type name,
        /// copying only Dependencies. Entries whose object is not a ConfigurationBlockElement are
        /// skipped, so the result may hold fewer elements than the definition has.
        /// </summary>
        public static IConfigurationBlock Create(Guid organizationId, Block blockDefinition) {
            var elements = new List<ConfigurationBlockElement>();

            foreach (var blockElement in blockDefinition.Elements) {
                var type = Type.GetType(blockElement.Type);

                var instance = Activator.CreateInstance(type) as ConfigurationBlockElement;
                if (instance != null) {
                    instance.Dependencies = blockElement.Dependencies;
                    elements.Add(instance);
                }
            }

            // The definition's GroupId becomes the block type id, which matches how
            // GetBlock(Block, Guid) searches.
            var configurationBlock = new ConfigurationBlock(blockDefinition.GroupId, organizationId);
            ((IConfigurationBlock)configurationBlock).Elements = elements.ToArray();
            return configurationBlock;
        }

        public static ConfigurationBlock GetInOrganizationByType<TElement>(IOrganization org) {
            // Maps the element class name, for example the name of TElement, to its block type id
            // through the configuration settings.
            var blockType = Config.Settings.GetBlockTypeIdByElementName(typeof (TElement).Name);
            return GetInOrganizationByType(org, blockType);
        }

        public static ConfigurationBlock GetInOrganizationByType(IOrganization org, Guid blockType) {
            if (org != null) {
                // Returns the first block of the type in this organization only, with no walk to
                // parents. Each entry is cast to ConfigurationBlock by the foreach. A null
                // organization gives null.
                foreach (ConfigurationBlock block in org.Blocks) {
                    if (block.BlockTypeId == blockType)
                        return block;
                }
            }
            return null;
        }

        public static IConfigurationBlock GetNearestConfigurationBlock(IOrganization org, Guid blockTypeId) {
            if (org == null) throw new ArgumentNullException("org");

            IConfigurationBlock block = null;

            // Climbs the Parent chain until one organization owns a block of this type. For
            // facility → region → root with only the root holding it, the loop runs three times
            // and returns the root's block, or null if none has it.
            while (block == null && org != null) {
                block = GetInOrganizationByType(org, blockTypeId);

                if (block != null)
                    break;

                org = org.Parent;
            }

            return block;
        }

        private ConfigurationBlockManagerBC()
            : this(null) { }

        private ConfigurationBlockManagerBC(IOrganizationProvider organizationProvider)
            : this(organizationProvider, null) { }

        public ConfigurationBlockManagerBC(
            IOrganizationProvider organizationProvider,
            IConfigurationBlockAwareModel configurationBlockAwareModel) {
            // A null provider is replaced by the mapped OrganizationManagerBC. The aware model may
            // stay null, which is why Delete uses the null-conditional call.
            if (organizationProvider == null)
                organizationProvider = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>();
            _organizationProvider = organizationProvider;
            _configurationBlockAwareModel = configurationBlockAwareModel;
            // Construction replaces the shared Instance with this object.
            Instance = this;
        }

        /// <summary>
        /// Looks the organization up in the entity cache, then falls back to ancestors. If the
        /// cache returns null, GetNearestConfigurationBlock throws ArgumentNullException.
        /// </summary>
        public IConfigurationBlock GetBlock(Block blockDefinition, Guid organizationId) {
            return GetByBlockType(organizationId, blockDefinition.GroupId);
        }

        public IConfigurationBlock GetBlock(Type elementType, Guid organizationId) {
            var blockType = Config.Settings.GetBlockTypeIdByElementName(elementType.Name);
            return GetByBlockType(organizationId, blockType);
        }

        public IConfigurationBlock GetBlock<TElement>(Guid organizationId) where TElement :
            ConfigurationBlockElement {
            Guid blockType = Config.Settings.GetBlockType<TElement>();
            return GetByBlockType(organizationId, blockType);
        }

        public IConfigurationBlock GetBlock<TElement>(IOrganization organization) where TElement :
            ConfigurationBlockElement {
            Guid blockType = Config.Settings.GetBlockType<TElement>();
            return GetNearestConfigurationBlock(organization, blockType);
        }

        /// <summary>
        /// Returns the cached organization's live Blocks list, not a copy, or null when the id is
        /// not cached.
        /// </summary>
        public IList<IConfigurationBlock> GetBlocks(Guid organizationId) {
            var organization = _cacheFactory.GetCache<Organization>().GetValue(organizationId);
            if (organization == null)
                return null;

            return organization.Blocks;
        }

        public IList<BrokenRule> Insert(IConfigurationBlock block, IConfigurationBlock parentBlock) {
            var brokenRuleList =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IList<BrokenRule>,
                        ConfigurationBlockBC>(ConfigurationBlockBC.CustomFunction.Insert, block, parentBlock);
            // Null and empty both mean success. The block is added to its owner's in-memory list
            // only in that case, and only if an owner is set.
            if (brokenRuleList == null || brokenRuleList.Count == 0) {
                if (block.Organization != null) {

                    block.Organization.Blocks.Add(block);
                }
            }

            return brokenRuleList;
        }

        public IList<BrokenRule> Delete(IConfigurationBlock block) {
            var brokenRuleList =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IList<BrokenRule>,
                        ConfigurationBlockBC>(ConfigurationBlockBC.CustomFunction.Delete, block);
            if (brokenRuleList == null || brokenRuleList.Count == 0) {
                if (block.Organization != null) {
                    // Before dropping the block from its organization, the aware model, if one was
                    // given, is told to forget the block's id.
                    _configurationBlockAwareModel?.Remove(block.Id);

                    block.Organization.Blocks.Remove(block);
                }
            }

            return brokenRuleList;
        }

        public IList<BrokenRule> ValidateForDatabaseDelete(IConfigurationBlock block) {
            var brokenRuleList =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IList<BrokenRule>,
                        ConfigurationBlockBC>(ConfigurationBlockBC.CustomFunction.ValidateForDatabaseDelete, block);
            return brokenRuleList;
        }

        public IList<BrokenRule> ValidateForDatabaseInsert(IConfigurationBlock block) {
            var brokenRuleList =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IList<BrokenRule>,
                        ConfigurationBlockBC>(ConfigurationBlockBC.CustomFunction.ValidateForDatabaseInsert, block);
            return brokenRuleList;
        }

        public IList<BrokenRule> Merge(IConfigurationBlock source, IConfigurationBlock destination) {
            var brokenRuleList =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IList<BrokenRule>,
                        ConfigurationBlockBC>(ConfigurationBlockBC.CustomFunction.Merge, source, destination);

            // On success the destination is added both to its organization and to the cached
            // organization with the same id, without duplicates.
            if (brokenRuleList == null || brokenRuleList.Count == 0)
                AddConfigurationBlockToOrganization(destination.Organization, destination);

            return brokenRuleList;
        }

        public ConfigurationBlock[] GetByOrganization(IOrganization organization) {
            return GetByOrganization(organization, DataContextBuilder.DefaultContext);
        }

        /// <summary>
        /// Loads the organization's blocks within the given data context, so a caller's context is
        /// used instead of the default. Each block gets its owner and its element list rebuilt from
        /// configuration.
        /// </summary>
        internal ConfigurationBlock[] GetByOrganization(IOrganization organization, IDataContext context) {
            var transactionManager = new TransactionManager(context);
            var blocks =
                transactionManager.ExecuteMethodInNonEntityBC<ConfigurationBlock[],
                        ConfigurationBlockBC>(ConfigurationBlockBC.CustomFunction.GetByOrganization, organization.Id);

            foreach (var block in blocks) {
                block.Organization = organization;
                AddBlockElements(block);
            }

            return blocks;
        }

        public ConfigurationBlock Get(Guid blockId) {
            // Without a provider or a loaded root, the block is fetched from the store. Otherwise
            // the in-memory tree is searched from the root.
            if (_organizationProvider == null || _organizationProvider.RootOrganization == null)
                return
                    TransactionManager.DefaultInstance
                            .ExecuteMethodInNonEntityBC<ConfigurationBlock, ConfigurationBlockBC>(
                                    ConfigurationBlockBC.CustomFunction.Get, blockId);

            return GetById(blockId, _organizationProvider.RootOrganization);
        }

        public ConfigurationBlock Get(Guid blockId, IOrganization rootOrg) {
            return GetById(blockId, rootOrg);
        }

        public bool CheckOrganizationHasAllAvailableBlockTypes(IOrganization organization) {
            // Every configured block type must exist at this organization or one of its ancestors.
            // The first missing type returns false, and an empty configuration returns true.
            foreach (var block in Config.Settings.Blocks) {

                var blocksInHigherLevel = GetListOfConfigurationBlocksInHigherLevel(block.GroupId, organization);

                if (blocksInHigherLevel == null || blocksInHigherLevel.Length == 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Collects every block of every type, this organization's first and then each ancestor's
        /// up to the root. For example, 2 own blocks plus 3 on the parent give 5, with the parent
        /// found through the cache by ParentId rather than through Parent.
        /// </summary>
        public ConfigurationBlock[] GetListOfConfigurationBlocksInHigherLevel(IOrganization organization) {

            List<ConfigurationBlock> configurationBlocks = new List<ConfigurationBlock>();

            if (organization != null) {
                configurationBlocks.AddRange(ConvertToConfigurationBlockList(organization.Blocks));
                if (organization.ParentId != Guid.Empty) {
                    var parentOrg = _cacheFactory.GetCache<Organization>().GetValue(organization.ParentId);
                    configurationBlocks.AddRange(GetListOfConfigurationBlocksInHigherLevel(parentOrg));
                }
            }

            return configurationBlocks.ToArray();
        }

        /// <summary>
        /// Adds this organization's block of the type, then recurses depth-first into each child,
        /// so the result is in pre-order over the subtree.
        /// </summary>
        public ConfigurationBlock[] GetListOfConfigurationBlocksInLowerLevel(Guid blockType, IOrganization organization) {
            var configurationBlocks = new List<ConfigurationBlock>();

            var block = GetInOrganizationByType(organization, blockType);
            if (block != null)
                configurationBlocks.Add(block);

            foreach (var childOrg in organization.ChildOrganizations) {
                configurationBlocks.AddRange(GetListOfConfigurationBlocksInLowerLevel(blockType, childOrg));
            }

            return configurationBlocks.ToArray();
        }

        public void MoveConfigBlocksToOC(IOrganization existingOrganization, IOrganization newOrganization) {
            var brokenRuleList =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IList<BrokenRule>,
                        ConfigurationBlockBC>(ConfigurationBlockBC.CustomFunction.MoveConfigBlocksToOC,
                                existingOrganization.Id, newOrganization.Id);
            if (brokenRuleList == null || brokenRuleList.Count == 0) {
                existingOrganization.Blocks.Clear();
            }
        }

        public void DeleteConfigurationBlockDataInCache(ConfigurationBlock block) {
        }

        public ConfigurationBlock[] GetListOfConfigurationBlocksInHigherLevel<TElement>(IOrganization organization) {
            var blockType = Config.Settings.GetBlockTypeIdByElementName(typeof(TElement).Name);
            return GetListOfConfigurationBlocksInHigherLevel(blockType, organization);
        }

        public ConfigurationBlock[] GetListOfConfigurationBlocksInHigherLevel(Guid blockType,
            IOrganization organization) {
            var configurationBlocks = new List<ConfigurationBlock>();
            if (organization != null) {
                var block = GetInOrganizationByType(organization, blockType);
                if (block != null)
                    configurationBlocks.Add(block);

                if (organization.ParentId != Guid.Empty) {
                    var parentOrg = _cacheFactory.GetCache<Organization>().GetValue(organization.ParentId);
                    configurationBlocks.AddRange(GetListOfConfigurationBlocksInHigherLevel(blockType, parentOrg));
                }
            }

            return configurationBlocks.ToArray();
        }

        public List<ConfigurationBlock> GetListOfConfigurationBlocksInHierarchy<TElement>(IOrganization organization) {
            Guid blockType = Config.Settings.GetBlockTypeIdByElementName(typeof(TElement).Name);
            return GetListOfConfigurationBlocksInHierarchy(organization, blockType);
        }

        /// <summary>
        /// Combines ancestors, including the organization itself, with descendants. The
        /// organization's own block is returned by both walks, and the Contains check keeps it from
        /// appearing twice.
        /// </summary>
        public List<ConfigurationBlock> GetListOfConfigurationBlocksInHierarchy(IOrganization organization, Guid blockType) {
            List<ConfigurationBlock> configurationBlocks = new List<ConfigurationBlock>();
            configurationBlocks.AddRange(GetListOfConfigurationBlocksInHigherLevel(blockType, organization));
            foreach (var block in GetListOfConfigurationBlocksInLowerLevel(blockType, organization)) {
                if (!configurationBlocks.Contains(block))

                    configurationBlocks.Add(block);
            }

            return configurationBlocks;
        }

        /// <summary>
        /// Like CheckOrganizationHasAllAvailableBlockTypes, but a block held by a descendant also
        /// satisfies a type.
        /// </summary>
        public bool HasAllConfigurationBlock(IOrganization org) {
            foreach (var block in Config.Settings.Blocks) {
                var blocksInHierarchy = GetListOfConfigurationBlocksInHierarchy(org, block.GroupId);
                if (blocksInHierarchy == null || blocksInHierarchy.Count == 0)
                    return false;

            }
            return true;
        }
        #region Private methods

        private IConfigurationBlock GetByBlockType(Guid organizationId, Guid blockType) {
            var organization = _cacheFactory.GetCache<Organization>().GetValue(organizationId);
            return GetNearestConfigurationBlock(organization, blockType);
        }

        /// <summary>
        /// Casts each entry to ConfigurationBlock. An entry of another IConfigurationBlock type
        /// throws InvalidCastException.
        /// </summary>
        private List<ConfigurationBlock> ConvertToConfigurationBlockList(IList<IConfigurationBlock> inputList) {
            var outputList = new List<ConfigurationBlock>();
            foreach (var obj in inputList) {
                outputList.Add((ConfigurationBlock)obj);
            }
            return outputList;
        }


        private void AddConfigurationBlockToOrganization(IOrganization org, IConfigurationBlock block) {
            // The organization and its cached copy are each checked on their own.
            if (org != null && block != null) {
                var cachedOrg = _cacheFactory.GetCache<Organization>().GetValue(org.Id);

                if (cachedOrg != null && block != null && !cachedOrg.Blocks.Contains(block)) {
                    cachedOrg.Blocks.Add(block);
                }
                if (org != cachedOrg && !org.Blocks.Contains(block))
                    org.Blocks.Add(block);
            }
        }

        /// <summary>
        /// Missing settings leave the block's elements as loaded. Each definition whose GroupId
        /// equals the block type replaces Elements, so with several matches the last one wins.
        /// </summary>
        private static void AddBlockElements(IConfigurationBlock configurationBlock) {
            if (Config.Settings == null || Config.Settings.Blocks == null)
                return;

            foreach (var blockDef in Config.Settings.Blocks) {
                if (configurationBlock.BlockTypeId.Equals(blockDef.GroupId)) {
                    configurationBlock.Elements = Parse(blockDef.Elements);
                }
            }
        }

        /// <summary>
        /// Unlike Create, this also copies Name. An element whose type cannot be resolved, whose
        /// constructor throws, or that does not implement IConfigurationBlockElement is left out.
        /// So three entries with one unresolvable give a two-element array.
        /// </summary>
        private static IConfigurationBlockElement[] Parse(BlockElement[] elements) {
            var listSubBlocks = new List<IConfigurationBlockElement>();
            foreach (var blockElement in elements) {
                IConfigurationBlockElement subBlock = null;
                try {
                    subBlock = CreateInstance(blockElement.Type) as IConfigurationBlockElement;
                }
                catch (Exception) {
                    //too bad
                }
                if (subBlock != null) {
                    subBlock.Name = blockElement.Name;
                    subBlock.Dependencies = blockElement.Dependencies;
                    listSubBlocks.Add(subBlock);
                }
            }
            return listSubBlocks.ToArray();
        }

        private static object CreateInstance(string type) {
            var t = System.Type.GetType(type);
            // An unknown type name yields null instead of an exception, which Parse treats as a
            // skipped element.
            return t == null ? null : Activator.CreateInstance(t);
        }

        /// <summary>
        /// Searches the organization's own blocks first, then each child subtree depth-first. The
        /// first block with a matching id wins, and null means it is nowhere below this
        /// organization.
        /// </summary>
        private static ConfigurationBlock GetById(Guid blockId, IOrganization organization) {
            foreach (ConfigurationBlock block in organization.Blocks) {
                if (block.Id == blockId) return block;
            }

            if (organization.ChildOrganizations != null)
                foreach (IOrganization child in organization.ChildOrganizations) {
                    ConfigurationBlock block = GetById(blockId, child);
                    if (block != null) return block;
                }

            return null;
        }

        #endregion



    }
}
