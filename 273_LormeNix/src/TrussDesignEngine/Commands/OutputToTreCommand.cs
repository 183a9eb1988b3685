using System.Collections.Generic;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Specifies the command used to create a Truss Rule Engine files
    /// </summary>
    public abstract class OutputToTreCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every rule-engine output host reports the same identifier regardless of
            // which execute overload it supports.
            get
            {
                return TrussDesignEngineCommandIdentifier.OutputToTre;
            }
        }

        /// <summary>
        /// Takes no truss, so availability is decided for the whole output run rather than per
        /// truss.
        /// </summary>
        public abstract bool CanExecute();

        /// <summary>
        /// Both execute overloads must be implemented; the shorter one gives no parallel write
        /// choice, so each host decides its own default for it.
        /// </summary>
        public abstract bool Execute(IEnumerable<IModeledTrussFrame> trusses, string directory);
        /// <summary>
        /// The extra flag selects whether rule-engine files may be written in parallel, so the host
        /// must cope with concurrent writes to the one directory when it is set.
        /// </summary>
        public abstract bool Execute(IEnumerable<IModeledTrussFrame> trusses, string directory, bool parallelTREwrite);
        /// <summary>
        /// Attaches drawing notes to a single truss, separate from the bulk export of many trusses.
        /// </summary>
        public abstract void UpdateNotes(IModeledTrussFrame truss, IEnumerable<IDrawingNote> notes);

        /// <summary>
        /// Returns list of reports guids that we should generate
        /// </summary>
        /// <returns></returns>
        public abstract System.Collections.Generic.List<System.Guid> ReportsToGenerate();

        /// <summary>
        /// Checks whether we should do generation of reports or not
        /// </summary>
        /// <returns></returns>
        public abstract bool ShouldGenerateReports();

        /// <summary>
        /// Writes a job variable file from the job settings container into the given directory
        /// under the given name; the returned flag reports success.
        /// </summary>
        public abstract bool CreateJobVarFile(ISettingsContainer<ICommonJobSettings> jobSettingsContainer, string fileName, string directory);
    }
}
