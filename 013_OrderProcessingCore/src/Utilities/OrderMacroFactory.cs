/*
 * Turns a sequence of ITask records into an OrderMacro of test steps. TryCreateOrder checks each
 * task with Validate, which tests parameter names and counts through ValidateTaskParameters and
 * file extensions through ValidateFilePathExtention. It then maps the command to a step and
 * attaches a parameter string built by GenerateParametersString. Tasks that create, open or
 * save-as a job file also queue a close-without-save step, and these run after all the other
 * steps. The first invalid task stops the build, and that task's errors are returned.
 */
using MacroHelpers.UserTest;
using OrderProcessingCore.Enums;
using OrderProcessingCore.Interfaces;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static MacroHelpers.UserTest.TestStepFactory;


using Daldaren.Shared.Logging;

namespace OrderProcessingCore.Utilities
{
    /// <summary>
    /// Static class for creating <see cref="OrderMacro"/> for list of <see cref="ITask"/>
    /// </summary>
    public static class OrderMacroFactory
    {


        /// <summary>
        /// Attempts to creates an <see cref="OrderMacro"/> given a list of <see cref="ITask"/>
        /// </summary>
        /// <param name="tasks"><see cref="IEnumerable{T}"/> of <see cref="ITask"/></param>
        /// <param name="rootPathDirectory">Root Path of the Code File System </param>
        /// <param name="order">out -> <see cref="OrderMacro"/></param>
        /// <param name="errors">out -> Error List</param>
        public static bool TryCreateOrder(IEnumerable<ITask> tasks, string rootPathDirectory, out OrderMacro order, out List<TestRunErrorMessage> errors)
        {
            // order stays null unless at least one step is built, and the return value is derived
            // from it.
            order = null;
            errors = new List<TestRunErrorMessage>();

            List<TestStep> testSteps = new List<TestStep>();
            List<TestStep> fileCloseSteps = new List<TestStep>();

            // Tasks are processed in sequence. errors is replaced on every validation, so on
            // failure it holds only the failing task's messages, and the steps built for earlier
            // tasks are discarded.
            foreach (var task in tasks)
            {
                if(!(Validate(task, out errors)))
                {
                    return false;
                }

                TestStep macroStep = null;

                // Validate has already required a non-blank FilePath for New, Open and ImportIFC,
                // so their TryGetParameterValue checks succeed here.
                switch (task.Command)
                {
                    // New, Open and save-as each queue a close-without-save step for the same
                    // path. These are kept in a separate list so the files stay open until every
                    // other step has run.
                    case CommandID.New:
                        if(task.TryGetParameterValue("FilePath", out string newFilePath))
                        {

                            macroStep = TestStepFactory.CreateStep_NewFile(newFilePath);

                            //create a close file step
                            fileCloseSteps.Add(TestStepFactory.CreateStep_CloseNoSave(newFilePath));
                        }
                        break;

                    case CommandID.Open:
                        if (task.TryGetParameterValue("FilePath", out string oldFilePath))
                        {
                            macroStep = TestStepFactory.CreateStep_OpenFile(oldFilePath);

                            //create a close file step
                            fileCloseSteps.Add(TestStepFactory.CreateStep_CloseNoSave(oldFilePath));

                        }
                        break;

                    // With a FilePath, the job is saved to that path and the path is queued for
                    // closing. Without one, a plain Save step is used and nothing new is queued.
                    case CommandID.Save:
                        if (task.TryGetParameterValue("FilePath", out string saveAsPath))
                        {
                            macroStep = TestStepFactory.CreateStep_SaveAs(saveAsPath);

                            //create a close file step
                            fileCloseSteps.Add(TestStepFactory.CreateStep_CloseNoSave(saveAsPath));

                        }
                        else
                        {
                            macroStep = TestStepFactory.CreateStep_Save();
                        }
                        break;

                    case CommandID.ImportIFC:
                        if (task.TryGetParameterValue("FilePath", out string ifcPath))
                        {
                            macroStep = TestStepFactory.CreateStep_ImportFile(ifcPath);
                        }
                        break;
                    // These commands take no path here. Each builds a named step from a fixed
                    // Guid, and any parameters reach it only through the ParameterString set
                    // below.
                    case CommandID.ConvertIFC:
                        macroStep = TestStepFactory.CreateStep("Convert IFC", new Guid("16D5E33A-95AF-4F5A-85E4-7C79486AA0C3"));
                        break;
                    case CommandID.ApplyConversionRules:
                        macroStep = TestStepFactory.CreateStep("Apply Conversion Rules", new Guid("E81A00EE-54DA-443E-9E1D-036C48B0A198"));
                        break;
                    case CommandID.AutoMergeWalls:
                        macroStep = TestStepFactory.CreateStep("Auto-Merge Walls", new Guid("3A3522FD-71AB-4ef0-A447-DB2E6EBC0C44"));
                        break;
                    case CommandID.ResetDefaultIntersections:
                        macroStep = TestStepFactory.CreateStep("Reset Default Intersections", new Guid("D47993C6-D2F2-42B4-9F8D-ACCBC207C7B3"));
                        break;
                    case CommandID.ExportIFC:
                        macroStep = TestStepFactory.CreateStep("Export IFC", new Guid("4761EAA0-F265-4A67-BCFD-49CFB9FB45C0"));
                        break;
                    case CommandID.AutoMergeOpenings:
                        macroStep = TestStepFactory.CreateStep("Auto-Merge Openings", new Guid("FFAEE2C4-4BCA-40F6-ADDC-BDEAE9EE86A6"));
                        break;
                    case CommandID.LabelTrusses:
                        macroStep = TestStepFactory.CreateStep("Label Trusses", new Guid("B4EC43EE-2A30-4F32-80A2-653535C9A982"));
                        break;
                    case CommandID.ExportBCCXML:
                        macroStep = TestStepFactory.CreateStep("Generate BCC XML", new Guid("FA076477-DE1B-43FB-A889-ED5E4847216E"));
                        break;
                    case CommandID.ExportMXF:
                        macroStep = TestStepFactory.CreateStep("Export MXF", new Guid("56DBC229-5924-4a26-987D-4F037CB129DF"));
                        break;
                    case CommandID.GenerateQCJointReport:
                        macroStep = TestStepFactory.CreateStep("Generate QC Joint Report", new Guid("83582939-3F2B-4BFD-A706-732F6998D78E"));
                        break;
                    // Any command without a case here ends the build with order left null.
                    default:
                        return false;
                }

                // Every parameter of the task, FilePath included, is formatted into the step's
                // ParameterString, and relative file values are placed under rootPathDirectory.
                if (macroStep != null)
                {
                    macroStep.ParameterString = GenerateParametersString(task.Parameters, rootPathDirectory);
                    testSteps.Add(macroStep);
                }
            }

            // An empty tasks sequence leaves testSteps empty, so order stays null and false is
            // returned.
            if (testSteps.Any())
            {
                // Close steps follow all work steps, in the order their files were queued. For
                // example, Open a.mmdl, Convert IFC, Save b.mmdl gives Open, Convert, SaveAs b,
                // Close a, Close b.
                List<TestStep> allSteps = new List<TestStep>();
                allSteps.AddRange(testSteps);
                allSteps.AddRange(fileCloseSteps);
                order = new OrderMacro(allSteps.ToArray());

            }

            return (order != null);
            
        }


