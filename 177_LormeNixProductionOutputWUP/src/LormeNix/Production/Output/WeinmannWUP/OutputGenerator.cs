/*
 * Turns panel transfer data into WUP output for wall or floor panels, and is exposed to the host
 * as a plugin. CreateOutput checks the license and parses the configuration into a scheme. It then
 * switches internal units to the design units and checks the transfer data. Next it builds a job
 * from the panel records that match the requested format, and the job writes the result. One
 * validator goes through every step, collecting errors that are returned through GetOutputResult.
 * DesignUnits has to be assigned before CreateOutput runs. WriteWPS is separate: it writes panel
 * names to a byte array.
 */
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.WUP;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.OutputSecurity;
using LormeNix.ProductionShared.OutputSecurity.Enums;
using LormeNix.ProductionShared.PluginCommon;
using System;
using System.Collections.Generic;
using System.IO;

namespace LormeNix.Production.Output.WeinmannWUP
{
    public class OutputGenerator : IOutputWriter, IPluginCommon
    {
        /// <summary>
        /// CreateOutput compares the requested format to these two constants with case-sensitive
        /// string equality, so any other spelling falls through to the not-supported branch, unless
        /// the validator rejects it first.
        /// </summary>
        public const string OutputFormatWUPWallPanel = "WUP_WallPanel";
        public const string OutputFormatWUPFloorPanel = "WUP_FloorPanel";

        /// <summary>
        /// This is set through the write-only DesignUnits property before CreateOutput is called;
        /// the shared output units take it too, as the writer converts its values through them.
        /// </summary>
        DesignUnits _designUnits;

        #region IPluginCommon Members

        public string Name
        {
            get { return "WUP"; }
        }

        public PluginCategory Category
        {
            get { return PluginCategory.OutputGenerator; }
        }

        public string MajorVersion
        {
            get { return string.Empty; }
        }

        public string Description
        {
            get { return "LormeNix Production Output WUP"; }
        }

        public string Type
        {
            get { return string.Empty; }
        }

        public string FileName
        {
            get { return "LormeNix.Production.Output.WeinmannWUP.dll"; }
        }

        public string Icon
        {
            get { return string.Empty; }
        }

        public IEnumerable<string> SupportedFormats
        {
            // Yields the wall format and then the floor format, which are the only two values
            // CreateOutput accepts.
            get
            {
                yield return OutputFormatWUPWallPanel;
                yield return OutputFormatWUPFloorPanel;
            }
        }

        public DesignUnits DesignUnits
        {
            // Sets the field and also the shared OutputUnits singleton, so every writer that reads
            // OutputUnits sees the most recently assigned value.
            set { _designUnits = value; OutputUnits.Instance.SetUnits(value); }
        }

        public bool IsLicensed
        {
            // The license is checked again on each read, and CreateOutput reads it before doing
            // any other work.
            get { return SecurityChecker.ValidateApplicationLicense(OutputLicense.ClampBrcOutput); }
        }

        #endregion IPluginCommon Members

        #region IOutputWriter Members

        public OutputResult CreateOutput(string requestedOutputFormat, Dictionary<string, string> configurationValues, IOutputAssemblyTransferData assemblyTransferData)
        {
            if (!IsLicensed)
                return new OutputResult(ConvertResult.OutputLicenseInvalid, new List<Exception>());

            var validator = new WUPValidator();
            WUPScheme wupScheme;
            // The validator fills wupScheme from the configuration; if parsing fails, its
            // collected errors are returned and units are left unchanged.
            if (!validator.TryParseConfigurationValues(configurationValues, out wupScheme))
                return validator.GetOutputResult();

            // The current internal units are captured before TrySetInteralUnits changes them, so
            // they can be put back once they have been switched, whichever way the method exits.
            InternalUnits? previousUnits = Foundation.Units.UnitsAPI.Instance.InternalUnits;
            if (!validator.TrySetInteralUnits(_designUnits))
                return validator.GetOutputResult();

            try
            {
                // Checked only after the unit switch, so the finally block restores units even
                // when the data is rejected.
                if (!validator.IsIOutputAssemblyTransferDataValid(assemblyTransferData, requestedOutputFormat))
                    return validator.GetOutputResult();

                WUPJob wupJob;
                // ProductType is set on the scheme before the job is built, and the same scheme
                // later goes to GenerateOutputResult. The wall job receives the whole transfer
                // data object, while the floor job receives only its design software and design
                // file.
                if (requestedOutputFormat == OutputFormatWUPWallPanel)
                {
                    wupScheme.ProductType = WUPProductType.Wall;
                    wupJob = new WUPJob(assemblyTransferData.GetWallPanelRecords(), assemblyTransferData, wupScheme, validator);
                }
                else if (requestedOutputFormat == OutputFormatWUPFloorPanel)
                {
                    wupScheme.ProductType = WUPProductType.Floor;
                    wupJob = new WUPJob(assemblyTransferData.GetFloorPanelRecords(), assemblyTransferData.DesignSoftware, assemblyTransferData.DesignFile, wupScheme, validator);
                }
                else
                {
                    validator.NotifyError(ConvertResult.OutputFormatNotSupported, "Output format is not supported.");
                    return validator.GetOutputResult();
                }

                // The output path is split, so "C:\out\job.wup" gives directory "C:\out" and file
                // name "job.wup".
                var directory = Path.GetDirectoryName(assemblyTransferData.OutputFile);
                var fileName = Path.GetFileName(assemblyTransferData.OutputFile);
                var result = wupJob.GenerateOutputResult(wupScheme, fileName, directory, validator);

                return result;
            }
            finally
            {
                // Units are restored on every path after they were switched, and only when a
                // previous value existed. The units API and Tolerance are both reset so they agree on
                // the same units.
                if (previousUnits.HasValue)
                {
                    UnitsAPI.Instance.SetInternalUnits(previousUnits.Value);
                    Tolerance.InitializeUnits(previousUnits.Value);
                }
            }
        }

        /// <summary>
        /// Writes each panel name on its own line, in list order, using the StreamWriter default
        /// UTF-8 encoding. An empty list gives an empty array.
        /// </summary>
        public byte[] WriteWPS(List<string> panelNames)
        {
            using (var stream = new MemoryStream())
            using (var streamWriter = new StreamWriter(stream))
            {
                foreach (var panelName in panelNames)
                    streamWriter.WriteLine(panelName);

                // StreamWriter buffers its text, so without this flush ToArray could return
                // missing or partial bytes.
                streamWriter.Flush();
                return stream.ToArray();
            }
        }

        #endregion IOutputWriter Members
    }
}
