using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface ITractOptionData
    {
        Guid Id { get; }
        string Name { get; }
        /// <summary>
        /// Ids of options excluded together with this one; the list itself is mutable.
        /// </summary>
        List<Guid> ExcludedOptions { get; }
        string Abbreviation { get; }
        string OptionType { get; }
        string OptionState { get; }
        IEnumerable<Guid> Components { get; }
        List<ITractOption> SubOptions { get; }

        /// <summary>
        /// The rows the option takes in the option report, comma separated ("3,7"); the options
        /// model import orders options by the first.
        /// </summary>
        string RowsInReport { get; }
    }
}
