/*
 * Checks that the job's serialized backup size stays within a tolerance of a baseline size.
 * Validate calls LoadData, which reads the baseline size and tolerance from the baseline file and
 * only then measures the job through GetSizeOfJob; any failure comes back as an error string. When
 * the size difference exceeds the tolerance times the baseline size, Validate builds an error. On
 * any error, the current size and tolerance are written to the result file as new baseline data,
 * and the message is written to the difference file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using MacroHelpers.Helpers;
using Daldaren;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Utilities;

namespace MacroHelpers.Validation
{
    public class FileSizeValidation : BaseValidation
    {
        /// <summary>
        /// Keys of the baseline file: the size in bytes, and the tolerance as a fraction of that
        /// size.
        /// </summary>
        internal enum FileSizeValidationItems
        {
            FileSize,
            Tolerance
        }

        /// <summary>
        /// A fraction, not a percentage: 0.01 allows 1% of the baseline size. It is kept out of XML
        /// serialization.
        /// </summary>
        [XmlIgnore]
        public static float DefaultTolerance
        {
            get
            {
                return .01f;
            }
        }
        private FileSizeValidation()
        {
        }
        #region constructors

        public FileSizeValidation(string filePath) : base("File size validation")
        {
            BaselineFilePath = filePath;
        }
        #endregion

        public override bool Validate(IJobPortalEx jobPortal, out string error)
        {
            int baselineFileSize;
            float baselineTolerance;
            int currentFileSize;
            LoadData(jobPortal, out baselineFileSize, out baselineTolerance, out currentFileSize, out error);
            if (String.IsNullOrWhiteSpace(error))
            {
                // Example: a 200000-byte baseline with tolerance 0.01 allows 2000 bytes. A current
                // size of 206000 differs by 6000, so it fails and is reported as 3% larger.
                long fileSizeDifferenceBytes = currentFileSize - baselineFileSize;
                // The percentage only feeds the message: it is rounded to zero decimals and made
                // positive, while the sign of the byte difference chooses "larger" or "smaller".
                float diffPercentage = Math.Abs(ValidationFormat.RoundToDecimalPlace((float)fileSizeDifferenceBytes/baselineFileSize*100f, 0));
                // A baseline size of 0 gives zero allowed bytes, so any difference fails.
                float toleranceInBytes = baselineTolerance * baselineFileSize;
                if (Math.Abs(fileSizeDifferenceBytes) > toleranceInBytes)
                {
                    error = String.Format("File size comparison for {0} FAILS - {1} bytes is {2}% {3} than the expected file size of {4} bytes.",
                                          jobPortal.Job.Name, currentFileSize, diffPercentage, fileSizeDifferenceBytes > 0 ? "larger" : "smaller", baselineFileSize);
                }
            }
            // This also runs for load errors. In that case currentSize is still 0, so the result
            // file records a size of 0.
            if (!String.IsNullOrEmpty(error))
            {
                Dictionary<FileSizeValidationItems, string> valDat = new Dictionary<FileSizeValidationItems, string>
                    {
                        {FileSizeValidationItems.FileSize, currentFileSize.ToString()},
                        {FileSizeValidationItems.Tolerance, baselineTolerance.ToString()}
                    };
                // Both files are overwritten, not appended to.
                using (StreamWriter sw = new StreamWriter(ResultFilePath, false))
                {
                    foreach (string result in GenerateBaselineFileData(valDat))
                    {
                        sw.Write(result);
                    }
                }
                using (StreamWriter sw = new StreamWriter(DifferenceFilePath, false))
                {
                    sw.Write(error);
                }
            }
            return String.IsNullOrEmpty(error);
        }

        /// <summary>
        /// Forwards to LoadData_Robust, which does all the reading.
        /// </summary>
        private void LoadData(IJobPortalEx portal, out int baselineSize, out float baselineTolerance, out int currentSize, out string error)
        {
            LoadData_Robust(portal, out baselineSize, out baselineTolerance, out currentSize, out error);
        }

        private void LoadData_Robust(IJobPortalEx portal, out int baselineSize, out float baselineTolerance, out int currentSize, out string error)
        {
            bool baselineDataFound = false;
            bool baselineToleranceFound = false;
            Dictionary<FileSizeValidationItems, string> valDat = ReadFile<FileSizeValidationItems>(BaselineFilePath);
            // The out values start at zero so every return path has them assigned.
            baselineSize = 0;
            baselineTolerance = 0f;
            currentSize = 0; 
            error = null;
            foreach (KeyValuePair<FileSizeValidationItems, string> keyValuePair in valDat)
            {
                switch (keyValuePair.Key)
                {
                    case FileSizeValidationItems.FileSize:
                        int sizeResult;
                        // A value that fails to parse leaves its found flag false, which is
                        // treated the same as a missing key.
                        if (Int32.TryParse(keyValuePair.Value, out sizeResult))
                        {
                            baselineSize = sizeResult;
                            baselineDataFound = true;
                        }
                        break;
                    case FileSizeValidationItems.Tolerance:
                        float tolResult;
                        if (float.TryParse(keyValuePair.Value, out tolResult))
                        {
                            baselineTolerance = tolResult;
                            baselineToleranceFound = true;
                        }
                        break;
                }
            }
            // The job is measured only when both baseline values were read; an exception while
            // measuring becomes the error text.
            if (baselineToleranceFound && baselineDataFound)
            {
                try
                {
                    currentSize = GetSizeOfJob(portal);
                }
                catch (Exception ex)
                {
                    error = "Unable to get the current size of the file." + Environment.NewLine +
                            ExceptionHelper.GetExceptionInfo(ex);
                }
            }
            else
            {
                // When both values are missing, only the tolerance message is reported.
                if (!baselineToleranceFound)
                {
                    error = "Was unable to read the tolerance out of " + BaselineFilePath + ".";
                }
                else if (!baselineDataFound)
                {
                    error ="Was unable to read the baseline file size out of " + BaselineFilePath + ".";
                }
            }
        }

        /// <summary>
        /// The size is the length of the byte array the services build from the job, using its
        /// backup save types.
        /// </summary>
        internal static int GetSizeOfJob(IJobPortalEx portal)
        {
            return ServicesFactory.Services().CreateJobByteArray(portal, JobManager.GetJobSavedTypes(portal, JobSaveType.Backup)).Length;
        }

    }
}
