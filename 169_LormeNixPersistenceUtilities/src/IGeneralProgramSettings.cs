using System;

namespace LormeNix.Persistence.Utilities
{
    #region Interface - IGeneralProgramSettings

    /// <summary> Describes the program global settings information for the job.

    /// </summary>
    public interface IGeneralProgramSettings
    {
        #region Methods - User Name

        /// <summary> Gets the user of the file.</summary>
        string UserDisplayName { get; }

        #endregion Methods - User Name

        #region Methods - Shape Files Locations

        /// <summary>
        /// Get the Double Cut Shapes file directory.
        /// </summary>
        /// <returns>File directory location.</returns>
        string GetDoubleCutShapesFileLocation();

        /// <summary>
        /// Get the Single Cut Shapes file directory.
        /// </summary>
        /// <returns>File directory location.</returns>
        string GetSingleCutShapesFileLocation();

        #endregion Methods - Shape Files Locations
    }

    #endregion Interface - IGeneralProgramSettings
}
