/*
 * Opens an IFC file with xBIM, builds its 3D geometry if the store holds none, reads the model's
 * length unit, and passes the project to an IFCImportArgsFactory to produce project import
 * arguments. OpenIfcFile runs these stages in order, checking the cancel token between them. Each
 * stage's progress is mapped through CreateProgressUpdate into its own slice of one overall bar:
 * 0–33, 33–50 and 50–85. GetUnits writes the unit fields that the factory is built from, so it
 * must run before the factory is created. Exceptions are caught and their messages kept in a field
 * that GetLastError returns.
 */
using LocalizedStrings = Daldaren.LocalizedStrings;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Importing;
using IFCImportParameters = Daldaren.ServiceInterfaces.Importing.IFCImportParameters;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using Xbim.Common;
using Xbim.Ifc;
using Xbim.Ifc4.Interfaces;
using Xbim.IO;

namespace IFCAdapter.Import
{
    /// <summary>
    /// Callback type handed to the args factory for the transfer stage, whose percentages land in
    /// the 50–85 slice.
    /// </summary>
    public delegate void ProgressReportDelegate(int progressPercent, string userState);

    public class IFCImporter
    {
        private IfcSIPrefix? distancePrefix;
        private IfcSIPrefix? DistancePrefix
        {
            get => distancePrefix;
            set => distancePrefix = value;
        }

        public string[] SupportedFileExtensions => IFCFileExtensions;

        public static string[] IFCFileExtensions => new string[] { LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IFC_Filter) };

        public bool CheckPreImportConditions(string fileName)
        {
            // The name must be longer than four characters and end with the first supported
            // extension. The match ignores case and uses the invariant culture, and the extension
            // text itself comes from a localized string.
            return ((fileName.Length > 4) && fileName.EndsWith(SupportedFileExtensions[0], true, System.Globalization.CultureInfo.InvariantCulture));
        }

        private void SetUpModelContext(IfcStore model, ReportProgressDelegate progressDelegate = null)
        {
            // Geometry is generated only when the store has none, so a file that already carries
            // geometry skips this stage and its progress reports.
            if (model.GeometryStore.IsEmpty)
            {
                try
                {
                    Xbim.ModelGeometry.Scene.Xbim3DModelContext context = new Xbim.ModelGeometry.Scene.Xbim3DModelContext(model);
                    context.CreateContext(progressDelegate, true);
                }
                catch (Exception e)
                {
                    error = e.Message;
                    Console.WriteLine("{0} Exception caught.", e);
                    // The message is recorded and the exception rethrown, so OpenIfcFile's
                    // handlers overwrite error again on the way out.
                    throw;
                }
            }
        }

