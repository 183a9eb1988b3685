/*
 * Validates one named cell output file against a baseline, line by line. The current text comes
 * from a static debug dictionary read through reflection. That dictionary is keyed first by the
 * job's full path and then by file name.
 */
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Xml.Serialization;
using MacroHelpers.Validation.Helpers;

namespace MacroHelpers.Validation.TypeValidations
{
   public class CellValidation : BaseValidation
   {
      [XmlElement]
      public string FileName { get; set; }

      private CellValidation() { }

      internal CellValidation(string baselineFile, string fileName, string displayName)
         : base(displayName)
      {
         BaselineFilePath = baselineFile;
         FileName = fileName;
      }

      public override bool Validate(IJobPortalEx jobPortal, out string error)
      {
         // The outer key is the job's full path, so the debug data must have been recorded under
         // that same path.
         Dictionary<string, string> fileData = GetCellOutput(jobPortal.Job.FullPath);

         // Missing debug data and an unknown file name fail with the same message. The text is
         // split on the platform newline with empty entries kept, so blank lines take part in the
         // comparison.
         if (fileData != null && fileData.ContainsKey(FileName))
            return ValidationHelpers.RunFileCheckpoint(BaselineFilePath, fileData[FileName].Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.None), out error, DifferenceFilePath, ResultFilePath);
         else
         {
            error = "Unable to get data for the file " + FileName + ".";
            return false;
         }
      }

      /// <summary>
      /// Returns null when the field is not found, when it does not hold a dictionary of the
      /// expected shape, or when it has no entry for the job.
      /// </summary>
      internal static Dictionary<string, string> GetCellOutput(string jobName)
      {
         if (ReflectionHelper.CellDebugInfoField != null)
         {
            var debugInfo = ReflectionHelper.CellDebugInfoField.GetValue(null) as Dictionary<string, Dictionary<string, string>>;
            if (debugInfo != null && debugInfo.ContainsKey(jobName))
               return debugInfo[jobName];
         }
         return null;
      }

      /// <summary>
      /// Two cell validations count as the same when they name the same file; the baseline path is
      /// not compared.
      /// </summary>
      protected override bool IsSame(BaseValidation otherValidation)
      {
         return otherValidation is CellValidation temp &&
            FileName == temp.FileName;
      }
   }
}
