namespace Daldaren.DbManager
{
    /// <summary>
    /// Describes the various known sections of the csv
    /// distributor files.
    /// </summary>
    internal enum ConnectorType
    {
        /// <summary>
        /// Top
        /// </summary>
        Top=1,
        /// <summary>
        /// Face
        /// </summary>
        Face,
        /// <summary>
        /// Strap
        /// </summary>
        Strap,
        /// <summary>
        /// DbConnector
        /// </summary>
        DbConnector,
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
    }
}
