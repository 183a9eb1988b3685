/*
 * Reads the process command line once, through a lazily created shared instance, and answers
 * questions about which switches were given. The constructor keeps two parallel arrays of the
 * arguments: one as typed and one lowercased. Every query matches against the lowercased copy, so
 * switches ignore case, while values are cut from the as-typed copy so paths and names keep their
 * case. Two primitives do the matching: an exact match for flags, and a prefix match that returns
 * the text after the prefix. The higher-level methods combine them, accepting each switch with a
 * '-' or '/' lead and trying longer prefixes before shorter ones.
 */
using System;
using System.IO;
using System.Windows.Forms;
 
using Daldaren.Security;

namespace Daldaren.UI{
    public class CommandLineArgs
    {
        static CommandLineArgs singleton;

        public static CommandLineArgs Instance
        {
            get
            {
                // The instance is created on first access, and later calls return the same
                // instance, so the arguments are read once.
                return singleton ?? (singleton = new CommandLineArgs());
            }
        }
        
        private CommandLineArgs()
        {
            // The first element of this array is the program's own name, so the matchers below
            // scan it too.
            _argsExact = Environment.GetCommandLineArgs();
            _argsLower = new string[_argsExact.Length];
            // Both arrays share indexes, and the prefix matcher relies on this: it finds a match
            // in the lowercased copy and cuts the value from the as-typed argument at the same
            // position.
            for (int i=0, len=_argsExact.Length; i<len; i++)
                _argsLower[i] = _argsExact[i].ToLower();
        }
        private string[] _argsExact;
        private string[] _argsLower;

        //Checks to see if the help switch was given on the command line.
        //If so, it shows the options and returns true
        public bool CheckForHelp()
        {
            //See if we have any 'help' type arguments on the commandline.  If so, display help
            if (CheckForArgument(@"-?") || CheckForArgument(@"/?"))
            {
                MessageBox.Show(SecurityChecker.FullyQualifiedApplicationName + Environment.NewLine +
                    "  -h \t\tTurns off the splashscreen on startup" +
                    Environment.NewLine + "  -j\"<jobname>\"\tOpens the supplied job, if it exists, else creates a new job with that name" +
                    Environment.NewLine + "  -print\tOpens the supplied job for printing only -- showing the Print Session UI." +
                    Environment.NewLine + "  -seal=\"<jobfilename>\" \tPerforms seal operations on a supplied job file" +
                    Environment.NewLine + "  -pnum=\"<pnumberfile>\" \tContains PNumber value to assign to trusses running seals" +
                    Environment.NewLine
                    ,"Command Line Options");
                return true;
            }
            return false;
        }

        public bool CheckForSplashToggleOff()
        {
            return CheckForArgument(@"-h") || CheckForArgument(@"/h");
        }
              
        //Look for switches to run the enhanced product VPViewer, VPSupply and VPMiveLor
        public bool CheckForVPApplications(out LicensedProduct product)
        {
            bool runVPApps = false;
            // Basic is the product handed back whenever false is returned, including when the two
            // security flags are not both set.
            product = LicensedProduct.Basic;

            // Product switches count only when both security flags are set. If several are given,
            // the first in this order wins: viewer, supply, mivelor.
            if (SecurityChecker.IsSystemTrace == true && SecurityChecker.IsStructure == true)
            {
                if (CheckForArgument(@"-viewer"))
                {
                    runVPApps = true;
                    product = LicensedProduct.Viewer;
                }
                else if (CheckForArgument(@"-supply"))
                {
                    runVPApps = true;
                    product = LicensedProduct.Supply;
                }
                else if (CheckForArgument(@"-mivelor"))
                {
                    runVPApps = true;
                    product = LicensedProduct.MiveLor;
                }
            }
            
            return runVPApps;
        }

        public string GetFullyQualifiedJobName()
        {
            string jobName = string.Empty;
 
            // Because && binds tighter than ||, this tries three alternatives in turn: -jobname=,
            // then -j=, then bare -j. The order matters, because the prefix match for -j would
            // also accept '-jobname=Foo' and return 'obname=Foo'. Each failed call resets jobName
            // to empty, so with no match the method returns an empty string.
            if ((CheckForArgument(@"-jobname=", out jobName) ||
                CheckForArgument(@"/jobname=", out jobName)) &&
                jobName != string.Empty ||
                (CheckForArgument(@"-j=", out jobName) ||
                CheckForArgument(@"/j=", out jobName)) &&
                jobName != string.Empty ||
                (CheckForArgument(@"-j", out jobName) ||
                CheckForArgument(@"/j", out jobName)) &&
                jobName != string.Empty)
            {
                // A relative name is resolved against the current directory, e.g. '-jA.job' run
                // from C:\Jobs gives C:\Jobs\A.job. If resolution throws, the raw value is kept.
                try { jobName = System.IO.Path.GetFullPath(jobName); }
                catch { }
            }

            return jobName;
        }

