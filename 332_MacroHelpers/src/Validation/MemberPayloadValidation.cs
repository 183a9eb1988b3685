/*
 * Checks one named member's payload XML against a baseline file of path and value records, and can
 * build that baseline from captured XML. Validate finds the member by EntityName in the job or the
 * selection and gets its XML from GetPayloadXMLOutput, which calls a method through reflection.
 * For each baseline "Property" record it collects every value at the record's XML path and matches
 * them against the baseline values as a multiset. GetBaselineData writes records in the form
 * Validate reads, sorting each path's values and joining them with the separator that Validate
 * splits on. Each mismatch adds a line to the error text, and the check passes only when that text
 * is blank.
 */
using MacroHelpers.Validation.Handlers.Helpers;
using MacroHelpers.Validation.Helpers;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MacroHelpers.Validation
{
    public class MemberPayloadValidation : BaseValidation
    {
        /// <summary>
        /// Keys of each baseline record's dictionary, as filled by GetBaselineData and read back
        /// through ReadFile in Validate.
        /// </summary>
        internal enum MemberPayloadValidationItems
        {
            XMLPath,
            Value
        }

        public string MemberName { get; set; }

        /// <summary>
        /// When true the member is searched for among all job entities, otherwise only among the
        /// selected items; IsSame also compares it.
        /// </summary>
        public bool RunOnJob { get; set; }

        private MemberPayloadValidation() { }

        internal MemberPayloadValidation(string baselineFilePath, string displayName, string memberName, bool runOnJob) : base(displayName)
        {
            BaselineFilePath = baselineFilePath;
            MemberName = memberName;
            RunOnJob = runOnJob;
        }

        public override bool Validate(IJobPortalEx jobPortal, out string error)
        {
            var builder = new StringBuilder();

            IEnumerable<IExposesMemberProblemSolid> membersToValidate = RunOnJob ? EntitiesToValidate_JobOnly<IExposesMemberProblemSolid>(jobPortal) : EntitiesToValidate_SelectedOnly<IExposesMemberProblemSolid>(jobPortal);

            // Only the first entity whose EntityName equals MemberName exactly is checked; any
            // later entity with the same name is ignored.
            var member = membersToValidate.Where(a => a.EntityName == MemberName).FirstOrDefault();

            // A missing member produces a non-blank message, so this branch returns false.
            if (member == null)
            {
                builder.AppendLine($"Unable to find member {MemberName} in the {(RunOnJob ? "job" : "selected items")}");
                error = builder.ToString();
                return string.IsNullOrWhiteSpace(error);
            }

            string result = GetPayloadXMLOutput(member, jobPortal, out string fileName);

            // A null or blank result means the reflected call gave no usable output, so no record
            // is compared.
            if (!string.IsNullOrWhiteSpace(result))
            {
                // for each appropriate XML element in the result, check to see if it matches the value in the baseline
                foreach (var currNode in ReadFile<MemberPayloadValidationItems>("Property", BaselineFilePath))
                {
                    string xmlPath = null;
                    string value = null;
                    // Either key may be missing from a record; a record without a usable XML path
                    // is reported in the else branch rather than compared.
                    if (currNode.ContainsKey(MemberPayloadValidationItems.XMLPath))
                    {
                        xmlPath = currNode[MemberPayloadValidationItems.XMLPath];
                    }
                    if (currNode.ContainsKey(MemberPayloadValidationItems.Value))
                    {
                        value = currNode[MemberPayloadValidationItems.Value];
                    }

                    if (!string.IsNullOrEmpty(xmlPath))
                    {
                        // Every value found at the path, sorted so the lists in messages come out
                        // in a stable order; the matching below does not depend on order.
                        List<string> values = XMLValidationHelper.GetValuesForXMLPath(result, xmlPath).OrderBy(a => a).ToList();

                        // An empty baseline value means the path should yield nothing, and a
                        // single blank found value counts as nothing: found [""] becomes [] and
                        // passes, while found ["x"] is reported below.
                        if (string.IsNullOrEmpty(value))
                        {
                            if (values.Count == 1 && String.IsNullOrWhiteSpace(values[0]))
                            {
                                values.RemoveAt(0);
                            }
                        }
                        else
                        {
                            // Snapshot of the found values taken before any removal, used in every
                            // "did not contain" message for this path.
                            string vals = String.Join(", ", values);

                            // Splitting keeps empty pieces, so a baseline whose first stored value
                            // was blank produces a blank first entry, which the else branch
                            // handles.
                            var baselineValues = value.Split(new string[] { "╠" }, StringSplitOptions.None);
                            foreach (var baselineVal in baselineValues)
                            {
                                if (!String.IsNullOrWhiteSpace(baselineVal))
                                {
                                    // Remove takes out only one occurrence, so duplicates count: a
                                    // baseline of A, A against a found A consumes the first and
                                    // reports the second A as missing.
                                    if (values.Contains(baselineVal))
                                    {
                                        values.Remove(baselineVal);
                                    }
                                    else
                                    {
                                        builder.AppendLine("The current data for '" + xmlPath + "' did not contain " + baselineVal + "." + Environment.NewLine + "Current Value(s): " + vals);
                                    }
                                }
                                else
                                {
                                    // A blank baseline entry consumes one equal blank value, or if
                                    // there is none, one null; it is never reported itself.
                                    if (values.Contains(baselineVal))
                                    {
                                        values.Remove(baselineVal);
                                    }
                                    else if (values.Contains(null))
                                    {
                                        values.Remove(null);
                                    }
                                }
                            }
                        }

                        // Anything left was found in the current XML but is not listed in the
                        // baseline. Example: a baseline of A, B against found A, C reports B as
                        // missing above and C here.
                        if (values.Count > 0)
                        {
                            builder.AppendLine("The baseline data for '" + xmlPath + "' did not contain: " + String.Join(", ", values));
                        }
                    }
                    else
                    {
                        // Reached when the record has no XML path; both fields are echoed, and a
                        // null field is shown as the text "null".
                        builder.AppendLine("Unable to read necessary data from the baseline path:" + Environment.NewLine + "XML Path = " + ((xmlPath == null) ? "null" : xmlPath) + Environment.NewLine + "Value = " + ((value == null) ? "null" : value));
                    }
                }


            }
            else
            {
                builder.AppendLine("Unable to get the solution information for " + MemberName + ".");
            }

            error = builder.ToString();
            return string.IsNullOrWhiteSpace(error);
        }

        /// <summary>
        /// Two validations count as the same when they name the same member and use the same scope;
        /// the baseline path and display name are not compared.
        /// </summary>
        protected override bool IsSame(BaseValidation otherValidation)
        {
            if (otherValidation is MemberPayloadValidation other)
            {
                return MemberName == other.MemberName
                    && RunOnJob == other.RunOnJob;
            }

            return false;
        }

        /// <summary>
        /// Calls the static method held by ReflectionHelper with the member, the portal and an
        /// empty third argument, then reads the file name back from that third slot, where
        /// reflection writes a by-reference argument's output. It returns null with a null file
        /// name unless the method exists and yields both strings.
        /// </summary>
        internal static string GetPayloadXMLOutput(IExposesMemberProblemSolid solidMember, IJobPortalEx portal, out string fileName)
        {
            var method = ReflectionHelper.EngineeredPayloadXMLOutputMethod;
            if (method != null)
            {
                var parms = new object[] { solidMember, portal, null };
                if (method.Invoke(null, parms) is string result)
                {
                    if (parms[2] is string name)
                    {
                        fileName = name;
                        return result;
                    }
                }
            }
            fileName = null;
            return null;
        }

        /// <summary>
        /// The first node seen for each XML path wins, and later nodes with the same path are
        /// skipped even if their FullXML differs. Values are sorted and joined by the separator
        /// Validate splits on, so found values B and A are stored as A, separator, B. A path with
        /// no values gets an empty Value, which Validate reads as "expect nothing".
        /// </summary>
        internal static string GetBaselineData(IEnumerable<XMLValidationNodeData> selectedData)
        {
            var baselineElements = new List<Dictionary<MemberPayloadValidationItems, string>>();
            var closedList = new HashSet<string>();
            foreach (var currNode in selectedData)
            {
                if (!closedList.Contains(currNode.XMLPath))
                {
                    closedList.Add(currNode.XMLPath);

                    var listOfValues = XMLValidationHelper.GetValuesForXMLPath(currNode.FullXML, currNode.XMLPath).OrderBy(a => a);
                    var value = String.Join("╠", listOfValues);

                    var dict = new Dictionary<MemberPayloadValidationItems, string>();
                    dict.Add(MemberPayloadValidationItems.Value, value);
                    dict.Add(MemberPayloadValidationItems.XMLPath, currNode.XMLPath);

                    baselineElements.Add(dict);
                }
            }

            return String.Join("", GenerateBaselineFileData<MemberPayloadValidationItems>("Property", baselineElements));
        }
    }
}
