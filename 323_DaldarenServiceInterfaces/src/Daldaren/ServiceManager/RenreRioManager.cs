using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The program's mirrors (output plug-ins; part 020 reaches them through
    /// InteropServices.RenreRioManager): one instance of each concrete IRenreRio class of the plug-in
    /// assemblies in the program's folder. Part 020 places the ones run by hand in its Output menu and
    /// runs them through its licence check; after a save it has the manager run the ones that answer
    /// a save (TriggerDoMirror).
    /// </summary>
    public class RenreRioManager
    {
        /// <summary>
        /// The files searched, in any case as Windows matches them: the suite's plug-in assemblies
        /// (LormeNix.PlugIn.*, LormeNix.Plugin.*, Lormenix.TrussFramer.PlugIn.*) and the mirrors
        /// named after their contract (LayoutOneQuoteRenreRio).
        /// </summary>
        private static readonly string[] MirrorAssemblyPatterns = { "*.PlugIn.*.dll", "*RenreRio*.dll" };

        private readonly string folder;
        private ReadOnlyCollection<IRenreRio> mirrorList;

        public RenreRioManager(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// The mirrors, found on first use (by assembly file name, then type name); none when the
        /// folder does not exist.
        /// </summary>
        public IList<IRenreRio> MirrorList
        {
            get
            {
                return mirrorList ?? (mirrorList = InteropServices.FindClasses<IRenreRio>(folder, IsMirrorAssembly).ToList().AsReadOnly());
            }
        }

        /// <summary>
        /// Whether a file is one of the plug-in assemblies searched for mirrors.
        /// </summary>
        public static bool IsMirrorAssembly(string file)
        {
            string name = Path.GetFileName(file);
            return MirrorAssemblyPatterns.Any(pattern =>
                Regex.IsMatch(name, "^" + Regex.Escape(pattern).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase));
        }

        /// <summary>
        /// Runs, after a save of any kind, the mirrors that answer a save (RenreRioType.DatabaseSave,
        /// as part 207's quote file), each once, in MirrorList's order; each checks its own licence in
        /// DoMirror. A mirror that fails does not stop the others: its display name (its class's name
        /// when that fails too) and the failure's message go into traceList, which the caller shows.
        /// IRenreRio.DoMirror takes the saved job alone, so the old name of a SaveAs and the kind of
        /// save are not handed on.
        /// </summary>
        public void TriggerDoMirror(string oldJobName, IJobPortal jobPortal, StringCollection traceList, SaveType saveType)
        {
            foreach (IRenreRioEx mirror in MirrorList.OfType<IRenreRioEx>())
            {
                try
                {
                    if ((mirror.SupportedTriggerTypes & RenreRioType.DatabaseSave) == RenreRioType.None)
                    {
                        continue;
                    }

                    mirror.DoMirror(jobPortal);
                }
                catch (Exception e)
                {
                    traceList.Add(DisplayName(mirror) + ": " + e.Message);
                }
            }
        }

        private static string DisplayName(IRenreRioEx mirror)
        {
            try
            {
                return mirror.GetDisplayName;
            }
            catch (Exception)
            {
                return mirror.GetType().Name;
            }
        }
    }
}
