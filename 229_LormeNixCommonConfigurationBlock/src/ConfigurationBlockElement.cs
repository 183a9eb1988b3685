using System;

namespace LormeNix.Common.ConfigurationBlockComponent
{
    /// <summary>
    ///     This is element of a configuration block
    /// </summary>
    public abstract class ConfigurationBlockElement : IConfigurationBlockElement
    {
        #region Interface IConfigurationBlockElement Members
        /// <summary>
        ///     The element identification for puting elements into configuration block.
        /// </summary>
        public abstract Guid ElementId { get; }
        /// <summary>
        ///     Name - xml element attribute (name of business controller)
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        ///     After validation time, the dependedent object id needs to be fixed before entity to database.
        /// </summary>
        public Dependency[] Dependencies { get; set; }
        #endregion
    }
}
