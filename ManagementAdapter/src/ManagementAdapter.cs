// Part of the suite's missing assembly ManagementAdapter, written from its one caller (the projects
// shell's TalmeRa export, part 182) and the order processing it drives (part 013).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OrderProcessingCore;
using OrderProcessingCore.Enums;
using OrderProcessingCore.Interfaces;
using OrderProcessingCore.Utilities;

namespace ManagementAdapter
{
    /// <summary>
    /// Runs the design program's jobs on model files without its window.
    /// </summary>
    public static class ManagementAdapter
    {
        /// <summary>
        /// Writes the BCC XML of a model file (its ".prod.xml" beside it) for the levels and user
        /// defined material lists given (comma separated in the order, as the order's FloorList and
        /// UDMLList parameters), as an order of the headless order processing: open the model,
        /// export the BCC XML, close it. An order that does not validate, or a run with severe
        /// errors, is reported in the trace; the caller finds no XML file then.
        /// </summary>
        public static void RunExportBCCXML(string modelFile, IEnumerable<string> selectedLevels, IEnumerable<string> selectedUdmls)
        {
            if (string.IsNullOrWhiteSpace(modelFile))
            {
                throw new ArgumentException("A model file is needed.", nameof(modelFile));
            }

            var exportParameters = new List<string>();
            if (selectedLevels != null && selectedLevels.Any())
            {
                exportParameters.Add("FloorList");
                exportParameters.Add(string.Join(",", selectedLevels));
            }

            if (selectedUdmls != null && selectedUdmls.Any())
            {
                exportParameters.Add("UDMLList");
                exportParameters.Add(string.Join(",", selectedUdmls));
            }

            var tasks = new ITask[]
            {
                new OrderTask(CommandID.Open, "FilePath", modelFile),
                new OrderTask(CommandID.ExportBCCXML, exportParameters.ToArray()),
            };

            string rootDirectory = Path.GetDirectoryName(modelFile);
            if (!OrderMacroFactory.TryCreateOrder(tasks, rootDirectory, out OrderMacro order, out var errors))
            {
                System.Diagnostics.Trace.TraceWarning("RunExportBCCXML: the export order of {0} is not valid: {1}", modelFile,
                    string.Join("; ", errors.Select(error => error.Description)));
                return;
            }

            using (var handler = new OrderProcessHandler())
            {
                handler.InitializeServices();
                handler.RunOrder(order, rootDirectory, state => { });
                if (handler.SevereErrorsExist)
                {
                    System.Diagnostics.Trace.TraceWarning("RunExportBCCXML: the export of {0} failed: {1}", modelFile,
                        string.Join("; ", handler.Errors.Select(error => error.Description)));
                }
            }
        }

        private sealed class OrderTask : ITask
        {
            public OrderTask(CommandID command, params string[] nameValues)
            {
                Command = command;
                Parameters = Enumerable.Range(0, nameValues.Length / 2)
                    .Select(i => (ITaskParameter)new TaskParameter(nameValues[2 * i], nameValues[2 * i + 1]))
                    .ToList();
            }

            public CommandID Command { get; }

            public IEnumerable<ITaskParameter> Parameters { get; }
        }

        private sealed class TaskParameter : ITaskParameter
        {
            public TaskParameter(string name, string value)
            {
                Name = name;
                Value = value;
            }

            public string Name { get; }

            public string Value { get; }
        }
    }
}
