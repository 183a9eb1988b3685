namespace Daldaren.ServiceInterfaces.Options
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A set of option selections. Enumerating it yields IOptionSelection items, and ContainsData
    /// reports whether there is at least one.
    /// </summary>
    public interface IOptionSelectionSet : IEnumerable<IOptionSelection>
    {
        /// <summary>
        /// If true, contains one or more selections
        /// </summary>
        bool ContainsData { get; }

        /// <summary>
        /// Clears the contents of the selection set
        /// </summary>
        void Clear();
    }
}