        /// <summary>
        /// Returns true only when both a job name and a truss name are given; the truss ID and the
        /// library flag are optional extras. jobFileName is filled in even when false is returned.
        /// </summary>
        public bool IsJobNameTrussNameRequested(out string jobFileName, out string trussName, out string trussID, out string libTruss)
        {
            trussName = null;
            trussID = null;
            libTruss = null;

            jobFileName = GetFullyQualifiedJobName();
                    
            if (!String.IsNullOrWhiteSpace(jobFileName))
            {
                string trussNameArg = string.Empty;

                // The '=' forms are tried first, since the bare -trussname prefix would also match
                // '-trussname=X' and yield '=X'; the truss ID check below follows the same order.
                if ((CheckForArgument(@"-trussname=", out trussNameArg) ||
                    CheckForArgument(@"/trussname=", out trussNameArg)) &&
                    trussNameArg != string.Empty ||
                    (CheckForArgument(@"-trussname", out trussNameArg) ||
                    CheckForArgument(@"/trussname", out trussNameArg)) &&
                    trussNameArg != string.Empty)
                {
                    trussName = trussNameArg;

                    string trussIDArg = string.Empty;

                    if ((CheckForArgument(@"-trussid=", out trussIDArg) ||
                        CheckForArgument(@"/trussid=", out trussIDArg)) &&
                        trussIDArg != string.Empty ||
                        (CheckForArgument(@"-trussid", out trussIDArg) ||
                        CheckForArgument(@"/trussid", out trussIDArg)) &&
                        trussIDArg != string.Empty)
                    {
                        trussID = trussIDArg;
                    }
                    if (CheckForArgument(@"-trusslib") || CheckForArgument(@"/trusslib"))
                    {
                        // The caller receives a fixed marker string rather than a value taken from
                        // the command line; without the switch it stays null.
                        libTruss = @"-trussLib";
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only -seal= with a value makes this return true. The pnum file and the reference number
        /// are optional and stay null when absent, and the pnum path is not checked for existence
        /// here.
        /// </summary>
        public bool AreSealsRequested(out string jobFileName, out string pnumFile, out string referenceNumber)
        {
            jobFileName = null;
            pnumFile = null;
            referenceNumber = null;

            string job = string.Empty;
            if (CheckForArgument(@"-seal=", out job) ||
               CheckForArgument(@"/seal=", out job))
            {
                if (job != string.Empty)
                {
                    // If the path cannot be resolved, the value as typed is used rather than
                    // leaving the result null.
                    try { jobFileName = System.IO.Path.GetFullPath(job); }
                    catch { jobFileName = job; }
                    //now check for pnumber 
                    string pnum = string.Empty;
                    if (CheckForArgument(@"-pnum=", out pnum) ||
                        CheckForArgument(@"/pnum=", out pnum))
                    {
                        if (pnum != string.Empty)
                        {
                            pnumFile = pnum;
                        }
                    }

                    //now check for reference number
                    string refNum = string.Empty;
                    if (CheckForArgument(@"-referencenum=", out refNum) ||
                        CheckForArgument(@"/referencenum=", out refNum))
                    {
                        if (refNum != string.Empty)
                        {
                            referenceNumber = refNum;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Succeeds only when the -pnum= value names an existing file. A relative path is checked
        /// against the current directory and is returned unresolved.
        /// </summary>
        public bool HasValidPNumberFileArgument(out string pnumberFile)
        {
            pnumberFile = null;

            string pnum = string.Empty;
            if (CheckForArgument(@"-pnum=", out pnum) ||
                CheckForArgument(@"/pnum=", out pnum))
            {
                if (pnum != string.Empty)
                {
                    if (File.Exists(pnum))
                    {
                        pnumberFile = pnum;
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsReviewingEngineer()
        {
            // The switch only matters when engineering review is disabled; otherwise this returns
            // true regardless.
            return CheckForArgument(@"-engineer") || CheckForArgument(@"/engineer") || !SecurityChecker.DisableEngineeringReview;
        }

        public bool CheckForPrintOnly()
        {
            return CheckForArgument(@"-print") || CheckForArgument(@"/print");
        }

        //Returns true if we find the exact specified argument on the command line
        public bool CheckForArgument(string arg)
        {
            // Matching is against the lowercased arguments, so arg must be passed in lowercase to
            // match at all; a user typing '-H' then matches '-h'.
            foreach (string s in _argsLower)
            {
                if (string.Compare(s, arg) == 0)
                    return true;
            }
            return false;
        }

        public bool CheckForArgument(string arg, out string parameter)
        {
            for (int i=0, len=_argsLower.Length; i<len; i++)
            {
                // The length check rejects a bare switch with no value, so any match yields a
                // non-empty parameter, and the first matching argument wins. Example:
                // '-SEAL=C:\Jobs\A.job' lowercases to '-seal=c:\jobs\a.job', and with arg '-seal='
                // the parameter is 'C:\Jobs\A.job', taken from the as-typed copy.
                if (_argsLower[i].StartsWith(arg) && _argsLower[i].Length > arg.Length)
                {
                    parameter = _argsExact[i].Substring(arg.Length);
                    return true;
                }
            }
            // With no match the out value is empty rather than null, and GetFullyQualifiedJobName
            // passes it straight back to its caller.
            parameter = string.Empty;
            return false;
        }
    }
}