        /// <summary>
        /// Builds a space-separated string from each parameter, in the task's own order, using
        /// CommandParameterConverter.FormatParamString, then trims the final trailing space. A
        /// FilePath or FileName value whose directory part does not contain rootDirectory (ignoring
        /// case) is joined to it. For example, with root C:\Jobs, the value sub\a.mmdl becomes
        /// C:\Jobs\sub\a.mmdl and a bare a.mmdl becomes C:\Jobs\a.mmdl, while C:\Jobs\sub\a.mmdl is
        /// kept as is.
        /// </summary>
        private static string GenerateParametersString(IEnumerable<ITaskParameter> taskParameters, string rootDirectory)
        {
            StringBuilder strBuilder = new StringBuilder();

            foreach (var param in taskParameters)
            {
                string paramValue = param.Value;
                if (param.Name.Equals("FilePath")  || param.Name.Equals("FileName"))
                {
                    var paramDirectory = Path.GetDirectoryName(param.Value);
                    // This is a substring test rather than a prefix test, so a directory that
                    // contains the root text anywhere is left unchanged.
                    if (paramDirectory.IndexOf(rootDirectory, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        paramValue = Path.Combine(rootDirectory, param.Value);
                    }
                }

                string param_format = CommandParameterConverter.FormatParamString(param.Name, paramValue);
                strBuilder.Append(param_format);
                strBuilder.Append(" ");
            }

            return strBuilder.ToString().Trim();
        }

        /// <summary>
        /// Verification method for a task's parameters. Enables validation logic before Order Execution Start.
        /// </summary>
        /// <returns>true if the task is valid. false otherwise</returns>
        public static bool Validate(ITask task, out List<TestRunErrorMessage> errors)
        {
            // success starts false, so the default branch for unlisted commands such as Unknown
            // fails with an "Unsupported Command" error.
            bool success = false;
            errors = new List<TestRunErrorMessage>();

            string[] requiredParams = new string[0];
            string[] optionalParams = new string[0];

            // Each command lists its required and optional parameter names. The extension check
            // runs only if the parameter check passed, and its out list then replaces the empty
            // one from that check, so errors always comes from whichever check failed.
            switch (task.Command)
            {
                case CommandID.New:
                    requiredParams = new string[] { "FilePath" };
                    optionalParams = new string[] { "TemplateName" };
                    success = ValidateTaskParameters(task, "New Job", requiredParams, optionalParams, out errors);
                    success = success && ValidateFilePathExtention(task, "New Job", "FilePath", ".mmdl", true, out errors);
                    break;
                // Save's FilePath is optional, so the extension check with required false passes
                // when the path is absent and tests for .mmdl only when one is given.
                case CommandID.Save:
                    optionalParams = new string[] { "FilePath" };
                    success = ValidateTaskParameters(task, "Save Job", requiredParams, optionalParams, out errors);
                    success = success && ValidateFilePathExtention(task, "Save Job", "FilePath", ".mmdl", false, out errors);
                    break;
                case CommandID.ImportIFC:
                    requiredParams = new string[] { "FilePath" };
                    success = ValidateTaskParameters(task, "Import IFC", requiredParams, optionalParams, out errors);
                    success = success && ValidateFilePathExtention(task, "Import IFC", "FilePath", ".ifc", true, out errors);
                    break;
                case CommandID.Open:
                    requiredParams = new string[] { "FilePath" };
                    optionalParams = new string[] { "Password" };
                    success = ValidateTaskParameters(task, "Open Job", requiredParams, optionalParams, out errors);
                    success = success && ValidateFilePathExtention(task, "Open Job", "FilePath", ".mmdl", true, out errors);
                    break;
                case CommandID.ConvertIFC:
                    optionalParams = new string[] { "SchemeName" };
                    success = ValidateTaskParameters(task, "Convert IFC", requiredParams, optionalParams, out errors);
                    break;
                case CommandID.ApplyConversionRules:
                    requiredParams = new string[] { "SchemeName" };
                    success = ValidateTaskParameters(task, "Apply Conversion Rules", requiredParams, optionalParams, out errors);
                    break;
                case CommandID.ResetDefaultIntersections:
                    success = ValidateTaskParameters(task, "Reset Default Intersections", requiredParams, optionalParams, out errors);
                    break;
                case CommandID.ExportMXF:
                    requiredParams = new string[] { "FileName" };
                    success = ValidateTaskParameters(task, "Export MXF", requiredParams, optionalParams, out errors);
                    success = success && ValidateFilePathExtention(task, "Export MXF", "FileName", ".mxf", true, out errors);
                    break;
                case CommandID.AutoMergeOpenings:
                    success = ValidateTaskParameters(task, "Auto-Merge Openings", requiredParams, optionalParams, out errors);
                    break;
                case CommandID.AutoMergeWalls:
                    success = ValidateTaskParameters(task, "Auto-Merge Walls", requiredParams, optionalParams, out errors);
                    break;
                case CommandID.ExportIFC:
                    requiredParams = new string[] { "FileName" };
                    optionalParams = new string[] { "LODWall", "LODTruss", "UnitScheme", "SchemaVersion", "UseVisibility", "VisibilityScheme", "PropertyScheme" };
                    success = ValidateTaskParameters(task, "Export IFC", requiredParams, optionalParams, out errors);
                    success = success && ValidateFilePathExtention(task, "Export IFC", "FileName", ".ifc", true, out errors);
                    break;
                case CommandID.LabelTrusses:
                    success = ValidateTaskParameters(task, "Label Trusses", requiredParams, optionalParams, out errors);
                    break;
                case CommandID.ExportBCCXML:
                    optionalParams = new string[] { "FloorList", "UDMLList" };
                    success = ValidateTaskParameters(task, "Export BCC XML", requiredParams, optionalParams, out errors);
                    break;
                case CommandID.GenerateQCJointReport:
                    requiredParams = new string[] { "FileName" };
                    optionalParams = new string[] { "TrussJointSelection" };
                    success = ValidateTaskParameters(task, "Generate QC Joint Report", requiredParams, optionalParams, out errors);
                    // The report's FileName must carry the same .mmdl extension that New, Open and
                    // Save require.
                    success = success && ValidateFilePathExtention(task, "Generate QC Joint Report", "FileName", ".mmdl", true, out errors);
                    break;
                default:
                    
                    TestRunErrorMessage errorMsg = new TestRunErrorMessage
                    {
                        Severity = ErrorLevel.UserError,
                        Message = "Unsupported Command"
                    };
                    errors.Add(errorMsg);
                    break;

            }


            return success;
        }

        /// <summary>
        /// Checks in three stages and stops at the first failure with a single error. First, the
        /// total count must lie between the required count and the required plus optional count.
        /// Next, each required name must have a non-blank value. Last, the count left over must
        /// equal the number of optional names that have non-blank values.
        /// </summary>
        private static bool ValidateTaskParameters(ITask task, string commandName, string[] requiredParams, string[] optionalParams, out List<TestRunErrorMessage> errors)
        {
            bool success = true;
            errors = new List<TestRunErrorMessage>();

            // For example, ExportIFC has 1 required and 7 optional names, so it accepts 1 to 8
            // parameters.
            var reqSize = requiredParams.Length;
            var optSize = optionalParams.Length;

            // Validate the total size of parameters
            if (task.Parameters.Count() < reqSize || task.Parameters.Count() > (reqSize + optSize))
            {
                var errorMsg = new TestRunErrorMessage
                {
                    Severity = ErrorLevel.UserError,
                    CommandName = commandName, 
                    Message = "Invalid Command",
                    Description = "Invalid number of parameters"
                };
                errors.Add(errorMsg);
                return false;
            }


            // Check that each required param is indeed present 
            if (success)
            {
                // TryGetParameterValue matches names case-sensitively and rejects blank values, so
                // a required parameter that is present but empty is reported as missing. Only the
                // first missing name is reported.
                foreach (var p in requiredParams)
                {
                    if (!task.TryGetParameterValue(p, out string outVal))
                    {
                        var errorMsg = new TestRunErrorMessage
                        {
                            Severity = ErrorLevel.UserError,
                            CommandName = commandName, 
                            Message = "Invalid Command",
                            Description = "Missing Required Parameter: \"" + p + "\""
                        };

                        errors.Add(errorMsg);
                        success = false;
                        break;
                    }
                       
                }
            }

            if (success)
            {
                // Every parameter beyond the required ones must be a recognised optional name. For
                // example, ExportIFC with FileName and LODWall expects 2 - 1 = 1 optional and
                // finds 1. Replacing LODWall with an unknown name finds 0 and fails. A repeated
                // FileName also fails, because it adds to the count but matches no optional name.
                int totalOptParamsPresent = (task.Parameters.Count() - reqSize);
                int numOptParams = 0;
                foreach (var p in optionalParams)
                {
                    if (task.TryGetParameterValue(p, out string outVal))
                    {
                        numOptParams++;
                    }
                }

                // Ensure the number of optional params found is equal to actual number of params
                if (numOptParams != totalOptParamsPresent)
                {
                    var errorMsg = new TestRunErrorMessage
                    {
                        Severity = ErrorLevel.UserError,
                        CommandName = commandName,
                        Message = "Invalid Command",
                        Description = "Invalid Optional Parameter"
                    };

                    errors.Add(errorMsg);
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// success starts as !required, so an absent or blank parameter passes only when it is not
        /// required. When a value is present, its extension must equal expectedFileExt ignoring
        /// case. For example, Job.MMDL passes for .mmdl, while a path with no extension gives an
        /// empty extension and fails.
        /// </summary>
        private static bool ValidateFilePathExtention(ITask task, string commandName, string fileParam, string expectedFileExt, bool required, out List<TestRunErrorMessage> errors)
        {
            var success = !required;
            errors = new List<TestRunErrorMessage>();

            if (task.TryGetParameterValue(fileParam, out string filePathVal))
            {
                var ext = Path.GetExtension(filePathVal);
                success = (expectedFileExt.Equals(ext, StringComparison.CurrentCultureIgnoreCase));
            }

            if (!success)
            {
                var errorMsg = new TestRunErrorMessage
                {
                    Severity = ErrorLevel.UserError,
                    CommandName = commandName,
                    Message = "Invalid Command",
                    Description = "Missing or unsupported file extention"
                };

                // One generic error covers both the missing-value and wrong-extension cases.
                errors.Add(errorMsg);
            }
            return success;
        }
    }
}
