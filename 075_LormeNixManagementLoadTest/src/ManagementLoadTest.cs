/*
 * Runs the load tests described in a settings file and reports the outcome as an integer.
 * SelectAndExecuteTest parses the file, runs each test in order and sleeps for that test's wait
 * time after it. Any exception stops the remaining tests, is logged as fatal and leaves the result
 * at -1. ExecuteTest maps a test name to one of six test methods, and each of them builds its own
 * LoadTestMethodManager and repeats its operation LoopCount times.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using System;
using System.Linq;
using System.Threading;

namespace LormeNix.Management.LoadTest
{
    public class ManagementLoadTest : IManagementLoadTest
    {
        public int SelectAndExecuteTest(string settingFilePath)
        {
            // Set to 0 once every test has completed; stays -1 if a test fails.
            int success = -1;
            try
            {
                // read settings file
                var settingsParser = new LoadTestSettingsParser();
                var loadTestSettings = settingsParser.GetLoadTestSettings(settingFilePath);
                foreach (var testSetting in loadTestSettings)
                {
                    ExecuteTest(testSetting);
                    // The pause follows every test, the last one included, so the method returns
                    // only after the final wait; a WaitTime of 3 sleeps for 3000 ms.
                    Thread.Sleep(testSetting.WaitTime * 1000);
                }
                success = 0;
            }
            catch(Exception ex)
            {
                SuiteLogger.Instance.WriteFatal(ex.GetExceptionDescription());
            }

            return success;
        }

        private void ExecuteTest(LoadTestSettings settings)
        {
            // Matching here ignores case: a name of importmodel selects TestImportModel. This
            // differs from the parser's exact comparison, which decides which fields get read. An
            // unrecognised name runs nothing and does not fail the run.
            switch (settings.TestName.ToUpper())
            {
                case "CREATEPOS":
                    TestCreateProjectTransactionAndStructure(settings);
                    break;
                case "IMPORTMODEL":
                    TestImportModel(settings);
                    break;
                case "RESYNCSTRUCTURE":
                    TestReSyncStructure(settings);
                    break;
                case "RECOSTSTRUCTURE":
                    TestReCostStructure(settings);
                    break;
                case "REFRESHDASHBOARD":
                    TestRefreshDashboard(settings);
                    break;
                case "RUNREPORT":
                    TestRunReport(settings);
                    break;
                default:
                    break;
            }
        }
        private void TestCreateProjectTransactionAndStructure(LoadTestSettings settings)
        {
            int loopCount = settings.LoopCount;

            LoadTestMethodManager ltMethodManager = new LoadTestMethodManager();            
            // Iterations run from 1 to LoopCount inclusive, so a LoopCount of 0 or less does
            // nothing; each pass creates a new project, order transaction and structure.
            for (int loopIndex = 1; loopIndex <= loopCount; loopIndex++)
            {
                var project = ltMethodManager.CreateProject();
                var orderTransaction = ltMethodManager.CreateOrderTransaction(project);
                ltMethodManager.CreateStructure(project, orderTransaction, settings.ImportPatternId);
            }
        }
        private void TestImportModel(LoadTestSettings settings)
        {
            int loopCount = settings.LoopCount;

            string modelPath = settings.ModelPath;
            LoadTestMethodManager ltMethodManager = new LoadTestMethodManager();
            for (int loopIndex = 1; loopIndex <= loopCount; loopIndex++)
            {
                var project = ltMethodManager.CreateProject();
                var orderTransaction = ltMethodManager.CreateOrderTransaction(project);
                var structure = ltMethodManager.CreateStructure(project, orderTransaction, settings.ImportPatternId);
                // Each pass imports the same model file into a freshly created project,
                // transaction and structure.
                ltMethodManager.ImportModel(modelPath, orderTransaction, structure, project);
            }
        }

        private void TestReSyncStructure(LoadTestSettings settings)
        {
            int loopCount = settings.LoopCount;
            string modelPath = settings.ModelPath;

            LoadTestMethodManager ltMethodManager = new LoadTestMethodManager();
            for (int loopIndex = 1; loopIndex <= loopCount; loopIndex++)
            {
                // Each pass reloads the same existing transaction and structure by their
                // references and resyncs them, so the test repeats its work on one structure
                // instead of creating data.
                var otAndStr = ltMethodManager.GetOtAndStructure(settings.SyncOtReference, settings.SyncStructureReference);
                ltMethodManager.ReSyncStructure(otAndStr.Key, otAndStr.Value);
            }
        }
        private void TestReCostStructure(LoadTestSettings settings)
        {
            int loopCount = settings.LoopCount;

            LoadTestMethodManager ltMethodManager = new LoadTestMethodManager();
            for (int loopIndex = 1; loopIndex <= loopCount; loopIndex++)
            {
                // Each pass reloads the referenced transaction and structure, then resolves the
                // transaction's project and that project's facility. It recosts using a labor cost
                // scheme chosen from those listed for the facility.
                var otAndStr = ltMethodManager.GetOtAndStructure(settings.SyncOtReference, settings.SyncStructureReference);
                LaborCostScheme tempScheme = new LaborCostScheme();
                var pricingEngine = LormeNix.ProjectManagement.BusinessManagers.Financials.PricingEngineFactory.Create(otAndStr.Key);

                var project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>()
                    .Get(Guid.Empty, otAndStr.Key.ProjectDbId);

                var managementCenter = ManagerBCMapper.Instance
                    .GetManagerBC<FacilityManagerBC, Facility>()
                    .Get(project.FacilityId);

                var laborCostSchemes = ManagerBCMapper.Instance
                   .GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>()
                   .GetCostSchemesByFacility(managementCenter, out tempScheme)
                   .ToList();


                Random r = new Random();
                // r.Next(n) returns 0 to n-1, so with 3 schemes the pick is index 0, 1 or 2. With
                // no schemes it returns 0 and ElementAt throws, which ends the whole run with -1.
                int rInt = r.Next(laborCostSchemes.Count);
                var laborCostScheme = laborCostSchemes.ElementAt(rInt);

                // When more than one scheme exists, the loop redraws until the pick differs from
                // the structure's current scheme, so the recost uses a scheme other than the one
                // already assigned. With exactly one scheme, that scheme is used even if the
                // structure already has it.
                if(laborCostSchemes.Count > 1)
                {
                    // A structure with no scheme assigned never matches the pick.
                    if (laborCostScheme.Id == otAndStr.Value.LaborCostSchemeId)
                    {
                        while (laborCostScheme.Id == otAndStr.Value.LaborCostSchemeId)
                        {
                            rInt = r.Next(laborCostSchemes.Count);
                            laborCostScheme = laborCostSchemes.ElementAt(rInt);
                        }
                    }

                }
              

                ltMethodManager.RecostTransaction(otAndStr.Key, otAndStr.Value, laborCostScheme.Id, pricingEngine);
            }
        }

        private void TestRefreshDashboard(LoadTestSettings settings)
        {
            int loopCount = settings.LoopCount;
            LoadTestMethodManager ltMethodManager = new LoadTestMethodManager();
            for (int loopIndex = 1; loopIndex <= loopCount; loopIndex++)
            {
                // Each pass re-executes the queries of every gadget the logged-in user has
                // selected.
                ltMethodManager.RefreshDashboard();
            }
        }

        private void TestRunReport(LoadTestSettings settings)
        {
            int loopCount = settings.LoopCount;
            LoadTestMethodManager ltMethodManager = new LoadTestMethodManager();
            for (int loopIndex = 1; loopIndex <= loopCount; loopIndex++)
            {
                // The same report runs with the same structure id on every pass.
                ltMethodManager.RunReport(settings.ReportName, settings.StructureId);
            }
        }

    }
}
