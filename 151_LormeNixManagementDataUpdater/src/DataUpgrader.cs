/*
 * Runs the Management-area database upgrade. It removes duplicate sets, then rewrites stored
 * import patterns so that bill-of-materials container nodes become BillOfMaterialsContainerNode
 * entries. Each step is guarded by a data-version record keyed by a fixed GUID. A step runs only
 * when that record is missing or, where compared, older than the step's version string. The step
 * then inserts or updates the record so a later run skips the work. ExecuteUpgrade is the single
 * entry point and passes the shared IDataContext to every data-access object it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.DataAccess.Integration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.DataAccess.SystemConfiguration;
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using INIT2 = LormeNix.Administration.BusinessManagers.Initializer;
using INIT1 = LormeNix.ProjectManagement.BusinessManagers.Initializer;
using LormeNix.Management.Data.Updater.Properties;
using DVS = LormeNix.Common.BusinessEntities.SystemConfiguration.SystemSelectionListItemIds;

namespace LormeNix.Management.Data.Updater
{
    public sealed class DataUpgrader : IDataUpgrader
    {
        #region Properties

        public DataUpgraderArea Area { get { return DataUpgraderArea.Management; } }
        public DataUpgraderPriority Priority { get { return DataUpgraderPriority.Normal; } }
        public string Description { get { return Properties.Resources.DataUpgrader_Description; } }
        /// <summary>
        /// Returns a new array each call naming both initializer types, so the upgrade host can run
        /// those initializers before this upgrader.
        /// </summary>
        public IEnumerable<Type> InitializerDependencies { get { return new Type[] { typeof(INIT2), typeof(INIT1) }; } }

        #endregion

        #region Methods

        /// <summary>
        /// The duplicate-set repair runs on every upgrade and relies on its own version record. The
        /// two pattern rewrites run only when the previous database version is below each step's
        /// version, so a database already at or past that version skips the step entirely.
        /// </summary>
        public void ExecuteUpgrade(IDataContext context, SysInfo sysInfo)
        {
            FixDuplicateSets(context);
            if (sysInfo.PrevDBVersion.CompareTo(new SchemaVersion("410.8.8.2.0.19"), true, true) < 0)
            {
                UpgradeBillOfMaterialsSettingsInImportPatterns(context);
            }
            if (sysInfo.PrevDBVersion.CompareTo(new SchemaVersion("440.25.2.0.0.231"), true, true) < 0)
            {
                UpgradeBillOfMaterialsSettingsInStructureImportPatterns(context);
            }
        }

        /// <summary>
        /// Calls DeleteDuplicateSetsForUpdate when the record for this GUID is absent or its
        /// DBVersion is below the version string; otherwise it only refreshes the record.
        /// </summary>
        private void FixDuplicateSets(IDataContext context)
        {
            string name = "Fix Duplicate Sets";
            string version = "350.8.7.0.0.44";
            Guid guid = new Guid("0B1DD57F-C33A-4720-8943-4A76FD345E29");

            DataVersionsDAC dataVersionsDac = new DataVersionsDAC();
            dataVersionsDac.DataContext = context;

            DataVersion dataVersion = dataVersionsDac.GetDataVersion(guid);

            if (dataVersion == null || dataVersion.DBVersion.CompareTo(new SchemaVersion(version), true, true) < 0)
            {
                SetDAC setDac = new SetDAC();
                setDac.DataContext = context;
                setDac.DeleteDuplicateSetsForUpdate();
            }

            // The record is written whether or not the delete ran, so after this method the GUID
            // always has a record carrying the version string.
            if (dataVersion == null)
            {
                dataVersionsDac.InsertDataVersion(new DataVersion(guid, version, name));
            }
            else
            {
                dataVersion.Version = version;
                dataVersionsDac.UpdateDataVersion(dataVersion);
            }
        }

        private void UpgradeBillOfMaterialsSettingsInImportPatterns(IDataContext context)
        {
            string name = "Upgrade Import Patterns for BillOfMaterials Settings";
            string version = "410.8.8.2.0.19";
            Guid guid = new Guid("8F29263A-72F5-4D0B-865F-A189E663AD15");

            // Only schemes whose SchemeType is ImportPattern are kept; other scheme types are
            // never parsed or saved here.
            IEnumerable<MgmtScheme> mschemes = new TransactionManager(context).GetAllItems(typeof(MgmtScheme), typeof(MgmtScheme)).Cast<MgmtScheme>().Where(item => item.SchemeType == SchemeType.ImportPattern);

            MgmtSchemeDAC mgmtSchemeDac = new MgmtSchemeDAC();
            mgmtSchemeDac.DataContext = context;

            DataVersionsDAC dataVersionsDac = new DataVersionsDAC();
            dataVersionsDac.DataContext = context;

            DataVersion dataVersion = dataVersionsDac.GetDataVersion(guid);

            if (dataVersion == null || dataVersion.DBVersion.CompareTo(new SchemaVersion(version), true, true) < 0)
            {
                foreach (MgmtScheme mscheme in mschemes)
                {
                    // Each scheme's XML is parsed into a node list, only its top-level
                    // ContainerNode entries are passed on, and the list is serialized back and
                    // saved for every scheme, changed or not.
                    List<ImportTemplateNode> importPattern = MgmtSchemeManagerBC.GetImportPatternNodesFromString(mscheme.XML);

                    for (int i = 0; i < importPattern.Count; i++)
                    {
                        ContainerNode containerNode = importPattern[i] as ContainerNode;

                        if (containerNode != null)
                        {
                            ContainerNode newNode;

                            UpgradeBillOfMaterialsContainerNode(containerNode, out newNode);
                            importPattern[i] = newNode;
                        }
                    }

                    mscheme.XML = MgmtSchemeManagerBC.GetStringFromImportPatternNodes(importPattern);
                    mgmtSchemeDac.UpdateEntity(mscheme);
                }
            }

            if (dataVersion == null)
            {
                dataVersionsDac.InsertDataVersion(new DataVersion(guid, version, name));
            }
            else
            {
                dataVersion.Version = version;
                dataVersionsDac.UpdateDataVersion(dataVersion);
            }
        }

        /// <summary>
        /// Recursive. A node whose NodeTypeId is the shopping-cart list item is replaced by a new
        /// BillOfMaterialsContainerNode that copies only its type id, name, selection flag,
        /// Aggregate, both accumulation scheme ids and accumulation group settings. Its children
        /// are not visited.
        /// </summary>
        private void UpgradeBillOfMaterialsContainerNode(ContainerNode containerNode, out ContainerNode newNode)
        {
            if (containerNode.NodeTypeId == DVS.BOM_ShoppingCart)
            {
                BillOfMaterialsContainerNode node = new BillOfMaterialsContainerNode(containerNode.NodeTypeId, containerNode.Name, containerNode.IsSelected);

                node.Aggregate = containerNode.Aggregate;
                node.AccumulationSchemeId = containerNode.AccumulationSchemeId;
                node.AccumulationGroupSchemeId = containerNode.AccumulationGroupSchemeId;
                newNode = node;
                newNode.AccumulationGroupSettings.AddRange(containerNode.AccumulationGroupSettings);
            }
            else
            {
                // A non-matching node is kept as is, and its ContainerNode children are upgraded
                // in place by index, so any depth of nesting is reached.
                newNode = containerNode;

                for (int i = 0; i < containerNode.ChildImportTemplateNodes.Count; i++)
                {
                    ContainerNode fragContainerNode = containerNode.ChildImportTemplateNodes[i] as ContainerNode;

                    if (fragContainerNode != null)
                    {
                        ContainerNode newFragNode;

                        UpgradeBillOfMaterialsContainerNode(fragContainerNode, out newFragNode);
                        containerNode.ChildImportTemplateNodes[i] = newFragNode;
                    }
                }
            }
        }

        /// <summary>
        /// Edits the stored structure import-pattern XML as text rather than parsing it. It runs
        /// only when neither GUID has a record. Afterwards only the first GUID's record is inserted
        /// or updated.
        /// </summary>
        private void UpgradeBillOfMaterialsSettingsInStructureImportPatterns(IDataContext context)
        {
            string name = "Upgrade Structure Import Patterns for BOM Config";
            string version = "440.25.2.0.0.231";
            Guid guid1 = new Guid("7965DD8E-E3D3-4E39-9C93-5A25DE7B7474");
            Guid guid2 = new Guid("EF61BAC7-8C9D-442D-BC80-BA1A1C61C5B7");

            DataVersionsDAC dataVersionsDac = new DataVersionsDAC();
            dataVersionsDac.DataContext = context;

            DataVersion dataVersion1 = dataVersionsDac.GetDataVersion(guid1);
            DataVersion dataVersion2 = dataVersionsDac.GetDataVersion(guid2);

            if (dataVersion1 == null && dataVersion2 == null)
            {
                StructureDAC structureDac = new StructureDAC();
                structureDac.DataContext = context;

                Dictionary<long, string> allImportPatterns = structureDac.GetModelImportPatternsForAllStructures();
                Dictionary<long, string> updateImportPatterns = new Dictionary<long, string>();
                string shoppingCartId = DVS.BOM_ShoppingCart.ToString().ToLowerInvariant();

                foreach (KeyValuePair<long, string> allImportPattern in allImportPatterns)
                {
                    if (!string.IsNullOrWhiteSpace(allImportPattern.Value))
                    {
                        string allImportPatternDataLower = allImportPattern.Value.ToLowerInvariant();

                        // Both tests run on a lower-cased copy. Patterns that already mention the
                        // bill-of-materials node type are skipped, and those without the
                        // shopping-cart id text are skipped too.
                        if (!allImportPatternDataLower.Contains("billofmaterialscontainernode") && allImportPatternDataLower.Contains(shoppingCartId))
                        {
                            string partOne = string.Empty;
                            string partTwo = string.Empty;
                            string doc2000 = string.Empty;
                            string partThree = string.Empty;
                            // The four ref strings receive the surrounding pieces of the combined
                            // XML. They are handed back unchanged to WrapCombinedXML so only the
                            // model part is altered.
                            string modelImportPattern = structureDac.ExtractModelImportPatternFromRootXML(allImportPattern.Value, ref partOne, ref partTwo, ref doc2000, ref partThree);

                            if (modelImportPattern != null)
                            {
                                bool upgradeNeeded = false;
                                // Two spellings of the element are searched, first
                                // ImportTemplateNode and then Node, with the exact attribute order
                                // and quoting shown. Any other formatting is not found, and the
                                // pattern is left unchanged.
                                int startPos = modelImportPattern.IndexOf(@"<ImportTemplateNode xsi:type=""ContainerNode"" Name=""Bill of Materials"" NodeTypeId=""57709e8f-b555-4a32-9a94-3a795b001862""");

                                if (startPos == -1)
                                {
                                    startPos = modelImportPattern.IndexOf(@"<Node xsi:type=""ContainerNode"" Name=""Bill of Materials"" NodeTypeId=""57709e8f-b555-4a32-9a94-3a795b001862""");
                                }

                                if (startPos > -1)
                                {
                                    // The slice ends just before the next ImportTemplateNode tag
                                    // after the start. For example, a start of 100 and a next tag
                                    // at 250 give endPos 249 and length 150. When no later tag
                                    // exists, IndexOf gives -1 and endPos becomes -2, so the block
                                    // is skipped.
                                    int endPos = modelImportPattern.IndexOf(@"<ImportTemplateNode ", startPos + 1) - 1;

                                    if (endPos > -1)
                                    {
                                        int length = endPos - startPos + 1;
                                        string oldContainerNode = modelImportPattern.Substring(startPos, length);
                                        // Every occurrence of ContainerNode inside the slice is
                                        // renamed, including the xsi:type value and any closing
                                        // tag within it.
                                        string newContainerNode = oldContainerNode.Replace(@"ContainerNode", @"BillOfMaterialsContainerNode");
                                        int indexOfGreaterThan = newContainerNode.IndexOf(@">");

                                        if (indexOfGreaterThan > -1)
                                        {
                                            // The slice begins with '<', so '>' is at index 1 or
                                            // later and the check cannot go below zero. For a
                                            // self-closing tag ending in "/>", the attribute goes
                                            // before the slash, so ... "x"/> becomes ... "x"
                                            // ImportNotes="false"/>.
                                            if (newContainerNode[indexOfGreaterThan - 1] == '/')
                                            {
                                                indexOfGreaterThan--;
                                            }

                                            newContainerNode = newContainerNode.Insert(indexOfGreaterThan, @" ImportNotes=""false""");

                                            // String.Replace swaps every identical copy of the old
                                            // slice in the model pattern, not only the one found
                                            // at startPos.
                                            modelImportPattern = modelImportPattern.Replace(oldContainerNode, newContainerNode);
                                            upgradeNeeded = true;
                                        }
                                    }
                                }

                                if (upgradeNeeded)
                                {
                                    string newCombinedXml = structureDac.WrapCombinedXML(modelImportPattern, partOne, partTwo, doc2000, partThree);

                                    updateImportPatterns.Add(allImportPattern.Key, newCombinedXml);
                                }
                            }
                        }
                    }
                }

                // Try to break up the sets to avoid .NET memory limitations.
                if (updateImportPatterns.Any())
                {
                    // Entries are numbered and grouped by index / 1000, so 2,500 updates go out as
                    // three calls with 1,000, 1,000 and 500 structures.
                    foreach (Dictionary<long, string> copyDictionary in updateImportPatterns.Select((value, index) => new { Index = index, Value = value }).GroupBy(x => x.Index / 1000).Select(g => g.Select(x => x.Value).ToDictionary(x => x.Key, x => x.Value)).ToList())
                    {
                        structureDac.UpdateModelImportPatternsForStructures(copyDictionary);
                    }
                }
            }

            // Reached even when the text patch was skipped because a record already existed, and
            // the record's version is then set to this step's version.
            if (dataVersion1 == null)
            {
                dataVersionsDac.InsertDataVersion(new DataVersion(guid1, version, name));
            }
            else
            {
                dataVersion1.Version = version;
                dataVersionsDac.UpdateDataVersion(dataVersion1);
            }
        }

        #endregion
    }
}
