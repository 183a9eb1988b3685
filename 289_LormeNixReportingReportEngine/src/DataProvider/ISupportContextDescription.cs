using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This interface allows for a more complete description of a context part, specifically for uses in Report Editing to indicate the current settings.
    /// </summary>
    public interface ISupportContextDescription
    {
        /// <summary>
        /// This is a simple naming function.  A DataContextPart contains a set of ids with a user friendly reference name, if possible.  Calling this
        /// function with the part member of such a pair modifies what name is returned as the display name.
        /// </summary>
        /// <param name="contextPart">The single element's current value.</param>
        /// <param name="isPrimary">True if the part is a member of the primary context, false otherwise.</param>
        string GetContextDisplayName(DataContextPart contextPart, bool isPrimary);
        
        /// <summary>
        /// Thus function returns a display name for the current contents of the report description.  This is the way to display 1 or many contextual parameters to somoene as a simple string description.
        /// </summary>
        /// <param name="currentContext">All the current members of the current context.</param>
        string GetContextDescription(ReadOnlyCollection<DataContextPart> currentContext);
    }
}
