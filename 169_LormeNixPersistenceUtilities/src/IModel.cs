using System;

namespace LormeNix.Persistence.Utilities
{
    #region Interface - IModel

    /// <summary> Describes the Model object in the Program so does not have to reference

    /// the Model directly.
    /// </summary>
    public interface IModel
    {
        #region Methods - Accessor

        /// <summary> Gets the ID of the model.</summary>
        Guid ID { get; }

        #endregion Methods - Accessor
    }

    #endregion Interface - IModel
}
