using System;

namespace LormeNix.SortEngine.Logging
{
    /// <summary>
    /// Reads and stores the user's sort scheme log settings; ChangeEvent tells that they changed.
    /// </summary>
    public interface ISortSchemeLogSettingsManager
    {
        event EventHandler ChangeEvent;

        SortSchemeSettings Get();

        void Update(SortSchemeSettings settings);
    }
}