        /// <summary>
        /// Resets to millimetres with no prefix, then walks the named units in order, skipping
        /// those that are not length units. The first SI length unit sets the prefix and ends the
        /// scan. The first conversion-based length unit sets feet or inches when its symbol
        /// matches. Any other symbol ends the scan and leaves millimetres in place.
        /// </summary>
        private void GetUnits(IfcStore model)
        {
            LengthUnits = LengthUnits.MM;
            DistancePrefix = null;

            IEnumerable<IIfcNamedUnit> ifcUnits = model.Instances.OfType<IIfcNamedUnit>();

            foreach (var unit in ifcUnits)
            {
                if (unit is IIfcSIUnit siUnit)
                {
                    if (siUnit.UnitType != IfcUnitEnum.LENGTHUNIT) continue;
                    DistancePrefix = siUnit.Prefix;
                    return;
                }

                if (unit is IIfcConversionBasedUnit conversionUnit)
                {
                    if (conversionUnit.UnitType != IfcUnitEnum.LENGTHUNIT) continue;
                    if (conversionUnit.Symbol == LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Foot))
                    {
                        LengthUnits = LengthUnits.Feet;
                        return;
                    }
                    if (conversionUnit.Symbol == LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.INCH))
                    {
                        LengthUnits = LengthUnits.Inches;
                        return;
                    }
                    break;
                }
            }
        }

        private void SetPrecision(IfcStore model)
        {
            // Sets a fixed precision of 0.00001 on the opened model, whatever precision the file
            // itself states.
            model.ModelFactors.Precision = 0.00001;
        }

        /// <summary>
        /// Example: a 33–50 slice with minor 40 adds Math.Round(17 * 0.4) = 7, giving overall 40
        /// and minor 40. A minor value below 0 or above 100 keeps the overall value at the slice
        /// start and clamps the minor value to 0 or 100.
        /// </summary>
        private ProgressChangedArgs CreateProgressUpdate(int startingMajorProcess, int maxMajorProgress, int minorProgress, string maxProgressTitle, string minorProgressTitle)
        {
            int percentageCandidate = startingMajorProcess;
            int percentage;
            if (minorProgress < 0)
            {
                percentage = 0;
            }
            else if (minorProgress > 100)
            {
                percentage = 100;
            }
            else
            {
                int addingTotalValue = (int)Math.Round((maxMajorProgress - startingMajorProcess) * (minorProgress / 100.0));
                percentageCandidate = startingMajorProcess + addingTotalValue;
                percentage = minorProgress;
            }
            return new ProgressChangedArgs(maxProgressTitle, percentageCandidate, minorProgressTitle, percentage);
        }

        public bool OpenIfcFile(string fileName, IJobPortal jobPortal, ReportProgressArgs reportProgressArgs, out IFCImportParameters.IFCProjectImportArgs projectArgs)
        {
            projectArgs = null;
            try
            {
                // The cast throws when the portal is not an IJobPortalEx, and the Job access
                // throws when the portal is null. Either exception falls to the general catch, so
                // the method returns false.
                _ = ((IJobPortalEx)jobPortal).Job;
                string majorStatus = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Process_File) + "...";

                // The lambda captures majorStatus itself, not its current text, so the later
                // reassignments change the title that every subsequent report carries.
                ReportProgressDelegate reportProgress = (progressPercent, userState) =>
                {
                    ProgressChangedArgs progressChangedArgs = CreateProgressUpdate(0, 33, progressPercent, majorStatus, userState?.ToString());
                    reportProgressArgs?.ReportProgress.Report(progressChangedArgs);
                };

                reportProgressArgs?.CancelToken.ThrowIfCancellationRequested();
                using (var model = IfcStore.Open(fileName, null, null, reportProgress, XbimDBAccess.Read))
                {
                    SetPrecision(model);

                    reportProgressArgs?.CancelToken.ThrowIfCancellationRequested();
                    majorStatus = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Initializing_Geometry) + "...";
                    ReportProgressDelegate modelReportDelegate = (progressPercent, userState) =>
                    {
                        ProgressChangedArgs progressChangedArgs = CreateProgressUpdate(33, 50, progressPercent, majorStatus, userState?.ToString());
                        reportProgressArgs?.ReportProgress.Report(progressChangedArgs);
                    };
                    SetUpModelContext(model, modelReportDelegate);
                    // Must run before the factory on the next lines is built, because
                    // DistancePrefix and LengthUnits are read there.
                    GetUnits(model);

                    reportProgressArgs?.CancelToken.ThrowIfCancellationRequested();
                    IIfcProject ifcProject = model.Instances.FirstOrDefault<IIfcProject>();
                    if (ifcProject != null)
                    {
                        majorStatus = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Transfer_Start) + "...";
                        ProgressReportDelegate transferReportDelegate = (progressPercent, userState) =>
                        {
                            ProgressChangedArgs progressChangedArgs = CreateProgressUpdate(50, 85, progressPercent, majorStatus, userState);
                            reportProgressArgs?.ReportProgress.Report(progressChangedArgs);
                        };
                        var argsFactory = new IFCImportArgsFactory(UnitsFactory.DefaultInstance, DistancePrefix, LengthUnits, transferReportDelegate, reportProgressArgs?.CancelToken);
                        argsFactory.TryCreateProjectArgs(model, ifcProject, true, out projectArgs);
                    }
                    // Returns true once the file opened, even without an IIfcProject; projectArgs
                    // then stays null.
                    return true;
                }
            }
            catch (AggregateException e)
            {
                // The inner messages are joined one per line. Cancellation returns false and
                // leaves error untouched.
                this.error = string.Join(Environment.NewLine, e.InnerExceptions.Select(ex => ex.Message));
            }
            catch (OperationCanceledException)
            {
                // No Log
            }
            catch (Exception e)
            {
                this.error = e.Message;
            }

            return false;
        }

        /// <summary>
        /// Replaced by GetUnits on every open.
        /// </summary>
        private LengthUnits LengthUnits = LengthUnits.MM;
        /// <summary>
        /// Only ever overwritten on failure and never cleared, so after a successful open it can
        /// still hold an earlier message.
        /// </summary>
        private string error = string.Empty;
        public string GetLastError()
        {
            return error;
        }
    }
}
