namespace Daldaren.ServiceInterfaces.Importing.Wall
{
    /// <summary>
    /// The checks an MXF job's values pass before they replace an entity's settings. Written from
    /// its callers (part 204's wall, which takes an opening's framing from the import args).
    /// </summary>
    public static class MxfImportTools
    {
        /// <summary>
        /// Whether the opening assembly's value (a cripple layout or header style, by name) was
        /// given by the job: the import leaves it null or empty when it was not.
        /// </summary>
        public static bool ValidateMXFOpeningAssemblyProperty(string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
