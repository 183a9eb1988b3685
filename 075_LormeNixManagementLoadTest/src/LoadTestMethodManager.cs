/*
 * Gives the load test runner one entry point for each business operation it exercises, forwarding
 * each call to a per-area test manager or to a RecostService. The constructor creates all of these
 * once, and they live as long as the instance. The runner builds one instance per test, and within
 * a loop iteration it passes the project, order transaction and structure returned by earlier
 * calls into later ones. So CreateProject has to come before CreateOrderTransaction, and both have
 * to come before CreateStructure and ImportModel. Only RecostTransaction does more than forward a
 * call: it also saves the transaction it recosted.
 */
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.LoadTest.Tests;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using System;
using System.Collections.Generic;
using OTLT=LormeNix.Management.LoadTest.Tests;
namespace LormeNix.Management.LoadTest
{
    public class LoadTestMethodManager
    {
        private readonly OTLT.OrderTransactionLoadTestManager _otManager;
        private readonly OTLT.StructureLoadTestManager _structureManager;
        private readonly OTLT.ProjectLoadTestManager _projectManager;
        private readonly OTLT.ImportModelLoadTestManager _importModelManager;
        private readonly RecostService _recostService;
        private readonly OTLT.GadgetLoadTestManager _gadgetLoadTestManager;
        private readonly OTLT.ReportingLoadTestManager _reportingLoadTestManager;
        /// <summary>
        /// All collaborators are created here with no arguments, so each LoadTestMethodManager
        /// instance has its own set.
        /// </summary>
        public LoadTestMethodManager()
        {
            _otManager = new OTLT.OrderTransactionLoadTestManager();
            _structureManager = new OTLT.StructureLoadTestManager();
            _projectManager = new OTLT.ProjectLoadTestManager();
            _importModelManager = new OTLT.ImportModelLoadTestManager();
            _recostService = new RecostService();
            _gadgetLoadTestManager = new GadgetLoadTestManager();
            _reportingLoadTestManager = new ReportingLoadTestManager();
        }
        public Project CreateProject()
        {
            return _projectManager.CreateProject();
        }
        public OrderTransaction CreateOrderTransaction(Project project)
        {
            return _otManager.CreateOrderTransaction(project);
        }
        public Structure CreateStructure(Project project, OrderTransaction ot, Guid importPatternId)
        {
            return _structureManager.CreateStructure(project, ot, importPatternId);
        }
        public void ImportModel(string modelPath, OrderTransaction ot, Structure str, Project project)
        {
            _importModelManager.ImportModel(modelPath, ot, str, project);
        }
        /// <summary>
        /// Looks up an existing order transaction and structure by their reference strings and
        /// returns them as one pair, with the transaction as Key and the structure as Value.
        /// </summary>
        public KeyValuePair<OrderTransaction, Structure> GetOtAndStructure(string syncOtReference, string syncStructureReference)
        {
            return _structureManager.GetOtAndStructure(syncOtReference, syncStructureReference);
        }
        public void ReSyncStructure(OrderTransaction transaction, Structure structure)
        {
            _importModelManager.ReSyncStructure(transaction, structure);
        }
        /// <summary>
        /// Recosting runs first, and the same transaction object is then passed to Update on the
        /// order transaction manager obtained from ManagerBCMapper.
        /// </summary>
        public void RecostTransaction(OrderTransaction transaction, Structure structure, Guid laborCostSchemeId, IPricingEngine pricingEngine)
        {
            _recostService.RecostTransaction(transaction, laborCostSchemeId, pricingEngine);
            var otManager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            otManager.Update(transaction);
        }
        public void RefreshDashboard()
        {
            _gadgetLoadTestManager.RefreshDashboard();
        }
        public void RunReport(string reportName, string structureId)
        {
            _reportingLoadTestManager.RunReportTest(reportName, structureId);
        }
    }
}
