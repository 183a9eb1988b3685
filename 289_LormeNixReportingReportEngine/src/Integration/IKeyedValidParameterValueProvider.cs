namespace LormeNix.Reporting.ReportEngine.Integration
{
    /// <summary>
    /// This extension of the representation of a select from value provider is where a client of this interface has intended to leverage a reporting
    /// engine UI to construct a report to that list value.  IAV provides relationships from key to value representations, the goal being to deterministically
    /// construction the value the client wants and then getting back the select from value, thereby allow the client to key off of that.  IAV will present
    /// the select inatead of the value in the UI for a live reporting engine session.
    /// </summary>
    public interface IKeyedValidParameterValueProvider : IValidParameterValueProvider
    {
        /// <summary>
        /// Provides a mapping from typed value to a string key for that value.
        /// </summary>
        /// <param name="value">The value (typically a string for AssociationValue.</param>
        /// <param name="key">The string represetation of the key.</param>
        /// <returns>True if the lookup succeeded, false if the key was not found.</returns>
        bool TryGetValueKey(object value, out string key);
        /// <summary>
        /// Provides a mapping from string key to a typed value for that key.
        /// </summary>
        /// <param name="key">The string representing the "token" name for the value while serialized.</param>
        /// <param name="value">The value for that "token".</param>
        /// <returns>True if the lookup succeeded, false if the key was not found.</returns>
        bool TryGetValue(string key, out object value);
    }
}
