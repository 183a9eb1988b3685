/*
 * Checks one member's engineered solution XML against a baseline list of XML paths with their
 * expected values. GetBaselineData builds that list from selected tree leaves, storing for each
 * distinct path every value found in the leaf's full XML, sorted and joined with "╠". Validate
 * reads the list back, looks the same paths up in freshly generated XML, sorts those values the
 * same way and matches them against the expected ones as a multiset. The solution XML comes from a
 * non-public engine method reached through ReflectionHelper.
 */
using MacroHelpers.Validation.Handlers.Helpers;
using MacroHelpers.Validation.Helpers;
using LormeNix.Utilities.XmlComparison;
using Daldaren.ServiceInterfaces;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace MacroHelpers.Validation.TypeValidations
{
   public class MemberSolutionValidation : BaseValidation
   {
      public string MemberName { get; set; }

      /// <summary>
      /// True searches the whole job for the member; false searches only the selected entities.
      /// </summary>
      public bool RunOnJob { get; set; }

      private MemberSolutionValidation() { }

      internal MemberSolutionValidation(string baselineFilePath, string displayName, string memberName, bool runOnJob)
         : base(displayName)
      {
         BaselineFilePath = baselineFilePath;
         MemberName = memberName;
         RunOnJob = runOnJob;
      }

      public override bool Validate(IJobPortalEx jobPortal, out string error)
      {
         StringBuilder errorSB = new StringBuilder();
         IEnumerable<IExposesMemberProblemSolid> entitiesToCheck;
         if (RunOnJob)
            entitiesToCheck = EntitiesToValidate_JobOnly<IExposesMemberProblemSolid>(jobPortal);
         else
            entitiesToCheck = EntitiesToValidate_SelectedOnly<IExposesMemberProblemSolid>(jobPortal);

         // The first entity whose name equals MemberName is used, and any later one with the same
         // name is ignored.
         var problemSolid = entitiesToCheck.Where(a => a.EntityName == MemberName).FirstOrDefault();
         if (problemSolid == null)
         {
            errorSB.AppendLine("Unable to find member " + MemberName + " in the " + (RunOnJob ? "job" : "selected items"));
         }
         else
         {
            string fileName;
            string solutionXMLOutput = GetSolutionXMLOutput(problemSolid, out fileName);
            if (!string.IsNullOrWhiteSpace(solutionXMLOutput))
            {
               // Each baseline record is a dictionary keyed by the item enum, and either key may
               // be missing.
               var data = ReadFile<MemberSolutionValidationItems>("Property", BaselineFilePath);

               foreach (var xmlNodeData in data)
               {
                  string xmlPath = null;
                  string value = null;
                  if (xmlNodeData.ContainsKey(MemberSolutionValidationItems.XMLPath))
                     xmlPath = xmlNodeData[MemberSolutionValidationItems.XMLPath];
                  if (xmlNodeData.ContainsKey(MemberSolutionValidationItems.Value))
                     value = xmlNodeData[MemberSolutionValidationItems.Value];

                  if (!string.IsNullOrEmpty(xmlPath))
                  {
                     // Sorting matches the order in which GetBaselineData joined the expected
                     // values.
                     List<string> foundDataForPath = solutionXMLOutput.GetValuesForXMLPath(xmlPath).OrderBy(a => a).ToList();
                     // An empty baseline value expects no text at the path, so a single blank or
                     // null result, as from an element without a text child, counts as a match and
                     // is removed.
                     if (string.IsNullOrEmpty(value))
                     {
                        if (foundDataForPath.Count == 1 && string.IsNullOrWhiteSpace(foundDataForPath[0]))
                           foundDataForPath.RemoveAt(0);
                     }
                     else
                     {
                        // Captured before any removal, so the error shows every value that was
                        // found.
                        string currentValueString = string.Join(", ", foundDataForPath);
                        // Each expected value removes one matching found value, so a duplicate
                        // must appear as often on both sides. For example, found "1", "2", "3"
                        // against "1╠2" removes "1" and "2", leaving "3" to be reported below.
                        foreach (var v in value.Split(new string[] { "╠" }, System.StringSplitOptions.None))
                        {
                           // A blank expected part matches either an equal blank string or the
                           // null that a non-text leaf yields.
                           if (string.IsNullOrWhiteSpace(v))
                           {
                              if (foundDataForPath.Contains(v))
                                 foundDataForPath.Remove(v);
                              else if (foundDataForPath.Contains(null))
                                 foundDataForPath.Remove(null);
                           }
                           else if (foundDataForPath.Contains(v))
                              foundDataForPath.Remove(v);
                           else
                              errorSB.AppendLine("The current data for '" + xmlPath + "' did not contain " + v + "." + System.Environment.NewLine + "Current Value(s): " + currentValueString);
                        }
                     }
                     // Found values that no expected value consumed are reported as present now
                     // but absent from the baseline.
                     if (foundDataForPath.Count > 0)
                        errorSB.AppendLine("The baseline data for '" + xmlPath + "' did not contain: " + string.Join(", ", foundDataForPath));
                  }
                  else
                     errorSB.AppendLine("Unable to read necessary data from the baseline path:" + System.Environment.NewLine + "XML Path = " + (xmlPath ?? "null") + System.Environment.NewLine + "Value = " + (value ?? "null"));
               }
            }
            else
               errorSB.AppendLine("Unable to get the solution information for " + MemberName + ".");
         }

         // Passes only when no error line was written.
         error = errorSB.ToString();
         return string.IsNullOrWhiteSpace(error);
      }

      /// <summary>
      /// Same member and same scope; the baseline path is not compared.
      /// </summary>
      protected override bool IsSame(BaseValidation otherValidation)
      {
         return otherValidation is MemberSolutionValidation temp &&
            MemberName == temp.MemberName &&
            RunOnJob == temp.RunOnJob;
      }

      /// <summary>
      /// Invokes the engine method with the member and an out slot, and reflection writes the out
      /// value back into the parameters array. The XML is returned only when both it and the file
      /// name are non-null; otherwise both results are null.
      /// </summary>
      internal static string GetSolutionXMLOutput(IExposesMemberProblemSolid solidMember, out string fileName)
      {
         if (ReflectionHelper.EngineeredSolutionXMLOutputMethod != null)
         {
            var parameters = new object[] { solidMember, null };
            var output = ReflectionHelper.EngineeredSolutionXMLOutputMethod.Invoke(null, parameters) as string;
            if (output != null)
            {
               fileName = parameters[1] as string;
               if (fileName != null)
                  return output;
            }
         }

         fileName = null;
         return null;
      }

      internal static string GetBaselineData(IEnumerable<XMLValidationNodeData> selectedData )
      {
         List<Dictionary<MemberSolutionValidationItems, string>> dataList = new List<Dictionary<MemberSolutionValidationItems, string>>();

         // The first leaf for a path wins, and later leaves with that path add nothing, since the
         // stored value already gathers every match for the path.
         HashSet<string> addedPaths = new HashSet<string>();
         foreach ( var node in selectedData )
         {
            if ( !addedPaths.Contains( node.XMLPath ) )
            {
               addedPaths.Add( node.XMLPath );
               // Values come from the leaf's own stored XML rather than from the live job. A path
               // whose only match is null joins to an empty string, which Validate treats as
               // expecting no data.
               string value = string.Join("╠", node.FullXML.GetValuesForXMLPath(node.XMLPath).OrderBy(a=>a));

               Dictionary<MemberSolutionValidationItems, string> nodeData = new Dictionary<MemberSolutionValidationItems, string>();
               nodeData.Add(MemberSolutionValidationItems.Value, value);
               nodeData.Add(MemberSolutionValidationItems.XMLPath, node.XMLPath);
               dataList.Add( nodeData );
            }
         }

         // The generated pieces are concatenated as-is under the "Property" record name, the same
         // name Validate reads back.
         return string.Join("", GenerateBaselineFileData("Property", dataList));
      }

      /// <summary>
      /// Keys of each baseline record.
      /// </summary>
      internal enum MemberSolutionValidationItems
      {
         XMLPath,
         Value
      }
   }
}
