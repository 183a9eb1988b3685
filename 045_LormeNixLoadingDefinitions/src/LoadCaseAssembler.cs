using System;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// Decides which load case kinds a loading standard offers.
    /// </summary>
    public interface ILoadCaseFilter
    {
        bool IsLoadCaseTypeSupported(LoadCaseType type);
    }

    /// <summary>
    /// Names a load case kind as a loading standard shows it.
    /// </summary>
    public interface ILoadCaseLabeler
    {
        string GetLoadCaseTypeDescription(LoadCaseType type);

        string GetLoadCaseTypeHelpText(LoadCaseType type);
    }

    /// <summary>
    /// Puts a loading standard's load cases together: its filter says which kinds are offered, its
    /// labeler names them.
    /// </summary>
    public class LoadCaseAssembler
    {
        public LoadCaseAssembler(ILoadCaseFilter loadCaseFilter, ILoadCaseLabeler loadCaseLabeler)
        {
            if (loadCaseFilter == null)
                throw new ArgumentNullException("loadCaseFilter");
            if (loadCaseLabeler == null)
                throw new ArgumentNullException("loadCaseLabeler");
            LoadCaseFilter = loadCaseFilter;
            LoadCaseLabeler = loadCaseLabeler;
        }

        public ILoadCaseFilter LoadCaseFilter { get; }

        public ILoadCaseLabeler LoadCaseLabeler { get; }
    }
}
