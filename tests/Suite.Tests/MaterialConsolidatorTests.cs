using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Configuration;
using LormeNix.Foundation.Units;
using LormeNix.Production.ERPExport.ERPExportManager;
using LormeNix.Production.ERPExport.MaterialConsolidator;
using Xunit;

namespace Suite.Tests
{
    // Parts 286 (LormeNix.Production.ERPExport.ERPExportManager: ERPExportAPI) and 214 (the
    // Material Consolidator's service): the CSV and ERP work-order exports, and the reading of a
    // job file's boards, whose consolidation reaches the materials API (part 079) and its start-up.
    public sealed class MaterialConsolidatorTests
    {
        private static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "lnxconsolidator-" + Guid.NewGuid().ToString("N") + extension);
        }

        private static ProductionOutputMaterial Item(string description, decimal quantity, string partCode)
        {
            return new ProductionOutputMaterial { Description = description, Quantity = quantity, PartCode = partCode };
        }

        // Jobs ---------------------------------------------------------------------------------

        [Fact]
        public void TheCsvExportWritesAHeaderAndOneRowPerMaterialWithCommasAsDots()
        {
            string path = TempFile(".csv");
            File.WriteAllText(path, "an older export");
            try
            {
                string error;
                bool written = new ERPExportAPI().WriteCSVFileOutput(new[] { Item("SPF #2, 2x4 - 10'", 3, "P-24"), Item("Plate", 1.5m, null) }, "W1", "d", path, out error);
                Assert.True(written);
                Assert.Equal(string.Empty, error);
                Assert.Equal(new[] { "Description,Quantity,ProductCode", "SPF #2. 2x4 - 10',3,P-24", "Plate,1.5," }, File.ReadAllLines(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TheErpExportWritesAWorkOrderOfSourceLinesInEachWithBlanksAsOneSpace()
        {
            string path = TempFile(".xml");
            try
            {
                string error;
                bool written = new ERPExportAPI().WriteBizTrakFileOutput(new[] { Item("SPF 2x4", 2, null), Item("SPF 2x6", 5, "P-26") }, "", "a.job,b.job", path, out error);
                Assert.True(written);
                Assert.Equal(string.Empty, error);
                string xml = File.ReadAllText(path);
                Assert.Contains("<ExternalWONumber> </ExternalWONumber>", xml);
                Assert.Contains("<Description>a.job,b.job</Description>", xml);
                Assert.Contains("<WorkOrderLine Type=\"Source\">\n    <ProductCode> </ProductCode>\n    <Quantity UOMCode=\"EA\">\n      <Amount>2</Amount>", xml.Replace("\r\n", "\n"));
                Assert.Contains("<ProductCode>P-26</ProductCode>\n    <Quantity UOMCode=\"EA\">\n      <Amount>5</Amount>", xml.Replace("\r\n", "\n"));
                Assert.DoesNotContain("AVOLine", xml);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The Material Consolidator's start-up, logon and unit set-up are not run: the reading
        // runs with metric units as the start-up would leave them, in a domain of its own, since
        // the materials API's start-up is once per process.
        public sealed class ConsolidatorProgram : MarshalByRefObject
        {
            public string[] Run(string ini, string jobFile)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                UnitsAPI.ForceInitialization();
                UnitsAPI.Instance.SetInternalUnits(InternalUnits.Metric);
                var input = new InputModel(jobFile);
                var result = new List<string>();
                try
                {
                    var materials = new MaterialConsolidatorService(new ERPExportAPI()).GetMaterialInformation(new[] { input }).ToList();
                    result.Add(string.Join("; ", materials.Select(m => m.Description + " x " + m.Quantity)));
                }
                catch (TypeInitializationException error)
                {
                    string chain = error.GetType().Name + " " + error.TypeName;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        chain += " < " + inner.GetType().Name;
                    result.Add(chain);
                    result.Add(error.StackTrace.Contains("ERPExportAPI.GetMaterialInfoConsolidatedByMaterialAndLength").ToString());
                    result.Add(error.ToString().Contains("DBVersionChecker.TestDbConnection").ToString());
                }
                result.Add(input.HasError.ToString());
                return result.ToArray();
            }
        }

        [Fact]
        public void TheBoardsOfAJobFileAreConsolidatedThroughTheMaterialsApiWhoseStartUpStopsAtTheDatabaseCheck()
        {
            string ini = TempFile(".ini");
            string job = TempFile(".job");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            File.WriteAllText(job, "<Job><Boards>"
                + "<Board><Quantity>2</Quantity><Grade>SPF</Grade><Length>3048</Length><Thickness>2</Thickness><Width>4</Width></Board>"
                + "<Board><Quantity>3</Quantity><Grade>SPF</Grade><Length>3048</Length><Thickness>2</Thickness><Width>4</Width><MaterialsId>none</MaterialsId></Board>"
                + "</Boards></Job>");
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("material-consolidator", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (ConsolidatorProgram)domain.CreateInstanceAndUnwrap(typeof(ConsolidatorProgram).Assembly.FullName, typeof(ConsolidatorProgram).FullName);
                string[] result = program.Run(ini, job);
                // The boards are read (no read error on the file) and their descriptions made; the
                // first material lookup starts the materials API, whose SystemInitializer tests the
                // connection (DBVersionChecker.TestDbConnection) and stops there.
                Assert.Equal("TypeInitializationException LormeNix.MaterialManagement.MaterialsAPI.MaterialApi < DatabaseVersionIncompatibleException < ServiceException < DatabaseNotFoundException < SqlException", result[0]);
                Assert.Equal(new[] { "True", "True", "False" }, result.Skip(1));
            }
            finally
            {
                File.Delete(ini);
                File.Delete(job);
            }
        }

        // Rules and error paths ----------------------------------------------------------------------

        [Fact]
        public void ANullDescriptionFailsTheCsvExportWithTheErrorsMessage()
        {
            string path = TempFile(".csv");
            try
            {
                string error;
                Assert.False(new ERPExportAPI().WriteCSVFileOutput(new[] { Item(null, 1, "P") }, "W1", "d", path, out error));
                Assert.Contains("Object reference not set to an instance of an object", error);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AnErpExportThatCannotBeWrittenFailsWithTheErrorsMessage()
        {
            string path = Path.Combine(TempFile(""), "order.xml");
            string error;
            Assert.False(new ERPExportAPI().WriteBizTrakFileOutput(new[] { Item("SPF 2x4", 1, "P") }, "W1", "d", path, out error));
            Assert.Contains("part of the path", error);
        }

        [Fact]
        public void AJobFileWithoutBoardsOrThatCannotBeReadIsMarkedAndAddsNoMaterial()
        {
            string empty = TempFile(".job");
            File.WriteAllText(empty, "<Job><Trusses /></Job>");
            var noBoards = new InputModel(empty);
            var missing = new InputModel(TempFile(".job"));
            try
            {
                var materials = new MaterialConsolidatorService(new ERPExportAPI()).GetMaterialInformation(new[] { noBoards, missing });
                Assert.Empty(materials);
                Assert.StartsWith("Unable to generate Material file due to incomplete information", noBoards.ErrorMessage);
                Assert.True(missing.HasError);
                Assert.Contains("FileNotFoundException", missing.ErrorMessage);
            }
            finally
            {
                File.Delete(empty);
            }
        }
    }
}
