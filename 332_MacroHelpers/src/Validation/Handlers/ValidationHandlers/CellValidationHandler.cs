/*
 * Turns the job's cell output files into a validation tree, and builds a baseline-backed cell
 * validation from a chosen file node. The job's full path is passed to
 * CellValidation.GetCellOutput, whose dictionary maps each file name to its contents. Each entry
 * becomes a leaf node carrying a CellValidationData, and the leaves are sorted by file name into
 * up to six group nodes. When a leaf is chosen, CreateValidation and ValidationFileName read the
 * file name and contents back out of the first node's CellValidationData.
 */
using System.Collections.Generic;
using System.Linq;
using MacroHelpers.Validation.Handlers.BaseClasses;
using MacroHelpers.Validation.TypeValidations;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class CellValidationHandler : BaseValidationHandler
    {
        public override ValidationCategory Category => ValidationCategory.Cell;
        /// <summary>
        /// Cell validations compare against a saved baseline, so the handler reports that it needs
        /// a baseline file.
        /// </summary>
        public override bool UtilizesBaselineFile => true;

        /// <summary>
        /// Cell output belongs to the whole job, so selection-based validation offers no nodes;
        /// yield break returns an empty sequence rather than null.
        /// </summary>
        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            yield break;
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            // GetCellOutput runs as soon as this method is called, but GetValidationNodes is an
            // iterator, so the grouping runs only when the returned sequence is enumerated.
            var cellValidations = CellValidation.GetCellOutput(view.JobPortalEx().Job.FullPath);

            return GetValidationNodes(cellValidations);
        }

        /// <summary>
        /// Puts each file into one bucket by a case-insensitive substring match on its name, then
        /// yields one parent node per non-empty bucket in a fixed order; a null dictionary yields
        /// an empty sequence.
        /// </summary>
        private IEnumerable<IMacroValidationNode> GetValidationNodes(Dictionary<string, string> cellValidations)
        {
            if (cellValidations != null)
            {
                List<ValidationNode> cellValidationFilesOutput = new List<ValidationNode>();
                List<ValidationNode> connectionsNodes = new List<ValidationNode>();
                List<ValidationNode> preMeiosisNodes = new List<ValidationNode>();
                List<ValidationNode> cellOutputNodes = new List<ValidationNode>();
                List<ValidationNode> determineCellsNodes = new List<ValidationNode>();
                List<ValidationNode> miscNodes = new List<ValidationNode>();

                foreach (var validationKey in cellValidations)
                {
                    // Lowercasing makes the match case-insensitive, while the original key is
                    // still used for node labels and the data object.
                    var key = validationKey.Key.ToLower();

                    // The checks run in order and the first match wins, so a name such as
                    // PreMeiosis_CellsOutput.dxf lands in the pre-meiosis bucket rather than the
                    // cell output one; reordering these branches changes the grouping.
                    if (key.Contains("caoutput.dxf"))
                    {
                        cellValidationFilesOutput.Add(new ValidationNode(validationKey.Key,
                            $"Validate the data generated in the file {validationKey.Key}.",
                            new CellValidationData(validationKey.Key, validationKey.Value)));
                    }
                    else if (key.Contains("caconnections.txt"))
                    {
                        connectionsNodes.Add(new ValidationNode(validationKey.Key,
                            $"Validate the data generated in the file {validationKey.Key}.",
                            new CellValidationData(validationKey.Key, validationKey.Value)));
                    }
                    else if (key.Contains("premeiosis"))
                    {
                        preMeiosisNodes.Add(new ValidationNode(validationKey.Key,
                            $"Validate the data generated in the file {validationKey.Key}.",
                            new CellValidationData(validationKey.Key, validationKey.Value)));
                    }
                    else if (key.Contains("cellsoutput.dxf"))
                    {
                        cellOutputNodes.Add(new ValidationNode(validationKey.Key,
                            $"Validate the data generated in the file {validationKey.Key}.",
                            new CellValidationData(validationKey.Key, validationKey.Value)));
                    }
                    else if (key.Contains("determinecells.txt"))
                    {
                        determineCellsNodes.Add(new ValidationNode(validationKey.Key,
                            $"Validate the data generated in the file {validationKey.Key}.",
                            new CellValidationData(validationKey.Key, validationKey.Value)));
                    }
                    else
                    {
                        // A name that matches none of the patterns still gets a node under the
                        // misc group, so every returned file appears somewhere in the tree.
                        miscNodes.Add(new ValidationNode(validationKey.Key,
                            $"Validate the data generated in the file {validationKey.Key}.",
                            new CellValidationData(validationKey.Key, validationKey.Value)));
                    }
                }

                // Empty buckets produce no group node, so the tree shows only the categories
                // present in the job.
                if (cellValidationFilesOutput.Any())
                {
                    yield return new ValidationNode("CA Output DXF Files",
                        "Validate the CA Output DXF Files generated during load distribution",
                        cellValidationFilesOutput);
                }

                if (connectionsNodes.Any())
                {
                    yield return new ValidationNode("CA Connections Text Files",
                        "Validate the CA Connections Text Files generated during load distribution",
                        connectionsNodes);
                }

                if (preMeiosisNodes.Any())
                {
                    yield return new ValidationNode("Pre-Meiosis Cell Output DXF Files",
                        "Validate the Pre Meiosis Cell Output DXF Files generated during load distribution",
                        preMeiosisNodes);
                }

                if (cellOutputNodes.Any())
                {
                    yield return new ValidationNode("Cell Output DXF Files",
                        "Validate the Cell Output DXF Files generated during load distribution",
                        cellOutputNodes);
                }

                if (determineCellsNodes.Any())
                {
                    yield return new ValidationNode("Determine Cells Text Files",
                        "Validate the Determine Cells Text Files generated during load distribution",
                        determineCellsNodes);
                }

                if (miscNodes.Any())
                {
                    yield return new ValidationNode("Misc Cell Output Files",
                        "Validate the Misc Cell Output Files generated during load distribution",
                        miscNodes);
                }
            }
        }

        public override bool IsMyValidation(IMacroValidationNode node)
        {
            // The exact runtime type is compared, so a subclass of CellValidationData would not be
            // claimed by this handler.
            return node.ValidationData.GetType() == typeof(CellValidationData);
        }

        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes,
            string baselineFilePath = null)
        {
            // Only the first node is used. First throws if nodes is empty, and a first node
            // carrying any other data type gives null.
            if (nodes.First().ValidationData is CellValidationData valData)
            {
                return new CellValidation(baselineFilePath, valData.FileName, $"Cell validation for {valData.FileName}");
            }

            return null;
        }

        /// <summary>
        /// Returns the first node's file name as the baseline name and passes its stored contents
        /// out as the baseline data; both are null when that node holds no CellValidationData.
        /// </summary>
        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            if (nodes.First().ValidationData is CellValidationData valData)
            {
                fileData = valData.FileData;
                return valData.FileName;
            }

            fileData = null;
            return null;
        }

        /// <summary>
        /// Immutable pair of file name and file contents carried by each leaf node; ToString gives
        /// a label prefixed with "Cell Validation - ".
        /// </summary>
        internal class CellValidationData
        {
            public string FileName { get; private set; }
            public string FileData { get; private set; }

            public CellValidationData(string fileName, string fileData)
            {
                FileName = fileName;
                FileData = fileData;
            }

            public override string ToString()
            {
                return $"Cell Validation - {FileName}";
            }
        }
    }
}
