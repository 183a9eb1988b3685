/*
 * Contract for a model that can drop a configuration block by id.
 */
using System;

namespace LormeNix.Common
{
    public interface IConfigurationBlockAwareModel
    {
        void Remove(Guid blockId);
    }
}
