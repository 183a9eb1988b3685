using System;

namespace LormeNix.Common.ConfigurationBlockComponent.Logic
{
    /// <summary>
    /// Configuration Blocks, on their own, are descriptors. Their details are in block element tables. This
    /// is the main configuration block bussines service.
    /// </summary>
    public interface IConfigurationBlockManagerBC
    {
        /// <summary>
        /// Gets the block.
        /// </summary>
        /// <typeparam name="TElement">The type of the element.</typeparam>
        /// <param name="organizationId">The organization id.</param>
        /// <returns></returns>
        IConfigurationBlock GetBlock<TElement>(Guid organizationId)
            where TElement : ConfigurationBlockElement;
    }
}
