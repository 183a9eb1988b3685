#region Header Includes
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.Compression;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.Production.Output.WUP.Translation;
using LormeNix.Production.Output.WUP.Interfaces;
using LormeNix.Production.Output.WUP.FileComposer;
using LormeNix.ProductionShared.OutputSecurity;
using LormeNix.ProductionShared.OutputSecurity.Enums;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.PluginCommon;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.CommonUtilities.Converters;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
#endregion

namespace LormeNix.Production.Output.WUP
{
  /// <summary> Summary description for Weinmann WUP Output </summary>
  public class OutputGenerator : IOutputWriter, IPluginCommon
  {
    #region Constants
    public const string OutputFormatWUPWallPanel = "WUP_WallPanel";
    public const string OutputFormatWUPFloorPanel = "WUP_FloorPanel";
    #endregion

    #region Private properties
    private DesignUnits _designUnits;
    #endregion

    #region Public methods
    /// <summary> Constructor </summary>
    public OutputGenerator()
    { }

    /// <summary> Output plugin name </summary>
    public string Name
    {
      get { return "WUP"; }
    }

    /// <summary>Returns the category for the plug-in</summary>
    public PluginCategory Category
    {
      get { return PluginCategory.OutputFormat; }
    }

    /// <summary>Returns the major version of the plug-in</summary>
    public string MajorVersion
    {
      get { return string.Empty; }
    }

    /// <summary>Returns the description</summary>
    public string Description
    {
      get { return "LormeNix Production Output WUP"; }
    }

    /// <summary>Returns the OutputGenerator type</summary>
    public string Type
    {
      get { return string.Empty; }
    }

    /// <summary>Returns the file name of this output plug-in</summary>
    /// <value>file name</value>
    public string FileName
    {
      get { return "LormeNix.Production.Output.WeinmannWUP.dll"; }
    }

    /// <summary>Returns either blank or a valid path to an icon file</summary>
    public string Icon
    {
      get { return string.Empty; }
    }

    /// <summary>Returns supported output formats </summary>
    /// <value>supported formats</value>
    public IEnumerable<string> SupportedFormats
    {
      get
      {
        yield return OutputFormatWUPWallPanel;
        yield return OutputFormatWUPFloorPanel;
      }
    }

    /// <summary>Returns supported design units  </summary>
    public DesignUnits DesignUnits
    {
      set
      {
        // Units are set in the shared output units and tolerance as well as locally, so later
        // conversions use them; set them before CreateOutput.
        OutputUnits.Instance.SetUnits(value);
        Tolerance.InitializeUnits(value);
        _designUnits = value;
      }
    }

    /// <summary> Whether the application license for this output is valid </summary>
    public bool IsLicensed
    {
      get { return SecurityChecker.ValidateApplicationLicense(OutputLicense.WUP); }
    }

    /// <summary>Creates WUP output </summary>
    /// <param name="requestedOutputFormat">requested output format</param>
    /// <param name="configurationValues">configuration values specific to this output format</param>
    /// <param name="assemblyTransferData">assembly information needed to do output</param>
    /// <returns>OutputResult</returns>
    public OutputResult CreateOutput(string requestedOutputFormat, Dictionary<string, string> configurationValues, IOutputAssemblyTransferData assemblyTransferData)
    {
      // The licence is checked before any input is read, so an unlicensed call fails with an empty
      // error list.
      if (!IsLicensed)
        return new OutputResult(ConvertResult.Failure_MachineIdNotFound, new List<Exception>());
      
      WUPValidator validator = new WUPValidator();
      WUPScheme schema;

      // Configuration is parsed before the transfer data is checked, so a bad configuration is
      // reported even when the assembly data is also invalid.
      if (!validator.TryParseConfigurationValues(configurationValues, out schema))
        return validator.GetOutputResult();

      if (!validator.IsIOutputAssemblyTransferDataValid(assemblyTransferData, requestedOutputFormat))
        return validator.GetOutputResult();
      
      // Later steps read the data in layer format, so any other layout is converted first and the
      // converted object replaces the caller's reference.
      if (!LayerFormatConverter.IsLayerFormat(assemblyTransferData))
        assemblyTransferData = LayerFormatConverter.ToLayerFormat(assemblyTransferData);

      WUPJob wupJob;
      // Plain string equality is used, so the format name must match a SupportedFormats entry
      // exactly, including case.
      if (requestedOutputFormat == OutputFormatWUPWallPanel)
      {
        schema.ProductType = WUPProductType.Wall;
        // Wall jobs get the whole transfer data object, while floor jobs get only the design
        // software and design file.
        wupJob = new WUPJob(assemblyTransferData.GetWallPanelRecords(), 
                            assemblyTransferData, schema, validator);
      }
      else if (requestedOutputFormat == OutputFormatWUPFloorPanel)
      {
        schema.ProductType = WUPProductType.Floor;
        wupJob = new WUPJob(assemblyTransferData.GetFloorPanelRecords(), 
                            assemblyTransferData.DesignSoftware,
                            assemblyTransferData.DesignFile, 
                            schema, validator);
      }
      else
      {
        // Anything that is neither wall nor floor ends here with a failure result, and no file is
        // written.
        validator.NotifyError(ConvertResult.Failure_CreatingGeometricElement,
                              "Output format is not supported.");
        return validator.GetOutputResult();
      }

      // The output file is split into folder and name, and the job writes its files into that
      // folder.
      string path = Path.GetDirectoryName(assemblyTransferData.OutputFile);
      string fileName = Path.GetFileName(assemblyTransferData.OutputFile);

      return wupJob.GenerateOutputResult(schema, fileName, path, validator);
    }

    /// <summary>
    /// Writes the panel names, one per line, to a UTF8 encoded
    /// byte array. 
    /// </summary>
    public static byte[] WriteWPS(List<string> panelNames)
    {
      // The MemoryStream is still readable after Flush, so ToArray runs inside the writer's using
      // block; disposing the writer first would also dispose the stream.
      using (MemoryStream output = new MemoryStream())
      {
        // StreamWriter without an encoding writes UTF-8 without a byte order mark, and WriteLine
        // ends each name with Environment.NewLine, so two names give two CRLF-terminated lines. An
        // empty list gives an empty array.
        using (StreamWriter writer = new StreamWriter(output))
        {
          foreach (var panel in panelNames)
            writer.WriteLine(panel);
          // Flush is needed before ToArray, because the writer buffers text and the array would
          // otherwise miss the last lines.
          writer.Flush();
          return output.ToArray();
        }
      }
    }
    #endregion
  }
}
