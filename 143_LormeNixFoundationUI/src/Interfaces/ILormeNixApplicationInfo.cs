using System.Drawing;

namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Interface for informing a shell about details about our native applications.  This is for a configurable About dialog.
    /// </summary>
    public interface ILormeNixApplicationInfo
    {
        /// <summary>
        /// Version of this Application
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Copyright of this Application
        /// </summary>
        string Copyright { get; }

        /// <summary>
        /// Year of the first publication of this application.
        /// Probably similar to the year used in the Copyright property.
        /// </summary>
        int YearOfFirstPublication { get; }

        /// <summary>
        /// Year of the last public revision of this application.
        /// Used to show commercial licensee that the version they are using covers that year.
        /// </summary>
        int YearOfLastRevision { get; }

        /// <summary>
        /// Image of the logo of this application.
        /// </summary>
        Image ProductLogo { get; }
    }
}
