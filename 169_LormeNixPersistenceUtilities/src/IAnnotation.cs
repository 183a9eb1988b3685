namespace LormeNix.Persistence.Utilities
{
    #region Interface - IAnnotation

    /// <summary>
    ///  Describes a labelled annotation data item.
    /// </summary>
    public interface IAnnotation
    {
        /// <summary> Gets the label object.</summary>
        string Label { get; }

        /// <summary> Gets the data object.</summary>
        object Data { get; }
    }

    #endregion Interface - IAnnotation
}
