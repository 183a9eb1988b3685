using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace SuiteUpdate
{
    /// <summary>
    /// Entry point: with no arguments it opens the update window; with one switch it extracts,
    /// updates silently or shows help.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Log.CreateLogFile();
            Log.WriteLn("Starting LormeNix Suite Update");

            // These must run before any form or message box is created, or
            // SetCompatibleTextRenderingDefault throws.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Only zero or one argument is supported; two or more are rejected without doing
            // anything.
            if (args.Length > 1)
            {
                Log.WriteLn("Invalid argument(s) for the Suite Update Utility. " + string.Join(" ", args));
                MessageBox.Show("Invalid argument(s) for the Suite Update Utility.", "Update Utility");
            }
            else if (args.Length == 1)
            {
                Log.WriteLn("Exactly one argument was found. " + string.Join(" ", args));
                // Runs once, since exactly one argument is present; a break here ends the program.
                foreach (string arg in args)
                {
                    Log.WriteLn("Handling Argument: " + arg);

                    //the Character "/" is a valid switch as is "-", so if the passed in argument doesn't start with either of those then it can be ignored
                    if (arg.Length > 0 && (arg[0] == '/' || arg[0] == '-'))
                    {
                        //get just the option itself, everything after the slash (or dash), and make it uppercase for easier comparison
                        string upperArg = arg.Substring(1).ToUpperInvariant();

                        // The value is the text between the first and second '=', so
                        // "/extract=C:\a=b" yields "C:\a". It is taken from the original argument,
                        // so the path keeps its case.
                        if (upperArg.StartsWith("EXTRACT") && upperArg.Contains("="))
                        {
                            Log.WriteLn("EXTRACT command found");
                            //extract command
                            //get the path
                            string bootstrapPath = arg.Substring(1).Split(new char[] { '=' })[1];

                            // "/EXTRACT=" gives an empty path, which is refused.
                            if (bootstrapPath == string.Empty)
                            {
                                MessageBox.Show("Please specify an extraction path.", "Update Utility");
                                break;
                            }

                            Log.WriteLn("Extracting update info to " + bootstrapPath);
                            SplashScreenDisplayer.Show(typeof(SplashScreenForm));
                            SplashScreenDisplayer.Status = "Extracting update...";
                            // Update.zip is written directly inside this folder, so it is created
                            // first if missing.
                            if (!Directory.Exists(bootstrapPath))
                                Directory.CreateDirectory(bootstrapPath);
                            UpdateHelper.UnpackageUpdateZip(Path.Combine(bootstrapPath, "Update.zip"));
                            SplashScreenDisplayer.Close();
                        }
                        else if (upperArg.StartsWith("DIRECTORY") && upperArg.Contains("="))
                        {
                            Log.WriteLn("DIRECTORY command found");
                            //this is our command.
                            //Display the splash screen
                            //handle the existence of this switch

                            string commandLineValuesToUpdate = arg.Substring(1).Split(new char[] { '=' })[1];
                            //validate that the command was properly specified
                            if (commandLineValuesToUpdate == string.Empty)
                            {
                                MessageBox.Show("Please specify a directory to update.", "Update Utility");
                                break;
                            }

                            // The directory list reaches ParseCommandLineInfo as typed: the folders are
                            // compared ignoring case there, and a case-sensitive file system (Mono on
                            // Unix) finds them only under their own case.
                            SplashScreenDisplayer.Show(typeof(SplashScreenForm));

                            //run the suite quietly
                            Log.WriteLn("Running as silent");

                            //unpackage the update zip
                            UpdateHelper.UnpackageUpdateZip(UpdateHelper.UpdateZipPath);

                            //get a list of the folders to install to
                            IList<FolderInfo> installLocations = UpdateHelper.InstallDirectories;
                            //create a form
                            SuiteUpdateForm silentUpdater = new SuiteUpdateForm();
                            //send the commandline information to the form to update the state of our folder information
                            List<FolderInfo> infoToApply = silentUpdater.ParseCommandLineInfo(arg.Substring(1), installLocations);

                            //if any of the folders are marked for update
                            if (infoToApply.Any())
                            {
                                SplashScreenDisplayer.Status = "Applying update...";
                                // Runs only when at least one folder matched; the splash screen
                                // closes either way.
                                silentUpdater.ApplyUpdate(infoToApply, false);
                            }
                            SplashScreenDisplayer.Close();
                        }
                        else if (upperArg == "?" || upperArg == "HELP")
                        {
                            //show the help screen
                            Application.Run(new SuiteHelpForm());
                        }
                        else
                        {
                            //this argument is invalid - throw some message up
                            MessageBox.Show(arg + " is an invalid argument for the Suite Update Utility.", "Update Utility");
                        }
                    }
                }
            }
            else
            {
                // No arguments, so the interactive update window runs.
                Application.Run(new SuiteUpdateForm("Starting the Suite Update"));
            }
        }
    }
}
