namespace LormeNix.Reporting.ReportEngine.DataContext {
    /// <summary>
    /// Represents the form of the ID of the context object. These are typically GUIDS, but the FLAG_ID_AS_REFERENCE flag can cause a reference to be used instead of the ID.
    /// </summary>
    public enum DataContextValueType {
        /// <summary>
        /// Id is the default (0) member, so an unassigned DataContextValueType field reads as Id,
        /// not Reference.
        /// </summary>
        Id,
        Reference,
        /// <summary>A plain text value, such as a file path.</summary>
        String,
        /// <summary>A property of its parent context (part 119's context resolution); appended.</summary>
        Property,
        // The root part the structure provider (part 329) makes for a context it finds itself.
        Root,
        // Read by the Management report data provider (part 044), appended.
        Int,
        ModelObjectId,
        Name,
        Object,
        DatabasePrimaryKey
    }
}
