using Daldaren.Engineering;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// One load case's load into and out of an element, with the tolerance it is checked against
    /// (part 134's load transfer checks).
    /// </summary>
    public interface ILoadTransferDifference
    {
        LoadCaseComponent LoadType { get; }

        float LoadIn { get; }

        float LoadOut { get; }

        float AllowedTolerance { get; }

        /// <summary>
        /// Load out over load in.
        /// </summary>
        float Ratio();
    }
}
