using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.LentInProviders
{
    /// <summary>
    /// Abstract that allows for creating data providers based on current DP frames.
    /// </summary>
    /// <remarks>
    /// An instance of this class can be created here or they can be create 
    /// and placed in a file with "provider" in the name.  That file can then
    /// be placed in the OfsDataProvider directory at compile time.
    /// </remarks>
    public abstract class LentInProvider
    {
        /// <summary>
        /// Each data set's DataSetKey is compared case-insensitively against built-in and earlier
        /// keys. A key that is already taken is ignored.
        /// </summary>
        public abstract IEnumerable<LentInDataSet> Queries { get; }
        public abstract string ProviderName { get; }
        /// <summary>
        /// Each of these defaults to an empty sequence, so a provider only needs to override what
        /// it actually supplies.
        /// </summary>
        public virtual IEnumerable<DataFilter> Filters
        {
            get { return Enumerable.Empty<DataFilter>(); }
        }

        public virtual IEnumerable<DataSort> Sorters
        {
            get { return Enumerable.Empty<DataSort>(); }
        }

        public virtual IEnumerable<ProcessingCommand> ProcessingCommands
        {
            get { return Enumerable.Empty<ProcessingCommand>(); }
        }
        public virtual IEnumerable<DataContextSymbol> ContextSymbols
        {
            get { return Enumerable.Empty<DataContextSymbol>(); }
        }
    }
}
