using System;
using System.Linq;


namespace LormeNix.Common.ConfigurationBlockComponent.MetaData
{
    /// <summary>
    /// 	Configuration block settings
    /// </summary>
    [Serializable]
    public class ConfigurationBlockSettings
    {
        public Block[] Blocks { get; set; }

        /// <summary>
        /// 	Get block by group
        /// </summary>
        /// <param name = "groupId"></param>
        public Block GetBlockByGroup(Guid groupId)
        {
            // Returns the first block with the group id if several match; null when none match.
            // Throws if Blocks is null.
            Block[] result = Blocks.Where(b => b.GroupId == groupId).ToArray();
            if (result.Length > 0) return result[0];

            return null;
        }

        /// <summary>
        /// 	Get configuration block id by element's name
        /// </summary>
        /// <param name = "elementName"></param>
        public Guid GetBlockTypeIdByElementName(string elementName)
        {
            foreach (Block block in Blocks)
            {
                // Throws if a block has no elements, since Elements is then null.
                foreach (BlockElement element in block.Elements)
                {
                    // Returns the first match in file order, so a name shared by two blocks
                    // resolves to the earlier block.
                    if (element.Name == elementName)
                        return block.GroupId;
                }
            }

            // Guid.Empty means no element has this name.
            return Guid.Empty;
        }

        /// <summary>
        /// Gets the block type.
        /// </summary>
        /// <typeparam name="TElement">The type of the element.</typeparam>
        public Guid GetBlockType<TElement>() where TElement : ConfigurationBlockElement
        {
            // Uses the short class name without the namespace, so the XML element Name must equal
            // the class name exactly.
            string name = typeof (TElement).Name;
            return GetBlockTypeIdByElementName(name);
        }
        
        /// <summary>
        /// 	Gets the group id by name
        /// </summary>
        /// <param name = "name"></param>
        /// <returns>return empty guid if ot found</returns>
        public Guid GetBlockType(string name)
        {
            // Name comparison is ordinal and case sensitive; the first block wins on duplicates.
            Block block = Blocks.Where(b => b.Name == name).ToArray<Block>().FirstOrDefault();
            
            if (block != null)
            {
                return block.GroupId;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Determines whether [is configuration block of type] [the specified block entity].
        /// </summary>
        /// <param name="blockEntity">The block entity.</param>
        /// <param name="blockName">Name of the block.</param>
        /// <returns>
        /// 	<c>true</c> if [is configuration block of type] [the specified block entity]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsConfigurationBlockOfType(IConfigurationBlock blockEntity, string blockName)
        {
            Guid typeId = GetBlockType(blockName);
            // An unknown block name yields Guid.Empty, which never matches, even a block whose type id
            // is Guid.Empty, such as one built with the parameterless constructor.
            return typeId != Guid.Empty && blockEntity.BlockTypeId == typeId;
        }
    }
}
