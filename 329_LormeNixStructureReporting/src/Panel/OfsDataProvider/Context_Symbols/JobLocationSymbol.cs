using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.Context_Symbols
{
    /// <summary>
    /// The Job Location data context symbol is the symbol that is being added to the symbol builder tree.
    /// From the symbol builder, the user will be able to select this symbol and add it to the expression string.
    /// </summary>
    public class JobLocationSymbol : DataContextSymbol
    {
        /// <summary>
        /// Constructor
        /// Passing in the unique token which is what the user sees in the symbol builder and added to 
        /// the expression string when it's selected.
        /// The description which is a more descriptive version of the token and is shown when more details are 
        /// asked for in the symbol builder.
        /// In specifying DataContext.Structure, this symbol will only be available if the user is using Structure job file.
        /// </summary>
        public JobLocationSymbol()
            : base(
                ReportStrings.Text(ReportStrings.ID.ReportIntegration_ContextSymbol_JobLocation_Token),
                ReportStrings.Text(ReportStrings.ID.ReportIntegration_ContextSymbol_JobLocation_Description),
                true,
                DataContextType.Structure)
        {
        }

        /// <summary>
        /// Called to retrieve the value associated with this context symbol.
        /// Normally, you should return true here because the DataContextPart we received should have the ApplicationData
        /// that contain the value we're looking to obtain.
        /// For example, in this case, the DataContextType we are looking for that gives us the value is DataContextType.JOB. 
        /// In our plugin, the ApplicationData in the DataContextPart with ContextType of DataContextType.JOB
        /// contains an IJob object. The IJob has the Folder property with the job folder that we are looking for.
        /// Once we get the value, we store it in the output parameter and return true to indicate we are done and found
        /// the value.
        /// If we didn't find the appropriate DataContextPart with the ContextType of DataContextType.JOB, we simply return false
        /// and the Evaluation phase will move on to interrogate with other custom symbols.
        /// </summary>
        /// <param name="currentDataSelection">The DataContextPart that we're basing on to find our row.</param>
        /// <param name="value">The resultant value from evaluating the core filter.</param>
        /// <returns>True if evaluate succeed, false if not</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection,
            out string value)
        {
            // Set before the loop so the out parameter is assigned even when no part matches and
            // false is returned.
            value = string.Empty;
            foreach (DataContextPart part in currentDataSelection) 
            {
                // we have 3 options to find the Job path, the items we encounter could be
                // - A IEntity type (i.e. a Truss or a Wall)
                // - A IJob type (i.e. the Job itself)
                // - or elements contained in a Parent (which is the case when there is some Hierarchy to deal with)
                Daldaren.ServiceInterfaces.IJob job = null;
                // An entity is tested before a job, so a part holding an entity reports the job
                // that contains it.
                if (part.ApplicationData is Daldaren.ServiceInterfaces.IEntity)
                    job = (part.ApplicationData as Daldaren.ServiceInterfaces.IEntity).ContainingJob;
                else if (part.ApplicationData is Daldaren.ServiceInterfaces.IJob)
                    job = part.ApplicationData as Daldaren.ServiceInterfaces.IJob;
                else if (part.Parent != null)
                {
                    // Only one level of parent is checked; a grandparent holding the job is not
                    // reached.
                    if (part.Parent.ApplicationData is Daldaren.ServiceInterfaces.IEntity)
                        job = (part.Parent.ApplicationData as Daldaren.ServiceInterfaces.IEntity).ContainingJob;
                    else if (part.Parent.ApplicationData is Daldaren.ServiceInterfaces.IJob)
                        job = part.Parent.ApplicationData as Daldaren.ServiceInterfaces.IJob;
                }
                
                // first match would stop the search
                if (job != null) 
                {
                    // here, we're accessing the IJob data to retrieve the folder.
                    value = job.Folder;
                    // The first part that yields a job wins, so the order of the selection decides
                    // the folder when parts come from different jobs.
                    return true;
                }
            }

            // An empty selection, or one with no job anywhere, ends here with value left empty.
            return false;
        }
    }
}
