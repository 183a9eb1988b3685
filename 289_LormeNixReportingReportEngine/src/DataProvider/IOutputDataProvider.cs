using System;
using System.Collections.ObjectModel;

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.ReportEngine.Packaging;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// Interface providing the primitives needed to fulfill the requests that will come in in the form
    /// of PackagedObjects from the LormeNix PrintScene Engine.
    /// </summary>
    public interface IOutputDataProvider
    {
        /* A MPSE command is where groups of commands in a simple XML format known as
         * a command definition. Reports contain one or more command groupsand under 
         * each group is a series of command definitions that together configure that 
         * particular command.  This is the form by which the complex set of settings a 
         * report  may contain is organized and decoupled from the data provider.
         */
        LormeNixDataResult ProcessCommand(LormeNixOutputCommand command,
            bool schemaOnly, Guid outputJobId, ReadOnlyCollection<DataContextPart> currentDataSelection);
        /* The processing commands paradigm allows for additional flexibility on the part of a
         * DataProvider, if a processesing command has been defined and packaged by the MPSE
         * the DataProvider command can take advantage of that information as well.  These commands
         * can be slected in much the same way as the same manner as report which means they can be 
         * contextually aware.  It also means that like reports the settings can be affected by other
         * runtime controls, i.e., the REPEAT and OFFSET parameters. Typically this will happen
         * by affecting inherited setting while being customized.
         */
        
        /// <summary>
        /// Returns the UnitsSet.Id for the DataProvider's native UnitsSet.
        /// </summary>
        Guid GetSuppliedNativeUnitsSetId();
        
        /// <summary>
        /// The DataProvider may require services of the MPSE, this allows methods thatrequire them to call back up into the MPSE for those services.
        /// </summary>
        IReportEnvironmentService ReportEnvironmentService { get; }

        /// <summary>
        /// This function allows the DataProvider to packaging unique things into the Output Job and knowing when it is about to and just finished being processed.
        /// </summary>
        /// <param name="outputJobId">This is the string encoded output jobGuid Id.</param>
        void BeforeProcessScheme(Guid outputJobId);
        /// <summary>
        /// Pairs with BeforeProcessScheme and is called with the same outputJobId, so per-job state
        /// set up before processing can be found and released here.
        /// </summary>
        void AfterProcessScheme(Guid outputJobId);
    }
}
